/*
 * Opening scene flow: it initialises PopupManager, adds two addon scenes, and waits two frames. It
 * then shows a popup for waitTime seconds before loading the Start scene. The popup is cancelled
 * when this object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class OpeningManager : MonoBehaviour {
	public float waitTime;
	// Use this for initialization
	public IEnumerator  Start () {
		PopupManager.Inti();
		Application.LoadLevelAdditive("Addon_Dou");
		Application.LoadLevelAdditive("Addon_Yao");
		
		yield return null;
		yield return null;
		
		StartCoroutine(AnimationFinish());
	}
	public virtual IEnumerator  AnimationFinish (){
		// Sets WebviewCrush to 5 only when it is missing or not positive.
		if(PlayerPrefs.GetInt("WebviewCrush", 0) <= 0){
			PlayerPrefs.SetInt("WebviewCrush", 5);
			PlayerPrefs.Save();
		}
		PopupManager.SetCallBack(null, "");
		PopupManager.CallAsshole("");
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("Start");
	}

	public void OnDestroy () {
		PopupManager.CancelAsshole();
	}
}
