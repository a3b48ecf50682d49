using UnityEngine;

/// <summary>
/// The button is idle once an email is bound. It only opens the bind window while no email is set.
/// </summary>
public class BindEmailButton : MonoBehaviour {
	public TextMesh myMesh;
	// Use this for initialization
	public void  Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		if(!string.IsNullOrEmpty(GlobalOption.playerEmail))
			myMesh.text = "邮箱已绑定";
		else
			myMesh.text = "绑定邮箱";
	}
	public void  OnClick () {
		if(!string.IsNullOrEmpty(GlobalOption.playerEmail))
			return;
		StaticUIManager.singleTon.OpenEmailWindow();
	}
}
