/*
 * Each frame the label follows GlobalOption.usingPlayerAccount, and a click opens the
 * password-change window or the register window to match.
 */
using UnityEngine;

public class AccountOption : MonoBehaviour {
	public TextMesh myMesh;

	public  void OnClick (){
		if(GlobalOption.usingPlayerAccount)
			StaticUIManager.singleTon.OpenChangePsdWindow();
		else
			StaticUIManager.singleTon.OpenRegisterWindow();
	}
	
	public void Update () {
		if(GlobalOption.usingPlayerAccount)
			myMesh.text = "修改密码";
		else
			myMesh.text = "绑定账号";
	}
}
