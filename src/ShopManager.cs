using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the medal exchange goods from the config and how many of each were exchanged today.
/// </summary>
[System.Serializable]
public class ShopManager : MonoBehaviour {
	public static ShopManager singleTon;
	public List<AmmItem> ammItems = new List<AmmItem>();
	
	public virtual void Awake(){
		if(!singleTon){
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}else if(singleTon != this)
			Destroy(gameObject);
	}
	
	public virtual void IntiAmmItem(Hashtable hash){
		ammItems.Clear();
		foreach(DictionaryEntry de in hash){
			AmmItem newItem = new AmmItem();
			newItem.Inti(de.Key as string, de.Value as Hashtable);
			ammItems.Add(newItem);
		}
	}
	
	/// <summary>
	/// A new day starts every goods' count again.
	/// </summary>
	public virtual void ResetAmmItemBuyCount(){
		foreach(AmmItem item in ammItems)
			item.todayBrought = 0;
	}
}
