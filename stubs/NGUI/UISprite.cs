// Stand-in for NGUI's UISprite: a widget drawing one sprite of an atlas, named by spriteName,
// drawn only up to fillAmount (0 = empty, 1 = full) as the game's bars and masks use it.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;

	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
