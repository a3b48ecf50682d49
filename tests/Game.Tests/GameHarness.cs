// Runs the game as the host does: a fresh engine stand-in, the server stand-in on a free loopback
// port, the scenes of Start/, taps as NGUI delivers them.
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class ServerFixture : IDisposable
{
	public readonly Server server = new Server(0, 0);
	public ServerFixture() { server.Start(); }
	public void Dispose() { server.Stop(); }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

[Collection("game")]
public abstract class GameTest
{
	protected readonly Server server;
	static int nextDevice;

	protected GameTest(ServerFixture fixture)
	{
		server = fixture.server;
		Engine.Reset();
		GlobalOption.playerUdid = string.Empty;
		GlobalOption.usingPlayerAccount = false;
		GlobalOption.gameMode = 0;
		Scenes.Setup(server.BaseUrl);
	}

	protected static bool RunUntil(Func<bool> done, float seconds = 30f)
	{
		return Engine.RunUntil(done, seconds);
	}

	protected static void Tap(GameObject go)
	{
		UICamera.Tap(go);
	}

	// Boots the game from its first scene to the Start screen with the server list and a sign-in id.
	protected static void BootToStart()
	{
		Application.LoadLevel("Opening");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Start" && ServerSelectManager.singleTon
			&& ServerSelectManager.singleTon.curServerData != null && !string.IsNullOrEmpty(GlobalOption.playerUdid)), "boot: " + PopupText());
	}

	// Boots, taps start, and, for a device the server does not know, creates the player on the
	// creation screen; ends in the lobby.
	protected void LoginToMenu(string name = null)
	{
		if (Application.loadedLevelName != "Start" || string.IsNullOrEmpty(GlobalOption.playerUdid)) BootToStart();
		Tap(GameObject.Find("GameStartButton"));
		Assert.True(RunUntil(() => Application.loadedLevelName != "Start" && !ApplicationLoader.loading), "login: " + PopupText());
		if (Application.loadedLevelName != "Menu") {
			Scenes.CreatePlayer(name ?? "Pilot" + (++nextDevice));
			Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading), "create: " + PopupText());
		}
	}

	protected GameServer.Player ServerPlayer()
	{
		return server.Players[PlayerData.singleTon.playerId];
	}

	// The labels of the popup on screen, or null when none shows.
	protected static string PopupText()
	{
		if (!PopupManager.IsDisplaying() || !PopupManager.singleTon || !PopupManager.singleTon.curDisPlayObj) return null;
		List<string> texts = new List<string>();
		foreach (UILabel label in PopupManager.singleTon.curDisPlayObj.GetComponentsInChildren<UILabel>())
			if (!string.IsNullOrEmpty(label.text)) texts.Add(label.text);
		return string.Join(" | ", texts);
	}
}
