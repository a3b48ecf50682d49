/*
 * Turns presses on its collider into either a tap or a vertical drag. OnPress treats each new
 * press as a tap. OnDrag adds up vertical movement and, once it passes a fiftieth of the screen
 * height, switches to drag mode and publishes each event's delta in deltaDraggingDistance. Update
 * zeroes that delta when a drag stalls and eases it toward zero after release. On release, a tap
 * turns the touch or mouse point into a world position and passes it to GameControler.TapReceive.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class CameraDragger : MonoBehaviour
{
	[NonSerialized]
	public static CameraDragger singleTon;

	public bool dragging;

	public bool dragStop;

	public float totalDraggingDistance;

	public float deltaDraggingDistance;

	public bool thisIsATapControl;

	public Camera mainCamera;

	public Vector3 playerMoveToThere;

	private int i;

	private Vector3 tempVector3;

	public virtual void Awake()
	{
		singleTon = this;
	}

	public virtual void Update()
	{
		if (dragging)
		{
			if (!dragStop)
			{
				// Marks this frame's delta as seen; if no OnDrag clears the flag before the next
				// Update, the delta is reset to zero.
				dragStop = true;
			}
			else
			{
				deltaDraggingDistance = 0;
			}
		}
		else
		{
			// After release, the last delta decays by a factor based on Time.deltaTime times 5,
			// and it snaps to 0 once its magnitude falls below 0.5.
			deltaDraggingDistance = Mathf.Lerp(deltaDraggingDistance, 0, Time.deltaTime * 5);
			if (!(Mathf.Abs(deltaDraggingDistance) >= 0.5f))
			{
				deltaDraggingDistance = 0;
			}
		}
	}

	public virtual void OnPress(bool ispress)
	{
		dragging = ispress;
		if (ispress)
		{
			thisIsATapControl = true;
		}
		else if (thisIsATapControl || !(Mathf.Abs(totalDraggingDistance) >= Screen.height / 50))
		{
			Vector2 position = default(Vector2);
			// On mobile, the position of the last touch in the Ended phase is used; if no touch
			// has ended, the position stays at zero.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				i = 0;
				for (; i < Input.touches.Length; i++)
				{
					if (Input.touches[i].phase == TouchPhase.Ended)
					{
						position = Input.touches[i].position;
					}
				}
			}
			else
			{
				position = Input.mousePosition;
			}
			tempVector3 = mainCamera.ScreenToWorldPoint(position);
			GameControler.singleTon.TapReceive(tempVector3);
		}
		totalDraggingDistance = 0;
	}

	public virtual void OnDrag(Vector2 delta)
	{
		totalDraggingDistance += delta.y;
		// With integer division, an 800-pixel-high screen gives a threshold of 16 pixels; past
		// that, thisIsATapControl stays false, so every later drag event updates the delta.
		if (Mathf.Abs(totalDraggingDistance) > Screen.height / 50 || !thisIsATapControl)
		{
			deltaDraggingDistance = delta.y;
			dragStop = false;
			thisIsATapControl = false;
		}
	}

	public virtual void OnClick()
	{
		GameManager.singleTon.ClickEnemy();
	}

	public virtual void Main()
	{
	}
}
