/*
 * Start button, also fired by Return: without a player udid it opens the SDK login; otherwise it
 * continues loading only when a server is selected.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameStartButton : MonoBehaviour {

public void OnClick () {
    if (String.IsNullOrEmpty(GlobalOption.playerUdid)) UCGameSDKBinding.Login();
    else if (ServerSelectManager.singleTon.CheckSeverSelectedOK()) StartCoroutine(PlayerData.singleTon.ContinueLoading());
}

public void ReadGuestIsSuck () {StartCoroutine(PlayerData.singleTon.ContinueLoading());}

public void Update() {
    if (Input.GetKeyDown(KeyCode.Return)) OnClick();
}
}
