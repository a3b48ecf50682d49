/*
 * Shows a renderer when any listed warning key is active, and keeps it hidden while TurtManager is
 * displaying.
 */
using UnityEngine;

public class WarningIndicator : MonoBehaviour {

	public Renderer myWarningTexture;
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
			// Stops at the first key for which CheckWarning is true.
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
