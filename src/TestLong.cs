/*
 * Test button that shows testText in a long-text popup and logs whatever string the popup sends to
 * Tap.
 */
using UnityEngine;

[System.Serializable]
public class TestLong : MonoBehaviour {
	public string  testText ;
	
	public virtual void  OnClick (){
		PopupManager.SetCallBack(gameObject, "Tap");
		
		PopupManager.CallLongText(testText, "傻逼阿明");
	}
	
	public virtual void  Tap ( string  str   ){
		Debug.Log(str);
	}
	
	public virtual void  Main (){
	}
	
	
}
