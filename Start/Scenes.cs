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
		Engine.RegisterScene("PlayerCreat", PlayerCreat);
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

	// A scene object whose fields the scene sets before its Awake runs: built inactive, filled,
	// then activated, as a loaded scene does.
	public static T Build<T>(string name, Action<T> fill, Transform parent = null) where T : Component
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		fill(component);
		go.SetActive(true);
		return component;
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
		Build<PlayerData>("PlayerData", p => {
			p.playerVipExpArray = new int[16];
			p.playerVipGiftArray = new VipGift[6];
			for (int v = 0; v < 6; v++) p.playerVipGiftArray[v] = new VipGift { serverKey = v.ToString() };
		});
		Make<NetDatatransformer>("NetDatatransformer");
		Make<LocLang>("LocLang");
		Make<ApplicationLoader>("ApplicationLoader");
		Build<Timer>("Timer", t => {
			t.playerBuffs = new Buff[0];
			t.freegacha = new double[2];
		});
		Make<UCGameSDKListener>("UCGameSDKListener");
		Make<LevelManager>("LevelManager");
		Make<RandomEquipManager>("RandomEquipManager");
		Make<SupportManager>("SupportManager");
		Make<MissionManager>("MissionManager");
		Build<TurtManager>("TurtManager", turt => {
			turt.myCamera = Make("TurtCamera", turt.transform);
			turt.myCamera.SetActive(false);
			turt.selfTurt = Make<SelfTurtPosReporter>("SelfTurt", turt.transform);
			turt.selfTurt.gameObject.SetActive(false);
			TurtLesson lesson = new TurtLesson();
			lesson.myIndex = "Lesson_0";
			lesson.myBelongCamp = "FirstBattle";
			TurtCampain camp = new TurtCampain();
			camp.myKey = "FirstBattle";
			camp.myTurtLessons.Add(lesson);
			turt.myLessons.Add(lesson);
			turt.myCamps.Add(camp);
		});
		Build<ItemManager>("ItemManager", items => {
			foreach (string key in new[] { "UPART_1", "UDRV_1", "EPART", "SP1", "SP2", "BP1", "BP2", "VOUCHER_M" })
				items.myItems.Add(new ConsumeItem { key = key, canPurchase = true, canUse = true, useScene = string.Empty });
		});
		Make<WarningManager>("WarningManager");
		Make<PlayerUnionData>("PlayerUnionData");
		Make<GachaManager>("GachaManager");
		Make<FriendManager>("FriendManager");
		Make<ShopManager>("ShopManager");
		AwardDisplayer award = Make<AwardDisplayer>("AwardDisplayer");
		award.myCamera = Make("AwardCamera", award.transform);
		award.myCamera.SetActive(false);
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
		Build<ServerButton>("ServerButton", b => b.myLabel = Make<UILabel>("Label", b.transform));
		Make<GameStartButton>("GameStartButton");
	}

	static void PlayerCreat()
	{
		Build<PlayerCreatManager>("PlayerCreatManager", m => {
			m.randomName1 = new TextAsset("Red\nIron");
			m.randomName2 = new TextAsset("Wolf\nHawk");
			m.dirtyWordTextAsset = new TextAsset("badword");
			m.dirtyWords = new string[0];
			m.factionInfo = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				m.factionInfo[i] = Make("Faction" + i, m.transform);
				m.factionInfo[i].AddComponent<Animation>();
			}
			m.factionSelectGroup = Make("FactionSelect", m.transform);
			m.detailGroup = Make("Detail", m.transform);
			m.nameInput = Make<UIInput>("NameInput", m.detailGroup.transform);
			m.inviterInput = Make<UIInput>("InviterInput", m.detailGroup.transform);
			m.nameTextMesh = Make<UILabel>("NameLabel", m.detailGroup.transform);
		});
	}

	// The player's part on the creation screen: types a name and taps the start button, whose
	// NGUI button message calls StartGame.
	public static void CreatePlayer(string name)
	{
		if (Application.loadedLevelName != "PlayerCreat") Application.LoadLevel("PlayerCreat");
		Engine.Run(2);
		PlayerCreatManager creat = PlayerCreatManager.singleTon;
		creat.nameInput.text = name;
		creat.nameTextMesh.text = name;
		creat.gameObject.SendMessage("StartGame");
	}

	static void Menu()
	{
		// The chat listener is kept across scenes once the lobby has made it.
		if (!GameObject.Find("SFSLobbyEventListener")) Make<SFSLobbyEventListener>("SFSLobbyEventListener");
		Build<PlayerNameDisplayer>("PlayerName", d => d.myLabel = Make<UILabel>("Label", d.transform));
		Build<PlayerIdDisplayer>("PlayerId", d => d.myLabel = Make<UILabel>("Label", d.transform));
	}
}
