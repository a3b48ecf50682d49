/*
 * Test button that calls CallPopupTwoButtons three times, using short and long bodies and one call
 * without a title. Tap logs each tap string.
 */
using UnityEngine;

[System.Serializable]
public class TestTwoButtons : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupTwoButtons("谁傻逼？","傻逼 傻逼 ","阿明","周一凡");
		PopupManager.CallPopupTwoButtons("谁傻逼？","傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 ","阿明","周一凡");
		PopupManager.CallPopupTwoButtons(string.Empty,"傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼 傻逼","阿明","周一凡");
	}
	
	public virtual void  Tap ( string  str   ){
		Debug.Log(str);
	}
	
	public virtual void  Main (){
	}
	
	
}
