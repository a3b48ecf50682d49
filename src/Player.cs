/*
 * Runs one side's unit production in a battle. In rtsMode it gains resource every frame and lets
 * the AI spend it when the side isn't player-controlled. It also counts down per-slot build timers
 * that spawn units through GameManager. Setup uses IntiFromFriendData or IntiFromFriendDataAsAlly
 * for units and faction, and GetPvpLevelBonus for stat multipliers. Start then sizes the per-slot
 * arrays from myUnits. BuildUnit charges the cost and then starts or queues a build.
 * CreatUnitsHashData exports each valid unit's stats with the bonuses applied. The static i is the
 * loop counter that every method and instance shares.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Player : MonoBehaviour {
	public bool playerSide = false;
	public int mySide;
	public bool controlByPlayer = false;
	
	public bool isNpcEnemy = false;
	public Color npcColor;
	
	public bool rtsMode = false;
	
	public int myFaction = 0;
	public UnitData[] myUnits;
	public List< int > validUnitList = new List<int>();
	
	
	public GameObject myBase;
	public Base myBaseSpt;
	
	public UIFilledSprite myBaseHpBar;
	
	/// <summary>
	/// Kept as text; GetResource and SetResource convert it on every read and write.
	/// </summary>
	string resource = "0";
	public float resourceCap = 9999;
	public float resourceIncome = 200;
	
	public float[] myUnitBuildTime;
	public float[] myUnitBuildProgress;
	public int[] myUnitBuildQueue;
	
	public int[] myUnitBuildCost;
	public Unit[] myUnitPrefab;
	public Unit[] myUnitForIcon;
	public Transform[] myUnitIconPos;
	public float targetResource = 0;
	public bool aiBuildingArmy = false;
	public int iWantToBuild;
	
	
	public float bonusDamage = 1;
	public float bonusRange = 1;
	public float bonusSpeed = 1;
	public float bonusHP = 1;
	public float bonusBuildSpeed = 1;
	public float bonusBuildCost = 1;
	public float bonusFireRate = 1;

	public Color factionColor = new Color(0,0,0,0);
	
	public void IntiFromFriendData(FriendData fd, float buildSpeedMutiply)
	{
		myFaction = fd.faction;
		
		myUnits = PlayerData.ImportUnits(fd.unitData, null, 12).ToArray();
		// Multiplies rather than assigns, so repeated calls compound the build speed bonus.
		bonusBuildSpeed *= buildSpeedMutiply;
		
	}
	
	public void IntiFromFriendDataAsAlly(FriendData fd)
	{
		myFaction = fd.faction;
		myUnits = new UnitData[1];
		myUnits[0] = new UnitData();
		myUnits[0].ImportUnitData(fd.supportUnitData, null);
		
	}
	
	public void GetPvpLevelBonus(int pvpLevel, float additionAttack, float additionHp, bool needAdd)
	{
		try
		{
		// With needAdd, the level's table bonus is added to the extra amount; e.g. a level bonus
		// of 0.2 plus addition 0.1 multiplies damage by 1.3. Any exception is swallowed.
		if(needAdd){
			bonusDamage *= 1 + PlayerData.singleTon.playerUnitAttackBonusArry[pvpLevel] + additionAttack;
			bonusHP *= 1 + PlayerData.singleTon.playerUnitHpBonusArry[pvpLevel] + additionHp;
		}else{
			bonusDamage *= 1 + additionAttack;
			bonusHP *= 1 + additionHp;
		}	
		}catch(System.Exception)
		{
		}
	}
	
	public void Start () {
		myUnitBuildProgress = new float[myUnits.Length];
		myUnitBuildQueue = new int[myUnits.Length];
		myUnitPrefab = new Unit[myUnits.Length];
		// In rtsMode myUnitBuildTime keeps its assigned values; otherwise it becomes all zeros.
		if(!rtsMode)
			myUnitBuildTime = new float[myUnits.Length];
	}
	
	public void Update () {
		if(!rtsMode)return;
		if(GameManager.singleTon.arrangePhase)return;
		SetResource(GetResource() + resourceIncome * Time.deltaTime);
		// Only player-controlled sides are capped; the AI can hold any amount.
		if(controlByPlayer && GetResource() > resourceCap)
			SetResource(resourceCap);
		if(!controlByPlayer)
			AILogic();
		for(i=0; i<myUnits.Length; i++)
		{	
			// A slot stays active while its timer runs or units are queued.
			if(myUnitBuildProgress[i] > 0 || myUnitBuildQueue[i] >0 )
			{
				myUnitBuildProgress[i] -= Time.deltaTime;
				if(myUnitBuildProgress[i]<=0)
				{	
					BuildOutUnit(i);
					if(myUnitBuildQueue[i] > 0)
					{
						myUnitBuildQueue[i]-= 1;
						// The extra 0.01 keeps the timer positive, so the slot stays active into
						// the next frame; with a zero build time and one queued unit, a timer of 0
						// and an empty queue would leave that unit unbuilt.
						myUnitBuildProgress[i] = myUnitBuildTime[i] + 0.01f;
					}
				}
			}
			
		}
		
	}
	
	public void BuildOutUnit(int index)
	{
		GameManager.singleTon.DupPreAssamblyUnit(myUnitPrefab[index], playerSide, mySide);
	}
	
	public float GetBuildProgressRate(int index)
	{
		// Returns the remaining fraction of the build, e.g. 2.5 seconds left of 10 gives 0.25;
		// slots past the array and zero build times give 1.
		if(index < myUnitBuildTime.Length && myUnitBuildTime[index] != 0)
			return myUnitBuildProgress[index]/myUnitBuildTime[index];
		return 1;
	}
	
	public bool BuildUnit(int index)
	{
		if(index >= myUnits.Length || myUnits[index] == null || !myUnits[index].isValid)return false;
		if(GetResource() >= myUnitBuildCost[index])
		{
			SetResource(GetResource()-myUnitBuildCost[index]);
			
			//check queue
			if(myUnitBuildQueue[index] == 0 && myUnitBuildProgress[index] <=0){
				myUnitBuildProgress[index] = myUnitBuildTime[index];
			}else{
				myUnitBuildQueue[index] += 1;
			}
			return true;
		}
		return false;
	}
	
	public void AILogic()
	{
		if(targetResource == 0){
			// Random.Range on ints excludes the upper bound, so the target is 1000 to 5999.
			targetResource = Random.Range(1000, 6000);
		}else if(GetResource() >= targetResource)
		{
			
			targetResource = 0;
			// Picks random valid slots until a build fails for lack of resource. Skipped when no
			// valid slot has a cost, since such a loop would never end.
			bool canRunOut = false;
			for(i=0; i<myUnits.Length; i++)
			{
				if(myUnits[i] != null && myUnits[i].isValid && myUnitBuildCost[i] > 0)
					canRunOut = true;
			}
			if(!canRunOut)
				return;
			while(true){
				i = Random.Range(0, myUnits.Length);
				if(myUnits[i] != null && myUnits[i].isValid)
				{
				if(!BuildUnit(i))
				{
					return;
				}
				}
			}
		}
	}
	
	public float GetResource()
	{
		return float.Parse(resource);
	}
	public void SetResource(float res)
	{
		resource = string.Empty + res;
	}
	
	public Hashtable CreatUnitsHashData()
	{
		Hashtable returnValue = new Hashtable();
		// Keys are slot indices as text, so skipped invalid slots leave gaps.
		for(i=0; i<myUnits.Length; i++)
		{
			if(myUnits[i].isValid == false)
				continue;
			Hashtable hash = new Hashtable();
			myUnits[i].ReCountUnitRawData();
			
			hash.Add("model", myUnits[i].myParts[0].Get3dModel());
			hash.Add("hp", myUnits[i].myParts[0].GetProp("HP", myUnits[i].myAddProp) * bonusHP);
			hash.Add("armor", myUnits[i].myParts[0].GetProp("Armor", myUnits[i].myAddProp));
			hash.Add("speed", myUnits[i].myParts[0].GetProp("Speed", myUnits[i].myAddProp) * bonusSpeed);
			hash.Add("crspeed", myUnits[i].myParts[0].GetProp("C_RotateSpeed", myUnits[i].myAddProp));
			hash.Add("damage", myUnits[i].myParts[0].GetProp("damage1", myUnits[i].myAddProp) * bonusDamage);
			hash.Add("prc", myUnits[i].myParts[0].GetProp("prc1", myUnits[i].myAddProp));
			hash.Add("firerate", myUnits[i].myParts[0].GetProp("firerate1", myUnits[i].myAddProp) * bonusFireRate);
			hash.Add("rotate", myUnits[i].myParts[0].GetProp("rotate1", myUnits[i].myAddProp));
			hash.Add("range", myUnits[i].myParts[0].GetProp("range1", myUnits[i].myAddProp) * bonusRange);
			// Accuracy, and aoe below, are also scaled by bonusRange.
			hash.Add("acc", myUnits[i].myParts[0].GetProp("acc1", myUnits[i].myAddProp) * bonusRange);
			
			// An all-zero factionColor counts as unset, so the color comes from PlayerData's
			// ColorDic by the part's maskColor.
			if(factionColor == new Color(0,0,0,0))
				hash.Add("color", PlayerData.singleTon.ColorDic[myUnits[i].myParts[0].propDic["maskColor"]].color);
			else
				hash.Add("color", factionColor);
			
			
			
			float aoe = myUnits[i].myParts[0].GetProp("aoe1", myUnits[i].myAddProp) * bonusRange;
			if(aoe != 0)hash.Add("aoe", aoe);
			
			hash.Add("rawDps", myUnits[i].rawDPS);
			hash.Add("rawHp", myUnits[i].rawHP);
			if(mySide == 2)
			{
				hash.Add("isFriend", "meow");
			}
			hash.Add("propAddDic", myUnits[i].myAddProp.Export());
			
			hash.Add("type", myUnits[i].myAddProp.prop);
			hash.Add("teamSize", myUnits[i].myParts[0].GetTeamSize());
			// Integer division: a team size of 5 gives "4", and a team size of 0 throws.
			hash.Add("cost", string.Empty + (24 / myUnits[i].myParts[0].GetTeamSize()) );
			
			returnValue.Add(string.Empty + i, hash);
			
		}
		return returnValue;
	}
	
	[System.NonSerialized]
	public static int i;
}
