/*
 * Reads JSON by recursive descent: every method moves one shared index, passed by ref, forward
 * past what it consumed. ParseValue picks its branch from the first non-space character and calls
 * itself for each nested value, so any depth is read the same way. Broken structure throws
 * FormatException naming the index where reading stopped.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Reads the server's JSON replies. Objects become Hashtable and arrays UnityScript.Lang.Array;
/// every number, true and false is kept as its text, so callers read them with "as string" and
/// parse them. null becomes null.
/// </summary>
public class JSON
{
	/// <summary>
	/// Anything that is not an object at the top, such as "[1]" or empty text, gives null, and text
	/// after the first value is never read.
	/// </summary>
	public static Hashtable ParseJSON (string json) {
		int index = 0;
		return ParseValue(json, ref index) as Hashtable;
	}

	public static object ParseValue (string json, ref int index) {
		SkipSpace(json, ref index);
		// Text that is empty or only whitespace from here on gives null, not an error.
		if(index >= json.Length) return null;
		char c = json[index];
		if(c == '{') {
			Hashtable table = new Hashtable();
			index++;
			SkipSpace(json, ref index);
			// "{}" must be caught here, or ParseString would fail on the '}'.
			if(index < json.Length && json[index] == '}') { index++; return table; }
			while(index < json.Length) {
				SkipSpace(json, ref index);
				string key = ParseString(json, ref index);
				SkipSpace(json, ref index);
				if(index >= json.Length || json[index] != ':') throw new FormatException("':' expected at " + index);
				index++;
				// A key given twice keeps its last value.
				table[key] = ParseValue(json, ref index);
				SkipSpace(json, ref index);
				// A trailing comma, as in {"a":1,}, loops back and throws in ParseString at the
				// '}'.
				if(index < json.Length && json[index] == ',') { index++; continue; }
				if(index < json.Length && json[index] == '}') { index++; return table; }
				throw new FormatException("',' or '}' expected at " + index);
			}
			throw new FormatException("unterminated object");
		}
		if(c == '[') {
			UnityScript.Lang.Array array = new UnityScript.Lang.Array();
			index++;
			SkipSpace(json, ref index);
			// "[]" gives an empty array rather than one holding a value.
			if(index < json.Length && json[index] == ']') { index++; return array; }
			while(index < json.Length) {
				array.Add(ParseValue(json, ref index));
				SkipSpace(json, ref index);
				if(index < json.Length && json[index] == ',') { index++; continue; }
				if(index < json.Length && json[index] == ']') { index++; return array; }
				throw new FormatException("',' or ']' expected at " + index);
			}
			throw new FormatException("unterminated array");
		}
		if(c == '"') return ParseString(json, ref index);
		// A number, true, false or null: the bare word up to the next separator.
		int start = index;
		while(index < json.Length && ",]} \t\r\n".IndexOf(json[index]) < 0) index++;
		// The word is not checked, so "12.5" and "true" stay text for the caller to parse.
		string word = json.Substring(start, index - start);
		if(word == "null") return null;
		return word;
	}

	public static string ParseString (string json, ref int index) {
		if(index >= json.Length || json[index] != '"') throw new FormatException("'\"' expected at " + index);
		index++;
		StringBuilder sb = new StringBuilder();
		while(index < json.Length) {
			char c = json[index++];
			if(c == '"') return sb.ToString();
			if(c != '\\') { sb.Append(c); continue; }
			char e = json[index++];
			switch(e) {
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					sb.Append((char)Convert.ToInt32(json.Substring(index, 4), 16));
					index += 4;
					break;
				// This covers \" \\ and \/, whose escaped character stands for itself.
				default: sb.Append(e); break;
			}
		}
		throw new FormatException("unterminated string");
	}

	public static void SkipSpace (string json, ref int index) {
		while(index < json.Length && char.IsWhiteSpace(json[index])) index++;
	}
}
