// Stand-in for NGUI's UILabel: a text widget. Holds its text; relativeSize is the text's size in
// units of the font size (x: widest line, y: number of lines), measured from the text itself
// with NGUI colour codes ([rrggbb], [-]) left out: a wide (CJK) character counts one unit,
// any other character half a unit.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";

	public Vector2 relativeSize
	{
		get
		{
			string shown = NGUITools.StripSymbols(text ?? "");
			string[] lines = shown.Split('\n');
			float widest = 0f;
			foreach (string line in lines)
			{
				float w = 0f;
				foreach (char c in line) w += c >= '\u1100' ? 1f : 0.5f;
				if (w > widest) widest = w;
			}
			return new Vector2(widest, lines.Length);
		}
	}

	internal override Vector2 localSize
	{
		get { return relativeSize; }
	}
}
