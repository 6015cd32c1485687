// Stand-in for Unity's UI Text and the EventSystems PointerEventData.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}
}

namespace UnityEngine.EventSystems {
	/// <summary>
	/// Empty here; Unity's carries the pointer's position and button.
	/// </summary>
	public class PointerEventData {
	}
}
