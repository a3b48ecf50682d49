/*
 * Button that opens the online service view through StaticUIManager when clicked.
 */
using UnityEngine;

public class OpenOlService : MonoBehaviour {
	public  void OnClick (){
		StaticUIManager.singleTon.OpenOl();
	}
}
