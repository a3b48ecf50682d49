/*
 * Button whose click opens the password-change window; Start and Update do nothing.
 */
using UnityEngine;

public class ChangePsdButton : MonoBehaviour {
	public TextMesh myMesh;
	public void  Start () {
	
	}
	
	public void Update () {

	}
	public void  OnClick () {
		StaticUIManager.singleTon.OpenChangePsdWindow();
	}
}
