/*
 * Links a shop entry to the matching GachaItem in GachaManager and loads its picture from a local
 * file. isValid becomes true only when the item is found and its image file is larger than 1024
 * bytes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerShopItem
{
    public string id;
    public GachaItem myItem;
    public Texture myPic;
    public bool isValid;

    [System.NonSerialized]
    public static int i;

    public PlayerShopItem() {}

    public virtual void Inti(string key, Hashtable hash)
    {
        isValid = false;
        try
        {
            id = key;
            // The item ID is the key plus the next step; for example, key "a" with step "2" gives
            // "a_3".
            string itemID = id + "_" + (int.Parse(hash["step"] as string) + 1);
            // The loop counter is the static field i, which all instances share.
            for (i = 0; i < GachaManager.singleTon.myItems.Count; i++)
                if (GachaManager.singleTon.myItems[i].myID == itemID)
                {
                    myItem = GachaManager.singleTon.myItems[i];
                    break;
                }
            if (myItem == null)
                return;
            // Files of 1024 bytes or less count as missing, so the method returns with isValid
            // still false.
            if (GetSetFiles.GetFileSize(myItem.myID + ".png") > 1024)
                myPic = GetSetFiles.GetImage(myItem.myID + ".png");
            else
                return;
            myPic.mipMapBias = -1;
            myPic.anisoLevel = 9;
            // Reached only when every step succeeds; any exception, such as an unparsable step,
            // leaves isValid false, though myItem may already be set.
            isValid = true;
        }
        catch (System.Exception)
        { }
    }
}
