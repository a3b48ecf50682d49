// Stand-in for NGUI's UITweener: a tween that runs its factor from 0 to 1 (forward) or back to
// 0 (reverse) over duration seconds of the engine's frames, then tells eventReceiver by sending
// callWhenFinished with itself.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;

	// Object and method told when the tween ends.
	public GameObject eventReceiver;
	public string callWhenFinished;

	// 0..1: how far the tween has run.
	float tweenFactor;

	// Factor change per second: positive forward, negative in reverse.
	public float mAmountPerDelta = 1f;

	// Starts the tween forward (true) or in reverse (false) from where it is.
	public void Play(bool forward)
	{
		float amount = duration > 0f ? 1f / duration : 1000f;
		mAmountPerDelta = forward ? amount : -amount;
		enabled = true;
	}

	void Update()
	{
		tweenFactor += mAmountPerDelta * Time.deltaTime;
		bool finished = (mAmountPerDelta > 0f && tweenFactor >= 1f) || (mAmountPerDelta < 0f && tweenFactor <= 0f);
		tweenFactor = Mathf.Clamp01(tweenFactor);
		if (!finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}
}
