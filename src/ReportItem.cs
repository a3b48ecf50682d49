/*
 * Holds one report parsed from a server array. data[0] is the date string, data[1] is a message id
 * looked up in ReportUIManager.msgDic for the title, text, button and scene keys, and data[2] is a
 * table of parameter lists. ReportUIItem later fills text placeholders from these lists.
 */
using System;
using System.Collections;

[Serializable]
public class ReportItem
{
	public bool isValid;
	public int index;
	public string date;
	public string titleKey;
	public string contentKey;
	public string buttonKey;
	public string gotoScene;
	public UnityScript.Lang.Array playerNameList;
	public UnityScript.Lang.Array equipIdList;
	public UnityScript.Lang.Array unionNameList;
	public UnityScript.Lang.Array timeList;
	public UnityScript.Lang.Array numberList;
	public UnityScript.Lang.Array moneyList;
	public UnityScript.Lang.Array gemList;
	public UnityScript.Lang.Array badgeList;
	public UnityScript.Lang.Array expList;
	public UnityScript.Lang.Array spList;
	public UnityScript.Lang.Array bpList;
	public UnityScript.Lang.Array shardIdList;
	public UnityScript.Lang.Array itemIdList;
	public UnityScript.Lang.Array uidList;
	
	public virtual  void  Inti ( UnityScript.Lang.Array  data  ){
		// An id missing from msgDic only sets isValid to false; every other field keeps its
		// earlier value.
		if(ReportUIManager.msgDic.ContainsKey(data[1] as string)){
			isValid = true;
			Hashtable msgHash = ReportUIManager.msgDic[data[1] as string] as Hashtable;
			titleKey = msgHash["title"] as string;
			contentKey = msgHash["text"] as string;
			buttonKey = msgHash["button"] as string;
			gotoScene = msgHash["scene"] as string;
			date = data[0] as string;
			Hashtable setHash = data[2] as Hashtable;
			// Each list is set only when its key is present, so an absent kind keeps its prior
			// value, which is null on a fresh item, and ReportUIItem skips null lists. Some keys
			// differ from the field names: "gname" fills unionNameList, "parts" equipIdList,
			// "chips" shardIdList and "props" itemIdList.
			if(setHash.ContainsKey("uname"))
				playerNameList = setHash["uname"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("gname"))
				unionNameList = setHash["gname"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("time"))
				timeList = setHash["time"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("num"))
				numberList = setHash["num"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("money"))
				moneyList = setHash["money"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("gem"))
				gemList = setHash["gem"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("badge"))
				badgeList = setHash["badge"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("exp"))
				expList = setHash["exp"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("sp"))
				spList = setHash["sp"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("bp"))
				bpList = setHash["bp"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("parts"))
				equipIdList = setHash["parts"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("chips"))
				shardIdList = setHash["chips"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("props"))
				itemIdList = setHash["props"] as UnityScript.Lang.Array;
			if(setHash.ContainsKey("uid"))
				uidList = setHash["uid"] as UnityScript.Lang.Array;
		}
		else
			isValid = false;
	}
}
