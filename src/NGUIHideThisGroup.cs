/*
 * Deactivates this component's own game object when the given tweener is running in reverse.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class NGUIHideThisGroup : UnityEngine.MonoBehaviour
{
	public virtual new void Hide(UITweener tweener)
	{
		if ((tweener.mAmountPerDelta) < 0)
		{
			this.gameObject.SetActive(false);
		}
	}
	public NGUIHideThisGroup () {}
}
