/*
 * Drives a fresh device through the whole first-run tutorial in one test: boot, the cut scenes,
 * the scripted battle, player creation and the lobby welcome. The lesson texts are imported before
 * the start tap so that the tutorial talk shows known strings. Each step waits for the scene or
 * panel that the previous tap brings up. The test checks the TurtManager progress label as it
 * moves from Movie2 to Movie3 to Idle, and the tutorial field that the server saves.
 */
using UnityEngine;
using Xunit;

// The tutorial: a new device's cut scenes, the tutorial battle and the lobby's welcome.
public class TutorialTests : GameTest
{
	public TutorialTests(ServerFixture f) : base(f) { }

	// The talk texts of the lessons, as the downloaded language text brings them.
	const string Texts = "Tut_Movie2_Begin\tWelcome, commander.{p}Tap to begin the battle.\t\n"
		+ "Tut_Movie3_Begin\tWelcome to the lobby.\t\n";

	/// <summary>
	/// Reads the TurtManager singleton's text label, which is the talk as shown so far and may
	/// still be partly typed out.
	/// </summary>
	static string Talk { get { return TurtManager.singleTon.bullShitText.text; } }

	static void TapTalk()
	{
		Tap("TalkPanel");
	}

	[Fact]
	public void TheCutScenesLeadToTheBattleWhoseTalkStartsItAndTheLobbyWelcomeSavesTheTutorial()
	{
		BootToStart();
		// The "{p}" in the Movie2 text splits it into two pages, which the later taps turn one at
		// a time.
		LocLang.singleTon.ImportDic(Texts, true);
		Tap("GameStartButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "CutScene" && !ApplicationLoader.loading));
		CutSceneManager cut = GameObject.Find("CutSceneManager").GetComponent<CutSceneManager>();
		// Starts at 1 because scene 0 is already showing when the scene loads. Each tap must show
		// scene i and hide scene i−1, and the tap after the last scene loads MainGame.
		for (int i = 1; i < Scenes.CutSceneCount; i++) {
			Tap("TapCollider");
			Assert.True(RunUntil(() => cut.curScene == i && !ApplicationLoader.loading, 2f));
			Assert.True(cut.cutScenes[i].activeSelf);
			Assert.False(cut.cutScenes[i - 1].activeSelf);
		}
		Tap("TapCollider");
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading, 5f));
		Assert.Equal(99, GlobalOption.gameMode);

		TurtManager turt = TurtManager.singleTon;
		GameManager game = GameManager.singleTon;
		Assert.True(RunUntil(() => TurtManager.displaying, 1f));
		Assert.Same(game.turtReporters[0], turt.curTurtReporter.gameObject);
		Assert.Equal("Movie2", turt.GetCurProgress());
		Assert.True(RunUntil(() => MainGameManager.singleTon.enemyUnits.Count == 9 && MainGameManager.singleTon.playerUnits.Count == 9, 1f));
		// Turning the first reporter off and on checks that the talk hides with its reporter and
		// starts typing again when the reporter comes back.
		game.turtReporters[0].SetActive(false);
		Assert.True(RunUntil(() => !TurtManager.displaying, 0.2f));
		game.turtReporters[0].SetActive(true);
		Assert.True(RunUntil(() => TurtManager.displaying && Talk.Length >= 3, 2f));
		Assert.True(turt.bullShirTextDisplayer.refleshing);
		// In xUnit the expected prefix comes first, so this checks that the shown talk, at least 3
		// characters such as "Wel", is a prefix of the full page and is still being typed.
		Assert.StartsWith(Talk, "Welcome, commander.");
		Assert.NotEqual("Welcome, commander.", Talk);
		// A tap during typing completes the page at once; the next tap turns to the second page,
		// which is typed afresh.
		TapTalk();
		Assert.Equal("Welcome, commander.", Talk);
		TapTalk();
		Assert.True(RunUntil(() => Talk == "Tap to begin the battle." && !turt.bullShirTextDisplayer.refleshing, 2f));
		Assert.True(game.arrangePhase);
		// Tapping the last page closes the talk, ends the arrange phase and moves the progress on
		// to Movie3.
		TapTalk();
		Assert.False(game.arrangePhase);
		Assert.False(TurtManager.displaying && turt.myCamera.activeSelf);
		Assert.Equal("Movie3", turt.GetCurProgress());

		// Allows up to 300 seconds for the battle to play itself out; the third reporter turning
		// on marks its end.
		Assert.True(RunUntil(() => game.turtReporters[2].activeSelf, 300f), "the tutorial battle did not end");
		Assert.True(GameManager.battleFinish);
		Tap("ContinueButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "PlayerCreat" && !ApplicationLoader.loading, 5f));
		Tap("FactionBackButton");
		Assert.True(RunUntil(() => GameObject.Find("SelectFaction2") != null, 1f));
		Tap("SelectFaction2");
		Assert.True(RunUntil(() => GameObject.Find("StartGameButton") != null, 1f));
		Scenes.CreatePlayer("Tutor");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading));
		Assert.Equal("Tutor", PlayerData.singleTon.playerName);
		Assert.Equal(2, ServerPlayer().Job);
		// The save count is taken here so that the lobby welcome can be shown to add exactly one
		// tutorial save to an empty field.
		int saves = RequestCount("user/update/tutorial/");
		Assert.Equal("", ServerPlayer().Tutorial);

		Assert.True(RunUntil(() => turt.curTurtReporter == turt.selfTurt && Talk == "Welcome to the lobby." && !turt.bullShirTextDisplayer.refleshing, 3f));
		TapTalk();
		Assert.False(turt.selfTurt.gameObject.activeSelf);
		Assert.Equal("Idle", turt.GetCurProgress());
		Assert.Null(turt.curTurtCamp);
		Assert.Equal(2, turt.myCamps[0].myProsses);
		Assert.True(RunUntil(() => ServerPlayer().Tutorial == "Movie,", 5f));
		Assert.Equal(saves + 1, RequestCount("user/update/tutorial/"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading, 5f));
		// Once Menu has reloaded, the tutorial must stay hidden for half a second.
		Assert.False(RunUntil(() => TurtManager.displaying, 0.5f));
	}
}
