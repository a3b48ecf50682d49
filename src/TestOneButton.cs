/*
 * Test button that calls CallPopupOneButton five times, with and without a title and with short
 * and long bodies. Every tap reports to Tap, which logs the string.
 */
using UnityEngine;

[System.Serializable]
public class TestOneButton : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		// The callback is set once, before all five calls.
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupOneButton("傻逼阿明","傻逼阿明傻逼阿明","傻逼");
		PopupManager.CallPopupOneButton("傻逼阿明","傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明","傻逼");
		PopupManager.CallPopupOneButton("傻逼阿明","傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明","傻逼");
		PopupManager.CallPopupOneButton(string.Empty,"傻逼阿明","傻逼");
		PopupManager.CallPopupOneButton(string.Empty,"傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明傻逼阿明","傻逼");
	}
	
	public virtual void  Tap ( string  str   ){
		Debug.Log(str);
	}
	
	public virtual void  Main (){
	}
	
	
}
