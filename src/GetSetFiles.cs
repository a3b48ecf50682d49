using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The downloaded pictures cache, files under Application.persistentDataPath.
/// </summary>
public class GetSetFiles
{
	/// <summary>
	/// Size in bytes, 0 when the file is missing.
	/// </summary>
	public static long GetFileSize (string fileName) {
		FileInfo info = new FileInfo(Path.Combine(Application.persistentDataPath, fileName));
		return info.Exists ? info.Length : 0;
	}

	public static Texture2D GetImage (string fileName) {
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, fileName)));
		return tex;
	}

	/// <summary>
	/// Saves the picture as PNG; false when it cannot be written.
	/// </summary>
	public static bool SetImage (string fileName, Texture2D tex) {
		try {
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), tex.EncodeToPNG());
			return true;
		} catch(Exception e) {
			Debug.Log(e.Message);
			return false;
		}
	}
}
