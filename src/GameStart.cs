/*
 * Start-scene controller: Start sets totalLoaded after one frame so JumpToStart knows the boot
 * scene ran. ContinueLoading picks the next scene (jumpToLevel if set, else CutScene for a new
 * user after resetting player data, else Menu), then notifies ServerSelectManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameStart : MonoBehaviour {
	
[System.NonSerialized] public static bool totalLoaded;
[System.NonSerialized] public static GameStart singleTon;

/// <summary>
/// -1 means no scene was requested; JumpToStart stores a scene index here.
/// </summary>
[System.NonSerialized] public static int jumpToLevel=-1;

public void Awake() { 
	singleTon=this;
}

public IEnumerator Start () {
	Application.targetFrameRate=-1;
	yield return null;
	totalLoaded=true;
}

public void ContinueLoading () {
	System.GC.Collect();
	
	if (jumpToLevel==-1) {
		if (PlayerData.singleTon.newUser) {
			PlayerData.singleTon.playerLevel=0;
			PlayerData.singleTon.playerName=String.Empty;
			TurtManager.singleTon.ResetTurt();
			
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("CutScene"));
		}
		else StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
	}
	else StartCoroutine(ApplicationLoader.singleTon.LoadLevel(jumpToLevel));
	
	if (ServerSelectManager.singleTon) ServerSelectManager.singleTon.SeverSelectedAndGameStart();
}

}
