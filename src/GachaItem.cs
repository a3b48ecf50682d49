/*
 * Holds one gacha draw's ID and price, read from a server hashtable.
 */
using System.Collections;

[System.Serializable]
public class GachaItem
{
    public string myID;
    public int moneyCost;
    public int gemCost;

    [System.NonSerialized]
    public static int i;

    public GachaItem() {}
    /// <summary>
    /// draw_id is optional. cost must be a [currency, amount] array: "gem" fills gemCost, and any
    /// other currency fills moneyCost.
    /// </summary>
    public virtual void Inti(Hashtable hash)
    {
        if (hash.ContainsKey("draw_id"))
            myID = hash["draw_id"] as string;
        UnityScript.Lang.Array cost = hash["cost"] as UnityScript.Lang.Array;
        if (cost[0] as string == "gem")
            int.TryParse(cost[1] as string,out gemCost);
        else
            int.TryParse(cost[1] as string,out moneyCost);
    }
}
