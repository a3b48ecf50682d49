using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The core of the 3D battle (002's UnitLogic). It creates the two sides' units in their
/// formation slots, keeps the list of living units of each side (units register at Start and
/// leave when they die), finds targets by side and distance, holds the player's forced target and
/// each side's strategy, and makes the life bars and damage numbers. Its position is the centre
/// of the battle field.
/// </summary>
[System.Serializable]
public class MainGameManager : MonoBehaviour
{
	public static MainGameManager singleTon;

	public bool preparingPhase = true;
	public bool tapToAttack = true;

	public List<UnitLogic> playerUnits = new List<UnitLogic>();
	public List<UnitLogic> enemyUnits = new List<UnitLogic>();
	public UnitLogic forceAttackEnemyUnit;

	//layers a shell or a blast of each side can hit
	public LayerMask playerUnitCheckLayer;
	public LayerMask enemyUnitCheckLayer;
	public LayerMask neutralUnitCheckLayer;

	public PlayerBehavior playerBehavior;
	public PlayerBehavior enemyBehavior;

	//formation slots; a team stands in the slot its formation entry names
	public Transform[] playerUnitPoses;
	public Transform[] enemyUnitPoses;
	public float teamSpacing = 2;

	public LifeBar3D lifeBarPrefab;
	public DamageText3D damageTextPrefab;

	private Transform[] playerTeams = new Transform[0];
	private int[] playerPosArray = new int[0];

	public virtual void Awake()
	{
		singleTon = this;
	}

	public static void RegisterUnit(UnitLogic unit)
	{
		if (unit.playerSide)
			singleTon.playerUnits.Add(unit);
		else
			singleTon.enemyUnits.Add(unit);
	}

	public static void UnRegisterUnit(UnitLogic unit)
	{
		singleTon.playerUnits.Remove(unit);
		singleTon.enemyUnits.Remove(unit);
		if (singleTon.forceAttackEnemyUnit == unit)
			singleTon.forceAttackEnemyUnit = null;
	}

	/// <summary>
	/// The nearest living unit of the other side that the unit's turrets can aim at (planes only
	/// for air turrets, ground units only for ground turrets). A player-side unit takes the
	/// player's forced target first. Null when there is none.
	/// </summary>
	public static UnitLogic FindAEnemy(UnitLogic unit)
	{
		if (unit.playerSide && singleTon.forceAttackEnemyUnit != null && CanAim(unit, singleTon.forceAttackEnemyUnit))
			return singleTon.forceAttackEnemyUnit;

		List<UnitLogic> enemies = unit.playerSide ? singleTon.enemyUnits : singleTon.playerUnits;
		UnitLogic nearest = null;
		float shortDis = float.PositiveInfinity;
		foreach (UnitLogic other in enemies)
		{
			if (other == null || other.stat != UnitStat.OK || !CanAim(unit, other))
				continue;
			float dis = (other.myTF.position - unit.myTF.position).sqrMagnitude;
			if (dis < shortDis)
			{
				shortDis = dis;
				nearest = other;
			}
		}
		return nearest;
	}

	private static bool CanAim(UnitLogic unit, UnitLogic target)
	{
		if (target.isPlane)
			return unit.targetType == TargetType.AirOnly || unit.targetType == TargetType.GroundAndAir;
		return unit.targetType == TargetType.GroundOnly || unit.targetType == TargetType.GroundAndAir;
	}

	/// <summary>
	/// Where the fight is: the middle of the unit's enemies, or the unit itself when it has none.
	/// </summary>
	public virtual Vector3 FindHotPoint(UnitLogic unit)
	{
		List<UnitLogic> enemies = unit.playerSide ? enemyUnits : playerUnits;
		if (enemies.Count == 0)
			return unit.myTF.position;
		Vector3 center = Vector3.zero;
		foreach (UnitLogic other in enemies)
			center += other.myTF.position;
		return center / enemies.Count;
	}

	/// <summary>
	/// A tap on an enemy unit makes it the target of every player unit, once the battle has begun
	/// and tapping to attack is allowed.
	/// </summary>
	public virtual void ForceAttack(UnitLogic unit)
	{
		if (preparingPhase || !tapToAttack || unit.playerSide || unit.stat != UnitStat.OK)
			return;
		forceAttackEnemyUnit = unit;
		foreach (UnitLogic playerUnit in playerUnits)
			playerUnit.ForceAttack(unit);
	}

	public virtual void SetStrategy(bool playerSide, StrategyType type)
	{
		if (playerSide)
			playerBehavior.strategyType = type;
		else
			enemyBehavior.strategyType = type;
	}

	public virtual void EndPreparePhase()
	{
		preparingPhase = false;
	}

	/// <summary>
	/// The hook a unit steers by, from its side's strategy. The head-on advance needs none: the
	/// unit drives straight at its target. The others swing around the battle's centre: the
	/// right wing clockwise, the left wing anticlockwise, the wings each unit by the side of the
	/// centre it stands on; the assaults follow the hook even near their target.
	/// </summary>
	public virtual UnitStrategyHook CreatStrategyHook(UnitLogic unit)
	{
		StrategyType st = unit.playerSide ? playerBehavior.strategyType : enemyBehavior.strategyType;
		if (st == StrategyType.CenterAdvance)
			return null;

		GameObject hookGO = new GameObject("StrategyHook");
		Transform head = new GameObject("Head").transform;
		head.parent = hookGO.transform;
		hookGO.transform.parent = transform;
		UnitStrategyHook hook = hookGO.AddComponent<UnitStrategyHook>();
		hook.myTF = hookGO.transform;
		hook.myHeadTF = head;
		hook.forceHook = st == StrategyType.LeftAssault || st == StrategyType.RightAssault || st == StrategyType.WingsAssault;

		if (st == StrategyType.RightAdvance || st == StrategyType.RightAssault)
			hook.clockwise = 1;
		else if (st == StrategyType.LeftAdvance || st == StrategyType.LeftAssault)
			hook.clockwise = -1;
		else
		{
			// The player faces +z, so its right is +x; the enemy faces -z and its right is -x.
			bool onRight = (transform.InverseTransformPoint(unit.myTF.position).x > 0) == unit.playerSide;
			hook.clockwise = onRight ? 1 : -1;
		}
		hook.Init(unit);
		return hook;
	}

	/// <summary>
	/// Creates both sides from their units' data (Player.CreatUnitsHashData: the key is the unit's
	/// index, teamSize units share its hp and damage). A team stands in the slot
	/// poses[posArray[index]], its first unit the master of the others.
	/// </summary>
	public virtual List<UnitLogic> CreatUnitOldMode(Hashtable hashPlayer, Hashtable hashEnemy, int[] playerPos, int[] enemyPos)
	{
		List<UnitLogic> units = new List<UnitLogic>();
		playerPosArray = (int[])playerPos.Clone();
		playerTeams = new Transform[playerPosArray.Length];
		CreatSide(hashPlayer, playerPos, playerUnitPoses, true, units, playerTeams);
		CreatSide(hashEnemy, enemyPos, enemyUnitPoses, false, units, new Transform[enemyPos.Length]);
		return units;
	}

	private void CreatSide(Hashtable hash, int[] posArray, Transform[] poses, bool playerSide, List<UnitLogic> units, Transform[] teams)
	{
		foreach (DictionaryEntry de in hash)
		{
			int index = int.Parse(de.Key as string);
			Hashtable data = de.Value as Hashtable;
			Transform slot = poses[index < posArray.Length ? posArray[index] : index];

			Transform team = new GameObject("Team" + index).transform;
			team.parent = slot;
			team.localPosition = Vector3.zero;
			team.localRotation = Quaternion.identity;
			if (index < teams.Length)
				teams[index] = team;

			int teamSize = data.ContainsKey("teamSize") ? (int)data["teamSize"] : 1;
			UnitLogic master = null;
			for (int n = 0; n < teamSize; n++)
			{
				UnitLogic unit = CreatUnit(data, playerSide);
				unit.myTF.parent = team;
				unit.myTF.localPosition = new Vector3((n - (teamSize - 1) / 2f) * teamSpacing, 0, 0);
				unit.myTF.localRotation = Quaternion.identity;
				if (master == null)
					master = unit;
				else
				{
					unit.isSlave = true;
					unit.master = master;
					master.slaves.Add(unit);
				}
				units.Add(unit);
			}
		}
	}

	/// <summary>
	/// Builds one unit: a body with its collider on its side's unit layer, the part's 3D model
	/// shown inside it, and one turret that fires the bullet named after the unit's type.
	/// </summary>
	private UnitLogic CreatUnit(Hashtable data, bool playerSide)
	{
		GameObject body = new GameObject("Unit");
		body.AddComponent<Rigidbody>();
		body.AddComponent<BoxCollider>();
		body.AddComponent<Animator>();

		GameObject model = data["model"] as GameObject;
		if (model)
		{
			Transform modelTF = ((GameObject)Instantiate(model)).transform;
			modelTF.parent = body.transform;
			modelTF.localPosition = Vector3.zero;
		}

		Transform turretTF = new GameObject("Turret").transform;
		turretTF.parent = body.transform;
		turretTF.localPosition = Vector3.up;
		Transform firePos = new GameObject("FirePos").transform;
		firePos.parent = turretTF;
		firePos.localPosition = Vector3.forward;

		FireData fire = new FireData();
		fire.firePos = firePos;
		fire.fireType = -1;
		TurretData turret = new TurretData();
		turret.myTF = turretTF;
		turret.targetType = TargetType.GroundOnly;
		turret.fireDatas = new FireData[] { fire };

		MeowTool.SetLayer(body.transform, LayerMask.NameToLayer(playerSide ? "PlayerUnit" : "EnemyUnit"));

		UnitLogic unit = body.AddComponent<UnitLogic>();
		unit.myTF = body.transform;
		unit.playerSide = playerSide;
		unit.verticalAimLayer = new int[0];
		unit.turretDatas = new TurretData[] { turret };
		unit.IntiData(data);
		fire.bulletType = unit.unitType;
		return unit;
	}

	/// <summary>
	/// A unit of a scene's UnitGroup: one of the prefabs at random, at pos, for the given side.
	/// </summary>
	public virtual UnitLogic CreatRandomUnit(UnitLogic[] prefabs, Transform pos, bool playerSide)
	{
		UnitLogic unit = (UnitLogic)Instantiate(prefabs[Random.Range(0, prefabs.Length)]);
		unit.transform.position = pos.position;
		unit.transform.rotation = pos.rotation;
		unit.playerSide = playerSide;
		unit.gameObject.SetActive(true);
		return unit;
	}

	/// <summary>
	/// The player's formation after the arrange phase, in the form GameManager.ImportUnitPos reads:
	/// each team takes the slot it was moved nearest to, and a team already there swaps to the
	/// moved team's old slot.
	/// </summary>
	public virtual string ExportUnitPoses()
	{
		for (int i = 0; i < playerTeams.Length; i++)
		{
			if (!playerTeams[i])
				continue;
			int nearest = playerPosArray[i];
			float shortDis = float.PositiveInfinity;
			for (int j = 0; j < playerUnitPoses.Length; j++)
			{
				float dis = (playerUnitPoses[j].position - playerTeams[i].position).sqrMagnitude;
				if (dis < shortDis)
				{
					shortDis = dis;
					nearest = j;
				}
			}
			for (int k = 0; k < playerPosArray.Length; k++)
			{
				if (k != i && playerPosArray[k] == nearest)
					playerPosArray[k] = playerPosArray[i];
			}
			playerPosArray[i] = nearest;
		}

		string str = string.Empty;
		for (int i = 0; i < playerPosArray.Length; i++)
		{
			if (i != 0)
				str += "{n}";
			str += playerPosArray[i];
		}
		return str;
	}

	public virtual void CreatLifeBar(UnitLogic unit)
	{
		LifeBar3D bar = (LifeBar3D)Instantiate(lifeBarPrefab);
		bar.gameObject.SetActive(true);
		bar.Inti(unit);
	}

	/// <summary>
	/// A damage number at pos, shown only while the damage numbers option is on.
	/// </summary>
	public virtual void CreatDamageText(float amount, float scale, Vector3 pos)
	{
		if (!GlobalOption.enableDamageNum)
			return;
		DamageText3D text = (DamageText3D)Instantiate(damageTextPrefab);
		text.myTF.position = pos;
		text.gameObject.SetActive(true);
		text.Inti(amount, scale);
	}

	public virtual void PlaySound(int index)
	{
		AudioManager.PlaySound(index);
	}
}
