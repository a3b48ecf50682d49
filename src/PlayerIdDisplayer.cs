/*
 * Each time the object is enabled, fills the label with a localized prefix followed by the player
 * id in upper case.
 */
using UnityEngine;

public class PlayerIdDisplayer : MonoBehaviour {
	
	public UILabel myLabel;

	void OnEnable () {
		myLabel.text =LocLang.GetLocString("yao_Nameplate") + PlayerData.singleTon.playerId.ToUpper();
	}
}
