/*
 * Each time the object is enabled, copies the player name into the label.
 */
using UnityEngine;

public class PlayerNameDisplayer : MonoBehaviour {
	
	public UILabel myLabel;

	void OnEnable () {
		myLabel.text = PlayerData.singleTon.playerName;
	}
}
