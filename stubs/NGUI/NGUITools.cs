// Stand-in for NGUI's NGUITools: the helpers the game calls (SetLayer, StripSymbols).
using UnityEngine;

public static class NGUITools
{
	// Puts go and everything below it on the given layer.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	// Removes NGUI's colour codes from text: "[rrggbb]" (six hex digits) and "[-]".
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 3; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 8; continue; }
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; i++)
		{
			if (!System.Uri.IsHexDigit(s[i])) return false;
		}
		return true;
	}
}
