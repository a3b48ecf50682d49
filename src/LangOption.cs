/*
 * Language toggle: a click cycles GlobalOption.langIndex between 0 and 1 and saves it, and each
 * frame the label shows CSLang0 or CSLang1.
 */
using UnityEngine;

public class LangOption : MonoBehaviour {
	public TextMesh myMesh;
	public string CSLang0 = "English";
	public string CSLang1 = "中文";
	public  void OnClick (){
		GlobalOption.langIndex ++;
		// Any index of 2 or more wraps to 0.
		if(GlobalOption.langIndex >= 2)
			GlobalOption.langIndex = 0;
		GlobalOption.SaveAll();
	}

	public void Update () {
		if(GlobalOption.langIndex == 0)
			myMesh.text = CSLang0;
		else if(GlobalOption.langIndex == 1)
			myMesh.text = CSLang1;
	}
}
