/*
 * Keeps the player's pending gifts, keyed by id, in a singleton that survives scene loads.
 * IntiGifts replaces the whole set from a server hash, while StroageGifts merges entries into it.
 * GetGift claims one id over the network, shows the first returned equipment if there is any, and
 * then drops the id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class GiftManager : MonoBehaviour
{

    [NonSerialized]
    public static GiftManager singleTon;
    [NonSerialized]
    public static bool haveGift;
    public Dictionary<int, Gift> giftDic;

    public GiftManager()
    {
        giftDic = new Dictionary<int, Gift>();
    }

    public virtual void Awake()
    {
        // Unity's object truth test treats a destroyed earlier instance as no singleton, so this
        // instance takes over.
        if (!singleTon)
        {
            singleTon = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (singleTon != this)
            Destroy(gameObject);
    }

    public virtual void IntiGifts(Hashtable hash)
    {
        giftDic.Clear();
        StroageGifts(hash);
    }

    public virtual void StroageGifts(Hashtable hash)
    {
        if (hash.Keys.Count > 0)
            foreach (DictionaryEntry item in hash)
                if (RuntimeServices.ToBool(item.Key))
                {
                    Gift tempGift = new Gift();
                    // Each key must parse as an integer or int.Parse throws, and an id already in
                    // giftDic is overwritten.
                    tempGift.Inti(int.Parse(item.Key is string ? (string)item.Key : (string)RuntimeServices.Coerce(item.Key, typeof(string))), item.Value as Hashtable);
                    giftDic[tempGift.giftid] = tempGift;
                }
    }

    public virtual IEnumerator GetGift(int  index)
    {
        if (giftDic.ContainsKey(index))
        {
            WWWForm form = new WWWForm();
            form.AddField("gift_id", index);
            NetDataHash resultHash = new NetDataHash();
            yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/receive/gift/", form, resultHash, true));
            if (resultHash.isValid)
                if (resultHash.hash.ContainsKey("parts"))
                {
                    List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
                    if (newEqArray.Count > 0)
                    {
                        PopupManager.SetCallBack(null, string.Empty);
                        PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
                    }
                }
            // The id is dropped whether or not the request succeeded or returned parts.
            giftDic.Remove(index);
        }
        else
            giftDic.Remove(index);
    }

    public virtual void Main()
    {
    }
}
