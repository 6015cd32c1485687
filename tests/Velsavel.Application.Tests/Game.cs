// The shared start of every test: a clean Storage folder, the start's own scene with a seed, and the player's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using Velsavel;
using Velsavel.Application;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velsavel.Application.Tests {
	/// <summary>
	/// Each test gets its own empty folder, and xUnit disposes the class after every test. Tests
	/// must run one at a time because Storage and the console are shared statics.
	/// </summary>
	public abstract class Game : IDisposable {
		readonly string folder = Path.Combine(Path.GetTempPath(), "velsavel-tests-" + Guid.NewGuid().ToString("N"));
		protected Session session;
		protected Controller c => session.controller;
		protected BcData.Values values => c.counter.values;

		/// <summary>
		/// Storage caches its values statically. Setting the folder here drops what the previous
		/// test left cached, so a Keep before Start writes into this test's folder.
		/// </summary>
		protected Game() {
			Directory.CreateDirectory(folder);
			Storage.SetFolder(folder);
		}

		public void Dispose() {
			Directory.Delete(folder, true);
		}

		// Keys a player can't set, written before the start.
		protected static void Keep(string key, int value) {
			Storage.SetInt(key, value);
			Storage.Save();
		}

		// The app started (again): Storage read back from its file, the scene built, its first half second run.
		protected void Start(int seed = 1) {
			// Dropping the cache makes the new session see only what was saved to the file, just
			// as a relaunch would.
			Storage.SetFolder(folder);
			session = new Session(seed);
			session.Wait(0.5);
		}

		// Typed commands, each of which must be taken.
		protected void Run(params string[] lines) {
			foreach (string line in lines) {
				string answer = session.Run(line);
				// The failure message names the command and the answer it got back.
				Assert.True(answer.StartsWith("state "), line + ": " + answer);
			}
		}

		protected void Wait(double seconds) => session.Wait(seconds);

		protected bool Shown(string name) => session.Shown().Contains(name);

		// Lets time pass frame by frame, keeping each state the game went through.
		protected List<Controller.State> Play(double seconds) {
			List<Controller.State> states = new List<Controller.State> { c.state };
			// The span is rounded to whole frames, so a span under half a frame runs none.
			for (int i = 0; i < (int)System.Math.Round(seconds / Session.Frame); i++) {
				session.Wait(Session.Frame);
				// Only changes are kept, so a state held for many frames appears once and Contains
				// tells whether it was ever reached.
				if (states[states.Count - 1] != c.state) {
					states.Add(c.state);
				}
			}
			return states;
		}

		// Steers the ball off the track (its box is 12 wide: 400 pixels take it 8 to the side).
		protected void SteerOff(int pixels = 400) => Run("down", "move -" + pixels, "up");

		// Lets time pass until the condition holds (at most the given seconds); says whether it came.
		protected bool Until(Func<bool> condition, double seconds) {
			// The condition is checked before each frame, so no time passes when it already holds.
			for (int i = 0; i < (int)System.Math.Round(seconds / Session.Frame) && !condition(); i++) {
				session.Wait(Session.Frame);
			}
			// It is checked again here, so a condition that comes on the last frame still counts.
			return condition();
		}

		protected Misc.Item ItemAt(Misc.Item.Type type, int index) => c.controllers.store.GetItemByIndex(type, index);

		// A run from the menu steered off the track: it ends on the revive offer.
		protected void LoseRun() {
			Run("menu OnStart", "wait 3");
			SteerOff();
			Assert.Contains(Controller.State.REVIVE, Play(5));
		}

		// From the revive offer to the finish screen, past the new-ball offer.
		protected void ToFinish() {
			Run("revive OnClose", "wait 1", "unlock.newBall OnClose", "wait 1");
			Assert.True(Shown("finish"));
		}

		// A run from the menu left to itself, until it is won.
		protected void WinRun() {
			Run("menu OnStart");
			Assert.Contains(Controller.State.GAMEWIN, Play(40));
			Run("wait 1");
		}

		// The ads service's printed lines during the commands.
		protected string Ads(params string[] lines) {
			// The console is restored in finally, so a failing command can't leave later tests
			// writing into this buffer.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try {
				Run(lines);
			}
			finally {
				Console.SetOut(console);
			}
			return output.ToString();
		}
	}

	static class Seed {
		// An endless run with this seed collects ten coins within a minute.
		public const int Coins = 13;
	}
}
