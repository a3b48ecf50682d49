/*
 * Chooses how many "UPART_1" items to use on an upgrade and shows the resulting cost and
 * experience. OnEnable sets the limit and unit values, the buttons move curCount within them,
 * Update redraws the labels each frame, and Confirm pays before handing the count to the part
 * manager.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ItemUpgradeWindow : MonoBehaviour
{
	
	public ItemUpgradeWindow()
	{
	}

	public virtual void OnEnable()
	{
		maxCount = ItemManager.singleTon.myItemDic["UPART_1"].count;
		if (StrengthenManager.singleTon.selectedUpgradeTarget!=null)
		{
			float maxExpInSingle = StrengthenManager.singleTon.equipMaxExp;
			float singleProvide = ItemManager.singleTon.myItemDic["UPART_1"].effect;
			// With a target selected, the cap is the items needed to reach the max experience,
			// rounded up: 250 at 100 per item gives 3, then limited by the items owned.
			float singleProvideNeed = maxExpInSingle / singleProvide;
			maxCount = (int)Mathf.Min(Mathf.Ceil(singleProvideNeed), maxCount);
		}
		// With no items owned both bounds are 0, so the count stays at 0 rather than 1.
		curCount = Mathf.Min(1, maxCount);
		singlePrice = ItemManager.singleTon.myItemDic["UPART_1"].useCost;
		singleExp = (int)ItemManager.singleTon.myItemDic["UPART_1"].effect;
	}

	public virtual void Update()
	{
		this.curCountLabel.text = RuntimeServices.op_Addition(string.Empty, curCount);
		// A total above the player's money is wrapped in a red colour tag.
		if (curCount * singlePrice > PlayerData.singleTon.playerMoney)
		{
			this.totalPriceLabel.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("[ff0000]", curCount * singlePrice), "[-]");
		}
		else
		{
			this.totalPriceLabel.text = RuntimeServices.op_Addition(string.Empty, curCount * singlePrice);
		}
		this.totalExpLabel.text = RuntimeServices.op_Addition(string.Empty, curCount * singleExp);
	}

	public virtual void Add()
	{
		curCount = Mathf.Min(maxCount, curCount + 1);
	}

	public virtual void Dec()
	{
		curCount = Mathf.Max(Mathf.Min(1, maxCount), curCount - 1);
	}

	public virtual void ToMax()
	{
		curCount = maxCount;
	}

	public virtual void ToMin()
	{
		curCount = Mathf.Min(1, maxCount);
	}

	public virtual void Confirm()
	{
		// The upgrade coroutine starts only when the money deduction succeeds.
		if (PlayerData.singleTon.AddOrConsumeMoney(-curCount * singlePrice))
		{
			StartCoroutine_Auto(PartManagementManager.singleTon.ConfirmUsingItemUpgrade(curCount));
		}
	}

	public virtual void Main()
	{
	}

	
	public  int singlePrice;

	public  int singleExp;

	public  int curCount;

	public  int maxCount;

	public  string myKey;

	public  UILabel curCountLabel;

	public  UILabel totalPriceLabel;

	public  UILabel totalExpLabel;
}
