/*
 * Builds the daily sign-in calendar from two static tables, userLoginHash and dailyGiftDataHash,
 * which must be filled before Start runs. Start first reads the login state (claim flag, reward
 * variant, current day), since the reward variant decides which fields InitGiftDataHash reads. It
 * then turns the per-day table into dailyList, spawns one DailyGiftItem per day under the table,
 * and lays them out. GetDailyGift is the claim request those items run, and the statics daily and
 * canGetGift decide each item's look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class DailyGiftManager : MonoBehaviour
{

    [NonSerialized]
    public static DailyGiftManager singleTon;
    [NonSerialized]
    public static Hashtable dailyGiftDataHash;
    [NonSerialized]
    public static Hashtable userLoginHash;
    public DailyGiftItem dailyGift;
    public Transform table;
    public Texture[] vip;
    public string signtype;
    public int giftTotalDays;
    public List<DailyGift> dailyList;
    public UILabel dailyCount;
    [NonSerialized]
    public static string rewardtype;
    [NonSerialized]
    public static int daily;
    [NonSerialized]
    public static bool canGetGift;

    public DailyGiftManager()
    {
        dailyList = new List<DailyGift>();
    }

    public virtual void Awake()
    {
        singleTon = this;
    }

    public virtual void Start()
    {
        IntiGiftDataFromWeb();
        InitGiftDataHash();
        // Spawns 28 items and indexes dailyList directly, so every key from "1" to "28" must exist
        // in dailyGiftDataHash. A missing day shortens the list and moves later days to lower
        // indexes.
        for (int i = 0; i <= 27; i++)
        {
            DailyGiftItem go = (DailyGiftItem)UnityEngine.Object.Instantiate(dailyGift,dailyGift.transform.position,dailyGift.transform.rotation);
            go.transform.parent = table.transform;
            go.transform.localScale = Vector3.one;
            go.Init(dailyList[i], i + 1);
            go.gameObject.SetActive(true);
        }
        ((UITable)table.GetComponent(typeof(UITable))).Reposition();
        dailyCount.text = LocLang.GetLocString("DailyGift_Day").Replace("{1}", daily.ToString());
    }

    public virtual void InitGiftDataHash()
    {
        dailyList.Clear();
        DailyGift DailyGift = null;
        for (int i = 1; i < 29; i++)
            if (dailyGiftDataHash.ContainsKey(i.ToString()))
            {
                Hashtable giftLevelHash = dailyGiftDataHash[i.ToString()] as Hashtable;
                DailyGift = new DailyGift();
                // A reward type equal to the literal "signtype" reads the f_ prefixed fields, and
                // any other value, null included, reads the c_ fields.
                if (rewardtype == "signtype")
                    DailyGift.Inti(i, giftLevelHash["f_dtype"] as string, giftLevelHash["f_dawd"] as string, giftLevelHash["f_vip"] as string);
                else
                    DailyGift.Inti(i, giftLevelHash["c_dtype"] as string, giftLevelHash["c_dawd"] as string, giftLevelHash["c_vip"] as string);
                dailyList.Add(DailyGift);
            }
    }

    public virtual void IntiGiftDataFromWeb()
    {
        if ((userLoginHash["recv"] as string).Contains("false"))
            canGetGift = true;
        else
            canGetGift = false;
        rewardtype = userLoginHash["signtype"] as string;
        // int.Parse throws if the daily value is missing or is not a plain integer.
        daily = int.Parse(userLoginHash["daily"] as string);
    }

    public virtual IEnumerator GetDailyGift()
    {
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/dailyaward/", form, resultHash, true));
        if (resultHash.isValid)
        {
            // Replacing the received marker with text that lacks "false" stops a later
            // IntiGiftDataFromWeb from turning canGetGift back on.
            userLoginHash["recv"] = "shabi";
            canGetGift = false;
        }
    }

    public virtual void Main()
    {
    }
}
