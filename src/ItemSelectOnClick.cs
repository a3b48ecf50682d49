/*
 * On click, once the level check passes, records partNum as the selected item and loads prefabName
 * through HappeningsManager.
 */
using UnityEngine;

[System.Serializable]
public class ItemSelectOnClick : MonoBehaviour {
	
	public int partNum;
	public string prefabName;
	
	public int LevelUnlock;
	
	public void OnClick () {
		if(!PlayerData.singleTon.CheckLevelUnlock(LevelUnlock))return;
			
		HappeningsManager.singleTon.itemSelectNum = partNum;
		StartCoroutine( HappeningsManager.singleTon.SelcetLoadPrefab(prefabName));
	}
}
