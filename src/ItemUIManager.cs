/*
 * Runs an item panel: it holds one selected ConsumeItem, shows its info and toggles the purchase,
 * info and use buttons for it, and pages through groups of item displayers linked by nextPage and
 * lastPage. Awake registers the static instance, starts ItemManager's can-buy refresh and counts
 * the pages of each type. For items usable several at a time, UseCurItem opens a quantity panel
 * whose curCount is bounded by Add, Dec, ToMax and ToMin and then spent by the UseItem coroutine.
 * Update reads myCurItem every frame to refresh the count and name labels.
 */
using UnityEngine;
using System.Collections;

public class ItemUIManager : MonoBehaviour
{
	static public ItemUIManager singleTon;
	public int curGroupindex = 0;
	public ConsumeItem myCurItem;
	public UILabel myItemNameLabel;
	public UILabel myItemInfoLabel;
	public GameObject purchaseButton;
	public GameObject showInfoButton;
	public GameObject useButton;
	public ItemDisplayerGroup[] firstGroupOfType;
	/// <summary>
	/// Page count for each entry of firstGroupOfType, filled in Awake.
	/// </summary>
	public int[] groupPages = null;
	public ItemDisplayerGroup curGroup;
	/// <summary>
	/// One-based position within the current type's page chain.
	/// </summary>
	public int curPage = 1;
	
	public GameObject useSupplies;
	
	public int curCount;
	public int maxCount;
	public UILabel curCountLabel;
	public UITexture useSuppliesBGTexture;
	public UILabel useSuppliesLabel;
	public UILabel page;
	
	public void Awake ()
	{
		curPage = 1;
		singleTon = this;
		StartCoroutine(ItemManager.singleTon.RefleshCanBuy());
		curGroup = firstGroupOfType[0];
		groupPages = new int[firstGroupOfType.Length];
		for(var i=0;i<firstGroupOfType.Length;i++)
			groupPages[i] = CountPage(firstGroupOfType[i]);
		page.text = curPage+"/"+CountPage(firstGroupOfType[curGroupindex]);
	}
	
	public void Update ()
	{
		curCountLabel.text = ""+curCount;
		myItemNameLabel.text = myCurItem.GetNameWithCanBuy();
	}
	
	public void SelectGroup (int groupIndex)
	{
		// The shown page may be a later page that is not in firstGroupOfType, so it is hidden on
		// its own before the loop.
		curGroup.gameObject.SetActive(false);
		curGroupindex = groupIndex;
		for(var i=0;i<firstGroupOfType.Length;i++)
			firstGroupOfType[i].gameObject.SetActive(i == groupIndex);
		
		curGroup = firstGroupOfType[groupIndex];
		curPage = 1;
		page.text = curPage+"/"+CountPage(firstGroupOfType[curGroupindex]);
	}
	
	public void ReportItem (ConsumeItem item)
	{
		myCurItem = item;
		myItemInfoLabel.text = myCurItem.GetInfo();
		purchaseButton.SetActive(myCurItem.canPurchase);
		// The info button appears only when the item cannot be bought.
		showInfoButton.SetActive(!myCurItem.canPurchase && myCurItem.canShowInfo);
		useButton.SetActive(myCurItem.canUse);
	}
	
	public void UseCurItem ()
	{
		// Multi-use items go through the quantity panel; with none owned, CheckItem is called with
		// a count of 1 instead.
		if(myCurItem.canUseMulti)
		{
			if (myCurItem.count > 0)
			{
				RefreshData();
				useSupplies.SetActive(true);
			}
			else
				ItemManager.singleTon.CheckItem(myCurItem.key,1,true);
		}
		else
			ItemManager.singleTon.UseItem(myCurItem.key,true);
	}
	
	public IEnumerator UseItem ()
	{
		// Waits for ItemManager's use coroutine to finish before closing the quantity panel.
		yield return StartCoroutine(ItemManager.singleTon.UseItem(myCurItem.key,true,curCount));
		useSupplies.SetActive(false);
	}
	
	public void BuyItem ()
	{
		ItemManager.singleTon.PlayerWantToBuyItem(myCurItem.key,false);
	}
	
	public void ShowItemInfo ()
	{
		PopupManager.SetCallBack(null,"");
		PopupManager.CallItem(myCurItem.key);
	}
	
	public void UpPage ()
	{
		// On the first page lastPage is not set, so nothing changes but the label is still
		// rewritten.
		if(curGroup.lastPage)
		{
			curGroup.gameObject.SetActive(false);
			curGroup = curGroup.lastPage;
			curGroup.gameObject.SetActive(true);
			curPage--;
		}
		
		page.text = curPage+"/"+CountPage(firstGroupOfType[curGroupindex]);
	}
	public void DownPage ()
	{
		if(curGroup.nextPage)
		{
			curGroup.gameObject.SetActive(false);
			curGroup = curGroup.nextPage;
			curGroup.gameObject.SetActive(true);
			curPage++;
		}
		
		page.text = curPage+"/"+CountPage(firstGroupOfType[curGroupindex]);
	}
	
	/// <summary>
	/// Walks nextPage links from the given group; a chain A, B, C gives 3. The parameter hides the
	/// page label field.
	/// </summary>
	public int CountPage (ItemDisplayerGroup page)
	{
		var count = 1;
		while(page.nextPage)
		{
			page = page.nextPage;
			count++;
		}
		return count;
	}
	
	public void RefreshData () {
		// Re-reads the item from ItemManager's dictionary so the count is current.
		myCurItem = ItemManager.singleTon.myItemDic[myCurItem.key];
		useSuppliesBGTexture.mainTexture = myCurItem.GetIcon();
		useSuppliesLabel.text = myCurItem.count.ToString();
		maxCount = myCurItem.count;
		// The selection starts at 1, or at 0 when maxCount is 0.
		curCount = Mathf.Min(1,maxCount);
	}
	
	public void Add ()
	{
		curCount = Mathf.Min(maxCount,curCount+1);
	}
	public void Dec ()
	{
		// The floor is 1 unless nothing is owned; with maxCount 5 and curCount 1, Dec keeps 1.
		curCount = Mathf.Max(Mathf.Min(1,maxCount),curCount-1);
	}
	public void ToMax ()
	{
		curCount = maxCount;
	}
	public void ToMin ()
	{
		curCount = Mathf.Min(1,maxCount);
	}
}
