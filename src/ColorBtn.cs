using UnityEngine;
using System;

/// <summary>
/// A colour button of the paint menu: tapping it chooses its colour and shows it on the unit.
/// </summary>
[System.Serializable]
public class ColorBtn : MonoBehaviour
{
	[System.NonSerialized]
	public static string defaultColorKey;		//the unit's colour when the menu opened
	
	public string myKey;
	public SelectSet mySelectSet;
	
	public virtual void OnClick (){
		ChooseColor.singleTon.myKey = myKey;
		if(mySelectSet) mySelectSet.Seleced(myKey);
		if(PlayerData.singleTon.ColorDic.ContainsKey(myKey))
			UnityAssemblyManager.singleTon.SelectColor(PlayerData.singleTon.ColorDic[myKey]);
	}
}
