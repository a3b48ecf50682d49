using System;
using UnityEngine;

/// <summary>
/// The tutorial girl's talking: her pictures cycle while the talk text is being revealed and
/// rest on the first one otherwise. Reset starts again from the first picture.
/// </summary>
[Serializable]
public class TurtTalkAnim : MonoBehaviour
{
	public Renderer myRenderer;
	public Texture[] frames;
	public TurtTextSlowDisplay textDisplayer;
	public float frameTime = 0.15f;
	public float timer;
	public int curFrame;

	public virtual void Update () {
		if(textDisplayer && textDisplayer.refleshing) {
			timer += Timer.deltaRealTime;
			if(timer >= frameTime) {
				timer -= frameTime;
				curFrame = (curFrame + 1) % frames.Length;
				myRenderer.material.mainTexture = frames[curFrame];
			}
		} else if(curFrame != 0) Reset();
	}

	public virtual void Reset () {
		timer = 0;
		curFrame = 0;
		if(frames != null && frames.Length > 0) myRenderer.material.mainTexture = frames[0];
	}
}
