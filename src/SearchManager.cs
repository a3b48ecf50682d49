/*
 * Drives the repeated-run panel. It fetches per-run rewards, fuel cost and remaining runs from the
 * server and lets the player pick a run count from 1 to 10. It shows totals scaled by that count
 * and sends either the runs or a purchase of 10 more. The count and totals live in the fields, and
 * each handler that changes them ends with RefleshIncomeInfo. Popup answers come back by method
 * name, through PopupManager.SetCallBack, to StartSearchListener and ClickBuySearchTimeListener.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SearchManager : MonoBehaviour
{
    public int curSearchTime = 1;
    public int oneTimeXp;
    public int oneTimeMoney;
    public int oneTimeFuel = 5;
    public int timesLeft;
    [NonSerialized]
    public static float buyTimeCost;
    public UILabel searchLabel;
    public UILabel searchLeftLabel;
    public UILabel searchIncomeLabel_1;
    public UILabel searchIncomeLabel_2;
    public UILabel searchIncomeLabel_3;
    public GameObject searchPartGroup;
    public UIPanel searchPartPanel;
    public GameObject levelUpGo;
    public UILabel levelUpTitle;
    public TextMesh levelUpInfo;
    public UISprite levelUpSprite;
    public GameObject levelUpAnim;
    public GameObject searchResultGo;
    public UITable searchResultTable;
    public UIPanel searchResultPanel;
    public UILabel searchResultText;
    public GameObject searchResultAnim;
    public SearchPartDisplayer searchLootPrefab;
    public Vector3 searchResultPosition;
    public virtual IEnumerator Start()
    {
        yield return StartCoroutine(GetSearchIncome());
        // Start waits for the income request to finish before it records the result panel's
        // position.
        searchResultPosition = searchResultPanel.transform.localPosition;
    }

    public virtual IEnumerator GetSearchIncome()
    {
        bool getInfoComplete = default(bool);
        // Retries until a valid response arrives, with no limit on attempts.
        while (!getInfoComplete)
        {
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/info/", form, resultHash, true));
            if (resultHash.isValid)
            {
                // Values are parsed as float and then truncated, so "12.7" becomes 12.
                oneTimeXp = (int)float.Parse(resultHash.hash["exp_earning"] as string);
                oneTimeMoney = (int)float.Parse(resultHash.hash["money_earning"] as string);
                oneTimeFuel = (int)float.Parse(resultHash.hash["sp_expend"] as string);
                timesLeft = (int)float.Parse(resultHash.hash["remain_times"] as string);
                RefleshIncomeInfo();
                getInfoComplete = true;
            }
        }
    }

    public virtual void SearchTimeAdd()
    {
        curSearchTime++;
        // The count is capped at 10, then at timesLeft, but never below 1. With timesLeft 3 and
        // the count at 3, it goes to 4 and then back to 3; with timesLeft 0 it stays at 1.
        if (curSearchTime >= 10)
            curSearchTime = 10;
        if (curSearchTime >= timesLeft)
            curSearchTime = Mathf.Max(1, timesLeft);
        RefleshIncomeInfo();
    }

    public virtual void SearchTimeSub()
    {
        curSearchTime--;
        if (curSearchTime <= 1)
            curSearchTime = 1;
        RefleshIncomeInfo();
    }

    public virtual void SearchTimeMax()
    {
        curSearchTime = Mathf.Clamp(timesLeft, 1, 10);
        RefleshIncomeInfo();
    }

    public virtual void SearchTimeMin()
    {
        curSearchTime = 1;
        RefleshIncomeInfo();
    }

    public virtual void RefleshIncomeInfo()
    {
        searchLabel.text = String.Empty + curSearchTime;
        searchIncomeLabel_1.text = LocLang.GetLocString("RaidLevelDisplayer_oil") + " " + oneTimeFuel * curSearchTime;
        searchIncomeLabel_2.text = LocLang.GetLocString("SearchManager_GetMoney") + "\n" + oneTimeMoney * curSearchTime;
        searchIncomeLabel_3.text = LocLang.GetLocString("PartManagement_GetExp") + "\n" + oneTimeXp * curSearchTime;
        searchLeftLabel.text = LocLang.GetLocString("SearchManager_Time").Replace("{0}", String.Empty + timesLeft);
    }

    public virtual IEnumerator StartSearch()
    {
        // A count of zero, or one above the remaining runs, stops here with a notice and sends no
        // request.
        if (curSearchTime > timesLeft || curSearchTime == 0)
        {
            PopupManager.SetCallBack(gameObject, "StartSearchListener");
            PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("SearchManager_NoTimeLeft"), "OK");
            yield break;
        }
        // Energy for all runs is taken through AddOrConsumeEnergy before the request, for example
        // 5 fuel × 3 runs = 15. If that call returns false, nothing is sent.
        if (PlayerData.singleTon.AddOrConsumeEnergy(-oneTimeFuel * curSearchTime))
        {
            WWWForm form = new WWWForm();
            form.AddField("times", curSearchTime);
            NetDataHash resultHash = new NetDataHash();
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/", form, resultHash, true));
            if (resultHash.isValid)
            {
                AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_Search"));
                curSearchTime = 1;
                // TryParse writes 0 to timesLeft when the field is missing or is not a number.
                int.TryParse(resultHash.hash["remain_times"] as string, out timesLeft);
                RefleshIncomeInfo();
            }
        }
    }

    public virtual void StartSearchListener(string str)
    {
        if (str == LocLang.GetLocString("SearchManager_BuyTimes"))
            ClickBuySearchTime();
    }

    public virtual void CloseSearchResultGroup()
    {
        foreach (Transform child in searchResultTable.transform)
        {
            Destroy(child.gameObject);
        }
        searchResultGo.SetActive(false);
    }

    public virtual void CloseLevelUpGroup()
    {
        levelUpGo.SetActive(false);
    }

    public virtual void ClickBuySearchTime()
    {
        PopupManager.SetCallBack(gameObject, "ClickBuySearchTimeListener");
        // The dialog shows buyTimeCost × 10 unrounded, as the price of a batch of 10 runs.
        PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("SearchManager_CSAskBuyTimes").Replace("{0}", String.Empty + buyTimeCost * 10), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
    }

    public virtual IEnumerator ClickBuySearchTimeListener(string str)
    {
        // The charge is rounded up: with buyTimeCost 1.25 the dialog says 12.5 and 13 gems are
        // taken. Gems are deducted before the request, and the answer is compared with the
        // localized "_Yes" text.
        if (str == LocLang.GetLocString("_Yes") && PlayerData.singleTon.AddOrConsumeGem((int)(-Mathf.Ceil(buyTimeCost * 10))))
        {
            WWWForm form = new WWWForm();
            NetDataHash resultHash = new NetDataHash();
            form.AddField("times", 10);
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/buy_mopup/", form, resultHash, true));
            if (resultHash.isValid)
            {
                timesLeft = int.Parse(resultHash.hash["remain_times"] as string);
                RefleshIncomeInfo();
            }
        }
    }
}
