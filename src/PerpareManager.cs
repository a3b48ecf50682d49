using UnityEngine;

/// <summary>
/// The arrange phase's formation grid: PrepareTile counts here how many tiles hold more than one
/// unit.
/// </summary>
[System.Serializable]
public class PerpareManager : MonoBehaviour
{
	public static int occupiedTiles;
}
