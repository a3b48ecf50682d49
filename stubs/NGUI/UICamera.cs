// Stand-in for NGUI's UICamera with the game's own addition noFuckingControl: the camera that
// turns touches into messages to the touched object. Here a tap is delivered directly by
// UICamera.Tap, the way the host and tests tap.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// One touch (or the mouse) and the object it is on.
	public class MouseOrTouch
	{
		public GameObject current;
	}

	static readonly List<UICamera> cameras = new List<UICamera>();

	// The game's addition: while set, no touch reaches any object.
	public static bool noFuckingControl;

	// Receives a copy of every event sent to an object.
	public static GameObject genericEventHandler;

	// The touch being delivered, while an event is being sent.
	public static MouseOrTouch currentTouch;

	public bool allowMultiTouch;

	// Layers of the objects this camera delivers touches to.
	public LayerMask eventReceiverMask = -1;

	void OnEnable()
	{
		cameras.Add(this);
	}

	void OnDisable()
	{
		cameras.Remove(this);
	}

	// A tap on go, as NGUI delivers one: OnPress(true), OnPress(false), then OnClick, each also
	// to genericEventHandler. Nothing is delivered while noFuckingControl is set, to an inactive
	// object, to one without a collider or whose collider is turned off (NGUI finds what a touch
	// is on by its collider), or (when UI cameras exist) to an object on a
	// layer no enabled UI camera takes events from.
	public static void Tap(GameObject go)
	{
		if (noFuckingControl || go == null || !go.activeInHierarchy) return;
		Collider collider = go.GetComponent<Collider>();
		if (collider == null || !collider.enabled) return;
		if (cameras.Count > 0)
		{
			bool reached = false;
			foreach (UICamera cam in cameras)
			{
				if (cam && (cam.eventReceiverMask.value & (1 << go.layer)) != 0) reached = true;
			}
			if (!reached) return;
		}
		currentTouch = new MouseOrTouch { current = go };
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		currentTouch = null;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (genericEventHandler && genericEventHandler != go)
			genericEventHandler.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		if (go) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
