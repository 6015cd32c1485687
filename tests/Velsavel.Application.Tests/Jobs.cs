// One test per job of the design's list, from the start to what the player sees.
using System.Linq;
using Velsavel.Application.Entities;
using Velsavel.Application.Misc;
using Xunit;
using State = Velsavel.Application.Controller.State;

namespace Velsavel.Application.Tests {
	public class Jobs : Game {
		[Theory]
		[InlineData(false, State.MENU, "menu")]
		[InlineData(true, State.PROMOTION, "promotion")]
		public void Launch_GoesToTheMenuOrTheDueDailyReward(bool due, State state, string screen) {
			if (due) {
				// A last claim 25 hours back makes the daily reward due. With no such key written,
				// the app opens on the menu.
				Keep("promotion.time", Times.Now() - Times.Hours(25));
			}
			Start();
			Assert.Equal(state, c.state);
			Assert.True(Shown(screen));
		}

		[Fact]
		public void DailyReward_ClaimedOnceDoubledAndClosedToTheMenu() {
			Keep("promotion.time", Times.Now() - Times.Hours(25));
			Start();
			// Doubling day one's reward gives 20 coins, twice the 10 a plain day-one claim pays,
			// and opens the coin popup.
			Run("promotion OnDouble");
			Assert.Equal(20, values.currency);
			Assert.True(Shown("currency.promotion"));
			// A second claim of day one and a second double leave the count at 20, so the reward
			// is paid once.
			Run("day 1", "promotion OnDouble", "currency.promotion OnClose", "promotion OnClose", "wait 2");
			Assert.Equal(State.MENU, c.state);
			Assert.Equal(20, values.currency);
			// After a restart the claim is still recorded, so the app skips the reward and keeps
			// the coins.
			Start();
			Assert.Equal(State.MENU, c.state);
			Assert.Equal(20, values.currency);
		}

		[Fact]
		public void Menu_SwitchesBetweenNormalAndEndless() {
			Start();
			Run("menu OnEndless");
			Assert.Equal(BcData.GameType.ENDLESS, c.counter.gameType);
			// After each switch, only the chosen mode's line is created on the menu.
			Assert.True(c.screens.menu.endlessLine.states.create && !c.screens.menu.normalLine.states.create);
			Run("menu OnPlay");
			Assert.Equal(BcData.GameType.NORMAL, c.counter.gameType);
			Assert.True(c.screens.menu.normalLine.states.create && !c.screens.menu.endlessLine.states.create);
			Run("menu OnEndless", "menu OnStart", "wait 1");
			// An endless run hides the level text and has no distance to reach.
			Assert.False(c.screens.game.texts.lv.states.create);
			Assert.True(double.IsPositiveInfinity(values.levelDistance));
		}

		[Fact]
		public void Play_TrackAheadDroppedBehindBallSteersCollectsAndScores() {
			Start();
			Run("menu OnStart", "wait 20");
			double z = c.character.GetPositionZ();
			// Gathers the positions of every element held by the ten track pools, after twenty
			// seconds of play.
			var track = new[] { c.elements.plate, c.elements.tunnels, c.elements.thinSlope, c.elements.thinSlopeS, c.elements.begin,
				c.elements.diskCircle, c.elements.diskDiamond, c.elements.diskTriangle, c.elements.roller, c.elements.finishPlate }
				.SelectMany(pool => pool.GetElements()).Select(e => e.transform.position.z).ToList();
			Assert.True(track.Max() > z + 100);
			Assert.True(track.Min() > z - 160);
			// The score follows the distance run. After 20 seconds z is past 700, and the score is
			// at least z rounded down, less one.
			Assert.True(z > 700 && values.score.current >= (int)z - 1);
			Assert.Equal(values.score.current.ToString(), c.screens.game.texts.score.GetText());
			// The bar reads distance over 1000, within 5 either way. At z = 800 it must lie
			// between 0.795 and 0.805.
			Assert.InRange(c.screens.game.progressForeground.GetProgress(), (z - 5) / 1000, (z + 5) / 1000);
			Assert.True(values.currency > 0);
			float x = c.character.transform.position.x;
			// SteerOff's ratio is 400 pixels to 8 units, so 100 pixels move the ball about 2 to
			// the side, hence the 1 to 3 window.
			Run("down", "move 100", "up");
			Assert.InRange(c.character.transform.position.x - x, 1f, 3f);
		}

		[Fact]
		public void PauseAndResume_StopAndRestartTheRun() {
			Start();
			Run("menu OnStart", "wait 2", "game OnPause");
			Assert.True(c.IsPause() && Shown("pause"));
			double z = c.character.GetPositionZ();
			Run("wait 1");
			Assert.Equal(z, c.character.GetPositionZ());
			Run("pause OnResume", "wait 1");
			Assert.False(c.IsPause() || Shown("pause"));
			Assert.Equal(State.GAME, c.state);
			Assert.True(c.character.GetPositionZ() > z + 20);
		}

		[Fact]
		public void Lose_OffersReviveThenTheFinishScreen() {
			Start();
			LoseRun();
			Assert.True(Shown("revive"));
			Run("revive OnClose", "wait 1");
			Assert.Equal(State.FINISH, c.state);
			// The state is FINISH already, but the new-ball offer stands before the finish screen
			// and must be closed first.
			Assert.True(Shown("unlock.newBall") && !Shown("finish"));
			Run("unlock.newBall OnClose", "wait 1");
			Assert.True(Shown("finish"));
		}

		[Fact]
		public void Revive_GoesOnFromWhereTheBallFellWithTheScore() {
			Start();
			LoseRun();
			int score = values.score.current;
			Run("revive OnAction", "wait 0.5");
			Assert.Equal(State.GAME, c.state);
			Assert.True(Shown("game") && !Shown("revive"));
			// The revived ball starts again near the track's start, between 1 and 30, while the
			// score carries on from the fall.
			Assert.InRange(c.character.GetPositionZ(), 1, 30);
			Assert.DoesNotContain(State.LOSE, Play(5));
			Assert.True(values.score.current > score + 100);
			Assert.Equal(values.score.current.ToString(), c.screens.game.texts.score.GetText());
		}

		[Fact]
		public void Win_NextLevelUnlocksABallAndSelectsTheLevelsPlate() {
			Start();
			WinRun();
			Assert.True(Shown("unlock.index"));
			Run("unlock.index OnClose", "wait 1");
			Assert.Equal(State.FINISH, c.state);
			Assert.Equal(2, values.level);
			// Winning level 1 raises the level to 2 and selects ball 2002. The next win brings
			// level 3 with ball and plate 2003.
			Assert.Equal(Item.State.SELECTED, ItemAt(Item.Type.BALL, 2002).state);
			Run("finish OnClose", "wait 1");
			Start();
			WinRun();
			Run("unlock.index OnClose", "wait 1");
			Assert.Equal(3, values.level);
			Assert.Equal(Item.State.SELECTED, ItemAt(Item.Type.BALL, 2003).state);
			Assert.Equal(2003, c.controllers.store.GetCurrentIndex(Item.Type.PLATE));
			Start();
			Assert.Equal(3, values.level);
			Assert.Equal(2003, c.environment.index.plate);
			Assert.Equal(2003, c.environment.index.ball);
		}

		[Theory]
		[InlineData(250, "OnCoin", 50)]
		[InlineData(150, "OnVideo", 150)]
		public void UnlockNewBall_AfterAWinWithCoinsOrAVideo(int coins, string handler, int left) {
			Keep("counter.level", 3);
			Keep("counter.currency", coins);
			Start();
			WinRun();
			Assert.True(Shown("unlock.newBall"));
			var buttons = c.popups.unlock.newBall.buttons;
			// With 200 coins or more the offer shows the coin button; below that it shows only the
			// video button.
			Assert.Equal(coins >= 200, buttons.btnCoin.states.create);
			Assert.Equal(coins < 200, buttons.btnVideo.states.create);
			int gained = values.currency - coins;
			Run("unlock.newBall " + handler, "wait 1");
			Assert.True(Shown("unlock.index"));
			Run("unlock.index OnClose", "wait 1");
			Assert.True(Shown("finish"));
			// With 250 coins the coin button costs 200 and leaves 50. With 150 the video costs
			// nothing and all 150 stay. The coins gained in the won run come on top of either.
			Assert.Equal(left + gained, values.currency);
			Assert.Equal(Item.State.SELECTED, ItemAt(Item.Type.BALL, 2004).state);
			Start();
			Assert.Equal(2004, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
			Assert.Equal(left + gained, values.currency);
		}

		[Fact]
		public void FinishScreen_ShowsTheRunsResultsAndGoesBackToTheMenu() {
			Start();
			LoseRun();
			ToFinish();
			var texts = c.screens.finish.texts;
			int score = values.score.current;
			Assert.True(score > 0);
			// Score and best match since this is the first run. The level text reads 1 and the
			// coin text 0.
			Assert.Equal(new[] { score, score, 1, 0 }.Select(v => v.ToString()), new[] { texts.score, texts.best, texts.level, texts.currency }.Select(t => t.GetText()));
			Run("finish OnClose", "wait 1");
			Assert.Equal(State.MENU, c.state);
			Assert.True(Shown("menu") && !Shown("finish"));
			// A second run on the elements the pools hand out again, left to itself: not lost before the level's distance.
			Run("menu OnStart");
			// The exact list means the second run went only from the menu into play and on to the
			// win, with no other state between.
			Assert.Equal(new[] { State.MENU, State.GAME, State.GAMEWIN }, Play(40));
			Start();
			Assert.Equal(score, values.score.best);
		}

		[Fact]
		public void Store_VideoGivesFiftyCoinsAnItemIsSelectedAndItCloses() {
			Start();
			Run("menu OnStore", "wait 1");
			Assert.Equal(State.STORE, c.state);
			// 25 balls fill six rows and one more: the next category's separator stands below that row.
			double lowest = c.screens.store.elements.GetElements().Cast<DisplayStoreElement>().Where(e => e.GetItem().type == Item.Type.BALL).Min(e => e.GetPositionY());
			Assert.True(c.screens.store.separators.GetElements().Max(s => s.GetPositionY()) < lowest);
			Run("store OnVideo");
			Assert.Equal(50, values.currency);
			Assert.True(Shown("currency.promotion"));
			Run("currency.promotion OnClose", "item ball 2025", "store OnClose", "wait 1");
			Assert.Equal(State.MENU, c.state);
			Assert.False(Shown("store"));
			Start();
			Assert.Equal(50, values.currency);
			Assert.Equal(2025, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
		}

		[Fact]
		public void Settings_SwitchesKeptAcrossStartsLinksAndClose() {
			Start();
			Run("menu OnMore", "wait 1", "more OnSound", "more OnMusic", "more OnVibration");
			// Ads captures what the ads service prints during the command, so the link is checked
			// by its printed line.
			Assert.Contains("facebook page opened", Ads("more OnFacebook"));
			Run("more OnClose", "wait 1");
			Assert.Equal(State.MENU, c.state);
			Start();
			// The three switches, each toggled once, come back disabled after the restart.
			Assert.Equal(Velsavel.Audio.Sound.State.DISABLE, Velsavel.Audio.Sound.state);
			Assert.Equal(Velsavel.Audio.Music.State.DISABLE, Velsavel.Audio.Music.state);
			Assert.Equal(Velsavel.Audio.Vibration.State.DISABLE, Velsavel.Audio.Vibration.state);
			Run("menu OnMore", "wait 1");
			var buttons = c.screens.more.buttons;
			Assert.All(new[] { buttons.sound, buttons.music, buttons.vibration }, b => Assert.Equal(0.5, b.GetFade(), 3));
			Run("more OnSound");
			Assert.Equal(Velsavel.Audio.Sound.State.ENABLE, Velsavel.Audio.Sound.state);
		}

		[Fact]
		public void Missions_ProgressNoticeRewardAndNextMissionKept() {
			Start(Seed.Coins);
			Run("menu OnEndless", "menu OnStart");
			// Time runs frame by frame until the first mission, ten coins, is complete, for at
			// most 60 seconds.
			Assert.True(Until(() => c.controllers.mission.GetCurrentMission().state == Mission.State.COMPLETE, 60));
			Assert.EndsWith("10/10", c.controllers.mission.GetCurrentMissionDescription());
			Assert.True(Shown("notification.mission"));
			int coins = values.currency;
			SteerOff();
			// Once the mission is complete, falling off brings no revive offer within eight
			// seconds; the mission reward popup comes instead.
			Assert.DoesNotContain(State.REVIVE, Play(8));
			Assert.True(Shown("currency.mission"));
			Run("currency.mission OnClose", "wait 1");
			// Closing the popup pays the 100-coin reward and lands on the finish state, with the
			// second mission current.
			Assert.Equal(coins + 100, values.currency);
			Assert.Equal(State.FINISH, c.state);
			Assert.Equal(2, c.controllers.mission.GetCurrentMissionIndex());
			Start();
			Assert.Equal(2, c.controllers.mission.GetCurrentMissionIndex());
			Assert.StartsWith("Score 500", c.controllers.mission.GetCurrentMissionDescription());
			Assert.Equal(coins + 100, values.currency);
		}

		[Fact]
		public void Notifications_BestScorePassed() {
			Start();
			LoseRun();
			ToFinish();
			Run("finish OnClose", "wait 1");
			Start();
			Run("menu OnStart");
			int best = values.score.best;
			Assert.True(best > 0);
			// Within ten seconds the new run passes the stored best, and the notice shows.
			Assert.True(Until(() => Shown("notification.score"), 10));
			Assert.True(values.score.current > best);
		}

		[Fact]
		public void Wheel_OpensFromTheMenuAndCloses() {
			Start();
			Run("menu OnWheel", "wait 1");
			Assert.Equal(State.WHEEL, c.state);
			Assert.True(Shown("wheel"));
			Run("wheel OnClose", "wait 1");
			Assert.Equal(State.MENU, c.state);
			Assert.False(Shown("wheel"));
		}

		[Fact]
		public void CrossPromotion_ShowsAListedApplicationAndATapOpensIt() {
			Start();
			LoseRun();
			ToFinish();
			// Lists the three names a finish screen may offer, each with the line the ads service
			// prints when it is tapped.
			var listed = new System.Collections.Generic.Dictionary<string, string> {
				["Ball Run"] = "1000000001 com.velsavel.ballrun",
				["Color Road"] = "1000000002 com.velsavel.colorroad",
				["Stack Jump"] = "1000000003 com.velsavel.stackjump",
			};
			string name = c.screens.finish.application.text.GetText();
			Assert.Contains(name, listed.Keys);
			// Tapping the shown application prints its listed identifiers after "application
			// opened".
			Assert.Contains("application opened " + listed[name], Ads("application"));
		}

		[Theory]
		[InlineData("OnRate", "rate page opened")]
		[InlineData("OnRank", "leaderboard shown")]
		[InlineData("OnFacebook", "facebook page opened")]
		[InlineData("OnTwitter", "facebook page opened")]
		[InlineData("OnInstagram", "facebook page opened")]
		public void MenuLinks_OpenTheirPage(string handler, string line) {
			Start();
			Assert.Contains("[ads] " + line, Ads("menu " + handler));
		}

		[Fact]
		public void Background_DuringPlayPausesTheGame() {
			Start();
			Run("background");
			Assert.False(c.IsPause());
			Run("menu OnStart", "wait 2", "background");
			// At the menu, going to the background pauses nothing. During a run it pauses and
			// shows the pause screen, and the ball then stands still for a second.
			Assert.True(c.IsPause() && Shown("pause"));
			double z = c.character.GetPositionZ();
			Run("wait 1");
			Assert.Equal(z, c.character.GetPositionZ());
		}

		[Fact]
		public void Colours_NewSchemeAndSelectedPlateEachReset() {
			Keep("counter.currency", 500);
			Start();
			int before = c.environment.colorIndex;
			Run("menu OnStore", "wait 1", "store OnSection2", "item plate 2003", "store OnClose", "wait 1", "menu OnStart", "wait 1");
			// Starting a run steps the scheme index by one, wrapping at 7, so 6 becomes 0.
			Assert.Equal((before + 1) % 7, c.environment.colorIndex);
			UnityEngine.Color scheme = c.environment.GetColor(), control = Node_Color.GetColor(c.control);
			// The control's colour matches the scheme in red, green and blue; alpha is not
			// compared here.
			Assert.Equal((scheme.r, scheme.g, scheme.b), (control.r, control.g, control.b));
			Assert.Equal(1, values.colorIndex);
			Plate plate = (Plate)c.elements.plate.GetElements().First();
			Assert.Equal("2003", plate.GetTexture().name);
			// The plate bought and selected in the store is the one laid, and its colour equals
			// the control's in full.
			Assert.Equal(control, plate.GetColor());
		}
	}
}
