using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Holds the camps, levels, raid camps, boss event levels, PvP events and enemy units that the
/// server's config describes, and the player's progress on them. PlayerData fills it after the
/// config pull and the login.
/// </summary>
[System.Serializable]
public class LevelManager : MonoBehaviour
{
	[System.NonSerialized]
	public static LevelManager singleTon;
	
	[System.NonSerialized]
	public static double swipeTimeLeft;		//seconds until the sweep can be used again
	[System.NonSerialized]
	public static int mopup_gem;
	[System.NonSerialized]
	public static int tg_sp_cost;
	[System.NonSerialized]
	public static int tg_pve_gem;
	[System.NonSerialized]
	public static int tg_mopup_cd;
	[System.NonSerialized]
	public static int eventCost;
	
	public List<CampainData> myCampains = new List<CampainData>();
	public Dictionary<string, CampainData> myCampDic = new Dictionary<string, CampainData>();
	public Dictionary<string, LevelData> myLevelDic = new Dictionary<string, LevelData>();
	public List<RaidCampainData> myRaidCampains = new List<RaidCampainData>();
	public Dictionary<string, LevelData> myEventLevelDic = new Dictionary<string, LevelData>();
	public List<PvpeventCampainData> myPvpEvents = new List<PvpeventCampainData>();
	public Dictionary<string, Hashtable> unitPrefabData = new Dictionary<string, Hashtable>();
	
	public int eliteLevelBattleRemains;
	public int eliteLevelPurchaseCost;
	
	// The last progress from the login, applied again when a later config pull rebuilds the levels.
	private Hashtable progressHash;
	private Hashtable awardInfoHash;
	
	public virtual void Awake (){
		if(!singleTon){
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}else if(singleTon != this){
			Destroy(gameObject);
		}
	}
	
	public virtual void Update (){
		if(swipeTimeLeft > 0) swipeTimeLeft = Math.Max(0, swipeTimeLeft - Time.deltaTime);
		for(int i = 0; i < myRaidCampains.Count; i++)
			if(!myRaidCampains[i].alwaysCanPlay) myRaidCampains[i].TicTac(Time.deltaTime);
	}
	
	#region config
	/// <summary>
	/// stage: camp key to camp; tollgate_award: camp key to its chests "1", "2", "3".
	/// </summary>
	public virtual void IntiCampainDataFromWeb (Hashtable stageHash, Hashtable awardHash){
		myCampains.Clear();
		myCampDic.Clear();
		foreach(DictionaryEntry de in stageHash){
			CampainData camp = new CampainData();
			camp.IntiFromWeb(de.Key as string, de.Value as Hashtable, awardHash == null ? null : awardHash[de.Key] as Hashtable);
			myCampains.Add(camp);
			myCampDic[camp.myKey] = camp;
		}
		myCampains.Sort((a, b) => a.thisCampIndex.CompareTo(b.thisCampIndex));
	}
	
	/// <summary>
	/// tollgate: level key to level; each level joins the camp its "stage" names.
	/// </summary>
	public virtual void IntiLevelDataFromWeb (Hashtable levelHash){
		myLevelDic.Clear();
		for(int i = 0; i < myCampains.Count; i++) myCampains[i].myLevels.Clear();
		foreach(DictionaryEntry de in levelHash){
			LevelData level = new LevelData();
			level.IntiFromWeb(de.Key as string, de.Value as Hashtable);
			myLevelDic[level.levelIndex] = level;
			if(myCampDic.ContainsKey(level.myCampkey)) myCampDic[level.myCampkey].myLevels.Add(level);
		}
		for(int i = 0; i < myCampains.Count; i++)
			myCampains[i].myLevels.Sort((a, b) => a.theLevelIndex.CompareTo(b.theLevelIndex));
		if(progressHash != null) ImportLevelProgressWithWebData(progressHash, awardInfoHash);
		else RecountProgress();
	}
	
	public virtual void IntiRaidCampainDataFromWeb (Hashtable instanceHash){
		myRaidCampains.Clear();
		if(instanceHash == null) return;
		foreach(DictionaryEntry de in instanceHash){
			RaidCampainData camp = new RaidCampainData();
			camp.IntiFromWeb(de.Key as string, de.Value as Hashtable);
			myRaidCampains.Add(camp);
		}
	}
	
	/// <summary>
	/// boss: boss level key to level; the fight costs eventCost energy unless the level says "sp".
	/// </summary>
	public virtual void IntiEventData (Hashtable bossHash){
		myEventLevelDic.Clear();
		if(bossHash == null) return;
		foreach(DictionaryEntry de in bossHash){
			LevelData level = new LevelData();
			level.IntiFromWeb(de.Key as string, de.Value as Hashtable);
			if(!(de.Value as Hashtable).ContainsKey("sp")) level.levelEnergyCost = eventCost;
			level.theLevelPlayable = true;
			myEventLevelDic[level.levelIndex] = level;
		}
	}
	
	public virtual void IntiPvpEventData (Hashtable eventHash){
		ImportPvpEvents(eventHash, false);
	}
	
	public virtual void IntiPvRobotEventData (Hashtable eventHash){
		ImportPvpEvents(eventHash, true);
	}
	
	public virtual void ImportPvpEvents (Hashtable eventHash, bool robot){
		myPvpEvents.RemoveAll(e => e.isRobot == robot);
		if(eventHash == null) return;
		foreach(DictionaryEntry de in eventHash){
			PvpeventCampainData pvpEvent = new PvpeventCampainData();
			pvpEvent.IntiFromWeb(de.Key as string, de.Value as Hashtable, robot);
			myPvpEvents.Add(pvpEvent);
		}
	}
	
	/// <summary>
	/// Every chassis of the part table is a unit by itself: its unit table holds the chassis in
	/// slot "c", as enemy armies name their units by chassis key.
	/// </summary>
	public virtual void IntiUnitDataFromWeb (Hashtable partHash){
		unitPrefabData.Clear();
		foreach(DictionaryEntry de in partHash){
			Hashtable part = de.Value as Hashtable;
			if(part != null && part["base"] as string == "Chassic"){
				Hashtable unit = new Hashtable();
				unit["c"] = de.Key as string;
				unitPrefabData[de.Key as string] = unit;
			}
		}
	}
	#endregion
	
	#region progress
	/// <summary>
	/// elite: [battles remaining today, gem price of more battles].
	/// </summary>
	public virtual void IntiEliteLevelData (UnityScript.Lang.Array elite){
		if(elite == null) return;
		if(elite.length > 0) int.TryParse(elite[0] as string, out eliteLevelBattleRemains);
		if(elite.length > 1) int.TryParse(elite[1] as string, out eliteLevelPurchaseCost);
	}
	
	/// <summary>
	/// The local form: the stars of each level in campaign order, split by "{n}".
	/// </summary>
	public virtual void ImportLevelProgress (string str){
		string[] strs = Regex.Split(str == null ? string.Empty : str, "{n}", RegexOptions.IgnoreCase);
		int index = 0;
		for(int i = 0; i < myCampains.Count; i++){
			for(int j = 0; j < myCampains[i].myLevels.Count; j++){
				myCampains[i].myLevels[j].thisLevelProgress = 0;
				if(index < strs.Length) int.TryParse(strs[index], out myCampains[i].myLevels[j].thisLevelProgress);
				index++;
			}
		}
		RecountProgress();
	}
	
	/// <summary>
	/// tollgate: level key to {"star", "remain", "phase"}; tollgate_award_info: camp key to the
	/// claimed flags of its chests, "1,0,0".
	/// </summary>
	public virtual void ImportLevelProgressWithWebData (Hashtable levelHash, Hashtable awardHash){
		progressHash = levelHash;
		awardInfoHash = awardHash;
		foreach(KeyValuePair<string, LevelData> kvp in myLevelDic){
			LevelData level = kvp.Value;
			Hashtable prog = levelHash == null ? null : levelHash[kvp.Key] as Hashtable;
			level.thisLevelProgress = 0;
			level.thisLevelCurPhase = 0;
			level.theLevelBattleCountsRemain = level.dailyBattleCounts;
			if(prog != null){
				int.TryParse(prog["star"] as string, out level.thisLevelProgress);
				if(prog.ContainsKey("phase")) float.TryParse(prog["phase"] as string, out level.thisLevelCurPhase);
				if(prog.ContainsKey("remain")) int.TryParse(prog["remain"] as string, out level.theLevelBattleCountsRemain);
			}
		}
		for(int i = 0; i < myCampains.Count; i++){
			for(int j = 0; j < 3; j++) myCampains[i].myLevelChestGetStat[j] = false;
			if(awardHash != null && awardHash.ContainsKey(myCampains[i].myKey)){
				List<string> flags = LevelData.ReadList(awardHash[myCampains[i].myKey]);
				for(int j = 0; j < Mathf.Min(3, flags.Count); j++) myCampains[i].myLevelChestGetStat[j] = flags[j] == "1" || flags[j] == "true";
			}
		}
		RecountProgress();
	}
	
	/// <summary>
	/// A normal level opens once the normal level before it (over all camps) has a star; a camp's
	/// elite levels open once its last normal level has one, each after the elite level before it.
	/// </summary>
	public virtual void RecountProgress (){
		LevelData lastLevel = null;
		LevelData lastElite = null;
		for(int i = 0; i < myCampains.Count; i++){
			LevelData lastOfCamp = null;
			for(int j = 0; j < myCampains[i].myLevels.Count; j++){
				LevelData level = myCampains[i].myLevels[j];
				if(level.isEliteLevel) continue;
				level.theLevelPlayable = lastLevel == null || lastLevel.thisLevelProgress > 0;
				lastLevel = level;
				lastOfCamp = level;
			}
			for(int j = 0; j < myCampains[i].myLevels.Count; j++){
				LevelData level = myCampains[i].myLevels[j];
				if(!level.isEliteLevel) continue;
				level.theLevelPlayable = lastOfCamp != null && lastOfCamp.thisLevelProgress > 0;
				level.theEliteLevelPlayable = level.theLevelPlayable && (lastElite == null || lastElite.thisLevelProgress > 0);
				lastElite = level;
			}
			myCampains[i].CountProgress();
		}
	}
	
	public virtual void ReSetDailyReBattleTim (){
		foreach(KeyValuePair<string, LevelData> kvp in myLevelDic)
			kvp.Value.theLevelBattleCountsRemain = kvp.Value.dailyBattleCounts;
	}
	#endregion
	
	/// <summary>
	/// The levels, normal and elite, that drop the part, shard or item of this key.
	/// </summary>
	public virtual List<LevelData> CheckDropContain (string key){
		List<LevelData> list = new List<LevelData>();
		for(int i = 0; i < myCampains.Count; i++)
			for(int j = 0; j < myCampains[i].myLevels.Count; j++)
				if(myCampains[i].myLevels[j].CheckDrop(key)) list.Add(myCampains[i].myLevels[j]);
		return list;
	}
}
