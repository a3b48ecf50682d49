using UnityEngine;
using System;

/// <summary>
/// The turret script on a turret model: the scale it is shown at as an icon.
/// </summary>
[System.Serializable]
public class Turret : MonoBehaviour
{
	public float myIconSizeRate = 1;
	public bool forDisplay;
	public EquipInstance myPart;
	public PropAddDic myBuff;
	
	/// <summary>
	/// Sets the model up for showing only (no battle), with the part and buffs it shows.
	/// </summary>
	public virtual void IntiForDisplay (bool display, EquipInstance part, PropAddDic buff){
		forDisplay = display;
		myPart = part;
		myBuff = buff;
	}
}
