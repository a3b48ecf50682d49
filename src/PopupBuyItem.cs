/*
 * Lets the player pick how many of one consumable to buy, from 1 up to a cap of at most 99.
 * Reflesh parses a "key<meow>max" payload, looks the item up in ItemManager and fills the fixed
 * labels; the count buttons then clamp buyCount and recompute unit and total prices. Confirm
 * answers the manager with the count as text, Cancle with an empty string, and messageSent lets
 * only the first answer through.
 */
using UnityEngine;

[System.Serializable]
public class PopupBuyItem : MonoBehaviour {
	
	public PopupManager manager;
	public bool messageSent = false;
	public string myKey;
	public ConsumeItem myItem;

	public int buyCount = 1;
	public int maxBuyCount;
	public int onePrice;

	public UITexture icon;
	public UILabel curCountLabel;
	public UILabel onePriceLabel;
	public UILabel totalPriceLabel;
	public UILabel priceIncLabel;
	public UILabel nameLabel;
	public UILabel totalMaxBuyLabel;
	public UILabel curGemLabel;

	public virtual void Confirm () {
		if(messageSent) return;
		messageSent = true;
		manager.ButtonTap(buyCount.ToString());
	}

	public virtual void Cancle () {
		if(messageSent) return;
		messageSent = true;
		manager.ButtonTap(string.Empty);
	}

	public virtual void Add () {
		buyCount = Mathf.Min(buyCount + 1,maxBuyCount);
		RefleshLabels();
	}

	public virtual void Dec () {
		buyCount = Mathf.Max(buyCount - 1,1);
		RefleshLabels();
	}

	public virtual void ToMax () {
		buyCount = maxBuyCount;
		RefleshLabels();
	}

	public virtual void ToMin () {
		buyCount = 1;
		RefleshLabels();
	}

	public virtual void RefleshLabels () {
		curCountLabel.text = string.Empty + buyCount;
		// The unit price is read at index buyCount - 1 and the total for buyCount, so both follow
		// the chosen count.
		onePriceLabel.text = LocLang.GetLocString("BuyItem_OnePrice") + "\n" + LocLang.GetLocString("_Gem")  + " " + myItem.GetLastPrice(buyCount - 1);
		totalPriceLabel.text = LocLang.GetLocString("BuyItem_TotalPrice") + "\n" + LocLang.GetLocString("_Gem")  + " " + myItem.CountTotalPrice(buyCount);
	}

	public virtual void Reflesh (string text) {
		string[] mm = null;
		mm = System.Text.RegularExpressions.Regex.Split(text,"<meow>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		myKey = mm[0];
		// A payload without "<meow>" has no mm[1] and throws; a non-number leaves maxBuyCount at
		// 0.
		int.TryParse(mm[1],out maxBuyCount);
		// -1 becomes 99, and any larger value is cut to 99: 250 gives 99, 5 stays 5.
		if(maxBuyCount == -1) {
            maxBuyCount = 99;
        }
        maxBuyCount = Mathf.Min(maxBuyCount,99);

		myItem = ItemManager.singleTon.myItemDic[myKey];

		icon.material.mainTexture = myItem.GetIcon();
		curGemLabel.text = string.Empty + PlayerData.singleTon.playerGem;

		nameLabel.text = LocLang.GetLocString("ItemName_" + myKey);
		totalMaxBuyLabel.text = LocLang.GetLocString("BuyItem_TotalBuy").Replace("{num}",string.Empty + maxBuyCount);

		if(myItem.costAdd > 0) priceIncLabel.text = LocLang.GetLocString("Item_PriceIncTip");
		else priceIncLabel.text = string.Empty;

		RefleshLabels();
	}

	public virtual void ChangeTitle (string text) {
	}

	public virtual void ChangeInfo (string text) {
	}

	public virtual void Main() {
	}
}
