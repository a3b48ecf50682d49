/*
 * Shows one storage count against its limit each frame, using a caption chosen by index, and asks
 * PlayerData to extend that storage on request.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class WarehouseCountDisplayer : MonoBehaviour
{
    public int index;
    public UILabel myTextMesh;
    [System.NonSerialized]
    public static int i;
    [System.NonSerialized]
    public static int j;
    public void Update()
    {
        i = PlayerData.singleTon.GetPartsCurCount(index);
        j = PlayerData.singleTon.GetPlayerPartsMax(index);
        // Indices 0, 1 and 2 each pick a localized caption, and any other index gets none, so only
        // the count shows.
        if (index == 0) myTextMesh.text = LocLang.GetLocString("PartManagement_Garagecapacity");
        else if (index == 1) myTextMesh.text = LocLang.GetLocString("PartManagement_warehousecapacity");
        else if (index == 2) myTextMesh.text = LocLang.GetLocString("PartManagement_Barrackcapacity");
        else myTextMesh.text = string.Empty;


        // Over the limit, the current count is wrapped in NGUI's red colour tags: 12 of 10 gives
        // "[ff0000]12[-]/10". At or under the limit it is plain, like "8/10".
        if (i <= j) myTextMesh.text += string.Empty + i + "/" + j;
        else myTextMesh.text += "[ff0000]" + i + "[-]/" + j;
    }
    public void Extend()
    {
        // The index is stored before the call, so PlayerData holds which storage to extend.
        PlayerData.singleTon.partCheckIndex = index;
        PlayerData.singleTon.TryExtendBackPack();
    }
    public void Main()
    {

    }
}
