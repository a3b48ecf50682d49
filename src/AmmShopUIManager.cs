using UnityEngine;
using System.Collections;

/// <summary>
/// The medal exchange screen: one row per goods, exchanged through the server.
/// </summary>
[System.Serializable]
public class AmmShopUIManager : MonoBehaviour {
	public static AmmShopUIManager singleTon;
	public Transform itemRoot;
	public UITable itemRootTable;
	public AmmItemDisplayer itemPrefab;
	
	public virtual void Awake(){
		singleTon = this;
	}
	
	/// <summary>
	/// One row per goods; then the server's bought info gives how many of each were exchanged
	/// today ("munitions", beside the item shop's "con").
	/// </summary>
	public virtual IEnumerator Start(){
		foreach(AmmItem item in ShopManager.singleTon.ammItems){
			AmmItemDisplayer newDisplayer = Instantiate(itemPrefab) as AmmItemDisplayer;
			newDisplayer.myTF.parent = itemRoot;
			newDisplayer.Inti(item);
			newDisplayer.gameObject.SetActive(true);
		}
		itemRootTable.Reposition();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/bought_info/", new WWWForm(), resultHash, true));
		if(resultHash.isValid){
			Hashtable exchanged = (resultHash.hash["bought_info"] as Hashtable)["munitions"] as Hashtable;
			foreach(AmmItem item in ShopManager.singleTon.ammItems)
				if(exchanged.ContainsKey(item.key)) item.todayBrought = int.Parse(exchanged[item.key] as string);
		}
	}
	
	/// <summary>
	/// The reply takes the medals and gives the goods (badge, props, parts, ...), which the
	/// transformer applies; the server refuses when medals or the day's exchanges run out.
	/// </summary>
	public virtual IEnumerator ExChange(AmmItem item){
		WWWForm form = new WWWForm();
		form.AddField("key", item.key);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("munitions/exchange/", form, resultHash, true));
		if(resultHash.isValid)	item.todayBrought++;
	}
}
