// Stand-in for UnityEngine.Time: the clock of the frame loop (Engine.Step advances it).
namespace UnityEngine
{
	public static class Time
	{
		// Game time: advances by deltaTime each frame, so it stands still while timeScale is 0.
		public static float time { get { return (float)Engine.gameTime; } }

		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }

		public static float smoothDeltaTime { get { return Engine.deltaTime; } }

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}

		// The frame loop's unscaled clock: the sum of the frames' unscaled durations since the start.
		public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }

		public static float timeSinceLevelLoad { get { return (float)(Engine.gameTime - Engine.levelLoadTime); } }

		public static int frameCount { get { return Engine.frameCount; } }
	}
}
