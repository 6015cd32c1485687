// Stand-in for Unity's GameObject: a named, tagged object holding a Transform and components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "GameObject") {
			this.name = name;
			Engine.Register(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes; Unity also sends OnEnable or OnDisable to the object's scripts.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Register(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default;
		}

		public Component GetComponent(Type type) {
			foreach (Component component in components) {
				if (type.IsInstanceOfType(component)) {
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component component in components) {
				if (component is T item) {
					found.Add(item);
				}
			}
			return found.ToArray();
		}
	}
}
