/*
 * Runs the quantity picker for upgrading with consumable items. RefreshData reads the chosen
 * item's owned count, price and experience, and with an upgrade target selected caps the count at
 * the amount needed for that equipment's maximum experience. Add, Dec, ToMax and ToMin keep
 * curCount between 0 and maxCount. Update shows the count, the total price (red when unaffordable)
 * and the total experience. Confirm pays the total and starts the strengthen manager's upgrade
 * with the chosen count.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class UpgradePartManager : MonoBehaviour
{
    [NonSerializedAttribute]
    public static UpgradePartManager singleTon;

    

    public Int32 singlePrice;

    public Int32 singleExp;

    public Int32 curCount;
    public Int32 maxCount;

    public UILabel curCountLabel;

    public ConsumeItem myCurItem;

    public UILabel totalPriceLabel;
    public UILabel totalExpLabel;

    public String mykey;

	public virtual void Awake()
	{
	    // Other components reach the most recently awakened instance through this static field.
	    singleTon = this;

	}

    public virtual void OnEnable()
    {
        RefreshData(mykey);

    }

    public virtual void RefreshData(String key)
    {
        

        maxCount = ItemManager.singleTon.myItemDic[key].count;

        if (StrengthenManager.singleTon.selectedUpgradeTarget)
        {
            Single maxExp = StrengthenManager.singleTon.equipMaxExp;
            // For example, maxExp 250 and effect 100 give 2.5, which rounds up to 3, then the
            // owned count caps it.
            Single requiredAmount = maxExp/ItemManager.singleTon.myItemDic[key].effect;
            maxCount = (Int32) Mathf.Min(Mathf.Ceil(requiredAmount), maxCount);
        }
        // Starts at 1, or at 0 when maxCount is 0.
        curCount = Mathf.Min(1, maxCount);

        singlePrice = ItemManager.singleTon.myItemDic[key].useCost;

        singleExp = (Int32)ItemManager.singleTon.myItemDic[key].effect;



    }

	// Update is called once per frame
	public virtual void Update()
	{
	    curCountLabel.text = string.Empty + curCount;


        if (curCount*singlePrice > PlayerData.singleTon.playerMoney) totalPriceLabel.text = "[ff0000]" + (curCount*singlePrice) + "[-]";
        else totalPriceLabel.text = string.Empty + (curCount * singlePrice);
        totalExpLabel.text = string.Empty + (curCount*singleExp);

    }

    public virtual void Add()
    {
        curCount = Mathf.Min(maxCount, curCount + 1);
    }

    public virtual void Dec()
    {
        // The floor is 1 unless maxCount is 0, so the count never drops to 0 while items can be
        // used.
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

        // Reads the count back from the label text, which Update sets from curCount each frame.
        if (int.Parse(curCountLabel.text) == 0) return;

        // The upgrade coroutine starts only when AddOrConsumeMoney accepts the deduction.
        if (PlayerData.singleTon.AddOrConsumeMoney(-curCount*singlePrice))
            StartCoroutine_Auto(StrengthenManager.singleTon.
            ConfirmUsingItemUpgrade(curCount));



    }


    public virtual void ItemSelected(ConsumeItem item)
    {
        myCurItem = item;
        
        // Choosing an item rereads all its values and resets the count to 1.
        mykey = myCurItem.key;

        RefreshData(mykey);


    }
}
