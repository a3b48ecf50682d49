/*
 * Renders one day slot in the daily sign-in grid from a DailyGift and the static day counter and
 * claim flag on DailyGiftManager. Init rebuilds the icon and marks the slot as claimed, claimable
 * or pending. OnClick acts only on a claimable slot: it waits for the manager's claim request,
 * then switches the slot to its claimed look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class DailyGiftItem : MonoBehaviour
{

    public Transform myIconAnchor;
    public GenricIcon myIcon;
    public DailyGift myMission;
    public UITexture myVIPTexture;
    public UITexture myGetTexture;
    public Texture[] myBGLight;
    public UITexture myBG;
    public bool canGet;

    public virtual void Init(DailyGift gift, int index)
    {
        myMission = gift;
        if (myIcon)
            Destroy(myIcon.gameObject);
        myIcon = GenricIcon.IntiAnIcon(myIconAnchor);
        myIcon.info.transform.localScale = myIcon.info.transform.localScale * 0.8f;
        if (myMission.giftVIP != null)
            myVIPTexture.mainTexture = LocLang.GetLocPic("VIPBonus/VIP" + myMission.giftVIP);
        else
            myVIPTexture.enabled = false;
        myIcon.IntiFromWebFormat(myMission.giftType, myMission.giftContent, true);
        gameObject.name = index.ToString("00");
        // Example with daily 5 and canGetGift true: slots 1 to 4 show the claimed mark, slot 5
        // gets canGet and myBGLight[1], and slots 6 onward stay plain.
        if (index < DailyGiftManager.daily)
            myGetTexture.gameObject.SetActive(true);
        else if (index == DailyGiftManager.daily)
            if (DailyGiftManager.canGetGift)
            {
                canGet = true;
                myBG.mainTexture = myBGLight[1];
                myIcon.collider.enabled = false;
            }
            else
                myGetTexture.gameObject.SetActive(true);
    }

    public virtual IEnumerator OnClick()
    {
        if (!canGet)
            yield break;
        yield return StartCoroutine(DailyGiftManager.singleTon.GetDailyGift());
        myGetTexture.gameObject.SetActive(true);
        myIcon.collider.enabled = true;
        myBG.mainTexture = myBGLight[0];
    }

    public virtual void Main()
    {
    }
}
