/*
 * Enlarges the background by how far height/width differs from 1.5 either way: 1920x1080 gives
 * 0.375, so the scale is divided by it.
 */
using UnityEngine;

[System.Serializable]
public class MenuBg : MonoBehaviour {
	
public void Start () {
	float scWidth=Screen.width;
	float scHeight=Screen.height;
	float ratio=scHeight/scWidth/1.5f;
	if (ratio<1) transform.localScale=transform.localScale/ratio;	
	else transform.localScale=transform.localScale*ratio;
}

}
