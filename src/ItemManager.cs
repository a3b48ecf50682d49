/*
 * Holds the player's consumable items and runs their use and purchase flows. ConsumeItem keeps one
 * item's count, server-tuned pricing and lazily loaded icons, and ItemManager indexes the
 * serialized item list by key so server hashtables can update counts, prices and daily buy limits.
 * Purchases go through a chain of popups that call back by method name on this object, and the
 * item being bought is carried between steps in playerBuyItemTypeTemp.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

[System.Serializable]
public class ConsumeItem : object 
{
	public string key;
	public int count;
	/// <summary>
	/// Amount gained by the last SetCount call, or 0 when the count did not rise.
	/// </summary>
	public int curGet;
	
	public string useScene;
	public float effect;
	
	public Texture icon;
	public Material iconMat;
	
	public Material iconMatClip;
	
	public bool canUse;
	public bool canUseMulti;
	public bool canPurchase;
	public bool canShowInfo;
	
	public string costType;
	public int costAmount;
	public int costAdd;
	public int costMax;
	public int useCost;
	
	public int todayBrought;
	public int todayCanbuy;
	
	/// <summary>
	/// Union-side purchase fields; in this file they are only set from the "dkp" and "echg_num"
	/// keys in Adjust.
	/// </summary>
	public int unionDkpCost; //spend to buy
	public int unionChangeLimit;
	public int todayUnionChange;
	
	public string emojiIcon;
	
	[System.NonSerialized]
	public static  int i;
	
	/// <summary>
	/// Sums the escalating per-unit price for buyCount units, e.g. costAmount 10, costAdd 5,
	/// costMax 30, todayBrought 1, buyCount 3 gives 15+20+25 = 60.
	/// </summary>
	public virtual  int CountTotalPrice( int buyCount )
	{
	    int price = 0;
	    i = 0;
	    while( i < buyCount )
	    {
	        price += GetLastPrice(i);
	        i++;
	    }
	    return price;
	}
	
	/// <summary>
	/// Price of one more unit after today's purchases plus buyCount units in this order, each step
	/// raising it by costAdd up to costMax.
	/// </summary>
	public virtual  int GetLastPrice( int buyCount )
	{
		return Mathf.Min(costMax,costAmount+todayBrought*costAdd+buyCount*costAdd);
	}
	
	/// <summary>
	/// Applies server tuning; only keys present change a field, and numbers arrive as strings
	/// parsed as float then truncated.
	/// </summary>
	public virtual  void Adjust( Hashtable hash )
	{
		if(hash.ContainsKey("value"))
			float.TryParse((hash["value"] as string), out effect);
		if(hash.ContainsKey("coin"))
			costType = hash["coin"] as string;
		if(hash.ContainsKey("price"))
			costAmount = (int)(float.Parse(hash["price"] as string));
		if(hash.ContainsKey("upprice"))
			useCost = (int)(float.Parse(hash["upprice"] as string));
		if(hash.ContainsKey("incr"))
		{ 
			costAdd = (int)(float.Parse((hash["incr"] as UnityScript.Lang.Array)[0] as string));
			costMax = (int)(float.Parse((hash["incr"] as UnityScript.Lang.Array)[1] as string));
		}
		if(hash.ContainsKey("dkp"))
			unionDkpCost = (int)(float.Parse(hash["dkp"] as string));
		if(hash.ContainsKey("echg_num"))
			unionChangeLimit = (int)(float.Parse(hash["echg_num"] as string));
	}
	
	public virtual  void ResetCount()  
	{
		count = 0;
		curGet = 0;
	}
	
	/// <summary>
	/// Records how much the count rose, e.g. 3 to 5 gives curGet 2; a drop or no change gives 0.
	/// </summary>
	public virtual  void SetCount( int _count ) 
	{
		if(_count > count)
			curGet = _count - count;
		else
			curGet = 0;
		
		count = _count;
	}
	
	/// <summary>
	/// Builds both the plain and soft-clip materials on first call, each sharing the colour icon,
	/// and returns the one asked for.
	/// </summary>
	public virtual  Material GetIconMat( bool needClip ) 
	{
		if(!icon)
			GetIcon();
		if(!iconMat)
		{
			iconMat = new Material(Shader.Find("Unlit/Transparent Colored"));
			iconMat.mainTexture = icon;
		}
		if(!iconMatClip)
		{
			iconMatClip = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
			iconMatClip.mainTexture = icon;
		}
		if(needClip)
			return iconMatClip;
		return iconMat;
	}
	
	public virtual  Texture GetIcon() 
	{
		// Cached after the first load; falls back to the "nopic" texture when no colour icon
		// exists for the key.
		if(!icon)
		{
			icon = Resources.Load("Items/Color/" + key) as Texture2D;
			if(!icon)
				icon = Resources.Load("nopic") as Texture2D;
		}
		return icon;
	}
	
	/// <summary>
	/// Loaded on every call, with no caching.
	/// </summary>
	public virtual  Texture GetNoColorIcon() 
	{
		Texture noColorIcon = null;
		noColorIcon = Resources.Load("Items/NoColor/" + key) as Texture2D;
		if(!noColorIcon)
			noColorIcon = Resources.Load("nopic") as Texture2D;
		return noColorIcon;
	}
	
	/// <summary>
	/// Shows the greyed icon when the player owns none.
	/// </summary>
	public virtual  Texture GetAutoColorIcon() 
	{
		if(count <= 0)
			return GetNoColorIcon();
		return GetIcon();
	}
	
	public virtual  string GetName() 
	{
		return LocLang.GetLocString("ItemName_" + key);
	}
	
	public virtual  string GetNameWithCanBuy() 
	{
		if(!canPurchase)
			return GetName();
		return GetName() + "(" + LocLang.GetLocString("Item_TodayCanBuy").Replace("{num}",string.Empty+todayCanbuy) + ")";
	}
	
	public virtual  string GetInfo() 
	{
		// A lookup that returns text still containing the key prefix is treated as missing, so the
		// tip becomes empty.
		string tip = LocLang.GetLocString("ItemInfo_" + key);
		if(tip.Contains("ItemInfo_"))
			tip = string.Empty;
		// Effects of 1 or more are shown as-is; smaller values are shown as a percentage, e.g.
		// 0.25 becomes "25%".
		if(effect >= 1)
			return tip.Replace("{eft}",string.Empty+effect);
		return tip.Replace("{eft}",string.Empty+(effect*100)+"%");
	}
}

[System.Serializable]
public class ItemManager : MonoBehaviour 
{
	[System.NonSerialized]
	public static ItemManager singleTon;
	public List<ConsumeItem> myItems = new List<ConsumeItem>() ;
	public Dictionary <string, ConsumeItem> myItemDic = new Dictionary <string, ConsumeItem>() ;
	
	/// <summary>
	/// The first instance becomes the persistent singleton and any other is destroyed.
	/// </summary>
	public virtual void Awake ()
	{
		if(!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(singleTon != this)
			Destroy(gameObject);
		Inti();
	}
	
	public virtual void Inti () 
	{
		// Items with an empty key are skipped; a repeated key leaves the later item in the
		// dictionary.
		foreach(ConsumeItem i in myItems)
		if(!string.IsNullOrEmpty(i.key))
		{
			myItemDic[i.key] = i;
		}
	}
	
	/// <summary>
	/// data maps item keys to count strings and unknown keys are ignored; with needReset, items
	/// absent from data end at 0.
	/// </summary>
	public virtual void SetItemsCount ( Hashtable data, bool needReset ) 
	{
		if(needReset)
		foreach(ConsumeItem i in myItems)
		{
			i.ResetCount();
		}
		foreach(DictionaryEntry de in data)
		{
			if(myItemDic.ContainsKey(de.Key as string))
			{
				myItemDic[de.Key as string].SetCount(int.Parse(de.Value as string));
			}
		}
	}
	
	public virtual void ItemAdjust ( Hashtable hash ) 
	{
		foreach(DictionaryEntry de in hash)
		{
			if(myItemDic.ContainsKey(de.Key as string))
			{
				myItemDic[de.Key as string].Adjust(de.Value as Hashtable);
			}
		}
	}
	
	public virtual bool CheckItem ( string key, int count ) 
	{
		return CheckItem(key,count,false);
	}
	
	/// <summary>
	/// With askBuy and too few items, a purchasable item starts the buy flow and any other item
	/// shows a one-button notice.
	/// </summary>
	public virtual bool CheckItem ( string key, int count, bool askBuy ) 
	{
		if(!myItemDic.ContainsKey(key))
		    return false;
		if(myItemDic[key].count < count)
		{
			if(askBuy)
				if(myItemDic[key].canPurchase)
					PlayerWantToBuyItem(key,true);
				else
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString ("BuyItem_CantPurchase").Replace("{name}",myItemDic[key].GetName()),"OK");
				}
			return false;
		}
		return true;
	}
	
	public virtual void UseItem ( string key, bool askBuy ) 
	{
		StartCoroutine(UseItem(key,askBuy,1));
	}
	
	/// <summary>
	/// An empty useScene means the item is consumed through the server; otherwise using it loads a
	/// scene.
	/// </summary>
	public virtual IEnumerator UseItem ( string key, bool askBuy, int count ) 
	{
		if(!myItemDic.ContainsKey(key))
		    yield break;
		if(myItemDic[key].count < count)
		{
			if(askBuy)
				PlayerWantToBuyItem(key,true);
			yield break;
		}
		if(myItemDic[key].useScene==string.Empty)
		{
			WWWForm form = new WWWForm();
			form.AddField("prop_id", key);
			form.AddField("num", count);
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/use/", form, resultHash, true));
			if (resultHash.isValid) 
			{
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString ("UseItem_Suc"), "OK");
				// Keys containing "BOX" also show the award window.
				if(key.Contains("BOX"))
					AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_BattleSuc"));
			}
		}
		else
		{
			// useScene has the form "level-code": the first part is the level to load and an
			// optional second part is passed on as sceneKeyCode.
			string[] tempStrs = Regex.Split(myItemDic[key].useScene, "-", RegexOptions.IgnoreCase);
			if(tempStrs.Length >1)
				NGUITapAndGoToAnotherScene.sceneKeyCode = tempStrs[1];
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel(tempStrs[0]));
		}
	}
	
	/// <summary>
	/// Stores the key for the later popup callbacks, which reach PlayerBuyItemAskConfirm and then
	/// PopUpBuyItemWindow.
	/// </summary>
	public virtual void PlayerWantToBuyItem ( string type, bool needAsk ) 
	{
		playerBuyItemTypeTemp = type;
		if(needAsk)
		{
			PopupManager.SetCallBack(gameObject, "PlayerBuyItemAskConfirm");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("BuyItem_Ask")
				.Replace("{name}",myItemDic[type].GetName()),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
		}
		else
			StartCoroutine(PopUpBuyItemWindow());
	}
	
	public virtual void PlayerBuyItemAskConfirm ( string str ) 
	{
		if(str == LocLang.GetLocString("_Yes"))
			StartCoroutine(PopUpBuyItemWindow());
	}
	
	/// <summary>
	/// Asks the server how many more can be bought today and stores that and the bought count; zero
	/// leads to the VIP prompt, otherwise the buy window calls DealBuyItem.
	/// </summary>
	public virtual IEnumerator PopUpBuyItemWindow () 
	{
		if(string.IsNullOrEmpty(playerBuyItemTypeTemp))
			yield break;
		
		WWWForm form = new WWWForm();
		form.AddField("prop_id", playerBuyItemTypeTemp);
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/can_buy/", form, resultHash, true));
		if (resultHash.isValid) 
		{
			int maxCanBuy = int.Parse(resultHash.hash["can_buy"] as string);
			int brought = int.Parse(resultHash.hash["bought"] as string);
			myItemDic[playerBuyItemTypeTemp].todayCanbuy = maxCanBuy;
			myItemDic[playerBuyItemTypeTemp].todayBrought = brought;
			if(maxCanBuy != 0)
			{
			    PopupManager.SetCallBack(gameObject, "DealBuyItem");
				PopupManager.CallBuyItem(playerBuyItemTypeTemp,maxCanBuy);
			}
			else
				PopUpAskGetVIP();
		}
	}
	
	/// <summary>
	/// str is the chosen amount; gems for the whole escalating price are taken first, and the
	/// server request is sent only if that deduction succeeds.
	/// </summary>
	public virtual IEnumerator DealBuyItem ( string str ) 
	{
		int buyCount = 0;
		int.TryParse(str,out buyCount);
		if(buyCount > 0)
		if(PlayerData.singleTon.AddOrConsumeGem(-1*myItemDic[playerBuyItemTypeTemp].CountTotalPrice(buyCount)))
		{
			WWWForm form = new WWWForm();
			form.AddField("prop_id", playerBuyItemTypeTemp);
			form.AddField("num", buyCount);
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/buy/", form, resultHash, true));
			if (resultHash.isValid) 
			{
				// Only the daily allowance is reduced here; the item count is not changed.
				myItemDic[playerBuyItemTypeTemp].todayCanbuy -= buyCount;
			}
		}
	}
	
	public virtual void PopUpAskGetVIP () 
	{
		PopupManager.SetCallBack(gameObject, "ConfirmGetVIP");
		PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("BuyItem_MaxedOut"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
	}
	
	public virtual void ConfirmGetVIP ( string str ) 
	{
		if(str == LocLang.GetLocString("_Yes"))
			PlayerData.singleTon.PopupIapWindow();
	}
	
	/// <summary>
	/// The response's bought_info.con maps each item key to a pair of bought today and can still
	/// buy.
	/// </summary>
	public virtual IEnumerator RefleshCanBuy () 
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/bought_info/", form, resultHash, true));
		if (resultHash.isValid) 
		{
			foreach(DictionaryEntry de in ((resultHash.hash["bought_info"] as Hashtable)["con"] as Hashtable))
			{
				if(myItemDic.ContainsKey(de.Key as string))
				{
					myItemDic[de.Key as string].todayBrought = int.Parse((de.Value as UnityScript.Lang.Array)[0] as string);
					myItemDic[de.Key as string].todayCanbuy = int.Parse((de.Value as UnityScript.Lang.Array)[1] as string);
				}
			}
		}
	}
	
	public virtual void Main() 
	{
	}
	
	/// <summary>
	/// Key of the item in the current purchase flow, shared by the popup callbacks.
	/// </summary>
	private string playerBuyItemTypeTemp;
}
