/*
 * Holds the player's union membership, plus union rules parsed from server config, in one
 * persistent component. Awake keeps the first instance across scene loads and destroys later
 * copies. Update counts the three cooldowns down in real time. ResetUnionData clears membership
 * and calls ChatManager.LeaveUnion, and FuckedOffFromUnion also returns to the Menu scene when a
 * union-related scene is open. DealUnionConfig converts the static config Hashtables into the
 * numeric fields.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class PlayerUnionData : MonoBehaviour
{
    [NonSerialized]
    public static PlayerUnionData singleTon;
    public string playerUnionId;
    public string playerUnionName;
    public int playerUnionLevel;
    public int playerUnionExp;
    public string playerUnionOffice;
    public int playerUnionMembersCount;
    public int[] unionMemberMax;
    public int playerUnionDkp;
    public int playerUnionTotalDkp;
    public double playerUnionAlmsCD;
    public int playerUnionAlmsID;
    public double playerUnionSupplyCD;
    public double playerUnionJoinCD;
    public string playerUnionAnnc;
    public int unionRequireLevel;
    public int unionLevelMax;
    public int creatUnionGem;
    public int creatUnionMoney;
    public int inverseUnionMoney;
    public int inverseUnionMoneyDkp;
    public int inverseUnionGem;
    public int inverseUnionGemDkp;
    [NonSerialized]
    public static Hashtable unionConfigGuild;
    [NonSerialized]
    public static Hashtable unionConfigSupply;
    [NonSerialized]
    public static Hashtable unionConfigAlms;
    [NonSerialized]
    public static Hashtable unionConfigCity;
    [NonSerialized]
    public static Hashtable unionInfo;
    public PlayerUnionData()
    {
        playerUnionLevel = -1;
        playerUnionExp = -1;
    }

    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else
            if (singleTon != this)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // The cooldowns are not clamped, so they keep falling below zero once they expire.
        playerUnionAlmsCD -= Timer.deltaRealTime;
        playerUnionSupplyCD -= Timer.deltaRealTime;
        playerUnionJoinCD -= Timer.deltaRealTime;
    }

    public virtual void FuckedOffFromUnion()
    {
        // The scene check only decides whether to load Menu and show the popup; the data reset
        // below runs in every case.
        if (Application.loadedLevelName.Contains("Union") || Application.loadedLevelName == "DaTing" || Application.loadedLevelName == "DongTai")
        {
            StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
            PopupManager.SetCallBack(null, string.Empty);
            PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_Fuckedoff"), "OK");
        }
        ResetUnionData();
    }

    /// <summary>
    /// playerUnionJoinCD is not cleared here, so a running join cooldown survives a reset.
    /// </summary>
    public virtual void ResetUnionData()
    {
        playerUnionId = string.Empty;
        playerUnionName = string.Empty;
        playerUnionLevel = -1;
        playerUnionExp = -1;
        playerUnionOffice = string.Empty;
        playerUnionDkp = 0;
        playerUnionTotalDkp = 0;
        playerUnionAlmsCD = 0;
        playerUnionSupplyCD = 0;
        playerUnionMembersCount = 0;
        ChatManager.LeaveUnion();
    }

    public virtual void DealUnionConfig()
    {
        if (unionConfigGuild != null)
        {
            unionRequireLevel = int.Parse(unionConfigGuild["unlock_lv"] as string);
            unionLevelMax = int.Parse(unionConfigGuild["maxlv"] as string);
            // Example: create_cost "gem100,money5000" splits on the comma into creatUnionGem 100
            // and creatUnionMoney 5000. Likewise, invest_money "1000,10" gives inverseUnionMoney
            // 1000 and inverseUnionMoneyDkp 10. A missing key yields null, and int.Parse then
            // throws.
            string createCost = unionConfigGuild["create_cost"] as string;
            string[] createCostParts = Regex.Split(createCost, ",", RegexOptions.IgnoreCase);
            creatUnionGem = int.Parse(createCostParts[0].Replace("gem", string.Empty));
            creatUnionMoney = int.Parse(createCostParts[1].Replace("money", string.Empty));
            string investMoney = unionConfigGuild["invest_money"] as string;
            string[] investMoneyParts = Regex.Split(investMoney, ",", RegexOptions.IgnoreCase);
            inverseUnionMoney = int.Parse(investMoneyParts[0]);
            inverseUnionMoneyDkp = int.Parse(investMoneyParts[1]);
            string investGem = unionConfigGuild["invest_gem"] as string;
            string[] investGemParts = Regex.Split(investGem, ",", RegexOptions.IgnoreCase);
            inverseUnionGem = int.Parse(investGemParts[0]);
            inverseUnionGemDkp = int.Parse(investGemParts[1]);
        }
        if (unionConfigSupply != null)
        {
            // The array size depends on unionLevelMax, so the guild block above must have filled
            // it first; otherwise it is 0 and the array has one slot. With maxlv 5 there are six
            // slots, 0 to 5, read from supply entries keyed "0" to "5". A level with no entry or
            // no max_mber keeps 0.
            unionMemberMax = new int[unionLevelMax + 1];
            for (int i = 0; i < unionMemberMax.Length; i++)
            {
                if (unionConfigSupply.Contains(String.Empty + i) && ((Hashtable)unionConfigSupply[String.Empty + i]).Contains("max_mber"))
                    unionMemberMax[i] = int.Parse(((Hashtable)unionConfigSupply[String.Empty + i])["max_mber"] as string);
            }
        }
    }
}
