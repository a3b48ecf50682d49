/*
 * Pulses the sprite's gray while TurtManager's current progress equals myTurtIndex and the player
 * is in control. The component removes itself at start if that index is out of date.
 */
using UnityEngine;

[System.Serializable]
public class TurtFlash : MonoBehaviour
{
	public string myTurtIndex;
	public Renderer mySprite;
	
		public virtual void Start ()
	{
		if (TurtManager.singleTon.CheckIndexOutOfDate(myTurtIndex)) {
			Destroy(this);
		}
	}
	
		public virtual void Update ()
	{
		if ((TurtManager.singleTon.GetCurProgress() == myTurtIndex) && (TurtManager.singleTon.playerControling)) {
			// Lerp clamps the sine to 0–1, so the color rests at 0.5 for half of each cycle of
			// about 1.05 seconds and peaks at 0.7.
			mySprite.material.color = Color.Lerp(new Color(0.5F, 0.5F, 0.5F, 1f), new Color(0.7F, 0.7F, 0.7F, 1f), Mathf.Sin(Time.timeSinceLevelLoad * 6f));
		} else {
			mySprite.material.color = new Color(0.5F, 0.5F, 0.5F, 1f);
		}
	}
	
		public virtual void Main ()
	{
	}
}
