using System;
using UnityEngine;

/// <summary>
/// Shows the tutorial's talk text letter by letter. PushText is called every frame with the line
/// to show; a new line starts the reveal, refleshing is true until it is complete, and EndText
/// shows the whole line at once. Real time is used, as the tutorial may pause the game.
/// </summary>
[Serializable]
public class TurtTextSlowDisplay : MonoBehaviour
{
	public UILabel myLabel;
	public float lettersPerSecond = 30;
	public bool refleshing;
	public string curText = string.Empty;
	public float shownLetters;

	public virtual void PushText (string text) {
		if(text == curText) return;
		curText = text;
		shownLetters = 0;
		refleshing = true;
		myLabel.text = string.Empty;
	}

	public virtual void Update () {
		if(!refleshing) return;
		shownLetters += Timer.deltaRealTime * lettersPerSecond;
		if(shownLetters >= curText.Length) EndText();
		else myLabel.text = curText.Substring(0, (int)shownLetters);
	}

	public virtual void EndText () {
		refleshing = false;
		shownLetters = curText.Length;
		myLabel.text = curText;
	}
}
