// Stand-in for the maker's Velsavel.Controllers.Controller: pause and resume, and Unity's application messages turned into calls.
namespace Velsavel.Controllers {
	public class Controller : Node {
		protected new bool pause;

		public virtual void Pause() {
			if (!pause) {
				pause = true;
				OnPause();
			}
		}

		public virtual void Resume() {
			if (pause) {
				pause = false;
				OnResume();
			}
		}

		public virtual bool IsPause() {
			return pause;
		}

		protected virtual void OnPause() {
		}

		protected virtual void OnResume() {
		}

		protected virtual void OnApplicationPause() {
		}

		protected virtual void OnApplicationFocus() {
		}

		void OnApplicationPause(bool paused) {
			if (paused) {
				OnApplicationPause();
			}
		}

		void OnApplicationFocus(bool focus) {
			if (focus) {
				OnApplicationFocus();
			}
		}

		public virtual void OnPurchaseRestore(string parameter) {
		}

		public virtual void OnPurchaseReady(string parameter) {
		}

		public virtual UnityEngine.Camera GetCamera() {
			return null;
		}
	}
}
