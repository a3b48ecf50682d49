// The scenes of the game are not written: this builds, per scene name, the objects each scene
// holds, with the fields its inspector would set, and registers them with the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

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
		Engine.RegisterScene("MainGame", MainGame);
		Engine.RegisterScene("BattleScene1", BattleScene);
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

	// A prefab of the scene: an inactive object holding the component, filled before it is copied.
	public static T Prefab<T>(string name, Transform parent, Action<T> fill) where T : Component
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		fill(component);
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
			w.confirmButtonText = Make<UILabel>("ConfirmText", w.confirmButtonGroup.transform);
			w.victoryButton = Make("Victory", w.confirmButtonGroup.transform);
			w.loseButton = Make("Lose", w.confirmButtonGroup.transform);
		});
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

	// The labels of the popup on screen, or null when none shows.
	public static string PopupText()
	{
		if (!PopupManager.IsDisplaying() || !PopupManager.singleTon || !PopupManager.singleTon.curDisPlayObj) return null;
		System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
		foreach (UILabel label in PopupManager.singleTon.curDisPlayObj.GetComponentsInChildren<UILabel>())
			if (!string.IsNullOrEmpty(label.text)) texts.Add(label.text);
		return string.Join(" | ", texts);
	}

	static void Menu()
	{
		// The chat listener is kept across scenes once the lobby has made it.
		if (!GameObject.Find("SFSLobbyEventListener")) Make<SFSLobbyEventListener>("SFSLobbyEventListener");
		Build<PlayerNameDisplayer>("PlayerName", d => d.myLabel = Make<UILabel>("Label", d.transform));
		Build<PlayerIdDisplayer>("PlayerId", d => d.myLabel = Make<UILabel>("Label", d.transform));
	}

	// A scene object that is inactive, as a prefab the scene points at, or a part shown later.
	static GameObject Off(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	// One side of the battle with its empty unit slots.
	static Player Side(string name, Transform parent, int slots)
	{
		return Build<Player>(name, p => {
			p.myUnits = new UnitData[slots];
			for (int i = 0; i < slots; i++) p.myUnits[i] = new UnitData();
		}, parent);
	}

	// A side's nine formation slots, three rows of three, facing the other side.
	static Transform[] Slots(string name, Transform parent, float z)
	{
		Transform[] poses = new Transform[9];
		for (int i = 0; i < poses.Length; i++) {
			poses[i] = Make(name + i, parent).transform;
			poses[i].position = new Vector3((i % 3 - 1) * 4f, 0, z + (i / 3) * (z > 0 ? 3f : -3f));
			poses[i].rotation = Quaternion.LookRotation(new Vector3(0, 0, z > 0 ? -1 : 1));
		}
		return poses;
	}

	// The battle: the battle core, both sides' formation slots, the arrange-phase UI, the result
	// screen and the prefabs the battle instantiates (inactive, as prefabs are); and the assets
	// the units load from Resources.
	static void MainGame()
	{
		BattlePrefabs();
		Transform root = Make("MainGameRoot").transform;
		Camera cam = Make<Camera>("MainCamera", root);
		cam.transform.position = new Vector3(0, 30, -30);
		cam.transform.forward = new Vector3(0, -1, 1);
		Make<DamageManager>("DamageManager", root);
		Build<PatManager>("PatManager", p => {
			p.datas = new PatData[0];
			p.mainCam = cam;
			GameObject hole = Off("Hole", p.transform);
			hole.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Decal"));
			p.holePrefab = hole.AddComponent<SimpleTerrainDecal>();
			p.holePrefab.myTF = hole.transform;
			p.holePrefab.myMF = hole.AddComponent<MeshFilter>();
			p.holePrefab.myMF.mesh = new Mesh();
			GameObject fire = Off("TankFire", p.transform);
			p.tankFirePrefab = fire.AddComponent<TankFire>();
			p.tankFirePrefab.myTF = fire.transform;
			p.tankFirePrefab.fireEmitter = Make<ParticleSystem>("Fire", fire.transform);
			p.tankFirePrefab.smokeEmitter = Make<ParticleSystem>("Smoke", fire.transform);
		}, root);
		Build<BulletManager>("BulletManager", b => b.patDatas = new PatData[0], root);
		Make<NGUIFixer>("NGUIFixer", root).es = Make<UnityEngine.EventSystems.EventSystem>("EventSystem", root);
		Build<CameraToPosition>("CameraToPosition", c => {
			c.camTF = cam.transform;
			c.camPoses = new Transform[] { Make("ArrangeView", root).transform, Make("BattleView", root).transform };
		}, root);
		Build<MainGameManager>("MainGameManager", m => {
			m.playerBehavior = Make<PlayerBehavior>("PlayerBehavior", m.transform);
			m.enemyBehavior = Make<PlayerBehavior>("EnemyBehavior", m.transform);
			m.playerUnitPoses = Slots("PlayerPos", m.transform, -6f);
			m.enemyUnitPoses = Slots("EnemyPos", m.transform, 6f);
			m.playerUnitCheckLayer = 1 << LayerMask.NameToLayer("EnemyUnit");
			m.enemyUnitCheckLayer = 1 << LayerMask.NameToLayer("PlayerUnit");
			m.neutralUnitCheckLayer = m.playerUnitCheckLayer | m.enemyUnitCheckLayer;
			LifeBar3D bar = Make<LifeBar3D>("LifeBar", m.transform);
			bar.myTF = bar.transform;
			bar.mainCamera = cam.transform;
			bar.barTF = Make("Bar", bar.myTF).transform;
			bar.bgImage = Make<Image>("Bg", bar.barTF);
			bar.barImage = Make<Image>("Fill", bar.barTF);
			bar.reloadingBarImage = Make<Image>("Reload", bar.barTF);
			bar.damageTextPos = Make("TextPos", bar.barTF).transform;
			bar.gameObject.SetActive(false);
			m.lifeBarPrefab = bar;
			DamageText3D text = Make<DamageText3D>("DamageText", m.transform);
			text.myTF = text.transform;
			text.mainCamera = cam.transform;
			text.text = Make<Text>("Text", text.myTF);
			text.gameObject.SetActive(false);
			m.damageTextPrefab = text;
		}, root);
		Build<BattleResultManager>("BattleResultManager", r => {
			r.winAnim = Off("WinAnim", r.transform);
			r.loseAnim = Off("LoseAnim", r.transform);
			r.bossAni = Off("BossAni", r.transform);
		}, root);
		Build<GameManager>("GameManager", g => {
			g.manager3d = MainGameManager.singleTon;
			g.skipLabel = Make<UILabel>("SkipLabel", g.transform);
			g.nguiCamera = Make<UICamera>("UICamera", g.transform);
			g.player = Side("Player", g.transform, 9);
			g.player.playerSide = true;
			g.enemy = Side("Enemy", g.transform, 9);
			g.allie = Side("Allie", g.transform, 1);
			g.enemyUnitPosArray = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
			g.arrangePhase = true;
			g.toBattleButton = Make("ToBattleButton", g.transform);
			g.returnButton = Make("ReturnButton", g.transform);
			g.helpButton = Make("HelpButton", g.transform);
			g.stgButton = Build<MainGameStgButton>("StgButton", s => s.myLabel = Make<UILabel>("Label", s.transform), g.transform).gameObject;
			g.skipButton = Off("SkipButton", g.transform);
			g.skipMask = Off("SkipMask", g.transform);
			g.animators = new GameObject[] { Off("GoAnim", g.transform), Off("FightAnim", g.transform), Off("HeroAnim", g.transform) };
			BattlePowerMetor metor = Make<BattlePowerMetor>("BattlePowerMetor", g.transform);
			metor.myTF = metor.transform;
			metor.aBar = Make<UIFilledSprite>("ABar", metor.myTF);
			metor.dBar = Make<UIFilledSprite>("DBar", metor.myTF);
			metor.colorArray = new Color[] { Color.gray, Color.white, Color.green, Color.blue, new Color(0, 1, 1, 1), Color.yellow, Color.red };
			metor.gameObject.SetActive(false);
			g.battlePowerMetorPrefab = metor;
		}, root);
	}

	// The assets (active, as assets are) the units load from Resources: the nav agent each ground
	// unit steers by, per chassis its model, and per vehicle type (the chassis key's prefix) the
	// shell its turret fires.
	static void BattlePrefabs()
	{
		GameObject nav = Make("EmptyNav");
		nav.AddComponent<NavMeshAgent>();
		nav.AddComponent<NavMeshObstacle>();
		Engine.RegisterResource("Main/EmptyNav", nav);
		foreach (string chassis in LevelManager.singleTon.unitPrefabData.Keys) {
			GameObject model = Make("Model_" + chassis);
			BoxCollider hull = model.AddComponent<BoxCollider>();
			hull.center = new Vector3(0, 1, 0);
			hull.size = new Vector3(3, 2, 5);
			Engine.RegisterResource("Equip/Model3d/" + chassis, model);
			string unitType = chassis.Split('-')[0];
			GameObject shell = Make("Shell_" + unitType);
			Bullet bullet = shell.AddComponent<Bullet>();
			bullet.myTF = shell.transform;
			bullet.notSolid = true;
			bullet.flySpeed = 60;
			bullet.patType = -1;
			Engine.RegisterResource("Main/Bullet/" + unitType, shell);
		}
	}

	// The battle map, loaded additively by GameManager: its root with the level's anchors.
	static void BattleScene()
	{
		Build<GameAnchor>("BattleMap", a => a.anchors = new Transform[] { Make("Anchor0", a.transform).transform });
		Make<Terrain>("Terrain");
	}
}
