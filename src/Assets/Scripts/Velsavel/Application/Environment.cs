/*
 * Handles the game's state transitions. OnMenu, OnGame, OnFinish, OnLose, OnWin and the other
 * handlers each reset or reposition the scene, show the matching screen or popup, show or hide the
 * ad banner, and forward the event to character, mission, generator, control and counter.
 * UpdateMenu and UpdateGame drive character and generator; the game variant also drives control,
 * counter and the speed streaks. colorIndex selects an entry in six parallel HSV tables, advances
 * on each Reset, and is read by the color getters. Index keeps the store's ball and plate
 * selection, refreshed by UpdateIndexes.
 */
using Velsavel.Application.Entities;
using Velsavel.Application.Generators;
using Velsavel.Application.Misc;
using Velsavel.Application.Popups;
using System;
using UnityEngine;

namespace Velsavel.Application
{
    public class Environment : Entity
    {
        [Serializable]
        public struct Audio
        {
            /// <summary>
            /// The clip of this source is replaced by ChangeBgm.
            /// </summary>
            public AudioSource menu;
        }

        [Serializable]
        public struct Scheme
        {
            public float hue;
            public float saturation;
            public float value;
        }

        /// <summary>
        /// selectBall and selectPlate hold the store's current selection. ball and plate hold the
        /// index actually used, which is a random store pick whenever the selection equals 2001.
        /// </summary>
        public struct Index
        {
            public int selectBall;
            public int selectPlate;
            public int ball;
            public int plate;
        }

        [Header("Environment references")]
        public Node background;
        public Node foreground;
        public Node control;
        public Node parent;

        [Header("Environment audio references")]
        public Audio audio;

        [Header("Environment settings")]
        public Scheme schemeBackground;
        public Scheme schemeElements;

        public Index index;

        /// <summary>
        /// Indexes the color tables below. Reset advances it modulo colorBHs.Length, so it stays
        /// between 0 and 6.
        /// </summary>
        public int colorIndex;
        public UICorlorController uiColorController;

        public int musicIndex;

		/// <summary>
		/// Background hue, saturation and value are read together by GetBackgroundColor for one
		/// colorIndex. The three background arrays and the three foreground arrays must all keep
		/// the same length, because Reset wraps by colorBHs.Length alone.
		/// </summary>
		private float[] colorBHs = new float[]{0f, 0.06666667f, 0.31666666f, 0.12777779f, 0.71944445f, 0f, 0.51944447f};
        private float[] colorBSs = new float[]{0f, 0.02f, 0.3f, 0.46f, 0.3f, 0.3f, 0.3f};
		private float[] colorBVs = new float[]{0.49f, 0.85f, 0.69f, 0.58f, 0.69f, 0.69f, 0.69f};

		/// <summary>
		/// Foreground HSV per colorIndex, read by both GetColor overloads; the overload that takes
		/// a hue skips colorFHs.
		/// </summary>
		private float[] colorFHs = new float[]{0.625f, 0.29166666f, 0.31944445f, 0.06666667f, 0.675f, 0.9611111f, 0.5638889f};
        private float[] colorFSs = new float[]{0.14f, 0.41f, 0.21f, 0.57f, 0.28f, 0.46f, 0.28f};
		private float[] colorFVs = new float[]{0.37f, 0.75f, 0.35f, 0.55f, 0.51f, 0.47f, 0.51f};

        /// <summary>
        /// First restarts the menu music and refreshes indexes. It then puts parent and camera rig
        /// at the origin and the main camera at (0, 9, −2) with its tweens stopped. Only after that
        /// does it reset, show the menu, hide the banner and notify the subsystems, finishing with
        /// OnReady.
        /// </summary>
        public virtual void OnMenu()
        {
            ChangeBgm();

            UpdateIndexes();

            Node_Position.SetPosition(parent, 0d, 0d, 0d);
            Node_Position.SetPosition(controller.cameras.parent, 0d, 0d, 0d);
            controller.cameras.main.StopTweens(false);
            Node_Position.SetPosition(controller.cameras.main, 0d, 9d, -2d);

            // Coming from a run, a finish, first launch or the promotion screen starts a new color
            // and resets the controller. Other previous states keep the current color.
            switch (controller.previous)
            {
                case Controller.State.GAME:
                case Controller.State.FINISH:
                case Controller.State.NONE:
                case Controller.State.PROMOTION:
                    Reset();
                    break;
            }

            controller.screens.menu.Show();

            AdsManager.Instance.HideBanner();

            controller.character.OnMenu();
            controller.controllers.mission.OnMenu();
            controller.generator.OnMenu();

            controller.control.OnMenu();
            controller.counter.OnMenu();

            controller.cameraMain.fieldOfView = 70f;
            OnReady();
        }

        /// <summary>
        /// Re-applies the field of view, indexes and origin positions without touching colors.
        /// Since OnMenu also calls UpdateIndexes, a random ball or plate pick is drawn twice on
        /// entering the menu and the second one is kept.
        /// </summary>
        public virtual void OnReady()
        {
            UpdateIndexes();

            controller.cameraMain.fieldOfView = 70f;

            Node_Position.SetPosition(parent, 0d, 0d, 0d);
            Node_Position.SetPosition(controller.cameras.main, 0d, 9d, -2d);
        }

        public virtual void OnGame()
        {
            // While paused it returns before any analytics event, screen or subsystem call.
            if (controller.IsPause())
            {
                return;
            }

            // The level is sent as a decimal string, for example level 7 as "7".
            AdsManager.Instance.UmEvent(AdsManager.START_GAME, String.Empty + controller.counter.values.level);

            // Only a start from the menu resets colors and positions here. Starts after FINISH or
            // REVIVE leave the environment as it is, although Generator.OnGame still resets its
            // components for them.
            switch (controller.previous)
            {
                case Controller.State.MENU:
                    Reset();
                    UpdateIndexes();

                    controller.cameraMain.fieldOfView = 70f;

                    Node_Position.SetPosition(parent, 0d, 0d, 0d);
                    Node_Position.SetPosition(controller.cameras.main, 0d, 9d, -2d);
                    break;
            }

            // The banner is requested from the game screen's Show callback rather than right away.
            controller.screens.game.Show(
                () => AdsManager.Instance.ShowBanner());
            controller.controllers.mission.OnGame();
            controller.character.OnGame();
            controller.generator.OnGame();
            controller.counter.OnGame();
        }

        /// <summary>
        /// Mission, control and counter are notified and the banner hidden before choosing what
        /// precedes the finish screen.
        /// </summary>
        public virtual void OnFinish()
        {
            controller.controllers.mission.OnFinish();
            controller.control.OnFinish();
            controller.counter.OnFinish();

            AdsManager.Instance.HideBanner();

            switch (controller.previous)
            {
                // After a loss, game or revive, the new-ball popup is shown if Time.time has
                // passed newBallNotifyTime, and the cooldown restarts for 120 seconds. A fail
                // interstitial follows only when needShowIntAd is set. If the cooldown has not
                // passed, the fail interstitial is shown directly. In every path the finish screen
                // is shown from the last callback.
                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                    if (controller.counter.values.newBallNotifyTime < Time.time)
                    {
                        controller.counter.values.newBallNotifyTime = Time.time + 120f;
                        controller.popups.unlock.newBall.Show(Item.Type.BALL, () =>
                        {
                            if (controller.counter.values.needShowIntAd)
                            {
                                AdsManager.Instance.ShowFailInterstitial((state) =>
                                {
                                    controller.screens.finish.Show();
                                });
                                
                            }
                            else
                            {
                                controller.screens.finish.Show();
                            }
                        });
                    }
                    else
                    {
                        AdsManager.Instance.ShowFailInterstitial((state) =>
                        {
                            controller.screens.finish.Show();
                        });
                    }
                    break;
                // A win shows a regular interstitial only when needShowIntAd is set; otherwise the
                // finish screen opens at once.
                case Controller.State.GAMEWIN:
                    if (controller.counter.values.needShowIntAd)
                    {
                        AdsManager.Instance.ShowInterstitial((state) =>
                        {
                            controller.screens.finish.Show();
                        });
                    }
                    else
                    {
                        controller.screens.finish.Show();
                    }
                    break;
                default:
                    controller.screens.finish.Show();
                    break;
            }
        }

        /// <summary>
        /// The revive screen is shown with an empty callback, and the counter is notified right
        /// after the Show call.
        /// </summary>
        public virtual void OnRevive()
        {
            controller.screens.revive.Show(() =>
            {

            });
            controller.counter.OnRevive();
        }

        public virtual void OnStore()
        {
            controller.screens.store.Show(() =>
            {

            });
        }

        public virtual void OnRent()
        {
        }

        public virtual void OnMore()
        {
            controller.screens.more.Show(() =>
            {

            });
        }

        public virtual void OnWheel()
        {
            controller.screens.wheel.Show(() =>
            {

            });
        }

        /// <summary>
        /// The promotion screen opens only from the process popup's callback for the PROMOTION
        /// type.
        /// </summary>
        public virtual void OnPromotion()
        {
            controller.popups.process.Show(Process.Type.PROMOTION, (state) =>
            {
                controller.screens.promotion.Show(() =>
                {

                });
            }, string.Empty);
        }

        /// <summary>
        /// Freezes camera, character and elements and runs one control UpdateGame. The pause popup
        /// appears only when the current state is GAME.
        /// </summary>
        public virtual void OnPause()
        {
            Node_Pause.Pause(controller.cameras.main);
            Node_Pause.Pause(controller.character);
            controller.elements.Pause();
            controller.control.UpdateGame();

            switch (controller.state)
            {
                case Controller.State.GAME:
                    controller.popups.pause.Show(null);
                    break;
            }
        }

        /// <summary>
        /// Resumes the same three objects that OnPause froze; no popup is hidden here.
        /// </summary>
        public virtual void OnResume()
        {
            Node_Pause.Resume(controller.cameras.main);
            Node_Pause.Resume(controller.character);
            controller.elements.Resume();
        }

        /// <summary>
        /// Subsystems are notified at once. The next state is chosen only after a 0.1 delay, inside
        /// the game screen's Hide callback.
        /// </summary>
        public virtual void OnLose()
        {
            controller.character.OnLose();
            controller.counter.OnLose();
            controller.control.OnLose();
            controller.screens.game.OnLose();

            this.Sequence(
                Tweener_Delay.Delay(this, 0.1),
                Tweener_Misc.Finish(this, () =>
                {
                    controller.screens.game.Hide(() =>
                        {
                            // Revive is offered only when fewer than 3 revives were used, a
                            // rewarded video is ready, the score is at least 200 and the current
                            // mission is not complete. For example, a score of 150 goes straight
                            // to the promotion and mission checks.
                            if (controller.counter.revives < 3 && AdsManager.Instance.IsReadyRewardedVideo() &&
                                controller.counter.values.score.current >= 200 &&
                                controller.controllers.mission.GetCurrentMission().state != Mission.State.COMPLETE)
                            {
                                controller.ChangeState(Controller.State.REVIVE, 0);
                            }
                            else
                            {
                                // Promotion wins when its screen's State() is true. Otherwise a
                                // NORMAL mission moves to FINISH, and a COMPLETE mission shows the
                                // mission currency popup without any state change here.
                                if (controller.screens.promotion.State())
                                {
                                    controller.ChangeState(Controller.State.PROMOTION, 0);
                                }
                                else
                                {
                                    switch (controller.controllers.mission.GetCurrentMission().state)
                                    {
                                        case Mission.State.NORMAL:
                                            controller.ChangeState(Controller.State.FINISH, 0);
                                            break;
                                        case Mission.State.COMPLETE:
                                            controller.popups.currency.mission.Show();
                                            break;
                                    }
                                }
                            }
                        }
                    );
                }
                )
            );
        }

        /// <summary>
        /// Calls character.OnLose and control.OnLose to stop play but counter.OnWin to record the
        /// result. After the same 0.1 delay and game screen hide, it handles unlocks.
        /// </summary>
        public virtual void OnWin()
        {
            controller.character.OnLose();
            controller.counter.OnWin();
            controller.control.OnLose();
            controller.screens.game.OnWin();

            this.Sequence(
                Tweener_Delay.Delay(this, 0.1),
                Tweener_Misc.Finish(this, () =>
                {
                    controller.screens.game.Hide(() =>
                        {
                            bool unlocked = false;
                            // At levels 1 and 2 the ball with id level + 2001 is unlocked
                            // directly. Levels 3 to 23 go through ShowNewBallUnlock and restart
                            // the 120-second new-ball cooldown. Above 23 nothing is unlocked. For
                            // example, level 5 offers id 2006.
                            if (controller.counter.values.level <= 23)
                            {
                                if (controller.counter.values.level <= 2)
                                {
                                    unlocked = controller.controllers.store.Unlock(Item.Type.BALL, controller.counter.values.level + 2001);
                                }
                                else
                                {
                                    unlocked =
                                        controller.controllers.store.ShowNewBallUnlock(
                                            controller.counter.values.level + 2001);
                                    controller.counter.values.newBallNotifyTime = Time.time + 120f;
                                }
                            }

                            // A plate is chosen by level on every win, whether or not a ball was
                            // unlocked.
                            controller.controllers.store.UsePlateByLevel(controller.counter.values.level);

                            // When a ball was unlocked, this callback changes no state and shows
                            // no popup.
                            if (!unlocked)
                            {
                                switch (controller.controllers.mission.GetCurrentMission().state)
                                {
                                    case Mission.State.NORMAL:
                                        controller.ChangeState(Controller.State.FINISH, 0);
                                        break;
                                    case Mission.State.COMPLETE:
                                        controller.popups.currency.mission.Show();
                                        break;
                                }
                            }
                        }
                    );
                }
                )
            );
        }

        public virtual void OnBest()
        {
            controller.controllers.notifications.Show(ConNotifications.Type.SCORE);
        }

        public virtual void OnMissionComplete()
        {
            controller.controllers.notifications.Show(ConNotifications.Type.MISSION);
        }

        /// <summary>
        /// Advances colorIndex with wraparound, so 6 becomes 0 with seven entries. It then resets
        /// the controller and re-applies the colors without animation, to the scene and to the UI.
        /// </summary>
        public virtual void Reset()
        {
            colorIndex = (colorIndex + 1) % colorBHs.Length;
            controller.Reset();

            UpdateColor(false);
            uiColorController.UpdateUIColor();
        }

        /// <summary>
        /// Converts the table entry at colorIndex from HSV to RGB. For example, index 0 has
        /// saturation 0 and value 0.49, which gives a mid grey.
        /// </summary>
        public virtual Color GetBackgroundColor()
        {
            float h = colorBHs[colorIndex];
            float s = colorBSs[colorIndex];
            float v = colorBVs[colorIndex];
            return Color.HSVToRGB(h,s,v);
        }


        public virtual Color GetColor()
        {
            float h = colorFHs[colorIndex];
            float s = colorFSs[colorIndex];
            float v = colorFVs[colorIndex];
            return Color.HSVToRGB(h,s,v);
        }

        /// <summary>
        /// Keeps the current foreground saturation and value but uses the caller's hue.
        /// </summary>
        public virtual Color GetColor(float h)
        {
            float s = colorFSs[colorIndex];
            float v = colorFVs[colorIndex];
            return Color.HSVToRGB(h,s,v);
        }

        /// <summary>
        /// Both selections are read from the store. A selection equal to 2001 is replaced by a
        /// fresh random store index on every call, so the used ball or plate can change between
        /// calls.
        /// </summary>
        protected virtual void UpdateIndexes()
        {
            index.selectBall = controller.controllers.store.GetCurrentIndex(Item.Type.BALL);
            index.selectPlate = controller.controllers.store.GetCurrentIndex(Item.Type.PLATE);

            if(index.selectBall == 2001)
            {
                index.ball = controller.controllers.store.GetRandomIndex(Item.Type.BALL, true);
            }
            else
            {
                index.ball = index.selectBall;
            }

            if(index.selectPlate == 2001)
            {
                index.plate = controller.controllers.store.GetRandomIndex(Item.Type.PLATE, true);
            }
            else
            {
                index.plate = index.selectPlate;
            }
        }

        /// <summary>
        /// Random scheme hues are drawn first. In the animated path, control tweens over 5.0 toward
        /// GetColor's RGB with alpha 0. Otherwise tweens on camera and control are stopped, both
        /// schemes get fixed values and control's color is set at once. GetColor reads the tables
        /// at colorIndex, not these scheme fields.
        /// </summary>
        public virtual void UpdateColor(bool animation = true)
        {
            schemeBackground.hue = Math.Random(0.0, 1.0);
            schemeElements.hue = Math.Random(0.0, 1.0);
            schemeBackground.saturation = 0.2f;
            schemeBackground.value = 0.7f;
            schemeElements.saturation = 0.5f;
            schemeElements.value = 0.7f;

            if (animation)
            {
                controller.control.Sequence(
                    Tweener_Color.Color(controller.control, 5.0, GetColor().r, GetColor().g, GetColor().b, 0.0)
                );
            }
            else
            {
                controller.cameras.main.StopTweens(false);
                controller.control.StopTweens(false);
                schemeBackground.hue = 0.0f;
                schemeBackground.saturation = 0f;
                schemeBackground.value = 0.4f;
                schemeElements.hue = 0.15f;
                schemeElements.saturation = 0.77f;
                schemeElements.value = 1.0f;

                 Node_Color.SetColor(controller.control, GetColor().r, GetColor().g, GetColor().b, 0.0f);
            }
        }

        /// <summary>
        /// Spawns speed streaks once the larger absolute y or z velocity of the character exceeds
        /// 50. The loop runs while i &lt; velocity / 50, so velocity 120 gives 2.4 and three
        /// streaks (i = 0, 1, 2).
        /// </summary>
        public virtual void UpdateParticles() {
            float yVelocity = Mathf.Abs(Node_Physics.GetVelocityY(controller.character));
            float zVelocity = Mathf.Abs(Node_Physics.GetVelocityZ(controller.character));

             float velocity = Math.Max(yVelocity, zVelocity);

             if (velocity > 50f) {
                 for (int i = 0; i < velocity/50f; i++)
                 {
                     Node decoration = controller.elements.characterDecoration2.Create();

                     float angle = Math.Random(0d, 360d);
                     float delta = 50f;
                     float speed = 1f; 

                     double xOffset = Math.Cos(angle) * speed;
                     double yOffset = Math.Sin(angle) * speed;
                     double zOffset = -1;

                     Node_Misc.SetParent(decoration, controller.cameras.main, false);
                     // While boosting, a streak that passes Math.Probably(20) is tinted (240/255,
                     // 1, 0); every other streak is white. 500 / 25 is integer division and gives
                     // 20.
                     if (controller.character.GetBoost() && Math.Probably(500 / 25))
                     {
                         Node_Color.SetColor(decoration, 240d/255d, 1d, 0d, 1d);
                     }
                     else
                     {
                         Node_Color.SetColor(decoration, 1d, 1d, 1d, 1d);
                     }
                     // Each streak is parented to the main camera and starts with alpha 0 at z 50,
                     // with a random y scale of 20 to 40. It is rotated by the angle of its
                     // direction. After a 0.2 delay it runs a fade tween. Over 1 s it moves by 50
                     // times its direction, with z −50, and then destroys itself.
                     decoration.StopTweens(false);
                     Node_Scale.SetScale(decoration, 2d, Math.Random(20d, 40d), 2d);
                     Node_Color.SetFade(decoration, 0d);
                     Node_Position.SetPosition(decoration, 0d, 0d, 50d);
                     Node_Rotation.SetRotation(decoration, 0d, 0d, Math.Rad2Deg(Math.Atan2(yOffset, xOffset)) + 90d);


                     decoration.Sequence(
                         Tweener_Delay.Delay(decoration, 0.2),
                         Tweener_Color.Fade(decoration, 0.4, 0.8)
                     );

                     decoration.Sequence(
                         Tweener_Move.MoveBy(decoration, 1f, delta * xOffset, delta * yOffset, delta * zOffset),
                         Tweener_Misc.Finish(decoration, () =>
                         {
                             decoration.Destroy(true);
                         }
                        )
                     );
                 }
             }
        }

        public virtual void UpdateMenu()
        {
            controller.character.UpdateMenu();
            controller.generator.UpdateMenu();
        }

        /// <summary>
        /// Runs character, generator, control and counter, then the particles, in that order.
        /// </summary>
        public virtual void UpdateGame()
        {
            controller.character.UpdateGame();
            controller.generator.UpdateGame();
            controller.control.UpdateGame();
            controller.counter.UpdateGame();
            UpdateParticles();
        }

        protected override void Update()
        {
            base.Update();

            // The fog color is set to black on every Update, which overrides any other value
            // assigned between frames.
            RenderSettings.fogColor = Color.black;
        }

        public void ChangeGameType(BcData.GameType type)
        {
            controller.counter.gameType = type;
        }

        /// <summary>
        /// Rewinds the menu source and loads "bgm/bj" + (level − 1) % 4, cycling through four
        /// clips. For example, level 6 loads "bgm/bj1". Level 0 would give −1, since C# keeps the
        /// dividend's sign. The clip is not played here.
        /// </summary>
        public void ChangeBgm()
        {
            controller.environment.audio.menu.time = 0;
            audio.menu.clip = Resources.Load<AudioClip>("bgm/bj" + (controller.counter.values.level - 1) % 4);
        }
    }
}
