/*
 * Shows a popup holding a native web view fitted between two anchor transforms, and tells the
 * popup manager when it closes. Awake registers this object's name for web view callbacks. Reflesh
 * sets the button label and opens the view, and OnClosed closes it once.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class PopupWebviewDeluxe : MonoBehaviour {
	public PopupManager manager;
	public bool messageSent;
	public UILabel but1Label;
	public Transform myLeftDownAnchor;
	public Transform myUpRightAnchor;
	public Camera myCamera;
	public Transform myWindow;
	public GameObject closeButton;
	public UILabel loadingLabel;
	
	public virtual void  Awake (){
		WebViewBinding.SetCallback(gameObject.name);
	}
	
	public virtual void  OnClosed (){
		if (messageSent == true) return;
		WebViewBinding.Close();
		messageSent = true;		
		
		manager.ButtonTap(string.Empty);
	}
	
	public virtual IEnumerator  Reflesh ( string text  ){
		string[] tempStrs = null;
		// The text before "<meow>" is what the web view shows. The text after it becomes the
		// button label, and an empty label or "OK" becomes the localized close text.
		tempStrs = Regex.Split(text,"<meow>",RegexOptions.IgnoreCase);
		if (tempStrs.Length>1)
		{
			if (tempStrs[1] == string.Empty ||tempStrs[1] =="OK")
				but1Label.text = LocLang.GetLocString("_Close");
			else
				but1Label.text = tempStrs[1];
		} else
		{
			but1Label.text = string.Empty;
		}
		
		Vector2 leftDownPosition	= myCamera.WorldToScreenPoint(myLeftDownAnchor.position);
		Vector2 upRightPosition		= myCamera.WorldToScreenPoint(myUpRightAnchor.position);
		
		yield return null;
		
		// The y argument flips the top anchor's screen y, because screen points count up from the
		// bottom.
		WebViewBinding.Show(tempStrs[0], leftDownPosition.x, Screen.height-upRightPosition.y, leftDownPosition.x, leftDownPosition.y, 0);
	}

	
	public virtual void  ChangeInfo ( string text  ){
	}
	
	public virtual void  Main (){
	}
	
	
}
