/*
 * Toggles GlobalOption.enableSound and saves it on click; the label shows the sound on or off text
 * each frame.
 */
using UnityEngine;

public class SoundOption : MonoBehaviour {
	public TextMesh myMesh;

	public  void OnClick (){
        GlobalOption.enableSound = !GlobalOption.enableSound;
        GlobalOption.SaveAll();
    }

	public void Update () {
		
		if(GlobalOption.enableSound)
			myMesh.text = LocLang.GetLocString("Option_Sound_ON");
		else
			myMesh.text = LocLang.GetLocString("Option_Sound_OFF");
	}
}
