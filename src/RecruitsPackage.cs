/*
 * Drives a day-by-day reward panel that persists across scene loads as a single instance. Opening
 * it shows its camera and starts a coroutine. The coroutine fetches the per-day reward tables once
 * and caches them in InfoList under integer day keys. It then colours each day's button from the
 * static novice_gift_status array and fills in each day's reward icons. Claiming a day posts that
 * day to the server and, on success, marks its status as claimed and disables its button. The
 * button and label arrays and IconList are indexed by day minus one and must match the status
 * array in length.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class RecruitsPackage : UnityEngine.MonoBehaviour
{
    public static RecruitsPackage singleTon;
    /// <summary>
    /// Static gate shared by all instances: true means the reward tables still need fetching. It
    /// stays false after a valid response, so later openings use the cache.
    /// </summary>
    public static bool GetInfoList = true;
    /// <summary>
    /// Static per-day status, indexed by day minus one: 0 shows a locked button, 1 a claimable one,
    /// and any other value a claimed one. It must be assigned before SetButton runs.
    /// </summary>
    public static UnityScript.Lang.Array novice_gift_status;
    public System.Collections.Generic.List<IconShowTF> IconList;
    public System.Collections.Generic.Dictionary<int, System.Collections.Hashtable> InfoList;
    public UnityEngine.GameObject myCamera;
    public int recevieGiftDays;
    public UILabel[] dayLabel;
    public UILabel topLabel;
    public UILabel downLabel;
    public UISprite[] buttonBG;
    public UILabel[] buttonLabel;

    public RecruitsPackage()
    {
        this.IconList = new System.Collections.Generic.List<IconShowTF>();
        this.InfoList = new System.Collections.Generic.Dictionary<int, System.Collections.Hashtable>();
    }

    public void Awake()
    {
        // Unity's Object bool conversion treats a destroyed instance as absent, so a fresh object
        // can take over; any other duplicate destroys itself.
        if (!RecruitsPackage.singleTon)
        {
            RecruitsPackage.singleTon = this;
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public void Start()
    {
        this.topLabel.text = LocLang.GetLocString("yao_7DayQianDaoJiangLi");
        this.downLabel.text = LocLang.GetLocString("yao_7DayZhuShi");
        for (int index = 0; index < this.dayLabel.Length; index++)
        {
            // Each label gets its 1-based day number in place of {1}, so index 2 gives 3; labels
            // start gray.
            this.dayLabel[index].text = LocLang.GetLocString("yao_7DayQianDao").Replace("{1}", (index + 1).ToString());
            this.dayLabel[index].color = UnityEngine.Color.gray;
        }
    }

    public System.Collections.IEnumerator GetRecruitsPackageInfo()
    {
        // The flag is cleared before the request and restored after an invalid response, so a
        // later opening can request again.
        if (RecruitsPackage.GetInfoList)
        {
            RecruitsPackage.GetInfoList = false;
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();
            NetDataHash resultHash = new NetDataHash();
            yield return this.StartCoroutine(NetDatatransformer.singleTon.SendData("activity/novice_gift_info/", form, resultHash, true));
            if (resultHash.isValid)
            {
                // Only entries whose value is a Hashtable are kept. Each key is coerced to string
                // and parsed as the day, so key "3" becomes InfoList[3]. A non-numeric key throws,
                // and Dictionary.Add throws if that day is already present.
                System.Collections.IEnumerator entries = UnityRuntimeServices.GetEnumerator(resultHash.hash);
                while (entries.MoveNext())
                {
                    System.Collections.DictionaryEntry de = (System.Collections.DictionaryEntry)entries.Current;
                    if (RuntimeServices.EqualityOperator(de.Value.GetType(), typeof (System.Collections.Hashtable)))
                    {
                        object key = de.Key;
                        if (!(key is string))
                        {
                            key = RuntimeServices.Coerce(key, typeof (string));
                        }
                        this.InfoList.Add(int.Parse((string)key), de.Value as System.Collections.Hashtable);
                    }
                }
            }
            else
            {
                RecruitsPackage.GetInfoList = true;
                // On a failed request the buttons still refresh from the cached status, but icons
                // are skipped because InfoList may be empty.
                this.SetButton();
                yield break;
            }
            this.SetButton();
            this.SetIcon();
        }
        else
        {
            this.SetButton();
            this.SetIcon();
        }
    }

    public void SetButton()
    {
        // The loop runs over the status array, so buttonBG and buttonLabel need at least as many
        // entries.
        for (int index = 0; index < RecruitsPackage.novice_gift_status.length; index++)
        {
            object status = RecruitsPackage.novice_gift_status[index];
            if (!(status is string))
            {
                status = RuntimeServices.Coerce(status, typeof (string));
            }
            if (int.Parse((string)status) == 0)
            {
                this.buttonBG[index].spriteName = "smallbutton_blue";
                // Turning off the collider stops the button from receiving clicks while it is
                // locked or claimed.
                this.buttonBG[index].gameObject.collider.enabled = false;
                this.buttonLabel[index].text = LocLang.GetLocString("yao_7DayWeiDaDao");
                this.buttonLabel[index].color = UnityEngine.Color.gray;
            }
            else
            {
                object claimStatus = RecruitsPackage.novice_gift_status[index];
                if (!(claimStatus is string))
                {
                    claimStatus = RuntimeServices.Coerce(claimStatus, typeof (string));
                }
                if (int.Parse((string)claimStatus) == 1)
                {
                    this.buttonBG[index].spriteName = "smallbutton_red";
                    this.buttonLabel[index].text = LocLang.GetLocString("yao_7DayLingQu");
                    this.buttonLabel[index].color = UnityEngine.Color.white;
                    this.buttonBG[index].gameObject.collider.enabled = true;
                }
                else
                {
                    this.buttonBG[index].spriteName = "smallbutton_blue";
                    this.buttonBG[index].gameObject.collider.enabled = false;
                    this.buttonLabel[index].text = LocLang.GetLocString("yao_7DayYiLingQu");
                    this.buttonLabel[index].color = UnityEngine.Color.gray;
                }
            }
        }
    }

    public void SetIcon()
    {
        for (int index = 0; index < this.IconList.Count; index++)
        {
            // IconList entry i shows day i+1; a day missing from InfoList raises
            // KeyNotFoundException.
            System.Collections.Hashtable dayRewards = this.InfoList[index + 1];
            int slot = 0;
            GenricIcon thisIcon = null;
            // A day has up to four rewards stored as tpN and vN pairs. Missing pairs are skipped,
            // and slot packs the present ones into consecutive afm slots.
            for (int i = 1; i <= 4; i++)
            {
                if (dayRewards.Contains("tp" + i))
                {
                    // Example: a day with only tp1 and tp3 fills afm[0] and afm[1], leaving later
                    // slots untouched.
                    thisIcon = GenricIcon.IntiAnIcon(this.IconList[index].afm[slot]);
                    object typeValue = dayRewards["tp" + i];
                    if (!(typeValue is string))
                    {
                        typeValue = RuntimeServices.Coerce(typeValue, typeof (string));
                    }
                    object amountValue = dayRewards["v" + i];
                    if (!(amountValue is string))
                    {
                        amountValue = RuntimeServices.Coerce(amountValue, typeof (string));
                    }
                    thisIcon.IntiFromWebFormat((string)typeValue, (string)amountValue, true);
                    thisIcon.info.gameObject.transform.localScale = new UnityEngine.Vector3(18f, 18f, 1f);
                    slot++;
                }
            }
        }
    }

    public void CloseRecruitsPackage()
    {
        this.myCamera.SetActive(false);
    }

    public void OpenRecruitsPackage()
    {
        this.myCamera.SetActive(true);
        WarningManager.RemoveWarning("7daygift");
        this.StartCoroutine(this.GetRecruitsPackageInfo());
    }

    public System.Collections.IEnumerator ReceiveGift(int dayValue)
    {
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        NetDataHash resultHash = new NetDataHash();
        // dayValue is the 1-based day; it is sent as award_days and also indexes the arrays as
        // dayValue minus one.
        form.AddField("award_days", dayValue.ToString());
        yield return this.StartCoroutine(NetDatatransformer.singleTon.SendData("activity/novice_gift_recv/", form, resultHash, true));
        if (resultHash.isValid)
        {
            // Status "2" is written locally so a later SetButton keeps showing this day as claimed
            // without refetching; a failed request leaves everything unchanged.
            RecruitsPackage.novice_gift_status[dayValue - 1] = "2";
            this.buttonBG[dayValue - 1].spriteName = "smallbutton_blue";
            this.buttonBG[dayValue - 1].gameObject.collider.enabled = false;
            this.buttonLabel[dayValue - 1].text = LocLang.GetLocString("yao_7DayYiLingQu");
            this.buttonLabel[dayValue - 1].color = UnityEngine.Color.gray;
        }
    }
}
