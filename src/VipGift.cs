using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The gift of one VIP level; serverKey names its entry in the config's "vipgift" table.
/// </summary>
[System.Serializable]
public class VipGift {
	public string serverKey;
	public string[] keys;
	public string[] contents;
	
	/// <summary>
	/// Awards are numbered from 1 as tp1/v1, tp2/v2 ..., as in mission awards; the first
	/// missing tpN ends the list.
	/// </summary>
	public virtual void Import(Hashtable hash){
		List<string> keyList = new List<string>();
		List<string> contentList = new List<string>();
		for(int i = 1; hash.ContainsKey("tp" + i); i++){
			keyList.Add(hash["tp" + i] as string);
			contentList.Add(hash["v" + i] as string);
		}
		keys = keyList.ToArray();
		contents = contentList.ToArray();
	}
}
