// Stand-in for DOTween's manager: keeps the playing tweens and advances them each frame through a behaviour of its own.
using System;
using System.Collections.Generic;

namespace DG.Tweening {
	public static class DOTween {
		static readonly List<Tween> tweens = new List<Tween>();
		static UnityEngine.GameObject runner;

		public static Sequence Sequence() {
			return Add(new Sequence());
		}

		// Kills every tween and forgets the runner (a new scene starts clean).
		public static void Clear() {
			foreach (Tween t in tweens) {
				t.Kill();
			}
			tweens.Clear();
			runner = null;
		}

		internal static Tweener To(Func<float[]> getter, Action<float[]> setter, float[] end, float duration, bool relative) {
			return Add(new Tweener(duration, getter, setter, end, relative));
		}

		internal static Tween Call(Action action) {
			return new Callback(action);
		}

		internal static T Add<T>(T tween) where T : Tween {
			if (runner == null) {
				runner = new UnityEngine.GameObject("[DOTween]");
				runner.AddComponent<Runner>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween) {
			tweens.Remove(tween);
		}

		internal static void Update(float dt) {
			// Only scaled Update time here; DOTween also offers late, fixed and unscaled updates.
			foreach (Tween t in tweens.ToArray()) {
				if (t.IsActive() && !t.paused) {
					t.Advance(dt * t.timeScale);
				}
				if (!t.IsActive()) {
					tweens.Remove(t);
				}
			}
		}

		class Runner : UnityEngine.MonoBehaviour {
			void Update() {
				DOTween.Update(UnityEngine.Time.deltaTime);
			}
		}
	}
}
