// The new player's cut scenes and tutorial battle, the tutorial overlay, and the game's debug
// screens (Test).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public const int CutSceneCount = 3;

	// The cut scenes a new player sees: one picture a tap; the tap collider's button message calls
	// PlayerTap, and the last tap starts the tutorial battle.
	static void CutScene()
	{
		Build<CutSceneManager>("CutSceneManager", c => {
			c.cutScenes = new GameObject[CutSceneCount];
			for (int i = 0; i < CutSceneCount; i++) {
				c.cutScenes[i] = Make("CutScene" + i, c.transform);
				Make<UITexture>("Picture", c.cutScenes[i].transform);
				c.cutScenes[i].SetActive(i == 0);
			}
			c.tapCollider = Make<BoxCollider>("TapCollider", c.transform);
			UIButtonMessage tap = c.tapCollider.gameObject.AddComponent<UIButtonMessage>();
			tap.target = c.gameObject;
			tap.functionName = "PlayerTap";
			c.maskTweener = Make<UITweener>("Mask", c.transform);
			c.maskTweener.enabled = false;
		});
	}

	// The tutorial battle as TurtManager's first lesson loads it (Movie1, game mode 99): the battle
	// with its scripted logic.
	static void FakeMainGame()
	{
		MainGame();
		Make<FakeBattleLogic>("FakeBattleLogic");
	}

	// What MainGame holds for the tutorial battle (game modes 99 and 100): the battle button's group
	// and the map material it hides and sets, and the tutorial's reporters: the battle's talk
	// (Movie2, ends the arrange phase), the second battle's end (FakeBattle_2) and the first
	// battle's end, a button on to the creation screen.
	static void TutorialBattle(GameManager g)
	{
		g.toBattleButtonGroup = Make("ToBattleGroup", g.transform);
		g.toBattleButton.transform.parent = g.toBattleButtonGroup.transform;
		g.mapMat = new Material(Shader.Find("Diffuse"));
		g.mapTextures = new[] { "Ground0" };
		g.playerUnitPosArray = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
		TurtPosReporter talk = Make<TurtPosReporter>("TurtBattle", g.transform);
		talk.myIndex = "Movie2";
		TurtPosReporter redo = Make<TurtPosReporter>("TurtBattleEnd", g.transform);
		redo.myIndex = "FakeBattle_2";
		redo.gameObject.SetActive(false);
		GameObject next = GoToButton("ContinueButton", "PlayerCreat", "", g.transform).gameObject;
		next.SetActive(false);
		Make<UILabel>("ContinueLabel", next.transform).text = "Continue";
		g.turtReporters = new[] { talk.gameObject, redo.gameObject, next };
	}

	static Transform TurtAnchor(string name, Transform parent, float x, float y)
	{
		Transform tf = Make(name, parent).transform;
		tf.localPosition = new Vector3(x, y, 0);
		return tf;
	}

	static TurtLesson TurtLessonOf(TurtManager turt, string index, string camp)
	{
		TurtLesson lesson = new TurtLesson { myIndex = index, myBelongCamp = camp, myIndexNum = turt.myLessons.Count };
		turt.myLessons.Add(lesson);
		return lesson;
	}

	static void TurtCampaign(TurtManager turt, string key, int level, params TurtLesson[] lessons)
	{
		TurtCampain camp = new TurtCampain { myKey = key, myStartLevel = level };
		camp.myTurtLessons.AddRange(lessons);
		turt.myCamps.Add(camp);
	}

	// The tutorial overlay (it keeps itself through scene loads) and its campaigns: Movie, the new
	// player's (the battle's talk ends the arrange phase, the lobby's welcome starts by itself),
	// FakeBattle (the second tutorial battle), then the idle slot. The talk panel's button message
	// calls TapBullShit.
	static void TurtOverlay(TurtManager t)
	{
		Transform root = t.transform;
		t.myCamera = Make("TurtCamera", root);
		t.myCamera.AddComponent<Camera>().orthographic = true;
		t.curSceneCamera = Make<Camera>("SceneCamera", root);
		t.curSceneCamera.orthographic = true;
		Transform overlay = t.myCamera.transform;
		t.touchCenter = Make("TouchCenter", overlay).transform;
		t.LeftUpPoint = Make("LeftUp", t.touchCenter).transform;
		t.RightUpPoint = Make("RightUp", t.touchCenter).transform;
		t.LeftDownPoint = Make("LeftDown", t.touchCenter).transform;
		t.RightDownPoint = Make("RightDown", t.touchCenter).transform;
		t.arrow = Off("Arrow", t.touchCenter);
		t.mask = Make<MeshRenderer>("Mask", overlay);
		t.maskHalo = Make<UISprite>("MaskHalo", overlay);
		t.halfPixelLength = 1f / 320f;
		t.turtPosCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f));
		t.talkingGroupTF = Make("TalkingGroup", overlay).transform;
		t.talkingUpTF = TurtAnchor("TalkingUp", overlay, 0, 2);
		t.talkingDownTF = TurtAnchor("TalkingDown", overlay, 0, -2);
		t.girlTF = Make("Girl", t.talkingGroupTF).transform;
		t.girlTFRight = TurtAnchor("GirlRight", overlay, 3, 0);
		t.girlRenderer = t.girlTF.gameObject.AddComponent<MeshRenderer>();
		t.girlRenderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		t.girlPics = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		t.panelTF = Make("TalkPanel", t.talkingGroupTF).transform;
		t.panelTF.gameObject.AddComponent<BoxCollider>();
		UIButtonMessage tap = t.panelTF.gameObject.AddComponent<UIButtonMessage>();
		tap.target = t.gameObject;
		tap.functionName = "TapBullShit";
		t.panelTFRight = TurtAnchor("PanelRight", overlay, 2, 0);
		t.bullShitText = Make<UILabel>("TalkText", t.panelTF);
		t.textTF = t.bullShitText.transform;
		t.textTFRight = TurtAnchor("TextRight", overlay, 1, 0);
		t.textTFLeft = TurtAnchor("TextLeft", overlay, -1, 0);
		t.bullShirTextDisplayer = t.bullShitText.gameObject.AddComponent<TurtTextSlowDisplay>();
		t.bullShirTextDisplayer.myLabel = t.bullShitText;
		t.talkAnim = t.girlTF.gameObject.AddComponent<TurtTalkAnim>();
		t.talkAnim.myRenderer = t.girlRenderer;
		t.talkAnim.frames = t.girlPics;
		t.talkAnim.textDisplayer = t.bullShirTextDisplayer;
		t.skipButtonTF = Make("SkipButton", t.talkingGroupTF).transform;
		t.skipButtonRight = TurtAnchor("SkipRight", overlay, 4, 0);
		t.myCamera.SetActive(false);
		t.selfTurt = Make<SelfTurtPosReporter>("SelfTurt", root);
		t.selfTurt.gameObject.SetActive(false);
		TurtLesson battle = TurtLessonOf(t, "Movie2", "Movie");
		battle.autoComplete = true;
		battle.noNeedArrow = true;
		TurtLesson welcome = TurtLessonOf(t, "Movie3", "Movie");
		welcome.autoStart = true;
		welcome.autoScene = "Menu";
		TurtCampaign(t, "Movie", 0, battle, welcome);
		TurtCampaign(t, "FakeBattle", 0, TurtLessonOf(t, "FakeBattle_0.5", "FakeBattle"), TurtLessonOf(t, "FakeBattle_1", "FakeBattle"),
			TurtLessonOf(t, "FakeBattle_2", "FakeBattle"));
		TurtLessonOf(t, "Idle", string.Empty);
	}

	// A new player's way to the lobby, by taps: each cut scene, the tutorial battle's talk, the
	// continue button at the battle's end, the creation screen's taps given (a portrait), the name
	// typed there and its start button, the lobby's welcome talk. Tells each step to log; false
	// when a step does not come.
	public static bool PlayNewPlayer(string name, TextWriter log, params string[] creationTaps)
	{
		while (Application.loadedLevelName == "CutScene") {
			CutSceneManager cut = GameObject.Find("CutSceneManager").GetComponent<CutSceneManager>();
			int scene = cut.curScene;
			log.WriteLine("cut scene " + (scene + 1) + "/" + cut.cutScenes.Length);
			UICamera.Tap(GameObject.Find("TapCollider"));
			if (!Engine.RunUntil(() => !ApplicationLoader.loading && (Application.loadedLevelName != "CutScene" || cut.curScene != scene), 10f)) return false;
		}
		if (Application.loadedLevelName != "MainGame") return false;
		log.WriteLine("scene: MainGame");
		if (!TapTurtTalk(log)) return false;
		if (!Engine.RunUntil(() => GameManager.singleTon.turtReporters[2].activeSelf, 300f)) return false;
		log.WriteLine("tutorial battle over: " + MainGameManager.singleTon.playerUnits.Count + " of yours, "
			+ MainGameManager.singleTon.enemyUnits.Count + " enemies left");
		UICamera.Tap(GameObject.Find("ContinueButton"));
		if (!Engine.RunUntil(() => Application.loadedLevelName == "PlayerCreat" && !ApplicationLoader.loading, 10f)) return false;
		log.WriteLine("scene: PlayerCreat");
		Engine.Run(2);
		foreach (string tap in creationTaps) {
			GameObject go = GameObject.Find(tap);
			log.WriteLine(go ? "new player: tap " + tap : "new player: no " + tap);
			if (go) UICamera.Tap(go);
			Engine.Run(2);
			Engine.RunUntil(() => !ApplicationLoader.loading && !Engine.Busy, 10f);
		}
		log.WriteLine("new player: creating \"" + name + "\"");
		CreatePlayer(name);
		if (!Engine.RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading, 30f)) return false;
		log.WriteLine("scene: Menu");
		if (!TapTurtTalk(log)) return false;
		bool lobby = Engine.RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading && !Engine.Busy, 30f);
		Engine.Run(1);
		return lobby;
	}

	// Waits for the tutorial's talk and taps it through, telling each line.
	static bool TapTurtTalk(TextWriter log)
	{
		TurtManager turt = TurtManager.singleTon;
		if (!Engine.RunUntil(() => TurtManager.displaying && turt.talkingGroupTF.gameObject.activeInHierarchy, 10f)) return false;
		string lesson = turt.GetCurProgress();
		for (int i = 0; i < 20 && turt.GetCurProgress() == lesson; i++) {
			if (turt.bullShirTextDisplayer.refleshing) UICamera.Tap(turt.panelTF.gameObject);
			log.WriteLine("tutorial " + lesson + ": " + turt.bullShitText.text);
			UICamera.Tap(turt.panelTF.gameObject);
			Engine.Run(1);
		}
		return turt.GetCurProgress() != lesson;
	}

	// A debug screen's button: the tapped object with its caption.
	static T DebugButton<T>(string name) where T : Component
	{
		T button = Make<T>(name);
		button.gameObject.AddComponent<BoxCollider>();
		Make<UILabel>(name + "Label", button.transform).text = name;
		return button;
	}

	// The game's debug screens, in one scene the editor opens (the host's load Test): the popup
	// testers on buttons of their own, the JSON tester with its serialize button, the grid of
	// testJS, and the helpers; the ones that act at once wait inactive for their buttons: DestroyAll
	// (clears the saved settings) and GroundTester (marks and logs the ground under it, until closed);
	// the friend testers post at their start and print the replies, the boss fight test is a button.
	static void Test()
	{
		DebugButton<TestInput>("TestInput");
		DebugButton<TestSize>("TestSize");
		DebugButton<TestInti>("TestInti");
		DebugButton<TestOneButton>("TestOneButton");
		DebugButton<TestTwoButtons>("TestTwoButtons");
		DebugButton<TestThreeButtons>("TestThreeButtons");
		DebugButton<TestLong>("TestLong").testText = "A long text, line by line.\nIt goes on.\nAnd on.\nAnd ends here.";
		DebugButton<TestTexture>("TestTexture").tex = new Texture2D(64, 64);
		DebugButton<TestAssHole>("TestAssHole");
		DebugButton<TestChange>("TestChange");
		DebugButton<TestOffset>("TestOffset");
		JSONTest json = Make<JSONTest>("JSONTest");
		UIButtonMessage serialize = DebugButton<UIButtonMessage>("JSONSerializeButton");
		serialize.target = json.gameObject;
		serialize.functionName = "SerializeObject";
		Build<testJS>("testJS", t => {
			t.picShu = 10;
			t.item = Off("TestItem", t.transform);
			t.drgCollider = Off("DragCollider", t.transform);
			t.lablePos = Make("TitlePos", t.transform).transform;
			t.buttonPos = Make("ButtonPos", t.transform).transform;
			t.BJPos = Make("Background", t.transform).transform;
			t.uipanel = Make<UIPanel>("ItemPanel", t.transform);
		});
		Make<LocalSwitcher>("LocalSwitcher");
		Make<JumpToStart>("JumpToStart");
		Make<ColorTest>("ColorTest");
		Make<ScreenRatioSetup>("ScreenRatioSetup");
		Build<ParticleTest>("ParticleTest", p => p.ps = Make<ParticleSystem>("Particles", p.transform));
		Build<FpsCounter>("FpsCounter", f => f.myText = Make<Text>("FpsText", f.transform));
		GameObject clear = Off("DestroyAll");
		clear.AddComponent<DestroyAll>();
		DebugButton<SimpleOpen>("DestroyAllButton").target = clear;
		GameObject ground = Make("Ground");
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		ground.transform.position = new Vector3(0, -1, 0);
		GameObject window = Off("GroundTestWindow");
		GroundTester g = Make<GroundTester>("GroundTester", window.transform);
		g.transform.position = new Vector3(2, 5, 3);
		g.testLayer = 1 << ground.layer;
		g.kengTF = Make("GroundMark", g.transform).transform;
		CloseButton("GroundTestClose", window.transform, window);
		DebugButton<SimpleOpen>("GroundTestButton").target = window;
		Make<FriendTest>("FriendTest");
		Make<ApplFriendTest>("ApplFriendTest");
		Make<DeleteFriendTest>("DeleteFriendTest");
		Make<InviteFriendTest>("InviteFriendTest");
		Make<StrangerTest>("StrangerTest");
		DebugButton<BossFightTest>("BossFightTest");
		DebugButton<DartTruckTest>("DartTruckTest");
	}
}
