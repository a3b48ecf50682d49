using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The gift inbox: lists the gifts from the server and receives one.
/// </summary>
[System.Serializable]
public class GiftUIManager : MonoBehaviour {
	public static GiftUIManager singleTon;
	// From the config: whether invite codes can be entered.
	[System.NonSerialized]
	public static string enableCode;
	public Transform giftRoot;
	public UITable giftRootTable;
	public GiftDisplayer giftPrefab;
	
	public virtual void Awake(){
		singleTon = this;
	}
	
	/// <summary>
	/// "gifts" holds one gift table per gift id.
	/// </summary>
	public virtual IEnumerator Start(){
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/gift/list/", form, resultHash, true));
		if(resultHash.isValid)	GiftManager.singleTon.IntiGifts(resultHash.hash["gifts"] as Hashtable);
		StartCoroutine(Reflesh());
	}
	
	public virtual IEnumerator Reflesh(){
		foreach(Transform child in giftRoot)
			Destroy(child.gameObject);
		yield return null;
		foreach(KeyValuePair<int, Gift> gift in GiftManager.singleTon.giftDic){
			GiftDisplayer newDisplayer = Instantiate(giftPrefab) as GiftDisplayer;
			newDisplayer.myTF.parent = giftRoot;
			newDisplayer.Inti(gift.Value);
			newDisplayer.gameObject.SetActive(true);
		}
		giftRootTable.Reposition();
		GiftManager.haveGift = GiftManager.singleTon.giftDic.Count > 0;
	}
	
	public virtual IEnumerator FinsihAMission(Gift gift){
		yield return StartCoroutine(GiftManager.singleTon.GetGift(gift.giftid));
		StartCoroutine(Reflesh());
	}
}
