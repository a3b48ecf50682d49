using System.Collections;

/// <summary>
/// One goods of the medal exchange shop, from the config's "munitions" table.
/// </summary>
[System.Serializable]
public class AmmItem {
	public string key;
	public string type;
	public string content;
	public int price;
	public int maxCanBuy;
	public int todayBrought;
	
	/// <summary>
	/// hash is {"tp": award type, "v": award content, "price": medals, "limit": exchanges a day}.
	/// </summary>
	public virtual void Inti(string itemKey, Hashtable hash){
		key = itemKey;
		type = hash["tp"] as string;
		content = hash["v"] as string;
		int.TryParse(hash["price"] as string, out price);
		int.TryParse(hash["limit"] as string, out maxCanBuy);
	}
}
