/*
 * Keeps the player's counters. Level, currency and best score are read from Storage at start and
 * written back by Save, under the same keys. The current run's score, time, revive offset and
 * flags live only in memory. The controller's state hooks drive it: OnGame starts or resumes a
 * run, UpdateGame raises the score from the ball's distance, OnWin marks a win, and OnFinish
 * settles best score and level before saving.
 */
namespace Velsavel.Application {
	public class BcData : Application.Entities.Entity {
		public enum GameType { NORMAL, ENDLESS }
		
		[System.Serializable]
		public class Score {
			public int current;
			public int best;
		}
		[System.Serializable]
		public class Values {
			public int level = 1;
			public int currency;
			public Score score = new Score();
			public int colorIndex;
			public int time;
			public double levelDistance;
			public double characterRevivePositionZ;
			public float newBallNotifyTime;
			public bool needShowIntAd = true;
		}
		
		[UnityEngine.Header("BcData settings")]
		public GameType gameType;
		public Values values = new Values();
		[UnityEngine.HideInInspector]
		public int revives;
		
		protected bool win;
		protected bool best;
		
		protected override void OnStart() {
			base.OnStart();
			values.level = Storage.GetInt("counter.level", 1);
			values.currency = Storage.GetInt("counter.currency", 0);
			values.score.best = Storage.GetInt("counter.best", 0);
		}
		
		public virtual void OnMenu() {
			UpdateLevelDistance();
			UpdateColorIndex();
		}
		
		public virtual void OnGame() {
			// Run values are reset only when the game is entered from MENU; entering from any
			// other state keeps the score, the revive offset and the revive count.
			switch (controller.previous) {
				case Controller.State.MENU: {
					values.score.current = 0;
					values.characterRevivePositionZ = 0.0;
					values.needShowIntAd = true;
					revives = 0;
					win = false;
					best = false;
					break;
				}
			}
			values.time = 0;
			UpdateLevelDistance();
			UpdateColorIndex();
			controller.screens.game.UpdateData();
		}
		
		public virtual void OnRevive() {
			revives++;
		}
		
		public virtual void OnLose() {
		}
		
		public virtual void OnWin() {
			win = true;
		}
		
		public virtual void OnFinish() {
			if (values.score.current > values.score.best) {
				values.score.best = values.score.current;
			}
			// The level rises only after OnWin, and the flag is cleared so that one win counts
			// once.
			if (win) {
				win = false;
				values.level++;
			}
			Save();
		}
		
		public virtual void OnCurrency(int value) {
			values.currency += value;
		}
		
		public virtual void AddCharacterReviveDistance(double distance) {
			values.characterRevivePositionZ += distance;
		}
		
		public virtual void Save() {
			Storage.SetInt("counter.level", values.level);
			Storage.SetInt("counter.currency", values.currency);
			Storage.SetInt("counter.best", values.score.best);
			Storage.Save();
		}
		
		protected virtual void UpdateLevelDistance() {
			switch (gameType) {
				// Level 1 gives 1000, and level 4 gives 1000 + 200 × 3 = 1600; ENDLESS has no end
				// distance.
				case GameType.NORMAL: values.levelDistance = 1000.0 + 200.0 * (values.level - 1); break;
				case GameType.ENDLESS: values.levelDistance = double.PositiveInfinity; break;
			}
		}
		
		protected virtual void UpdateColorIndex() {
			values.colorIndex = controller.environment.index.plate - 2002;
		}
		
		public virtual void UpdateGame() {
			// The score is the truncated distance plus the revive offset: Z 100.7 with offset 25
			// gives 125, and from a current score of 120 the gain of 5 goes to the missions.
			int score = (int)(controller.character.GetPositionZ() + values.characterRevivePositionZ);
			if (score > values.score.current) {
				int gain = score - values.score.current;
				values.score.current = score;
				controller.controllers.mission.OnScore(gain);
				// Once per run, and never while no best exists yet, passing the best triggers the
				// environment's reaction.
				if (!best && values.score.best > 0 && values.score.current > values.score.best) {
					best = true;
					controller.environment.OnBest();
				}
				controller.screens.game.UpdateData();
			}
		}
	}
}
