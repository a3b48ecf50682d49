/*
 * Registers its object in PlayerData's back list while enabled and removes it when disabled.
 */
using UnityEngine;

public class BackButtonReporter : MonoBehaviour {
	
	public void OnEnable() {
		
		if (PlayerData.singleTon)
			PlayerData.singleTon.AddToBackList(this.gameObject);
	}
	
	public void OnDisable() {
		
		if (PlayerData.singleTon)
			PlayerData.singleTon.RemoveFromBackList(this.gameObject);
	}
}
