// Stand-in for Unity's Input: mouse buttons and position, set by the host.
namespace UnityEngine {
	public static class Input {
		static readonly bool[] held = new bool[3];

		/// <summary>
		/// Settable here; Unity's Input.mousePosition is read-only.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button) {
			return held[button];
		}

		public static void SetMouseButton(int button, bool pressed) {
			held[button] = pressed;
		}

		internal static void Clear() {
			for (int i = 0; i < 3; i++) {
				held[i] = false;
			}
			mousePosition = Vector3.zero;
		}
	}
}
