// Stand-in for UnityEngine.Input (with Touch, TouchPhase, Gyroscope and the KeyCode values the game names):
// the state of keys, touches, mouse and motion sensors, which on this host only the host program or a
// test sets (Engine.SetKey, Engine.SetTouches, Engine.SetMousePosition, Engine.SetAcceleration).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
	}

	public enum TouchPhase
	{
		Ended = 3,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The gyroscope; gravity is the device's down direction in its own frame.
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 gravity { get { return Input.accelerationNow; } }
	}

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		static Touch[] touchesNow = new Touch[0];
		static Vector3 mousePositionNow = Vector3.zero;
		internal static Vector3 accelerationNow = Vector3.zero;
		static readonly Gyroscope gyroscope = new Gyroscope();

		// A key set down by the host between frames reads as held from the next frame on, and as
		// "went down" during that next frame only.
		internal static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				if (!held.ContainsKey(key)) held[key] = Time.frameCount + 1;
			}
			else held.Remove(key);
		}

		internal static void SetTouches(Touch[] touches) { touchesNow = touches ?? new Touch[0]; }
		internal static void SetMousePosition(Vector3 position) { mousePositionNow = position; }

		internal static void Reset()
		{
			held.Clear();
			touchesNow = new Touch[0];
			mousePositionNow = Vector3.zero;
			accelerationNow = Vector3.zero;
			gyroscope.enabled = false;
		}

		public static bool GetKey(KeyCode key)
		{
			int frame;
			return held.TryGetValue(key, out frame) && Time.frameCount >= frame;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return held.TryGetValue(key, out frame) && Time.frameCount == frame;
		}

		public static Touch[] touches { get { return (Touch[])touchesNow.Clone(); } }
		public static Vector3 mousePosition { get { return mousePositionNow; } }
		public static Vector3 acceleration { get { return accelerationNow; } }
		public static Gyroscope gyro { get { return gyroscope; } }
	}
}
