/*
 * A click opens the in-app purchase window through the player data singleton.
 */
using UnityEngine;

[System.Serializable]
public class IapOpenButton : MonoBehaviour
{
	public void OnClick (){
		//open iap windows
		PlayerData.singleTon.PopupIapWindow ();
	}
	
	public void Main (){}
}
