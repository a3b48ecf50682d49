using UnityEngine;
using System;

/// <summary>
/// One property a base equipment type shows (HP, Armor, damage1, ...) and how it is shown.
/// </summary>
[System.Serializable]
public class BaseProp
{
	public string key;
	public string displayKey;
	public string name;				//"{l}"-cut by language, with "{value}" where the value goes
	public int floatEnable;			//decimals shown
	public bool displayAsRate;
	public Color propColor = Color.white;
	public bool isHide;
	public bool isHideForLevelUp;
}
