// Stand-in for Unity's rendering parts: Camera, Renderer, MeshRenderer, TrailRenderer, Material, ParticleSystem and RenderSettings (nothing is drawn).
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
	}

	public class Material : Object {
		public Texture mainTexture;
		public Color color = Color.white;

		public Material() {
		}

		public Material(Material source) {
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class Renderer : Component {
		Material instance;

		public Material material {
			get { return instance ??= new Material(); }
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Recursion stops at any child without a ParticleSystem, so deeper particle systems below
		/// it are skipped, unlike Unity, which plays them.
		/// </summary>
		public void Play(bool withChildren = true) {
			isPlaying = true;
			if (withChildren) {
				foreach (Transform child in transform) {
					child.GetComponent<ParticleSystem>()?.Play(true);
				}
			}
		}

		public void Stop(bool withChildren = true) {
			isPlaying = false;
			if (withChildren) {
				foreach (Transform child in transform) {
					child.GetComponent<ParticleSystem>()?.Stop(true);
				}
			}
		}
	}

	public static class RenderSettings {
		public static Color fogColor;
	}
}
