/*
 * Button that calls PlayerData.BackToStart when clicked.
 */
using UnityEngine;

public class LogoutButton : MonoBehaviour {
	public  void OnClick (){
		PlayerData.singleTon.BackToStart();
	}
}
