using UnityEngine;

/// <summary>
/// The mystery shop; the config sets the gems one refresh of its goods costs.
/// </summary>
[System.Serializable]
public class MysShopUIManager : MonoBehaviour {
	[System.NonSerialized]
	public static int refleshCost;
}
