// Stand-in for the maker's Velsavel.Audio: sound, music and vibration switches kept in Storage, and what plays through them.
using System;
using UnityEngine;

namespace Velsavel.Audio {
	public static class Sound {
		public enum State { ENABLE, DISABLE }

		public static State state {
			get { return (State)Storage.GetInt("audio.sound", 0); }
		}

		public static void ChangeState() {
			Storage.SetInt("audio.sound", state == State.ENABLE ? 1 : 0);
			Storage.Save();
		}

		public static void Play(AudioSource source, double volume = -1, double pitch = -1) {
			if (state == State.ENABLE) {
				if (volume >= 0) {
					source.volume = (float)volume;
				}
				if (pitch >= 0) {
					source.pitch = (float)pitch;
				}
				source.Play();
			}
		}

		public static void Stop(AudioSource source) {
			source.Stop();
		}
	}

	public static class Music {
		public enum State { ENABLE, DISABLE }

		public static State state {
			get { return (State)Storage.GetInt("audio.music", 0); }
		}

		public static void ChangeState() {
			Storage.SetInt("audio.music", state == State.ENABLE ? 1 : 0);
			Storage.Save();
		}

		// Brings the volume from one level to another (silent while music is off), then calls back.
		public static void Fade(AudioSource source, double duration, double from, double to, Action<AudioSource> action) {
			float k = state == State.ENABLE ? 1f : 0f;
			source.volume = (float)from * k;
			if (!source.isPlaying) {
				source.Play();
			}
			DG.Tweening.DOTween.Sequence()
				.Append(DG.Tweening.DOTween.To(() => new float[] { source.volume }, v => source.volume = v[0], new float[] { (float)to * k }, (float)duration, false))
				.Append(DG.Tweening.DOTween.Call(() => action(source)));
		}
	}

	public static class Vibration {
		public enum State { ENABLE, DISABLE }

		public enum Style { LIGHT, MEDIUM, HEAVY }

		public static State state {
			get { return (State)Storage.GetInt("audio.vibration", 0); }
		}

		public static void ChangeState() {
			Storage.SetInt("audio.vibration", state == State.ENABLE ? 1 : 0);
			Storage.Save();
		}

		// The device's motor is not here: a vibration has nothing to move.
		public static void Vibrate(Style style) {
		}

		public static bool Support() {
			return true;
		}
	}

	// A rising pitch for sounds that come in quick succession, back to 1 after a pause of a second.
	public struct State {
		double value;
		float time;

		public double Update(double step) {
			value = value == 0 || Time.time - time > 1f ? 1.0 : value + step;
			time = Time.time;
			return value;
		}
	}
}
