/*
 * Highlights this tab each frame when ChatManager's current group equals myIndex, and selects that
 * group on click.
 */
using UnityEngine;
[System.Serializable]
public class  ChatItemPage: MonoBehaviour {
	 public  int myIndex ;
	
	public  UISprite  myBg ;
	public string myBgSelect;
	public string myBgNoSelect ;
	public  UILabel  myLabel ;
	
	 public  void  Update () {

		// Polls every frame, so the tab follows any selection change.
		if (ChatManager.singleTon.curGroup == myIndex) {
		     myBg.spriteName = myBgSelect;
		    myLabel.color =  Color.white;
		}
		else 
        {
            myBg.spriteName = myBgNoSelect;
            myLabel.color = Color.gray;
		}
	}
	 public  void  OnClick () {
        ChatManager.singleTon.SelectGroup(myIndex);
	}
};
