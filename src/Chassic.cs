using UnityEngine;
using System;

/// <summary>
/// The chassis script on a chassis model: its size, hit points and the scale it is shown at as an
/// icon.
/// </summary>
[System.Serializable]
public class Chassic : MonoBehaviour
{
	public float myIconSizeRate = 1;
	public float myRadius = 1;
	public float myHp;
	public float myMaxHP;
	
	/// <summary>
	/// Sets the model up for showing only (no battle); the part, when given, sets its hit points.
	/// </summary>
	public virtual void IntiForDisplay (bool display, EquipInstance part){
		if(part) myHp = part.GetProp("HP");
	}
	
	public virtual float GetHp (){
		return myHp;
	}
}
