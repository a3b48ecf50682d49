/*
 * Runs one battle scene. Awake restores the saved game speed. Start fills the player, enemy and
 * ally Player objects from saved, friend or fixed data according to GlobalOption.gameMode, loads
 * the battle scene additively and has MainGameManager create the units. During the arrange phase,
 * SelectUnit, MovingUnit and DropUnit swap entries of playerUnitPosArray, and EndArrangePhase then
 * saves the formation, plays the opening animations and hands control to MainGameManager. In
 * battle, CheckPlayerWin polls until one side is empty and starts BattleResult, while MenuListener
 * can end the battle early by comparing the strength left on each side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// Scene-wide battle controller, reachable through the static singleTon that Awake sets, so only
/// the most recently awakened instance is reachable that way.
/// </summary>
[System.Serializable]
public class GameManager : MonoBehaviour
{
	public static GameManager singleTon;
	/// <summary>
	/// Awake sets it to false and BattleResult sets it to true; CheckPlayerWin stops polling once
	/// it is true.
	/// </summary>
	public static bool battleFinish;
	public static bool bossFinish;
	
	/// <summary>
	/// True only when GlobalOption.gameMode is 1, as decided in Awake.
	/// </summary>
	public static bool noSupport;
	public float gameTimeScale = 1;
	
	/// <summary>
	/// Candidate targets for enemy-side searches such as SearchATarget and SearchBestSupportPos;
	/// CheckNullUnit removes destroyed entries from this list and from enemyUnitList.
	/// </summary>
	public List<Unit> playerUnitList = new List<Unit>();
	/// <summary>
	/// Units whose remaining HP and attack make up the star score: EndArrangePhase measures them
	/// into startStarBp and CountEndStar measures them into endStarBp.
	/// </summary>
	public List<Unit> playerSelfUnitList = new List<Unit>();
	
	public List<Unit> enemyUnitList = new List<Unit>();
	/// <summary>
	/// Indexed by enemy formation slot. CreatUnitsToPoses only overwrites slots that already exist,
	/// and ImportEnemyHp and ExportEnemyHp read it by the same index.
	/// </summary>
	public List<Unit> enemyUnitListBackUp = new List<Unit>();
	
	/// <summary>
	/// HP of each enemy slot right after spawning, stored as an int by CreatUnitsToPoses;
	/// ExportEnemyHp writes it after the slash.
	/// </summary>
	public int[] enemyUnitHp;

	public List<Bullet> playerMissileList= new List<Bullet>();
	public List<Bullet> enemyMissileList = new List<Bullet>();
	
	public Transform playerBaseContainer;
	public Transform enemyBaseContainer;
	public Base playerBase;
	public Base enemyBase;
	public float playerBaseZ;
	public float enemyBaseZ;
	
	public Transform playerBirthPos;			//position where a tank born,player side
	public Transform enemyBirthPos;				//position where a tank born,enemy side
	public Transform commanderBirthPos;			//position where commander born,player side
	
	public Transform[] playerUnitPoses;
	public Transform[] enemyUnitPoses;
	public Transform[] allieUnitPoses;
	public Transform[] enemyFortressPoses;
	
	/// <summary>
	/// For each formation slot i, the index into playerUnitPoses where that slot's unit stands.
	/// DropUnit swaps the values, and ImportUnitPos and ExportUnitPos convert the array to and from
	/// text separated by {n}.
	/// </summary>
	public int[] playerUnitPosArray;
	public int[] enemyUnitPosArray;
	
	/// <summary>
	/// Transforms of the spawned units per slot. CreatUnitsToPoses fills indices 0 to 8 for side 0
	/// and index 9 for the side 2 unit, so the array needs ten entries when such a unit is spawned.
	/// </summary>
	public Transform[] playerUnitTFArray;
	public Transform[] enemyUnitTFArray;
	
	
	public UICamera nguiCamera;
	
	public LayerMask prpareLayer;
	public LayerMask gameLayer;
	public bool arrangePhase = false;
	
	public bool panelFlashPhase = false;
	public GameObject toBattleButton;
	public GameObject returnButton;
	public GameObject helpButton;
	public GameObject stgButton;
	
	public GameObject[] animators;
	public UILabel skipLabel;
	public Collider skipCol;
	public Transform prparePhaseCameraPos;
	
	/// <summary>
	/// World units moved per pixel of drag in MovingUnit.
	/// </summary>
	public float pixelSize;	
	/// <summary>
	/// Slot in playerUnitTFArray that is currently lifted for dragging, or -1 when no slot is.
	/// </summary>
	public int movingUnitIndex;
	public bool unitMoved;
	
	public float afterGo;
	
	
	public GameObject upIronBar;
	public GameObject downIronBar;
	
	public iTween.EaseType uiFlyType;
	public iTween.EaseType tankPickType;
	
	public GameObject sparkEffect;
	
	public GameObject toBattleButtonGroup;
	public GameObject skipButton;
	public GameObject skipMask;
	
	public double gameStartTime;
	
	/// <summary>
	/// Comma-separated lists that the gameMode 199 branch of Start parses into per-side build costs
	/// and build times.
	/// </summary>
	public static string allieBuildCost = "500,600,800,1000";
	public static string sovietBuildCost = "500,600,800,1000";
	public static string allieBuildTime = "1,1.2,1.5,2";
	public static string sovietBuildTime = "1,1.2,1.5,2";
	/// <summary>
	/// Keys separated by {n} that GetFakeUnits looks up in LevelManager.singleTon.unitPrefabData
	/// for gameMode 199.
	/// </summary>
	public static string allieUnit = "M5LT{n}BDD{n}B2TT{n}G2GT";
	public static string sovietUnit = "M5LT{n}BDD{n}B2TT{n}G2GT";
	
	/// <summary>
	/// Start indexes these lists by GlobalOption.selectedLevelDiffcult, so each needs an entry for
	/// every difficulty in use.
	/// </summary>
	public static string playerIncome = "200,200,200";
	public static string enemyIncome = "200,200,200";
	public static string playerStrenge = "1,1,1";
	public static string enemyStrenge = "1,1,1";
	
	public static float twoStarsDif=1;
	public static float threeStarsDif=1;
	
	public Player player;
	public Player enemy;
	public Player allie;

	public Unit playerUnit;
	public bool tapToAttack = true;
	public Unit forceEnemyUnit;
	
	public GameObject heroModeNoNeedGrid;
	public Unit unitBasePrefab;
	public Bullet[] bulletPrefabs;
	
	public AreaDamage areaDamagePrefab;
	/// <summary>
	/// Incremented by every CreatAreaDamage and CreatAreaRepair call and reset to 0 once it passes
	/// 10000. Each unit reached by that call receives the value as the id of that blast or repair.
	/// </summary>
	public int areaDamageIndex=0;
	public Support[] supportPrefab;
	public SupportPlane[] supportPlanes;
	public PushBall pushBallPrefab;
	
	public static float totalBossTime = 40;
	public float bossDps;
	public float bossDamage;
	public GameObject bossTimer;
	
	
	public bool skillTesting;
	/// <summary>
	/// Per support index. CreatSupport with needCoolingDown copies skillCoolDown[index] into
	/// skillCurCooldown[index].
	/// </summary>
	public float[] skillCurCooldown;
	public float[] skillCoolDown;
	public float[] skillPrice;
	public bool[] skillCanUse;
	public int[] skillLevel;
	
	public float freeUnit;
	public float freeUnitCD;
	
	public Vector3 supportPosition;
	public float supportFollowingTime;
	
	public GameObject skillButtonGroup;
	public GameObject noSkillButtonGroup;
	
	public Transform nukePrefab;
	public Mine minePrefab;
	
	
	public UnitHealthBar unitHealthBarPrefab;	
	public Transform  unitHealthBarRoot;
	public DamageText damageTextPrefab;
	public BattlePowerMetor battlePowerMetorPrefab;
	
	public string cheatString;
	
	public NavHelper navHelper;
	
	public ParticleSystemClass[] exploPS;
	public ParticleSystemClass[] hitPS;
	public ParticleSystemClass trailPS;
	public ParticleSystemClass smokePS;
	public Color32 smokeStartColor;
	public Color32 smokeEndColor;
		
	public Transform turretExploPrefab;
	public float reviveTime;
	
	public string heroDamaged;
	public TextMesh screenText;
	public TextMesh screenTextShadow;
	
	public GameObject heroControlPad;
	
	public UnitData heroData;
	public Transform mapTransform;
	public Material mapMat;
	public string[] mapTextures;
	
	public GameObject heroNav;
	
	
	/// <summary>
	/// Fraction of each surviving enemy's HP that ExportEnemyHp reports; MenuListener sets it when
	/// an early-ended battle counts as lost.
	/// </summary>
	public float enemyRemainRate;
	/// <summary>
	/// Set on the first CheckPlayerWin tick that finds a side empty and never cleared here, so the
	/// one-tick grace before a result is given only once per battle.
	/// </summary>
	public bool winDelay = false;
	/// <summary>
	/// startStarBp is the star-score baseline taken in EndArrangePhase, and endStarBp is the value
	/// CountEndStar compares with it.
	/// </summary>
	public float startStarBp;
	public float endStarBp;
	/// <summary>
	/// Both are written by CountEndStar: the remaining HP and attack as text, and the rank from 1
	/// to 3.
	/// </summary>
	public static string endStarStr;
	public static int starRank;
	
	/// <summary>
	/// Scale applied to each unit's remaining HP and attack when exporting. It stays 1 unless
	/// MenuListener ends a won battle early.
	/// </summary>
	private float remainRateAfterSkip=1;
	
	public GameObject[] turtReporters;
	/// <summary>
	/// Formation swaps the gameMode 100 drag sequence still expects; DropUnit removes each one once
	/// it is made.
	/// </summary>
	public List<TurtMove> moves;
	
	/// <summary>
	/// Scratch fields shared by many methods, including the loop counter i. A method that loops on
	/// i must not call another method that also uses i from inside that loop, or the outer counter
	/// changes.
	/// </summary>
	private Unit tempUnit;
	private int i;
	private int j;
	private float foo;
	private string tempStr;
	private string[] tempStrs;
	private Transform tempTF;
	private Vector3 tempVector3;
	private bool tempBool;
	
	public GameManager()
	{
		this.gameTimeScale = 1.0f;
		this.playerUnitList = new List<Unit>();
		this.playerSelfUnitList = new List<Unit>();
		this.enemyUnitList = new List<Unit>();
		this.enemyUnitListBackUp = new List<Unit>();
		this.playerMissileList = new List<Bullet>();
		this.enemyMissileList = new List<Bullet>();
		this.tapToAttack = true;
		remainRateAfterSkip = 1;
	}
	
	public MainGameManager manager3d;

	/// <summary>
	/// Runs before Start: it registers the singleton, resets per-battle flags and applies the speed
	/// saved for this player.
	/// </summary>
	public virtual void Awake ()
	{
		singleTon = this;
		// Static fields keep their values across scene loads, so the flag from the previous battle
		// is cleared here.
		GameManager.battleFinish = false;
		Application.targetFrameRate = -1;
		
		// The speed is stored per player id. Any saved value other than 1, such as the 1.5 written
		// by SwitchTimeScale, is labelled x2.
		this.gameTimeScale = PlayerPrefs.GetFloat(PlayerData.singleTon.playerId+"gameTimeScale",1.0f);
		Time.timeScale = this.gameTimeScale;
		if (Time.timeScale == 1)
			this.skipLabel.text = "x1";
		else
			this.skipLabel.text = "x2";
			
		if (GlobalOption.gameMode == 1)
			GameManager.noSupport = true;
		else
			GameManager.noSupport = false;
	}			

	/// <summary>
	/// Configures both sides according to game mode and applies bonuses. It then starts win polling
	/// and waits a frame (except in mode 199), loads the battle scene additively, waits another
	/// frame, and builds the units through MainGameManager with a battle-power meter for each.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		
		int i = 0;
		
		// Level-based modes take player units from PlayerData and enemy units from the hashes of
		// the selected level.
		if (GlobalOption.gameMode == 0 || GlobalOption.gameMode == 2 || GlobalOption.gameMode == 3 || GlobalOption.gameMode == 6 || GlobalOption.gameMode == 13055)			
		{
			//init player`s data
			this.player.myFaction = GlobalOption.playerFaction;
			// Copies only as many units as both collections hold; the remaining slots keep their
			// previous contents.
			for (i = 0; i < Mathf.Min(this.player.myUnits.Length, PlayerData.singleTon.playerUnits.Count); i++)
				this.player.myUnits[i] = PlayerData.singleTon.playerUnits[i];
				
			this.playerUnitPosArray = this.ImportUnitPos(PlayerData.singleTon.playerUnitsBattleArrangeStr);
												
			//init enemy`s data
			this.enemy.isNpcEnemy = true;
			
			GlobalOption.selectedLevel.GetUnits();
			
			// Mode 13055 raises player damage by BossFightManager.myBuff: a buff of 0.5 multiplies
			// bonusDamage by 1.5.
			if (GlobalOption.gameMode == 13055)
			{
				this.player.bonusDamage *= (BossFightManager.myBuff+1);
			}
			
						
			for ( i = 0; i < Mathf.Min(this.enemy.myUnits.Length, GlobalOption.selectedLevel.enemyUnitHash.Length); i++)
			{
				// A null hash leaves that enemy slot unchanged.
				if (GlobalOption.selectedLevel.enemyUnitHash[i] != null)
				{
					this.enemy.myUnits[i] = new UnitData();
					this.enemy.myUnits[i].ImportUnitData(GlobalOption.selectedLevel.enemyUnitHash[i],null);
				}
			}

			
			//setup power strategy of enemy		
			if(GlobalOption.gameMode==13055)
			{
				
			}
			else if(GlobalOption.selectedLevelDiffcult>=2)
			{
				// Difficulty 2 and above uses the third entry of each bonus array, difficulty 1
				// the second and lower values the first; mode 13055 applies no scaling.
				this.enemy.bonusHP *= GlobalOption.selectedLevel.enemyHpBonuses[2];
				this.enemy.bonusDamage *= GlobalOption.selectedLevel.enemyAttackBonuses[2];
			}
			else if (GlobalOption.selectedLevelDiffcult>=1)
			{
				this.enemy.bonusHP *= GlobalOption.selectedLevel.enemyHpBonuses[1];
				this.enemy.bonusDamage *= GlobalOption.selectedLevel.enemyAttackBonuses[1];
			}
			else
			{
				this.enemy.bonusHP *= GlobalOption.selectedLevel.enemyHpBonuses[0];
				this.enemy.bonusDamage *= GlobalOption.selectedLevel.enemyAttackBonuses[0];
			}
			
			//init allie data
			if (GlobalOption.selectedFriend != null)
			{
				// With a friend selected, the ally is built from that friend's data and PvP
				// bonuses; otherwise the ally component is disabled.
				allie.IntiFromFriendDataAsAlly(GlobalOption.selectedFriend);
				allie.GetPvpLevelBonus(GlobalOption.selectedFriend.pvpLevel, GlobalOption.selectedFriend.additionAttack, GlobalOption.selectedFriend.additionHp, false);
			}
			else
			{
				allie.enabled=false;
			}	
			
			MainGameManager.singleTon.SetStrategy(false,GlobalOption.selectedLevel.enemyStrategyType);
			// Players at level 4 or below get no return button.
			if (PlayerData.singleTon.playerLevel <= 4)
				this.returnButton.SetActive(false);
						
		}
		else if (GlobalOption.gameMode == 1 || GlobalOption.gameMode == 4 || GlobalOption.gameMode == 5 
			|| GlobalOption.gameMode == 20 || GlobalOption.gameMode == 21 || GlobalOption.gameMode == 22
			|| GlobalOption.gameMode == 30 || GlobalOption.gameMode == 31 || GlobalOption.gameMode == 32
			|| GlobalOption.gameMode == 40 || GlobalOption.gameMode == 98)
		{
			//init player`s data
			this.player.myFaction = GlobalOption.playerFaction;
			for (i = 0; i < Mathf.Min(this.player.myUnits.Length, PlayerData.singleTon.playerUnits.Count); i++)
				this.player.myUnits[i] = PlayerData.singleTon.playerUnits[i];
				
			this.playerUnitPosArray = this.ImportUnitPos(PlayerData.singleTon.playerUnitsBattleArrangeStr);
			
			//init enemy`s data
			this.enemy.IntiFromFriendData(GlobalOption.selectedFriend, 1.0f);
			// These modes read GlobalOption.selectedFriend without a null check, so it must be
			// set. Only this branch takes enemyUnitPosArray from the friend's formation; other
			// modes pass its serialized value.
			this.enemy.GetPvpLevelBonus(GlobalOption.selectedFriend.pvpLevel, GlobalOption.selectedFriend.additionAttack, GlobalOption.selectedFriend.additionHp, false);
			this.enemyUnitPosArray = this.ImportUnitPos(GlobalOption.selectedFriend.battleFormation);
			
		}
		else if (GlobalOption.gameMode == 99 || GlobalOption.gameMode == 100)
		{			
			//test mode
			this.player.myFaction = GlobalOption.playerFaction;
			// Both sides get fixed unit lists and are marked as NPC further down.
			this.enemy.myFaction = 2;
			
			// Keys that LevelManager does not know leave null entries, and those entries are still
			// passed to ImportUnitData.
			Hashtable[] playerUnitHash = this.GetFakeUnits(
				"AV-SMLT{n}" +
				"TK-HSHT{n}" +
				"AV-SMLT{n}" +
				"TD-LB{n}" +
				"TK-HBMT{n}" +
				"TD-LB{n}" +
				"TK-M48A1MT{n}" +
				"TK-M48A1MT{n}" +
				"TK-M48A1MT");

			
			for ( i = 0; i < Mathf.Min(this.player.myUnits.Length, playerUnitHash.Length); i++)
			{
				this.player.myUnits[i] = new UnitData();
				this.player.myUnits[i].ImportUnitData(playerUnitHash[i],null);
			}
			
			Hashtable[] enemyUnitHash = this.GetFakeUnits(
				"TK-T80LT{n}" +
				"TK-T44MT{n}" +
				"TK-T80LT{n}" +
				"AV-T60LT{n}" +
				"TD-SU152{n}" +
				"AV-T60LT{n}" +
				"TK-ISHT{n}" +
				"TK-ISHT{n}" +
				"TK-ISHT");

			
			for ( i = 0; i < Mathf.Min(this.enemy.myUnits.Length, enemyUnitHash.Length); i++)
			{
				this.enemy.myUnits[i] = new UnitData();
				this.enemy.myUnits[i].ImportUnitData(enemyUnitHash[i],null);
			}
			// Mode 99 scales enemy HP and damage by 1.75, and mode 100 scales them by 1.35.
			if (GlobalOption.gameMode == 99)
			{
				this.enemy.bonusHP *= 1.75f;
				this.enemy.bonusDamage *= 1.75f;
			}
			else
			{
				this.enemy.bonusHP *= 1.35f;
				this.enemy.bonusDamage *= 1.35f;
			}
			
			this.enemy.isNpcEnemy = true;
			this.player.isNpcEnemy = true;
			
			// Loads the first map texture from Resources and hides every arrange-phase button.
			this.mapMat.mainTexture = Resources.Load("BattleGround/" + this.mapTextures[0]) as Texture2D;
			this.toBattleButtonGroup.SetActive(false);
			this.returnButton.SetActive(false);
			this.helpButton.SetActive(false);
			this.stgButton.SetActive(false);
		}		
		else if (GlobalOption.gameMode == 199)
		{
			//init hero
			
			this.nguiCamera.allowMultiTouch = true;

			
			this.heroNav.SetActive(true);
			// Mode 199 spawns the player's strongest unit as a commander at commanderBirthPos and
			// shows both bases.
			this.heroData = PlayerData.singleTon.GetTheStrongestUnit();
			this.AssamblyCommander(this.heroData);
			this.playerBase.gameObject.SetActive(true);
			this.enemyBase.gameObject.SetActive(true);
			
			
			this.heroModeNoNeedGrid.SetActive(false);
			
			Player alliePlayer = null;
			Player sovietPlayer = null;
			// Only the exact value Allie puts the player on the allie lists; any other value gives
			// the player the soviet lists.
			if (GlobalOption.setup1 == "Allie")
			{
				alliePlayer = this.player;
				sovietPlayer = this.enemy;
			}
			else
			{
				alliePlayer = this.enemy;
				sovietPlayer = this.player;
			}
			
			alliePlayer.rtsMode = true;
			sovietPlayer.rtsMode = true;
			
			Hashtable[] allieHash = this.GetFakeUnits(GameManager.allieUnit);
			// Each unit array is resized to the number of entries separated by {n}, including
			// entries that GetFakeUnits left null.
			alliePlayer.myUnits = new UnitData[allieHash.Length];
			for ( i = 0; i < allieHash.Length; i++)
			{
				alliePlayer.myUnits[i] = new UnitData();
				alliePlayer.myUnits[i].ImportUnitData(allieHash[i],null);
			}
			
			Hashtable[] sovietHash = this.GetFakeUnits(GameManager.sovietUnit);
			sovietPlayer.myUnits = new UnitData[sovietHash.Length];
			for ( i = 0; i < sovietHash.Length; i++)
			{
				sovietPlayer.myUnits[i] = new UnitData();
				sovietPlayer.myUnits[i].ImportUnitData(sovietHash[i],null);
			}
			
			alliePlayer.myUnitBuildTime = GlobalFormulaForEquipSystem.StringToFloatArray(GameManager.allieBuildTime, ",");
			alliePlayer.myUnitBuildCost = GlobalFormulaForEquipSystem.StringToIntArray(GameManager.allieBuildCost, ",");
			
			sovietPlayer.myUnitBuildTime = GlobalFormulaForEquipSystem.StringToFloatArray(GameManager.sovietBuildTime, ",");
			sovietPlayer.myUnitBuildCost = GlobalFormulaForEquipSystem.StringToIntArray(GameManager.sovietBuildCost, ",");
			
			float[] playerIncomeAry = GlobalFormulaForEquipSystem.StringToFloatArray(GameManager.playerIncome, ",");
			float[] enemyIncomeAry = GlobalFormulaForEquipSystem.StringToFloatArray(GameManager.enemyIncome, ",");
			float[] playerStrengeAry = GlobalFormulaForEquipSystem.StringToFloatArray(GameManager.playerStrenge, ",");
			float[] enemyStrengeAry = GlobalFormulaForEquipSystem.StringToFloatArray(GameManager.enemyStrenge, ",");
			
			// Income and strength come from the entry at the difficulty index; with the default
			// three-entry lists, difficulty must be 0, 1 or 2. Strength multiplies both HP and
			// damage, so 1.2 raises both by 20 percent.
			this.player.resourceIncome = playerIncomeAry[GlobalOption.selectedLevelDiffcult];
			this.enemy.resourceIncome = enemyIncomeAry[GlobalOption.selectedLevelDiffcult];
			
			this.player.bonusHP *= playerStrengeAry[GlobalOption.selectedLevelDiffcult];
			this.player.bonusDamage *= playerStrengeAry[GlobalOption.selectedLevelDiffcult];
			
			this.enemy.bonusHP *= enemyStrengeAry[GlobalOption.selectedLevelDiffcult];
			this.enemy.bonusDamage *= enemyStrengeAry[GlobalOption.selectedLevelDiffcult];
		}

		// Active item buffs apply in every mode but 99, 100 and 199. With an effect of 0.2, BUFF3
		// multiplies player damage by 1.2, and BUFF4 does the same for HP.
		if (GlobalOption.gameMode != 99 && GlobalOption.gameMode != 100 && GlobalOption.gameMode != 199)
		{
			if(Timer.singleTon.GetBuffTime("BUFF3")>0)this.player.bonusDamage *=(1+ItemManager.singleTon.myItemDic["BUFF3"].effect);
		
			if(Timer.singleTon.GetBuffTime("BUFF4")>0)this.player.bonusHP *=(1+ItemManager.singleTon.myItemDic["BUFF4"].effect);
		}
		
		// Win polling runs in every mode except 199, and only that path waits a frame here.
		if (GlobalOption.gameMode != 199)
		{
			this.StartCoroutine_Auto(this.CheckPlayerWin());
			yield return null;
		}
		
		// Unit hashes are built only after all bonuses above are applied. When the ally has a
		// first unit, it becomes player slot 6.
		Hashtable hashPlayer = this.player.CreatUnitsHashData();
		Hashtable hashEnemy = this.enemy.CreatUnitsHashData();
		Hashtable hashAllie = this.allie.CreatUnitsHashData();	
			
		if (hashAllie.ContainsKey("0"))
			hashPlayer["6"] = hashAllie["0"];
			
		
		// The scene name is BattleScene followed by the level's land type. One frame passes before
		// anchoring and creating units.
		Application.LoadLevelAdditive("BattleScene" + GlobalOption.selectedLevel.levelLandType);
		yield return null;
		GameAnchor.instance.AnchorTo(GlobalOption.selectedLevel.levelAnchorIndex);
		List<UnitLogic> unitList = MainGameManager.singleTon.CreatUnitOldMode(hashPlayer, hashEnemy, this.playerUnitPosArray, this.enemyUnitPosArray);	
		
		// Each created unit gets its own battle-power meter.
		foreach(UnitLogic unit in unitList)
		{
			this.CreatBattlePowerMetorForUnit(unit);
		}
	}

	public virtual void  Update ()
	{
	
	}
	
	/// <summary>
	/// Every 1.02 seconds, removes entries whose Unit has been destroyed from both unit lists. The
	/// loop walks backwards so that RemoveAt never shifts entries it has not visited yet.
	/// </summary>
	public virtual IEnumerator CheckNullUnit ()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.02f);
			int i = 0;
			if (this.enemyUnitList.Count > 0)
			{
				for (i = this.enemyUnitList.Count - 1; i >= 0; i--)
				if (!this.enemyUnitList[i])
					this.enemyUnitList.RemoveAt(i);
			}
			
			if (this.playerUnitList.Count > 0)
			{
				for (i = this.playerUnitList.Count - 1; i >= 0; i--)
				if (!this.playerUnitList[i])
					this.playerUnitList.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Checks MainGameManager's unit lists once per second until battleFinish is set. A side must
	/// still be found empty on a tick after winDelay was set before the result starts, and the loop
	/// then exits.
	/// </summary>
	public virtual IEnumerator CheckPlayerWin ()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);
			if (GameManager.battleFinish)
				yield break;
			
			
			// Empty lists during the arrange phase decide nothing.
			if (this.arrangePhase)
			{
				
			}
			else if (MainGameManager.singleTon.enemyUnits.Count == 0)
			{
				// Victory is tested first, so the player wins if both sides are empty. For
				// example, if enemies reach 0 on one tick, winDelay is set; on the next tick stars
				// are counted and BattleResult(true) starts.
				if (!this.winDelay)
				{
					this.winDelay = true;
				}
				else
				{
					this.CountEndStar();
					
					this.StartCoroutine_Auto(this.BattleResult(true));
					break;
				}
			}
			else if (MainGameManager.singleTon.playerUnits.Count == 0)
			{
				if (!this.winDelay)
				{
					this.winDelay = true;
				}
				else
				{
					this.StartCoroutine_Auto(this.BattleResult(false));
					break;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Rates the win by the share of starting strength left: a start of 1000 and an end of 450
	/// gives 0.45, which is at least 0.2 but below 0.6, so 2 stars. A startStarBp of 0 gives
	/// infinity (3 stars) or, when endStarBp is also 0, NaN, which fails both tests (1 star).
	/// </summary>
	public virtual void  CountEndStar ()
	{
		this.endStarBp = this.ExportUnitsRemainHpAndAttack(this.playerSelfUnitList);
		
		GameManager.endStarStr = this.ExportUnitsRemainHpAndAttackStr(this.playerSelfUnitList);
		if (this.endStarBp / this.startStarBp >= 0.6f)
			GameManager.starRank = 3;
		else if (this.endStarBp / this.startStarBp >= 0.2f)
			GameManager.starRank = 2;
		else
			GameManager.starRank = 1;
	}
	
	/// <summary>
	/// Moves a unit to a random point near the commander's birth position after a push ball clears
	/// it.
	/// </summary>
	public virtual IEnumerator TryMoveAUnitNearToPlayer (Unit newUnit)
	{
		// A random horizontal direction scaled to between 1 and 6 units sets the offset from
		// commanderBirthPos.
		Vector3 randomPos = UnityEngine.Random.onUnitSphere;
		randomPos.y = 0;
		randomPos = randomPos.normalized * UnityEngine.Random.Range(1.0f, 6.0f);
		
		Vector3 targetPos = this.commanderBirthPos.position + randomPos;
		PushBall newPushBall = (PushBall)Instantiate(this.pushBallPrefab);
		
		// Waits for the push ball to finish at that point, using the unit's radius, before
		// teleporting the unit there.
		yield return StartCoroutine_Auto(newPushBall.Call(targetPos, newUnit.chassicSpt.myRadius));
		newUnit.myTF.position = targetPos;
	}
	
	/// <summary>
	/// Nearest target with no facing bias.
	/// </summary>
	public virtual Unit SearchATarget ( Vector3 pos, bool isPlayerSide)
	{
		return this.SearchATarget(pos, Vector3.zero, isPlayerSide);
	}

	/// <summary>
	/// Returns the opposing unit with the lowest score, skipping units waiting to explode.
	/// </summary>
	public virtual Unit SearchATarget ( Vector3 pos, Vector3 forward, bool isPlayerSide)
	{
		List<Unit> tempList = null;
		
		// On the player side, a forced enemy that is not waiting to explode overrides the search.
		if (isPlayerSide && this.forceEnemyUnit && this.forceEnemyUnit.myStat != UnitStat.waitForExplod)
			return this.forceEnemyUnit;
		
		if (isPlayerSide)
			tempList = this.enemyUnitList;
		else
			tempList = this.playerUnitList;
			
		// With no candidates, only enemy-side searches return anything: the player's commander, if
		// it is within 10 units.
		if (tempList.Count == 0)
		{
			if (isPlayerSide)
				return null;
			else
			{
				if (this.playerUnit && (pos - this.playerUnit.myTF.position).magnitude < 10)
					return this.playerUnit;
				
				return null;
			}
		}
		
		int val = 0;
		float shortDis = 999999;
			
		for ( i = 0; i < tempList.Count; i++)
		{
			if (tempList[i].myStat == UnitStat.waitForExplod)
				continue;
			
			this.tempVector3 = tempList[i].myTF.position;
			
			
			// The score is the squared distance, multiplied by (1 + angle off forward)^0.3 when a
			// forward is given. At distance 4, a target straight ahead scores 16 and one at 90
			// degrees scores about 62.
			this.foo = (this.tempVector3 - pos).sqrMagnitude;
			
			if (forward != Vector3.zero)
				this.foo *= Mathf.Pow(1+Vector3.Angle(forward , this.tempVector3 - pos),0.3f);
			
			if (this.foo < shortDis)
			{
				shortDis = this.foo;
				val = i;
			}
		}
		
		// If every candidate is waiting to explode, val stays 0 and the check on that candidate
		// returns null.
		if(isPlayerSide)
		{
			return tempList[val].myStat == UnitStat.waitForExplod ? null : tempList[val];
		}
		else
		{
			// The commander is chosen when its raw squared distance is below the best score, which
			// may include angle weighting.
			if (this.playerUnit && (pos - this.playerUnit.myTF.position).sqrMagnitude < shortDis)
				return this.playerUnit;
			
			return tempList[val].myStat == UnitStat.waitForExplod ? null : tempList[val];
		}		
	}
	
	/// <summary>
	/// Nearest missile of the other side on the horizontal plane, since each missile's height is
	/// set to pos.y before measuring; null when there are none.
	/// </summary>
	public virtual Bullet SearchAMissile ( Vector3 pos, bool isPlayerSide)
	{
		List<Bullet> tempList = null;
		if (isPlayerSide)
			tempList = this.enemyMissileList;
		else
			tempList = this.playerMissileList;
			
		if (tempList.Count == 0)
			return null;
			
		int val = 0;
		float shortDis = 999999;
		
		for ( i = 0; i < tempList.Count; i++)
		{
			this.tempVector3 = tempList[i].myTF.position;
			this.tempVector3.y = pos.y;
			this.foo = (this.tempVector3 - pos).sqrMagnitude;
			
			if (this.foo < shortDis)
			{
				shortDis = this.foo;
				val = i;
			}
		}
		
		return tempList[val];
	}
	
	/// <summary>
	/// Chooses a support strike point among the other side's units: none gives Vector3.zero, one
	/// gives that unit's position, and two gives either with equal chance.
	/// </summary>
	public virtual Vector3 SearchBestSupportPos ( bool isPlayerSide)
	{
		List<Unit> tempList = null;
		
		if (isPlayerSide)
			tempList = this.enemyUnitList;
		else
			tempList = this.playerUnitList;
			
		Vector3 centerPos = new Vector3();
		
		if (tempList.Count == 0)
			return Vector3.zero;
		else if (tempList.Count == 1)
			return tempList[0].myTF.position;
		else if (tempList.Count == 2)
			return UnityEngine.Random.Range(0f, 1f) >= 0.5f ? tempList[1].myTF.position : tempList[0].myTF.position;
		
		centerPos = Vector3.zero;
		
		for ( i = 0; i < tempList.Count; i++)
			centerPos += tempList[i].myTF.position;
		
		centerPos /= tempList.Count;
		
		// With three or more targets, the strike lands on the unit nearest their centroid, or on
		// the centroid itself when no unit there can be targeted.
		Unit nearest = this.SearchATarget(centerPos, isPlayerSide);
		return nearest ? nearest.myTF.position : centerPos;
	}
	
	/// <summary>
	/// Works like SearchBestSupportPos, except that one or two units always give the first unit's
	/// position.
	/// </summary>
	public virtual Vector3 SearchBestViewPos ( bool isPlayerSide)
	{
		List<Unit> tempList = null;
		
		if (isPlayerSide)
			tempList = this.enemyUnitList;
		else
			tempList = this.playerUnitList;
			
		Vector3 centerPos = new Vector3();
		
		if (tempList.Count == 0)
			return Vector3.zero;
		else if (tempList.Count == 1 || tempList.Count == 2)
			return tempList[0].myTF.position;
		
		centerPos = Vector3.zero;
		
		for ( i = 0; i < tempList.Count; i++)
			centerPos += tempList[i].myTF.position;
		
		centerPos /= tempList.Count;
		Unit nearest = this.SearchATarget(centerPos, isPlayerSide);
		return nearest ? nearest.myTF.position : centerPos;
	}
	
	public virtual Base GetEnemyBase ( bool isPlayerSide)
	{
		if (isPlayerSide)
			return this.enemyBase;
		
		return this.playerBase;
	}
	
	/// <summary>
	/// Builds a unit from data for the given faction. The unit stays active only when forDisplay is
	/// set; if assembly fails, the object is destroyed and null is returned.
	/// </summary>
	public virtual Unit PreAssamblyUnit ( UnitData data, int playerFiction, bool forDisplay)
	{
		Unit newUnit = (Unit)Instantiate(this.unitBasePrefab);
		
		if (newUnit.AssamblySelfForDisplay(data, playerFiction, forDisplay))
		{
			newUnit.gameObject.SetActive(forDisplay);
			return newUnit;
		}
		else
		{
			Destroy(newUnit.gameObject);
			return null;
		}
	}	

	/// <summary>
	/// Spawns the hero commander at commanderBirthPos; if the position is missing or assembly
	/// fails, it logs and returns with no commander.
	/// </summary>
	public virtual void AssamblyCommander ( UnitData data)
	{
		if (!this.commanderBirthPos)
		{
			Debug.Log("No Commander Brith Pos!");
			return;
		}
		
		this.playerUnit = (Unit)Instantiate(this.unitBasePrefab);
		if (this.playerUnit.AssamblySelf(data, this.player.myFaction))
		{
		}
		else
		{
			Destroy(this.playerUnit.gameObject);
			Debug.Log("Commander unit cannot be created, please report this bug.");
			return;
		}
		
		this.playerUnit.transform.position = this.commanderBirthPos.position;
		this.playerUnit.transform.eulerAngles = this.commanderBirthPos.eulerAngles;
		// The commander is initialised as a player unit on side 0, made the hero and given
		// rigidbody interpolation; the camera is then told to follow it.
		this.playerUnit.Inti(true, 0);
		this.playerUnit.SetUnitAsHero();
		this.playerUnit.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		MainCamera.hero = this.playerUnit;
		this.heroControlPad.SetActive(true);
		
		if (MainCamera.singleTon)
			MainCamera.singleTon.StartFollowPlayer();
	}
	
	/// <summary>
	/// Shows the screen text, hides the control pad and stores a sixth of revTime, so 30 gives a
	/// reviveTime of 5.
	/// </summary>
	public virtual void CommanderDead ( float revTime)
	{		
		this.screenText.gameObject.SetActive(true);
		this.heroControlPad.SetActive(false);
		this.reviveTime = revTime/6;
	}

	/// <summary>
	/// Clones the given units onto the pose set chosen by side (0 player, 1 enemy, 2 ally) and
	/// records their transforms.
	/// </summary>
	public virtual void CreatUnitsToPoses ( Unit[] units, bool isPlayer, int side)
	{
		Transform[] tempArray=null;
		
		if(side==0)
			tempArray = this.playerUnitPoses;
		else if (side ==1)
			tempArray = this.enemyUnitPoses;			
		else if (side == 2)
			tempArray = this.allieUnitPoses;			
		
		// Places at most nine units; null units and missing pose slots are skipped.
		for ( i = 0; i < Mathf.Min(units.Length, 9); i++)
		{
			if (!units[i] || !tempArray[i])
			{ 
				continue;
			}			
			
			Unit newUnit = (Unit)Instantiate(units[i]);
			
			newUnit.myUnitData = units[i].myUnitData;
			
			newUnit.myTF.position = tempArray[i].position;
			newUnit.myTF.eulerAngles = tempArray[i].eulerAngles;
			
			newUnit.Inti(isPlayer, side);
			
			newUnit.gameObject.SetActive(true);
			
			if (side == 0)
				this.playerUnitTFArray[i] = newUnit.myTF;
			else if (side == 1)
			{
				this.enemyUnitTFArray[i] = newUnit.myTF;
				
				// An enemy is stored in the backup list, and its starting HP in enemyUnitHp, only
				// when the backup list already has that slot.
				if (this.enemyUnitListBackUp.Count > i)
				{
					this.enemyUnitListBackUp[i] = newUnit;
					this.enemyUnitHp[i] = (int)newUnit.chassicSpt.GetHp();
				}
			}
			else
				this.playerUnitTFArray[9] = newUnit.myTF;
		}
	}

	
	/// <summary>
	/// Clears the unit's spot with a push ball, then activates the unit.
	/// </summary>
	public virtual IEnumerator DisplayLater ( Unit newUnit)
	{
		PushBall newPushBall = (PushBall)Instantiate(this.pushBallPrefab);
		
		yield return StartCoroutine_Auto(newPushBall.Call(newUnit.myTF.position, newUnit.chassicSpt.myRadius));
		newUnit.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clones a unit at the birth point of its side, or returns null when that point is missing.
	/// </summary>
	public virtual Unit DupPreAssamblyUnit ( Unit target, bool isPlayer, int side)
	{
		Unit newUnit = (Unit)Instantiate(target);
		
		newUnit.myUnitData = target.myUnitData;
		
		if (isPlayer)
		{
			if (!this.playerBirthPos)
				return null;
			newUnit.myTF.position = this.playerBirthPos.position;
			newUnit.myTF.eulerAngles = this.playerBirthPos.eulerAngles;
		}
		else
		{
			if (!this.enemyBirthPos)
				return null;
			newUnit.myTF.position = this.enemyBirthPos.position;
			newUnit.myTF.eulerAngles = this.enemyBirthPos.eulerAngles;
		}
		
		// Shifts the clone sideways by up to 3.6 units from the birth point.
		float x = newUnit.myTF.position.x + UnityEngine.Random.Range(-3.6f, 3.6f);
		
		Vector3 tempPos = newUnit.myTF.position;
		tempPos.x = x;
		newUnit.myTF.position = tempPos;
		
		newUnit.Inti(isPlayer, side);
		
		newUnit.gameObject.SetActive(true);
		
		return newUnit;
	}
	
	/// <summary>
	/// Overload for a Unit target; it passes no missile.
	/// </summary>
	public virtual void  CreatBullet ( int index, Transform pos, Unit target, Vector3 targetPos, Unit owner, float damage, float AP, PropAddDic buff)
	{
		this.CreatBullet(index, pos, target, null, targetPos, owner, damage, AP, buff);
	}
	
	
	/// <summary>
	/// Overload for a missile target; its AP of -1 is not used, because a null Unit target takes
	/// the missile form of Inti.
	/// </summary>
	public virtual void  CreatBullet ( int index, Transform pos, Bullet target, Vector3 targetPos, Unit owner, float damage, PropAddDic buff)
	{
		this.CreatBullet(index, pos, null, target, targetPos, owner, damage, -1.0f, buff);
	}
	
	/// <summary>
	/// Spawns the bullet prefab at index one unit above pos, facing as pos does. Index 0 or 3, 1, 2
	/// or 5, 4 and 6 differ in the last float passed to the unit-target Inti. A missing or
	/// destroyed Unit target uses the missile form instead, and other index values create nothing.
	/// </summary>
	public virtual void  CreatBullet ( int index, Transform pos, Unit target, Bullet targetMissile, Vector3 targetPos, Unit owner, float damage, float AP, PropAddDic buff)
	{
		Bullet bullet = null;
		
		if (index == 0 || index == 3)
		{
			bullet = (Bullet)Instantiate(bulletPrefabs[index]);
			bullet.myTF.position = pos.position + new Vector3(0, 1, 0);
			bullet.myTF.rotation = pos.rotation;
			
			if(target)bullet.Inti(target, targetPos, owner, damage, AP, 0.1f,buff);
			else bullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if (index == 1)
		{
			bullet = (Bullet)Instantiate(bulletPrefabs[index]);
			bullet.myTF.position = pos.position + new Vector3(0, 1, 0);
			bullet.myTF.rotation = pos.rotation;
			if(target)bullet.Inti(target, targetPos, owner, damage, AP, 0.3f,buff);
			else bullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if (index == 2 || index == 5)
		{
			bullet = (Bullet)Instantiate(bulletPrefabs[index]);
			bullet.myTF.position = pos.position + new Vector3(0, 1, 0);
			bullet.myTF.rotation = pos.rotation;
			if(target)bullet.Inti(target, targetPos, owner, damage, AP, 0,buff);
			else bullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if (index == 4)
		{
			bullet = (Bullet)Instantiate(bulletPrefabs[index]);
			bullet.myTF.position = pos.position + new Vector3(0, 1, 0);
			bullet.myTF.rotation = pos.rotation;
			
			if(target)bullet.Inti(target, targetPos, owner, damage, AP, 0.6f,buff);
			else bullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
		}
		else if (index == 6)
		{
			bullet = (Bullet)Instantiate(bulletPrefabs[index]);
			bullet.myTF.position = pos.position + new Vector3(0, 1, 0);
			bullet.myTF.rotation = pos.rotation;
			
			if(target)bullet.Inti(target, targetPos, owner, damage, AP, 1.8f,buff);
			else bullet.Inti(targetMissile, targetPos, owner, damage, 0, buff);
			
			// For index 6, the owner's rarity scales explosion size and area: rarity 2 gives a
			// factor of 1.0, and rarity 4 gives 1.3.
			if(owner)
			{
				bullet.myExploEffectSize *= (0.7f + 0.15f * owner.myRarity);
				bullet.aoeRange *= (0.7f + 0.15f * owner.myRarity);
			}
		}
	}

	
	public virtual void  CreatMine ( Vector3 pos, float damage, int side)
	{
		Mine mine = null;
		
		mine = (Mine)Instantiate(this.minePrefab);
		mine.myTF.position = pos;
		mine.Inti(side, damage);
	}

	/// <summary>
	/// Overload that passes dim as true.
	/// </summary>
	public virtual bool  CreatAreaDamage ( Vector3 pos, float damage, float radius, int isPlayer, float AP, PropAddDic buff)
	{
		return this.CreatAreaDamage(pos, damage, radius, isPlayer, true, AP, buff);
	}
	
	
	
	/// <summary>
	/// Damages units whose rigidbody colliders overlap the sphere and returns whether any unit
	/// reported damage above zero.
	/// </summary>
	public virtual bool  CreatAreaDamage ( Vector3 pos, float damage, float radius, int isPlayer, bool dim, float AP, PropAddDic buff)
	{
		Collider[] cols = null;
		bool b=true;
		
		// The centre is moved to the height of playerBirthPos, so only the x and z of pos count.
		pos.y = this.playerBirthPos.position.y;
		
		this.areaDamageIndex++;
		
		if (this.areaDamageIndex > 10000)
			this.areaDamageIndex = 0;
			
		cols = Physics.OverlapSphere(pos, radius);
		
		this.tempBool=false;
		
		for ( i = 0; i < cols.Length; i++)
		{
			if (!cols[i].attachedRigidbody)
				continue;
			
			this.tempUnit = (Unit)cols[i].attachedRigidbody.GetComponent(typeof(Unit));
			
			if (!this.tempUnit)
				continue;
			
			// isPlayer 2 hits every unit, 1 hits units whose playerSide is true and 0 hits units
			// whose playerSide is false; b is always true.
			if (isPlayer == 2 || (this.tempUnit.playerSide == b && isPlayer == 1)|| (!this.tempUnit.playerSide && isPlayer == 0))
			{
				// A unit with several colliders may be called once per collider, each time with
				// the same blast id.
				if (this.tempUnit.UnderAreaAttack(this.areaDamageIndex, damage, null, pos, radius, dim, AP, buff) > 0)
					this.tempBool = true;
			}
			
		}
		
		return this.tempBool;
	}	

	/// <summary>
	/// Repairs units of the given side inside the sphere, with centre height and ids handled as in
	/// CreatAreaDamage.
	/// </summary>
	public virtual void  CreatAreaRepair ( Vector3 pos, float repairAmount, float radius, bool isPlayer)
	{
		pos.y = this.playerBirthPos.position.y;
		
		this.areaDamageIndex++;
		
		if (this.areaDamageIndex > 10000)
			this.areaDamageIndex = 0;
				
		Collider[] cols = Physics.OverlapSphere(pos, radius);
		
		for ( i = 0; i < cols.Length; i++)
		{
			if (!cols[i].attachedRigidbody)
				continue;
			
			this.tempUnit = (Unit)cols[i].attachedRigidbody.GetComponent(typeof(Unit));
			
			if (!this.tempUnit)
				continue;
			
			if (this.tempUnit.playerSide != isPlayer)
				continue;
			
			
			this.tempUnit.BeAreaRepair(this.areaDamageIndex, repairAmount);
				
		}
	}
	
	public virtual void  CreatSupport ( int index, Vector3 pos)
	{
		// Player-side support at the level from SupportManager, with cooldown applied.
		this.CreatSupport(index, pos, SupportManager.singleTon.supportLevel[index], true, true);
	}
	
	
	
	/// <summary>
	/// Spawns a support when a prefab exists at index; a null slot does nothing, and its cooldown
	/// is left unchanged.
	/// </summary>
	public virtual void  CreatSupport ( int index, Vector3 pos, int level, bool playerSide, bool needCoolingDown)
	{
		if (this.supportPrefab[index])
		{
			Support support = (Support)Instantiate(this.supportPrefab[index]);
			
			// Keeps the prefab's height and takes only x and z from pos.
			Vector3 tempVector3 = support.myTF.position;
			tempVector3.x = pos.x;
			support.myTF.position = tempVector3;
			
			tempVector3 = support.myTF.position;
			tempVector3.z = pos.z;
			support.myTF.position = tempVector3;
			
			support.level = level;
			
			// damageType 0 marks a player-side support and 1 an enemy-side one.
			if (playerSide)
				support.damageType = 0;
			else
				support.damageType = 1;
				
			if (needCoolingDown)
				this.skillCurCooldown[index] = this.skillCoolDown[index];
			
			this.supportPosition = pos;
			
			// Players below level 2 keep the camera on the support for 5 seconds instead of 2.5.
			if (PlayerData.singleTon.playerLevel < 2)
				this.supportFollowingTime = 5;
			else
				this.supportFollowingTime = 2.5f;
				
			MainCamera.singleTon.followingPlayer = true;
		}
	}
	
	
	
	public virtual void  CreatSupportPlane ( int index, Transform pos)
	{
		SupportPlane newsem = (SupportPlane)Instantiate(this.supportPlanes[index]);
		newsem.myTF.position = pos.position;
		newsem.myTF.rotation = pos.rotation;
	}
	
	public virtual Transform  CreatTurretExplo ()
	{
		return (Transform)Instantiate(this.turretExploPrefab);
	}
	
	/// <summary>
	/// Parents the bar under unitHealthBarRoot, then resets its local scale to 1.
	/// </summary>
	public virtual UnitHealthBar  CreatHealthBarForUnit ( Unit unit)
	{
		UnitHealthBar newUnitHealthBar = null;
		
		newUnitHealthBar = (UnitHealthBar)Instantiate(this.unitHealthBarPrefab);
		newUnitHealthBar.myUnit = unit;
		newUnitHealthBar.myTF.parent = this.unitHealthBarRoot;
		newUnitHealthBar.myTF.localScale = new Vector3(1, 1, 1);
		
		return newUnitHealthBar;
	}

	/// <summary>
	/// Places the meter under the prefab's own parent with the prefab's local scale.
	/// </summary>
	public virtual BattlePowerMetor  CreatBattlePowerMetorForUnit ( UnitLogic data)
	{
		BattlePowerMetor newbattlePowerMetor = null;
		
		newbattlePowerMetor = (BattlePowerMetor)Instantiate(this.battlePowerMetorPrefab);
		newbattlePowerMetor.Inti(data);
		newbattlePowerMetor.myTF.parent = this.battlePowerMetorPrefab.myTF.parent;
		newbattlePowerMetor.myTF.localScale = this.battlePowerMetorPrefab.myTF.localScale;
		
		return newbattlePowerMetor;	
	}
	
	public virtual void  CallExplo ( int index, Vector3 pos, float radius)
	{
		// Emits a single particle.
		this.CallExplo(index, pos, radius, 1);		
	}
	
	
	/// <summary>
	/// The new-effect path runs when the entry has switchNewPS and GlobalOption.usingNewEffect is
	/// on, passing radius only when ApplySize is set. Otherwise the shared legacy emitter moves to
	/// pos, takes radius as its start size and emits count particles.
	/// </summary>
	public virtual void  CallExplo ( int index, Vector3 pos, float radius, int count)
	{
		if (this.exploPS[index].switchNewPS&&GlobalOption.usingNewEffect)
		{
			if (this.exploPS[index].ApplySize)
				NewParticleManager.singleTon.ParticleEmit(this.exploPS[index].switchNewPS, pos, radius);
			else
				NewParticleManager.singleTon.ParticleEmit(this.exploPS[index].switchNewPS, pos);			
		}
		else
		{
			this.exploPS[index].myTF.position = pos;
			this.exploPS[index].myEmitter.startSize = radius;
			this.exploPS[index].myEmitter.Emit(count);
		}
	}
	
	
	public virtual void  CallHit ( int index, Transform pos, Vector3 offset)
	{
		// No random rotation.
		this.CallHit(index, pos, offset, 0);		
	}
	
	
	/// <summary>
	/// In the new-effect path, the hit is emitted at pos.position whichever value ApplySize has,
	/// and offset and RandomRot are not used. The legacy path adds offset and turns the emitter's y
	/// angle by up to RandomRot degrees either way.
	/// </summary>
	public virtual void  CallHit ( int index, Transform pos, Vector3 offset, float RandomRot)
	{
		if (this.hitPS[index].switchNewPS&&GlobalOption.usingNewEffect)
		{
			if (this.hitPS[index].ApplySize)
				NewParticleManager.singleTon.ParticleEmit(this.hitPS[index].switchNewPS, pos.position);
			else
				NewParticleManager.singleTon.ParticleEmit(this.hitPS[index].switchNewPS, pos.position);		
		}
		else
		{
			this.hitPS[index].myTF.position = pos.position + offset;
			this.hitPS[index].myTF.rotation = pos.rotation;
			
			float newY = this.hitPS[index].myTF.localEulerAngles.y + UnityEngine.Random.Range(-RandomRot, RandomRot);
			
			Vector3 tempVector3 = this.hitPS[index].myTF.localEulerAngles;
			tempVector3.y = newY;
			this.hitPS[index].myTF.localEulerAngles = tempVector3;
			
			this.hitPS[index].myEmitter.Emit(1);
		}
	}
	
	
	public virtual void  CallNuke ( Vector3 pos)
	{
		Transform newGo = null;
		
		newGo = (Transform)Instantiate(this.nukePrefab);
		newGo.position = pos;
		
		AudioManager.PlaySound(5);
	}
	
	
	/// <summary>
	/// Keeps the trail emitter's own height, takes dir as Euler angles and emits one particle of
	/// the given size.
	/// </summary>
	public virtual void  CallTankTrail ( Vector3 pos, Vector3 dir, float size)
	{
		this.trailPS.myTF.position = new Vector3(pos.x, this.trailPS.myTF.position.y, pos.z);
		this.trailPS.myTF.eulerAngles = dir;
		
		this.trailPS.myEmitter.startSize = size;
		this.trailPS.myEmitter.Emit(1);
		
	}
	
	public virtual void  CallSmoke ( Vector3 pos, float badly)
	{
		// badly picks the colour between start (0) and end (1); Color32.Lerp clamps it to that
		// range.
		this.smokePS.myEmitter.Emit(pos, Vector3.zero, 1.0f, 1.0f, UnityEngine.Color32.Lerp(this.smokeStartColor, this.smokeEndColor, badly));
	}

	
	public virtual void  CallDamageText ( Vector3 pos, int amount, Unit unit)
	{
		// Damage numbers appear only when GlobalOption.enableDamageNum is on, under the prefab's
		// parent and at its scale.
		if (GlobalOption.enableDamageNum)
		{
			DamageText newDamageText =(DamageText)Instantiate(this.damageTextPrefab);
			newDamageText.myTF.position = pos;
			newDamageText.myTF.parent = this.damageTextPrefab.myTF.parent;
			newDamageText.myTF.localScale = this.damageTextPrefab.myTF.localScale;
			newDamageText.Inti(amount, unit);
		}
	}
	
	
	
	/// <summary>
	/// Locks input through NGUIFixer and sets battleFinish, which stops CheckPlayerWin. Modes 99
	/// and 100 show a reporter object; every other mode waits for the result animation and then
	/// starts loot and HUD handling.
	/// </summary>
	public virtual IEnumerator  BattleResult ( bool playerWin)
	{
		NGUIFixer.singleTon.ForceLock(true);
		
			GameManager.battleFinish = true;
			
			if (GlobalOption.gameMode == 99)
			{
				AudioManager.PlaySound(7);
				this.turtReporters[2].SetActive(true);
			}
			else if (GlobalOption.gameMode == 100)
			{
				AudioManager.PlaySound(6);
				
				this.turtReporters[1].SetActive(true);
			}
			else
			{
				yield return StartCoroutine_Auto(BattleResultManager.singleTon.DisplayAnim(playerWin));
				StartCoroutine_Auto(BattleResultManager.singleTon.DealLootLogicAndDisplayHud(playerWin));
			}
	}
	
	public virtual void FakeBattleReDo ()
	{	
		
		// Restarts the main scene in mode 100.
		GlobalOption.gameMode = 100;				
		StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("MainGame"));
	}
	
	public virtual void  BattleResultResult ( string str)
	{
		// The str argument is ignored; speed is reset to 1 before returning to the menu.
		Time.timeScale = 1;
		StartCoroutine_Auto(ApplicationLoader.singleTon.LoadLevel("Menu"));
	}
	
	public virtual void  PlayerTapMenu ()
	{
		this.SwitchTimeScale();
		return;
	}
	
	/// <summary>
	/// Leaves the arrange phase: hides buttons, saves the formation, sends the mode's pre-battle
	/// request, animates the opening, and then clears arrangePhase and calls
	/// MainGameManager.EndPreparePhase.
	/// </summary>
	public virtual IEnumerator  EndArrangePhase ()
	{
		this.toBattleButton.SetActive(false);
		this.returnButton.SetActive(false);
		this.helpButton.SetActive(false);
		this.stgButton.SetActive(false);
		
		NGUIFixer.singleTon.ForceLock(false);
		
		// Mode 3 restores enemy HP from the selected event before the battle starts.
		if (GlobalOption.gameMode == 3)
			this.ImportEnemyHp(GlobalOption.selectEvent.loss);
			
		this.afterGo = 1.25f;
		
		// The formation is saved locally and sent to the server only when it differs from the
		// stored string, and never in modes 99 and 100.
		if (GlobalOption.gameMode != 99 && GlobalOption.gameMode != 100)
		{
			string posStr = MainGameManager.singleTon.ExportUnitPoses();
			if (PlayerData.singleTon.playerUnitsBattleArrangeStr != posStr)
            {
				PlayerData.singleTon.playerUnitsBattleArrangeStr = posStr;
				
				WWWForm formToChangeArrangePhrase = new WWWForm();
				                
				formToChangeArrangePhrase.AddField("formation", PlayerData.singleTon.playerUnitsBattleArrangeStr);
				
				NetDataHash resultHash = new NetDataHash();
				
				StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("equip/set_formation/",
					formToChangeArrangePhrase, resultHash, false));
			}
		}
		
		// Modes 1, 4 and 5 each send their own pre-battle request, without waiting for it; mode
		// 13055 swaps in the no-skill buttons.
		if (GlobalOption.gameMode == 1)
		{
			WWWForm formToToPafter = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
			StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("pvp/preprocess2/",
																		formToToPafter, resultHash, false));
		}
		else if (GlobalOption.gameMode == 4)
		{
			WWWForm formToToPafter = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
			StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_preprocess2/",
																		formToToPafter, resultHash, false));
		}
		else if (GlobalOption.gameMode == 5)
		{
			WWWForm formToToPafter = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
			StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("pvp/actv/pvp_robot_preprocess2/",
																		formToToPafter, resultHash, false));
		}
		else if (GlobalOption.gameMode == 13055)
			this.SwitchSkillOff();
			
		this.panelFlashPhase = true;
		// Mask 0 blocks NGUI input while the iron bars slide 1000 units sideways over one second;
		// gameLayer is restored further down.
		this.nguiCamera.eventReceiverMask = 0;		
		
		if (this.upIronBar)
			iTween.MoveTo(this.upIronBar, iTween.Hash("x", -1000, "easeType", this.uiFlyType, "islocal", true, "time", 1));
		
		if (this.downIronBar)
			iTween.MoveTo(this.downIronBar, iTween.Hash("x", 1000, "easeType", this.uiFlyType, "islocal", true, "time", 1));
		
		if (this.sparkEffect)
			this.sparkEffect.SetActive(true);
		
		// Mode 99 skips the 1.25-second wait.
		if (GlobalOption.gameMode != 99)
			yield return new WaitForSeconds(1.25f);
		
		if (this.upIronBar) this.upIronBar.SetActive(false);
		if (this.downIronBar) this.downIronBar.SetActive(false);
		
		// Mode 199 plays the third animator. Other modes, except 99 and 100, play the first and
		// show the skip button only from player level 10, with a mask in its place below that
		// level.
		if (GlobalOption.gameMode == 199)
		{
			this.animators[2].SetActive(true);
			this.animators[2].SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);	
		}
		else if (GlobalOption.gameMode != 99 && GlobalOption.gameMode != 100)
		{
			this.animators[0].SetActive(true);
			this.animators[0].SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
			
			bool skipButtonActive = true;
			if (PlayerData.singleTon.playerLevel < 10)
				skipButtonActive = false;
				
			this.skipButton.SetActive(skipButtonActive);
			this.skipMask.SetActive(!skipButtonActive);
		}
		
		
		// The star-score baseline is taken here, so stars measure the loss from the start of the
		// battle.
		this.startStarBp = this.ExportUnitsRemainHpAndAttack(this.playerSelfUnitList);
		
		// Tap-to-attack is off below player level 2 and in mode 199.
		if (PlayerData.singleTon.playerLevel < 2 || GlobalOption.gameMode == 199)
			this.tapToAttack = false;
		else
			this.tapToAttack = true;
			
		MainGameManager.singleTon.tapToAttack = this.tapToAttack;
		this.animators[1].SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
		// Clearing arrangePhase lets CheckPlayerWin start deciding.
		this.arrangePhase = false;
		this.nguiCamera.eventReceiverMask = this.gameLayer;
		
		if (MainGameManager.singleTon != null)
		{
			MainGameManager.singleTon.EndPreparePhase();
			CameraToPosition.singleTon.TonextCam();
		}
	}
	
	
	
	public virtual void  SwitchSkillOff ()
	{
		this.skillButtonGroup.SetActive(false);
		this.noSkillButtonGroup.SetActive(true);
	}
	
	/// <summary>
	/// Ends the battle at once at normal speed. Mode 13055 counts boss damage and loses; other
	/// modes compare the remaining battle rank of the two sides.
	/// </summary>
	public virtual void  MenuListener ()
	{		
		Time.timeScale = 1;
		if (GlobalOption.gameMode == 13055)
		{
			Vector2 bossDpsAndDamage=new Vector2();
			for (i=0;i<playerUnitList.Count;i++)
			{
				// Each unit gets the previous unit's x result and bossDps. Its y, divided by a
				// random value from 1.5 to 3, is added to bossDamage, so a y of 900 adds between
				// 300 and 600.
				bossDpsAndDamage=playerUnitList[i].CountDamageDealBeforeDead(bossDpsAndDamage.x, bossDps);
				bossDamage+=(bossDpsAndDamage.y/UnityEngine.Random.Range(1.5f,3f));
			}
			
			StartCoroutine(BattleResult(false));
		}
		else
		{
			float playerRemainBattleRank = 0;
			float enemyRemainBattleRank = 0;
			
			for ( i = 0; i < this.playerUnitList.Count; i++)
				playerRemainBattleRank += this.playerUnitList[i].CountRemainBattleRank();
			
			for ( i = 0; i < this.enemyUnitList.Count; i++)
				enemyRemainBattleRank += this.enemyUnitList[i].CountRemainBattleRank();
			
			
			float facor = 1;
			
			// The player wins when their summed rank exceeds the enemy's, or when the enemy has
			// none left; facor is 1.
			if (playerRemainBattleRank > enemyRemainBattleRank * facor||enemyRemainBattleRank<=0)
			{
				// The share of rank left after the difference: a player rank of 800 against 200
				// gives 0.75, which scales the exported HP and attack and so the end stars.
				remainRateAfterSkip=(playerRemainBattleRank-enemyRemainBattleRank*facor)/playerRemainBattleRank;
				
				CountEndStar();
				StartCoroutine(BattleResult(true));
			}
			else
			{
				// The enemy keeps 1 − P²/(1.5·E²) of its HP. A player rank of 400 against 800
				// gives about 0.83, which ExportEnemyHp uses.
				enemyRemainRate=1-playerRemainBattleRank*playerRemainBattleRank/(enemyRemainBattleRank*enemyRemainBattleRank*1.5f);
				
				
				StartCoroutine(BattleResult(false));				
			}
			
		}
		
		return;		
	}
	
	/// <summary>
	/// Snaps each existing unit transform to the pose its slot's index points to.
	/// </summary>
	public virtual void  RearrangeUnit ( int[] index, Transform[] UnitTF, Transform[] pos)
	{
		for ( i = 0; i < UnitTF.Length; i++)
		{
			if (!UnitTF[i])
				continue;
			
			UnitTF[i].position = pos[index[i]].position;
			UnitTF[i].eulerAngles = pos[index[i]].eulerAngles;
		}
	}
	
	public virtual void  RearrangeUnitWithAnim ( int[] index, Transform[] UnitTF, Transform[] pos)
	{
		for ( i = 0; i < UnitTF.Length; i++)
		{
			if (!UnitTF[i])
				continue;
				
			// A unit more than 0.1 away tweens there over 0.1 seconds while its rotation snaps at
			// once; a unit that close is snapped.
			if (Vector3.Distance(UnitTF[i].position, pos[index[i]].position) > 0.1f)
			{
				iTween.MoveTo(UnitTF[i].gameObject, iTween.Hash("position", pos[index[i]].position, "easeType", this.tankPickType, "time", 0.1f)) ;
				UnitTF[i].eulerAngles = pos[index[i]].eulerAngles;
			}
			else
			{
				UnitTF[i].position = pos[index[i]].position;
				UnitTF[i].eulerAngles = pos[index[i]].eulerAngles;
			}
		}
	}
	
	
	/// <summary>
	/// Lifts the unit in the slot whose pose index equals index, raising it 15 units and scaling it
	/// 1.5 times on x and z. A unit that is still tweening is not picked up, and movingUnitIndex
	/// stays -1.
	/// </summary>
	public virtual void  SelectUnit ( int index)
	{
		this.movingUnitIndex = -1;
		
		for ( i = 0; i < this.playerUnitPosArray.Length; i++)
		if (this.playerUnitPosArray[i] == index && this.playerUnitTFArray[i])
		{
			if (this.playerUnitTFArray[i].gameObject
					.GetComponent(typeof(iTween)))
				return;
			
			this.playerUnitTFArray[i].SendMessage("ResetScale", SendMessageOptions.DontRequireReceiver);
			this.movingUnitIndex = i;
			
			float newY = this.playerUnitTFArray[i].position.y + 15;
			
			Vector3 tempVector3 = this.playerUnitTFArray[i].position;
			tempVector3.y = newY;
			this.playerUnitTFArray[i].position = tempVector3;
			
			float newScale = this.playerUnitTFArray[i].transform.localScale.x * 1.5f;
			
			tempVector3 = this.playerUnitTFArray[i].transform.localScale;
			tempVector3.x = newScale;
			this.playerUnitTFArray[i].transform.localScale = tempVector3;

			newScale = this.playerUnitTFArray[i].transform.localScale.z * 1.5f;
			
			tempVector3 = this.playerUnitTFArray[i].transform.localScale;
			tempVector3.z = newScale;
			this.playerUnitTFArray[i].transform.localScale = tempVector3;
			
		}
		
	}
	
	/// <summary>
	/// Moves the lifted unit on x and z by the drag delta times pixelSize; does nothing when no
	/// unit is lifted.
	/// </summary>
	public virtual void  MovingUnit ( Vector2 delta)
	{
		if (this.movingUnitIndex == -1)
			return;
			
		this.playerUnitTFArray[this.movingUnitIndex].position = this.playerUnitTFArray[this.movingUnitIndex].position + new Vector3(delta.x * this.pixelSize, 0, delta.y * this.pixelSize);
	}
	
	/// <summary>
	/// Shrinks the lifted unit back by 2/3, which undoes the 1.5 from SelectUnit, and then swaps
	/// pose indices.
	/// </summary>
	public virtual void  DropUnit ( int index)
	{
		if (this.movingUnitIndex != -1 && this.playerUnitTFArray != null)
			iTween.ScaleBy(this.playerUnitTFArray[this.movingUnitIndex].gameObject, iTween.Hash("x", 2f / 3, "z", 2f / 3, "easeType", this.tankPickType, "time", 0.1f)) ;
		
		// In mode 100, only swaps listed in moves are accepted, in either direction. When the last
		// one is made, the sequence is reported complete and the battle button appears.
		if (GlobalOption.gameMode == 100)
		{
			
			
			bool act3Arrow=true;
			if(moves.Count>0)
			{
				foreach (TurtMove move in moves)
				{
					if ((this.movingUnitIndex == move.form && index == move.to)||
						(this.movingUnitIndex == move.to && index == move.form))
					{
						act3Arrow=false;
						move.arrow.SetActive(false);
						// The break right after Remove is required, because continuing the foreach
						// over a modified list would throw.
						moves.Remove(move);
						if (moves.Count == 0)
						{
							TurtManager.singleTon.ReportTurtComplete("FakeBattle_1");
							this.toBattleButtonGroup.SetActive(true);
						}
						break;
					}
				}
			}
			
			// A swap that is not accepted is dropped, and ReleaseUnit animates the units back.
			if (act3Arrow)
			{
				this.movingUnitIndex = -1;
				StartCoroutine(ReleaseUnit());
				return;
			}
		}
		
		// Reports a tutorial step when slot 1 is dropped on pose 2, checked before the lift is
		// tested.
		if (index == 2 && this.movingUnitIndex == 1)
		{
			TurtManager.singleTon.ReportTurtComplete("SecondBattle_6");
		}
		
		if (this.movingUnitIndex == -1)
			return;
			
		// Swaps pose indices: for [0,1,2] with slot 0 dropped on pose 2, slot 2 takes 0, giving
		// [0,1,0], and slot 0 then takes 2, giving [2,1,0]. The transforms are not moved here.
		for ( i = 0; i < this.playerUnitPosArray.Length; i++)
		{
			if (this.playerUnitPosArray[i] == index)
				this.playerUnitPosArray[i] = this.playerUnitPosArray[this.movingUnitIndex];
		}
		
		this.playerUnitPosArray[this.movingUnitIndex] = index;
		
		this.movingUnitIndex = -1;
		this.unitMoved = true;
	}
	
	public virtual IEnumerator  ReleaseUnit ()
	{
		// Waits a frame, shrinks a unit that is still lifted, and then animates every unit to its
		// slot's pose.
		yield return null;
			
		if (this.movingUnitIndex != -1)
		{
			iTween.ScaleBy(this.playerUnitTFArray[this.movingUnitIndex].gameObject, iTween.Hash("x", 2f / 3, "z", 2f / 3, "easeType", this.tankPickType, "time", 0.1f)) ;
			this.movingUnitIndex = -1;
		}
		
		this.RearrangeUnitWithAnim(this.playerUnitPosArray, this.playerUnitTFArray, this.playerUnitPoses);
	}
	
	public virtual int[] ImportUnitPos ( string data)
	{
		// If any digit from 0 to 7 is missing from the text, it is logged and replaced by the
		// default twelve-slot layout.
		for ( i = 0; i < 8; i++)
		{
			if (!data.Contains(i.ToString()))
			{
				Debug.Log(data);
				data = "0{n}1{n}2{n}3{n}4{n}5{n}6{n}7{n}8{n}9{n}10{n}11";
				break;
			}
		}
		
		
		// Splits on {n} ignoring case; pieces that fail TryParse stay 0.
		this.tempStrs = Regex.Split(data, "{n}", RegexOptions.IgnoreCase);
		int[] posArray = new int[this.tempStrs.Length];
		for ( i = 0; i < this.tempStrs.Length; i++)
			int.TryParse(this.tempStrs[i], out posArray[i]);
		
		return posArray;		
	}
	
	/// <summary>
	/// Inverse of ImportUnitPos: [2,1,0] becomes 2{n}1{n}0.
	/// </summary>
	public virtual string ExportUnitPos ( int[] posArray)
	{
		this.tempStr = string.Empty;
		for ( i = 0; i < posArray.Length; i++)
		{
			if (i != 0)
				this.tempStr += "{n}";
			this.tempStr += string.Empty + posArray[i];
		}
		return this.tempStr;	
	}
	
	public virtual void  QuitFromStart ()
	{
		BattleResultManager.singleTon.Quit();
	}
	
	/// <summary>
	/// Returns one entry per {n}-separated key; empty or unknown keys stay null, so the array keeps
	/// the key count and positions.
	/// </summary>
	public virtual Hashtable[] GetFakeUnits ( string str)
	{
		int index;		
		string[] unitStrings = Regex.Split(str, "{n}", RegexOptions.IgnoreCase);
		Hashtable[] unitHash = new Hashtable[unitStrings.Length];
		
		for (index=0;index<unitStrings.Length;index++)
		{
			if(string.IsNullOrEmpty(unitStrings[ index]))continue;
			if (!LevelManager.singleTon.unitPrefabData.ContainsKey(unitStrings[ index]))
				continue;
			
			unitHash[ index] = LevelManager.singleTon.unitPrefabData[unitStrings[ index]];
		}
		
		return unitHash;
	}

	/// <summary>
	/// Returns null when no navHelper prefab is set.
	/// </summary>
	public virtual NavHelper CallNavHelper ()
	{
		NavHelper newNav = null;
		
		if (this.navHelper)
			newNav = (NavHelper)Instantiate(this.navHelper);  
		
		return newNav;
	}
	
	public virtual void  ClickEnemy ()
	{
	}
	
	public virtual void  ImportEnemyHp ( string str)
	{		
		// Applies one piece per backup enemy slot, and only when the text has more than one piece.
		if (string.IsNullOrEmpty(str)) return;
		this.tempStrs = Regex.Split(str, "{n}", RegexOptions.IgnoreCase);
		
		if (this.tempStrs.Length > 1)
		{
			for ( i = 0; i < Mathf.Min(this.enemyUnitListBackUp.Count, this.tempStrs.Length); i++)
				if (this.enemyUnitListBackUp[i])
					this.enemyUnitListBackUp[i].ApplyHp(this.tempStrs[i]);			
		}
	}
	
	/// <summary>
	/// Writes current/initial{n} for each slot of enemyUnitHp, reading enemyUnitListBackUp by the
	/// same index, so the backup list needs at least that many entries.
	/// </summary>
	public virtual string ExportEnemyHp ()
	{
		this.tempStr = string.Empty;
		for ( i = 0; i < this.enemyUnitHp.Length; i++)
		{
			if (!this.enemyUnitListBackUp[i])
				this.tempStr += string.Empty + 0;
			else
			{
				this.foo = this.enemyUnitListBackUp[i].chassicSpt.GetHp();
				
				// Empty slots and negative HP give 0. Otherwise the result is at least 1: with
				// enemyRemainRate 0.5, HP 300 and an initial 500, the entry is 150/500.
				if (this.foo < 0)
					this.tempStr += string.Empty + 0;
				else
					this.tempStr += string.Empty + Mathf.Max(1, Mathf.Floor(this.enemyRemainRate * this.enemyUnitListBackUp[i].chassicSpt.GetHp()));
			}
			this.tempStr += "/";
			this.tempStr += Mathf.Floor(this.enemyUnitHp[i]);
			this.tempStr += "{n}";
		}
		
		return this.tempStr;
	}
	
	/// <summary>
	/// Appends floored x,y, pairs for units with positive x and nonzero y, scaled by
	/// remainRateAfterSkip; returns null when no unit qualifies.
	/// </summary>
	public virtual string ExportUnitsRemainHpAndAttackStr ( List<Unit> units)
	{
		
		string str = null;
		
		for(int i2=0;i2<units.Count;i2++)
		{
			if (!units[i2])
				continue;
			
			Vector2 blood=units[i2].CountRemainHpAndAttack()*remainRateAfterSkip;
			
			if (blood.x > 0 && blood.y != 0)			
				str += Mathf.Floor(blood.x) + "," + Mathf.Floor(blood.y) + ",";
		}
		
		return str;
	}
	
	/// <summary>
	/// Sums the floored x times UnitData.bpValueDPS plus the floored y times UnitData.bpValueHP
	/// over the same qualifying units, scaled first by remainRateAfterSkip; destroyed units are
	/// skipped.
	/// </summary>
	public virtual float  ExportUnitsRemainHpAndAttack ( List<Unit> units)
	{
		float bp;
		bp=0;
		
		foreach(Unit unit in units)
		{
			if (!unit)
				continue;
			
			Vector2 blood=unit.CountRemainHpAndAttack()*remainRateAfterSkip;
			
			if (blood.x > 0 && blood.y != 0)			
				bp += Mathf.Floor(blood.x) * UnitData.bpValueDPS 
							+ Mathf.Floor(blood.y) * UnitData.bpValueHP;
		}	
		
		return bp;
	}
	
	/// <summary>
	/// Toggles the speed between 1 and 1.5, saves it under the player's id for Awake to restore,
	/// and labels 1.5 as x2.
	/// </summary>
	public virtual void  SwitchTimeScale ()
	{
		if (this.gameTimeScale == 1.0f)
			this.gameTimeScale = 1.5f;
		else
			this.gameTimeScale = 1;
			
		Time.timeScale = this.gameTimeScale;
		
		PlayerPrefs.SetFloat(PlayerData.singleTon.playerId+"gameTimeScale",this.gameTimeScale);
		
		if (Time.timeScale == 1)
			this.skipLabel.text = "x1";
		else
			this.skipLabel.text = "x2";
	}
	
	public virtual void  Main ()
	{
	}
}
