/*
 * Button that opens the help view through StaticUIManager when clicked.
 */
using UnityEngine;

public class OpenHelp : MonoBehaviour {
	public  void OnClick (){
		StaticUIManager.singleTon.OpenHelp();
	}
}
