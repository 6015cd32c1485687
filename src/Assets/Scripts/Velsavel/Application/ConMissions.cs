/*
 * Tracks the current mission and the skip count across sessions through Storage. OnStart rebuilds
 * the mission from the saved index. Gameplay events reach the mission only while the controller is
 * in GAME. At finish, a completed mission is replaced by the next one and the progress is saved.
 */
namespace Velsavel.Application {
	public class ConMissions : Application.Entities.Entity {
		protected Application.Misc.Mission mission;

		protected int skipped;
		
		protected override void OnStart() {
			base.OnStart();
			this.skipped = Storage.GetInt("missions.skipped", 0);
			// The stored value is one below the mission index, so when nothing has been stored yet
			// play starts at mission 1.
			this.mission = new Application.Misc.Mission(controller, Storage.GetInt("missions.index", 0) + 1);
		}
		
		public virtual void OnMenu() {
			this.mission.OnMenu();
		}
		
		public virtual void OnGame() {
			this.mission.OnGame();
		}
		
		public virtual void OnFinish() {
			this.mission.OnFinish();
			// Only a completed mission advances; otherwise the same mission carries into the next
			// run.
			if (this.mission.state == Application.Misc.Mission.State.COMPLETE) {
				NextMission();
			}
		}
		
		public virtual void OnCurrency(int value = 1) {
			if (this.controller.state == Controller.State.GAME) {
				this.mission.OnCurrency(value);
			}
		}
		
		public virtual void OnScore(int value = 1) {
			if (this.controller.state == Controller.State.GAME) {
				this.mission.OnScore(value);
			}
		}
		
		public virtual void OnJump(int value = 1) {
			if (this.controller.state == Controller.State.GAME) {
				this.mission.OnJump(value);
			}
		}
		
		public virtual void OnBoost(int value = 1) {
			if (this.controller.state == Controller.State.GAME) {
				this.mission.OnBoost(value);
			}
		}
		
		public virtual void NextMission() {
			this.mission = new Application.Misc.Mission(controller, this.mission.index + 1);
			Save();
		}
		
		public virtual void SkipMission() {
			skipped++;
			NextMission();
		}
		
		protected virtual void Save() {
			// Subtracts 1 to undo the +1 added when loading in OnStart, so the index round-trips
			// through Storage.
			Storage.SetInt("missions.index", GetCurrentMissionIndex() - 1);
			Storage.SetInt("missions.skipped", skipped);
			Storage.Save();
		}
		
		public virtual Application.Misc.Mission GetCurrentMission() {
			return this.mission;
		}
		
		public virtual int GetCurrentMissionIndex() {
			return this.mission.GetIndex();
		}
		
		public virtual string GetCurrentMissionDescription() {
			return this.mission.GetDescription();
		}
		
		public virtual int GetCompleteMissions() {
			// Skipped missions and the current unfinished one are excluded: at index 5 with 1 skip
			// this returns 3.
			return this.mission.GetIndex() - this.skipped - 1;
		}
	}
}
