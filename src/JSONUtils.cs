/*
 * Writes values by recursion on their runtime type, in an order that matters: strings before
 * enumerables, dictionaries before other enumerables. Numbers come back from ParseJSON as text, so
 * a round trip turns 5 into "5".
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON both ways for tables: ParseJSON reads as JSON does, HashtableToJSON writes a Hashtable
/// with its nested tables, arrays, strings, numbers and booleans.
/// </summary>
public class JSONUtils
{
	public static Hashtable ParseJSON (string json) {
		return JSON.ParseJSON(json);
	}

	public static string HashtableToJSON (Hashtable table) {
		StringBuilder sb = new StringBuilder();
		WriteValue(sb, table);
		return sb.ToString();
	}

	public static void WriteValue (StringBuilder sb, object value) {
		if(value == null) { sb.Append("null"); return; }
		// A string is also IEnumerable and IConvertible, so this test must come first.
		if(value is string) { WriteString(sb, (string)value); return; }
		if(value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
		// A Hashtable is also IEnumerable, so it must be caught here to be written as an object.
		if(value is IDictionary) {
			sb.Append('{');
			bool first = true;
			foreach(DictionaryEntry de in (IDictionary)value) {
				if(!first) sb.Append(',');
				first = false;
				// Keys always become JSON strings, e.g. int key 3 gives "3".
				WriteString(sb, Convert.ToString(de.Key, CultureInfo.InvariantCulture));
				sb.Append(':');
				WriteValue(sb, de.Value);
			}
			sb.Append('}');
			return;
		}
		if(value is IEnumerable) {
			sb.Append('[');
			bool first = true;
			foreach(object item in (IEnumerable)value) {
				if(!first) sb.Append(',');
				first = false;
				WriteValue(sb, item);
			}
			sb.Append(']');
			return;
		}
		// The invariant culture writes 1.5f as 1.5 in every locale.
		if(value is IConvertible) { sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
		WriteString(sb, value.ToString());
	}

	public static void WriteString (StringBuilder sb, string text) {
		sb.Append('"');
		foreach(char c in text) {
			switch(c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if(c < ' ') sb.Append("\\u" + ((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}
}
