// Stand-in for Unity's Object: the base of every engine object, with a name and Instantiate (a deep clone of a GameObject hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static T Instantiate<T>(T original) where T : Object {
			// Anything that is neither a GameObject nor a Component, such as a Material, fails
			// this cast and throws, unlike Unity, which can clone any Object.
			GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> originals = new List<Component>();
			GameObject clone = CloneObject(root, map, originals);
			clone.name = root.name + "(Clone)";
			// The clone is placed under the original's parent, unlike Unity, where Instantiate
			// without a parent argument leaves the new object at the scene root.
			clone.transform.SetParent(root.transform.parent, false);
			foreach (Component component in originals) {
				CopyFields(component, map[component], map);
			}
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject original, Dictionary<Object, Object> map, List<Component> originals) {
			GameObject clone = new GameObject(original.name);
			clone.tag = original.tag;
			clone.SetActive(original.activeSelf);
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.localEulerAngles = original.transform.localEulerAngles;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component component in original.components) {
				if (component is Transform) {
					continue;
				}
				map[component] = clone.AddComponent(component.GetType());
				originals.Add(component);
			}
			foreach (Transform child in original.transform) {
				CloneObject(child.gameObject, map, originals).transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		static void CopyFields(object original, object clone, Dictionary<Object, Object> map) {
			for (Type type = original.GetType(); type != null && type != typeof(object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute))) {
						continue;
					}
					if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) {
						continue;
					}
					if (!IsSerialized(field.FieldType)) {
						continue;
					}
					field.SetValue(clone, CopyValue(field.GetValue(original), map));
				}
			}
			if (original is Renderer renderer) {
				((Renderer)clone).material = new Material(renderer.material);
			}
		}

		static bool IsSerialized(Type type) {
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) {
				return true;
			}
			if (type.IsArray) {
				return IsSerialized(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				return IsSerialized(type.GetGenericArguments()[0]);
			}
			if (type.Assembly == typeof(object).Assembly) {
				return type.IsValueType;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if (value == null) {
				return null;
			}
			Type type = value.GetType();
			if (value is Object engineObject) {
				return map.TryGetValue(engineObject, out Object clone) ? clone : engineObject;
			}
			if (type.IsPrimitive || type.IsEnum || value is string || type.Assembly == typeof(object).Assembly && type.IsValueType) {
				return value;
			}
			if (value is Array array) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) {
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			object result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null || type.IsValueType ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, result, map);
			return result;
		}
	}
}
