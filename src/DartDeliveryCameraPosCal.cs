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
		Vector2 vector = default(Vector2);
		Vector2 vector2 = default(Vector2);
		vector = mainCam.WorldToViewportPoint(pointLeftDown.position);
		vector2 = mainCam.WorldToViewportPoint(pointRightUp.position);
		// Viewport space runs 0 to 1, so a box from (0.2,0.3) to (0.8,0.9) gives x 0.2, y 0.3,
		// width 0.6, height 0.6.
		float num = vector2.y - vector.y;
		Rect rect = threeDCam.rect;
		float num2;
		rect.height = (num2 = num);
		Rect rect2;
		threeDCam.rect = (rect2 = rect);
		float num3 = vector2.x - vector.x;
		Rect rect3 = threeDCam.rect;
		float num4;
		rect3.width = (num4 = num3);
		Rect rect4;
		threeDCam.rect = (rect4 = rect3);
		float num5 = vector.x;
		Rect rect5 = threeDCam.rect;
		float num6;
		rect5.x = (num6 = num5);
		Rect rect6;
		threeDCam.rect = (rect6 = rect5);
		float num7 = vector.y;
		Rect rect7 = threeDCam.rect;
		float num8;
		rect7.y = (num8 = num7);
		Rect rect8;
		threeDCam.rect = (rect8 = rect7);
		// The 3D camera's parent is turned on only once its rect matches, and turned off again on
		// disable.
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
		// During teardown the camera may already be destroyed.
		if (threeDCam != null)
		{
			threeDCam.transform.parent.gameObject.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
