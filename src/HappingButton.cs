/*
 * Event tab button that shows a slide marker until it is clicked and tracks clicked parts in the
 * static clickedButtons. On click, if the level check passes, it loads its prefab through
 * HappeningsManager and asks target to highlight it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HappingButton : MonoBehaviour
{
	public UITexture normalPic;
	public UITexture selectedPic;
	public UITexture slidePic;
	
	public int partNum;
	public string prefabName;
	public int levelUnlock; 
	public Transform target;
	
	public bool isSlide;
	
	public static HashSet<int> clickedButtons = new HashSet<int>();

	// Use this for initialization
	public void Start () {
		// Hides the marker for parts already clicked and for the first shown tab; reading index 0
		// requires at least one shown tab.
		if (clickedButtons.Contains(partNum) || HappeningsManager.singleTon.topTextureGameObject[0].name == gameObject.name)
		{
			isSlide = false;
			slidePic.enabled = false;
		}
		
	}
	
	// Update is called once per frame
	public void Update () {
		if (isSlide) slidePic.enabled = true;
	}
	
	public void Display(bool bol)
	{
		selectedPic.enabled = bol;
	}
	
	public void OnClick () {
		if (!PlayerData.singleTon.CheckLevelUnlock(levelUnlock)) return;
		
		
		isSlide = false;
		slidePic.enabled = false;
		if (!clickedButtons.Contains(partNum))
			clickedButtons.Add(partNum);
		
		HappeningsManager.singleTon.itemSelectNum = partNum;
		StartCoroutine(HappeningsManager.singleTon.SelcetLoadPrefab(prefabName));
		target.SendMessage("TextureLight",gameObject.name,SendMessageOptions.DontRequireReceiver);
	}
}
