/*
 * Holds a date-window helper and three popup controllers for recharge and gift packs.
 * SetActiveTimer parses a "start/end" date pair and reports whether server time falls strictly
 * between them. NewPackage keeps these timers in a static map by key, and CheckActiveEnable
 * reports true for keys that have no timer. NewPackage picks its reward list from
 * HappeningsManager.recharge_award, waits for IapManager data, shows the price, builds the icons,
 * and Buy sends the purchase for myKey. ShouChongLibao shows the first-recharge rewards only to
 * players with zero VIP level and experience, and package opens the NewPackage panel and reruns
 * its setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class SetActiveTimer
{
    public DateTime startTime;

    public DateTime endTime;

    public virtual void Init(string data)
    {
        // With fewer than two parts, both times stay at DateTime.MinValue, so IsEnable returns
        // false: the start check passes and the end check fails. A part not in the exact format
        // makes ParseExact throw.
        string[] dates = System.Text.RegularExpressions.Regex.Split(data, "/", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (dates.Length >= 2)
        {
            // Each date parses to midnight, so the end day itself is outside the window.
            startTime = DateTime.ParseExact(dates[0], "yyyy-MM-dd", null);
            endTime = DateTime.ParseExact(dates[1], "yyyy-MM-dd", null);
        }
    }

    public virtual bool IsEnable()
    {
        // Both comparisons are strict, so the exact start moment counts as disabled.
        bool isEnabled = (Timer.serverTime - startTime).TotalSeconds > 0;
        if (isEnabled) {
            isEnabled = (Timer.serverTime - endTime).TotalSeconds < 0;
        }
        return isEnabled;
    }
}

[Serializable]
public class NewPackage : MonoBehaviour
{
    public UILabel titleLabel;

    public UnityScript.Lang.Array _package = new UnityScript.Lang.Array();

    [NonSerialized]
    public static NewPackage singleTon;

    public GameObject myTF;

    public string myKey;

    /// <summary>
    /// These arrays line up by index with _package and need at least _package.length entries.
    /// </summary>
    public UILabel[] iconinfoLabel;
    public Transform[] iconAnchor;
    public GenricIcon[] icon;

    public Transform btn;

    public UILabel btnLabel;

    public UISprite buttonBG;

    /// <summary>
    /// The boons gift data is read only when num is 0. Otherwise the inspector-set myKey and
    /// _package are used.
    /// </summary>
    public int num;

    [NonSerialized]
    public static Dictionary<string, SetActiveTimer> activeTimerDic = new Dictionary<string, SetActiveTimer>();

    public virtual void Awake()
    {
        singleTon = this;
    }

    public virtual void Start()
    {
        StartCoroutine(InitPackage());
    }

    public virtual IEnumerator InitPackage()
    {
        if (PlayerData.singleTon.boons_gift_actv.Length > 0 && num == 0) {
            titleLabel.text = PlayerData.singleTon.boons_gift_name;
            myKey = PlayerData.singleTon.boons_gift_paykey;
            if (HappeningsManager.recharge_award != null) {
                foreach (DictionaryEntry data in HappeningsManager.recharge_award) {
                    // The match uses Contains, so when several keys match, the last one in
                    // Hashtable order wins.
                    if (data.Key.ToString().Contains(PlayerData.singleTon.boons_gift_BRCG)) {
                        _package = data.Value as UnityScript.Lang.Array;
                    }
                }
            }
        }
        // myKey must be in iapItemDic after IntiData, or the dictionary indexer throws.
        yield return StartCoroutine(IapManager.singleTon.IntiData());
        btnLabel.text = IapManager.singleTon.iapItemDic[myKey].priceAmount * IapManager.MoneyDisplayMutiply + " " + GlobalFormulaForEquipSystem.GetACutFormString(IapManager.CSRealMoney);
        // Icons from an earlier run are destroyed so reopening does not stack them.
        for (int i = 0; i < icon.Length; i++) {
            if (icon[i]) {
                UnityEngine.Object.Destroy(icon[i].gameObject);
            }
        }
        for (int j = 0; j < _package.length; j++) {
            UnityScript.Lang.Array reward = _package[j] as UnityScript.Lang.Array;
            GenricIcon genricIcon = null;
            if (reward.length == 2) {
                genricIcon = GenricIcon.IntiAnIcon(iconAnchor[j]);
                icon[j] = genricIcon;
                genricIcon.transform.localScale *= 0.8f;      // 缩小图标
                genricIcon.IntiFromWebFormat(reward[0].ToString(), reward[1].ToString(), true);
                // The short info label is hidden when its text is longer than four characters.
                if (genricIcon.info.text.ToString().Length > 4) {
                    genricIcon.info.gameObject.SetActive(false);
                }
                // Removes the last " x" suffix, so "Potion x5" becomes "Potion".
                if (genricIcon.longInfo.Contains(" x")) {
                    genricIcon.longInfo = genricIcon.longInfo.Substring(0, genricIcon.longInfo.LastIndexOf(" x"));
                }
                genricIcon.longInfo = genricIcon.longInfo.Replace("銭", string.Empty).Replace("鑚", string.Empty);
                iconinfoLabel[j].text = genricIcon.longInfo;
            }
        }
    }

    public virtual void Buy()
    {
        IapManager.singleTon.SendIapMessage(myKey);
    }

    public virtual void ClosePackage()
    {
        this.gameObject.SetActive(false);
    }

    public static bool CheckActiveEnable(string key)
    {
        // A key without a registered timer counts as enabled.
        return activeTimerDic.ContainsKey(key)? activeTimerDic[key].IsEnable():true;
    }

    public static void AddSetActiveTimerItem(string key, string data)
    {
        SetActiveTimer setActiveTimer = new SetActiveTimer();
        setActiveTimer.Init(data);
        // Assigning by key replaces any existing timer for that key.
        activeTimerDic[key] = setActiveTimer;
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class ShouChongLibao : MonoBehaviour
{
    [NonSerialized]
    public static ShouChongLibao singleTon;

    public UILabel titleLabel;

    public UILabel chongzhi;

    public Transform[] iconAnchor;

    public GenricIcon[] icon;

    public int surplus_Time;
    public UnityScript.Lang.Array res = new UnityScript.Lang.Array();

    public GameObject myTF;

    public virtual void Awake()
    {
        singleTon = this;
    }

    public virtual void InitIcon()
    {
        // For any other player, InitIcon does nothing and the previous content stays.
        if (PlayerData.singleTon.playerVipLevel == 0 && PlayerData.singleTon.playerVipExp == 0) {
            titleLabel.text = LocLang.GetLocString("ShouChong_title");
            chongzhi.text = LocLang.GetLocString("ShouChong_btn");
            for (int i = 0; i < icon.Length; i++) {
                if (icon[i]) {
                    UnityEngine.Object.Destroy(icon[i].gameObject);
                }
            }
            if (HappeningsManager.recharge_award != null) {
                foreach (DictionaryEntry data in HappeningsManager.recharge_award) {
                    // The entry whose key is not an integer is used. If there are several, the
                    // last one enumerated wins.
                    if (!IsNumber(data.Key.ToString())) {
                        res = data.Value as UnityScript.Lang.Array;
                    }
                }
            }
            for (int j = 0; j < res.length; j++) {
                UnityScript.Lang.Array reward = res[j] as UnityScript.Lang.Array;
                GenricIcon genricIcon = null;
                if (reward.length == 2) {
                    genricIcon = GenricIcon.IntiAnIcon(iconAnchor[j]);
                    icon[j] = genricIcon;
                    genricIcon.IntiFromWebFormat(reward[0].ToString(), reward[1].ToString(), true);
                    genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
                }
            }
        }
    }

    public virtual void ShouChong()
    {
        PlayerData.singleTon.PopupIapWindow();
    }

    public virtual void OpenShouChongLibao()
    {
        InitIcon();
        myTF.SetActive(true);
    }

    public virtual void CloseShouChongLibao()
    {
        myTF.SetActive(false);
    }

    /// <summary>
    /// Any parse exception returns false: "abc" and an overflowing "99999999999" give false, while
    /// "-5" gives true.
    /// </summary>
    public virtual bool IsNumber(string number)
    {
        try
        {
            int.Parse(number);
            return true;
        }
        catch (Exception)
        {
        }
        return false;
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class package : MonoBehaviour
{
    [NonSerialized]
    public static package singleTon;

    public Transform mtf;

    public virtual void Start()
    {
        // singleTon is assigned in Start, so calls made before the first Start find it null.
        singleTon = this;
    }

    public virtual void OpenPackage()
    {
        mtf.gameObject.SetActive(true);
        // The coroutine runs on this component and calls InitPackage again, even though NewPackage
        // already ran it in its own Start.
        StartCoroutine(NewPackage.singleTon.InitPackage());
    }

    public virtual void Main()
    {
    }
}
