/*
 * Tab-style button for one group. Each frame it highlights itself when GrabSlaveManager's current
 * group equals myIndex, and a click asks that manager to switch to this group.
 */
using UnityEngine;

public class GrabSaveItemPage : MonoBehaviour {

	public int myIndex=0;
	public UISprite myBg;
	public string myBgSelect;
	public string myBgNoSelect;
	public UILabel myLabel;
	
	void Update () {
		if(GrabSlaveManager.singleTon.curGroup == myIndex){
			myBg.spriteName = myBgSelect;
			myLabel.color = Color.white;
		}else{
			myBg.spriteName = myBgNoSelect;
			myLabel.color = Color.gray;
		}
	}
	
	void  OnClick(){
		// The coroutine runs on this component, so it stops if this object is deactivated before
		// SelectGroup finishes.
		StartCoroutine(GrabSlaveManager.singleTon.SelectGroup(myIndex));
	}
}
