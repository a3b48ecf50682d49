/*
 * Swatch in a color picker: on start it takes its mask from the player's color dictionary by key
 * and tints its face, and each frame it grows and shows its highlight while its key is selected.
 */
using UnityEngine;

[System.Serializable()]
public class ColorPicker : MonoBehaviour
{

	public string myKey;
	public ColorMask myMask;
	public UITexture myBg;
	public UITexture myFace;
	public Transform myTF;

	public UITexture mySelect;
	public bool selecting;

	// Use this for initialization
	void Start ()
	{
		if (PlayerData.singleTon.ColorDic.ContainsKey(myKey))
		{
			myMask = PlayerData.singleTon.ColorDic[myKey];
			myFace.color = myMask.color;
		}
		
		myTF = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Compares keys rather than mask objects, so a match is found even if the selected mask is
		// a different instance.
		if (UnityAssemblyManager.singleTon.newColor.key == myKey)
		{
			myTF.localScale = new Vector3(1.25f, 1.25f, 1f);
			mySelect.enabled = true;
		}
		else
		{
			myTF.localScale = new Vector3(1f, 1f, 1f); 
			mySelect.enabled = false;
		}
	}

	void OnClick()
	{
		UnityAssemblyManager.singleTon.SelectColor(myMask);
	}
}
