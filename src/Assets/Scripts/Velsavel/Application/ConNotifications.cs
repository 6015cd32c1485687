/*
 * Shows one notification popup at a time. Show first hides whatever popup is current and waits for
 * that hide to finish, and only then picks the popup matching the type and shows it.
 */
namespace Velsavel.Application {
	public class ConNotifications : Application.Entities.Entity {
		public enum Type { NONE, SCORE, COLOR, MISSION }
		
		[UnityEngine.Header("Notifications Controller references")]
		public Application.Popups.Notification score;
		public Application.Popups.Notification color;
		public Application.Popups.Notification mission;
		
		protected Application.Popups.Notification current;
		
		public virtual void Show(Type type) {
			Hide(delegate() {
				if (Type.SCORE == type) {
					this.current = score;
				}
				else if (Type.COLOR == type) {
					this.current = color;
				}
				else if (Type.MISSION == type) {
					this.current = mission;
				}
				this.current.Show();
			});
		}
		
		public virtual void Hide(System.Action action) {
			// The hide is waited for only when the current popup exists and has been created;
			// otherwise the action runs at once.
			if (this.current != null && current.states.create == true) {
				this.current.Hide(delegate() {
					action();
				});
			}
			else {
				action();
			}
		}
	}
}
