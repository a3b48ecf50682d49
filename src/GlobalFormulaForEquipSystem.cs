using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Small formulas and text helpers shared by the equipment, level and battle screens.
/// </summary>
public class GlobalFormulaForEquipSystem
{
	/// <summary>
	/// Adds amount to (level, exp) against the table of exp each level needs: while the exp
	/// reaches the current level's need, it is spent and the level rises. The level stops at
	/// maxLevel (the table length by default), keeping the rest of the exp. Example: (0,0) plus
	/// 700 on {200,400,800} gives (2,100).
	/// </summary>
	public static Vector2 AddExpToLevelUp (Vector2 levelAndExp, int amount, int[] expTable) {
		return AddExpToLevelUp(levelAndExp, amount, expTable, expTable.Length);
	}

	public static Vector2 AddExpToLevelUp (Vector2 levelAndExp, int amount, int[] expTable, int maxLevel) {
		int level = (int)levelAndExp.x;
		int exp = (int)levelAndExp.y + amount;
		while(level < maxLevel && level < expTable.Length && exp >= expTable[level]) {
			exp -= expTable[level];
			level++;
		}
		return new Vector2(level, exp);
	}

	/// <summary>
	/// NGUI colour code, e.g. red gives "[ff0000]"; the text after it takes the colour until "[-]".
	/// </summary>
	public static string ColorToHexForNgui (Color color) {
		return "[" + ColorToHex(color) + "]";
	}

	/// <summary>
	/// Rich-text colour tag, e.g. red gives "&lt;color=#ff0000ff&gt;", closed by "&lt;/color&gt;".
	/// </summary>
	public static string ColorToHexForRichTixe (Color color) {
		return "<color=#" + ColorToHex(color) + ((int)(Mathf.Clamp01(color.a) * 255)).ToString("x2") + ">";
	}

	public static string ColorToHex (Color color) {
		return ((int)(Mathf.Clamp01(color.r) * 255)).ToString("x2")
			+ ((int)(Mathf.Clamp01(color.g) * 255)).ToString("x2")
			+ ((int)(Mathf.Clamp01(color.b) * 255)).ToString("x2");
	}

	/// <summary>
	/// The index-th piece of text cut at cut; an index past the last piece gives the last piece.
	/// Texts hold one piece per language, e.g. "Gold{l}金币" with langIndex 1 gives "金币".
	/// </summary>
	public static string GetACutFormString (string text, string cut, int index) {
		if(text == null) return string.Empty;
		string[] parts = Regex.Split(text, Regex.Escape(cut), RegexOptions.IgnoreCase);
		return parts[Mathf.Clamp(index, 0, parts.Length - 1)];
	}

	public static string GetACutFormString (string text) {
		return GetACutFormString(text, "{l}", GlobalOption.langIndex);
	}

	public static string RandomPick (string[] strs) {
		return strs[UnityEngine.Random.Range(0, strs.Length)];
	}

	/// <summary>
	/// "1,1.2,1.5" cut at "," gives {1, 1.2, 1.5}.
	/// </summary>
	public static float[] StringToFloatArray (string text, string cut) {
		string[] parts = Regex.Split(text, Regex.Escape(cut));
		float[] result = new float[parts.Length];
		for(int i = 0; i < parts.Length; i++) result[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
		return result;
	}

	public static int[] StringToIntArray (string text, string cut) {
		string[] parts = Regex.Split(text, Regex.Escape(cut));
		int[] result = new int[parts.Length];
		for(int i = 0; i < parts.Length; i++) result[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		return result;
	}

	/// <summary>
	/// a of b as a percentage with the given decimals, e.g. 30 of 120 gives "25%"; b of 0 or less
	/// gives "100%".
	/// </summary>
	public static string TwoFloatToRate (float a, float b, int decimals) {
		if(b <= 0) return "100%";
		return Math.Round(a / b * 100, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture) + "%";
	}

	public static string TwoFloatToRate (float a, float b) {
		return TwoFloatToRate(a, b, 0);
	}

	/// <summary>
	/// Seconds as "hh:mm:ss", e.g. 3725 gives "01:02:05"; below zero counts as zero.
	/// </summary>
	public static string floatToTime (double seconds) {
		int total = Mathf.Max(0, Mathf.CeilToInt((float)seconds));
		return (total / 3600).ToString("00") + ":" + (total / 60 % 60).ToString("00") + ":" + (total % 60).ToString("00");
	}

	/// <summary>
	/// Seconds as "mm:ss", for cool-downs under an hour, e.g. 125 gives "02:05".
	/// </summary>
	public static string floatToTime2 (float seconds) {
		int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
		return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
	}
}
