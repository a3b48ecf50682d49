// The scenes of the game are not written: this builds, per scene name, the objects each scene
// holds, with the fields its inspector would set, and registers them with the engine stand-in.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public const string DefaultServer = "http://127.0.0.1:37002/";

	// Points the game at the server stand-in (setting GAME_SERVER) and registers the scenes in
	// the game's build order, the platform stand-ins and the Resources folder.
	public static void Setup(string server)
	{
		if (string.IsNullOrEmpty(server)) server = DefaultServer;
		if (!server.EndsWith("/")) server += "/";
		GlobalOption.masterServerAd = server;
		GlobalOption.noticeAd = server + "sys/notice/";
		GlobalOption.loclangExt = server + "static/cli/SLZHExtLang.txt";
		GlobalOption.serviceAd = server;
		GlobalOption.serviceSecAd = server;
		Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		UCGameSDKStandIn.Register();
		WebViewStandIn.Register();
		Engine.RegisterScene("Opening", Opening);
		Engine.RegisterScene("Start", StartScene);
		Engine.RegisterScene("Menu", Menu);
	}

	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static void Opening()
	{
		Make<OpeningManager>("OpeningManager").waitTime = 1f;
	}

	// The objects that live through the whole game, created by the first scene that has them.
	static void Globals()
	{
		if (GlobalOption.singleTon) return;
		Make<GlobalOption>("GlobalOption");
		Make<PlayerData>("PlayerData");
		Make<NetDatatransformer>("NetDatatransformer");
		Make<LocLang>("LocLang");
		Make<ApplicationLoader>("ApplicationLoader");
		Make<Timer>("Timer");
		Make<UCGameSDKListener>("UCGameSDKListener");
		Make<LevelManager>("LevelManager");
		Make<RandomEquipManager>("RandomEquipManager");
		Make<SupportManager>("SupportManager");
		Make<MissionManager>("MissionManager");
		Make<TurtManager>("TurtManager");
		Make<ItemManager>("ItemManager");
		Make<WarningManager>("WarningManager");
		Make<PlayerUnionData>("PlayerUnionData");
		Make<GachaManager>("GachaManager");
		Make<IapManager>("IapManager");
	}

	static void StartScene()
	{
		Globals();
		Make<GameStart>("GameStart");
		ServerSelectManager servers = Make<ServerSelectManager>("ServerSelectManager");
		servers.serverSelectGroup = Make("ServerSelectGroup", servers.transform);
		servers.serverSelectRoot = Make("ServerSelectRoot", servers.serverSelectGroup.transform).transform;
		servers.serverSelectLabel0 = Make<UILabel>("RecentLabel", servers.serverSelectGroup.transform);
		servers.serverSelectLabel1 = Make<UILabel>("ListLabel", servers.serverSelectGroup.transform);
		servers.serverSelectLabel0.gameObject.SetActive(false);
		servers.serverSelectLabel1.gameObject.SetActive(false);
		ServerSelectButton prefab = Make<ServerSelectButton>("ServerSelectButton", servers.transform);
		prefab.myLabel = Make<UILabel>("Label", prefab.transform);
		prefab.gameObject.SetActive(false);
		servers.serverSelectButtonPrefab = prefab;
		servers.serverSelectGroup.SetActive(false);
		Make<ServerButton>("ServerButton").myLabel = Make<UILabel>("Label");
		Make<GameStartButton>("GameStartButton");
	}

	static void Menu()
	{
		Make<PlayerNameDisplayer>("PlayerName").myLabel = Make<UILabel>("Label");
		Make<PlayerIdDisplayer>("PlayerId").myLabel = Make<UILabel>("Label");
	}
}
