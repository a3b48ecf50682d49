// Stand-in for NGUI's UIWidget: the base of the drawn UI elements. It holds what the game sets
// and reads (colour, alpha, depth, pivot). As in NGUI of this era a widget's size is its
// transform's local scale (a label's is its scale times the text's relative size).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;

	public int depth;

	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// The widget's extent in its own local units (before its transform's scale).
	internal virtual Vector2 localSize
	{
		get { return new Vector2(1f, 1f); }
	}

	// The widget's rectangle in its local units, placed by its pivot: min and max corners.
	internal void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 size = localSize;
		float x0;
		switch (pivot)
		{
			case Pivot.TopLeft: case Pivot.Left: case Pivot.BottomLeft: x0 = 0f; break;
			case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: x0 = -size.x; break;
			default: x0 = -size.x * 0.5f; break;
		}
		float y1;
		switch (pivot)
		{
			case Pivot.TopLeft: case Pivot.Top: case Pivot.TopRight: y1 = 0f; break;
			case Pivot.BottomLeft: case Pivot.Bottom: case Pivot.BottomRight: y1 = size.y; break;
			default: y1 = size.y * 0.5f; break;
		}
		min = new Vector2(x0, y1 - size.y);
		max = new Vector2(x0 + size.x, y1);
	}
}
