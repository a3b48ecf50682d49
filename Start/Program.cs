// The host program: starts the engine stand-in, points the game at the server stand-in, loads the
// game's first scene, taps the start button as NGUI does, prints what the screens show, then takes
// the player's actions from standard input. Its argument names the device and its player (default
// Pilot): each device keeps its own saved settings, and with them its UC sign-in; the arguments
// after it are what a new player taps on the creation screen before its name (a portrait).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string device = args.Length > 0 ? args[0] : "Pilot";
		Environment.SetEnvironmentVariable("UNITY_PREFS_FILE", Path.Combine(Path.GetTempPath(), "game-device-" + device + ".txt"));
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
		Console.WriteLine("version: " + GameObject.Find("VersionLabel").GetComponent<UILabel>().text);

		UICamera.Tap(GameObject.Find("GameStartButton"));
		Engine.RunUntil(() => Application.loadedLevelName != "Start" && !ApplicationLoader.loading, 30f);
		Console.WriteLine("scene: " + Application.loadedLevelName);
		if (Scenes.PopupText() != null) Console.WriteLine("popup: " + Scenes.PopupText());
		if (Application.loadedLevelName == "CutScene") {
			// A new player: the cut scenes, the tutorial battle, the creation screen, by taps.
			if (!Scenes.PlayNewPlayer(device, Console.Out, args.Skip(1).ToArray())) Console.WriteLine("new player: stuck in " + Application.loadedLevelName);
			if (Scenes.PopupText() != null) Console.WriteLine("popup: " + Scenes.PopupText());
		}
		Console.WriteLine(PlayerLine());
		GameObject name = GameObject.Find("PlayerName");
		if (name) Console.WriteLine("lobby name label: " + name.GetComponent<PlayerNameDisplayer>().myLabel.text);
		GameObject portrait = GameObject.Find("Portrait");
		if (portrait) Console.WriteLine("lobby portrait: " + portrait.GetComponent<BigPortaitDisplayer>().myProtait.spriteName);
		Engine.RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby"), 10f);
		Console.WriteLine("chat: " + (SFSLobbyBinding.IsJoinedRoom("TheLobby") ? "joined TheLobby" : "not connected"));
		if (Application.loadedLevelName != "Menu") return 1;
		return Play(Console.In);
	}

	static string PlayerLine()
	{
		PlayerData player = PlayerData.singleTon;
		return "player " + player.playerId + " " + player.playerName + ": level " + player.playerLevel + ", money " + player.playerMoney
			+ ", gems " + player.playerGem + ", medals " + player.playerBadge + ", energy " + (int)player.playerEnergy + "/" + player.playerEnergyMax;
	}

	// The active objects named by a name or Parent/Child path, in the order GameObject.Find takes
	// them; "NAME[k]" is the k-th of them.
	static List<GameObject> FindAll(string path)
	{
		string[] names = path.TrimStart('/').Split('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
			Transform t = go.transform;
			int i = names.Length - 1;
			while (i >= 0 && t != null && t.name == names[i]) { t = t.parent; i--; }
			if (i < 0 && (!path.StartsWith("/") || t == null)) found.Add(go);
		}
		return found;
	}

	static GameObject Find(string arg)
	{
		int open = arg.LastIndexOf('[');
		int k;
		if (open <= 0 || !arg.EndsWith("]") || !int.TryParse(arg.Substring(open + 1, arg.Length - open - 2), out k)) return GameObject.Find(arg);
		List<GameObject> found = FindAll(arg.Substring(0, open));
		return k >= 1 && k <= found.Count ? found[k - 1] : null;
	}

	// The shortest name or Parent/Child path by which GameObject.Find finds this very object; where
	// rows of one name stand under one parent, the name and its place among them, NAME[k].
	static string TapName(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; ; t = t.parent) {
			if (GameObject.Find(path) == go) return path;
			if (t == null) return GameObject.Find("/" + path) == go ? "/" + path : go.name + "[" + (FindAll(go.name).IndexOf(go) + 1) + "]";
			path = t.name + "/" + path;
		}
	}

	// The player's actions, one a line, until the input ends: tap NAME, type NAME TEXT, wait
	// SECONDS, show, load SCENE. After each, frames run until the loader is idle; then the scene
	// and the popup on screen are printed.
	static int Play(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, 3);
			if (words[0].Length == 0) continue;
			try {
				Act(words);
			} catch (Exception e) {
				Console.WriteLine("error: " + e);
				return 1;
			}
			// Idle: ten frames in a row with no load and no request (a request may start a frame late).
			int idle = 0;
			Engine.RunUntil(() => (idle = ApplicationLoader.loading || Engine.Busy ? 0 : idle + 1) >= 10, 30f);
			Console.WriteLine("scene: " + Application.loadedLevelName);
			if (Scenes.PopupText() != null) {
				Console.WriteLine("popup: " + Scenes.PopupText());
				System.Collections.Generic.List<string> buttons = new System.Collections.Generic.List<string>();
				foreach (PopupButton button in PopupManager.singleTon.curDisPlayObj.GetComponentsInChildren<PopupButton>())
					buttons.Add(button.name);
				Console.WriteLine("popup buttons: " + string.Join(" ", buttons));
			}
		}
		return string.IsNullOrEmpty(Application.loadedLevelName) ? 1 : 0;
	}

	static void Act(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : "";
		GameObject go = arg.Length > 0 ? Find(arg) : null;
		switch (words[0]) {
		case "tap":
			if (go) UICamera.Tap(go); else Console.WriteLine("no " + arg);
			break;
		case "type":
			UIInput field = go ? go.GetComponent<UIInput>() : null;
			if (field) field.text = words.Length > 2 ? words[2] : ""; else Console.WriteLine("no " + arg);
			break;
		case "wait":
			Engine.RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.WriteLine(PlayerLine());
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
				if (!string.IsNullOrEmpty(label.text)) Console.WriteLine(label.name + ": " + label.text);
			foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
				if (!string.IsNullOrEmpty(mesh.text)) Console.WriteLine(mesh.name + ": " + mesh.text);
			// What a tap reaches: the active objects with an enabled collider.
			foreach (Collider collider in UnityEngine.Object.FindObjectsOfType(typeof(Collider))) {
				if (collider.enabled) Console.WriteLine("tap " + TapName(collider.gameObject));
			}
			break;
		case "load":
			ApplicationLoader.singleTon.StartCoroutine(ApplicationLoader.singleTon.LoadLevel(arg));
			break;
		default:
			Console.WriteLine("unknown action: " + words[0]);
			break;
		}
	}
}
