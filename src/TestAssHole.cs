/*
 * Test button that opens a one-button popup and routes its tap to Tap. It then calls CallAsshole,
 * waits two seconds and calls CancelAsshole.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TestAssHole : MonoBehaviour {
	
	
	public virtual IEnumerator  OnClick (){
		PopupManager.CallPopupOneButton("菊花","现在开始转菊花 2秒钟后自动停止菊花","OK");
		
		PopupManager.SetCallBack(gameObject, "Tap");
		
		PopupManager.CallAsshole("傻逼阿明");
		yield return new WaitForSeconds(2);
		
		PopupManager.CancelAsshole();
	}
	
	public virtual void  Tap ( string  str   ){
		Debug.Log(str);
	}
	
	public virtual void  Main (){
	}
	
	
}
