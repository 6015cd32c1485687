// The game's scene as Unity would load it: the objects, their components and the inspector fields (references, templates, prefab numbers).
using System;
using System.Reflection;
using UnityEngine;
using Velsavel;
using Velsavel.Application;
using Velsavel.Application.Entities;

namespace Example {
	public static class Scene {
		// Builds a fresh scene; the host then runs its frames.
		public static Controller Build(int seed) {
			Engine.Reset();
			DG.Tweening.DOTween.Clear();
			UnityEngine.Random.InitState(seed);
			Physics.gravity = new Vector3(0f, -60f, 0f);

			Controller controller = New<Controller>("Controller", null);
			controller.SetSize(1080, 1920);

			// The ball, and the content node that follows it (without its spin) with the camera rig.
			Node content = New<Node>("Content", null);
			Character character = New<Character>("Character", null);
			character.gameObject.SetActive(false);
			character.gameObject.AddComponent<Rigidbody>();
			character.gameObject.AddComponent<BoxCollider>().size = new Vector3(12f, 1f, 1f);
			character.content = content;
			character.speedStart = 40.0;
			character.speedMin = 35.0;
			character.speedDecreaseFactor = 0.1;
			character.rotationDecreaseFactor = 1.0;
			controller.character = character;

			Node rig = New<Node>("CameraRig", content.transform);
			controller.cameras = new Controller.Cameras { parent = rig, main = New<Node>("CameraMain", rig.transform), ui = New<Node>("CameraUI", null) };
			controller.cameraMain = controller.cameras.main.gameObject.AddComponent<Camera>();

			controller.elements = Elements(controller);

			Generator generator = New<Generator>("Generator", null);
			Velsavel.Application.Generators.Plate plate = New<Velsavel.Application.Generators.Plate>("Plate", generator.transform);
			plate.active = true;
			plate.settings.plate = new Velsavel.Application.Generators.Plate.PlateSettings { active = true, size = new Vector3(1f, 0.1f, 1.5f), space = new Vector3(6f, 1f, 5f) };
			plate.settings.decoration = new Velsavel.Application.Generators.Plate.DecorationSettings { active = true, minCount = 1, maxCount = 2, space1 = 20, space2 = 10 };
			generator.components.plate = plate;
			generator.distance = 300f;
			controller.generator = generator;

			Fill(controller, controller.gameObject, controller);
			Fill(generator, generator.gameObject, controller);
			Fill(plate, plate.gameObject, controller);
			Fill(character, character.gameObject, controller);

			Velsavel.Application.Screens.Promotion promotion = controller.screens.promotion;
			promotion.elements = new Velsavel.Application.Misc.DisplayPromotionElement[7];
			for (int i = 0; i < 7; i++) {
				promotion.elements[i] = New<Velsavel.Application.Misc.DisplayPromotionElement>("day" + (i + 1), promotion.transform);
				promotion.elements[i].reward = 10 * (i + 1);
				Fill(promotion.elements[i], promotion.elements[i].gameObject, controller);
			}
			Template<Velsavel.Application.Misc.DisplayStoreElement>(controller.screens.store.elements, null, controller, null);
			Template<Velsavel.Application.Misc.DisplayStoreSeparator>(controller.screens.store.separators, null, controller, null);
			controller.popups.currency.mission.reward = 100;
			return controller;
		}

		// One pool per element type, each with its template: the element's prefab with its colliders and tags.
		static Elements Elements(Controller controller) {
			Elements elements = New<Elements>("Elements", null);
			foreach (FieldInfo field in typeof(Elements).GetFields()) {
				if (field.FieldType == typeof(Pool)) {
					field.SetValue(elements, New<Pool>(field.Name, elements.transform));
				}
			}
			Template<Decoration>(elements.decoration1, null, controller, null);
			Template<Decoration>(elements.decoration2, null, controller, null);
			Template<Decoration>(elements.decoration3, null, controller, null);
			Template<CharacterDecoration1>(elements.characterDecoration1, null, controller, null);
			Template<CharacterDecoration2>(elements.characterDecoration2, null, controller, null);
			Template<CharacterDecoration3>(elements.characterDecoration3, null, controller, null);
			Template<Node>(elements.currency, null, controller, null);
			Template<WheelParticle>(elements.wheelParticle, null, controller, null);
			Template<Plate>(elements.plate, "PLATE", controller, plate => {
				plate.collider1 = Box(plate.gameObject, false, Vector3.zero, Vector3.one);
				plate.collider2 = Box(plate.gameObject, true, Vector3.zero, Vector3.one);
				plate.trampoline = Child<Trampoline>(plate, "trampoline", "TRAMPOLINE", true, new Vector3(0f, 0.5f, 1f), new Vector3(6f, 1f, 2f), controller);
				plate.boost = Child<Boost>(plate, "boost", "BOOST", true, new Vector3(0f, 0.5f, 2f), new Vector3(6f, 1f, 4f), controller);
			});
			Template<Boost>(elements.boost, "BOOST", controller, boost => Box(boost.gameObject, true, new Vector3(0f, 0.5f, 2f), new Vector3(6f, 1f, 4f)));
			Template<Coin>(elements.coin, "COIN", controller, coin => Box(coin.gameObject, true, Vector3.zero, new Vector3(1f, 2f, 2f)));
			Template<FinishPlate>(elements.finishPlate, "FINISH", controller, finish => {
				finish.collider1 = Box(finish.gameObject, false, new Vector3(0f, -0.8f, 7.815f), new Vector3(6f, 2f, 15.63f));
				finish.collider2 = Box(finish.gameObject, true, new Vector3(0f, 0f, 7.815f), new Vector3(6f, 2f, 15.63f));
			});
			Template<Tunnel>(elements.tunnels, null, controller, tunnel => {
				tunnel.leng = 75f;
				Steps(tunnel, "TUNNEL", 75f, 75f, 14f);
				tunnel.left = Child<Node>(tunnel, "left", "DANGER", false, Vector3.zero, new Vector3(2f, 10f, 2f), controller).gameObject;
				tunnel.right = Child<Node>(tunnel, "right", "DANGER", false, Vector3.zero, new Vector3(2f, 10f, 2f), controller).gameObject;
				tunnel.left.transform.localPosition = new Vector3(-5f, 0f, 0f);
				tunnel.right.transform.localPosition = new Vector3(5f, 0f, 0f);
			});
			Template<Slope>(elements.thinSlope, null, controller, slope => {
				slope.leng = 70f;
				Steps(slope, "SLOP", 70f, 84f, 6f);
			});
			Template<Slope>(elements.thinSlopeS, null, controller, slope => {
				slope.leng = 80f;
				Steps(slope, "SLOP", 80f, 96f, 6f);
			});
			// The way down from the start: the ball falls through it and rolls out at its foot.
			Template<BeginTunnel>(elements.begin, null, controller, begin => {
				begin.leng = 70f;
				Part(begin, "road", "BEGIN", false, new Vector3(0f, -105.5f, 57.5f), new Vector3(14f, 1f, 25f));
			});
			Template<Disk>(elements.diskCircle, null, controller, disk => Disk(disk, 0));
			Template<Disk>(elements.diskDiamond, null, controller, disk => Disk(disk, 1));
			Template<Disk>(elements.diskTriangle, null, controller, disk => Disk(disk, 2));
			Template<Roller>(elements.roller, null, controller, roller => {
				roller.leng = 170f;
				Steps(roller, "ROLLER", 170f, 100f, 10f);
			});
			return elements;
		}

		static void Disk(Disk disk, int type) {
			disk.diskType = type;
			disk.leng = 30f;
			disk.jumpRate = 0.3f;
			Steps(disk, "DISK", 30f, 90f, 30f);
		}

		// A way down as the boxes of the plain physics can hold it: five steps, each with its collider, from the element's top down by the drop.
		static void Steps(Node element, string tag, float length, float drop, float width) {
			for (int i = 0; i < 5; i++) {
				Part(element, "step" + i, tag, false, new Vector3(0f, -drop * i / 5f - 0.5f, length * (i + 0.5f) / 5f), new Vector3(width, 1f, length / 5f));
			}
		}

		// A prefab: kept inactive under its pool, which makes its elements from it.
		static T Template<T>(Pool pool, string tag, Controller controller, Action<T> setup) where T : Node {
			T template = New<T>(typeof(T).Name, pool.transform);
			template.gameObject.SetActive(false);
			if (tag != null) {
				template.gameObject.tag = tag;
			}
			setup?.Invoke(template);
			Fill(template, template.gameObject, controller);
			pool.template = template;
			return template;
		}

		// A part of a prefab that the element turns back on itself when it is reused: a Node on a plain part.
		static T Child<T>(Node parent, string name, string tag, bool trigger, Vector3 center, Vector3 size, Controller controller) where T : Node {
			T child = Part(parent, name, tag, trigger, center, size).AddComponent<T>();
			Fill(child, child.gameObject, controller);
			return child;
		}

		// A plain part of a prefab (a mesh in the game, no Node) with a box collider of its own, tagged as Character looks for it.
		static GameObject Part(Node parent, string name, string tag, bool trigger, Vector3 center, Vector3 size) {
			GameObject part = new GameObject(name);
			part.transform.SetParent(parent.transform, false);
			part.tag = tag;
			Box(part, trigger, center, size);
			return part;
		}

		static BoxCollider Box(GameObject owner, bool trigger, Vector3 center, Vector3 size) {
			BoxCollider box = owner.AddComponent<BoxCollider>();
			box.isTrigger = trigger;
			box.center = center;
			box.size = size;
			return box;
		}

		static T New<T>(string name, Transform parent) where T : Component {
			GameObject owner = new GameObject(name);
			if (parent != null) {
				owner.transform.SetParent(parent, false);
			}
			return owner.AddComponent<T>();
		}

		// What the editor holds for the fields nobody set above: the one Controller, and an object of its own for every other component;
		// screens and popups start hidden; a Text has its UI text.
		static void Fill(object target, GameObject owner, Controller controller) {
			if (target is Pool) {
				return;
			}
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (value != null && !type.IsValueType) {
					if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsClass && type != typeof(string) && !type.IsArray) {
						Fill(value, owner, controller);
					}
					continue;
				}
				if (typeof(Controller).IsAssignableFrom(type)) {
					field.SetValue(target, controller);
				}
				else if (typeof(Component).IsAssignableFrom(type)) {
					GameObject child = new GameObject(field.Name);
					child.transform.SetParent(owner.transform, false);
					Component component = child.AddComponent(type);
					if (component is Velsavel.Entities.Text) {
						child.AddComponent<UnityEngine.UI.Text>();
					}
					Fill(component, child, controller);
					if (component is Velsavel.Screens.Screen) {
						child.SetActive(false);
					}
					field.SetValue(target, component);
				}
				else if (type == typeof(GameObject)) {
					GameObject child = new GameObject(field.Name);
					child.transform.SetParent(owner.transform, false);
					field.SetValue(target, child);
				}
				else if (type.IsArray) {
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && type.Namespace != "UnityEngine" && !type.IsGenericType) {
					object part = value ?? Activator.CreateInstance(type);
					Fill(part, owner, controller);
					field.SetValue(target, part);
				}
			}
		}
	}
}
