// Stand-in for UnityEngine.PlayerPrefs: the saved settings, kept in memory and written to a file by
// Save (the file named by the environment variable UNITY_PREFS_FILE, else unity-player-prefs.txt in
// the temp folder), which is read on first use. One line per key: type (i, f or s), key and value,
// tab-separated, key and value URL-escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
				return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "unity-player-prefs.txt") : path;
			}
		}

		static void Load()
		{
			if (loaded) return;
			loaded = true;
			string path = FilePath;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
				switch (parts[0])
				{
				case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
				case "f": values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "s": values[key] = value; break;
				}
			}
		}

		// Forgets the values in memory without reading the file again (Engine.Reset).
		internal static void Clear()
		{
			values.Clear();
			loaded = true;
		}

		static T Get<T>(string key, T defaultValue)
		{
			Load();
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static void SetInt(string key, int value) { Load(); values[key] = value; }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static void SetFloat(string key, float value) { Load(); values[key] = value; }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static void SetString(string key, string value) { Load(); values[key] = value ?? string.Empty; }

		public static bool HasKey(string key)
		{
			Load();
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Load();
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			Load();
			values.Clear();
		}

		public static void Save()
		{
			Load();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in values)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string value = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}
	}
}
