/*
 * Holds one mission's key, description, target, current count and parallel reward lists.
 * ImportMissionDataFromWeb fills it from a server hashtable and sets missionStat to 2 when the
 * count already meets the target, otherwise to 1. ReportMissionProgress and ImportMissionProgress
 * update the count and clamp it to the target. ExportMissionProgress writes the key and count back
 * out as text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class MissionData
{
	public string missionIndex;
	public string preMissionIndex;
	public int missionStat;
	public int missionTarget;
	public int missionCurNum;
	public string missionInfo;
	public List<string> missionBonusType;
	public List<string> missionBonusContent;
	public bool missionAddable;
	public int missionSpType;
	public string missionSpValue;
	[System.NonSerialized]
	public static int i;
	[System.NonSerialized]
	public static string str;
	[System.NonSerialized]
	public static string[] strs;
	
	public MissionData ()
	{
		missionBonusType = new List<string>();
		missionBonusContent = new List<string>();
	}
	
		public virtual void ImportMissionData (string str)
	{
	}
	
		public virtual void ImportMissionDataFromWeb (string key, Hashtable hash)
	{
		missionIndex = key;
		missionInfo = hash["info"] as string;
		// "count" is a two-element array: element 1 is the target and element 0 is the current
		// count, which is capped at the target. For example, ["7","5"] gives target 5, current 5
		// and missionStat 2.
		missionTarget = int.Parse((hash["count"] as Array)[1] as string);
		missionCurNum = Mathf.Min(int.Parse((hash["count"] as Array)[0] as string), missionTarget);
		if (missionCurNum >= missionTarget) {
			missionStat = 2;
		} else {
			missionStat = 1;
		}
		Hashtable bonusHash;
		bonusHash = hash["award"] as Hashtable;
		// Reads award keys tp1/v1, tp2/v2 and so on, stopping at the first missing tpN. Each type
		// and its content go in at the same index, so the two lists stay parallel.
		for (int i = 1; bonusHash.ContainsKey(RuntimeServices.op_Addition("tp", i)); i++) {
			missionBonusType.Add(bonusHash[RuntimeServices.op_Addition("tp", i)] as string);
			missionBonusContent.Add(bonusHash[RuntimeServices.op_Addition("v", i)] as string);
		}
		// link[0] is parsed as the action kind and link[1] is kept as text. MissionDisplayer.GoGet
		// chooses its behavior from these two values.
		missionSpType = int.Parse((hash["link"] as Array)[0] as string);
		missionSpValue = (hash["link"] as Array)[1] as string;
	}
	
		public virtual void ImportMissionProgress (string prog)
	{
		// If TryParse fails, missionCurNum is set to 0.
		int.TryParse(prog, out missionCurNum);
		if (missionCurNum > missionTarget) {
			missionCurNum = missionTarget;
		}
	}
	
		public virtual void GetStat ()
	{
	}
	
		public virtual string ExportMissionProgress ()
	{
		// Produces "key==count"; for example, key "a" with a count of 3 gives "a==3".
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition(missionIndex, "=="), missionCurNum);
	}
	
		public virtual string GetInfo ()
	{
		return missionInfo;
	}
	
		public virtual string GetProg ()
	{
		return GlobalFormulaForEquipSystem.TwoFloatToRate(missionCurNum, missionTarget, 0);
	}
	
		public virtual void ReportMissionProgress (int prog)
	{
		// A count of -1 freezes the mission, so reports are ignored.
		if (missionCurNum == -1) {
			return ;
		}
		// Addable missions accumulate the reports; the others keep the highest report. For
		// example, with a count of 3 and a report of 2, an addable mission reaches 5 and any other
		// stays at 3.
		if (missionAddable) {
			missionCurNum += prog;
		} else {
			if (missionCurNum < prog) {
				missionCurNum = prog;
			}
		}
		if (missionCurNum > missionTarget) {
			missionCurNum = missionTarget;
		}
	}
	
		public virtual bool GetMissionReward ()
	{
		return false;
	}
	
		public virtual bool GetMissionReward (int randomAwardLevel, MissionRandomAwardProp randomAward)
	{
		return false;
	}
}
