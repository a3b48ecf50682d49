using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A raid camp: open always, or in a window; openTime and closeTime are the seconds left until it
/// opens and until it closes (negative once passed), counted down by RaidManager.
/// </summary>
[System.Serializable]
public class RaidCampainData
{
	public string myKey;
	public string campName;
	public string campInfo;
	public bool alwaysCanPlay;
	public double openTime;
	public double closeTime;
	public List<RaidLevelData> myLevels = new List<RaidLevelData>();
	
	public virtual void IntiFromWeb (string key, Hashtable hash){
		myKey = key;
		campName = hash.ContainsKey("name") ? hash["name"] as string : "RaidName_" + key;
		campInfo = hash.ContainsKey("info") ? hash["info"] as string : "RaidInfo_" + key;
		alwaysCanPlay = !hash.ContainsKey("open");
		if(!alwaysCanPlay){
			double.TryParse(hash["open"] as string, out openTime);
			double.TryParse(hash["close"] as string, out closeTime);
		}
		myLevels.Clear();
		if(hash["levels"] is Hashtable){
			foreach(DictionaryEntry de in (hash["levels"] as Hashtable)){
				RaidLevelData level = new RaidLevelData();
				level.IntiFromWeb(de.Key as string, de.Value as Hashtable, key);
				myLevels.Add(level);
			}
		}
	}
	
	public virtual string GetCampName (){
		return campName;
	}
	
	public virtual string GetInfo (){
		return campInfo;
	}
	
	public virtual void TicTac (double deltaTime){
		openTime -= deltaTime;
		closeTime -= deltaTime;
	}
}
