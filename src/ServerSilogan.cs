/*
 * Defines the list button that shows one server and selects it on click, and ServerData, which
 * holds one server's key, addresses, display name and badge number from a master-server entry.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ServerSelectButton : MonoBehaviour {
public ServerData myData;
public UILabel myLabel;
public UISprite mySilogan;

public void Inti(ServerData data) {
	myData=data;
	myLabel.text=myData.displayingName;
	// A positive badge number shows the sprite ServerSilogan plus that number, e.g. 2 gives
	// ServerSilogan2; zero leaves the badge as the prefab set it.
	if (mySilogan && myData.silogan>0) {
		mySilogan.gameObject.SetActive(true);
		mySilogan.spriteName="ServerSilogan"+myData.silogan;
	}
		
}

public void OnClick () {ServerSelectManager.singleTon.SelectSeverData(myData);}


}

[System.Serializable]
public class ServerData {
	public string key;
	public string ipAddress;
	public string chatAddress;
	public string displayingName;
	public int silogan;
	public virtual void Inti(string _key,Hashtable data) {
		key=_key;
		// The game host becomes an http URL with a trailing slash; the "new" field must be a
		// numeric string or int.Parse throws.
		ipAddress="http://"+(data["game"] as string)+"/";
		chatAddress=data["sfs"] as string;
		displayingName=data["name"] as string;
		silogan=int.Parse(data["new"] as string);
	}
}
