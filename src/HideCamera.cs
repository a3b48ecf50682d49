/*
 * Deactivates the assigned camera's game object when the given tweener is running in reverse, that
 * is, with a negative amount per delta.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class HideCamera : UnityEngine.MonoBehaviour
{
	public UnityEngine.Camera cameraNeedHide;
	public virtual new void Hide(UITweener tweener)
	{
		if ((tweener.mAmountPerDelta) < 0)
		{
			cameraNeedHide.gameObject.SetActive(false);
		}
	}
	public HideCamera () {}
}
