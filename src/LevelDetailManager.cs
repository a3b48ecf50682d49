using UnityEngine;
using System;

/// <summary>
/// The detail panel of the level chosen on the campaign map; the sweep buttons read its level.
/// </summary>
[System.Serializable]
public class LevelDetailManager : MonoBehaviour
{
	[System.NonSerialized]
	public static LevelDetailManager singleTon;
	
	public LevelData myLevel;
	
	public virtual void Awake (){
		singleTon = this;
	}
}
