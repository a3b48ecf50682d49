/*
 * Shows one consumable item from ItemManager, looked up by myKey in Awake, so that dictionary must
 * already hold the key. Each frame it marks itself when selected and refreshes its icon when the
 * label text changes, and it reports the item when clicked or, optionally, when enabled.
 */
using UnityEngine;

[System.Serializable]
public class ItemDisplayerForItemBox : MonoBehaviour
{
    public Transform myTF;
    public string myKey;
    public ConsumeItem myItem;
    public UITexture myTexture;
    public UILabel myLabel;
    public bool autoReport;
    public virtual void Awake()
    {
        myItem = ItemManager.singleTon.myItemDic[myKey];
        myTexture.mainTexture = myItem.GetAutoColorIcon();
        myTF = transform;
    }

    public virtual void Update()
    {
        if (ItemUIManager.singleTon.myCurItem == myItem)
        ItemSelectedForItemBox.Call(myTF);
        // The icon is reloaded only when the text changes.
        if (myLabel.text != IconManager.GetText(myItem))
        {
            myLabel.text = IconManager.GetText(myItem);
            myTexture.mainTexture = myItem.GetAutoColorIcon();
        }
    }

    public virtual void OnEnable()
    {
        if (autoReport)
        ItemUIManager.singleTon.ReportItem(myItem);
    }

    public virtual void OnClick()
    {
        ItemUIManager.singleTon.ReportItem(myItem);
    }
}
