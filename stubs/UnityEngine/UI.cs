// Stand-in for Unity's uGUI: Canvas and RectTransform (UnityEngine), the UnityEngine.UI widgets the game's newer
// battle screens use (Graphic, Text, Image, Slider), UnityEngine.EventSystems (EventSystem,
// PointerEventData and the pointer handler interfaces) and the UnityEngine.SceneManagement namespace. Widgets hold
// what the game sets; nothing is drawn.
namespace UnityEngine
{
	// The root of a uGUI screen.
	public class Canvas : Behaviour
	{
	}

	// A Transform laid out as a rectangle: its anchors meet in one point (the parent's centre), so its
	// size is sizeDelta and its anchored position is its local x and y.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		// The rectangle in its own space, around the pivot.
		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		// The upper right corner relative to the anchor point; setting it moves that corner only.
		public Vector2 offsetMax
		{
			get
			{
				Vector3 p = localPosition;
				return new Vector2(p.x + sizeDelta.x * (1f - pivot.x), p.y + sizeDelta.y * (1f - pivot.y));
			}
			set
			{
				Vector2 change = value - offsetMax;
				sizeDelta += change;
				Vector3 p = localPosition;
				localPosition = new Vector3(p.x + change.x * pivot.x, p.y + change.y * pivot.y, p.z);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	// Sends pointer events to the objects under the pointer; disabled, it sends none.
	public class EventSystem : UIBehaviour
	{
	}

	public class PointerEventData
	{
		public Vector2 position;
		// Movement since the last event.
		public Vector2 delta;
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		// Part of the image shown, 0 to 1.
		float ownFillAmount = 1f;

		public float fillAmount
		{
			get { return ownFillAmount; }
			set { ownFillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Slider : UIBehaviour
	{
		public float minValue;
		public float maxValue = 1f;
		float ownValue;

		// Kept between minValue and maxValue.
		public float value
		{
			get { return Mathf.Clamp(ownValue, minValue, maxValue); }
			set { ownValue = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}

// Only named by GroundTester's using directive, which needs a type in the namespace.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
