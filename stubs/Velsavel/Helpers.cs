// Stand-in for the maker's static Node_* and Tweener_* helpers: each forwards to the node's own setters, getters and tweens.
using System;
using DG.Tweening;
using UnityEngine;

namespace Velsavel {
	public static class Node_Position {
		public static void SetPosition(Node node, double x, double y) {
			node.SetPosition(x, y);
		}

		public static void SetPosition(Node node, double x, double y, double z) {
			node.SetPosition(x, y, z);
		}

		public static void SetPositionX(Node node, double x) {
			node.SetPosition(x, node.GetPositionY(), node.GetPositionZ());
		}

		public static float GetPositionY(Node node) {
			return node.GetPositionY();
		}

		public static float GetPositionZ(Node node) {
			return node.GetPositionZ();
		}
	}

	public static class Node_Scale {
		public static void SetScale(Node node, double scale) {
			node.SetScale(scale);
		}

		public static void SetScale(Node node, double x, double y, double z) {
			node.transform.localScale = new Vector3((float)x, (float)y, (float)z);
		}

		public static void SetScaleX(Node node, double x) {
			Vector3 s = node.transform.localScale;
			node.transform.localScale = new Vector3((float)x, s.y, s.z);
		}

		public static float GetScaleX(Node node) {
			return node.transform.localScale.x;
		}
	}

	public static class Node_Rotation {
		public static void SetRotation(Node node, double x, double y, double z) {
			node.SetRotation(x, y, z);
		}

		public static void SetRotationX(Node node, double x) {
			Vector3 r = node.transform.localEulerAngles;
			node.SetRotation(x, r.y, r.z);
		}
	}

	public static class Node_Color {
		public static void SetColor(Node node, double r, double g, double b, double a) {
			node.SetColor(r, g, b, a);
		}

		public static void SetColor(Node node, UnityEngine.Color color) {
			node.SetColor(color);
		}

		public static UnityEngine.Color GetColor(Node node) {
			return node.GetColor();
		}

		public static void SetFade(Node node, double fade) {
			node.SetFade(fade);
		}
	}

	public static class Node_Size {
		public static void SetSize(Node node, double width, double height) {
			node.SetSize(width, height);
		}
	}

	public static class Node_Progress {
		public static void SetProgress(Node node, double progress) {
			node.SetProgress(progress);
		}
	}

	public static class Node_Misc {
		public static void SetParent(Node node, Node parent, bool worldPositionStays = true) {
			node.transform.SetParent(parent.transform, worldPositionStays);
		}

		public static void SetTexture(Node node, string path) {
			node.SetTexture(path);
		}

		public static void SetSprite(Node node, Sprite sprite) {
			node.sprite = sprite;
		}

		public static void ChangeSprite(Node node, Sprite sprite) {
			node.sprite = sprite;
		}
	}

	public static class Node_Physics {
		public static Vector3 GetVelocity(Node node) {
			return node.GetComponent<Rigidbody>().velocity;
		}

		public static float GetVelocityX(Node node) {
			return GetVelocity(node).x;
		}

		public static float GetVelocityY(Node node) {
			return GetVelocity(node).y;
		}

		public static float GetVelocityZ(Node node) {
			return GetVelocity(node).z;
		}

		public static void SetVelocity(Node node, Vector3 velocity) {
			node.GetComponent<Rigidbody>().velocity = velocity;
		}

		public static void SetVelocity(Node node, double x, double y, double z) {
			SetVelocity(node, new Vector3((float)x, (float)y, (float)z));
		}

		public static void SetVelocityY(Node node, double y) {
			Vector3 v = GetVelocity(node);
			SetVelocity(node, v.x, y, v.z);
		}

		public static void SetSimulate(Node node, bool state) {
			node.GetComponent<Rigidbody>().isKinematic = !state;
		}
	}

	// Pausing a node stops its tweens and, where it has a body, holds the body still until it resumes.
	public static class Node_Pause {
		public static void Pause(Node node) {
			if (node.pause.state) {
				return;
			}
			node.pause.state = true;
			node.PauseTweens(true);
			Rigidbody body = node.GetComponent<Rigidbody>();
			if (body != null) {
				node.pausedVelocity = body.velocity;
				node.pausedKinematic = body.isKinematic;
				body.velocity = Vector3.zero;
				body.isKinematic = true;
			}
		}

		public static void Resume(Node node) {
			if (!node.pause.state) {
				return;
			}
			node.pause.state = false;
			node.PauseTweens(false);
			Rigidbody body = node.GetComponent<Rigidbody>();
			if (body != null) {
				body.isKinematic = node.pausedKinematic;
				body.velocity = node.pausedVelocity;
			}
		}
	}

	public static class Tweener_Delay {
		public static Tween Delay(Node node, double duration) {
			return node.Delay(duration);
		}
	}

	public static class Tweener_Move {
		public static Tweener Move(Node node, double duration, double x, double y, double z) {
			return node.Move(duration, x, y, z);
		}

		public static Tweener MoveBy(Node node, double duration, double x, double y, double z = 0) {
			return node.MoveBy(duration, x, y, z);
		}
	}

	public static class Tweener_Scale {
		public static Tweener Scale(Node node, double duration, double scale) {
			return node.Scale(duration, scale);
		}
	}

	public static class Tweener_Rotate {
		public static Tweener RotateBy(Node node, double duration, double x, double y, double z) {
			return node.RotateBy(duration, x, y, z);
		}
	}

	public static class Tweener_Color {
		public static Tweener Fade(Node node, double duration, double fade) {
			return node.Fade(duration, fade);
		}

		// Also reached as node.Color(...): an extension, since a member named Color would hide the Color type in the nodes' own code.
		public static Tweener Color(this Node node, double duration, double r, double g, double b, double a) {
			return node.To(duration, () => new float[] { node.GetColor().r, node.GetColor().g, node.GetColor().b, node.GetColor().a }, v => node.SetColor(v[0], v[1], v[2], v[3]), false, r, g, b, a);
		}
	}

	public static class Tweener_Misc {
		public static Tween Finish(Node node, Action action) {
			return node.Finish(action);
		}

		public static Tween Name(Node node, string name) {
			return new Mark((n, sequence) => n.Name(name, sequence));
		}

		public static Tween Loops(Node node, LoopType type = LoopType.Restart) {
			return node.Loops(type);
		}
	}
}
