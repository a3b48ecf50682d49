using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The move pad of the player-controlled unit. While a finger drags on it, controlDir is the
/// unit length direction from where the press began; on release it is zero again.
/// </summary>
public class TouchPanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public static Vector2 controlDir = new Vector2();

	private Vector2 dragFromPress;

	public void OnPointerDown(PointerEventData data)
	{
		dragFromPress = Vector2.zero;
	}

	public void OnDrag(PointerEventData data)
	{
		dragFromPress += data.delta;
		if (dragFromPress.magnitude > 0)
			controlDir = dragFromPress / dragFromPress.magnitude;
	}

	public void OnPointerUp(PointerEventData data)
	{
		controlDir = Vector2.zero;
	}
}
