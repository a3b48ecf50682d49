// Stand-in engine, host side (see Engine.cs): the host's hooks for resources, the Java platform
// stand-ins and input, and the reset and download count of the peripheral parts.
using System;

namespace UnityEngine
{
	public static partial class Engine
	{
		// The folder Resources.Load reads files from (null: none).
		public static string ResourcesFolder;

		// Resources.Load(path) gives obj; a GameObject or Component becomes a template outside the scene.
		public static void RegisterResource(string path, Object obj)
		{
			MakeAsset(obj);
			Resources.registered[path] = obj;
		}

		// Calls on AndroidJavaObject/AndroidJavaClass of javaClassName go to handler(method, args).
		public static void RegisterJava(string javaClassName, Func<string, object[], object> handler)
		{
			lock (AndroidJavaObject.handlers) AndroidJavaObject.handlers[javaClassName] = handler;
		}

		// Holds a key down (from the next frame on) or lets it go.
		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		// The touches Input reports from now on.
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Input.SetMousePosition(position);
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.accelerationNow = acceleration;
		}

		static partial void ResetPeripherals()
		{
			PlayerPrefs.Clear();
			Resources.Clear();
			lock (AndroidJavaObject.handlers) AndroidJavaObject.handlers.Clear();
			Input.Reset();
			Screen.Reset();
		}

		static partial void CountPendingDownloads(ref int count)
		{
			count += WWW.pending;
		}
	}
}
