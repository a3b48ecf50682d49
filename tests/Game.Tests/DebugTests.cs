using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// J39 the game's debug screens.
public class DebugTests : GameTest
{
	public DebugTests(ServerFixture f) : base(f) { }

	[Fact]
	public void DebugTwoButtonScreenQueuesItsPopupsAndReportsTheTappedButton()
	{
		TestTwoButtons screen = Scenes.Make<TestTwoButtons>("TestTwoButtons");
		screen.gameObject.AddComponent<BoxCollider>();
		Tap(screen.gameObject);
		Assert.Equal("谁傻逼？ | 傻逼 傻逼  | 阿明 | 周一凡", Scenes.PopupText());
		Assert.Equal(2, PopupManager.singleTon.waitingCalls.Count);
		TapPopupButton("阿明");
		Assert.StartsWith("谁傻逼？ | 傻逼 傻逼 傻逼 傻逼", Scenes.PopupText());
		TapPopupButton("周一凡");
		TapPopupButton("阿明");
		Assert.Null(Scenes.PopupText());
	}

	[Fact]
	public void DebugJsonScreenSerializesItsNestedSample()
	{
		JSONTest screen = Scenes.Make<JSONTest>("JSONTest");
		screen.SendMessage("SerializeObject");
		Hashtable parsed = JSONUtils.ParseJSON(screen.textAfter);
		Assert.Equal("001", parsed["ID"]);
		Hashtable data = (Hashtable)parsed["Data"];
		Assert.Equal("Sample Person", data["Name"]);
		Assert.Equal(new object[] { "Small Song", "Big Song", "Old Song" }, ((UnityScript.Lang.Array)data["Wife"]).ToBuiltin(typeof(object)));
	}
}
