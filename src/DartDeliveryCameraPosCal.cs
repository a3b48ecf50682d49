/*
 * Fits threeDCam's viewport rect to the screen area between two marker points, as mainCam sees
 * them. It refreshes on Start and on enable, and it hides the camera's parent on disable.
 */
using System;
using UnityEngine;

[Serializable]
public class DartDeliveryCameraPosCal : MonoBehaviour
{
	public Camera mainCam;

	public Transform pointLeftDown;

	public Transform pointRightUp;

	public Camera threeDCam;

	public void Reflesh()
	{
		Vector2 leftDown = mainCam.WorldToViewportPoint(pointLeftDown.position);
		Vector2 rightUp = mainCam.WorldToViewportPoint(pointRightUp.position);
		Rect rect = threeDCam.rect;
		// Viewport coordinates run from 0 to 1. Markers at (0.2, 0.3) and (0.8, 0.9) give a rect
		// at x 0.2 and y 0.3, with a size of 0.6 by 0.6.
		rect.height = rightUp.y - leftDown.y;
		threeDCam.rect = rect;
		rect = threeDCam.rect;
		rect.width = rightUp.x - leftDown.x;
		threeDCam.rect = rect;
		rect = threeDCam.rect;
		rect.x = leftDown.x;
		threeDCam.rect = rect;
		rect = threeDCam.rect;
		rect.y = leftDown.y;
		threeDCam.rect = rect;
		threeDCam.transform.parent.gameObject.SetActive(true);
	}

	public void OnEnable()
	{
		Reflesh();
	}

	public void Start()
	{
		Reflesh();
	}

	public void OnDisable()
	{
		if (threeDCam != null)
		{
			threeDCam.transform.parent.gameObject.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
