/*
 * While MoveCamera.zooming is set, lowers the alpha of every listed widget toward zero at 3 units
 * per real-time second and clamps it there, so a fade from 1 takes about a third of a second.
 */
using UnityEngine;

[System.Serializable]
public class DisableWidgetWhileZooming : MonoBehaviour
{
	public float myAlpha;
	public UIWidget[] myWidget;
	
	static public int i;
	
	public DisableWidgetWhileZooming()
	{
		myAlpha = 1;
	}
	
	public virtual void Awake()
	{
		myAlpha = 1;
	}
	
	public virtual void Update()
	{
		if(MoveCamera.zooming)
		{
			myAlpha-=Timer.deltaRealTime*3;
			if(!(myAlpha>=0))myAlpha = 0;
			
			for(i = 0; i < myWidget.Length; i++)
			{
				float alpha = myAlpha;
				Color widgetColor = myWidget[i].color;
				widgetColor.a = alpha;
				myWidget[i].color = widgetColor;
			}
		}
	}
}
