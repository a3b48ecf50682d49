/*
 * Opens and closes a group of extra buttons. OnClick sets a signed speed, and LateUpdate moves
 * lerping between 0 and 1, using it for the panel alpha and the buttons' position.
 */
using UnityEngine;

[System.Serializable]
public class MoreButton : MonoBehaviour
{
	public GameObject moreGroup;
	public UIPanel moreGroupPanel;
	public Transform moreGroupButtons;
	public float speed;
	public float speedScale;
	public float lerping;
	
	public Vector3 startPos;
	public Vector3 endPos;
	
	public MoreButton()
	{
		speedScale = 3;
	}
	
	public virtual void LateUpdate()
	{
		if(!(speed==0))
		{
			// At speedScale 3, a full open or close takes about a third of a second.
			lerping+=speed*Time.deltaTime;
			
			if(!(lerping>0))
			{
				lerping = 0;
				speed = 0;
				moreGroup.SetActive(false);
			}
			
			if(!(lerping<1))
			{
				lerping = 1;
				speed = 0;
			}
			
			moreGroupPanel.alpha = lerping;
			moreGroupButtons.localPosition = Vector3.Lerp(startPos,endPos,lerping);
		}
	}
	
	public virtual void OnLevelWasLoaded()
	{
		if(!(lerping==0))
		{
			OnClick();
		}
	}
	
	public virtual void OnClick()
	{
		if(lerping==0)
		{
			speed = speedScale;
			moreGroup.SetActive(true);
		}
		else
		{
			speed = -speedScale;
		}
	}
}
