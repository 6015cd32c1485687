/*
 * Runs the revive offer screen. CustomShow dims the background, plays the revive sound and
 * staggers in the score, texts, buttons and decorations, while decoration2 runs a four-second
 * countdown that calls OnClose if it ends. OnAction opens an incentivized process popup: on
 * success the screen hides, records the character's distance, resets the environment and returns
 * the controller to the GAME state; on failure the action button shakes and the screen closes.
 * OnClose hides the screen and then either changes to the FINISH state or opens the mission
 * currency popup, depending on the current mission's state. CustomHide fades everything out and
 * destroys the screen after 0.3 s.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Velsavel;
using Velsavel.Entities;
using Velsavel.Audio;

namespace Velsavel.Application.Screens
{
    public class Revive : Screen
    {

        #region Structures

        /// <summary>
        /// Serializable so these references can be assigned in the Unity inspector.
        /// </summary>
        [Serializable]
        public struct Texts
        {
            public Velsavel.Entities.Text score;
            public Velsavel.Entities.Text decoration;
            public Velsavel.Entities.Text desc2;
        }

        [Serializable]
        public struct Buttons
        {
            public Velsavel.Entities.Button action;
            public Velsavel.Entities.Button close;
        }

        [Serializable]
        public struct Audio
        {
            /// <summary>
            /// Started when the screen shows and stopped at the start of CustomHide.
            /// </summary>
            public AudioSource revive;
        }

        #endregion

        #region Common references

        [Header("Revive references")]
        public Buttons buttons;
        public Texts texts;
        /// <summary>
        /// A node separate from texts.score that slides up and fades in; OnHide destroys it
        /// together with both buttons.
        /// </summary>
        public Node score;
        /// <summary>
        /// Fades to 0.3 on show and then spins without end.
        /// </summary>
        public Node decoration1;
        /// <summary>
        /// Acts as the countdown bar whose finished progress closes the screen, unless OnAction
        /// stops its tweens first.
        /// </summary>
        public Node decoration2;

        #endregion

        #region Audio references

        [Header("Revive audio references")]
        public Audio audio;

        #endregion

        #region Overrideable methods

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
            // Runs from CustomHide's final sequence, after the exit animations have had their 0.3
            // s.
            score.Destroy(true);
            buttons.action.Destroy(true);
            buttons.close.Destroy(true);
        }

        #endregion

        #region Custom Show

        public override bool CustomShow()
        {
            // Dims the background to 0.8 over 0.25 s behind the screen.
            controller.environment.background.Sequence(
                controller.environment.background.Fade(0.25F, 0.8F)
            );
            Create(true);
            OnShow();
            Sound.Play(audio.revive, -1D, -1D);
            texts.score.Create(true);
            // The current run score is passed as a one-element int array.
            texts.score.SetData(new int[] { controller.counter.values.score.current });
            texts.score.SetFade(1F);
            // Starts at y -300 and moves by -200, settling at y -500 with an elastic ease.
            texts.score.SetPosition(0F, -300F);
            texts.score.Spawn(
                texts.score.Sequence(
                    texts.score.Delay(),
                    texts.score.MoveBy(0.6F, 0F, -200F).SetEase(Ease.OutElastic, 0F, 0.6F)
                )
            );
            texts.decoration.Create(true);
            texts.decoration.SetFade(1F);
            // Both texts start at scale 0 and pop to full size after 0.7 s, once the score text
            // has landed.
            texts.decoration.SetScale(0F);
            texts.decoration.Spawn(
                texts.decoration.Sequence(
                    texts.decoration.Delay(0.7F),
                    texts.decoration.Scale(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F)
                )
            );
            texts.desc2.Create(true);
            texts.desc2.SetFade(1F);
            texts.desc2.SetScale(0F);
            texts.desc2.Spawn(
                texts.desc2.Sequence(
                    texts.desc2.Delay(0.7F),
                    texts.desc2.Scale(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F)
                )
            );
            score.Create(true);
            score.SetFade(0F);
            // Starts hidden at y -700; both sequences share the 0.5 s delay, so it rises to y -600
            // while fading in.
            score.SetPosition(0F, -700F);
            score.Spawn(
                score.Sequence(
                    score.Delay(0.5F),
                    score.MoveBy(0.6F, 0F, 100F).SetEase(Ease.OutElastic, 0F, 0.6F)
                ),
                score.Sequence(
                    score.Delay(0.5F),
                    score.Fade(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F)
                )
            );
            buttons.action.Create(true);
            buttons.action.SetFade(0F);
            buttons.action.SetPosition(0F, 550F);
            // The action button takes presses at once, even while still faded out before its 1.5 s
            // delay ends.
            buttons.action.SetInteractions(true);
            buttons.action.Sequence(
                buttons.action.Delay(1.5F),
                buttons.action.Fade(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F)
            );
            buttons.close.Create(true);
            buttons.close.SetFade(0F);
            buttons.close.SetPosition(0F, 400F);
            // The close button stays disabled until its 2 s delay and 0.6 s fade finish, so it
            // cannot be pressed in the first 2.6 s.
            buttons.close.SetInteractions(false);
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(2F),
                    buttons.close.Fade(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F),
                    buttons.close.Finish(delegate () { buttons.close.SetInteractions(true); })
                )
            );
            decoration1.Create(true);
            decoration1.SetFade(0F);
            decoration1.SetRotation(0F);
            decoration1.Spawn(
                decoration1.Sequence(
                    decoration1.Delay(0.5F),
                    decoration1.Fade(0.6F, 0.3F).SetEase(Ease.OutElastic, 0F, 0.6F)
                ),
                decoration1.Sequence(
                    decoration1.RotateBy(1F, 0F, 0F, 10F),
                    decoration1.Loops(LoopType.Incremental)
                )
            );
            decoration2.Create(true);
            decoration2.SetFade(0F);
            // Progress starts at 1 and, after the 0.6 s fade, drains to 0 over 4 s; reaching the
            // end calls OnClose, so with no input the screen closes about 4.6 s after showing.
            decoration2.SetProgress(1F);
            decoration2.Spawn(
                decoration2.Sequence(
                    decoration2.Fade(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F),
                    decoration2.Progress(4F, 0F),
                    decoration2.Finish(delegate () { OnClose(); })
                )
            );
            return true;
        }

        #endregion

        #region Custom Hide

        public override bool CustomHide()
        {
            // Running tweens are stopped before each 0.2 s fade so the show animations cannot
            // override it; for decoration2 this also ends the countdown before it can call
            // OnClose.
            texts.decoration.StopTweens();
            texts.decoration.Sequence(
                texts.decoration.Fade(0.2F, 0F)
            );
            texts.desc2.StopTweens();
            texts.desc2.Sequence(
                texts.desc2.Fade(0.2F, 0F)
            );
            decoration1.StopTweens();
            decoration1.Sequence(
                decoration1.Fade(0.2F, 0F)
            );
            decoration2.StopTweens();
            decoration2.Sequence(
                decoration2.Fade(0.2F, 0F)
            );
            // Buttons are disabled before they leave so no press lands during the exit; close
            // moves down 100 and fades at once, action does the same 0.1 s later.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(),
                    buttons.close.MoveBy(0.2F, 0F, -100F).SetEase(Ease.InElastic, 0F, 0.6F)
                ),
                buttons.close.Sequence(
                    buttons.close.Delay(),
                    buttons.close.Fade(0.2F, 0F).SetEase(Ease.InElastic, 0F, 0.6F)
                )
            );
            buttons.action.SetInteractions(false);
            buttons.action.StopTweens();
            buttons.action.Spawn(
                buttons.action.Sequence(
                    buttons.action.Delay(0.1F),
                    buttons.action.MoveBy(0.2F, 0F, -100F).SetEase(Ease.InElastic, 0F, 0.6F)
                ),
                buttons.action.Sequence(
                    buttons.action.Delay(0.1F),
                    buttons.action.Fade(0.2F, 0F).SetEase(Ease.InElastic, 0F, 0.6F)
                )
            );
            Sound.Stop(audio.revive);
            // The 0.3 s delay covers the longest exit animation, the action button's 0.1 s delay
            // plus 0.2 s, before OnHide runs and the screen destroys itself.
            Sequence(
                Delay(0.3F),
                Finish(delegate () { OnHide(); Destroy(true); })
            );
            return true;
        }

        #endregion

        #region Experience methods

        public virtual void OnAction()
        {
            // Stopping the countdown keeps it from closing the screen while the popup is open, and
            // disabling both buttons blocks repeated presses.
            decoration2.StopTweens();
            buttons.action.SetInteractions(false);
            buttons.close.SetInteractions(false);
            controller.popups.process.Show(Popups.Process.Type.INCENTIVIZED,
            delegate (bool state)
            {
                // A true result takes the revive path; false counts as a refusal or failure.
                if (state)
                {
                    Hide(delegate ()
                    {
                        // The character's Z position is read before the environment is reset.
                        double distance = controller.character.GetPositionZ();
                        controller.counter.AddCharacterReviveDistance(distance);
                        controller.environment.Reset();
						
						// Reports the revive event with the current level as a string, then
						// returns to gameplay.
						AdsManager.Instance.UmEvent(AdsManager.GAME_Revive, "" + controller.counter.values.level);
                        controller.ChangeState(Controller.State.GAME);
                    });
                }
                else
                {
                    // Shake offsets of +10, -20, +20 and -10 sum to zero, so the button ends where
                    // it started after 0.4 s; the screen then closes with both buttons still
                    // disabled.
                    buttons.action.Sequence(
                        buttons.action.MoveBy(0.1F, 10F, 0F).SetEase(Ease.InSine),
                        buttons.action.MoveBy(0.1F, -20F, 0F).SetEase(Ease.InSine),
                        buttons.action.MoveBy(0.1F, 20F, 0F).SetEase(Ease.InSine),
                        buttons.action.MoveBy(0.1F, -10F, 0F).SetEase(Ease.InSine),
                        buttons.action.Finish(delegate () { OnClose(); })
                    );
                }
            });
        }

        /// <summary>
        /// Reached when the countdown ends and after a failed OnAction popup.
        /// </summary>
        public virtual void OnClose()
        {
            Hide(delegate ()
            {
                // Only NORMAL and COMPLETE are handled; any other mission state leaves the screen
                // hidden with no state change or popup.
                switch (controller.controllers.mission.GetCurrentMission().state)
                {
                    case Misc.Mission.State.NORMAL:
                        controller.ChangeState(Controller.State.FINISH);
                        break;
                    case Misc.Mission.State.COMPLETE:
                        controller.popups.currency.mission.Show();
                        break;
                }
            });
        }

        #endregion

    }
}
