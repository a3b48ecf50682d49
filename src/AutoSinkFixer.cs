using System;
using UnityEngine;

/// <summary>
/// Shrinks a label so its text fits maxWidth: ReSize goes back to the label's first scale, then
/// scales it down when the text is wider, e.g. text 300 wide in 200 gets two thirds of the scale.
/// </summary>
[Serializable]
public class AutoSinkFixer : MonoBehaviour
{
	public UILabel myLabel;
	public float maxWidth = 200;
	public Vector3 baseScale;
	public bool baseScaleSet;

	public virtual void ReSize () {
		if(!myLabel) myLabel = GetComponent<UILabel>();
		if(!baseScaleSet) {
			baseScale = myLabel.transform.localScale;
			baseScaleSet = true;
		}
		myLabel.transform.localScale = baseScale;
		float width = myLabel.relativeSize.x * baseScale.x;
		if(width > maxWidth)
			myLabel.transform.localScale = baseScale * (maxWidth / width);
	}
}
