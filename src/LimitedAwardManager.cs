using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The limited-time gift: its time and gifts from the config, the player's state from the login.
/// </summary>
[System.Serializable]
public class LimitedAwardManager : MonoBehaviour {
	[System.NonSerialized]
	public static Hashtable Limited_lmt_gift;
	[System.NonSerialized]
	public static string Limited_time;
	[System.NonSerialized]
	public static Hashtable Limited_limitgift;
	// Gifts received in this session that the login state does not hold yet.
	[System.NonSerialized]
	public static List<string> myTempAlreadyReceiveAward = new List<string>();
	
	/// <summary>
	/// Called once the login state is new, which holds the session's gifts.
	/// </summary>
	public static void ClearTemp(){
		myTempAlreadyReceiveAward.Clear();
	}
}
