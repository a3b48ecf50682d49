using UnityEngine;
using System;

/// <summary>
/// World boss settings from the config: the opening time, repair prices and the damage buff an
/// enhanced repair gives; myBuff is the buff the player has for the next boss fight.
/// </summary>
[System.Serializable]
public class BossFightManager : MonoBehaviour
{
	[System.NonSerialized]
	public static string bossTime;
	[System.NonSerialized]
	public static int repairCost;
	[System.NonSerialized]
	public static int enhanceRepairCost;
	[System.NonSerialized]
	public static float enhanceAmount;
	[System.NonSerialized]
	public static float myBuff;
}
