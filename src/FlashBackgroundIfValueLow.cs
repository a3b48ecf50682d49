/*
 * Flashes a background while a filled bar is below myWarningValue (0.25 by default), pulsing
 * between colorStart and colorEnd; otherwise the background stays at colorStart.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FlashBackgroundIfValueLow : MonoBehaviour
{
	public UISprite myBackGround;

	public UIFilledSprite myBar;

	public float myWarningValue;

	public Color colorStart;

	public Color colorEnd;

	public FlashBackgroundIfValueLow()
	{
		myWarningValue = 0.25f;
		colorStart = Color.white;
		colorEnd = Color.red;
	}

	public virtual void Update()
	{
		// The blend factor |sin(5t)| repeats every π/5, about 0.63 seconds.
		if (!(((UISprite)myBar).fillAmount >= myWarningValue))
		{
			((UIWidget)myBackGround).color = Color.Lerp(colorStart, colorEnd, Mathf.Abs(Mathf.Sin(Time.time * 5)));
		}
		else
		{
			((UIWidget)myBackGround).color = colorStart;
		}
	}

	public virtual void Main()
	{
	}
}
