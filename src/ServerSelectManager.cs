/*
 * Fetches the server list from the master server, builds a two-column selection list with recently
 * used servers first, and publishes the chosen server's addresses through GlobalOption. Start runs
 * GetServerList, which fills serverListForTest, calls IntiServerList and then loads an extra
 * language file, before GlobalOption's udid setup. IntiServerList rebuilds serverDic and the
 * buttons and preselects a server, and buttons call SelectSeverData. At game start
 * SeverSelectedAndGameStart saves the recent list to PlayerPrefs and opens the lobby connection
 * from the chat address.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ServerSelectManager : MonoBehaviour {

[System.NonSerialized] public static ServerSelectManager singleTon;
public ServerData curServerData;

/// <summary>
/// Maps server key to its data; keys come from the JSON object's keys.
/// </summary>
public Dictionary<string,ServerData> serverDic=new Dictionary<string,ServerData>();
/// <summary>
/// Keys in descending order, which sets the list order and the default selection.
/// </summary>
public List<string> serverKeyList=new List<string>();
/// <summary>
/// Saved recent keys that the current server list still contains, most recent first.
/// </summary>
public List<string> recentKeyList=new List<string>();

public List<ServerData> serverListForTest=new List<ServerData>();

public GameObject serverSelectGroup;
public ServerSelectButton serverSelectButtonPrefab;
public Transform serverSelectRoot;
public UILabel serverSelectLabel0;
public UILabel serverSelectLabel1;
/// <summary>
/// Running downward y offset for the next row; reset on each rebuild to its Inspector value, saved
/// in Awake.
/// </summary>
public float serverSelectRootOffset;

private int i;
private float baseRootOffset;
private List<GameObject> serverButtons=new List<GameObject>();
private string tempStr;
private string[] tempStrs;

public void Awake() {
	singleTon=this;
	baseRootOffset=serverSelectRootOffset;
}

/// <summary>
/// The udid setup waits until the server list request and the language download both finish.
/// </summary>
public IEnumerator Start() {
	yield return StartCoroutine(GetServerList());
	yield return StartCoroutine(GlobalOption.singleTon.IntiUdid());
}

public void Update () {
}

public IEnumerator GetServerList () {
	
	serverListForTest.Clear();
	
	// Posts version and platform as multipart form data; the reply is a JSON object of server key
	// to server info, plus a "v" entry that is skipped.
	WWWForm form0=new WWWForm();
	form0.AddField("v",GlobalOption.playerVersion);
	form0.AddField("platform","UC");
	Hashtable headers=form0.headers;
	byte[] rawData=form0.data;
	headers["enctype"]="multipart/form-data";
		
	// The waiting popup opened here is closed by the calls at the end of the method.
	PopupManager.SetCallBack(null,String.Empty);
	PopupManager.CallAsshole(LocLang.GetLocString("StartGame_GetServers"));
	var w=new WWW(GlobalOption.masterServerAd+"sys/servers/",rawData,headers);
	yield return w;
	if (String.IsNullOrEmpty(w.error)) {
		Hashtable hash=JSON.ParseJSON(w.text);
		Debug.Log(w.text);
		foreach (DictionaryEntry de in hash)
			if ((de.Key as string)!="v") {
			var newServerData=new ServerData();
			newServerData.Inti(de.Key as string,de.Value as Hashtable);
			serverListForTest.Add(newServerData);
			}
			else Debug.Log(w.text);

		IntiServerList();
	}
	else {
		Debug.Log(w.error);
		// The Retry button calls RetryServerList on this object, which reruns the whole method.
		PopupManager.SetCallBack(gameObject,"RetryServerList");
		PopupManager.CallPopupOneButton(String.Empty,LocLang.GetLocString("StartGame_MasterServerError"),LocLang.GetLocString("_Retry"));
	}

	Debug.Log("临时的加载网络语言包逻辑");
	// This download runs whether or not the server list request succeeded.
	var w1=new WWW(GlobalOption.loclangExt);
	yield return w1;		
	if (String.IsNullOrEmpty(w1.error)) LocLang.singleTon.ImportDic(w1.text,true);
	else {
		Debug.LogError("加载临时语言包失败");
		PopupManager.SetCallBack(gameObject,"RetryServerList");
		PopupManager.CallPopupOneButton(String.Empty,LocLang.GetLocString("StartGame_MasterServerError"),LocLang.GetLocString("_Retry"));
	}
		
	PopupManager.CancelAsshole();
	PopupManager.CancelAsshole();
}

/// <summary>
/// The string argument comes from the popup callback and is not used.
/// </summary>
public void RetryServerList(string str) {
	
	StartCoroutine(GetServerList());
}

public void IntiServerList () {
	// A reply with no server entries goes to PlayerData.singleTon.VersionSuck and leaves the
	// current list as it is.
	if (serverListForTest.Count==0) PlayerData.singleTon.VersionSuck();
	else {
		serverKeyList.Clear();
		serverDic.Clear();
		recentKeyList.Clear();
		// Clears lists, buttons and offset from any earlier build, since a retry calls this again.
		foreach (GameObject go in serverButtons) if (go!=null) Destroy(go);
		serverButtons.Clear();
		serverSelectRootOffset=baseRootOffset;
		foreach (ServerData data in serverListForTest)
			if (!String.IsNullOrEmpty(data.key)) {
				serverKeyList.Add(data.key);
				serverDic[data.key]=data;
			}
		
		// Sort then Reverse gives descending string order, e.g. keys "1","2","10" sort to
		// "1","10","2" and end as "2","10","1".
		serverKeyList.Sort();
		serverKeyList.Reverse();
		
		//取最近使用的服务器
		tempStr=PlayerPrefs.GetString("recentServer",String.Empty);
		// Recent keys are saved joined by {next}; keys no longer served are dropped.
		tempStrs=System.Text.RegularExpressions.Regex.Split(tempStr,"{next}",System.Text.RegularExpressions.RegexOptions.IgnoreCase);

		for (i=0;i<tempStrs.Length;i++) {
			if (!String.IsNullOrEmpty(tempStrs[i]))
				if (serverKeyList.Contains(tempStrs[i])) 
					recentKeyList.Add(tempStrs[i]);
		}
		
		// Preselects the most recent server still available, else the first key in sorted order.
		if (recentKeyList.Count>0) SelectSeverData(serverDic[recentKeyList[0]]);
		else SelectSeverData(serverDic[serverKeyList[0]]);
		
		ServerSelectButton recentButton;
		Vector3 pos;
		// The label takes a 50-unit row, then buttons fill columns at x=-110 and x=110; the offset
		// grows 50 after each right-hand button and once more for an odd count, so three recent
		// servers add 150 in all.
		if (recentKeyList.Count>0) {
			serverSelectLabel0.text="----"+LocLang.GetLocString("StartGame_ServerRecent")+"----";
			serverSelectLabel0.gameObject.SetActive(true);
			serverSelectLabel0.transform.localPosition=serverSelectRoot.localPosition;
			serverSelectRootOffset+=50;
			for (i=0;i<recentKeyList.Count;i++) {
				recentButton=Instantiate(serverSelectButtonPrefab) as ServerSelectButton;
				recentButton.Inti(serverDic[recentKeyList[i]]);
				serverButtons.Add(recentButton.gameObject);
				// Buttons sit under serverSelectRoot with positions reset to zero, so the offsets
				// are relative to the root.
				recentButton.transform.parent=serverSelectRoot;
				recentButton.transform.localPosition=Vector3.zero;
				recentButton.transform.localScale=Vector3.one;
				recentButton.gameObject.SetActive(true);
				pos=recentButton.transform.localPosition;
				pos.y=pos.y-serverSelectRootOffset;
				recentButton.transform.localPosition=pos;
				if (i%2==0) {
					pos=recentButton.transform.localPosition;
					pos.x=-110;
					recentButton.transform.localPosition=pos;
				}
				else {
					pos=recentButton.transform.localPosition;
					pos.x=110;
					recentButton.transform.localPosition=pos;
					serverSelectRootOffset+=50;
				}
			}
			if (recentKeyList.Count%2==1) serverSelectRootOffset+=50;
		}
		
		if (serverKeyList.Count>0) {
			serverSelectLabel1.text="----"+LocLang.GetLocString("StartGame_ServerList")+"----";
			serverSelectLabel1.gameObject.SetActive(true);
			// The full-list label goes below the recent section, using the running offset.
			serverSelectLabel1.transform.localPosition=serverSelectRoot.localPosition;
			pos=serverSelectLabel1.transform.localPosition;
			pos.y-=serverSelectRootOffset;
			serverSelectLabel1.transform.localPosition=pos;
			serverSelectRootOffset+=50;
			for (i=0;i<serverKeyList.Count;i++) {
				recentButton=Instantiate(serverSelectButtonPrefab) as ServerSelectButton;
				recentButton.Inti(serverDic[serverKeyList[i]]);
				serverButtons.Add(recentButton.gameObject);
				recentButton.transform.parent=serverSelectRoot;
				recentButton.transform.localPosition=Vector3.zero;
				recentButton.transform.localScale=Vector3.one;
				recentButton.gameObject.SetActive(true);
				pos=recentButton.transform.localPosition;
				pos.y=pos.y-serverSelectRootOffset;
				recentButton.transform.localPosition=pos;
				if (i%2==0) {
					pos=recentButton.transform.localPosition;
					pos.x=-110;
					recentButton.transform.localPosition=pos;
				}
				else {
					pos=recentButton.transform.localPosition;
					pos.x=110;
					recentButton.transform.localPosition=pos;
					serverSelectRootOffset+=50;
				}
			}
			
		}
	}
}

public void DisplayServerSelect () {
	serverSelectGroup.SetActive(true);
}

/// <summary>
/// Selecting closes the list and points both service addresses at the server's http address.
/// </summary>
public void SelectSeverData (ServerData data) {
	serverSelectGroup.SetActive(false);
	curServerData=data;
	GlobalOption.selectServer=data;
	GlobalOption.serviceAd=curServerData.ipAddress;
	GlobalOption.serviceSecAd=curServerData.ipAddress;
}

/// <summary>
/// Moves the current key to the front and saves up to six keys, e.g. recent [a,b] with b selected
/// saves "b{next}a"; a server must already be selected.
/// </summary>
public void SeverSelectedAndGameStart() {
	
	if (recentKeyList.Contains(curServerData.key)) recentKeyList.Remove(curServerData.key);
	recentKeyList.Insert(0,curServerData.key);
	tempStr=recentKeyList[0];
	for (i=1;i<Mathf.Min(6,recentKeyList.Count);i++) tempStr+="{next}"+recentKeyList[i];
	PlayerPrefs.SetString("recentServer",tempStr);
	
	// chatAddress is read as host:port; int.Parse throws if the port is not numeric.
	tempStrs=System.Text.RegularExpressions.Regex.Split(curServerData.chatAddress,":",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	
	SFSLobbyBinding.Init(tempStrs[0],int.Parse(tempStrs[1]));
}

/// <summary>
/// Returns false and shows a no-server popup unless a server with a non-empty key is selected.
/// </summary>
public bool CheckSeverSelectedOK(){
	if (curServerData!=null && !String.IsNullOrEmpty(curServerData.key)) return true;
	else {
		PopupManager.SetCallBack(null,String.Empty);
		PopupManager.CallPopupOneButton(String.Empty,LocLang.GetLocString("StartGame_NoServer"),"OK");
		return false;
	}
}

}
