/*
 * A click passes the inverse of GlobalOption.enableMusic to AudioManager, and the label follows
 * enableMusic each frame.
 */
using UnityEngine;

public class MusicOption : MonoBehaviour {
	public TextMesh myMesh;
	public  void OnClick (){
		AudioManager.singleTon.SetMusicEnable(!GlobalOption.enableMusic);
	}

	public void Update () {
		
		if(GlobalOption.enableMusic)
			myMesh.text = LocLang.GetLocString("Option_Music_ON");
		else
			myMesh.text = LocLang.GetLocString("Option_Music_OFF");
	}
}
