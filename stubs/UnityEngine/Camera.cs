// Stand-in for UnityEngine.Camera: holds the projection settings and converts between world,
// viewport and screen points with a real perspective or orthographic projection (no drawing).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		// The part of the screen it draws to, in viewport units.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// Size in pixels of the part of the screen it draws to.
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }

		float aspect
		{
			get
			{
				float h = Screen.height * rect.height;
				return h == 0f ? 1f : Screen.width * rect.width / h;
			}
		}

		// Half height of the view at distance z in front of the camera.
		float HalfHeight(float z)
		{
			if (orthographic) return orthographicSize;
			return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		}

		// Viewport: (0,0) bottom left to (1,1) top right of the camera's rect; z is the distance in front.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(local.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (2f * hh * aspect) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
			return transform.position + transform.rotation * local;
		}

		// Screen: pixels from the bottom left of the screen.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx = (position.x / Screen.width - rect.x) / rect.width;
			float vy = (position.y / Screen.height - rect.y) / rect.height;
			return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
		}
	}
}
