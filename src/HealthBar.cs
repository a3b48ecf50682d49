/*
 * A health bar that follows a target transform and animates two sliders toward realValue.
 * ChangeValue sets realValue to cur/max and snaps one bar at once: frontBar on a loss, backBar on
 * a gain. Update then eases the other bar toward realValue. The bar destroys itself when its
 * target is gone or both sliders reach zero.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class HealthBar : MonoBehaviour
{
	public Transform myTF;

	public Transform followTF;

	public Vector3 followTFOffset;

	public float realValue;

	public UISlider frontBar;

	public UISlider backBar;

	public float lerpSpeed;

	public HealthBar()
	{
		lerpSpeed = 10;
	}

	public virtual void Awake()
	{
		backBar.sliderValue = 1f;
		frontBar.sliderValue = 1f;
	}

	public virtual void Update()
	{
		if (followTF)
		{
			myTF.position = followTF.position + followTFOffset;
		}
		else
		{
			Object.Destroy(gameObject);
		}
		float backValue = backBar.sliderValue;
		float frontValue = frontBar.sliderValue;
		if (backValue == 0f && frontValue == 0f)
		{
			Object.Destroy(gameObject);
		}
		if (backValue != realValue)
		{
			// Within 5% of the target the slider snaps to it: 0.97 against 1.0 gives a ratio of
			// 0.97, which lies inside (0.95, 1.05), so it snaps.
			if (!(backValue / realValue <= 0.95f) && !(backValue / realValue >= 1.05f))
			{
				backBar.sliderValue = realValue;
			}
			else
			{
				backBar.sliderValue = Mathf.Lerp(backValue, realValue, lerpSpeed * Time.deltaTime);
			}
		}
		if (frontValue != realValue)
		{
			if (!(frontValue / realValue <= 0.95f) && !(frontValue / realValue >= 1.05f))
			{
				frontBar.sliderValue = realValue;
			}
			else
			{
				frontBar.sliderValue = Mathf.Lerp(frontValue, realValue, lerpSpeed * Time.deltaTime);
			}
		}
	}

	public virtual void ChangeValue(float cur, float max)
	{
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
			// A bar that is being reactivated is first placed at the target itself; Update then
			// adds the offset.
			myTF.position = followTF.position;
		}
		// A max of zero is ignored, so realValue keeps its old value.
		if (!(max == 0f))
		{
			float ratio = cur / max;
			if (!(realValue == ratio))
			{
				if (!(realValue <= ratio))
				{
					frontBar.sliderValue = ratio;
				}
				else
				{
					backBar.sliderValue = ratio;
				}
				realValue = ratio;
			}
		}
	}

	public virtual void Main()
	{
	}
}
