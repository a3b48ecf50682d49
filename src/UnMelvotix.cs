using UnityEngine;

/// <summary>
/// Behaviour with an empty Start. It adds no logic to its object.
/// </summary>
public class UnMelvotix : MonoBehaviour {
	// Use this for initialization
	public void  Start () {
	
	}
}
