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
	
	public virtual void Start(){
		foreach(AmmItem item in ShopManager.singleTon.ammItems){
			AmmItemDisplayer newDisplayer = Instantiate(itemPrefab) as AmmItemDisplayer;
			newDisplayer.myTF.parent = itemRoot;
			newDisplayer.Inti(item);
			newDisplayer.gameObject.SetActive(true);
		}
		itemRootTable.Reposition();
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
