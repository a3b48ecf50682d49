using UnityEngine;
using System;

/// <summary>
/// The colour chosen in the unit paint menu; UnityAssemblyManager sends myKey when saving.
/// </summary>
[System.Serializable]
public class ChooseColor : MonoBehaviour
{
	[System.NonSerialized]
	public static ChooseColor singleTon;
	
	public string myKey;
	
	public virtual void Awake (){
		singleTon = this;
	}
	
	public virtual void OnEnable (){
		// The menu opens on the unit's own colour.
		myKey = ColorBtn.defaultColorKey;
	}
}
