/*
 * A starting tunnel piece. On creation it moves under the environment's parent node and skins its
 * three mesh renderers with the plate texture for the current color index. It also stores a speed
 * value for other code to set and read.
 */
namespace Velsavel.Application.Entities {
	public class BeginTunnel : Velsavel.Application.Entities.Element {
		public UnityEngine.MeshRenderer meshRender;
		public UnityEngine.MeshRenderer topRender;
		public UnityEngine.MeshRenderer roadRender;
		public float leng;
		
		protected double speed;
		
		protected override void OnCreate() {
			base.OnCreate();
			Node_Misc.SetParent(this, controller.environment.parent, false);
			UpdateTexture();
		}
		
		protected override void OnDestroy() {
			base.OnDestroy();
		}
		
		public virtual void SetSpeed(double speed) {
			this.speed = speed;
		}
		
		public virtual double GetSpeed() {
			return this.speed;
		}
		
		protected virtual void UpdateTexture() {
			// Color index 1 gives "Plates/2003", the same 2002-based numbering the store uses for
			// plate indexes.
			int i = 2002 + controller.counter.values.colorIndex;
			string path = "Plates/"+ i;
			UnityEngine.Texture texture = UnityEngine.Resources.Load(path, typeof(UnityEngine.Texture)) as UnityEngine.Texture;
			this.meshRender.material.mainTexture = texture;
			this.topRender.material.mainTexture = texture;
			this.roadRender.material.mainTexture = texture;
		}
	}
}
