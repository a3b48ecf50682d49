/*
 * Each frame labels itself with the current server's name, or a choose-server prompt when none is
 * chosen; clicking opens the server list.
 */
using UnityEngine;

[System.Serializable]
public class ServerButton : MonoBehaviour {
	
public UILabel myLabel;

public void Update () {
	if (ServerSelectManager.singleTon.curServerData==null) myLabel.text=LocLang.GetLocString("StartGame_InputServer");
	else myLabel.text=ServerSelectManager.singleTon.curServerData.displayingName;
}
 
public void OnClick () {
	ServerSelectManager.singleTon.DisplayServerSelect();
}

}
