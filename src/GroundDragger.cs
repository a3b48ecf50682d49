/*
 * Turns pointer drags on the ground area into camera movement, and tracks whether a pointer is
 * held down on it.
 */
using UnityEngine;

using UnityEngine.EventSystems;
  
public class GroundDragger : MonoBehaviour, IDragHandler,IPointerDownHandler,IPointerUpHandler
{
    public bool controling;
    /// <summary>
    /// This is static, so it is shared by every instance, and it is set back to zero whenever any
    /// pointer is released.
    /// </summary>
    public static Vector2 controlDir = new Vector2();

	void Update ()
	{
	
	}

    public void OnDrag(PointerEventData data)
    {
        // Drags are ignored until the camera manager exists.
        if (CameraManager.singleTon != null)
        {
            CameraManager.singleTon.CamDrag(data.delta);
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        controling = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        controling = false;
        controlDir = Vector2.zero;
    }
}
