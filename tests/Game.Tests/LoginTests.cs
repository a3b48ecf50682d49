using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	public LoginTests(ServerFixture f) : base(f) { }

	// A new device: the cut scenes, the tutorial battle and the creation screen, by taps, then the lobby.
	[Fact]
	public void BootListsServersSignsInAndANewDevicePlaysTheTutorialToTheLobby()
	{
		BootToStart();
		Assert.Equal(2, ServerSelectManager.singleTon.serverKeyList.Count);
		Assert.StartsWith("UC_", GlobalOption.playerUdid);
		LoginToMenu("Ace", true);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("Ace", PlayerData.singleTon.playerName);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("Ace", GameObject.Find("PlayerName").GetComponent<PlayerNameDisplayer>().myLabel.text);
		Assert.NotNull(server.LastRequest("sys/config/pull/"));
		Assert.Equal("Movie,", ServerPlayer().Tutorial);
	}
}
