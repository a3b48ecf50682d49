/*
 * Shows one shop item as a row: Inti builds the icon, name and price labels from an AmmItem,
 * Update redraws the exchanged-versus-limit count every frame, and GoGet passes the item to the
 * shop manager's exchange coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class AmmItemDisplayer : MonoBehaviour
{
    public Transform myTF;
    public AmmItem myAmmItem;
    public Transform myIconAnchor;
    public GenricIcon myIcon;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;
    [NonSerialized]
    public static string[] strs;
    public virtual void Update()
    {
        // This reads myAmmItem every frame, so Inti must run before the first Update.
        infoLabel1.text = LocLang.GetLocString("Shop_Exchanged") + "\n" + myAmmItem.todayBrought + "/" + myAmmItem.maxCanBuy;
    }

    public virtual void Inti(AmmItem item)
    {
        myAmmItem = item;
        // Destroying the old icon first stops repeated Inti calls from stacking icons under the
        // anchor.
        if (myIcon)
            Destroy(myIcon.gameObject);
        myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
        myIcon.IntiFromWebFormat(myAmmItem.type, myAmmItem.content, true);
        myIcon.info.enabled = false;
        nameLabel.text = myIcon.longInfo;
        infoLabel2.text = "　  " + LocLang.GetLocString("_Price") + "\n" + "勛  " + myAmmItem.price;
        name = myAmmItem.key;
    }

    public virtual void GoGet()
    {
        StartCoroutine(AmmShopUIManager.singleTon.ExChange(myAmmItem));
    }
}
