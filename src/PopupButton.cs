using System;
using UnityEngine;

/// <summary>
/// A button of a popup window built by PopupManager: a tap sends methodName (with buttonName
/// when it is set) to target, as long as its window is the one displayed.
/// </summary>
[Serializable]
public class PopupButton : MonoBehaviour
{
	public GameObject window;
	public GameObject target;
	public string methodName = "ButtonTap";
	public string buttonName;

	public virtual void OnClick () {
		if(!PopupManager.singleTon || PopupManager.singleTon.curDisPlayObj != window) return;
		if(buttonName == null) target.SendMessage(methodName);
		else target.SendMessage(methodName, buttonName);
	}
}
