/*
 * Drives the debug scene through the same login and level load the game uses, then taps its test
 * buttons and checks what each produces: queued popups, a JSON round trip, a filled item panel, a
 * colour, a cleared pref and a ground marker. Each test calls LoadTest first, so every check runs
 * against a freshly loaded scene.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The game's debug screens, in the scene Test the editor opens.
public class DebugTests : GameTest
{
	public DebugTests(ServerFixture f) : base(f) { }

	// Logs in and opens the scene Test as the host's load does.
	void LoadTest()
	{
		LoginToMenu();
		// The load is a coroutine, so it is started on the loader's own object. The wait below
		// requires both the level name and a cleared loading flag within 5 seconds.
		ApplicationLoader.singleTon.StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Test"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Test" && !ApplicationLoader.loading, 5f));
	}

	[Fact]
	public void DebugTwoButtonScreenQueuesItsPopupsAndReportsTheTappedButton()
	{
		LoadTest();
		Tap("TestTwoButtons");
		Assert.Equal("谁傻逼？ | 傻逼 傻逼  | 阿明 | 周一凡", Scenes.PopupText());
		// One popup shows while two more calls wait in the queue. Each button tap below closes the
		// current popup and brings up the next, so after three taps none is left.
		Assert.Equal(2, PopupManager.singleTon.waitingCalls.Count);
		TapPopupButton("阿明");
		Assert.StartsWith("谁傻逼？ | 傻逼 傻逼 傻逼 傻逼", Scenes.PopupText());
		TapPopupButton("周一凡");
		TapPopupButton("阿明");
		Assert.Null(Scenes.PopupText());
	}

	[Fact]
	public void DebugJsonScreenSerializesItsNestedSampleAndTheOtherScreensRun()
	{
		LoadTest();
		Tap("JSONSerializeButton");
		Hashtable parsed = JSONUtils.ParseJSON(GameObject.Find("JSONTest").GetComponent<JSONTest>().textAfter);
		Assert.Equal("001", parsed["ID"]);
		Hashtable data = (Hashtable)parsed["Data"];
		Assert.Equal("Sample Person", data["Name"]);
		Assert.Equal(new object[] { "Small Song", "Big Song", "Old Song" }, ((UnityScript.Lang.Array)data["Wife"]).ToBuiltin(typeof(object)));
		Assert.Equal(10, GameObject.Find("ItemPanel").transform.childCount);
		Assert.Equal(new Color(0f, 0.5f, 0f, 1f), GameObject.Find("ColorTest").GetComponent<ColorTest>().myColor);

		// A marker pref is set just before the destroy-all button; its absence after Engine.Run(2)
		// shows that the button deleted the stored prefs.
		PlayerPrefs.SetInt("DebugMark", 1);
		Tap("DestroyAllButton");
		Engine.Run(2);
		Assert.False(PlayerPrefs.HasKey("DebugMark"));
		Tap("GroundTestButton");
		Engine.Run(2);
		Assert.Equal(new Vector3(2, -0.5f, 3), GameObject.Find("GroundMark").transform.position);
		Tap("GroundTestClose");
		Assert.Null(GameObject.Find("GroundTester"));
	}
}
