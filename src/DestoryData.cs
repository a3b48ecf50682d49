/*
 * Copies a response hashtable into a serializable record, parsing its code and element entries as
 * integers.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class DestoryData
{
    public string save;
    public int code;
    public UnityScript.Lang.Array arr;
    public int avatar;

    public DestoryData(System.Collections.Hashtable hash)
    {
        this.save = hash["save"] as string;
        // int.Parse throws when an entry is missing or is not numeric text.
        this.code = int.Parse(hash["code"] as string);
        this.arr = hash["infos"] as UnityScript.Lang.Array;
        this.avatar = int.Parse(hash["element"] as string);
    }
}
