/*
 * Gives gameplay code inclusive random ranges and a percent chance on Unity's shared random state,
 * plus clamping and double-precision wrappers over System.Math.
 */
namespace Velsavel.Application {
	public static class Math {
		/// <summary>
		/// Unity's integer Range leaves out its maximum, so max is raised by one: Random(1, 3)
		/// gives 1, 2 or 3.
		/// </summary>
		public static int Random(int min, int max) {
			return UnityEngine.Random.Range(min, max + 1);
		}
		
		public static float Random(float min, float max) {
			return UnityEngine.Random.Range(min, max);
		}
		
		public static float Random(double min, double max) {
			return UnityEngine.Random.Range((float)min, (float)max);
		}
		
		/// <summary>
		/// Random.value times 100 is compared with the percent, so Probably(30) holds about 30% of
		/// the time and Probably(0) never does.
		/// </summary>
		public static bool Probably(double percent) {
			return UnityEngine.Random.value * 100.0 < percent;
		}
		
		public static int Min(int a, int b) {
			return System.Math.Min(a, b);
		}
		
		public static float Max(float a, float b) {
			return System.Math.Max(a, b);
		}
		
		public static double Max(double a, double b) {
			return System.Math.Max(a, b);
		}
		
		public static float Range(float value, float min, float max) {
			return System.Math.Min(System.Math.Max(value, min), max);
		}
		
		/// <summary>
		/// t is clamped first, so Lerp(10, 20, 1.5) gives 20 rather than 25.
		/// </summary>
		public static double Lerp(double from, double to, double t) {
			t = System.Math.Min(System.Math.Max(t, 0.0), 1.0);
			return from + (to - from) * t;
		}
		
		public static double Pow(double value, double power) {
			return System.Math.Pow(value, power);
		}
		
		public static double Cos(double radians) {
			return System.Math.Cos(radians);
		}
		
		public static double Sin(double radians) {
			return System.Math.Sin(radians);
		}
		
		public static double Atan2(double y, double x) {
			return System.Math.Atan2(y, x);
		}
		
		public static double Rad2Deg(double radians) {
			return radians * 180.0 / System.Math.PI;
		}
	}
}
