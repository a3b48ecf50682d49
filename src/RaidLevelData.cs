using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A level of a raid camp: a LevelData with a difficulty; -1 battles remaining means unlimited.
/// </summary>
[System.Serializable]
public class RaidLevelData : LevelData
{
	public int myDiff = 1;
	
	public virtual void IntiFromWeb (string key, Hashtable hash, string campKey){
		IntiFromWeb(key, hash);
		if(hash.ContainsKey("diff")) int.TryParse(hash["diff"] as string, out myDiff);
		if(!hash.ContainsKey("times")) theLevelBattleCountsRemain = -1;
		theLevelPlayable = true;
	}
}
