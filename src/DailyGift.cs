/*
 * Plain serializable record for one day's gift; Inti fills the index, type, amount text and VIP
 * tag, leaving giftid untouched.
 */
using System;
using UnityEngine;
[System.Serializable]
public class DailyGift
{
    public int giftid;
    public string giftType;
    public string giftContent;
    public string giftVIP;
    public int myIndex;
    [NonSerialized]
    public static string tempStr;

    public virtual void Inti(int index, string type, string amount, string vip)
    {
        myIndex = index;
        giftType = type;
        giftContent = amount;
        giftVIP = vip;
    }
}
