// Stand-in for Unity's Vector3, Color and Mathf.
using System;

namespace UnityEngine {
	/// <summary>
	/// Unity's Vector3 also offers magnitude, normalized and an approximate ==; this stub defines
	/// none of them.
	/// </summary>
	[Serializable]
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f) {
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one {
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
	}

	[Serializable]
	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public static Color black {
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color HSVToRGB(float H, float S, float V) {
			if (S == 0f) {
				return new Color(V, V, V);
			}
			float h = (H - Mathf.Floor(H)) * 6f;
			int sector = (int)Mathf.Floor(h) % 6;
			float f = h - Mathf.Floor(h);
			float p = V * (1f - S);
			float q = V * (1f - S * f);
			float t = V * (1f - S * (1f - f));
			switch (sector) {
				case 0: return new Color(V, t, p);
				case 1: return new Color(q, V, p);
				case 2: return new Color(p, V, t);
				case 3: return new Color(p, q, V);
				case 4: return new Color(t, p, V);
				default: return new Color(V, p, q);
			}
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Max(float a, float b) {
			return a > b ? a : b;
		}

		public static float Floor(float f) {
			return (float)Math.Floor(f);
		}

		public static float Sqrt(float f) {
			return (float)Math.Sqrt(f);
		}

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}

		public static float Cos(float f) {
			return (float)Math.Cos(f);
		}
	}
}
