using UnityEngine;

/// <summary>
/// The navigation helper GameManager.CallNavHelper copies from its prefab for a unit to steer by.
/// </summary>
[System.Serializable]
public class NavHelper : MonoBehaviour
{
}
