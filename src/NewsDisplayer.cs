/*
 * Shows the notice web page once per run, on Android or iPhone, to players of level 5+; displayed
 * is set before the level check, so lower levels aren't offered it again.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NewsDisplayer : MonoBehaviour {
	
[System.NonSerialized] public static bool displayed;

public void Start () {
	
	if (!displayed)
		if (Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer) {
		displayed=true;
		if (PlayerData.singleTon.playerLevel>=5) {
			PopupManager.SetCallBack(null,String.Empty);
			PopupManager.CallWebview(GlobalOption.noticeAd,"OK");
		}
	}
}

public void Update () {
}

}
