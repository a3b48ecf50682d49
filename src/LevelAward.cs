/*
 * Pairs a level number, parsed from text by LevelAwardNew, with an icon array.
 */
using System;
using UnityEngine;


[Serializable]
public class LevelAward
{
	
	public int level;
	
	public UnityScript.Lang.Array IconArray;
	
	
	public virtual  void  LevelAwardNew ( string str  ,   UnityScript.Lang.Array array  ){
		level = int.Parse(str);
		IconArray = array;
	}
	
}
