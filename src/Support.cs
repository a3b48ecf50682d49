using UnityEngine;

/// <summary>
/// A support strike GameManager.CreatSupport places over the target: its level and which side
/// it hurts (damageType 0 from the player, 1 from the enemy).
/// </summary>
[System.Serializable]
public class Support : MonoBehaviour
{
	public Transform myTF;
	public int level;
	public int damageType;
}
