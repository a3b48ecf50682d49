// The scenes of the game are not written: this builds, per scene name, the objects each scene
// holds, with the fields its inspector would set, and registers them with the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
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
		Engine.RegisterScene("MainGame", MainGame);
		Engine.RegisterScene("BattleScene1", BattleScene);
		Engine.RegisterScene("LevelSelect", LevelSelect);
		Engine.RegisterScene("Elite", Elite);
		Engine.RegisterScene("Event", RaidScene);
		Engine.RegisterScene("Pvp", Pvp);
		Engine.RegisterScene("PveEventLevelSelect", PveEventLevelSelect);
		Engine.RegisterScene("PartManagement", PartManagement);
		Engine.RegisterScene("UnitAssembly", UnitAssembly);
		Engine.RegisterScene("EquipMarket", EquipMarket);
		Engine.RegisterScene("MysShop", MysShop);
		Engine.RegisterScene("AmmShop", AmmShop);
		Engine.RegisterScene("DuoBao", DuoBao);
		Engine.RegisterScene("CutScene", CutScene);
		Engine.RegisterScene("FakeMainGame", FakeMainGame);
		Engine.RegisterScene("Test", Test);
		Engine.RegisterScene("DaTing", DaTing);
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

	// A scene object that takes taps: NGUI reaches only an object with a collider.
	public static T Button<T>(string name, Transform parent = null) where T : Component
	{
		T button = Make<T>(name, parent);
		button.gameObject.AddComponent<BoxCollider>();
		return button;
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

	// A prefab of the scene: an inactive object holding the component, filled before it is copied.
	public static T Prefab<T>(string name, Transform parent, Action<T> fill) where T : Component
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		fill(component);
		return component;
	}

	// The hidden icon template GenricIcon.IntiAnIcon clones, as the screens with icons hold it.
	public static void IconTemplate()
	{
		if (GenricIcon.singleTon) return;
		Build<GenricIcon>("GenricIcon", g => {
			g.iconBG = Make<UITexture>("BG", g.transform);
			g.icon = Make<UITexture>("Icon", g.transform);
			g.info = Make<UILabel>("Info", g.transform);
			g.gameObject.AddComponent<BoxCollider>();
		});
	}

	// A row of scene objects name0, name1, ... under parent, as arrays of a screen's fields.
	public static GameObject[] Many(string name, int count, Transform parent)
	{
		GameObject[] objects = new GameObject[count];
		for (int i = 0; i < count; i++) objects[i] = Make(name + i, parent);
		return objects;
	}

	public static T[] Many<T>(string name, int count, Transform parent) where T : Component
	{
		T[] components = new T[count];
		for (int i = 0; i < count; i++) components[i] = Make<T>(name + i, parent);
		return components;
	}

	public static Transform[] Anchors(string name, int count, Transform parent)
	{
		Transform[] anchors = new Transform[count];
		for (int i = 0; i < count; i++) anchors[i] = Make(name + i, parent).transform;
		return anchors;
	}

	// A button whose tap sends functionName to target (NGUI's UIButtonMessage).
	public static GameObject MessageButton(string name, Transform parent, GameObject target, string functionName)
	{
		UIButtonMessage button = Make<UIButtonMessage>(name, parent);
		button.target = target;
		button.functionName = functionName;
		button.gameObject.AddComponent<BoxCollider>();
		return button.gameObject;
	}

	// A button whose tap sends functionName with its value (a day, a page, a city) to target.
	public static GameObject SendButton(string name, Transform parent, GameObject target, string functionName, object value)
	{
		ValueButton button = Make<ValueButton>(name, parent);
		button.target = target;
		button.functionName = functionName;
		button.value = value;
		button.gameObject.AddComponent<BoxCollider>();
		return button.gameObject;
	}

	// A button that shows window (SimpleOpen); gives the window back.
	public static GameObject OpenButton(string name, Transform parent, GameObject window)
	{
		Button<SimpleOpen>(name, parent).target = window;
		return window;
	}

	// A window's button that hides window (SimpleClose).
	public static void CloseButton(string name, Transform parent, GameObject window)
	{
		Button<SimpleClose>(name, parent).target = window;
	}

	// A button that loads a scene (NGUITapAndGoToAnotherScene), with the key code the scene reads.
	public static NGUITapAndGoToAnotherScene GoToButton(string name, string scene, string keyCode = "", Transform parent = null)
	{
		NGUITapAndGoToAnotherScene button = Button<NGUITapAndGoToAnotherScene>(name, parent);
		button.sceneName = scene;
		button.keyCode = keyCode;
		return button;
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
		// The base types with the properties their parts show, as the part library's inspector lists them.
		Build<RandomEquipManager>("RandomEquipManager", r => {
			string[][] shown = { new[] { "Chassic", "HP", "HP {value}{l}耐久 {value}" },
				new[] { "Turret", "damage1", "Damage {value}{l}伤害 {value}" }, new[] { "Accessories1", "Armor", "Armor {value}{l}装甲 {value}" } };
			foreach (string[] b in shown)
				r.baseDataDic[b[0]] = new BaseEquipData { key = b[0], basicProps = new[] { new BaseProp { key = b[1], name = b[2] } } };
		});
		Make<SupportManager>("SupportManager");
		// The random task's rarities, as the missions' inspector names and colours them.
		Build<MissionManager>("MissionManager", m => m.missionRandomAwardProps = new[] {
			new MissionRandomAwardProp { myName = "Common", myColor = Color.white, myIcon = new Texture2D(1, 1) },
			new MissionRandomAwardProp { myName = "Rare", myColor = Color.blue, myIcon = new Texture2D(1, 1) },
			new MissionRandomAwardProp { myName = "Epic", myColor = new Color(0.6f, 0.2f, 1f), myIcon = new Texture2D(1, 1) } });
		Build<TurtManager>("TurtManager", TurtOverlay);
		Build<ItemManager>("ItemManager", items => {
			foreach (string key in new[] { "UPART_1", "UDRV_1", "EPART", "SP1", "SP2", "BP1", "BP2", "VOUCHER_M", "SUPERCHIP" })
				items.myItems.Add(new ConsumeItem { key = key, canPurchase = true, canUse = true, useScene = string.Empty });
		});
		Make<WarningManager>("WarningManager");
		Make<PlayerUnionData>("PlayerUnionData");
		Make<GachaManager>("GachaManager");
		Make<FriendManager>("FriendManager");
		Make<ShopManager>("ShopManager");
		Make<QianDaoJiangLiMessage>("QianDaoJiangLiMessage");
		Build<IconManager>("IconManager", m => m.itemIcons = new Texture[7]);
		Build<AudioManager>("AudioManager", a => a.musicSource = Make<AudioSource>("Music", a.transform));
		AwardDisplayer award = Make<AwardDisplayer>("AwardDisplayer");
		award.myCamera = Make("AwardCamera", award.transform);
		award.myCamera.SetActive(false);
		award.windowPrefab = Prefab<AwardWindow>("AwardWindow", award.transform, w => {
			Transform t = w.transform;
			w.root0 = Make("Root0", t).transform;
			w.root1 = Make("Root1", w.root0).transform;
			w.root2 = Make("Root2", w.root1).transform;
			w.root3 = Make("Root3", w.root2).transform;
			w.root4 = Make("Root4", w.root3).transform;
			w.bgTexture = Make("Bg", t).transform;
			w.titleLabel = Make<UILabel>("Title", w.root4);
			w.titleTexture = Make<UITexture>("TitleTexture", w.root4);
			w.textLabel = new[] { Make<UILabel>("Text0", w.root3), Make<UILabel>("Text1", w.root3) };
			w.expBarGroup = Make("ExpBar", w.root2);
			w.expBar = Make<UISlider>("Slider", w.expBarGroup.transform);
			w.expBarText = Make<UILabel>("ExpText", w.expBarGroup.transform);
			w.expBarGroup.SetActive(false);
			w.itemsGroup = Make("Items", w.root1);
			w.itemsBg = Make("ItemsBg", w.itemsGroup.transform).transform;
			w.itemsPanel = Make<UIPanel>("ItemsPanel", w.itemsGroup.transform);
			w.itemsAnchor = Make("ItemsAnchor", w.itemsPanel.transform).transform;
			w.itemDragPanel = Make<UIDraggablePanel>("ItemsDrag", w.itemsGroup.transform);
			w.gameTip = Make<UILabel>("Tip", w.itemsGroup.transform);
			w.itemsGroup.SetActive(false);
			w.confirmButtonGroup = Make("Confirm", w.root0);
			w.confirmButtonCollider = Make<BoxCollider>("ConfirmButton", w.confirmButtonGroup.transform);
			UIButtonMessage confirm = w.confirmButtonCollider.gameObject.AddComponent<UIButtonMessage>();
			confirm.target = award.gameObject;
			confirm.functionName = "CloseWindow";
			w.confirmButtonText = Make<UILabel>("ConfirmText", w.confirmButtonGroup.transform);
			w.victoryButton = Make("Victory", w.confirmButtonGroup.transform);
			w.loseButton = Make("Lose", w.confirmButtonGroup.transform);
		});
		award.randomAwardPrefab = RandomAwardPrefab(award.transform);
		GameObject levelUp = Make("LevelUpRoot", award.transform);
		award.levelupWindowGroup = Make("LevelUpWindow", levelUp.transform);
		award.levelupWindowText = Make<TextMesh>("LevelUpText", award.levelupWindowGroup.transform);
		levelUp.SetActive(false);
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
		ServerSelectButton prefab = Button<ServerSelectButton>("ServerSelectButton", servers.transform);
		prefab.myLabel = Make<UILabel>("Label", prefab.transform);
		prefab.gameObject.SetActive(false);
		servers.serverSelectButtonPrefab = prefab;
		servers.serverSelectGroup.SetActive(false);
		Build<ServerButton>("ServerButton", b => {
			b.myLabel = Make<UILabel>("Label", b.transform);
			b.gameObject.AddComponent<BoxCollider>();
		});
		Button<GameStartButton>("GameStartButton");
		Build<GetVersion>("Version", v => v.versionLabel = Make<UILabel>("VersionLabel", v.transform));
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
			for (int i = 0; i < 3; i++) Button<FactionSelecter>("SelectFaction" + i, m.factionSelectGroup.transform).myIndex = i;
			// The eight portraits of the faction, one picked with a tap.
			for (int i = 0; i < 8; i++) {
				PortraitButton portrait = Button<PortraitButton>("Portrait" + i, m.detailGroup.transform);
				portrait.myIndex = i;
				portrait.myProtait = Make<UISprite>("Sprite", portrait.transform);
			}
			MessageButton("FactionBackButton", m.detailGroup.transform, m.gameObject, "BackToFactionSelect");
			MessageButton("RandomNameButton", m.detailGroup.transform, m.gameObject, "PickArandomName");
			MessageButton("StartGameButton", m.detailGroup.transform, m.gameObject, "StartGame");
		});
	}

	// The player's part on the creation screen: types a name and taps the start button, whose
	// NGUI button message calls StartGame.
	public static void CreatePlayer(string name)
	{
		GameObject.Find("NameInput").GetComponent<UIInput>().text = name;
		UICamera.Tap(GameObject.Find("StartGameButton"));
	}

	// The labels of the popup on screen, or null when none shows.
	public static string PopupText()
	{
		if (!PopupManager.IsDisplaying() || !PopupManager.singleTon || !PopupManager.singleTon.curDisPlayObj) return null;
		System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
		foreach (UILabel label in PopupManager.singleTon.curDisPlayObj.GetComponentsInChildren<UILabel>())
			if (!string.IsNullOrEmpty(label.text)) texts.Add(label.text);
		return string.Join(" | ", texts);
	}

	// A scene object that is inactive, as a prefab the scene points at, or a part shown later.
	static GameObject Off(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}
}
