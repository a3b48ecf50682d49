/*
 * A selectable consumable tile on the upgrade screen. It binds to the item named by myKey and sets
 * its icon when enabled. Each frame it keeps its label in step with IconManager's text. On click
 * it selects the item and, if that item became current, moves the frame marker over itself.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UpgradePartItem : MonoBehaviour
{
    public Transform myTF;

    public String myKey;

    public ConsumeItem myItem;

    public UITexture myTexture;
    public UILabel myLabel;

    public Transform biankuang;

    public virtual void Awake()
    {
        // myKey must name an entry in the item dictionary before Awake runs.
        myItem = ItemManager.singleTon.myItemDic[myKey];
        myTF = transform;
    }

	public virtual void OnEnable()
    {
        myTexture.mainTexture = myItem.GetAutoColorIcon();
    }


    public virtual void Update()
    {
        // The label is assigned only when the text differs.
        if (myLabel.text != IconManager.GetText(myItem)) myLabel.text = IconManager.GetText(myItem);


    }

    public virtual void OnClick()
    {
        UpgradePartManager.singleTon.ItemSelected(myItem);

        if (UpgradePartManager.singleTon.myCurItem == myItem)
            biankuang.position = new Vector3(myTF.position.x, myTF.position.y, biankuang.position.z);

    }
}
