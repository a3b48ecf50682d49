// Stand-in for NGUI's UITable: lays its active children out one below the other, each as tall
// as its widgets' bounds.
using UnityEngine;

public class UITable : MonoBehaviour
{
	// Places every active child: in child order from y = 0 downwards, each child's left edge at
	// x = 0 and its top edge where the one above ends.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child, child);
			Vector3 scale = child.localScale;
			Vector3 min = Vector3.Scale(b.min, scale);
			Vector3 max = Vector3.Scale(b.max, scale);

			Vector3 pos = child.localPosition;
			pos.x = -min.x;
			pos.y = y - max.y;
			child.localPosition = pos;

			y -= max.y - min.y;
		}
	}
}
