// Stand-in for Unity's Time and Random: the clock the frame loop advances, and a seedable random source.
using System;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		public static float value {
			get { return (float)random.NextDouble(); }
		}

		public static int Range(int minInclusive, int maxExclusive) {
			return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive) {
			return minInclusive + (maxInclusive - minInclusive) * (float)random.NextDouble();
		}
	}
}
