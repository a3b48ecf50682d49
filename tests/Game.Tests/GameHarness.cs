// Runs the game as the host does: a fresh engine stand-in, the server stand-in on a free loopback
// port, the scenes of Start/, taps as NGUI delivers them.
using System;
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
		Restart();
	}

	// A fresh engine and game, as when the app starts again (the game's statics outlive the engine reset).
	protected void Restart()
	{
		Engine.Reset();
		GlobalOption.playerUdid = string.Empty;
		GlobalOption.usingPlayerAccount = false;
		GlobalOption.gameMode = 0;
		UICamera.noFuckingControl = false;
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

	// Taps the active object of that name or path, as the host's tap does.
	protected static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no " + name + " popup: " + Scenes.PopupText());
		UICamera.Tap(go);
	}

	// Boots the game from its first scene to the Start screen with the server list and a sign-in id.
	protected static void BootToStart()
	{
		Application.LoadLevel("Opening");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Start" && ServerSelectManager.singleTon
			&& ServerSelectManager.singleTon.curServerData != null && !string.IsNullOrEmpty(GlobalOption.playerUdid)), "boot: " + Scenes.PopupText());
	}

	// Boots, taps start, and, for a device the server does not know, names the player on the
	// creation screen by typing and tapping its start button; ends in the lobby. With tutorial, the
	// new player first plays the cut scenes and the tutorial battle by taps; without, the creation
	// screen is opened straight from the cut scenes, as the editor opens a scene.
	protected void LoginToMenu(string name = null, bool tutorial = false)
	{
		if (Application.loadedLevelName != "Start" || string.IsNullOrEmpty(GlobalOption.playerUdid)) BootToStart();
		Tap("GameStartButton");
		Assert.True(RunUntil(() => Application.loadedLevelName != "Start" && !ApplicationLoader.loading), "login: " + Scenes.PopupText());
		if (Application.loadedLevelName == "Menu") return;
		name = name ?? "Pilot" + (++nextDevice);
		if (tutorial) {
			Assert.True(Scenes.PlayNewPlayer(name, System.IO.TextWriter.Null), "new player stuck in " + Application.loadedLevelName + ": " + Scenes.PopupText());
			return;
		}
		Application.LoadLevel("PlayerCreat");
		Engine.Run(2);
		Scenes.CreatePlayer(name);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading), "create: " + Scenes.PopupText());
	}

	// The player logs in again: the login reply brings what the server holds for it now.
	protected void LogInAgain()
	{
		string udid = GlobalOption.playerUdid;
		Restart();
		BootToStart();
		GlobalOption.playerUdid = udid;
		LoginToMenu();
	}

	protected GameServer.Player ServerPlayer()
	{
		return server.Players[PlayerData.singleTon.playerId];
	}

	// Another account, made by the game on this device (with its starting units); then a fresh game.
	protected GameServer.Player Opponent()
	{
		LoginToMenu();
		string uid = PlayerData.singleTon.playerId;
		Restart();
		return server.Players[uid];
	}

	static int otherPlayers;

	// Another player the server knows, who plays on another device.
	protected GameServer.Player OtherPlayer(string name)
	{
		GameServer.Player p = new GameServer.Player { Uid = "77" + (++otherPlayers).ToString("D4"), Name = name, Token = "other", Level = 3 };
		server.Players[p.Uid] = p;
		return p;
	}

	// A request of another device's client, as form fields name, value, ...
	protected void OtherClientSends(string address, params string[] fields)
	{
		System.Collections.Generic.Dictionary<string, string> form = new System.Collections.Generic.Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
			Assert.True(http.PostAsync(server.BaseUrl + address, new System.Net.Http.FormUrlEncodedContent(form)).Result.IsSuccessStatusCode);
	}

	// How many requests to this address the server has received.
	protected int RequestCount(string path)
	{
		return server.RequestLog.FindAll(r => r.Path == path).Count;
	}

	// Taps the button of the popup on screen that answers with this name (or, unnamed, shows this caption).
	protected static void TapPopupButton(string name)
	{
		Assert.True(PopupManager.IsDisplaying(), "no popup for " + name);
		Transform button = PopupManager.singleTon.curDisPlayObj.transform.Find("Button" + name);
		Assert.True(button != null, "no popup button " + name + " in: " + Scenes.PopupText());
		Tap(button.gameObject);
	}
}
