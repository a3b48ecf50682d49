// Stand-in for UnityEngine.Screen, SystemInfo and QualitySettings: the display, device and quality
// settings the game reads and sets. The screen is 960x640 until SetResolution changes it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		static int screenWidth = 960;
		static int screenHeight = 640;

		public static int width { get { return screenWidth; } }
		public static int height { get { return screenHeight; } }

		// Seconds before the screen dims; -1 keeps it on.
		public static int sleepTimeout { get; set; } = -2;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			screenWidth = width;
			screenHeight = height;
		}

		internal static void Reset()
		{
			screenWidth = 960;
			screenHeight = 640;
			sleepTimeout = -2;
		}
	}

	// Facts about the machine the game runs on: here, the host computer.
	public static class SystemInfo
	{
		static string deviceId;

		// A stable id for this machine and user, as a hex digest.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					using (SHA1 sha = SHA1.Create())
					{
						byte[] digest = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
						deviceId = Convert.ToHexString(digest).ToLowerInvariant();
					}
				}
				return deviceId;
			}
		}

		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }

		// Megabytes of memory available to the process.
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		// No graphics device draws here.
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
	}

	public static class QualitySettings
	{
		// Multisample count: 0, 2, 4 or 8.
		public static int antiAliasing { get; set; }
	}
}
