// Stand-in for NGUI's UITable: lays its active children out in a grid, row after row going down,
// each cell as big as its widgets' bounds plus padding.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	// Children per row; 0 puts them all in one row.
	public int columns = 1;

	// Space added on each side of every child.
	public Vector2 padding = Vector2.zero;

	// Lay children out in the order of their names (the game names rows to sort them).
	public bool sorted;

	// Places every active child: a row's cells side by side from x = 0, rows downwards from
	// y = 0, each row as tall as its tallest child.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf) children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int inRow = 0;
		foreach (Transform child in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child, child);
			Vector3 scale = child.localScale;
			Vector3 min = Vector3.Scale(b.min, scale);
			Vector3 max = Vector3.Scale(b.max, scale);

			Vector3 pos = child.localPosition;
			pos.x = x + padding.x - min.x;
			pos.y = y - padding.y - max.y;
			child.localPosition = pos;

			x += (max.x - min.x) + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, (max.y - min.y) + padding.y * 2f);
			inRow++;
			if (columns > 0 && inRow >= columns)
			{
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
				inRow = 0;
			}
		}
	}
}
