// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform, expressed in another
// transform's local space (used by UITable and UIDraggablePanel).
using UnityEngine;

internal static class NGUIMath
{
	// Bounds of every active widget at or below child, in relative's local space. Empty (zero size
	// at the origin) when there is no widget.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relative, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			Vector2 min, max;
			w.GetLocalRect(out min, out max);
			Vector3[] corners =
			{
				new Vector3(min.x, min.y, 0f), new Vector3(min.x, max.y, 0f),
				new Vector3(max.x, min.y, 0f), new Vector3(max.x, max.y, 0f)
			};
			foreach (Vector3 c in corners)
			{
				Vector3 p = relative.InverseTransformPoint(w.transform.TransformPoint(c));
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
