/*
 * Toggles GlobalOption.leftPad and saves it on click; the label shows the left or right pad text
 * each frame.
 */
using UnityEngine;

public class PadPosOption : MonoBehaviour {
	public TextMesh myMesh;

	public  void OnClick (){
		GlobalOption.leftPad = !GlobalOption.leftPad;
		GlobalOption.SaveAll();
	}

	public void Update () {
		
		if(GlobalOption.leftPad)
			myMesh.text = LocLang.GetLocString("PadPosOption_LeftPad");
		else
			myMesh.text = LocLang.GetLocString("PadPosOption_RightPad");
	}
}
