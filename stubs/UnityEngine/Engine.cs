// Stand-in for Unity's player loop: the host steps frames (Time, Start, physics, Update), resets the world and broadcasts messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		const float tolerance = 0.01f;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly List<BoxCollider> boxes = new List<BoxCollider>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Register(Object item) {
			if (item is MonoBehaviour behaviour) {
				behaviours.Add(behaviour);
			}
			else if (item is Rigidbody body) {
				bodies.Add(body);
			}
			else if (item is BoxCollider box) {
				boxes.Add(box);
			}
		}

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			MonoBehaviour[] current = behaviours.ToArray();
			foreach (MonoBehaviour behaviour in current) {
				// Only Start and Update are sent, with physics between them; Unity's Awake,
				// OnEnable, FixedUpdate and LateUpdate never run here, and physics moves once a
				// frame, not at a fixed step.
				if (!behaviour.started && behaviour.isActiveAndEnabled) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			StepPhysics(deltaTime);
			foreach (MonoBehaviour behaviour in current) {
				if (behaviour.started && behaviour.isActiveAndEnabled) {
					Send(behaviour, "Update");
				}
			}
		}

		public static void Reset() {
			behaviours.Clear();
			bodies.Clear();
			boxes.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.Clear();
		}

		public static void Broadcast(string message, params object[] args) {
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (behaviour.isActiveAndEnabled) {
					Send(behaviour, message, args);
				}
			}
		}

		static void Send(MonoBehaviour behaviour, string message, params object[] args) {
			MethodInfo method = Find(behaviour.GetType(), message, args.Length);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(behaviour, args);
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static MethodInfo Find(Type type, string message, int count) {
			if (messages.TryGetValue((type, message, count), out MethodInfo found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (method.Name == message && method.GetParameters().Length == count) {
						found = method;
						break;
					}
				}
			}
			messages[(type, message, count)] = found;
			return found;
		}

		static void StepPhysics(float dt) {
			BoxCollider[] colliders = boxes.ToArray();
			foreach (Rigidbody body in bodies.ToArray()) {
				if (!body.gameObject.activeInHierarchy) {
					body.triggers.Clear();
					body.solids.Clear();
					body.velocity = Vector3.zero;
					continue;
				}
				if (body.isKinematic) {
					continue;
				}
				Transform transform = body.transform;
				BoxCollider own = Array.Find(body.gameObject.GetComponents<BoxCollider>(), c => c.enabled);
				float previousBottom = own == null ? 0f : Center(own).y - Half(own).y;
				if (body.useGravity) {
					body.velocity += Physics.gravity * dt;
				}
				transform.position += body.velocity * dt;
				HashSet<Collider> triggers = new HashSet<Collider>();
				HashSet<Collider> solids = new HashSet<Collider>();
				if (own != null) {
					foreach (BoxCollider other in colliders) {
						if (!other.enabled || !other.gameObject.activeInHierarchy || IsWithin(other.transform, transform)) {
							continue;
						}
						Vector3 center = Center(own), half = Half(own), otherCenter = Center(other), otherHalf = Half(other);
						bool overlapX = Mathf.Abs(center.x - otherCenter.x) <= half.x + otherHalf.x + tolerance;
						bool overlapZ = Mathf.Abs(center.z - otherCenter.z) <= half.z + otherHalf.z + tolerance;
						if (!overlapX || !overlapZ) {
							continue;
						}
						float bottom = center.y - half.y;
						float top = otherCenter.y + otherHalf.y;
						if (other.isTrigger) {
							if (Mathf.Abs(center.y - otherCenter.y) <= half.y + otherHalf.y + tolerance) {
								triggers.Add(other);
							}
						}
						else if (previousBottom >= top - tolerance && bottom <= top + tolerance) {
							solids.Add(other);
							if (bottom < top) {
								transform.position += new Vector3(0f, top - bottom, 0f);
								if (body.velocity.y < 0f) {
									body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
								}
							}
						}
					}
				}
				HashSet<Collider> previousTriggers = body.triggers, previousSolids = body.solids;
				body.triggers = triggers;
				body.solids = solids;
				foreach (Collider collider in previousTriggers) {
					if (!triggers.Contains(collider)) {
						Tell(body, "OnTriggerExit", collider);
					}
				}
				foreach (Collider collider in previousSolids) {
					if (!solids.Contains(collider)) {
						Tell(body, "OnCollisionExit", Hit(collider));
					}
				}
				foreach (Collider collider in triggers) {
					if (!previousTriggers.Contains(collider)) {
						Tell(body, "OnTriggerEnter", collider);
					}
				}
				foreach (Collider collider in solids) {
					Tell(body, previousSolids.Contains(collider) ? "OnCollisionStay" : "OnCollisionEnter", Hit(collider));
				}
			}
		}

		static Vector3 Center(BoxCollider box) {
			return box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
		}

		static Vector3 Half(BoxCollider box) {
			Vector3 scale = box.transform.lossyScale;
			return Vector3.Scale(new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)), box.size) / 2f;
		}

		static bool IsWithin(Transform item, Transform root) {
			for (Transform t = item; t != null; t = t.parent) {
				if (t == root) {
					return true;
				}
			}
			return false;
		}

		static Collision Hit(Collider collider) {
			return new Collision { gameObject = collider.gameObject, collider = collider, transform = collider.transform };
		}

		/// <summary>
		/// Contact messages go only to the body's own behaviours; Unity also sends them to the
		/// scripts on the other collider's object.
		/// </summary>
		static void Tell(Rigidbody body, string message, object argument) {
			foreach (MonoBehaviour behaviour in body.gameObject.GetComponents<MonoBehaviour>()) {
				Send(behaviour, message, argument);
			}
		}
	}
}
