/*
 * Lists purchasable goods fetched from the server as buttons, starts payments through the UC SDK
 * and shows VIP progress beside the list. OpenIapMenu refreshes VIP info, rebuilds the buttons
 * through IntiData, then shows the menu and resets its scroll. A button's key goes to
 * SendIapMessage, which asks the server for an order and hands its order id to
 * UCGameSDKBinding.Pay. The shared lastItem field links that purchase to PurchaseComplete, which
 * must run after it, since it reads lastItem. While the menu is visible, Update redraws the VIP
 * panel whenever the player's VIP level or experience changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class NewIapItem
{
    public string myIndex;
    public string myKey;
    public int gemAmount;
    public string gift;
    public float priceAmount;
    public string discript;
    public string tag;
    public string firstPurchaseGift;
    public string type;
    public static int i;
    public static string[] strs;
    /// <summary>
    /// Fills the fields from one server entry. TryParse leaves gemAmount or priceAmount at 0 when
    /// the text does not parse, and spaces are stripped from the gift string.
    /// </summary>
    public virtual void Inti(Hashtable hash)
    {
        myKey = hash["id"] as string;
        int.TryParse(hash["goods"] as string, out gemAmount);
        gift = (hash["give"] as string).Replace(" ", string.Empty);
        float.TryParse(hash["price"] as string, out priceAmount);
        discript = hash["info"] as string;
        tag = hash["tag"] as string;
        firstPurchaseGift = hash["first"] as string;
        type = hash["rtype"] as string;
    }
}

[System.Serializable]
public class IapManager : MonoBehaviour
{
    /// <summary>
    /// One instance is kept across scene loads, and later copies destroy themselves in Awake.
    /// </summary>
    public static IapManager singleTon;
    public GameObject myRoot;
    public List<NewIapItem> iapItemList;
    public Dictionary<string, NewIapItem> iapItemDic;
    public NewIapItem lastItem;
    public bool intiTest;
    public string productName;
    public Transform iapRoot;
    public UITable iapRootTable;
    public UIPanel iapPanel;
    public Vector3 iapPanelPosition;
    public Vector3 iapTablePosition;
    public IapButton iapPrefab;
    public GameObject loserGroup;
    public GameObject normalGroup;
    public GameObject winnerGroup;
    public Transform[] normalIconAnchor;
    public GenricIcon[] normalIcon;
    public int oldVipLevel;
    public int oldVipExp;
    private int i;
    private int j;
    private string str;
    private string[] strs;
    public IapManager()
    {
        iapItemList = new List<NewIapItem>();
        iapItemDic = new Dictionary<string, NewIapItem>();
        productName = string.Empty;
        // Starting at -1 means the first Update while the menu is open sees a change and
        // refreshes, unless the player's values are also -1.
        oldVipLevel = - 1;
        oldVipExp = - 1;
    }

    public static string monthCardItemName = "MonthCard";
    public static float MoneyDisplayMutiply = 1;
    public static string CSRealMoney = string.Empty;
    public virtual void Awake()
    {
        if (!singleTon)
        {
            singleTon = this;
            Object.DontDestroyOnLoad(gameObject);
        }
        else if (singleTon != this)
        Object.Destroy(gameObject);
        CSRealMoney = "元";
        // These saved positions are restored each time the menu opens.
        iapPanelPosition = iapPanel.transform.localPosition;
        iapTablePosition = iapRootTable.transform.localPosition;
    }

    public virtual void Update()
    {
        // Setting this flag, for example from the inspector, opens the menu once and then clears
        // itself.
        if (intiTest)
        {
            intiTest = false;
            StartCoroutine_Auto(OpenIapMenu());
        }
        // The VIP comparison runs only while the menu root is active, so changes made while it is
        // hidden are picked up once it is shown again.
        if (PlayerData.singleTon && myRoot.activeSelf)
        if (PlayerData.singleTon.playerVipLevel != oldVipLevel || PlayerData.singleTon.playerVipExp != oldVipExp)
        {   
            RefleshVipInfo();
            oldVipLevel = PlayerData.singleTon.playerVipLevel;
            oldVipExp = PlayerData.singleTon.playerVipExp;
        }
    }

    public virtual IEnumerator IntiData()
    {
        iapItemList.Clear();
        iapItemDic.Clear();
        {
            // Only active children are destroyed, and inactive children under the root are kept.
            IEnumerator children = UnityRuntimeServices.GetEnumerator(iapRoot);
            while (children.MoveNext())
            {
                object current = children.Current;
                if (!(current is Transform)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Transform));
                Transform child = (Transform)current;
                if (child.gameObject.activeSelf)
                {
                    Object.Destroy(child.gameObject);
                    UnityScript.Lang.UnityRuntimeServices.Update(children, child);
                }
            }
        }
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("platform", "UC");
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("platform/pay/goods/", form, resultHash, true));
        if (resultHash.isValid)
        {
            // Every Hashtable entry goes into the dictionary by id, and a repeated id replaces the
            // earlier entry. Only "exchange" and "monthcard" entries get a list entry and a
            // button.
            Array iapList = resultHash.hash["iap_list"] as Array;
            for (int i = 0; i < iapList.Count; i++)
            if (iapList[i] is Hashtable)
            {
                NewIapItem tempItem = new NewIapItem();
                tempItem.Inti(iapList[i] as Hashtable);
                iapItemDic[tempItem.myKey] = tempItem;
                if (tempItem.type == "exchange" || tempItem.type == "monthcard")
                {
                    // Zero-padded so that comparing the strings matches the numeric order: entry 7
                    // gives "00007".
                    tempItem.myIndex = i.ToString("00000");
                    iapItemList.Add(tempItem);
                    IapButton newIapButton = (IapButton) Object.Instantiate(iapPrefab);
                    newIapButton.transform.parent = iapRoot;
                    Vector3 position = newIapButton.transform.localPosition;
                    // Keeps the prefab's depth after reparenting under the list root.
                    position.z = iapPrefab.transform.localPosition.z;
                    newIapButton.transform.localPosition = position;
                    newIapButton.Inti(tempItem);
                    newIapButton.gameObject.SetActive(true);
                }
            }
        }
    }

    public virtual void SendIapMessage(string itemKey)
    {
        // Throws KeyNotFoundException if the key was not loaded by IntiData.
        StartCoroutine_Auto(SendIapMessage(iapItemDic[itemKey]));
    }

    public virtual IEnumerator SendIapMessage(NewIapItem item)
    {
        // Stored so that PurchaseComplete can later update this item.
        lastItem = item;
        if (item.type == "monthcard")
        productName = "月卡";
        else if (item.type == "gifts")
        productName = "超值礼包";
        else productName = Boo.Lang.Runtime.RuntimeServices.op_Addition(item.gemAmount, "个金条");
        WWWForm form = new WWWForm();
        NetDataHash resultHash = new NetDataHash();
        form.AddField("platform", "UC");
        // Sends the part of the device id after its first underscore: "abc_123" gives "123". With
        // no underscore, IndexOf returns -1 and the whole id is sent.
        form.AddField("p_uid", (GlobalOption.playerUdid.Substring(GlobalOption.playerUdid.IndexOf("_") + 1)));
        form.AddField("goods_id", item.myKey);
        form.AddField("count", 1);
        yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("platform/pay/order/generate/", form, resultHash, true));
        // The SDK is called only when the order request succeeded. The server callback URL is
        // built from the master server address.
        if (resultHash.isValid)
        UCGameSDKBinding.Pay(item.priceAmount, PlayerData.singleTon.playerId, PlayerData.singleTon.playerName, PlayerData.singleTon.playerLevel.ToString(), resultHash.hash["order_id"] as string, Boo.Lang.Runtime.RuntimeServices.op_Addition(GlobalOption.masterServerAd, "platform/uc/callback/"));
    }

    public virtual IEnumerator OpenIapMenu()
    {
        RefleshVipInfo();
        yield return StartCoroutine_Auto(IntiData());
        myRoot.SetActive(true);
        // The table is repositioned after activation, and one frame passes before the panel and
        // clip offsets are reset.
        iapRootTable.Reposition();
        yield return null;
        iapPanel.transform.localPosition = iapPanelPosition;
        iapRootTable.transform.localPosition = iapTablePosition;
        Vector4 clip = iapPanel.clipRange;
        // Zeroing the clip offset along with the positions starts the list scrolled back to its
        // origin.
        clip.y = 0;
        iapPanel.clipRange = clip;
        clip = iapPanel.clipRange;
        clip.x = 0;
        iapPanel.clipRange = clip;
    }

    public virtual void CloseIapMenu()
    {
        myRoot.SetActive(false);
    }

    public virtual IEnumerator PurchaseComplete()
    {
        // Clearing the first-purchase gift means the stored item no longer shows it.
        lastItem.firstPurchaseGift = string.Empty;
        PopupManager.SetCallBack(null, string.Empty);
        PopupManager.CallAsshole(string.Empty);
        // Real seconds are used, so the 3-second wait is not affected by the game's time scale.
        yield return StartCoroutine_Auto(Timer.singleTon.WaitForRealSeconds(3));
        PopupManager.CancelAsshole();
        // Running the resume handler with the flag set makes player data check for the finished
        // purchase.
        PlayerData.needCheckPurchase = true;
        yield return StartCoroutine_Auto(PlayerData.singleTon.OnApplicationPause(false));
        // This compares the item key, not its type, against the month card name.
        if (lastItem.myKey == monthCardItemName) MonthCardsManager.isPurchaseFinish = true;
    }

    public virtual void RefleshVipInfo()
    {
        // The && binds before ||. The normal group shows for a fresh player or any level below the
        // last array index. With 11 entries, level 9 is normal and level 10 shows the winner
        // group.
        if (PlayerData.singleTon.playerVipLevel == 0 && PlayerData.singleTon.playerVipExp == 0 || PlayerData.singleTon.playerVipLevel < PlayerData.singleTon.playerVipExpArray.Length-1)
        {
            loserGroup.SetActive(false);
            normalGroup.SetActive(true);
            winnerGroup.SetActive(false);
            i = 0;
            for (; i < normalIcon.Length; i++)
            if (normalIcon[i])
            Object.Destroy(normalIcon[i].gameObject);
            // Gift rewards are taken from the next VIP level.
            j = PlayerData.singleTon.playerVipLevel+1;
            i = 0;
            // Each pass first creates an icon at anchor i, then the step clause fills it with gift
            // key and content i before i advances. The count is capped by both the icon slots and
            // the number of gifts.
            for (; i < Mathf.Min(normalIcon.Length, PlayerData.singleTon.playerVipGiftArray[j].keys.Length); normalIcon[i].IntiFromWebFormat(PlayerData.singleTon.playerVipGiftArray[j].keys[i], PlayerData.singleTon.playerVipGiftArray[j].contents[i], false), i++)
            normalIcon[i] = GenricIcon.IntiAnIcon(normalIconAnchor[i]);
        }
        else
        {
            loserGroup.SetActive(false);
            normalGroup.SetActive(false);
            winnerGroup.SetActive(true);
        }
    }
}
