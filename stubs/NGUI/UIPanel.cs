// Stand-in for NGUI's UIPanel: the owner of a group of widgets, with its clipping rectangle
// (clipRange: centre x, centre y, width, height) and the alpha applied to all its widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
