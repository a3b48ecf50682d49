/*
 * Opens the SDK login on click; each frame its label shows an input-id prompt without a udid, or
 * switch-accounts text with one.
 */
using UnityEngine;
using System;

[System.Serializable]
public class IdButton : MonoBehaviour {

public UILabel myLabel;

public void Awake() {
}

public void Start() {
}
 
public void Update () {
	if (String.IsNullOrEmpty(GlobalOption.playerUdid)) myLabel.text=LocLang.GetLocString("StartGame_InputId");
	else myLabel.text=LocLang.GetLocString("Start_Switchaccounts");
}
 
public void OnClick () {
	UCGameSDKBinding.Login();
}

}
