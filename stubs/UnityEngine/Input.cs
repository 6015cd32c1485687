// Stand-in for Unity's Input: mouse buttons and position, set by the host.
namespace UnityEngine {
	public static class Input {
		static readonly bool[] held = new bool[3];
		static readonly bool[] down = new bool[3];
		static readonly bool[] up = new bool[3];

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button) {
			return held[button];
		}

		public static bool GetMouseButtonDown(int button) {
			return down[button];
		}

		public static bool GetMouseButtonUp(int button) {
			return up[button];
		}

		public static void SetMouseButton(int button, bool pressed) {
			if(pressed && !held[button])
				down[button] = true;
			if(!pressed && held[button])
				up[button] = true;
			held[button] = pressed;
		}

		internal static void ClearEdges() {
			for(int i = 0; i < 3; i++)
				down[i] = up[i] = false;
		}

		internal static void Clear() {
			ClearEdges();
			for(int i = 0; i < 3; i++)
				held[i] = false;
			mousePosition = Vector3.zero;
		}
	}
}
