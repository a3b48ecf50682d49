using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's red badges. A warning is a key (a server flag or a screen name) that shows once
/// the player reaches its level and its wait has run out; WarningIndicator and WarningTexture ask
/// CheckWarning. A warning dealt with (removed) comes back when a day passes.
/// </summary>
[Serializable]
public class WarningManager : MonoBehaviour
{
	[NonSerialized]
	public static WarningManager singleTon;
	[NonSerialized]
	public static Dictionary<string, int> levelRequires = new Dictionary<string, int>();
	/// <summary>
	/// Time.realtimeSinceStartup at which each warning starts to show.
	/// </summary>
	[NonSerialized]
	public static Dictionary<string, double> showTimes = new Dictionary<string, double>();
	[NonSerialized]
	public static List<string> removedToday = new List<string>();

	public virtual void Awake () {
		singleTon = this;
	}

	public static void AddWarning (string key) {
		AddWarning(key, string.Empty, 0, 0, string.Empty);
	}

	/// <summary>
	/// info and owner name what the warning is about; levelRequire is the player level it waits
	/// for and waitSeconds the time until it shows (e.g. a tax that can be collected in 60 s).
	/// </summary>
	public static void AddWarning (string key, string info, int levelRequire, double waitSeconds, object owner) {
		levelRequires[key] = levelRequire;
		showTimes[key] = Time.realtimeSinceStartup + waitSeconds;
		removedToday.Remove(key);
	}

	public static void RemoveWarning (string key) {
		if(!levelRequires.ContainsKey(key)) return;
		levelRequires.Remove(key);
		showTimes.Remove(key);
		if(!removedToday.Contains(key)) removedToday.Add(key);
	}

	public static bool CheckWarning (string key) {
		if(!levelRequires.ContainsKey(key)) return false;
		if(PlayerData.singleTon && PlayerData.singleTon.playerLevel < levelRequires[key]) return false;
		return Time.realtimeSinceStartup >= showTimes[key];
	}

	public static void ClearAll () {
		levelRequires.Clear();
		showTimes.Clear();
		removedToday.Clear();
	}

	public virtual void dayPass () {
		foreach(string key in removedToday.ToArray()) AddWarning(key);
		removedToday.Clear();
	}
}
