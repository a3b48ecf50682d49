using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A unit of the old battle, also the model the unit screens show: assembled from a UnitData's
/// parts (the chassis model with its Chassic script, the turret models on it), coloured with the
/// chassis' mask colour. In battle it sits in GameManager's side lists, takes hits and blasts
/// through its chassis' hit points and is removed when they run out.
/// </summary>
[System.Serializable]
public class Unit : MonoBehaviour
{
	//explosion size per unit of chassis radius; GlobalOption sets 1 for the new effects, 6 for the old
	public static float exploSizeRate = 1;

	public Transform myTF;
	public UnitStat myStat;
	public bool playerSide;
	public UnitData myUnitData;
	public int myRarity;
	public Chassic chassicSpt;
	public DamageText myDamageText;

	private int lastAreaIndex = -1;
	private int lastRepairIndex = -1;

	public virtual bool AssamblySelf(UnitData data, int faction)
	{
		return AssamblySelfForDisplay(data, faction, false);
	}

	/// <summary>
	/// Builds the models of the unit's parts under this object. False when the unit has no valid
	/// chassis or its model is missing; the caller then destroys this object.
	/// </summary>
	public virtual bool AssamblySelfForDisplay(UnitData data, int faction, bool forDisplay)
	{
		if (!myTF)
			myTF = transform;
		if (data == null || !data.isValid || data.myParts.Count == 0 || !data.myParts[0])
			return false;

		GameObject chassicModel = data.myParts[0].GetModel(faction);
		if (!chassicModel)
			return false;

		myUnitData = data;
		myRarity = data.GetRarity();

		Transform chassicTF = ((GameObject)Instantiate(chassicModel)).transform;
		chassicTF.parent = myTF;
		chassicTF.localPosition = Vector3.zero;
		chassicTF.localEulerAngles = Vector3.zero;
		chassicSpt = chassicTF.GetComponent<Chassic>();
		chassicSpt.IntiForDisplay(forDisplay, data.myParts[0]);

		for (int i = 1; i < data.myParts.Count; i++)
		{
			EquipInstance part = data.myParts[i];
			if (!part || !part.isValid || part.myBaseType.key != "Turret")
				continue;
			GameObject turretModel = part.GetModel(faction);
			if (!turretModel)
				continue;
			Transform turretTF = ((GameObject)Instantiate(turretModel)).transform;
			turretTF.parent = chassicTF;
			turretTF.localPosition = Vector3.zero;
			turretTF.localEulerAngles = Vector3.zero;
			Turret turret = turretTF.GetComponent<Turret>();
			if (turret)
				turret.IntiForDisplay(forDisplay, part, data.myAddProp);
		}

		ApplyColor(PlayerData.singleTon.ColorDic[data.myParts[0].propDic["maskColor"]].color);
		return true;
	}

	/// <summary>
	/// Paints the mask materials, the same shader UnitLogic colours.
	/// </summary>
	public virtual void ApplyColor(Color color)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			foreach (Material m in r.materials)
				if (m.shader == Shader.Find("Tank/Mask"))
					m.color = color;
	}

	/// <summary>
	/// Enters the battle on a side: side 0 is the player's own, 2 the ally, 1 the enemy.
	/// </summary>
	public virtual void Inti(bool isPlayer, int side)
	{
		if (!myTF)
			myTF = transform;
		playerSide = isPlayer;
		myStat = UnitStat.moveToBattleField;
		chassicSpt.myMaxHP = chassicSpt.GetHp();

		if (isPlayer)
		{
			GameManager.singleTon.playerUnitList.Add(this);
			if (side == 0)
				GameManager.singleTon.playerSelfUnitList.Add(this);
		}
		else
			GameManager.singleTon.enemyUnitList.Add(this);

		GameManager.singleTon.CreatHealthBarForUnit(this);
	}

	/// <summary>
	/// The commander: steered by the player and kept out of the tank lists, which GameManager
	/// searches apart from it.
	/// </summary>
	public virtual void SetUnitAsHero()
	{
		myStat = UnitStat.controledByPlayer;
		GameManager.singleTon.playerUnitList.Remove(this);
		GameManager.singleTon.playerSelfUnitList.Remove(this);
	}

	/// <summary>
	/// The hit point on this unit's footprint nearest to pos, at the unit's height.
	/// </summary>
	public virtual Vector3 GetNearestPoint(Vector3 pos)
	{
		Vector3 dir = pos - myTF.position;
		dir.y = 0;
		if (dir.magnitude > chassicSpt.myRadius)
			dir = dir.normalized * chassicSpt.myRadius;
		return myTF.position + dir;
	}

	/// <summary>
	/// Takes a hit and returns the damage dealt. Armour scales it by the square root of
	/// penetration over armour (AP -1 skips armour); a radius above 0 lets it fall off from the
	/// blast point pos to 30% at the edge; the attacker's buff adds its bonus against this unit's
	/// type.
	/// </summary>
	public virtual float UnderAttack(float damage, Unit owner, Vector3 pos, float radius, bool haveForce, float AP, PropAddDic buff)
	{
		if (myStat == UnitStat.waitForExplod)
			return 0;

		float armor = myUnitData.myParts[0].GetProp("Armor", myUnitData.myAddProp);
		if (AP != -1 && armor > 0)
			damage *= Mathf.Pow(AP / armor, 0.5f);
		if (radius > 0)
			damage *= 0.3f + 0.7f * Mathf.Max(0, 1 - Vector3.Distance(GetNearestPoint(pos), pos) / radius);
		if (buff != null)
			damage *= 1 + buff.Get(myUnitData.myAddProp.prop + "Klr");

		chassicSpt.myHp -= damage;
		if (myDamageText)
			myDamageText.UpdateDamage((int)damage);
		else
			GameManager.singleTon.CallDamageText(myTF.position, (int)damage, this);

		if (chassicSpt.GetHp() <= 0)
			Dead();
		return damage;
	}

	/// <summary>
	/// A blast hits each unit once: a second report of the same blast index deals nothing. dim
	/// lets the damage fall off with distance.
	/// </summary>
	public virtual float UnderAreaAttack(int index, float damage, Unit owner, Vector3 pos, float radius, bool dim, float AP, PropAddDic buff)
	{
		if (index == lastAreaIndex)
			return 0;
		lastAreaIndex = index;
		return UnderAttack(damage, owner, pos, dim ? radius : -1, false, AP, buff);
	}

	/// <summary>
	/// Repairs once per repair index, up to full hit points, and shows the amount with "+".
	/// </summary>
	public virtual void BeAreaRepair(int index, float repairAmount)
	{
		if (index == lastRepairIndex || myStat == UnitStat.waitForExplod)
			return;
		lastRepairIndex = index;
		float repair = Mathf.Min(repairAmount, chassicSpt.myMaxHP - chassicSpt.GetHp());
		if (repair <= 0)
			return;
		chassicSpt.myHp += repair;
		GameManager.singleTon.CallDamageText(myTF.position, -(int)repair, this);
	}

	/// <summary>
	/// Applies a "current/max" entry of GameManager.ExportEnemyHp; 0 left means the unit was
	/// already destroyed.
	/// </summary>
	public virtual void ApplyHp(string str)
	{
		chassicSpt.myHp = float.Parse(Regex.Split(str, "/")[0]);
		if (chassicSpt.GetHp() <= 0)
			Dead();
	}

	/// <summary>
	/// x: the damage per second the unit still deals, y: its hit points left (0 for both once it
	/// is destroyed).
	/// </summary>
	public virtual Vector2 CountRemainHpAndAttack()
	{
		float hp = Mathf.Max(0, chassicSpt.GetHp());
		return new Vector2(hp > 0 ? myUnitData.rawDPS : 0, hp);
	}

	public virtual float CountRemainBattleRank()
	{
		Vector2 remain = CountRemainHpAndAttack();
		return remain.x * UnitData.bpValueDPS + remain.y * UnitData.bpValueHP;
	}

	/// <summary>
	/// The boss kills the player's units one after another at bossDps. This unit dies startTime
	/// plus its hit points over bossDps into the fight and deals its dps until then. Returns
	/// (time it dies, damage it dealt); the time is the next unit's startTime.
	/// </summary>
	public virtual Vector2 CountDamageDealBeforeDead(float startTime, float bossDps)
	{
		Vector2 remain = CountRemainHpAndAttack();
		float deadTime = startTime + remain.y / bossDps;
		return new Vector2(deadTime, remain.x * deadTime);
	}

	/// <summary>
	/// Leaves the battle: out of the side lists and the forced target, explodes and is removed.
	/// </summary>
	public virtual void Dead()
	{
		myStat = UnitStat.waitForExplod;
		GameManager.singleTon.playerUnitList.Remove(this);
		GameManager.singleTon.enemyUnitList.Remove(this);
		if (GameManager.singleTon.forceEnemyUnit == this)
			GameManager.singleTon.forceEnemyUnit = null;
		GameManager.singleTon.CallExplo(0, myTF.position, chassicSpt.myRadius * exploSizeRate);
		Destroy(gameObject);
	}
}
