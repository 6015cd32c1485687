/*
 * Runs the in-play overlay. On show it fades the environment background out, scales in the score
 * text and pause button, and in NORMAL mode also shows the level label and progress bar. Every
 * frame Update moves the progress bar and its marker from the character's Z position, and
 * UpdateData copies score and time from the counter into the texts. Win and lose both shrink and
 * remove the pause button. The time text fades in and out through OnTimeStart and OnTimeFinish,
 * and OnHide destroys it outright so it does not outlive the screen.
 */
using System;

using UnityEngine;

using DG.Tweening;

using Velsavel.Audio;
using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Game : Screen
    {
        [Header("Game references")]
        public Buttons buttons;
        public Texts texts;

        public Node progress;
        public Node progressBackground;
        public Node progressForeground;
        public Node progressElement;

        public override void OnShow()
        {
            base.OnShow();

            // The second fade is started from the first fade's callback, so the two run one after
            // the other.
            Music.Fade(controller.environment.audio.menu, 1, 1, 0, (AudioSource source) => {
                Music.Fade(controller.environment.audio.menu, 2, 0, 1, (AudioSource source2) => { });
            });
        }

        public override void OnHide()
        {
            base.OnHide();

            texts.time.Destroy();

            Music.Fade(controller.environment.audio.menu, 0, 1, 0, (AudioSource source) => { });
        }

        public override bool CustomShow()
        {
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5, 0));
            texts.score.Create();
            // Scale is set to 0 before the 0.2s tween to 1, so the text pops in from nothing.
            Node_Scale.SetScale(texts.score, 0);
            texts.score.Sequence(Tweener_Scale.Scale(texts.score, 0.2, 1));

            // Only NORMAL shows the level label and progress bar; every other game type destroys
            // both.
            if (controller.counter.gameType == BcData.GameType.NORMAL)
            {
                progress.Create();

                texts.lv.Create();
                Node_Scale.SetScale(texts.lv, 0);
                texts.lv.Sequence(Tweener_Scale.Scale(texts.lv, 0.2, 1));
                // For example, level 3 shows "Lv3".
                texts.lv.gameObject.GetComponent<UnityEngine.UI.Text>().text = "Lv" + controller.counter.values.level;
            }
            else
            {
                progress.Destroy();
                texts.lv.Destroy();
            }

            buttons.pause.Create();
            buttons.pause.SetInteractions();
            Node_Scale.SetScale(buttons.pause, 0);
            buttons.pause.Sequence(Tweener_Scale.Scale(buttons.pause, 0.1, 1));

            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }

        /// <summary>
        /// Interactions are switched off before the 0.1s shrink so the button cannot be pressed
        /// while it disappears; it is destroyed when the shrink finishes. OnWin does the same.
        /// </summary>
        public virtual void OnLose()
        {
            buttons.pause.SetInteractions(false);
            buttons.pause.Sequence(Tweener_Scale.Scale(buttons.pause, 0.1, 0), Tweener_Misc.Finish(buttons.pause, () =>
            {
                buttons.pause.Destroy();
            }));
        }

        public virtual void OnWin()
        {
            buttons.pause.SetInteractions(false);
            buttons.pause.Sequence(Tweener_Scale.Scale(buttons.pause, 0.1, 0), Tweener_Misc.Finish(buttons.pause, () =>
            {
                buttons.pause.Destroy();
            }));
        }

        public virtual void OnTimeStart()
        {
            texts.time.Create();
            // Stops any running tween, such as an OnTimeFinish fade-out whose finish step would
            // destroy the text, before fading back in from 0.
            texts.time.StopTweens();
            Node_Color.SetFade(texts.time, 0);
            texts.time.Sequence(Tweener_Color.Fade(texts.time, 0.2, 1));
        }

        public virtual void OnTimeFinish()
        {
            texts.time.Sequence(Tweener_Color.Fade(texts.time, 0.4, 0), Tweener_Misc.Finish(texts.time, () =>
            {
                texts.time.Destroy();
            }));
        }

        public virtual void OnPause()
        {
            controller.Pause();
        }

        protected override void Update()
        {
            base.Update();

            // Fraction of the level covered, counting the revive offset: Z 40, offset 10, distance
            // 200 gives 0.25.
            Node_Progress.SetProgress(progressForeground, (controller.character.GetPositionZ() + controller.counter.values.characterRevivePositionZ) / controller.counter.values.levelDistance);
            // Centres the marker on the bar with a 25-unit margin each side: width 650 puts
            // progress 0 at -300, 0.5 at 0 and 1 at +300.
            Node_Position.SetPositionX(progressElement, (progressForeground.GetWidth() - 50) * (progressForeground.GetProgress() - 0.5));
        }

        public virtual void UpdateData()
        {
            texts.score.SetData(controller.counter.values.score.current);
            // At zero or below the time text keeps its last value.
            if (controller.counter.values.time > 0)
            {
                texts.time.SetText(string.Empty + controller.counter.values.time);
            }
        }

        [Serializable]
        public struct Buttons
        {
            public Button pause;
        }

        [Serializable]
        public struct Texts
        {
            public Text score;
            public Text time;
            public Text lv;
        }
    }
}
