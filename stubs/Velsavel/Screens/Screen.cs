// Stand-in for the maker's Velsavel.Screens.Screen: Show and Hide, with the screen's own animations where it has them.
using System;

namespace Velsavel.Screens {
	public class Screen : Node {
		Action showAction;
		Action hideAction;

		public virtual void Show(Action action = null) {
			showAction = action;
			if (!CustomShow()) {
				Create();
				OnShow();
			}
		}

		public virtual void Hide(Action action = null) {
			hideAction = action;
			if (!CustomHide()) {
				OnHide();
				Destroy();
			}
		}

		public virtual bool CustomShow() {
			return false;
		}

		public virtual bool CustomHide() {
			return false;
		}

		// A custom animation calls it when the screen is in.
		public virtual void OnShow() {
			Action action = showAction;
			showAction = null;
			action?.Invoke();
		}

		// A custom animation calls it when the screen is out.
		public virtual void OnHide() {
			Action action = hideAction;
			hideAction = null;
			action?.Invoke();
		}
	}
}
