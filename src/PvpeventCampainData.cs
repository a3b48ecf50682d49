using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A PvP event from the config: pvp_actv, or robot_actv when isRobot (fought against robots).
/// </summary>
[System.Serializable]
public class PvpeventCampainData
{
	public bool isRobot;
	
	public virtual void IntiFromWeb (string key, Hashtable hash, bool robot){
		isRobot = robot;
	}
}
