/*
 * Loads the texture at the Resources path in dir whenever the object is enabled, and releases the
 * reference when it is disabled.
 */
using UnityEngine;

public class NguiTextureRunTimeLoad : MonoBehaviour {
	
	public UITexture myTexture;
	public string dir;
	
	void OnEnable () {
		myTexture.mainTexture = (Texture2D)Resources.Load ( dir  , typeof(Texture2D)) as Texture2D;
	}
	
	void OnDisable (){
		myTexture.mainTexture = null;
	}
}
