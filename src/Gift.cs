/*
 * Holds one claimable gift parsed from a server hash: the "gift" entry is a UnityScript Array
 * whose element 0 is the type and element 1 the content, and "info" holds its text key.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable]
public class Gift
{
    public int giftid;
    public string giftType;
    public string giftContent;
    public string giftInfo;
    public string giftShard;
    [NonSerialized]
    public static string tempStr;

    public virtual void Inti(int key, Hashtable hash)
    {
        giftid = key;
        giftType = (hash["gift"] as UnityScript.Lang.Array)[0] as string;
        giftContent = (hash["gift"] as UnityScript.Lang.Array)[1] as string;
        giftInfo = hash["info"] as string;
    }
}
