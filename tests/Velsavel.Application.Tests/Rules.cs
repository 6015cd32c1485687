// The rules the jobs rest on, each driven from the start as a player would.
using System.Collections.Generic;
using System.Linq;
using Velsavel.Application.Misc;
using Xunit;
using State = Velsavel.Application.Controller.State;

namespace Velsavel.Application.Tests {
	public class Rules : Game {
		[Fact]
		public void Store_CountsUnlocksAndRandomPicksAmongUnlocked() {
			Keep("counter.currency", 500);
			Start();
			ConStore store = c.controllers.store;
			// Gives the counts the store reports at the start with 500 coins: two of the 25 coin
			// balls unlocked, and two of the six coin plates.
			Assert.Equal((2, 25, 23), (store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, true), store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY), store.GetCurrencyItemsCount(Item.Type.BALL, true)));
			Assert.Equal((2, 6, 4), (store.GetItemsCount(Item.Type.PLATE, Item.Category.CURRENCY, true), store.GetItemsCount(Item.Type.PLATE, Item.Category.CURRENCY), store.GetCurrencyItemsCount(Item.Type.PLATE, true)));
			// Buying plate 2003 and then selecting 2001 raises the unlocked plate count from 2 to
			// 3.
			Run("menu OnStore", "wait 1", "store OnSection2", "item plate 2003", "item plate 2001", "store OnClose", "wait 1");
			Assert.Equal((3, 0, 3), (store.GetItemsCount(Item.Type.PLATE, Item.Category.CURRENCY, true), store.GetCurrencyItemsCount(Item.Type.PLATE, true), store.GetCurrencyItemsCount(Item.Type.PLATE)));
			var plates = new HashSet<int>();
			var balls = new HashSet<int>();
			// Thirty wheel round trips each leave the scene with a plate and a ball. Across them
			// the plates must be exactly 2002 and 2003, and the ball always 2025.
			for (int i = 0; i < 30; i++) {
				Run("menu OnWheel", "wheel OnClose");
				plates.Add(c.environment.index.plate);
				balls.Add(c.environment.index.ball);
			}
			Assert.Equal(new[] { 2002, 2003 }, plates.OrderBy(p => p));
			Assert.Equal(new[] { 2025 }, balls);
		}

		[Fact]
		public void Selection_TurnsTheLastSelectedToNormalAndPaysOnlyWhenBuying() {
			Keep("counter.currency", 250);
			Start();
			Run("menu OnStore", "wait 1", "item ball 2002");
			// Buying ball 2002 costs 200 of the 250 coins, leaving 50, and turns the old selection
			// 2001 back to normal. Reselecting an owned ball pays nothing.
			Assert.Equal((Item.State.SELECTED, Item.State.NORMAL, 50), (ItemAt(Item.Type.BALL, 2002).state, ItemAt(Item.Type.BALL, 2001).state, values.currency));
			Run("item ball 2001");
			Assert.Equal((Item.State.NORMAL, Item.State.SELECTED, 50), (ItemAt(Item.Type.BALL, 2002).state, ItemAt(Item.Type.BALL, 2001).state, values.currency));
			Run("item ball 2002", "store OnClose", "wait 1");
			Assert.Equal(50, values.currency);
			Start();
			Assert.Equal((Item.State.SELECTED, Item.State.NORMAL, 50), (ItemAt(Item.Type.BALL, 2002).state, ItemAt(Item.Type.BALL, 2001).state, values.currency));
			Assert.Equal(2002, c.environment.index.ball);
		}

		[Fact]
		public void Buying_WithTooFewCoinsDoesNothing() {
			// One coin short of the 200 a ball costs: the ball stays locked, no coin goes, and
			// 2001 stays current.
			Keep("counter.currency", 199);
			Start();
			Run("menu OnStore", "wait 1", "item ball 2002");
			Assert.Equal(Item.State.LOCKED, ItemAt(Item.Type.BALL, 2002).state);
			Assert.Equal(199, values.currency);
			Assert.Equal(2001, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
		}

		[Fact]
		public void Mission_ProgressCountsWithinARunAndCompletesOnce() {
			Start(Seed.Coins);
			Run("menu OnEndless", "menu OnStart");
			Assert.True(Until(() => values.currency > 0, 30));
			Assert.EndsWith(values.currency + "/10", c.controllers.mission.GetCurrentMissionDescription());
			SteerOff();
			Assert.True(Until(() => Shown("revive"), 15));
			ToFinish();
			Run("finish OnClose", "wait 1");
			// After the run ends the count is back at 0, so progress does not carry from one run
			// to the next.
			Assert.EndsWith(" 0/10", c.controllers.mission.GetCurrentMissionDescription());
			Start(Seed.Coins);
			Run("menu OnEndless", "menu OnStart");
			int coins = values.currency, notices = 0;
			bool shown = false;
			// Runs 3600 frames of an endless run. A notice is counted only when it appears after a
			// frame without it.
			for (int i = 0; i < 60 * 60; i++) {
				Wait(Example.Session.Frame);
				notices += !shown && Shown("notification.mission") ? 1 : 0;
				shown = Shown("notification.mission");
			}
			// More than twelve coins pass the goal of ten, yet the notice comes once and the count
			// stops at 10/10.
			Assert.True(values.currency - coins > 12);
			Assert.Equal(1, notices);
			Assert.EndsWith(" 10/10", c.controllers.mission.GetCurrentMissionDescription());
		}

		[Theory]
		[InlineData(3, 25, 4)]
		[InlineData(3, 49, 1)]
		[InlineData(7, 25, 1)]
		public void DailyReward_DayAfterOneDayTwoDaysAndTheSeventh(int taken, int hours, int day) {
			// Three days taken and a claim 25 hours ago make day 4 due. A claim 49 hours back
			// starts again at day 1, and so does the day after the seventh.
			Keep("promotion.index", taken);
			Keep("promotion.time", Times.Now() - Times.Hours(hours));
			Start();
			Assert.Equal(State.PROMOTION, c.state);
			Assert.Equal(day, c.screens.promotion.GetIndex());
			var states = c.screens.promotion.elements.Select(e => e.GetState()).ToList();
			Assert.Equal(DisplayPromotionElement.State.CURRENT, states[day - 1]);
			// Days before the current one show as taken. Claiming day n pays 10 times n coins and
			// stores n as the taken index.
			Assert.Equal(day - 1, states.Count(s => s == DisplayPromotionElement.State.TAKEN));
			Run("day " + day);
			Assert.Equal(10 * day, values.currency);
			Assert.Equal(day, Storage.GetInt("promotion.index"));
		}

		[Fact]
		public void ChangeStateNone_ReturnsToTheStateBefore() {
			Start();
			foreach (var (open, state) in new[] { ("more", State.MORE), ("store", State.STORE), ("wheel", State.WHEEL) }) {
				// The handler name is the screen name with its first letter raised, so "more"
				// opens with "menu OnMore".
				Run("menu On" + char.ToUpper(open[0]) + open.Substring(1), "wait 1");
				Assert.Equal(state, c.state);
				Run(open + " OnClose", "wait 1");
				Assert.Equal((State.MENU, state), (c.state, c.previous));
				Assert.True(Shown("menu") && !Shown(open));
			}
		}

		[Theory]
		[InlineData(false, 20)]
		[InlineData(true, 35)]
		public void Track_EndsInFinishPlatesAtTheLevelsDistanceOnlyInNormal(bool endless, int seconds) {
			Start();
			if (endless) {
				Run("menu OnEndless");
			}
			Run("menu OnStart");
			var finishes = new List<float>();
			for (int i = 0; i < seconds; i++) {
				Wait(1);
				finishes.AddRange(c.elements.finishPlate.GetElements().Select(e => e.transform.position.z));
			}
			Assert.Equal(State.GAME, c.state);
			if (endless) {
				Assert.True(c.character.GetPositionZ() > 1300);
				Assert.Empty(finishes);
			}
			else {
				Assert.InRange(finishes.Min(), 950f, 1000f);
			}
		}

		[Theory]
		[InlineData(3, State.LOSE, State.GAMEWIN)]
		[InlineData(22, State.GAMEWIN, State.LOSE)]
		public void Falling_BelowTheTrackLosesAndPastTheLevelsDistanceWins(double steerAt, State ends, State never) {
			Start();
			Run("menu OnStart");
			// Steering off at 3 seconds is a loss. At 22 seconds the ball is past the level's
			// distance, so the fall wins.
			Wait(steerAt);
			SteerOff(2000);
			var states = Play(12);
			Assert.Contains(ends, states);
			Assert.DoesNotContain(never, states);
		}

		[Fact]
		public void Revive_KeepsTheDistanceRun() {
			Start();
			LoseRun();
			double fell = c.character.GetPositionZ();
			Run("revive OnAction", "wait 0.5");
			Assert.Equal(fell, values.characterRevivePositionZ);
			// The distance run is the revived position plus the fall point. With a fall at 150 and
			// a position of 10, the score must be 159 or 160, and the bar reads 160 over the
			// level's distance.
			double distance = c.character.GetPositionZ() + fell;
			Assert.InRange(values.score.current, (int)distance - 1, (int)distance);
			Assert.Equal(distance / values.levelDistance, c.screens.game.progressForeground.GetProgress(), 2);
		}
	}
}
