// The battle scenes: MainGame with both sides, the arrange phase and the result screen, and the map.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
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
		IconTemplate();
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
			// The boss banner, shown when the battle found a boss; live once its logo has scaled in.
			r.bossAni = Prefab<BossAni>("BossAni", r.transform, b => {
				b.barMat = new Material(Shader.Find("Unlit/Transparent Colored"));
				b.bgMat = new Material(Shader.Find("Unlit/Transparent Colored"));
				b.logoMat = new Material(Shader.Find("Unlit/Transparent Colored"));
				b.logo = Make("Logo", b.transform);
				b.gameObject.AddComponent<BoxCollider>().enabled = false;
			}).gameObject;
		}, root);
		Build<GameManager>("GameManager", g => {
			g.manager3d = MainGameManager.singleTon;
			g.skipLabel = Make<UILabel>("SkipLabel", g.transform);
			g.nguiCamera = Make<UICamera>("UICamera", g.transform);
			// The battle's buttons and the result screen are on the default layer.
			g.gameLayer = 1 << 0;
			g.player = Side("Player", g.transform, 9);
			g.player.playerSide = true;
			g.enemy = Side("Enemy", g.transform, 9);
			g.allie = Side("Allie", g.transform, 1);
			g.enemyUnitPosArray = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
			g.enemyUnitHp = new int[0];
			g.arrangePhase = true;
			g.toBattleButton = MessageButton("ToBattleButton", g.transform, g.gameObject, "EndArrangePhase");
			g.returnButton = MessageButton("ReturnButton", g.transform, BattleResultManager.singleTon.gameObject, "Quit");
			g.helpButton = Make("HelpButton", g.transform);
			g.stgButton = Build<MainGameStgButton>("StgButton", s => {
				s.myLabel = Make<UILabel>("Label", s.transform);
				s.gameObject.AddComponent<BoxCollider>();
			}, g.transform).gameObject;
			g.skipButton = Off("SkipButton", g.transform);
			g.skipMask = Off("SkipMask", g.transform);
			// The skill buttons, swapped for the plain group in a world boss fight (mode 13055).
			g.skillButtonGroup = Make("SkillButtons", g.transform);
			g.noSkillButtonGroup = Off("NoSkillButtons", g.transform);
			g.animators = new GameObject[] { Off("GoAnim", g.transform), Off("FightAnim", g.transform), Off("HeroAnim", g.transform) };
			BattlePowerMetor metor = Make<BattlePowerMetor>("BattlePowerMetor", g.transform);
			metor.myTF = metor.transform;
			metor.aBar = Make<UIFilledSprite>("ABar", metor.myTF);
			metor.dBar = Make<UIFilledSprite>("DBar", metor.myTF);
			metor.colorArray = new Color[] { Color.gray, Color.white, Color.green, Color.blue, new Color(0, 1, 1, 1), Color.yellow, Color.red };
			metor.gameObject.SetActive(false);
			g.battlePowerMetorPrefab = metor;
			TutorialBattle(g);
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
