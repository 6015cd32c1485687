// Stand-in for Unity's physics parts: Collider, BoxCollider, Collision, Rigidbody and Physics.gravity (stepped by Engine).
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	/// <summary>
	/// Unity's Collision also gives contact points and relative velocity; this stub holds neither.
	/// </summary>
	public class Collision {
		public GameObject gameObject;
		public Collider collider;
		public Transform transform;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		internal HashSet<Collider> triggers = new HashSet<Collider>();
		internal HashSet<Collider> solids = new HashSet<Collider>();
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}
}
