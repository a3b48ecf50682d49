/*
 * Does the same warning check as WarningIndicator, but toggles a UITexture instead of a renderer.
 */
using UnityEngine;

public class WarningTexture : MonoBehaviour {
	
	public UITexture myWarningTexture;
	public string[] myWarningIndex;
	/// <summary>
	/// This index is static, so all instances share it.
	/// </summary>
	public static int i;
	public bool boo;
	
	void Start () {
		myWarningTexture.enabled = false;
	}
	
	void Update () {
		boo = false;
		if(TurtManager.displaying){
			boo=false;
		}else{
			// Stops at the first key for which CheckWarning is true. The texture stays hidden
			// while a TurtManager display is showing.
			for (i = 0; i<myWarningIndex.Length;i++){
				if(WarningManager.CheckWarning(myWarningIndex[i])){
					boo = true;
					break;
				}
			}
		}
		
		// Enabled is assigned only when the state actually changes.
		if (myWarningTexture.enabled != boo){
			myWarningTexture.enabled = boo;
		}
	}
}
