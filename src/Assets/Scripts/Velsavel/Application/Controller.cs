/*
 * Acts as the game's central state machine. ChangeState records the previous state and dispatches
 * each state to an environment handler. Update runs per-frame work only in MENU and GAME, and only
 * while not paused. Startup waits briefly, seeds the promotion timer on first run, then opens
 * either the promotion screen or the menu. Screens, popups, sub-controllers and pools are
 * inspector references that other classes reach through this object.
 */
namespace Velsavel.Application {
	public class Controller : Velsavel.Controllers.Controller {
		[System.Serializable]
		public class Screens {
			public Application.Screens.Menu menu;
			public Application.Screens.Game game;
			public Application.Screens.Ready ready;
			public Application.Screens.Finish finish;
			public Application.Screens.Revive revive;
			public Application.Screens.Store store;
			public Application.Screens.More more;
			public Application.Screens.Wheel wheel;
			public Application.Screens.Promotion promotion;		
		}
		[System.Serializable]
		public class Popups {
			
			[System.Serializable]
			public class Currency {
				public Application.Popups.CurrencyMission mission;
				public Application.Popups.CurrencyPresent present;
				public Application.Popups.CurrencyPromotion promotion;
			}
			
			[System.Serializable]
			public class Unlock{
				public Application.Popups.UnlockIndex index;
				public Application.Popups.UnlockRandom random;
				public Application.Popups.UnlockNewBall newBall;
			}
			
			public Application.Popups.Process process;
			public Application.Popups.Pause pause;
			public Currency currency;
			public Unlock unlock;
		}
		[System.Serializable]
		public class Cameras {
			public Node parent;
			public Node main;
			public Node ui;
		}
		[System.Serializable]
		public class Controllers {
			public ConStore store;
			public ConMissions mission;
			public ConApplications applications;
			public ConNotifications notifications;
		}
		
		public enum State { NONE, LOSE, MENU, READY, GAME, FINISH, REVIVE, STORE, MORE, WHEEL, PROMOTION, GAMEWIN }
		
		[UnityEngine.Header("Controller references")]
		public Cameras cameras;
		public Controllers controllers;
		public Application.Entities.Character character;
		public Control control;
		public BcData counter;
		public Generator generator;
		public Environment environment;
		public Elements elements;
		public Screens screens;
		public Popups popups;
		public UnityEngine.Camera cameraMain;
		[UnityEngine.HideInInspector]
		public State state;
		/// <summary>
		/// Holds the state in effect before the last change; ChangeState with NONE returns to it.
		/// </summary>
		[UnityEngine.HideInInspector]
		public State previous;
		
		protected override void OnStart() {
			base.OnStart();
			// The startup choice runs after a 0.1 delay instead of directly inside OnStart.
			this.Sequence(Tweener_Delay.Delay(this, 0.1), Tweener_Misc.Finish(this, delegate () {
				// Only when the stored value is 0 is the promotion time set, to now minus 24 hours
				// plus one minute.
				if (Storage.GetInt("promotion.time", 0) == 0) {
					Storage.SetInt("promotion.time", Times.Now() - Times.Hours(24) + Times.Minutes(1));
					Storage.Save();
				}
				// screens.promotion.State() decides whether startup opens the promotion screen
				// instead of the menu.
				if (screens.promotion.State()) {
					ChangeState(State.PROMOTION);
				}
				else {
					ChangeState(State.MENU);
				}
			}));
		}
		
		protected virtual void OnLose(int parameter) {
			environment.OnLose();
		}
		
		protected virtual void OnMenu(int parameter) {
			environment.OnMenu();
		}
		
		protected virtual void OnReady(int parameter) {
			environment.OnReady();
		}
		
		protected virtual void OnGame(int parameter) {
			environment.OnGame();
		}
		
		protected virtual void OnFinish(int parameter) {
			environment.OnFinish();
		}
		
		protected virtual void OnRevive(int parameter) {
			environment.OnRevive();
		}
		
		protected virtual void OnStore(int parameter) {
			environment.OnStore();
		}
		
		protected virtual void OnRent(int parameter) {
			environment.OnRent();
		}
		
		protected virtual void OnMore(int parameter) {
			environment.OnMore();
		}
		
		protected virtual void OnWheel(int parameter) {
			environment.OnWheel();
		}
		
		protected virtual void OnPromotion(int parameter) {
			environment.OnPromotion();
		}
		
		protected virtual void OnWin(int parameter) {
			environment.OnWin();
		}
		
		protected override void OnPause() {
			environment.OnPause();
		}
		
		protected override void OnResume() {
			environment.OnResume();
		}
		
		protected override void OnApplicationPause() {
			// The app pausing pauses only an active game; every other state is left as it is.
			switch (state) {
				case State.GAME: Pause(); break;
			}
		}
		
		protected override void OnApplicationFocus() {
			
		}
		
		public override void OnPurchaseRestore(string parameter) {
			
		}
		
		public override void OnPurchaseReady(string parameter) {
			
		}
		
		
		public virtual void Reset() {
			elements.Clear();
		}
		
		public virtual void ChangeState(State state = State.NONE, int parameter = 0) {
			// NONE means go back. For example, after MENU then STORE, ChangeState() returns to
			// MENU and leaves STORE as previous.
			if (state == State.NONE) {
				state = this.previous;
			}
			// Asking for the current state does nothing: no handler runs, and parameter is
			// ignored.
			if (this.state != state) {
				this.previous = this.state;
				this.state = state;
				// parameter is passed on to the handler; the handlers shown here do not use it.
				switch (this.state) {
					case State.LOSE: OnLose(parameter); break;
					case State.MENU: OnMenu(parameter); break;
					case State.READY: OnReady(parameter); break;
					case State.GAME: OnGame(parameter); break;
					case State.FINISH: OnFinish(parameter); break;
					case State.REVIVE: OnRevive(parameter); break;
					case State.STORE: OnStore(parameter); break;
					case State.MORE: OnMore(parameter); break;
					case State.WHEEL: OnWheel(parameter); break;
					case State.PROMOTION: OnPromotion(parameter); break;
					case State.GAMEWIN: OnWin(parameter); break;
				}
			}
		}
		
		public override UnityEngine.Camera GetCamera() {
			return cameraMain;
		}
		
		protected virtual void UpdateMenu() {
			environment.UpdateMenu();
		}
		
		protected virtual void UpdateGame() {
			environment.UpdateGame();
		}
		
		protected virtual void UpdateStates() {
			// Only MENU and GAME have per-frame work; every other state is idle between changes.
			switch (state) {
				case State.MENU: UpdateMenu(); break;
				case State.GAME: UpdateGame(); break;
			}
		}
		
		protected override void Update() {
			// While paused, no state receives per-frame updates.
			if (!pause) {
				UpdateStates();
			}
		}
		
		public virtual void ChangeGameType(BcData.GameType type) {
			environment.ChangeGameType(type);
		}
	}
}
