/*
 * Lights a menu button when the loaded scene is in myScenes and the scene key matches, and turns
 * off its scene-jump script while lit, turning it back on otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MenuButtonLighter : MonoBehaviour
{
	public List<string> myScenes;
	
	public string myKeyCode;
	public Collider myButtonCollider;
	public string mySpriteNameNormal;
	public string mySpriteNameSelected;
	public GameObject myLight;
	public UILabel myLabel;
	public NGUITapAndGoToAnotherSceneIfEverythineFine myJumpSceneSpt;
	
	public Vector3 iconSize;
	
	public MenuButtonLighter()
	{
		// With an empty list the button is never lit.
		myScenes = new List<string>();
	}
	
	public virtual void Awake()
	{
	}
	
	public virtual IEnumerator OnLevelWasLoaded()
	{
		// An empty myKeyCode matches any key; otherwise it must equal
		// NGUITapAndGoToAnotherScene.sceneKeyCode.
		if(myScenes.Contains(Application.loadedLevelName)&&(string.IsNullOrEmpty(myKeyCode)||(myKeyCode==NGUITapAndGoToAnotherScene.sceneKeyCode)))
		{
			yield return null;
			myLight.SetActive(true);
			if(myJumpSceneSpt)myJumpSceneSpt.enabled = false;
		}
		else
		{
			yield return null;
			myLight.SetActive(false);
			if(myJumpSceneSpt)myJumpSceneSpt.enabled = true;
		}
	}
	
	public virtual void OnEnable()
	{
		// Reruns the same scene check, so a button that is enabled mid-scene gets the right state.
		StartCoroutine(OnLevelWasLoaded());
	}
}
