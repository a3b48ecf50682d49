/*
 * Plays the Popup clip by hand on real time, so it advances even when Time.timeScale is zero.
 * Awake freezes the clip at 0, and Update adds unscaled frame time and samples the clip.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class PopupAnimationDisplayer : UnityEngine.MonoBehaviour
{
	public float realDeltaTime = 0f;
	public double lastRealTime = 0;
	public virtual new void Awake()
	{
		this.animation["Popup"].speed = 0;
		this.animation["Popup"].time = 0;
		lastRealTime = UnityEngine.Time.realtimeSinceStartup;
	}
	
	public virtual new void Update()
	{
		realDeltaTime = (float)(UnityEngine.Time.realtimeSinceStartup - lastRealTime);
		lastRealTime = UnityEngine.Time.realtimeSinceStartup;
		// A long stall advances the clip by at most 0.05 s per frame instead of jumping ahead.
		if (realDeltaTime > (0.05f))
		{
			realDeltaTime = 0.05f;
		}
		this.animation["Popup"].time += realDeltaTime;
		this.animation.Sample();
	}
	public PopupAnimationDisplayer () {}
}
