/*
 * Declares two Inspector-assigned GameObject arrays; its Awake and Update bodies are empty.
 */
using UnityEngine;

public class ShitForAccountUIOnly : MonoBehaviour {
	
	public GameObject[] activeGroups;
	public GameObject[] inactiveGroups;
	
	void Awake () {
	}
	
	void Update () {
		
	}
}
