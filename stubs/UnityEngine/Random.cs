// Stand-in for UnityEngine.Random: the engine's random numbers (ranges, unit value, points in and on
// the unit sphere) from one shared generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		static float Next()
		{
			lock (generator) return (float)generator.NextDouble();
		}

		// A float from min to max, both included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// An int from min (included) to max (excluded); min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			lock (generator) return generator.Next(min, max);
		}

		public static float value
		{
			get { lock (generator) return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Next() * 2f - 1f;
				float angle = Next() * 2f * Mathf.PI;
				float r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)Math.Pow(Next(), 1.0 / 3.0); }
		}
	}
}
