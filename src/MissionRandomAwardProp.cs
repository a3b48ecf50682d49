/*
 * Display settings for one random award tier and its rarity range.
 */
using UnityEngine;

[System.Serializable]
public class MissionRandomAwardProp
{
	public Color myColor;
	public Texture myIcon;
	public string myName;
	public int minRarity;
	public int maxRarity;
}
