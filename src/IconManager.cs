/*
 * Turns an item into display data: background and icon materials, star widgets, count text, long
 * text and emoji text. Items are EquipInstance, ShardSlot, ConsumeItem, or "Kind_amount" strings
 * such as "Gem_50", and each static method branches on the exact runtime type. One instance
 * survives scene loads and builds a plain and a soft-clip material for each stock texture in
 * itemIcons; GetIcon's string branch indexes into these. GetIconBg, GetIcon and GetText return
 * null or "" until that instance has woken.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Boo.Lang.Runtime;
[System.Serializable]
public class IconManager : MonoBehaviour
{
    [System.NonSerialized]
    public static IconManager singleTon;
    /// <summary>
    /// These stock textures follow a fixed order that GetIcon relies on: 0 Money, 1 Gem, 2 Xp or
    /// Exp, 3 Fuel, 4 Score, 5 Ammo, 6 Badge.
    /// </summary>
    public Texture[] itemIcons;
    /// <summary>
    /// Inti fills both arrays, replacing any values set in the Inspector. Entry n in each array
    /// wraps itemIcons[n].
    /// </summary>
    public Material[] itemMatClip;
    public Material[] itemMat;
    public Texture[] itemTags;
    private int i;
    public virtual void Awake()
    {
        // The first instance keeps the slot and is kept across scene loads. Any later copy
        // destroys its own GameObject, so only one manager exists.
        if (!singleTon)
        {
            singleTon = this;
            Inti();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (singleTon != this) Destroy(gameObject);
        }
    }
    /// <summary>
    /// Builds the materials once, from Awake. The SoftClip copies are for icons drawn inside an
    /// NGUI clipping panel.
    /// </summary>
    public virtual void Inti()
    {
        itemMatClip=new Material[itemIcons.Length];
        itemMat=new Material[itemIcons.Length];
        for (i=0;i<itemMatClip.Length;i++)
        {
            itemMat[i] = new Material(Shader.Find("Unlit/Transparent"));
            itemMatClip[i] = new Material(Shader.Find("Unlit/Transparent Colored (SoftClip)"));
            itemMat[i].mainTexture = itemIcons[i];
            itemMatClip[i].mainTexture = itemIcons[i];
        }
    }
    /// <summary>
    /// Only equipment and shards have a background. Strings, consumables and all other items get
    /// null, which makes GenricIcon hide its background. needClip selects the item's soft-clip
    /// material.
    /// </summary>
    public static Material GetIconBg(object item,bool needClip)
    {
        if (!singleTon){return null;}
        if (!RuntimeServices.ToBool(item)) { return null; }
        if (RuntimeServices.EqualityOperator(item.GetType(), typeof(EquipInstance)))
        {
            EquipInstance equip = item as EquipInstance;
            if (!needClip)
            {
                return equip.GetIconBgMat();
            }
            return equip.GetIconBgMatClip();
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ShardSlot)))
        {
            ShardSlot shard = item as ShardSlot;
            if (!needClip)
            {
                return shard.GetIconBgMat();
            }
            return shard.GetIconBgMatClip();
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(string)))
        {
            return null;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// With needClip set, equipment and shards return their own clip material. Without it, each
    /// call creates a new plain material wrapping their icon texture. Consumables pick their own
    /// material.
    /// </summary>
    public static Material  GetIcon(object item, bool needClip)
    {
        if (!singleTon) { return null; }
        if (!RuntimeServices.ToBool(item)) { return null; }
        if (RuntimeServices.EqualityOperator(item.GetType(), typeof(EquipInstance)))
        {
            EquipInstance equip = item as EquipInstance;
            if (needClip) { return equip.GetMatClip(); }
            Material tMat = new Material(Shader.Find("Unlit/Transparent"));
            tMat.mainTexture = equip.GetIcon();
            return tMat;
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ShardSlot)))
        {
            ShardSlot shard = item as ShardSlot;
            if (needClip) { return shard.myShardType.GetIconMatClip(); }
            Material tMat = new Material(Shader.Find("Unlit/Transparent"));
            tMat.mainTexture = shard.myShardType.GetIcon();
            return tMat;
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ConsumeItem)))
        {
            ConsumeItem pro = item as ConsumeItem;
            return pro.GetIconMat(needClip);
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(string)))
        {
            // Strings are matched by substring in this order, and the first match wins: "Money_5"
            // uses entry 0 and "Exp_5" uses entry 2. Contains is case-sensitive, so "exp_5"
            // matches nothing and falls through to null.
            string str = item as string;
            if (str.Contains("Money"))
            {
                if (needClip) { return singleTon.itemMatClip[0]; }
                return singleTon.itemMat[0];
            }
            else if (str.Contains("Gem"))
            {
                if (needClip) { return singleTon.itemMatClip[1]; }
                return singleTon.itemMat[1];
            }
            else if (str.Contains("Xp")||str.Contains("Exp"))
            {
                if (needClip) { return singleTon.itemMatClip[2]; }
                return singleTon.itemMat[2];
            }
            else if (str.Contains("Fuel"))
            {
                if (needClip) { return singleTon.itemMatClip[3]; }
                return singleTon.itemMat[3];
            }
            else if (str.Contains("Score"))
            {
                if (needClip) { return singleTon.itemMatClip[4]; }
                return singleTon.itemMat[4];
            }
            else if (str.Contains("Ammo"))
            {
                if (needClip) { return singleTon.itemMatClip[5]; }
                return singleTon.itemMat[5];
            }
            else if (str.Contains("Badge"))
            {
                if (needClip) { return singleTon.itemMatClip[6]; }
                return singleTon.itemMat[6];
            }

        }
        return null;
    }
    /// <summary>
    /// The grade comes from the equipment's starLevel or the shard's GetStarLevel. Other types, and
    /// grades of 0 or less, give null and create no widget. For example, a grade of 3 creates a
    /// star widget under anchor with three filled stars.
    /// </summary>
    public static UnitStarIcon GetStars(object item, Transform anchor,bool needClip)
    {
        int grade = 0;
        if (item == null) { return null; }
        if (RuntimeServices.EqualityOperator(item.GetType(), typeof(EquipInstance)))
        {
            grade = (item as EquipInstance).starLevel;
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ShardSlot)))
        {
            grade = ((ShardSlot)item).GetStarLevel();
        }
        if (grade > 0)
        {
            UnitStarIcon icon = UnitStarIcon.CreatStarIcon(anchor);
            icon.SetStars(grade);
            return icon;
        }
        return null;

    }
    public static List<Texture> GetIconTag(object item)
    {
        return null;
    }
    public static string GetText(object item)
    {
        return GetText(item, false);
    }
    /// <summary>
    /// A string returns its second underscore-separated piece: "Gem_50" gives "50", and "Gem" gives
    /// "". Consumables and shards return the amount just gained when curGet is set, and the held
    /// total otherwise. Equipment falls through and returns null, which GenricIcon treats as empty,
    /// hiding the label.
    /// </summary>
    public static string GetText(object item,bool curGet)
    {
        if (!singleTon) { return ""; }
        if (!RuntimeServices.ToBool(item)) { return ""; }
        string rString=null;
        if (RuntimeServices.EqualityOperator(item.GetType(), typeof(string)))
        {
            string[] tempStrs = Regex.Split(item as string, "_", RegexOptions.IgnoreCase);
            if (tempStrs.Length >= 2) { rString =tempStrs[1]; }
            else { return ""; }
        }
        else if(RuntimeServices.EqualityOperator(item.GetType(), typeof(ConsumeItem)))
        {
            ConsumeItem pro = item as ConsumeItem;
            if (curGet)
            {
                return "" + pro.curGet;
            }
            else
            {
                return "" + pro.count;
            }
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ShardSlot)))
        {
            ShardSlot pro = item as ShardSlot;
            if (curGet)
            {
                return "" + pro.myShardLastChange;
            }
            else
            {
                return "" + pro.myShardCount;
            }
        }
       
        return rString;
    }
    public static string GetLongText(object item)
    {
        return GetLongText(item, "");
    }
    /// <summary>
    /// For a string with no forceCount, this looks up the localised text under "_" plus the kind
    /// and appends the amount, adding "+" unless the amount contains a minus sign. So "Gem_50"
    /// gives the "_Gem" text followed by " +50", and "Gem_-5" ends in " -5". A non-empty forceCount
    /// is appended in place of the amount. Consumables always get " x" and a count. Equipment and
    /// shards use the RefleshNguiColorName text and add " x" only when a count is forced.
    /// </summary>
    public static string GetLongText(object item, string forceCount)
    {
        string rString=null;
        if (!RuntimeServices.ToBool(item)) { return ""; }
        if (RuntimeServices.EqualityOperator(item.GetType(), typeof(string)))
        {
            string[] tempStrs = Regex.Split(item as string, "_", RegexOptions.IgnoreCase);
            if (tempStrs.Length >= 2)
            {
                rString = LocLang.GetLocString("_" + tempStrs[0]);
                if (!string.IsNullOrEmpty(forceCount))
                {
                    if (!rString.Contains("-")) { rString=rString+ " +"; }
                    else { rString = rString + " "; }
                    rString = rString  + forceCount;
                }
                else
                {
                    if (!tempStrs[1].Contains("-")) { rString = rString + " +"; }
                    else { rString = rString + " "; }
                    rString = rString + tempStrs[1];
                }
                
            }
            else { return ""; }
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ConsumeItem)))
        {
            rString = (item as ConsumeItem).GetName();
            if (!string.IsNullOrEmpty(forceCount)) { rString = rString + (" x" + forceCount); }
            else { rString = rString + (" x" + (item as ConsumeItem).count); } 

        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(EquipInstance)))
        {
            rString = (item as EquipInstance).RefleshNguiColorName();
            if (!string.IsNullOrEmpty(forceCount)) { rString =rString + (" x" + forceCount); }
        }
            else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ShardSlot)))
        {
            rString = (item as ShardSlot).CreatAnEquipForDisplay().RefleshNguiColorName();
            if (!string.IsNullOrEmpty(forceCount)) { rString =rString + (" x" + forceCount); }
        }
        return rString;
    }
    public static string GetEmojiText(object item)
    {
        return GetEmojiText(item, "");
    }
    /// <summary>
    /// For a string, this uses the localised text under "Emoji_" plus the kind ("Gem_50" looks up
    /// "Emoji_Gem"), followed by two spaces and the amount or forceCount. Consumables use their
    /// emojiIcon the same way. Every other non-null item falls back to GetLongText.
    /// </summary>
    public static string GetEmojiText(object item, string forceCount)
    {
        string rString=null;
        if (!RuntimeServices.ToBool(item)) { return ""; }
        if (RuntimeServices.EqualityOperator(item.GetType(), typeof(string)))
        {
            string[] tempStrs = Regex.Split(item as string, "_", RegexOptions.IgnoreCase);
            if (tempStrs.Length >= 2)
            {
                rString = LocLang.GetLocString("Emoji_" + tempStrs[0]);
                if (!string.IsNullOrEmpty(forceCount)) { rString = rString + ("  " + forceCount); }
                else { rString = rString + ("  " + tempStrs[1]); }
            }
            else { return ""; }
        }
        else if (RuntimeServices.EqualityOperator(item.GetType(), typeof(ConsumeItem)))
        {
            rString = (item as ConsumeItem).emojiIcon;
            if (!string.IsNullOrEmpty(forceCount)) { rString =rString + ("  " + forceCount); }
            else { rString =rString + ("  " + (item as ConsumeItem).count); } 

        }
        else
        {
            rString = GetLongText(item, forceCount);
        }
        return rString;
    }
}
