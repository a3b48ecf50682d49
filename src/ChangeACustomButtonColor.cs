/*
 * While the object is pressed, tints a renderer's material with tapColor, and restores startColor
 * on release. LateUpdate reapplies the tap colour each frame, so it is the last colour set while
 * the press lasts.
 */
using UnityEngine;

[System.Serializable]
public class ChangeACustomButtonColor : MonoBehaviour
{
	public Color startColor;
	public Color tapColor;
	public Renderer changeMatRenderer;
	private bool pressDown;
	
	public ChangeACustomButtonColor()
	{
		this.startColor = new Color(0.5f,0.5f,0.5f,1);
		this.tapColor = new Color(1,1,1,1);
	}
	
	public virtual void OnPress( bool down )
	{
		this.pressDown = down;
		if(!down)this.changeMatRenderer.material.color = this.startColor;
	}
	
	public virtual void LateUpdate()
	{
		if(this.pressDown)this.changeMatRenderer.material.color = this.tapColor;
	}
}
