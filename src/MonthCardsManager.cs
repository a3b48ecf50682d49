using UnityEngine;

/// <summary>
/// The month card: its config entry, the player's card state from the login, and whether a
/// card was just bought.
/// </summary>
[System.Serializable]
public class MonthCardsManager : MonoBehaviour {
	[System.NonSerialized]
	public static UnityScript.Lang.Array month_card;
	[System.NonSerialized]
	public static string base_month_card;
	[System.NonSerialized]
	public static bool isPurchaseFinish;
}
