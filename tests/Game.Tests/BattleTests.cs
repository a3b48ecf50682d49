using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
	public BattleTests(ServerFixture f) : base(f) { }

	static GameObject Off(string name, Transform parent = null)
	{
		GameObject go = Scenes.Make(name, parent);
		go.SetActive(false);
		return go;
	}

	static Player Side(string name, Transform parent, int slots)
	{
		return Scenes.Build<Player>(name, p => {
			p.myUnits = new UnitData[slots];
			for (int i = 0; i < slots; i++) p.myUnits[i] = new UnitData();
		}, parent);
	}

	static Transform[] Slots(string name, Transform parent, float z)
	{
		Transform[] poses = new Transform[9];
		for (int i = 0; i < poses.Length; i++) {
			poses[i] = Scenes.Make(name + i, parent).transform;
			poses[i].position = new Vector3((i % 3 - 1) * 4f, 0, z + (i / 3) * (z > 0 ? 3f : -3f));
			poses[i].rotation = Quaternion.LookRotation(new Vector3(0, 0, z > 0 ? -1 : 1));
		}
		return poses;
	}

	// The MainGame scene: the battle core, both sides' formation slots, the arrange-phase UI,
	// the result screen and the prefabs the battle instantiates (inactive, as prefabs are).
	static void MainGameScene()
	{
		Transform root = Scenes.Make("MainGameRoot").transform;
		Camera cam = Scenes.Make<Camera>("MainCamera", root);
		cam.transform.position = new Vector3(0, 30, -30);
		cam.transform.forward = new Vector3(0, -1, 1);
		Scenes.Make<DamageManager>("DamageManager", root);
		Scenes.Build<PatManager>("PatManager", p => {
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
			p.tankFirePrefab.fireEmitter = Scenes.Make<ParticleSystem>("Fire", fire.transform);
			p.tankFirePrefab.smokeEmitter = Scenes.Make<ParticleSystem>("Smoke", fire.transform);
		}, root);
		Scenes.Build<BulletManager>("BulletManager", b => b.patDatas = new PatData[0], root);
		Scenes.Make<NGUIFixer>("NGUIFixer", root).es = Scenes.Make<UnityEngine.EventSystems.EventSystem>("EventSystem", root);
		Scenes.Build<CameraToPosition>("CameraToPosition", c => {
			c.camTF = cam.transform;
			c.camPoses = new Transform[] { Scenes.Make("ArrangeView", root).transform, Scenes.Make("BattleView", root).transform };
		}, root);
		Scenes.Build<MainGameManager>("MainGameManager", m => {
			m.playerBehavior = Scenes.Make<PlayerBehavior>("PlayerBehavior", m.transform);
			m.enemyBehavior = Scenes.Make<PlayerBehavior>("EnemyBehavior", m.transform);
			m.playerUnitPoses = Slots("PlayerPos", m.transform, -6f);
			m.enemyUnitPoses = Slots("EnemyPos", m.transform, 6f);
			m.playerUnitCheckLayer = 1 << LayerMask.NameToLayer("EnemyUnit");
			m.enemyUnitCheckLayer = 1 << LayerMask.NameToLayer("PlayerUnit");
			m.neutralUnitCheckLayer = m.playerUnitCheckLayer | m.enemyUnitCheckLayer;
			LifeBar3D bar = Scenes.Make<LifeBar3D>("LifeBar", m.transform);
			bar.myTF = bar.transform;
			bar.mainCamera = cam.transform;
			bar.barTF = Scenes.Make("Bar", bar.myTF).transform;
			bar.bgImage = Scenes.Make<Image>("Bg", bar.barTF);
			bar.barImage = Scenes.Make<Image>("Fill", bar.barTF);
			bar.reloadingBarImage = Scenes.Make<Image>("Reload", bar.barTF);
			bar.damageTextPos = Scenes.Make("TextPos", bar.barTF).transform;
			bar.gameObject.SetActive(false);
			m.lifeBarPrefab = bar;
			DamageText3D text = Scenes.Make<DamageText3D>("DamageText", m.transform);
			text.myTF = text.transform;
			text.mainCamera = cam.transform;
			text.text = Scenes.Make<Text>("Text", text.myTF);
			text.gameObject.SetActive(false);
			m.damageTextPrefab = text;
		}, root);
		Scenes.Build<BattleResultManager>("BattleResultManager", r => {
			r.winAnim = Off("WinAnim", r.transform);
			r.loseAnim = Off("LoseAnim", r.transform);
			r.bossAni = Off("BossAni", r.transform);
		}, root);
		Scenes.Build<GameManager>("GameManager", g => {
			g.manager3d = MainGameManager.singleTon;
			g.skipLabel = Scenes.Make<UILabel>("SkipLabel", g.transform);
			g.nguiCamera = Scenes.Make<UICamera>("UICamera", g.transform);
			g.player = Side("Player", g.transform, 9);
			g.player.playerSide = true;
			g.enemy = Side("Enemy", g.transform, 9);
			g.allie = Side("Allie", g.transform, 1);
			g.enemyUnitPosArray = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
			g.arrangePhase = true;
			g.toBattleButton = Scenes.Make("ToBattleButton", g.transform);
			g.returnButton = Scenes.Make("ReturnButton", g.transform);
			g.helpButton = Scenes.Make("HelpButton", g.transform);
			g.stgButton = Scenes.Make("StgButton", g.transform);
			g.skipButton = Off("SkipButton", g.transform);
			g.skipMask = Off("SkipMask", g.transform);
			g.animators = new GameObject[] { Off("GoAnim", g.transform), Off("FightAnim", g.transform), Off("HeroAnim", g.transform) };
			BattlePowerMetor metor = Scenes.Make<BattlePowerMetor>("BattlePowerMetor", g.transform);
			metor.myTF = metor.transform;
			metor.aBar = Scenes.Make<UIFilledSprite>("ABar", metor.myTF);
			metor.dBar = Scenes.Make<UIFilledSprite>("DBar", metor.myTF);
			metor.colorArray = new Color[] { Color.gray, Color.white, Color.green, Color.blue, new Color(0, 1, 1, 1), Color.yellow, Color.red };
			metor.gameObject.SetActive(false);
			g.battlePowerMetorPrefab = metor;
		}, root);
	}

	// The battle map, loaded additively by GameManager: its root with the level's anchors.
	static void BattleScene()
	{
		Scenes.Build<GameAnchor>("BattleMap", a => a.anchors = new Transform[] { Scenes.Make("Anchor0", a.transform).transform });
		Scenes.Make<Terrain>("Terrain");
	}

	// The prefabs (assets, active as prefabs are) the units load from Resources: the nav agent each ground unit steers by and,
	// per unit type, the shell its turret fires.
	static void BattlePrefabs()
	{
		GameObject nav = Scenes.Make("EmptyNav");
		nav.AddComponent<NavMeshAgent>();
		nav.AddComponent<NavMeshObstacle>();
		Engine.RegisterResource("Main/EmptyNav", nav);
		foreach (string chassis in LevelManager.singleTon.unitPrefabData.Keys) {
			GameObject model = Scenes.Make("Model_" + chassis);
			BoxCollider hull = model.AddComponent<BoxCollider>();
			hull.center = new Vector3(0, 1, 0);
			hull.size = new Vector3(3, 2, 5);
			Engine.RegisterResource("Equip/Model3d/" + chassis, model);
		}
	}

	static void RegisterShell(string unitType)
	{
		GameObject shell = Scenes.Make("Shell_" + unitType);
		Bullet bullet = shell.AddComponent<Bullet>();
		bullet.myTF = shell.transform;
		bullet.notSolid = true;
		bullet.flySpeed = 60;
		bullet.patType = -1;
		Engine.RegisterResource("Main/Bullet/" + unitType, shell);
	}

	// Starts level key as the campaign map does (instance/preprocess/, then MainGame),
	// at the given difficulty, with the player's one unit and the level's first `enemies` enemy units.
	void StartLevel(string key, int enemies, int difficulty)
	{
		requestsBefore = server.RequestLog.Count;
		Engine.RegisterScene("MainGame", MainGameScene);
		Engine.RegisterScene("BattleScene" + LevelManager.singleTon.myLevelDic[key].levelLandType, BattleScene);
		BattlePrefabs();
		LevelData level = LevelManager.singleTon.myLevelDic[key];
		level.enemyDepolyString = level.enemyDepolyString.Take(enemies).ToArray();
		GlobalOption.selectedLevel = level;
		GlobalOption.selectedLevelDiffcult = difficulty;
		LevelSelectManager select = Scenes.Make<LevelSelectManager>("LevelSelectManager");
		select.enabled = false;
		select.StartCoroutine(select.ToBattle(null));
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainGame" && !ApplicationLoader.loading
			&& MainGameManager.singleTon.playerUnits.Count > 0 && MainGameManager.singleTon.enemyUnits.Count == enemies), "battle: " + PopupText());
		Assert.Single(MainGameManager.singleTon.playerUnits);
		foreach (UnitLogic unit in Object.FindObjectsOfType(typeof(UnitLogic))) RegisterShell(unit.unitType);
	}

	int requestsBefore;

	// The battle's result as the server received it (instance/postprocess/ sent since the level started).
	Dictionary<string, string> SentResult()
	{
		Assert.True(RunUntil(() => server.RequestLog.Skip(requestsBefore).Any(r => r.Path == "instance/postprocess/"), 10f), "no result sent");
		return server.LastRequest("instance/postprocess/").Form;
	}

	// The fight runs through GameManager and MainGameManager alone: the units stand in their slots,
	// find each other and fire; the shells wear the enemy down until it dies, and the battle ends in
	// a win sent to the server.
	[Fact]
	public void ALevelWithOneUnitEachSideIsFoughtToItsResult()
	{
		LoginToMenu();
		StartLevel("1_1", 1, 0);
		UnitLogic mine = MainGameManager.singleTon.playerUnits[0], theirs = MainGameManager.singleTon.enemyUnits[0];
		GameManager.singleTon.gameObject.SendMessage("EndArrangePhase");
		Engine.RunFor(3f);
		Assert.False(MainGameManager.singleTon.preparingPhase);
		Assert.Same(theirs, mine.myTarget);
		Assert.Same(mine, theirs.myTarget);
		Assert.InRange(theirs.hp, 1f, theirs.maxHp - 1f);
		Assert.InRange(mine.hp, 1f, mine.maxHp - 1f);
		Assert.True(RunUntil(() => GameManager.battleFinish, 60f), "no result; hp " + mine.hp + " / " + theirs.hp);
		Assert.Equal(UnitStat.Dead, theirs.stat);
		Assert.True(theirs.hp <= 0);
		Assert.Equal(UnitStat.OK, mine.stat);
		Assert.Empty(MainGameManager.singleTon.enemyUnits);
		Dictionary<string, string> result = SentResult();
		Assert.Equal("1", result["win"]);
		Assert.Equal("1_1", result["tollgate_id"]);
	}

	// From player level 2 a tap on an enemy unit (OnPointerClick → MainGameManager.ForceAttack) makes
	// it the target of the player's units although another enemy stands nearer: only the tapped one is shot. Two
	// enemies of the level's second difficulty outgun the player's one unit, and the lost battle is sent to the server as win=0.
	[Fact]
	public void ATappedEnemyIsTheOneAttackedAndALostBattleIsSentAsALoss()
	{
		LoginToMenu();
		ServerPlayer().Tollgate["1_1"] = 3;
		ServerPlayer().Level = 2;
		PlayerData.singleTon.playerLevel = 2;
		StartLevel("1_2", 2, 1);
		UnitLogic mine = MainGameManager.singleTon.playerUnits[0];
		List<UnitLogic> enemies = MainGameManager.singleTon.enemyUnits.OrderBy(u => (u.myTF.position - mine.myTF.position).sqrMagnitude).ToList();
		UnitLogic near = enemies[0], far = enemies[1];
		Assert.True(RunUntil(() => MainGameManager.singleTon.preparingPhase, 1f));
		GameManager.singleTon.gameObject.SendMessage("EndArrangePhase");
		Assert.True(RunUntil(() => !MainGameManager.singleTon.preparingPhase, 10f));
		far.OnPointerClick(null);
		Assert.Same(far, MainGameManager.singleTon.forceAttackEnemyUnit);
		Assert.True(RunUntil(() => GameManager.battleFinish, 60f), "no result; hp " + mine.hp + " / " + near.hp + ", " + far.hp);
		Assert.Same(far, mine.myTarget);
		Assert.InRange(far.hp, 1f, far.maxHp - 1f);
		Assert.Equal(near.maxHp, near.hp);
		Assert.Equal(UnitStat.Dead, mine.stat);
		Assert.Empty(MainGameManager.singleTon.playerUnits);
		Dictionary<string, string> result = SentResult();
		Assert.Equal("0", result["win"]);
		Assert.Equal("1_2", result["tollgate_id"]);
	}
}
