using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// A paint colour from the config's coat table: its colour, money cost and VIP level needed.
/// </summary>
[System.Serializable]
public class ColorMask
{
	public string key;
	public Color color = Color.white;
	public int cost;
	public int vipNeed;
	
	/// <summary>
	/// hash: {"color": "r,g,b" in 0..1 or 0..255, "money": cost, "vip": VIP level}.
	/// </summary>
	public virtual void Inti (string colorKey, Hashtable hash){
		key = colorKey;
		string[] rgb = Regex.Split(hash["color"] as string, ",", RegexOptions.IgnoreCase);
		float r = float.Parse(rgb[0]);
		float g = float.Parse(rgb[1]);
		float b = float.Parse(rgb[2]);
		if(r > 1 || g > 1 || b > 1){ r /= 255f; g /= 255f; b /= 255f; }
		color = new Color(r, g, b);
		int.TryParse(hash["money"] as string, out cost);
		int.TryParse(hash["vip"] as string, out vipNeed);
	}
}
