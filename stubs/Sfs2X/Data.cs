// Stand-in for the SmartFox client's data containers (Sfs2X.Entities.Data): an object of named
// UTF strings and arrays, and an array of UTF strings, carried to and from the lobby as JSON.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Sfs2X.Entities.Data {
	public class SFSObject {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void PutUtfString(string key, string val) {
			values[key] = val;
		}

		/// <summary>The string under key, or null when there is none.</summary>
		public string GetUtfString(string key) {
			return values.TryGetValue(key, out object v) ? v as string : null;
		}

		/// <summary>The array under key, or null when there is none.</summary>
		public SFSArray GetSFSArray(string key) {
			return values.TryGetValue(key, out object v) ? v as SFSArray : null;
		}

		public string[] GetKeys() {
			return new List<string>(values.Keys).ToArray();
		}

		internal JsonObject ToJson() {
			JsonObject o = new JsonObject();
			foreach (KeyValuePair<string, object> kv in values)
				o[kv.Key] = (string)kv.Value;
			return o;
		}

		internal static SFSObject FromJson(JsonNode node) {
			if (node == null) return null;
			SFSObject obj = new SFSObject();
			foreach (KeyValuePair<string, JsonNode> kv in node.AsObject())
				obj.values[kv.Key] = kv.Value is JsonArray a ? SFSArray.FromJson(a) : (object)(string)kv.Value;
			return obj;
		}
	}

	public class SFSArray {
		readonly List<string> items = new List<string>();

		public int Size() {
			return items.Count;
		}

		public string GetUtfString(int index) {
			return items[index];
		}

		internal static SFSArray FromJson(JsonArray node) {
			SFSArray arr = new SFSArray();
			foreach (JsonNode n in node) arr.items.Add((string)n);
			return arr;
		}
	}
}
