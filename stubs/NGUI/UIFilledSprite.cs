// Stand-in for NGUI's UIFilledSprite: a sprite drawn only up to fillAmount (0 = empty, 1 = full),
// as the game's bars and progress masks use it.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
