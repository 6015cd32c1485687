// Stand-in for Unity's AudioSource: a clip with volume, pitch and a playing state (nothing is heard).
namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float time;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() {
			time = 0f;
			isPlaying = true;
		}

		public void Stop() {
			time = 0f;
			isPlaying = false;
		}
	}
}
