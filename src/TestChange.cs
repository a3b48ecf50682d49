/*
 * Test button that opens a one-button popup and lengthens its content once per second. The loop
 * ends when the popup's tap reaches Tap, which clears change.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TestChange : MonoBehaviour {
	public bool  change ;
	
	public virtual IEnumerator  OnClick (){
		PopupManager.SetCallBack(gameObject, "Tap");
		PopupManager.CallPopupOneButton("阿明","傻逼","傻逼");
		
		string text;
		
		text = "傻逼";
		
		change = true;
		
		while(change)
		{
			text += "傻逼";
			yield return new WaitForSeconds(1);
			PopupManager.ChangePopupContent(string.Empty, text);
		}
	}
	
	public virtual void  Tap ( string  str   ){
		change = false;
		Debug.Log(str);
	}
	
	public virtual void  Main (){
	}
	
	
}
