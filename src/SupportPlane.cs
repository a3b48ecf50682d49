using UnityEngine;

/// <summary>
/// The plane GameManager.CreatSupportPlane sends over the field from a given position.
/// </summary>
[System.Serializable]
public class SupportPlane : MonoBehaviour
{
	public Transform myTF;
}
