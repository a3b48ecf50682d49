using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	public LoginTests(ServerFixture f) : base(f) { }

	[Fact]
	public void BootListsServersSignsInAndLogsInToTheLobby()
	{
		BootToStart();
		Assert.Equal(2, ServerSelectManager.singleTon.serverKeyList.Count);
		Assert.StartsWith("UC_", GlobalOption.playerUdid);
		LoginToMenu("Ace");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("Ace", PlayerData.singleTon.playerName);
		Assert.Equal(ServerPlayer().Gem, PlayerData.singleTon.playerGem);
		Assert.Equal("Ace", GameObject.Find("PlayerName").GetComponent<PlayerNameDisplayer>().myLabel.text);
		Assert.NotNull(server.LastRequest("sys/config/pull/"));
	}
}
