// Stand-in for DOTween's tweens: Tween, Tweener, Sequence, eases, loops and time scale, advanced by the frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening {
	/// <summary>
	/// DOTween's Ease has many more curves; this stub keeps these few, and Evaluate gives Unset the
	/// OutQuad curve.
	/// </summary>
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, OutQuad, InElastic, OutElastic }

	public enum LoopType { Restart, Yoyo, Incremental }

	public abstract class Tween {
		public float timeScale = 1f;
		internal bool killed, paused, complete;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal float amplitude = 1.70158f, period;

		internal abstract float Duration { get; }

		// Advances by dt and returns the time used; sets complete at its end.
		internal abstract float Advance(float dt);

		internal abstract void Rewind(bool incremental);

		/// <summary>
		/// DOTween's Kill takes an optional flag to jump to the end first; here it only marks the
		/// tween killed.
		/// </summary>
		public void Kill() {
			killed = true;
		}

		public bool IsActive() {
			return !killed && !complete;
		}
	}

	public class Tweener : Tween {
		readonly float duration;
		readonly Func<float[]> getter;
		readonly Action<float[]> setter;
		readonly float[] end;
		readonly bool relative;
		float[] from, to;
		float elapsed;
		bool started;

		internal Tweener(float duration, Func<float[]> getter, Action<float[]> setter, float[] end, bool relative) {
			this.duration = duration;
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.relative = relative;
		}

		internal override float Duration { get { return duration; } }

		internal override float Advance(float dt) {
			if (!started) {
				started = true;
				if (getter != null) {
					from = getter();
					to = new float[end.Length];
					for (int i = 0; i < end.Length; i++) {
						to[i] = relative ? from[i] + end[i] : end[i];
					}
				}
			}
			float used = Math.Max(0f, Math.Min(dt, duration - elapsed));
			elapsed += used;
			if (setter != null) {
				float k = duration > 0f ? Eases.Evaluate(ease, elapsed, duration, amplitude, period) : 1f;
				float[] value = new float[to.Length];
				for (int i = 0; i < to.Length; i++) {
					value[i] = from[i] + (to[i] - from[i]) * k;
				}
				setter(value);
			}
			if (elapsed >= duration) {
				complete = true;
			}
			return used;
		}

		internal override void Rewind(bool incremental) {
			elapsed = 0f;
			complete = false;
			if (incremental) {
				started = false;
			}
		}
	}

	// A zero-length step of a sequence that calls its action when reached.
	internal class Callback : Tween {
		readonly Action action;

		internal Callback(Action action) {
			this.action = action;
		}

		internal override float Duration { get { return 0f; } }

		internal override float Advance(float dt) {
			if (!complete) {
				complete = true;
				action();
			}
			return 0f;
		}

		internal override void Rewind(bool incremental) {
			complete = false;
		}
	}

	public class Sequence : Tween {
		readonly List<Tween> items = new List<Tween>();
		int index;
		int loopsDone;

		public Sequence Append(Tween tween) {
			DOTween.Remove(tween);
			items.Add(tween);
			return this;
		}

		internal override float Duration {
			get {
				float d = 0f;
				foreach (Tween t in items) {
					d += t.loops < 0 ? float.PositiveInfinity : t.Duration * t.loops;
				}
				return d;
			}
		}

		internal override float Advance(float dt) {
			float left = dt;
			while (!killed && !complete) {
				if (index == items.Count) {
					if (++loopsDone != loops && Duration > 0f) {
						foreach (Tween t in items) {
							t.Rewind(loopType == LoopType.Incremental);
						}
						index = 0;
						if (left <= 0f) {
							break;
						}
					}
					else {
						complete = true;
						break;
					}
				}
				Tween item = items[index];
				if (!item.killed) {
					left -= item.Advance(left);
					if (!item.complete && !item.killed) {
						break;
					}
				}
				index++;
			}
			return dt - left;
		}

		internal override void Rewind(bool incremental) {
			index = 0;
			loopsDone = 0;
			complete = false;
			foreach (Tween t in items) {
				t.Rewind(incremental);
			}
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween {
			tween.ease = ease;
			return tween;
		}

		public static T SetEase<T>(this T tween, Ease ease, float amplitude, float period) where T : Tween {
			tween.ease = ease;
			tween.amplitude = amplitude;
			tween.period = period;
			return tween;
		}

		public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween {
			tween.loops = loops;
			tween.loopType = loopType;
			return tween;
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOFieldOfView(this UnityEngine.Camera target, float endValue, float duration) {
			return DOTween.To(() => new float[] { target.fieldOfView }, v => target.fieldOfView = v[0], new float[] { endValue }, duration, false);
		}
	}

	// The eases' curves, as DOTween computes them (elapsed and duration in seconds).
	internal static class Eases {
		internal static float Evaluate(Ease ease, float time, float duration, float amplitude, float period) {
			double t = time / duration;
			switch (ease) {
				case Ease.Linear: return (float)t;
				case Ease.InSine: return (float)(1.0 - System.Math.Cos(t * System.Math.PI / 2.0));
				case Ease.OutSine: return (float)System.Math.Sin(t * System.Math.PI / 2.0);
				case Ease.InOutSine: return (float)(-0.5 * (System.Math.Cos(System.Math.PI * t) - 1.0));
				case Ease.InElastic:
				case Ease.OutElastic: {
					if (t <= 0.0) return 0f;
					if (t >= 1.0) return 1f;
					double p = period == 0f ? duration * 0.3 : period;
					double a = amplitude;
					double s;
					if (a < 1.0) {
						a = 1.0;
						s = p / 4.0;
					}
					else {
						s = p / (2.0 * System.Math.PI) * System.Math.Asin(1.0 / a);
					}
					if (ease == Ease.OutElastic) {
						return (float)(a * System.Math.Pow(2.0, -10.0 * t) * System.Math.Sin((t * duration - s) * (2.0 * System.Math.PI) / p) + 1.0);
					}
					t -= 1.0;
					return (float)-(a * System.Math.Pow(2.0, 10.0 * t) * System.Math.Sin((t * duration - s) * (2.0 * System.Math.PI) / p));
				}
				default: return (float)(-t * (t - 2.0));
			}
		}
	}
}
