using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// The random daily task: one task of a drawn rarity at a time. The player may redraw it free a
/// few times a day or for gems, buy more tasks for the day, receive its award when done, or go to
/// the scene where it is done.
/// </summary>
[System.Serializable]
public class dailyTaskManager : MonoBehaviour {
	public static dailyTaskManager singleTon;
	public MissionData curMission;
	public int rarity;
	public int freeRefresh;
	public int taskRemain;
	public UILabel nameLabel;
	public UILabel progLabel;
	public UILabel rarityLabel;
	public UITexture rarityTexture;
	public UILabel freeLabel;
	public UILabel remainLabel;
	public Transform[] iconAnchors;
	public GenricIcon[] icons;
	
	public virtual void Awake(){
		singleTon = this;
	}
	
	public virtual void Open(){
		StartCoroutine(SendAndShow("mission/random/info/", null));
	}
	
	/// <summary>
	/// Only while free redraws are left.
	/// </summary>
	public virtual void OnClickFree(){
		if(freeRefresh > 0)	StartCoroutine(SendAndShow("mission/random/refresh/", "1"));
	}
	
	/// <summary>
	/// The server takes the gems ("gem" in the reply).
	/// </summary>
	public virtual void OnClickCostGemRefersh(){
		StartCoroutine(SendAndShow("mission/random/refresh/", "0"));
	}
	
	public virtual void OnClickGetMore(){
		StartCoroutine(SendAndShow("mission/random/more/", null));
	}
	
	/// <summary>
	/// The award of a task done, while tasks are left today, comes with the reply; the next task is
	/// shown in the same reply.
	/// </summary>
	public virtual IEnumerator OnClickReceive(){
		if(curMission.missionCurNum < curMission.missionTarget || taskRemain <= 0)	yield break;
		yield return StartCoroutine(SendAndShow("mission/random/award/", curMission.missionIndex));
	}
	
	/// <summary>
	/// A task links to a scene as missions do: "Scene" or "Scene-key".
	/// </summary>
	public virtual IEnumerator OnClickGotoScence(){
		string[] strs = Regex.Split(curMission.missionSpValue, "-", RegexOptions.IgnoreCase);
		if(strs.Length > 1)	NGUITapAndGoToAnotherScene.sceneKeyCode = strs[1];
		yield return StartCoroutine(ApplicationLoader.singleTon.LoadLevel(strs[0]));
	}
	
	/// <summary>
	/// Every reply holds the state: "task" (mission table) with its key "task_id", "rarity",
	/// "free" (free redraws left) and "remain" (tasks left today).
	/// </summary>
	public virtual IEnumerator SendAndShow(string address, string value){
		WWWForm form = new WWWForm();
		if(value != null)	form.AddField("value", value);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData(address, form, resultHash, true));
		if(!resultHash.isValid)	yield break;
		curMission = new MissionData();
		curMission.ImportMissionDataFromWeb(resultHash.hash["task_id"] as string, resultHash.hash["task"] as Hashtable);
		int.TryParse(resultHash.hash["rarity"] as string, out rarity);
		int.TryParse(resultHash.hash["free"] as string, out freeRefresh);
		int.TryParse(resultHash.hash["remain"] as string, out taskRemain);
		MissionRandomAwardProp prop = MissionManager.singleTon.GetMissionAwardProp(rarity);
		nameLabel.text = LocLang.GetLocString(curMission.GetInfo());
		progLabel.text = curMission.GetProg();
		rarityLabel.text = prop.myName;
		rarityLabel.color = prop.myColor;
		rarityTexture.mainTexture = prop.myIcon;
		freeLabel.text = string.Empty + freeRefresh;
		remainLabel.text = string.Empty + taskRemain;
		for(int i = 0; i < Mathf.Min(iconAnchors.Length, curMission.missionBonusType.Count); i++){
			if(icons[i])	Destroy(icons[i].gameObject);
			icons[i] = GenricIcon.IntiAnIcon(iconAnchors[i]);
			icons[i].IntiFromWebFormat(curMission.missionBonusType[i], curMission.missionBonusContent[i], true);
		}
	}
}
