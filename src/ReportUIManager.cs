using UnityEngine;
using System.Collections;

/// <summary>
/// The report (mail) window: lists the player's reports and takes him to the scene a report
/// names.
/// </summary>
[System.Serializable]
public class ReportUIManager : MonoBehaviour {
	public static ReportUIManager singleTon;
	// The report texts from the config: per message key its title, text, button and scene keys.
	[System.NonSerialized]
	public static Hashtable msgDic = new Hashtable();
	
	public GameObject myRoot;
	public Transform reportRoot;
	public UITable reportRootTable;
	public ReportUIItem reportPrefab;
	
	public virtual void Awake(){
		singleTon = this;
	}
	
	/// <summary>
	/// "list" holds each report as [date, message key, parameters]; reports whose key the
	/// config does not know are left out.
	/// </summary>
	public virtual IEnumerator Open(){
		myRoot.SetActive(true);
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/msg/", form, resultHash, true));
		if(resultHash.isValid){
			WarningManager.RemoveWarning("new_msg");
			foreach(Transform child in reportRoot)
				Destroy(child.gameObject);
			yield return null;
			UnityScript.Lang.Array reports = resultHash.hash["list"] as UnityScript.Lang.Array;
			for(int i = 0; i < reports.length; i++){
				ReportItem item = new ReportItem();
				item.Inti(reports[i] as UnityScript.Lang.Array);
				if(!item.isValid)	continue;
				item.index = i;
				ReportUIItem newItem = Instantiate(reportPrefab) as ReportUIItem;
				newItem.transform.parent = reportRoot;
				newItem.Inti(item);
				newItem.gameObject.SetActive(true);
			}
			reportRootTable.Reposition();
		}
	}
	
	public virtual IEnumerator GotoScene(ReportItem item){
		myRoot.SetActive(false);
		yield return StartCoroutine(ApplicationLoader.singleTon.LoadLevel(item.gotoScene));
	}
}
