// Stand-in for NGUI's UIWidget: the base of the drawn UI elements. It holds what the game sets
// and reads (colour, depth). As in NGUI of this era a widget's size is its transform's local
// scale (a label's is its scale times the text's relative size), centred on its position.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public int depth;

	// The widget's extent in its own local units (before its transform's scale).
	internal virtual Vector2 localSize
	{
		get { return new Vector2(1f, 1f); }
	}

	// The widget's rectangle in its local units: min and max corners.
	internal void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 half = localSize * 0.5f;
		min = -half;
		max = half;
	}
}
