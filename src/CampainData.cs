using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One campaign on the map: its levels, the stars won in them, the income it gives and its three
/// chest awards.
/// </summary>
[System.Serializable]
public class CampainData
{
	public string myKey;
	public int thisCampIndex;
	public string campName;
	public List<LevelData> myLevels = new List<LevelData>();
	
	public bool thisCampCanPlay;
	public int thisCampCurProgress;
	public int thisCampTotalProgress;
	public int thisCampMoneyIncome;
	public int thisCampFuelIncome;
	public int thisCampCurMoneyIncome;
	public int thisCampCurFuelIncome;
	
	public bool[] myLevelChestGetStat = new bool[3];
	public List<string> myLevelChestType1 = new List<string>();
	public List<string> myLevelChestData1 = new List<string>();
	public List<string> myLevelChestType2 = new List<string>();
	public List<string> myLevelChestData2 = new List<string>();
	public List<string> myLevelChestType3 = new List<string>();
	public List<string> myLevelChestData3 = new List<string>();
	
	public virtual void IntiFromWeb (string key, Hashtable hash, Hashtable awardHash){
		myKey = key;
		if(hash.ContainsKey("index")) int.TryParse(hash["index"] as string, out thisCampIndex);
		else int.TryParse(key, out thisCampIndex);
		campName = hash.ContainsKey("name") ? hash["name"] as string : "CampName_" + key;
		int.TryParse(hash["tax"] as string, out thisCampMoneyIncome);
		int.TryParse(hash["oil"] as string, out thisCampFuelIncome);
		
		if(awardHash != null){
			ReadChest(awardHash["1"] as Hashtable, myLevelChestType1, myLevelChestData1);
			ReadChest(awardHash["2"] as Hashtable, myLevelChestType2, myLevelChestData2);
			ReadChest(awardHash["3"] as Hashtable, myLevelChestType3, myLevelChestData3);
		}
	}
	
	/// <summary>
	/// A chest is a table of award type to content ("money": "500", "parts": "KEY"); a list value
	/// gives one icon per entry.
	/// </summary>
	public virtual void ReadChest (Hashtable chest, List<string> types, List<string> datas){
		types.Clear();
		datas.Clear();
		if(chest == null) return;
		foreach(DictionaryEntry de in chest){
			foreach(string content in LevelData.ReadList(de.Value)){
				types.Add(de.Key as string);
				datas.Add(content);
			}
		}
	}
	
	public virtual string GetCampName (){
		return campName;
	}
	
	/// <summary>
	/// Counts the stars won against the stars the camp holds; income grows with the stars won.
	/// </summary>
	public virtual void CountProgress (){
		thisCampCurProgress = 0;
		thisCampTotalProgress = 0;
		for(int i = 0; i < myLevels.Count; i++){
			if(myLevels[i].isEliteLevel) continue;
			thisCampCurProgress += myLevels[i].thisLevelProgress;
			thisCampTotalProgress += 3;
		}
		thisCampCanPlay = myLevels.Count > 0 && myLevels[0].theLevelPlayable;
		if(thisCampTotalProgress > 0){
			thisCampCurMoneyIncome = thisCampMoneyIncome * thisCampCurProgress / thisCampTotalProgress;
			thisCampCurFuelIncome = thisCampFuelIncome * thisCampCurProgress / thisCampTotalProgress;
		}
	}
}
