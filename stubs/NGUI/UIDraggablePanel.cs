// Stand-in for NGUI's UIDraggablePanel with the game's own additions (forceStop,
// ReCalculateTheFuckingBounds): a scroll view that moves its panel's content. It keeps the
// content's bounds and its starting (unscrolled) place.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	// The game's addition: while set, the panel does not scroll.
	public bool forceStop;

	bool mBoundsValid;
	Bounds mBounds;

	bool mStartKept;
	Vector3 mStartPosition;
	Vector4 mStartClip;

	void Awake()
	{
		KeepStart();
	}

	void KeepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartClip = panel.clipRange;
	}

	// Bounds of the widgets under the panel, in the panel's local space, computed when first
	// asked and kept until ReCalculateTheFuckingBounds.
	public Bounds bounds
	{
		get
		{
			if (!mBoundsValid)
			{
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
				mBoundsValid = true;
			}
			return mBounds;
		}
	}

	// The game's addition: forgets the kept bounds and measures the content again.
	public void ReCalculateTheFuckingBounds()
	{
		mBoundsValid = false;
		mBounds = bounds;
	}

	// Scrolls back to the start: the panel returns to its starting place and clipping.
	public void ResetPosition()
	{
		KeepStart();
		mBoundsValid = false;
		transform.localPosition = mStartPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = mStartClip;
	}
}
