// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject. Resources.Load finds an object
// the host registered under the path (Engine.RegisterResource), else a file under
// Engine.ResourcesFolder with that path and any extension: text files load as TextAsset, PNG and
// JPEG pictures as a blank Texture2D of the picture's size. The same path loads the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] content;

		public TextAsset(string text)
		{
			content = Encoding.UTF8.GetBytes(text ?? string.Empty);
			name = string.Empty;
		}

		internal TextAsset(byte[] bytes)
		{
			content = bytes;
		}

		public string text
		{
			get
			{
				int start = content.Length >= 3 && content[0] == 0xEF && content[1] == 0xBB && content[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(content, start, content.Length - start);
			}
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type);
			instance.name = string.Empty;
			return instance;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loadedFiles = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

		internal static void Clear()
		{
			registered.Clear();
			loadedFiles.Clear();
		}

		public static Object Load(string path)
		{
			Object found;
			if (registered.TryGetValue(path, out found) && found) return found;
			if (loadedFiles.TryGetValue(path, out found)) return found;
			found = LoadFile(path);
			if (found != null) loadedFiles[path] = found;
			return found;
		}

		// The object at path if it is of the given type, else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		static Object LoadFile(string path)
		{
			string folder = Engine.ResourcesFolder;
			if (string.IsNullOrEmpty(folder)) return null;
			string full = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string baseName = Path.GetFileName(full);
			foreach (string file in Directory.GetFiles(dir, baseName + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != baseName) continue;
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (Array.IndexOf(textExtensions, ext) >= 0)
				{
					TextAsset t = new TextAsset(File.ReadAllBytes(file));
					t.name = baseName;
					return t;
				}
				if (Array.IndexOf(imageExtensions, ext) >= 0)
				{
					int w, h;
					if (!ImageSize.Read(File.ReadAllBytes(file), out w, out h)) { w = 1; h = 1; }
					Texture2D tex = new Texture2D(w, h);
					tex.name = baseName;
					return tex;
				}
			}
			return null;
		}
	}
}
