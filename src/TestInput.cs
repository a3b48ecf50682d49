/*
 * Test button that opens a one-line input popup. It logs the entered text, or a cancel message
 * when the reply is null or empty.
 */
using UnityEngine;

[System.Serializable]
public class TestInput : MonoBehaviour {
	
	
	public virtual void  OnClick (){
		PopupManager.SetCallBack(gameObject, "Tap");
		
		
		PopupManager.CallOneLineInput("输入阿明外号","傻逼","取消","确定", 10, true);
	}
	
	public virtual void  Tap ( string  str   ){
		if (!string.IsNullOrEmpty(str))
			Debug.Log("阿明的外号是 " + str);
		else
			Debug.Log("玩家取消");
	}
	
	public virtual void  Main (){
	}
	
	
}
