/*
 * Shows one Gift as a list row, with the localized info as its name, a fresh icon, and an award
 * line built from the icon's emoji text. GoGet passes the shown gift to GiftUIManager's
 * FinsihAMission, run as a coroutine on this row.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class GiftDisplayer : MonoBehaviour
{

    public Transform myTF;
    public GameObject myButtonGo;
    public UILabel myButtonLabel;
    public Gift myMission;
    public Transform myIconAnchor;
    public GenricIcon myIcon;
    public UILabel nameLabel;
    public UILabel infoLabel1;
    public UILabel infoLabel2;
    public GameObject sellingCheck;
    public UISprite meow;
    public TurtPosReporter myReporter;
    [NonSerialized]
    public static string[] strs;

    public virtual void Inti(Gift gift)
    {
        myMission = gift;
        nameLabel.text = LocLang.GetLocString(gift.giftInfo);
        if (myIcon)
        {
            Destroy(myIcon.gameObject);
        }
        myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
        // Set before IntiFromWebFormat runs. The icon's emojiInfo is read afterwards for
        // infoLabel2, while the icon's own info label is hidden.
        myIcon.needEmojiInfo = true;
        myIcon.IntiFromWebFormat(myMission.giftType, myMission.giftContent, true);
        myIcon.info.enabled = false;
        infoLabel2.text = LocLang.GetLocString("Gift_Award") + "\n";
        infoLabel2.text += myIcon.emojiInfo;
        gameObject.name = string.Empty + gift.giftid;
    }

    public virtual void GoGet()
    {
        StartCoroutine(GiftUIManager.singleTon.FinsihAMission(myMission));
    }

    public virtual void Main()
    {
    }
}
