using UnityEngine;
using System.Collections;

/// <summary>
/// The growth plan: the award table from the config, and from the login whether the plan was
/// bought and which of its awards were received.
/// </summary>
[System.Serializable]
public class GrowthPlanMessager : MonoBehaviour {
	[System.NonSerialized]
	public static string marshal_status;
	[System.NonSerialized]
	public static UnityScript.Lang.Array marshal_recv;
	[System.NonSerialized]
	public static Hashtable marshal_award;
}
