// The host program: starts the engine stand-in, points the game at the server stand-in, loads the
// game's first scene, taps the start button as NGUI does and prints what the screens show.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scenes.Setup(Environment.GetEnvironmentVariable("GAME_SERVER"));
		Application.LoadLevel("Opening");
		Engine.RunUntil(() => Application.loadedLevelName == "Start" && ServerSelectManager.singleTon
			&& ServerSelectManager.singleTon.serverKeyList.Count > 0 && !string.IsNullOrEmpty(GlobalOption.playerUdid), 20f);
		Console.WriteLine("scene: " + Application.loadedLevelName);
		if (ServerSelectManager.singleTon == null || ServerSelectManager.singleTon.serverKeyList.Count == 0) {
			Console.WriteLine("no server list: " + Scenes.PopupText());
			return 1;
		}
		foreach (string key in ServerSelectManager.singleTon.serverKeyList)
			Console.WriteLine("server " + key + ": " + ServerSelectManager.singleTon.serverDic[key].displayingName);
		Console.WriteLine("selected: " + GameObject.Find("ServerButton").GetComponent<ServerButton>().myLabel.text);
		Console.WriteLine("sign-in id: " + GlobalOption.playerUdid);

		UICamera.Tap(GameObject.Find("GameStartButton"));
		Engine.RunUntil(() => Application.loadedLevelName != "Start" && !ApplicationLoader.loading, 30f);
		Console.WriteLine("scene: " + Application.loadedLevelName);
		if (Scenes.PopupText() != null) Console.WriteLine("popup: " + Scenes.PopupText());
		if (Application.loadedLevelName != "Menu" && PlayerData.singleTon.newUser) {
			// A new player: the host does not play the tutorial's cut scenes and battle; it goes on
			// to the creation screen, where the player names itself.
			Console.WriteLine("new player: creating \"Pilot\"");
			Scenes.CreatePlayer("Pilot");
			Engine.RunUntil(() => Application.loadedLevelName == "Menu" && !ApplicationLoader.loading, 30f);
			Console.WriteLine("scene: " + Application.loadedLevelName);
		}
		PlayerData player = PlayerData.singleTon;
		Console.WriteLine("player " + player.playerId + " " + player.playerName + ": level " + player.playerLevel
			+ ", money " + player.playerMoney + ", gems " + player.playerGem + ", energy " + (int)player.playerEnergy + "/" + player.playerEnergyMax);
		GameObject name = GameObject.Find("PlayerName");
		if (name) Console.WriteLine("lobby name label: " + name.GetComponent<PlayerNameDisplayer>().myLabel.text);
		Engine.RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby"), 10f);
		Console.WriteLine("chat: " + (SFSLobbyBinding.IsJoinedRoom("TheLobby") ? "joined TheLobby" : "not connected"));
		return Application.loadedLevelName == "Menu" ? 0 : 1;
	}
}
