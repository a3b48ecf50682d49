// Stand-in for UnityEngine.Debug: the engine's log, written to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString())); }
	}
}
