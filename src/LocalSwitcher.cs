using UnityEngine;
using System.Collections;

public class LocalSwitcher : MonoBehaviour {
	public bool forceSwitch = false;
	// Use this for initialization
	public IEnumerator  Start () {
		yield return null;
		yield return null;
		if(forceSwitch){
			forceSwitch = false;
			GlobalOption.singleTon.SwitchToLocal();
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// F6 switches to local at any time and cancels a pending forced switch.
		if(Input.GetKeyDown(KeyCode.F6)){
			forceSwitch = false;
			GlobalOption.singleTon.SwitchToLocal();
		}
	}
}
