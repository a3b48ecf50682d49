/*
 * Keeps a persistent game clock in step with the server and drives time-based player state: energy
 * regeneration, PvP attempts, buff and gacha countdowns, taxes and day-change resets. Timer.Update
 * measures real elapsed time into the shared static deltaRealTime and advances serverTime, energy
 * and every countdown by it. LocalTimePlus and WaitForRealSeconds reuse that delta to step a
 * second clock in 10-second jumps and fire the day-change calls. Server time comes from the
 * sys/time/ request, and a set of timestamps is saved and restored as "{next}"-separated text by
 * ExportTimeData and ImportTimeData. The smaller components forward a refill click, remove their
 * own object on Awake, or shift a UI element once at start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Forwards a UI click straight to PlayerData.singleTon.PlayerWantToRefill.
/// </summary>
[Serializable]
public class StaticUIRefillButton : MonoBehaviour
{
    public void OnClick()
    {
        PlayerData.singleTon.PlayerWantToRefill();
    }
}
/// <summary>
/// Destroys its whole GameObject as soon as Awake runs, so the object never stays in a running
/// scene.
/// </summary>
[Serializable]
public class ThisIsUsedOnlyForEditor : MonoBehaviour
{
    public void Awake()
{
Destroy(gameObject);
}
}
/// <summary>
/// Serializable holder for the money, gems and equipment part of a gift; Timer keeps one instance
/// in todayGift.
/// </summary>
[Serializable]
public class GiftData
{
public int giftMoney;
public int giftGems;
public EquipInstance part;}

/// <summary>
/// A named buff countdown; leftTime holds a number as text, which Timer parses with double.Parse
/// every frame, so it must stay a parseable number.
/// </summary>
[Serializable]
public class Buff{
	public string key;
	public string leftTime;
}

/// <summary>
/// Single persistent clock component; much of its state is static so other code can read it without
/// an instance reference.
/// </summary>
[Serializable]
public class Timer : MonoBehaviour
{
	[NonSerialized]
	public static Timer singleTon;
    [NonSerialized]
    public static bool timeDataReady;

    [NonSerialized]
    public static bool timeNotRefleshing = true;

    [NonSerialized]
    public static DateTime serverTime;

    public string serverTimeStr;

    [NonSerialized]
    public static DateTime lastServerTime = DateTime.ParseExact("1985-07-07-07-07-07", "yyyy-MM-dd-HH-mm-ss", null);

    [NonSerialized]
    public static DateTime lastFrameServerTimeToLocalTime = DateTime.ParseExact("1985-07-07-07-07-07", "yyyy-MM-dd-HH-mm-ss", null);

    [NonSerialized]
    public static DateTime serverTimeToLocalTime = DateTime.ParseExact("1985-07-07-07-07-07", "yyyy-MM-dd-HH-mm-ss", null);

    [NonSerialized]
    public static float deltaRealTime;

    public double lastRealTime;
    
    /// <summary>
    /// Saved and restored as the first field of ExportTimeData/ImportTimeData.
    /// </summary>
    public DateTime lastAddEnergyTime;

    [NonSerialized]
    public static float energyPreSecond = 0.00277778f;

    public double timeToNextEnergyPoint;

    [NonSerialized]
    public static float battleEnergyPreSecond = 0.00277778f;

    public double timeToNextBattleEnergyPoint;

    public DateTime lastGiftTime;

    public int giftContinues = 0;

    public bool canGetGift = false;

    public GiftData todayGift = new GiftData();

    public DateTime lastPvpTime;
    
    public int pvpRemainTime;
    
    public string pvpRemainTimeToSting;
	
	private int pvpTimeEveryDay = 5;
	
    public int buyPvpGemCount = 0;
    
    public DateTime lastTaxTime;

    public float timeFormLastTax = 0;

    public DateTime lastForceTaxTime;

    public bool couldForceTax = false;
	
	public Buff[] playerBuffs;

    public double[] freegacha;

    public float pvpCd = 0;
   
    [NonSerialized]
    public static double freewar;
	

    public void Awake()
    {
		if (!singleTon)
		{
			singleTon = this;
            DontDestroyOnLoad(gameObject);
		}
		else if(singleTon != this)
		{
			Destroy(gameObject);
		}
		
    }

    public void Start()
    {
        StartCoroutine(LocalTimePlus());
    }

    public void Update()
    {
        if(Application.loadedLevelName=="Start" || Application.loadedLevelName == "donghua")
        {
            return;
        }

        deltaRealTime = (float)(Time.realtimeSinceStartup - lastRealTime);

        lastRealTime = Time.realtimeSinceStartup;

        serverTime = serverTime.AddSeconds(deltaRealTime);

		if(PlayerData.singleTon != null)
		{
	        if (PlayerData.singleTon.playerEnergy < PlayerData.singleTon.playerEnergyMax)
	        {
	            timeToNextEnergyPoint = (Mathf.Ceil((float)PlayerData.singleTon.playerEnergy) - PlayerData.singleTon.playerEnergy) / energyPreSecond;

	            PlayerData.singleTon.playerEnergy += deltaRealTime * energyPreSecond;

	            if (PlayerData.singleTon.playerEnergy > PlayerData.singleTon.playerEnergyMax)
	                PlayerData.singleTon.playerEnergy = PlayerData.singleTon.playerEnergyMax;
	        }
	        else
	        {
	            // A large value that marks energy as full.
	            timeToNextEnergyPoint = 99999;
	        }

	        if (PlayerData.singleTon.playerBattleEnergy < PlayerData.singleTon.playerBattleEnergyMax)
	        {
	            timeToNextBattleEnergyPoint = (Mathf.Ceil((float)PlayerData.singleTon.playerBattleEnergy) - PlayerData.singleTon.playerBattleEnergy) / battleEnergyPreSecond;

	            PlayerData.singleTon.playerBattleEnergy += deltaRealTime * battleEnergyPreSecond;

	            if (PlayerData.singleTon.playerBattleEnergy > PlayerData.singleTon.playerBattleEnergyMax)
	                PlayerData.singleTon.playerBattleEnergy = PlayerData.singleTon.playerBattleEnergyMax;
	        }
	        else
	        {
	            timeToNextBattleEnergyPoint = 99999;
	        }
		}

        if (pvpCd > 0)
        {
            pvpCd -= deltaRealTime;
            if (pvpCd < 0)
            {
                pvpCd = 0;
            }
        }

        // Each buff still above zero counts down by the frame delta; a result below zero is
        // written as "0", so expired buffs stay at zero.
        for (var i = 0; i < playerBuffs.Length; i++)
        {
			double time = double.Parse( playerBuffs[i].leftTime);
			
			if (time > 0)
            {
				time-=deltaRealTime;
				if(time<0) playerBuffs[i].leftTime = "0";
				else playerBuffs[i].leftTime = "" + time;
				
				
            }
        }

        for (var i = 0; i < freegacha.Length; i++)
        {
            if (freegacha[i] > 0)
            {
                freegacha[i]-=deltaRealTime;

                if (freegacha[i] < 0)
                {
                    freegacha[i] = 0;
                }
            }
        }

        // freewar counts down through a float cast and is held at zero or above.
        freewar = Mathf.Max(0, (float)(freewar - deltaRealTime));
    }

    public void SetBuffs(Hashtable hash,bool needReset)
    {
        
		if(needReset)
		{
			for (var i = 0; i < playerBuffs.Length; i++)
			{
				playerBuffs[i].leftTime = "0";
				
			}
		}
		foreach (DictionaryEntry item in hash)
		{
			SetBuffTime((string)item.Key,float.Parse((string)item.Value));
		}
    }

	public void SetBuffTime(string type, float time)
	{
		 for (var i = 0; i < playerBuffs.Length; i++)
        {
            if (playerBuffs[i].key == type)
            {
				playerBuffs[i].leftTime = "" + time;
				break;
			}
		}
		
	}
	
	public float GetBuffTime(string type)
	{
        var i = 0;
		
		while(i < playerBuffs.Length)
        {
            if (playerBuffs[i].key == type)
            {
				return (float)(double.Parse(playerBuffs[i].leftTime));
			}
			i++;
		}
		return 0;
		
	}

    public void OnApplicationFocus()
    {
        if (Application.loadedLevel == 0)
            return;

        StartCoroutine(RefleshTime());
    }

    public  IEnumerator RefleshTimeWithAsshole()
    {
			
       yield return null;
   }
   
    public IEnumerator GetServerTime()
    {
            PopupManager.SetCallBack(null, "");
			
            PopupManager.CallAsshole("");
			
            WWW w = new WWW(GlobalOption.serviceAd + "sys/time/");
            yield return w;
			
        if (string.IsNullOrEmpty(w.error))//有网络
        {
            Hashtable hash = JSON.ParseJSON(w.text);

            var netTime = hash["result"] as string;
			
			GetServerTime(netTime);
           
        }
       
		PopupManager.CancelAsshole();
    }
	
    public void GetServerTime(string str)
    {
            try
            {
                serverTime = DateTime.ParseExact(str, "yyyy-MM-dd-HH-mm-ss", null);

                serverTimeToLocalTime = serverTime;

                // lastFrameServerTimeToLocalTime still having the year from its static initializer
                // means no time has been set yet; seeding it here keeps LocalTimePlus from
                // reporting a day change on its first step.
                if (lastFrameServerTimeToLocalTime.Year == 1985)
                    lastFrameServerTimeToLocalTime = serverTimeToLocalTime;

                serverTimeStr = serverTimeToLocalTime.ToString("yyyy-MM-dd");
            }
            catch (Exception)
            {
                Debug.Log("时间转换失败 " + str);
            }
    }

    public IEnumerator RefleshTime()
    {
      yield return null;
    }

    public void GetGift()
    {
        if (canGetGift)
        {
            canGetGift = false;
            Debug.Log("TODO");
        }
    }

    public void Taxed()
    {
        lastTaxTime = serverTime;
        timeFormLastTax = 0;
    }

    public void WarTaxed()
    {
        lastForceTaxTime = serverTime;
        couldForceTax = false;
    }

    public IEnumerator  TryBuyingPvpCount()
    {
            PopupManager.SetCallBack(gameObject, "ConfirmBuyingPvpCount");

			PopupManager.CallAsshole("");
            WWWForm form = new WWWForm();
			form.AddField("uid",PlayerData.singleTon.playerId);
			form.AddField("token",PlayerData.singleTon.playerToken);
			form.AddField("v",GlobalOption.playerVersion);
            WWW w = new WWW(GlobalOption.serviceAd + "user/buy_pvp_gems/",form);
            yield return w;
			
			PopupManager.CancelAsshole();
            try
            {
                Hashtable hash = JSON.ParseJSON(w.text);
                buyPvpGemCount = int.Parse((string)hash["data"]);
            }
            catch (Exception)
            {
                timeNotRefleshing = true;
                PlayerData.singleTon.NetSuck(true);
            }

            PopupManager.CallPopupTwoButtons("", LocLang.GetLocString("Timer_AddBattletimes").Replace("{num}", "" + buyPvpGemCount), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
    }
	
    public void ConfirmBuyingPvpCount(string str)
    {
        if (str == LocLang.GetLocString("_Yes"))
        {
            if (PlayerData.singleTon.AddOrConsumeGem(-buyPvpGemCount))
            {
                AddPvpCount(1);
                PopupManager.SetCallBack(null, "");
                                      
				WWWForm form = new WWWForm();
				form.AddField("uid",PlayerData.singleTon.playerId);
				form.AddField("token",PlayerData.singleTon.playerToken);
				form.AddField("v",GlobalOption.playerVersion);
				
				WWW w = new WWW(GlobalOption.serviceAd + "user/buy_pvp/",form);
            }
        }
    }

    public bool ConsumePvpCount()
    {
        if (pvpRemainTime > 0)
        {
            pvpRemainTime--;
            lastPvpTime = serverTime;
            pvpRemainTimeToSting = "" + pvpRemainTime;
            return true;
        }
        else
        {
            PopupManager.SetCallBack(null, "");
            PopupManager.CallPopupOneButton("", LocLang.GetLocString("Timer_NoBattletimes"), "OK");
            return false;
        }
    }

    public void AddPvpCount(int count)
    {
        if (count > 0)
            pvpRemainTime += count;
		
        pvpRemainTimeToSting = "" + pvpRemainTime;
		
    }

    public void ImportTimeData(string data)
    {
        string[] strs;
        strs = System.Text.RegularExpressions.Regex.Split(data, "{next}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        

        if (strs.Length >= 1)
        {
            try
            {
                lastAddEnergyTime = DateTime.ParseExact(strs[0], "yy-MM-dd-HH-mm-ss", null);
            }
            catch (Exception)
            {
                
            }
        }

        if (strs.Length >=3)
        {
            try
            {
                lastGiftTime = DateTime.ParseExact(strs[1], "yy-MM-dd-HH-mm-ss", null);
                giftContinues = int.Parse(strs[2]);
            }
            catch (Exception)
            {
                
            }
        }

        if (strs.Length >= 5)
        {
            try
            {
                lastPvpTime = DateTime.ParseExact(strs[3], "yy-MM-dd-HH-mm-ss", null);
                pvpRemainTime = int.Parse(strs[4]);
                pvpRemainTimeToSting = "" + pvpRemainTime;
            }
            catch (Exception)
            {

            }
        }

        if (strs.Length >= 7)
        {
            try
            {
                lastTaxTime = DateTime.ParseExact(strs[5], "yy-MM-dd-HH-mm-ss", null);

                lastForceTaxTime = DateTime.ParseExact(strs[6], "yy-MM-dd-HH-mm-ss", null);
            }
            catch (Exception)
            {

            }

        }
        // Set even when some or all fields failed to parse.
        timeDataReady = true;
    }

    public string ExportTimeData()
    {
        string data = null;
        data += lastAddEnergyTime.ToString("yy-MM-dd-HH-mm-ss");

        data += "{next}" + lastGiftTime.ToString("yy-MM-dd-HH-mm-ss") + "{next}" + giftContinues;

        data += "{next}" + lastPvpTime.ToString("yy-MM-dd-HH-mm-ss") + "{next}" + pvpRemainTime;

        data += "{next}" + lastTaxTime.ToString("yy-MM-dd-HH-mm-ss") + "{next}" + lastForceTaxTime.ToString("yy-MM-dd-HH-mm-ss");

        return data;
    }
	
	
    public IEnumerator LocalTimePlus()
    {
        while (true)
        {
            yield return StartCoroutine(WaitForRealSeconds(10));

            serverTimeToLocalTime = serverTimeToLocalTime.AddSeconds(10);

            if (serverTimeToLocalTime.Day != lastFrameServerTimeToLocalTime.Day)
            {
                Debug.Log("bobojigegege");
                LevelManager.singleTon.ReSetDailyReBattleTim();
                ShopManager.singleTon.ResetAmmItemBuyCount();
                WarningManager.singleTon.dayPass();
                QianDaoJiangLiMessage.singleTon.updataDayValue();

                canGetGift = true;
            }

            lastFrameServerTimeToLocalTime = serverTimeToLocalTime;
            serverTimeStr = serverTimeToLocalTime.ToString("yyyy-MM-dd");
        }
    }
	
    public IEnumerator WaitForRealSeconds(float length)
    {
        double totalTime = 0;

        while(true)
        {
            yield return null;

            totalTime += deltaRealTime;
            if (totalTime >= length)
            {
                break;
            }
        }
    }

    public void SetFreeGachaTime(Hashtable data)
    {
        freegacha = new double[2];
        double.TryParse((string) data["gem_draw_1"], out freegacha[0]);
        double.TryParse((string) data["voucher_draw"], out freegacha[1]);
    }

}
/// <summary>
/// Hides myBtn and moves this object once at start by maxAdjust ×
/// StaticUIManager.uiAdjustForLongerScreen, along z when moveZ is set and otherwise along y; for
/// example 200 × 0.5 gives 100 units.
/// </summary>
[Serializable]
public class UIAdjustForLongerScreen : MonoBehaviour
{
    public float maxAdjust;
    public bool moveZ;
	public GameObject myBtn;
/// <summary>
/// Sets the default of 200; values serialized on the component replace it after construction.
/// </summary>
public UIAdjustForLongerScreen()
{
maxAdjust = 200;
}
    public void Start()
    {
		
           myBtn.SetActive(false);
        if (moveZ)
        {
            Vector3 position = this.transform.localPosition;
            position.z = this.transform.localPosition.z + maxAdjust * StaticUIManager.uiAdjustForLongerScreen;
            this.transform.localPosition = position;
        }
        else
        {
            Vector3 position = this.transform.localPosition;
            position.y = this.transform.localPosition.y + maxAdjust * StaticUIManager.uiAdjustForLongerScreen;
            this.transform.localPosition = position;
        }

        // Removes only this component, so the object keeps its new position and the shift cannot
        // be applied twice.
        Destroy(this);
    }
}
