using System;
using UnityEngine;

/// <summary>
/// A button that loads sceneName when tapped, once the player has reached levelRequire (-1: no
/// level needed). sceneKeyCode tells the loaded screen which page to open (e.g. "Factory_Sell").
/// </summary>
[Serializable]
public class NGUITapAndGoToAnotherScene : MonoBehaviour
{
	[NonSerialized]
	public static string sceneKeyCode = string.Empty;
	public string sceneName = "Menu";
	public string keyCode = string.Empty;
	public int levelRequire = -1;

	public virtual void OnClick () {
		if(levelRequire >= 0 && !PlayerData.singleTon.CheckLevelUnlock(levelRequire)) return;
		sceneKeyCode = keyCode;
		// Run on the loader, so a button made with new (not on an object) works the same.
		ApplicationLoader.singleTon.StartCoroutine(ApplicationLoader.singleTon.LoadLevel(sceneName));
	}
}
