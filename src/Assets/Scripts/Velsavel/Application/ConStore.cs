/*
 * Holds the store catalogue loaded from JSON, nested as types, then categories, then items, and
 * answers queries over it. Every lookup walks the same nesting: balls first, in the order social,
 * currency, flag, video, mission, then plates. The first match in that order wins. The unlock
 * flows open a popup, and when it closes they either finish the run or show the mission reward
 * popup, depending on the current mission's state.
 */
namespace Velsavel.Application {
	public class ConStore : Application.Entities.Entity {
		[System.Serializable]
		public class Structure {
			[System.Serializable]
			public class Balls {
				public Misc.Item[] social;
				public Misc.Item[] currency;
				public Misc.Item[] flag;
				public Misc.Item[] video;
				public Misc.Item[] mission;
				
				public virtual Misc.Item[][] GetCategories() {
					return new Misc.Item[][] { social, currency, flag, video, mission };
				}
			}
			[System.Serializable]
			public class Plates {
				public Misc.Item[] currency;
				
				public virtual Misc.Item[][] GetCategories() {
					return new Misc.Item[][] { currency };
				}
			}
			public Balls balls;
			public Plates plates;
			
			public virtual Misc.Item[][][] GetTypes() {
				return new Misc.Item[][][] { balls.GetCategories(), plates.GetCategories() };
			}
		}		
		
		protected Structure structure;
		
		protected override void OnStart() {
			base.OnStart();
			this.structure = Json.Get<Structure>("structure.store");
			// Each item is reset right after loading, before the store screen builds its content
			// from the items.
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) {
					foreach (Misc.Item item in categories) {
						item.Reset();
					}
				}
			}
			controller.screens.store.OnContent();
		}
		
		public virtual Misc.Item[][][] GetTypes() {
			return this.structure.GetTypes();
		}
		
		public virtual bool ShowNewBallUnlock(int i) {
			Misc.Item item = GetItemByIndex(Misc.Item.Type.BALL, i);
			if (item != null && item.state == Misc.Item.State.LOCKED) {
				controller.popups.unlock.newBall.Show(Misc.Item.Type.BALL, item.index, delegate() {
					// This callback only routes on mission state; unlike Unlock, it does not
					// change the item's state itself.
					switch (controller.controllers.mission.GetCurrentMission().state) {
						case Misc.Mission.State.NORMAL: controller.ChangeState(Controller.State.FINISH); break;
						case Misc.Mission.State.COMPLETE: controller.popups.currency.mission.Show(); break;
					}
				});
				return true;
			}
			return false;
		}
		
		public virtual bool Unlock(Misc.Item.Type t, int i) {
			Misc.Item item = GetItemByIndex(t, i);
			if (item != null && item.state == Misc.Item.State.LOCKED) {
				controller.popups.unlock.index.Show(item.index, item.type, delegate() {
					// Selects the unlocked item before routing on mission state: NORMAL ends the
					// run via FINISH, and COMPLETE shows the mission currency popup.
					item.ChangeState(controller, Misc.Item.State.SELECTED, false);
					switch (controller.controllers.mission.GetCurrentMission().state) {
						case Misc.Mission.State.NORMAL: controller.ChangeState(Controller.State.FINISH); break;
						case Misc.Mission.State.COMPLETE: controller.popups.currency.mission.Show(); break;
					}
				});
				return true;
			}
			return false;
		}
		
		public virtual void UsePlateByLevel(int lv) {
			// Levels below 1 are treated as level 1.
			if (lv <= 0) {
				lv = 1;
			}
			// Cycles through five consecutive plate indexes starting at 2002: level 1 gives 2002,
			// level 5 gives 2006, and level 7 gives 2003.
			int i = 2002 + ((lv - 1) % 5);
			Misc.Item item = GetItemByIndex(Misc.Item.Type.PLATE, i);
			item.ChangeState(controller, Misc.Item.State.SELECTED, false);
		}
		
		/// <summary>
		/// Returns the first item matching both type and index in the scan order, or null when none
		/// matches.
		/// </summary>
		public virtual Misc.Item GetItemByIndex(Misc.Item.Type t, int i) {
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) {
					foreach (Misc.Item item in categories) {
						if (item.type == t && item.index == i) {
							return item;
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Counts locked items that have no action, of the given type or of any type when t is
		/// NONE. Items that are not locked are skipped.
		/// </summary>
		public virtual int GetCurrencyItemsCount(Misc.Item.Type t, bool currency = false) {
			int r = 0;
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) { 
					foreach (Misc.Item item in categories) {
						if (Misc.Item.Type.NONE == t || item.type == t) {
							if (item.action != Misc.Item.Action.NONE) continue;
							switch (item.state) { case Misc.Item.State.LOCKED: break; default: continue; }
							// Only CURRENCY and MISSION items are counted. With currency set, an
							// item also needs a price that the player's currency can cover.
							switch (item.category) {
								case Misc.Item.Category.CURRENCY: {
									if (currency) { if (controller.counter.values.currency >= item.price) { r++; } } else { r++; }
									break;
								}
								case Misc.Item.Category.MISSION: {
									// A mission item counts once its required count is at most the
									// current index minus one; for example, at mission index 4 an
									// item requiring 3 counts.
									if (item.missions <= (controller.controllers.mission.GetCurrentMissionIndex() - 1)) {
										if (currency) { if (controller.counter.values.currency >= item.price) { r++; } } else { r++; }
									}
									break;
								}
							}
						}
					}
				}
			}
			return r;
		}
		
		public virtual int GetItemsCount() {
			int r = 0;
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) { 
					foreach (Misc.Item item in categories) {
						r++;
					}
				}
			}
			return r;
		}
		
		public virtual int GetItemsCount(Misc.Item.Type t, Misc.Item.Category c) {
			int r = 0;
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) { 
					foreach (Misc.Item item in categories) {
						if (item.type == t && item.category == c) {
							r++;
						}
					}
				}
			}
			return r;
		}
		
		/// <summary>
		/// With state true this counts NORMAL and SELECTED items of the type and category; with
		/// state false it counts only LOCKED ones.
		/// </summary>
		public virtual int GetItemsCount(Misc.Item.Type t, Misc.Item.Category c, bool state) {
			int r = 0;
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) { 
					foreach (Misc.Item item in categories) {
						if (item.type == t) {
							if (state) {
								if (item.category == c) {
									switch (item.state) {
										case Misc.Item.State.NORMAL: case Misc.Item.State.SELECTED: { r++; break; }
									}
								}
							}
							else {
								if (item.category == c) {
									switch (item.state) { case Misc.Item.State.LOCKED: break; default: continue; }
									r++;
								}
							}
						}
					}
				}				
			}
			return r;
		}
		
		/// <summary>
		/// Returns the index of the first SELECTED item of the type, or 0 when none is selected.
		/// </summary>
		public virtual int GetCurrentIndex(Misc.Item.Type t) {
			foreach (Misc.Item[][] types in GetTypes()) {
				foreach (Misc.Item[] categories in types) {
					foreach (Misc.Item item in categories) {
						if (item.type == t) {
							switch (item.state) { case Misc.Item.State.SELECTED: break; default: continue; }
							return item.index;
						}
					}
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Picks a random index among items of the type, ignoring any item whose action is RANDOM.
		/// </summary>
		public virtual int GetRandomIndex(Misc.Item.Type type, bool state = false) {
			System.Collections.Generic.List<int> normals = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> lockeds = new System.Collections.Generic.List<int>();
			foreach (Misc.Item[][] itypes in GetTypes()) {
				foreach (Misc.Item[] icategories in itypes) {
					foreach (Misc.Item item in icategories) {
						if (item.type == type) {
							if (item.action == Misc.Item.Action.RANDOM) continue;
							switch (item.state) {
								case Misc.Item.State.NORMAL: case Misc.Item.State.SELECTED: {
									normals.Add(item.index); break;
								}
								case Misc.Item.State.LOCKED: {
									// A locked item joins the locked pool only when it has no
									// action and is in the CURRENCY or FLAG category.
									if (item.action != Misc.Item.Action.NONE) continue;
									switch (item.category) {
										case Misc.Item.Category.CURRENCY: case Misc.Item.Category.FLAG: {
											lockeds.Add(item.index); break;
										}
									}
									break;
								}
							}
						}
					}
				}
			}
			
			// With state true the pick comes only from NORMAL or SELECTED items; otherwise a
			// locked item is preferred, falling back to the normal pool when none is locked.
			if (state) {
				return normals[Math.Random(0, normals.Count - 1)];
			}
			else {
				if (lockeds.Count > 0) {
					return lockeds[Math.Random(0, lockeds.Count - 1)];
				}
				else {
					return normals[Math.Random(0, normals.Count - 1)];
				}
			}
		}
		
		/// <summary>
		/// Picks by category across all types; unlike the type overload, SELECTED items are left
		/// out of the normal pool.
		/// </summary>
		public virtual int GetRandomIndex(Misc.Item.Category category, bool state) {
			System.Collections.Generic.List<int> normals = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> lockeds = new System.Collections.Generic.List<int>();
			// Seeding 0 keeps the normal pool from being empty, so this branch can return 0 when
			// no item is NORMAL.
			normals.Add(0);
			foreach (Misc.Item[][] itypes in GetTypes()) {
				foreach (Misc.Item[] icategories in itypes) {
					foreach (Misc.Item item in icategories) {
						if (item.category == category) {
							switch (item.state) {
								case Misc.Item.State.NORMAL: normals.Add(item.index); break;
								case Misc.Item.State.LOCKED: lockeds.Add(item.index); break;
							}
						}
					}
				}
			}
			
			// Uses the normal pool when state is true or when nothing in the category is locked.
			if (state || lockeds.Count == 0) {
				return normals[Math.Random(0, normals.Count - 1)];
			}
			else {
				return lockeds[Math.Random(0, lockeds.Count - 1)];
			}
		}
	}
}
