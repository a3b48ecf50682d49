/*
 * Test button that opens a three-button popup and logs the string its tap sends to Tap.
 */
using UnityEngine;

[System.Serializable]
public class TestThreeButtons : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupThreeButtons("阿明傻逼吗？","阿明傻逼吗？","傻逼","大傻逼","超级大傻逼");
	}
	
	public virtual void  Tap ( string  str   ){
		Debug.Log(str);
	}
	
	public virtual void  Main (){
	}
	
	
}
