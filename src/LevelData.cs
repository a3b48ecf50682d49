using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// One battle stage: what the server's config says about it (name, costs, rewards, drops, enemies,
/// map) and the player's progress on it (stars, phases, battles left today).
/// </summary>
[System.Serializable]
public class LevelData
{
	public string levelIndex;			//server key, e.g. "1_3"
	public int theLevelIndex;			//order inside its camp
	public string myCampkey;
	public string levelName;
	public string icon = "1";
	public bool isEliteLevel;
	
	public int levelEnergyCost;
	public int beatMoney;
	public int beatXp;
	public List<string> levelDrop = new List<string>();
	
	//progress
	public int thisLevelProgress;		//stars, 0 to 3
	public float thisLevelCurPhase;
	public float thisLevelTotalPhase = 1;
	public bool theLevelPlayable;
	public bool theEliteLevelPlayable;
	public int theLevelBattleCountsRemain;
	public int dailyBattleCounts;
	
	//battle field
	public int levelLandType = 1;
	public float levelLandLength = 1;
	public int levelAnchorIndex;
	
	//enemy
	public string[] enemyDepolyString = new string[0];
	public Hashtable[] enemyUnitHash = new Hashtable[0];
	public int enemyUnitLevel = 1;
	public float enemyBuildSpeedBonus = 1;
	public float enemyAttackBonus = 1;
	public float enemyRangeBonus = 1;
	public float enemyHpBonus = 1;
	public float enemySpeedBonus = 1;
	public float[] enemyHpBonuses = new float[]{1, 1, 1};
	public float[] enemyAttackBonuses = new float[]{1, 1, 1};
	public Color enemyColor = Color.gray;
	public StrategyType enemyStrategyType;
	
	//boss event
	public int bossLevelLv;
	
	public virtual void IntiFromWeb (string key, Hashtable hash){
		levelIndex = key;
		// Key "1_3" splits to "1" and "3"; without index and stage the level gets index 3 in camp
		// "1".
		string[] keyParts = Regex.Split(key, "_", RegexOptions.IgnoreCase);
		// TryParse sets its out value to 0 when parsing fails, so a present but unreadable field
		// overwrites the default with 0, e.g. a bad land leaves levelLandType 0, not 1.
		if(hash.ContainsKey("index")) int.TryParse(hash["index"] as string, out theLevelIndex);
		else int.TryParse(keyParts[keyParts.Length - 1], out theLevelIndex);
		if(hash.ContainsKey("stage")) myCampkey = hash["stage"] as string;
		else myCampkey = keyParts[0];
		levelName = hash.ContainsKey("name") ? hash["name"] as string : "LevelName_" + key;
		if(hash.ContainsKey("icon")) icon = hash["icon"] as string;
		// Elite only when the value is the text "1".
		isEliteLevel = hash.ContainsKey("elite") && hash["elite"] as string == "1";
		
		if(hash.ContainsKey("sp")) int.TryParse(hash["sp"] as string, out levelEnergyCost);
		else levelEnergyCost = LevelManager.tg_sp_cost;
		// money, exp and drop are read unchecked: a missing key gives null, so 0 money, 0 exp and
		// an empty drop list.
		int.TryParse(hash["money"] as string, out beatMoney);
		int.TryParse(hash["exp"] as string, out beatXp);
		levelDrop = ReadList(hash["drop"]);
		
		if(hash.ContainsKey("phase")) float.TryParse(hash["phase"] as string, out thisLevelTotalPhase);
		if(hash.ContainsKey("times")) int.TryParse(hash["times"] as string, out dailyBattleCounts);
		// Every load resets the battles left to the full daily count.
		theLevelBattleCountsRemain = dailyBattleCounts;
		
		if(hash.ContainsKey("land")) int.TryParse(hash["land"] as string, out levelLandType);
		if(hash.ContainsKey("length")) float.TryParse(hash["length"] as string, out levelLandLength);
		if(hash.ContainsKey("anchor")) int.TryParse(hash["anchor"] as string, out levelAnchorIndex);
		
		enemyDepolyString = ReadList(hash["enemy"]).ToArray();
		if(hash.ContainsKey("lv")) int.TryParse(hash["lv"] as string, out enemyUnitLevel);
		if(hash.ContainsKey("hp")) enemyHpBonuses = ReadFloats(hash["hp"]);
		if(hash.ContainsKey("atk")) enemyAttackBonuses = ReadFloats(hash["atk"]);
		// The single bonuses take the difficulty-0 values.
		enemyHpBonus = enemyHpBonuses[0];
		enemyAttackBonus = enemyAttackBonuses[0];
		// Unlike the other fields, strategy uses int.Parse and throws on a non-number.
		if(hash.ContainsKey("strategy")) enemyStrategyType = (StrategyType)int.Parse(hash["strategy"] as string);
		if(hash.ContainsKey("boss_lv")) int.TryParse(hash["boss_lv"] as string, out bossLevelLv);
	}
	
	/// <summary>
	/// A config list is either a JSON array or one string with its entries split by ",".
	/// </summary>
	public static List<string> ReadList (object value){
		List<string> list = new List<string>();
		// Array entries that are not strings become null.
		if(value is UnityScript.Lang.Array){
			foreach(object o in (value as UnityScript.Lang.Array)) list.Add(o as string);
		}else if(!string.IsNullOrEmpty(value as string)){
			list.AddRange(Regex.Split(value as string, ",", RegexOptions.IgnoreCase));
		}
		return list;
	}
	
	/// <summary>
	/// Bonuses per difficulty 0, 1, 2; a shorter list repeats its last value.
	/// </summary>
	public static float[] ReadFloats (object value){
		List<string> list = ReadList(value);
		// "1.2,1.5" gives {1.2, 1.5, 1.5}; an empty list keeps {1, 1, 1}. float.Parse follows the
		// current culture and throws on an unreadable entry.
		float[] values = new float[]{1, 1, 1};
		for(int i = 0; i < values.Length && list.Count > 0; i++)
			values[i] = float.Parse(list[Mathf.Min(i, list.Count - 1)]);
		return values;
	}
	
	public virtual string GetLevelName (){
		if(string.IsNullOrEmpty(levelName)) return "LevelName_" + levelIndex;
		return levelName;
	}
	
	/// <summary>
	/// Turns the enemy unit keys into the unit tables GameManager builds the enemy army from; a key
	/// that LevelManager has no unit for leaves its slot empty.
	/// </summary>
	public virtual void GetUnits (){
		// The table array matches the keys one to one, so slots keep their order.
		enemyUnitHash = new Hashtable[enemyDepolyString.Length];
		for(int i = 0; i < enemyDepolyString.Length; i++){
			if(!string.IsNullOrEmpty(enemyDepolyString[i]) && LevelManager.singleTon.unitPrefabData.ContainsKey(enemyDepolyString[i]))
				enemyUnitHash[i] = LevelManager.singleTon.unitPrefabData[enemyDepolyString[i]];
		}
	}
	
	public virtual bool CheckDrop (string key){
		for(int i = 0; i < levelDrop.Count; i++){
			// A drop entry matches the key bare or with a C_ or P_ prefix: key "X" matches "X",
			// "C_X" and "P_X".
			if(levelDrop[i] == key || levelDrop[i] == "C_" + key || levelDrop[i] == "P_" + key) return true;
		}
		return false;
	}
}
