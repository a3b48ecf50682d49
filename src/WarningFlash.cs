/*
 * Pulses the sprite's gray while myWarningTag.boo is set, holding a flat 0.5 gray whenever
 * TurtManager.displaying is true. When boo is false, the color is left unchanged.
 */
using UnityEngine;

[System.Serializable]
public class WarningFlash : MonoBehaviour
{
	public WarningIndicator myWarningTag;
	public Renderer mySprite;
	
		public virtual void Start ()
	{
	}
	
		public virtual void Update ()
	{
		if (myWarningTag.boo) {
			if (TurtManager.displaying) {
				mySprite.material.color = new Color(0.5F, 0.5F, 0.5F, 1f);
			} else {
				mySprite.material.color = Color.Lerp(new Color(0.5F, 0.5F, 0.5F, 1f), new Color(0.7F, 0.7F, 0.7F, 1f), Mathf.Sin(Time.timeSinceLevelLoad * 6f));
			}
		}
	}
	
		public virtual void Main ()
	{
	}
}
