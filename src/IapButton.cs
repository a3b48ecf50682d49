/*
 * Drives one entry in the in-app purchase list. Inti fills the labels and icons once from a
 * NewIapItem. Update then rewrites the first-purchase and gift labels every frame from global
 * player state. OnClick passes the stored item to IapManager's purchase coroutine. Inti must run
 * before Update or OnClick, because both read myItem.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class IapButton : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform myTF;
	public NewIapItem myItem;
	public UnityEngine.GameObject monthCardGroup;
	public UnityEngine.GameObject nomalIapGroup;
	public UILabel gemAmountLabel;
	public UILabel gemPriceLabel;
	public UILabel gemGiftInfoLabel;
	public UILabel gemGiftLabel;
	public UISprite myIcon;
	public UILabel firstTimeLabel;
	public UISprite myJianLabel;
	public UISprite mymonth;
	[System.NonSerialized]
	public static float firstPurchaseRate = 0;
	[System.NonSerialized]
	public static int firstPurchaseMax = 0;
	public virtual new void Update()
	{
		// The first-purchase bonus applies only to a player with zero VIP level and zero VIP
		// experience while the ShouChongLibao timer is nonzero. It shows gemAmount times
		// (first_rchg_rate - 1); for example, 60 gems at rate 2 shows 60 extra.
		if ((((PlayerData.singleTon.playerVipLevel == 0) && (PlayerData.singleTon.playerVipExp == 0)) && (ShouChongLibao.singleTon.surplus_Time != 0)))
		{
			firstTimeLabel.gameObject.SetActive(true);
			firstTimeLabel.text = System.Convert.ToString((System.Convert.ToString(LocLang.GetLocString("VIP_Get")) + (myItem.gemAmount * (PlayerData.singleTon.first_rchg_rate - 1))) + "!![-]");
		}
		else
		{
			if (!System.String.IsNullOrEmpty(myItem.firstPurchaseGift))
			{
				firstTimeLabel.gameObject.SetActive(true);
			}
			else
			{
				firstTimeLabel.gameObject.SetActive(false);
			}
			// The text is set even when the label is hidden, and "{meow}" is replaced by the
			// item's gift text.
			firstTimeLabel.text = System.Convert.ToString(LocLang.GetLocString("VIP_Get") + "{meow}!![-]".Replace("{meow}",myItem.firstPurchaseGift));
		}
		// A gift of "0" is treated the same as no gift.
		if ((!System.String.IsNullOrEmpty(myItem.gift) && (myItem.gift != "0")))
		{
			gemGiftInfoLabel.enabled = true;
			gemGiftLabel.text = System.Convert.ToString(LocLang.GetLocString("VIP_Anothergift") + "{meow}[-]".Replace("{meow}",myItem.gift));
		}
		else
		{
			gemGiftInfoLabel.enabled = false;
			gemGiftLabel.enabled = false;
		}
	}
	
	public virtual new void Inti(NewIapItem item)
	{
		myItem = item;
		gemAmountLabel.text = System.Convert.ToString("x" + myItem.gemAmount);
		// The price is priceAmount multiplied by IapManager.MoneyDisplayMutiply, followed by a
		// space and the currency text.
		gemPriceLabel.text = System.Convert.ToString(((System.Convert.ToString(String.Empty) + (myItem.priceAmount * IapManager.MoneyDisplayMutiply)) + " ") + GlobalFormulaForEquipSystem.GetACutFormString(IapManager.CSRealMoney));
		this.gameObject.name = System.Convert.ToString(myItem.myIndex);
		if ((myItem.type == "monthcard"))
		{
			this.gameObject.name = "0";
			monthCardGroup.SetActive(true);
			nomalIapGroup.SetActive(false);
			myIcon.spriteName = "iapgem3";
			mymonth.spriteName = "label_month";
			mymonth.gameObject.SetActive(true);
		}
		else
		{
			monthCardGroup.SetActive(false);
			nomalIapGroup.SetActive(true);
			mymonth.gameObject.SetActive(false);
			// The icon tier depends on gem count: below 100 uses iapgem1, 100 to 299 uses iapgem2,
			// and 300 or more uses iapgem3. For example, 250 gems gives iapgem2.
			if ((myItem.gemAmount < 100))
			{
				myIcon.spriteName = "iapgem1";
			}
			else
			{
				if ((myItem.gemAmount < 300))
				{
					myIcon.spriteName = "iapgem2";
				}
				else
				{
					myIcon.spriteName = "iapgem3";
				}
			}
		}
		if ((((PlayerData.singleTon.playerVipLevel == 0) && (PlayerData.singleTon.playerVipExp == 0)) && (ShouChongLibao.singleTon.surplus_Time != 0)))
		{
			if ((myItem.type != "monthcard"))
			{
				myJianLabel.spriteName = "label_sb";
				myJianLabel.gameObject.SetActive(true);
				myJianLabel.enabled = true;
			}
		}
		else
		{
			// A tag that is not blank once spaces are removed is used directly as the badge sprite
			// name. Month cards get no badge, and when neither branch applies the badge is left as
			// it was.
			if ((!String.IsNullOrEmpty(myItem.tag.Replace(" ",String.Empty)) && (myItem.type != "monthcard")))
			{
				myJianLabel.spriteName = myItem.tag;
				myJianLabel.gameObject.SetActive(true);
				myJianLabel.enabled = true;
			}
		}
	}
	
	public virtual new void OnClick()
	{
		StartCoroutine_Auto(IapManager.singleTon.SendIapMessage(myItem));
	}
	public IapButton () {}
}
