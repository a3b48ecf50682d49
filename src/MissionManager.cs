/*
 * Keeps mission state in a scene-persistent singleton, indexed by key in missionDic and in arrival
 * order in missionList. Awake keeps the first instance across scene loads and destroys any later
 * duplicate. IntiDataFromWeb rebuilds both collections from two server hashtables: in-progress
 * missions first, then done ones. Each entry is built through
 * MissionData.ImportMissionDataFromWeb. GetMissionAwardProp returns an inspector-configured award
 * tier by rarity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Text.RegularExpressions;

[System.Serializable]
public class MissionManager : MonoBehaviour
{
	[System.NonSerialized]
	public static MissionManager singleTon;
	public TextAsset myData;
	public Dictionary<string, MissionData> missionDic;
	public List<MissionData> missionList;
	public MissionRandomAwardProp[] missionRandomAwardProps;
	int i;
	MissionData tempMission;
	string str;
	string[] strs;
	string[] strs2;
	
	public MissionManager ()
	{
		missionDic = new Dictionary<string, MissionData>();
		missionList = new List<MissionData>();
	}
	
		public virtual void Awake ()
	{
		// Unity's bool conversion also treats a destroyed previous singleton as absent, so a new
		// instance can take over.
		if (!MissionManager.singleTon) {
			MissionManager.singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if (MissionManager.singleTon != this) {
			Destroy(gameObject);
		}
	}
	
		public virtual void IntiData ()
	{
		// The text is split on newlines and parsing starts at index 1, so the first line is
		// skipped, as are empty lines.
		strs = Regex.Split(myData.text, "\n", RegexOptions.IgnoreCase);
		i = 1;
		for (; i < strs.Length; i++) {
			if (!string.IsNullOrEmpty(strs[i])) {
				tempMission = new MissionData();
				tempMission.ImportMissionData(strs[i]);
			}
		}
	}
	
		public virtual void IntiDataFromWeb (Hashtable doingHash, Hashtable doneHash)
	{
		// Both collections are cleared first, so a repeated call replaces the missions instead of
		// appending to them.
		missionDic.Clear();
		missionList.Clear();
		if ((null != doingHash) && (doingHash.Keys.Count > 0)) {
			IEnumerator doingEnumerator = UnityRuntimeServices.GetEnumerator(doingHash);
			while (doingEnumerator.MoveNext()) {
				DictionaryEntry doingEntry = (DictionaryEntry)doingEnumerator.Current;
				// Entries whose key RuntimeServices.ToBool treats as false are skipped.
				if (RuntimeServices.ToBool(doingEntry.Key)) {
					tempMission = new MissionData();
					tempMission.ImportMissionDataFromWeb(doingEntry.Key as string, doingEntry.Value as Hashtable);
					UnityRuntimeServices.Update(doingEnumerator, doingEntry);
					// If a key appears in both hashtables, the dictionary keeps the later "done"
					// mission while the list holds both.
					missionDic[doingEntry.Key as string]= tempMission;
					UnityRuntimeServices.Update(doingEnumerator, doingEntry);
					missionList.Add(tempMission);
				}
			}
		}
		if ((null != doneHash) && (doneHash.Keys.Count > 0)) {
			IEnumerator doneEnumerator = UnityRuntimeServices.GetEnumerator(doneHash);
			while (doneEnumerator.MoveNext()) {
				DictionaryEntry doneEntry = (DictionaryEntry)doneEnumerator.Current;
				if (RuntimeServices.ToBool(doneEntry.Key)) {
					tempMission = new MissionData();
					tempMission.ImportMissionDataFromWeb(doneEntry.Key as string, doneEntry.Value as Hashtable);
					UnityRuntimeServices.Update(doneEnumerator, doneEntry);
					missionDic[doneEntry.Key as string]= tempMission;
					UnityRuntimeServices.Update(doneEnumerator, doneEntry);
					missionList.Add(tempMission);
				}
			}
		}
	}
	
		public virtual void ImportMissionsProg (string data)
	{
	}
	
		public virtual string ExportMissionsProg ()
	{
		return string.Empty;
	}
	
		public virtual void ReportMissionProgress (string missionIndex, int progress)
	{
	}
	
		public virtual void RefleshMissionStat ()
	{
	}
	
		public virtual MissionRandomAwardProp GetMissionAwardProp (int rarity)
	{
		// This indexes the array directly, so rarity must lie between 0 and the array length minus
		// 1.
		return missionRandomAwardProps[rarity];
	}
	
		public virtual void RemoveAMission (MissionData data)
	{
		if (data == null) {
			return ;
		}
		// Only the dictionary entry is removed; missionList still holds the mission.
		if (missionDic.ContainsKey(data.missionIndex)) {
			missionDic.Remove(data.missionIndex);
		}
	}
	
		public virtual void Main ()
	{
	}
}
