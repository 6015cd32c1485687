/*
 * Turns horizontal mouse drags into the ball's sideways speed during play, and zeroes that speed
 * whenever the button is up, the game is paused or the game is not running.
 */
namespace Velsavel.Application {
	public class Control : Application.Entities.Entity {
		[UnityEngine.Header("Control settings")]
		public float sensitivity = 0.02f;
		
		protected bool drag;
		protected float x;
		
		public virtual void OnMenu() {
			this.drag = false;
		}
		
		public virtual void OnLose() {
			Release();
		}
		
		public virtual void OnFinish() {
			Release();
		}
		
		public virtual void UpdateGame() {
			if (controller.state != Controller.State.GAME || controller.IsPause() || !UnityEngine.Input.GetMouseButton(0)) {
				Release();
				return;
			}
			float x = UnityEngine.Input.mousePosition.x;
			float velocity = 0f;
			if (this.drag) {
				// The first frame of a drag gives 0; after that, 10 px moved in 0.02 s at
				// sensitivity 0.02 gives 10 units per second.
				velocity = (x - this.x) * sensitivity / UnityEngine.Time.deltaTime;
			}
			this.drag = true;
			this.x = x;
			SetVelocityX(velocity);
		}
		
		protected virtual void Release() {
			this.drag = false;
			SetVelocityX(0f);
		}
		
		protected virtual void SetVelocityX(float value) {
			// Only x is replaced; the y and z speeds stay as they are.
			UnityEngine.Vector3 velocity = Node_Physics.GetVelocity(controller.character);
			velocity.x = value;
			Node_Physics.SetVelocity(controller.character, velocity);
		}
	}
}
