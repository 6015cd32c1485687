// Stand-in for the maker's Velsavel.Node: a behaviour that is created and destroyed, runs tweens, and holds fade, colour, size, progress and texture.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Velsavel {
	public class Node : MonoBehaviour {
		public class States {
			public bool create;
		}

		public class Paused {
			public bool state;
		}

		[NonSerialized] public States states = new States();
		[NonSerialized] public Paused pause = new Paused();

		readonly List<Tween> tweens = new List<Tween>();
		readonly Dictionary<string, Tween> names = new Dictionary<string, Tween>();
		UnityEngine.Color color = UnityEngine.Color.white;
		double width, height, progress;
		Texture texture;
		internal Sprite sprite;
		internal Vector3 pausedVelocity;
		internal bool pausedKinematic;

		public Node Create(bool force = false) {
			gameObject.SetActive(true);
			if (!states.create || force) {
				states.create = true;
				OnCreate();
			}
			return this;
		}

		public void Destroy(bool force = false) {
			if (states.create || force) {
				states.create = false;
				StopTweens();
				OnDestroy();
			}
			gameObject.SetActive(false);
		}

		protected virtual void OnCreate() {
		}

		protected virtual void OnDestroy() {
		}

		void Start() {
			OnStart();
		}

		protected virtual void OnStart() {
		}

		protected virtual void Update() {
		}

		protected virtual void OnBecameVisible() {
		}

		protected virtual void OnBecameInvisible() {
		}

		#region Tweens

		public DG.Tweening.Sequence Sequence(params Tween[] items) {
			DG.Tweening.Sequence sequence = DOTween.Sequence();
			foreach (Tween item in items) {
				if (item is Mark mark) {
					mark.apply(this, sequence);
				}
				else {
					sequence.Append(item);
				}
			}
			return SetTween(sequence);
		}

		public void Spawn(params Tween[] sequences) {
			foreach (Tween sequence in sequences) {
				if (!tweens.Contains(sequence)) {
					SetTween(sequence);
				}
			}
		}

		public void StopTweens(bool complete = false) {
			foreach (Tween tween in tweens) {
				tween.Kill();
			}
			tweens.Clear();
			names.Clear();
		}

		public void StopTween(string name) {
			if (names.TryGetValue(name, out Tween tween)) {
				tween.Kill();
				names.Remove(name);
			}
		}

		public Tween GetTween(string name) {
			return names.TryGetValue(name, out Tween tween) && tween.IsActive() ? tween : null;
		}

		public T SetTween<T>(T tween) where T : Tween {
			tweens.RemoveAll(t => !t.IsActive());
			tweens.Add(tween);
			if (pause.state) {
				tween.paused = true;
			}
			return tween;
		}

		public DG.Tweening.Sequence GetSequence() {
			return DOTween.Sequence();
		}

		internal void Name(string name, Tween tween) {
			names[name] = tween;
		}

		internal void PauseTweens(bool state) {
			foreach (Tween tween in tweens) {
				tween.paused = state;
			}
		}

		internal Tweener To(double duration, Func<float[]> getter, Action<float[]> setter, bool relative, params double[] end) {
			float[] values = new float[end.Length];
			for (int i = 0; i < end.Length; i++) {
				values[i] = (float)end[i];
			}
			return SetTween(DOTween.To(getter, setter, values, (float)duration, relative));
		}

		public Tween Delay(double duration = 0) {
			return To(duration, null, null, false);
		}

		public Tweener Fade(double duration, double fade) {
			return To(duration, () => new float[] { color.a }, v => SetFade(v[0]), false, fade);
		}

		public Tweener Scale(double duration, double scale) {
			return To(duration, () => new float[] { transform.localScale.x, transform.localScale.y, transform.localScale.z }, v => transform.localScale = new Vector3(v[0], v[1], v[2]), false, scale, scale, scale);
		}

		public Tweener Move(double duration, double x, double y, double z) {
			return To(duration, Position, SetPosition, false, x, y, z);
		}

		public Tweener MoveBy(double duration, double x, double y, double z = 0) {
			return To(duration, Position, SetPosition, true, x, y, z);
		}

		public Tweener Rotate(double duration, double x, double y, double z) {
			return To(duration, Rotation, SetRotation, false, x, y, z);
		}

		public Tweener RotateBy(double duration, double x, double y, double z) {
			return To(duration, Rotation, SetRotation, true, x, y, z);
		}

		public Tweener Progress(double duration, double progress) {
			return To(duration, () => new float[] { (float)this.progress }, v => SetProgress(v[0]), false, progress);
		}

		public Tween Loops(LoopType type = LoopType.Restart) {
			return new Mark((node, sequence) => sequence.SetLoops(-1, type));
		}

		public Tween Finish(Action action) {
			return DOTween.Call(action);
		}

		float[] Position() {
			Vector3 p = transform.localPosition;
			return new float[] { p.x, p.y, p.z };
		}

		void SetPosition(float[] v) {
			transform.localPosition = new Vector3(v[0], v[1], v[2]);
		}

		float[] Rotation() {
			Vector3 r = transform.localEulerAngles;
			return new float[] { r.x, r.y, r.z };
		}

		void SetRotation(float[] v) {
			transform.localEulerAngles = new Vector3(v[0], v[1], v[2]);
		}

		#endregion

		#region Setters and getters

		public void SetFade(double fade) {
			SetColor(color.r, color.g, color.b, fade);
		}

		public double GetFade() {
			return color.a;
		}

		public virtual void SetColor(double r, double g, double b, double a = 1) {
			SetColor(new UnityEngine.Color((float)r, (float)g, (float)b, (float)a));
		}

		public virtual void SetColor(UnityEngine.Color color) {
			this.color = color;
			UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
			if (text != null) {
				text.color = color;
			}
			Renderer renderer = GetComponent<Renderer>();
			if (renderer != null) {
				renderer.material.color = color;
			}
		}

		public UnityEngine.Color GetColor() {
			return color;
		}

		public void SetPosition(double x, double y) {
			SetPosition(x, y, transform.localPosition.z);
		}

		public void SetPosition(double x, double y, double z) {
			transform.localPosition = new Vector3((float)x, (float)y, (float)z);
		}

		public float GetPositionY() {
			return transform.localPosition.y;
		}

		public float GetPositionZ() {
			return transform.localPosition.z;
		}

		public void SetScale(double scale) {
			transform.localScale = new Vector3((float)scale, (float)scale, (float)scale);
		}

		public void SetRotation(double z) {
			Vector3 r = transform.localEulerAngles;
			SetRotation(r.x, r.y, z);
		}

		public void SetRotation(double x, double y, double z) {
			transform.localEulerAngles = new Vector3((float)x, (float)y, (float)z);
		}

		public void SetSize(double width, double height) {
			this.width = width;
			this.height = height;
		}

		public double GetWidth() {
			return width;
		}

		public double GetHeight() {
			return height;
		}

		public void SetProgress(double progress) {
			this.progress = progress;
		}

		public double GetProgress() {
			return progress;
		}

		public void SetTexture(string path) {
			texture = Resources.Load<Texture>(path);
			Renderer renderer = GetComponent<Renderer>();
			if (renderer != null) {
				renderer.material.mainTexture = texture;
			}
		}

		public Texture GetTexture() {
			return texture;
		}

		public void SetParent(Node parent) {
			transform.SetParent(parent.transform);
		}

		#endregion
	}

	// A sequence item that sets something of the sequence (its name, its loops) instead of playing.
	internal class Mark : Tween {
		internal readonly Action<Node, DG.Tweening.Sequence> apply;

		internal Mark(Action<Node, DG.Tweening.Sequence> apply) {
			this.apply = apply;
		}

		internal override float Duration { get { return 0f; } }

		internal override float Advance(float dt) {
			complete = true;
			return 0f;
		}

		internal override void Rewind(bool incremental) {
		}
	}
}
