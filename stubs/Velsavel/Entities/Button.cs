// Stand-in for the maker's Velsavel.Entities.Button: a node that takes taps while it is interactive.
using UnityEngine.EventSystems;

namespace Velsavel.Entities {
	public class Button : Node {
		bool interactions = true;

		public virtual void SetInteractions(bool state = true) {
			interactions = state;
		}

		public void OnPointerClick(PointerEventData data) {
			if (interactions) {
				OnPointerClick();
			}
		}

		protected virtual void OnPointerClick() {
		}
	}
}
