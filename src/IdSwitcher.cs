using UnityEngine;

/// <summary>
/// Debug hotkey. F5 opens a one-line input popup whose result is sent to SetTestId on the
/// GlobalOption object.
/// </summary>
public class IdSwitcher : MonoBehaviour {
	// Update is called once per frame
	public void Update () {
		if (Input.GetKeyDown(KeyCode.F5)) {
			PopupManager.SetCallBack(GlobalOption.singleTon.gameObject, "SetTestId");
			PopupManager.CallOneLineInput("输入测试用ID", //message	 
		             "tester01", // placeHolder
		             "OK",//okbuttonName
		             "Cancel", //cancelButtonName
		             40,//MaxLength
		             false);//clearOnDeactive);
		}
	}
}
