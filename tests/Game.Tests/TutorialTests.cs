using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	public TutorialTests(ServerFixture f) : base(f) { }

	// The talk texts of the lessons, as the downloaded language text brings them.
	const string Texts = "Tut_First_Battle1_Begin\tWelcome, commander.{p}Tap the battle button.\t\n"
		+ "Tut_First_Battle1_End\tWell done.\t\n"
		+ "Tut_First_Battle3_Begin\tNow the shop.\t\n";

	static Transform Anchor(string name, Transform parent, float x, float y)
	{
		Transform tf = Scenes.Make(name, parent).transform;
		tf.localPosition = new Vector3(x, y, 0);
		return tf;
	}

	static TurtLesson Lesson(TurtManager turt, string index, string camp)
	{
		TurtLesson lesson = new TurtLesson { myIndex = index, myBelongCamp = camp, myIndexNum = turt.myLessons.Count };
		turt.myLessons.Add(lesson);
		return lesson;
	}

	static TurtCampain Campaign(TurtManager turt, string key, int level, params TurtLesson[] lessons)
	{
		TurtCampain camp = new TurtCampain { myKey = key, myStartLevel = level };
		camp.myTurtLessons.AddRange(lessons);
		turt.myCamps.Add(camp);
		return camp;
	}

	// The tutorial overlay as its scene holds it, before the game starts (it keeps itself through
	// scene loads): campaign First_Battle (two lessons on buttons, a third that starts by itself in the
	// lobby), Second_Battle (from level 5), the idle slot.
	static TurtManager BuildTutorial()
	{
		return Scenes.Build<TurtManager>("TurtManager", t => {
			Transform root = t.transform;
			t.myCamera = Scenes.Make("TurtCamera", root);
			t.myCamera.AddComponent<Camera>().orthographic = true;
			t.curSceneCamera = Scenes.Make<Camera>("SceneCamera", root);
			t.curSceneCamera.orthographic = true;
			Transform overlay = t.myCamera.transform;
			t.touchCenter = Scenes.Make("TouchCenter", overlay).transform;
			t.LeftUpPoint = Scenes.Make("LeftUp", t.touchCenter).transform;
			t.RightUpPoint = Scenes.Make("RightUp", t.touchCenter).transform;
			t.LeftDownPoint = Scenes.Make("LeftDown", t.touchCenter).transform;
			t.RightDownPoint = Scenes.Make("RightDown", t.touchCenter).transform;
			t.arrow = Scenes.Make("Arrow", t.touchCenter);
			t.arrow.SetActive(false);
			t.mask = Scenes.Make<MeshRenderer>("Mask", overlay);
			t.maskHalo = Scenes.Make<UISprite>("MaskHalo", overlay);
			t.halfPixelLength = 1f / 320f;
			t.turtPosCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f));
			t.talkingGroupTF = Scenes.Make("TalkingGroup", overlay).transform;
			t.talkingUpTF = Anchor("TalkingUp", overlay, 0, 2);
			t.talkingDownTF = Anchor("TalkingDown", overlay, 0, -2);
			t.girlTF = Scenes.Make("Girl", t.talkingGroupTF).transform;
			t.girlTFRight = Anchor("GirlRight", overlay, 3, 0);
			t.girlRenderer = t.girlTF.gameObject.AddComponent<MeshRenderer>();
			t.girlRenderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
			t.girlPics = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			t.panelTF = Scenes.Make("Panel", t.talkingGroupTF).transform;
			t.panelTFRight = Anchor("PanelRight", overlay, 2, 0);
			t.bullShitText = Scenes.Make<UILabel>("Text", t.panelTF);
			t.textTF = t.bullShitText.transform;
			t.textTFRight = Anchor("TextRight", overlay, 1, 0);
			t.textTFLeft = Anchor("TextLeft", overlay, -1, 0);
			t.bullShirTextDisplayer = t.bullShitText.gameObject.AddComponent<TurtTextSlowDisplay>();
			t.bullShirTextDisplayer.myLabel = t.bullShitText;
			t.talkAnim = t.girlTF.gameObject.AddComponent<TurtTalkAnim>();
			t.talkAnim.myRenderer = t.girlRenderer;
			t.talkAnim.frames = t.girlPics;
			t.talkAnim.textDisplayer = t.bullShirTextDisplayer;
			t.skipButtonTF = Scenes.Make("SkipButton", t.talkingGroupTF).transform;
			t.skipButtonRight = Anchor("SkipRight", overlay, 4, 0);
			t.myCamera.SetActive(false);
			t.selfTurt = Scenes.Make<SelfTurtPosReporter>("SelfTurt", root);
			t.selfTurt.gameObject.SetActive(false);
			Campaign(t, "First_Battle", 0, Lesson(t, "First_Battle1", "First_Battle"), Lesson(t, "First_Battle2", "First_Battle"),
				Lesson(t, "First_Battle3", "First_Battle"));
			t.myLessons[2].autoStart = true;
			t.myLessons[2].autoScene = "Menu";
			Campaign(t, "Second_Battle", 5, Lesson(t, "Second_Battle1", "Second_Battle"));
			Lesson(t, "Idle", string.Empty);
		});
	}

	// A lobby button that points a lesson at itself.
	static TurtPosReporter Reporter(string name, string index, Vector3 position)
	{
		GameObject button = Scenes.Make(name);
		button.transform.position = position;
		TurtPosReporter reporter = button.AddComponent<TurtPosReporter>();
		reporter.myIndex = index;
		return reporter;
	}

	// The overlay's talk panel: its NGUI button message calls TapBullShit.
	static void TapTalk()
	{
		TurtManager.singleTon.gameObject.SendMessage("TapBullShit");
	}

	static string Talk { get { return TurtManager.singleTon.bullShitText.text; } }

	[Fact]
	public void ALessonPointsAtItsButtonTalksLetterByLetterAndTheEndedCampaignReachesTheServer()
	{
		TurtManager turt = BuildTutorial();
		LoginToMenu();
		Assert.Same(turt, TurtManager.singleTon);
		Assert.Equal("Idle", turt.GetCurProgress());
		LocLang.singleTon.ImportDic(Texts, true);
		int saves = RequestCount("user/update/tutorial/");

		TurtPosReporter battle = Reporter("BattleButton", "First_Battle1", new Vector3(-3f, -2f, 0f));
		Assert.True(RunUntil(() => TurtManager.displaying, 1f));
		Assert.Same(battle, turt.curTurtReporter);
		Assert.Same(turt.myCamps[0], turt.curTurtCamp);
		Assert.Equal("First_Battle1", turt.GetCurProgress());
		Assert.False(turt.arrow.activeSelf);
		Assert.True(RunUntil(() => Talk.Length >= 3, 2f));
		Assert.True(turt.bullShirTextDisplayer.refleshing);
		Assert.StartsWith(Talk, "Welcome, commander.");
		Assert.NotEqual("Welcome, commander.", Talk);
		TapTalk();
		Assert.Equal("Welcome, commander.", Talk);
		TapTalk();
		Assert.True(RunUntil(() => Talk == "Tap the battle button.", 2f));
		Assert.True(turt.arrow.activeSelf);
		Assert.True(turt.playerControling);
		Assert.Equal(-3f, turt.arrow.transform.position.x, 3);

		Tap(battle.gameObject);
		Assert.Equal(1, turt.curLessonPhase);
		Assert.False(turt.arrow.activeSelf);
		Assert.True(RunUntil(() => Talk == "Well done." && !turt.bullShirTextDisplayer.refleshing, 2f));
		TapTalk();
		Assert.False(turt.myCamera.activeSelf);
		Assert.Equal("First_Battle2", turt.GetCurProgress());
		Assert.Equal(0, turt.myCamps[0].myProsses);
		Assert.Equal(saves, RequestCount("user/update/tutorial/"));

		TurtPosReporter go = Reporter("GoButton", "First_Battle2", new Vector3(3f, 2f, 0f));
		Assert.True(RunUntil(() => turt.curTurtReporter == go && turt.arrow.activeSelf, 1f));
		Assert.Equal(3f, turt.arrow.transform.position.x, 3);
		Tap(go.gameObject);
		Assert.False(turt.myCamera.activeSelf);
		Assert.Equal("First_Battle3", turt.GetCurProgress());
		Assert.True(RunUntil(() => turt.curTurtReporter == turt.selfTurt && Talk == "Now the shop." && !turt.bullShirTextDisplayer.refleshing, 2f));
		TapTalk();
		Assert.False(turt.selfTurt.gameObject.activeSelf);
		Assert.False(turt.myCamera.activeSelf);
		Assert.Equal("Idle", turt.GetCurProgress());
		Assert.Null(turt.curTurtCamp);
		Assert.Equal(2, turt.myCamps[0].myProsses);
		Assert.True(RunUntil(() => ServerPlayer().Tutorial == "First_Battle,", 5f));
		Assert.Equal(saves + 1, RequestCount("user/update/tutorial/"));
		Assert.False(RunUntil(() => turt.myCamera.activeSelf, 0.5f));
	}

	[Fact]
	public void OnlyACampaignsFirstLessonAtThePlayersLevelStartsAndALessonHidesWhenItsButtonGoes()
	{
		TurtManager turt = BuildTutorial();
		LoginToMenu();
		LocLang.singleTon.ImportDic(Texts, true);
		int saves = RequestCount("user/update/tutorial/");
		TurtPosReporter later = Reporter("GoButton", "First_Battle2", new Vector3(3f, 2f, 0f));
		Reporter("LevelButton", "Second_Battle1", new Vector3(1f, 1f, 0f));
		Assert.False(RunUntil(() => TurtManager.displaying, 0.5f));
		Assert.Equal("Idle", turt.GetCurProgress());

		TurtPosReporter battle = Reporter("BattleButton", "First_Battle1", new Vector3(-3f, -2f, 0f));
		Assert.True(RunUntil(() => TurtManager.displaying, 1f));
		Assert.Same(battle, turt.curTurtReporter);
		Tap(later.gameObject);
		Assert.Equal(0, turt.curLessonPhase);
		Assert.Equal("First_Battle1", turt.GetCurProgress());

		battle.enabled = false;
		Assert.True(RunUntil(() => !TurtManager.displaying, 0.2f));
		Assert.Null(turt.curTurtReporter);
		Assert.Equal("First_Battle", turt.curTurtCamp.myKey);
		battle.enabled = true;
		Assert.True(RunUntil(() => TurtManager.displaying && turt.curTurtReporter == battle, 1f));
		Assert.Equal(0, turt.curLessonBullShitIndex);
		Assert.Equal(saves, RequestCount("user/update/tutorial/"));
	}
}
