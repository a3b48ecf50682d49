/*
 * Builds reward or inventory icons from a hidden prototype and fills them from an item object or
 * from server reward data. The first instance to wake becomes the prototype, and IntiAnIcon clones
 * it under a parent. The IntiFromWebFormat overloads turn a content string, or a key and content
 * pair, into an EquipInstance, ShardSlot, ConsumeItem or a "Kind_amount" string, with an optional
 * count in forceInfo. They then pass both to Inti, which asks IconManager for materials, texts and
 * stars. OnClick opens a popup for the stored item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Boo.Lang.Runtime;
[System.Serializable]
public class GenricIcon : MonoBehaviour
{
    /// <summary>
    /// The prototype instance. Awake deactivates it, and after that it is only cloned, so it never
    /// shows itself.
    /// </summary>
    [System.NonSerialized]
    public static GenricIcon singleTon;
    /// <summary>
    /// Holds the item from the last Inti call. OnClick dispatches on its exact runtime type.
    /// </summary>
    public object myItem;
    public UITexture iconBG;
    public UITexture icon;
    public UILabel info;
    public Transform starsAnchor;
    public UnitStarIcon stars;
    /// <summary>
    /// When non-empty, this count text replaces IconManager.GetText in the label. The
    /// IntiFromWebFormat overloads set it before calling Inti. Inti does not reset it, so a value
    /// from an earlier call carries over to a later direct Inti call. A single space counts as
    /// non-empty and shows a blank label.
    /// </summary>
    public string forceInfo;
    public bool needLongInfo;
    public bool needEmojiInfo;
    public string longInfo;
    public string emojiInfo;
    /// <summary>
    /// Passed to GetText. When true, the label shows the amount just gained (curGet or the last
    /// shard change) instead of the held total.
    /// </summary>
    public bool isCurGet;
    public bool noPopup;
    public List<UITexture> tagList = new List<UITexture>();
    /// <summary>
    /// These static fields are scratch values shared by every instance and method. Each call
    /// overwrites them, and they hold nothing meaningful between calls.
    /// </summary>
    [System.NonSerialized]
    public static Material tempMat;
    [System.NonSerialized]
    public static string tempStr;
    [System.NonSerialized]
    public static int i;
    [System.NonSerialized]
    public static string[] tempStrs;
    public virtual void Awake()
    {
        // Only the first instance to wake claims the prototype slot and hides itself. Later
        // instances stay active and work as ordinary icons.
        if (!singleTon)
        {
            singleTon = this;
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns null until a prototype has woken. The clone is parented to tf, and the root and the
    /// three child widgets take tf's layer. Scale and position are reset because assigning
    /// transform.parent keeps the world transform.
    /// </summary>
    public static GenricIcon IntiAnIcon(Transform tf)
    {
        if (!singleTon) { return null; }
        GenricIcon nIcon = (GenricIcon)Object.Instantiate(singleTon);
        nIcon.transform.parent = tf;
        nIcon.gameObject.layer = tf.gameObject.layer;
        nIcon.iconBG.gameObject.layer = tf.gameObject.layer;
        nIcon.icon.gameObject.layer = tf.gameObject.layer;
        nIcon.info.gameObject.layer = tf.gameObject.layer;
        nIcon.transform.localScale = Vector3.one;
        nIcon.transform.localPosition = Vector3.zero;
        // The clone copies the prototype's inactive state, so it has to be switched on here.
        nIcon.gameObject.SetActive(true);
        return nIcon;
    }
    /// <summary>
    /// Returns the first award key found, checking in this fixed order, or "" if none is present.
    /// For example, a hash holding both "gem" and "parts" yields "gem". The keys "teqps" and
    /// "tchips" are not searched, although the two-argument IntiFromWebFormat accepts them.
    /// </summary>
    public static string SearchAAwardFromWebHash(Hashtable hash)
    {
        string result = "";
        if (hash.ContainsKey("money"))
        {
            result = "money";
        }
        else if (hash.ContainsKey("gem"))
        {
            result = "gem";
        }
        else if (hash.ContainsKey("sp"))
        {
            result = "sp";
        }
        else if (hash.ContainsKey("bp"))
        {
            result = "bp";
        }
        else if (hash.ContainsKey("exp"))
        {
            result = "exp";
        }
        else if (hash.ContainsKey("parts"))
        {
            result = "parts";
        }
        else if (hash.ContainsKey("chips"))
        {
            result = "chips";
        }
        else if (hash.ContainsKey("props"))
        {
            result = "props";
        }
        else if (hash.ContainsKey("badge"))
        {
            result = "badge";
        }
        return result;
    }
	/// <summary>
	/// Content must be at least two characters long, because Substring(0, 2) throws otherwise.
	/// "C_id" yields the player's ShardSlot for id, but only when id is also in the equipment
	/// library; otherwise the item stays null. "P_id" yields the ConsumeItem stored under id. Any
	/// other content is read as an equipment library key, and an unknown key still yields a blank
	/// EquipInstance.
	/// </summary>
	public virtual void IntiFromWebFormat (string Content, bool needClip)
    {
        object obj = null;
        if (Content.Substring(0, 2) == "C_")
        {
            tempStr = Content.Substring(2, Content.Length - 2);
            if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(tempStr))
            {
                ShardSlot altObj = PlayerData.singleTon.partShardsDic[tempStr];
                obj = altObj;
            }
        }
        else if (Content.Substring(0, 2) == "P_")
        {
            tempStr = Content.Substring(2, Content.Length - 2);
            ConsumeItem altObj = ItemManager.singleTon.myItemDic[tempStr];
            obj = altObj;
        }
        else
        {
            EquipInstance altObj = new EquipInstance();
            if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(Content))
            {
                altObj.IntiDataFromWeb("", (Hashtable)RandomEquipManager.singleTon.equipLibrary[Content], true);
            }
            obj = altObj;
        }

        // A single space is non-empty, so Inti shows a blank label instead of the item's own
        // count.
        forceInfo = " ";
        Inti(obj, needClip);
	}
    /// <summary>
    /// Currency keys become a "Kind_amount" string; for example, ("gem", "50") gives "Gem_50", and
    /// IconManager maps it to a stock texture by its prefix. Chip and prop content has the form
    /// "id,count": the id picks the item and the text after the comma becomes the label. An
    /// unrecognised key leaves the item null, which hides the icon and shows no label.
    /// </summary>
    public virtual void IntiFromWebFormat(string key, string Content, bool needClip)
    {
        object obj = null;
        // Cleared first so that only the matching branch sets the label. The equipment branch
        // leaves it empty, so Inti falls back to GetText.
        forceInfo = "";
        if (key == "money")
        {
            obj = (RuntimeServices.op_Addition("Money_", Content) as string);
            forceInfo = Content;
        }
        else if (key == "gem")
        {
            obj = (RuntimeServices.op_Addition("Gem_", Content) as string);
            forceInfo = Content;
        }
        else if (key == "sp")
        {
            obj = (RuntimeServices.op_Addition("Fuel_", Content) as string);
            forceInfo = Content;
        }
        else if (key == "bp")
        {
            obj = (RuntimeServices.op_Addition("Ammo_", Content) as string);
            forceInfo = Content;
        }
        else if (key == "exp")
        {
            obj = (RuntimeServices.op_Addition("Exp_", Content) as string);
            forceInfo = Content;
        }
        else if (key == "badge")
        {
            obj = (RuntimeServices.op_Addition("Badge_", Content) as string);
            forceInfo = Content;
        }
        else if (key == "parts" || key == "teqps")
        {
            EquipInstance altObj = new EquipInstance();
            if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(Content))
            {
                altObj.IntiDataFromWeb("", (Hashtable)RandomEquipManager.singleTon.equipLibrary[Content], true);
            }
            obj = altObj;
        }
        else if (key == "chips" || key== "tchips")
        {
            tempStrs = Regex.Split(Content, ",", RegexOptions.IgnoreCase);
            if (RandomEquipManager.singleTon.equipLibrary.ContainsKey(tempStrs[0]))
            {
                ShardSlot altObj = PlayerData.singleTon.partShardsDic[tempStrs[0]];
                obj = altObj;
            }
            if (tempStrs.Length > 1) { forceInfo = tempStrs[1]; }
            else { forceInfo = " "; }
        }
        else if (key == "props")
        {
            tempStrs = Regex.Split(Content, ",", RegexOptions.IgnoreCase);
            ConsumeItem altObj =ItemManager.singleTon.myItemDic[tempStrs[0]];
            obj = altObj;
            if (tempStrs.Length > 1) { forceInfo = tempStrs[1]; }
            else { forceInfo = " "; }
        }
        // Numeric counts are floored for display, so "3.7" becomes "3". Text that does not parse
        // as a number is kept as it is.
        float countInt = 0;
        if (float.TryParse(forceInfo, out countInt)) { forceInfo = "" + Mathf.Floor(countInt); }
        Inti(obj, needClip);
    }

    public virtual void Inti (object obj, bool needClip)
    {
        myItem = obj;

        // Destroys tag widgets from a previous Inti before new ones are made, so repeated calls do
        // not stack them.
        i = tagList.Count - 1;
        for (; i >= 0; i--)
        {
            if (tagList[i]) { Object.Destroy(tagList[i].gameObject); }
        }
        tagList.Clear();

        if (iconBG)
        {
            tempMat = IconManager.GetIconBg(obj, needClip);
            if (tempMat)
            {
                iconBG.material = tempMat;
                // Turning the widget off and on again after the material swap runs its disable and
                // enable handlers with the new material in place.
                iconBG.gameObject.SetActive(false);
                iconBG.gameObject.SetActive(true);
            }
            else
            {
                // A null material means nothing to draw for this item (currency strings, for
                // example, have no background), so the widget is hidden.
                iconBG.gameObject.SetActive(false);
            }
        }
        if (icon)
        {
            tempMat = IconManager.GetIcon(obj, needClip);
            if (tempMat)
            {
                icon.material = tempMat;
                icon.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }

        if (info)
        {
            // A forced count takes priority. Otherwise the label asks for the item's own count
            // text, and an empty or null result hides the label.
            if (!string.IsNullOrEmpty(forceInfo))
            {
                info.text = forceInfo;
                info.gameObject.SetActive(true);
            }
            else
            {
                tempStr = IconManager.GetText(obj, isCurGet);
                if (!string.IsNullOrEmpty(tempStr))
                {
                    info.text = tempStr;
                    info.gameObject.SetActive(true);
                }
                else
                {
                    info.gameObject.SetActive(false);
                }
            }
        }
        // The long and emoji texts are computed only when their flags are set, and are stored in
        // fields for other code to read.
        if (needLongInfo)
        {
            longInfo = IconManager.GetLongText(obj, forceInfo);
        }
        if (needEmojiInfo)
        {
            emojiInfo = IconManager.GetEmojiText(obj, forceInfo);
        }
        List<Texture> tags = IconManager.GetIconTag(obj);
        if (tags != null && tags.Count > 0)
        {
            // The tag is a clone of the icon widget, placed 10 units in front of it at a fifth of
            // its scale. Only the first texture is shown.
            UITexture tempTag = (UITexture)Object.Instantiate(icon);
            tempTag.transform.parent = icon.transform.parent;
            tempTag.transform.localPosition = icon.transform.localPosition + new Vector3(0, 0, -10);
            tempTag.transform.localScale = icon.transform.localScale * 0.2f;
            tempTag.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            tempTag.mainTexture = tags[0];
            tagList.Add(tempTag);
        }
        // Without an anchor, stars are neither created nor cleared. With one, the old star object
        // is destroyed before GetStars builds a new one, which is null when the item has no star
        // grade.
        if (!starsAnchor) { return; }
        if (stars) { Object.Destroy(stars.gameObject); }
        stars = IconManager.GetStars(obj, starsAnchor, needClip);
    }
    public virtual void Inti(object obj, bool needClip, string myName)
    {
        Inti(obj, needClip);
        this.gameObject.name = myName;
    }
    public virtual void OnClick()
    {
        // The type checks are exact matches, so subclasses and currency strings open nothing.
        // Shards are shown as a display EquipInstance built from the shard, and each popup is
        // opened after a SetCallBack(null, "") call.
        if (noPopup) { return; }
        if (RuntimeServices.EqualityOperator(myItem.GetType(), typeof(EquipInstance)))
        {
            PopupManager.SetCallBack(null, "");
            PopupManager.CallEquipDisplayer(myItem as EquipInstance, "OK");
        }
        else if (RuntimeServices.EqualityOperator(myItem.GetType(), typeof(ShardSlot)))
        {
            PopupManager.SetCallBack(null, "");
            PopupManager.CallEquipDisplayer((myItem as ShardSlot).CreatAnEquipForDisplay(), "OK");
        }
        else if (RuntimeServices.EqualityOperator(myItem.GetType(), typeof(ConsumeItem)))
        {
            PopupManager.SetCallBack(null, "");
            PopupManager.CallItem((myItem as ConsumeItem).key);
        }
    }

}
