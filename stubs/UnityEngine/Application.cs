// Stand-in for UnityEngine.Application: scene loading through the scene creators the host registers
// (Engine.RegisterScene), the platform the game runs as, Quit and OpenURL.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		WindowsPlayer = 2,
		Android = 11,
		WP8Player = 20
	}

	public static class Application
	{
		// The game is the Android client: its SDK calls go to the platform stand-ins (AndroidJavaObject).
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// A folder of the machine's temporary directory stands for the device's app data folder.
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static int loadedLevel { get { return Engine.loadedLevel; } }

		// Kept for the game to read back; the frame loop runs at Engine.FrameTime.
		public static int targetFrameRate { get; set; } = -1;

		// The load happens at the end of the current frame, as in Unity (at once when called outside a frame).
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, false);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(Engine.SceneName(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.RequestLoad(name, true);
		}

		// Sends OnApplicationQuit to every behaviour; no frame runs after it (until Engine.Reset).
		public static void Quit()
		{
			Engine.Quit();
		}

		// There is no browser: the address is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}
	}
}
