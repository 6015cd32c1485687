// The host's side of a run: frames at 60 a second, the player's taps, pointer and app switches as typed commands, and what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Velsavel;
using Velsavel.Application;
using Velsavel.Application.Misc;

namespace Example {
	public class Session {
		public const float Frame = 1f / 60f;

		public readonly Controller controller;

		/// <summary>
		/// Scene.Build resets the engine first, so a new Session's objects replace an earlier one's
		/// in the frame loop; the seed fixes Unity's random numbers.
		/// </summary>
		public Session(int seed = 1) {
			controller = Scene.Build(seed);
		}

		/// <summary>
		/// A span becomes whole frames by rounding: 0.5 s gives 30 Engine steps, and anything under
		/// half a frame gives none.
		/// </summary>
		public void Wait(double seconds) {
			for (int i = 0; i < (int)System.Math.Round(seconds / Frame); i++) {
				Engine.Step(Frame);
			}
		}

		// Runs one typed command and answers with what the player sees, or one line saying what was wrong with it.
		public string Run(string line) {
			// Splitting drops empty words, so extra spaces are harmless; a blank line only prints
			// the state.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return Print();
			}
			// A missing argument (IndexOutOfRangeException), a number that does not parse
			// (FormatException) or an unknown item type, screen, handler or button
			// (ArgumentException) all end as one unknown-command line; day 0 or day 8 fail the
			// same way through the seven-element array.
			try {
				switch (words[0]) {
					case "state": break;
					case "wait": Wait(double.Parse(words[1], CultureInfo.InvariantCulture)); break;
					// Input changes take effect through one frame, so the game's Update reads the
					// new button or pointer state before the answer is printed.
					case "down": Input.SetMouseButton(0, true); Wait(Frame); break;
					// The offset adds up: move 10 twice leaves the pointer 20 further along x.
					case "move": Input.mousePosition += new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0f); Wait(Frame); break;
					case "up": Input.SetMouseButton(0, false); Wait(Frame); break;
					// Sends focus lost and then pause to every active behaviour, as leaving the
					// app would, then runs a frame.
					case "background": Engine.Broadcast("OnApplicationFocus", false); Engine.Broadcast("OnApplicationPause", true); Wait(Frame); break;
					case "day": Tap(controller.screens.promotion, controller.screens.promotion.elements[int.Parse(words[1]) - 1]); break;
					case "item": Tap(controller.screens.store, StoreElement(words[1], int.Parse(words[2]))); break;
					case "application": Tap(controller.screens.finish, controller.screens.finish.application); break;
					// Any other first word is a field path to a screen or popup, and the second a
					// handler on it.
					default: Tap(words[0], words[1]); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
				return "unknown command: " + line.Trim();
			}
			catch (InvalidOperationException e) {
				return e.Message;
			}
			return Print();
		}

		// A tap on a button handler of a screen or popup that is shown, named by its field (menu, currency.mission, unlock.newBall).
		void Tap(string path, string handler) {
			Velsavel.Screens.Screen screen = Find(path);
			// A null screen leaves method null; only public parameterless methods whose names
			// start with On are accepted.
			MethodInfo method = screen?.GetType().GetMethod(handler, Type.EmptyTypes);
			if (method == null || !handler.StartsWith("On")) {
				throw new ArgumentException(path);
			}
			// states.create counts as shown, the same test Shown uses.
			if (!screen.states.create) {
				throw new InvalidOperationException(path + " is not shown");
			}
			method.Invoke(screen, null);
			Wait(Frame);
		}

		void Tap(Velsavel.Screens.Screen screen, Velsavel.Entities.Button button) {
			if (button == null) {
				throw new ArgumentException("no such button");
			}
			// Both the screen and the button itself must be shown.
			if (!screen.states.create || !button.states.create) {
				throw new InvalidOperationException(button.name + " is not shown");
			}
			button.OnPointerClick(null);
			Wait(Frame);
		}

		DisplayStoreElement StoreElement(string type, int index) {
			// The name is upper-cased before Enum.Parse, so any case works; an unknown name throws
			// ArgumentException, and no matching element gives null, which Tap rejects.
			Item.Type t = (Item.Type)Enum.Parse(typeof(Item.Type), type.ToUpperInvariant());
			foreach (Node node in controller.screens.store.elements.GetElements()) {
				DisplayStoreElement element = (DisplayStoreElement)node;
				if (element.GetItem().type == t && element.GetItem().index == index) {
					return element;
				}
			}
			return null;
		}

		public Velsavel.Screens.Screen Find(string path) {
			object target = null;
			// Screens are searched before popups; a path found in both gives the screen, since
			// target keeps the first non-null value. A segment naming no public field makes the
			// rest of the walk null.
			foreach (object root in new object[] { controller.screens, controller.popups }) {
				object value = root;
				foreach (string name in path.Split('.')) {
					value = value?.GetType().GetField(name)?.GetValue(value);
				}
				target = target ?? value;
			}
			return target as Velsavel.Screens.Screen;
		}

		// The screens and popups shown, by their field names.
		public List<string> Shown() {
			List<string> shown = new List<string>();
			Collect(controller.screens, "", shown);
			Collect(controller.popups, "", shown);
			Collect(controller.controllers.notifications, "notification.", shown);
			return shown;
		}

		void Collect(object from, string prefix, List<string> shown) {
			// Only fields declared on the group's own class are read. Shown screens are listed and
			// never searched further; other non-null values of nested class types are walked as
			// groups, their names added to the prefix.
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				object value = field.GetValue(from);
				if (value is Velsavel.Screens.Screen screen) {
					if (screen.states.create) {
						shown.Add(prefix + field.Name);
					}
				}
				else if (value != null && field.FieldType.IsClass && field.FieldType.IsNested) {
					Collect(value, prefix + field.Name + ".", shown);
				}
			}
		}

		/// <summary>
		/// InvariantCulture keeps decimal points as dots on any locale; positions and time show one
		/// decimal.
		/// </summary>
		public string Print() {
			BcData counter = controller.counter;
			Velsavel.Application.Environment environment = controller.environment;
			Vector3 ball = controller.character.transform.position;
			return string.Format(CultureInfo.InvariantCulture,
				"state {0} | level {1} | score {2} best {3} | currency {4} | mission: {5} | shown: {6}\n" +
				"  mode {7} | sound {8} music {9} vibration {10} | ball {11} plate {12} colour {13} | position {14:0.0} {15:0.0} {16:0.0} | time {17:0.0}",
				controller.state, counter.values.level, counter.values.score.current, counter.values.score.best, counter.values.currency,
				controller.controllers.mission.GetCurrentMissionDescription(), string.Join(", ", Shown()),
				counter.gameType, Velsavel.Audio.Sound.state, Velsavel.Audio.Music.state, Velsavel.Audio.Vibration.state,
				environment.index.ball, environment.index.plate, environment.colorIndex, ball.x, ball.y, ball.z, Time.time);
		}
	}
}
