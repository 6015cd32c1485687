/*
 * Runs the settings screen. On show it fades its background in, drops the decoration, title and
 * close button into place with an elastic ease, and sets the sound, music and vibration switches
 * from the global states. The toggle handlers flip the global state through Sound, Music and
 * Vibration; when vibration is turned on, a heavy and then a light vibration play 0.1s apart.
 * OnShow runs only when the background fade ends, and hiding runs OnHide and Destroy at the end of
 * the background fade-out. Close hides the screen and then returns the controller to NONE.
 */
using System;

using UnityEngine;

using DG.Tweening;

using Velsavel.Audio;
using Velsavel.Entities;
using Velsavel.Application.Misc;

namespace Velsavel.Application.Screens
{
    public class More : Screen
    {
        [Header("More references")]
        public Buttons buttons;
        public Texts texts;

        [Header("More references")]
        public Node decoration1;
        public Node background;

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override bool CustomShow()
        {
            // Creates the screen itself before animating its parts.
            Create();

            background.Create();
            Node_Color.SetFade(background, 0);
            // OnShow is called from the finish of the 0.2s background fade, not right away.
            background.Sequence(Tweener_Color.Fade(background, 0.2, 1), Tweener_Misc.Finish(background, () => { OnShow(); }));

            decoration1.Create();
            // The decoration starts at y 400 and moves to (0, 90) over 0.6s.
            Node_Position.SetPosition(decoration1, 0, 400);
            decoration1.Sequence(Tweener_Move.Move(decoration1, 0.6, 0, 90, 0).SetEase(Ease.OutElastic, 0f, 0.6f));

            texts.title.Create();
            // Title and close button both start at y 90 and MoveBy -245, ending at y -155; the
            // close button is offset to x 110.
            Node_Position.SetPosition(texts.title, 0, 90);
            texts.title.Sequence(Tweener_Move.MoveBy(texts.title, 0.6, 0, -245).SetEase(Ease.OutElastic, 0f, 0.6f));

            buttons.close.Create();
            Node_Position.SetPosition(buttons.close, 110, 90);
            buttons.close.Sequence(
                Tweener_Move.MoveBy(buttons.close, 0.6, 0, -245).SetEase(Ease.OutElastic, 0f, 0.6f),
                Tweener_Misc.Finish(buttons.close, () =>
                {
                    // The close button's interactions are switched on only once its drop-in has
                    // finished.
                    buttons.close.SetInteractions(true);
                })
            );

            // The switches are set to the current states while the entrance runs.
            UpdateButtons();
            return true;
        }

        public override bool CustomHide()
        {
            // OnHide and Destroy run only after the 0.1s background fade-out.
            background.Sequence(Tweener_Color.Fade(background, 0.1, 0), Tweener_Misc.Finish(background, () => { OnHide(); Destroy(); }));
            return true;
        }

        public virtual void OnClose()
        {
            // The state change to NONE runs in Hide's callback, after the screen has hidden.
            Hide(() =>
            {
                controller.ChangeState(Controller.State.NONE, 0);
            });
        }

        public virtual void OnFacebook()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnTwitter()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnInstagram()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnSound()
        {
            Sound.ChangeState();
        }

        public virtual void OnMusic()
        {
            Music.ChangeState();
        }

        public virtual void OnVibration()
        {
            // The state is toggled first, so the switch below acts on the new value.
            Vibration.ChangeState();
            switch (Vibration.state)
            {
                case Vibration.State.ENABLE:
                    {
                        // Queued on the controller: a heavy vibration right away, then a light one
                        // after a further 0.1s.
                        controller.Sequence(Tweener_Delay.Delay(controller, 0), Tweener_Misc.Finish(controller, () => { Vibration.Vibrate(Vibration.Style.HEAVY); }),
                            Tweener_Delay.Delay(controller, 0.1), Tweener_Misc.Finish(controller, () => { Vibration.Vibrate(Vibration.Style.LIGHT); }));
                    }
                    break;
                case Vibration.State.DISABLE:
                    {

                    }
                    break;
            }
        }

        public virtual void OnServices()
        {

        }

        public virtual void OnRestore()
        {

        }

        public virtual void OnAd()
        {

        }

        public virtual void OnMediations()
        {
            // Passes null as the callback, so nothing runs when the interstitial ends.
            AdsManager.Instance.ShowInterstitial(null);
        }

        protected virtual void UpdateAd()
        {

        }

        /// <summary>
        /// Matches the sound switch to Sound.state; a state other than ENABLE or DISABLE leaves the
        /// switch as it is. UpdateMusic and UpdateVibration do the same for their switches.
        /// </summary>
        protected virtual void UpdateSound()
        {
            switch (Sound.state)
            {
                case Sound.State.ENABLE:
                    {
                        buttons.sound.ChangeState(SwitchButton.State.ENABLE);
                    }
                    break;
                case Sound.State.DISABLE:
                    {
                        buttons.sound.ChangeState(SwitchButton.State.DISABLE);
                    }
                    break;
            }
        }

        protected virtual void UpdateMusic()
        {
            switch (Music.state)
            {
                case Music.State.ENABLE:
                    {
                        buttons.music.ChangeState(SwitchButton.State.ENABLE);
                    }
                    break;
                case Music.State.DISABLE:
                    {
                        buttons.music.ChangeState(SwitchButton.State.DISABLE);
                    }
                    break;
            }
        }

        protected virtual void UpdateVibration()
        {
            switch (Vibration.state)
            {
                case Vibration.State.ENABLE:
                    {
                        buttons.vibration.ChangeState(SwitchButton.State.ENABLE);
                    }
                    break;
                case Vibration.State.DISABLE:
                    {
                        buttons.vibration.ChangeState(SwitchButton.State.DISABLE);
                    }
                    break;
            }
        }

        /// <summary>
        /// Syncs every switch, then keeps the vibration label and switch only on devices where
        /// Vibration.Support() is true, destroying both otherwise.
        /// </summary>
        public virtual void UpdateButtons()
        {
            UpdateAd();
            UpdateSound();
            UpdateMusic();
            UpdateVibration();

            if (Vibration.Support())
            {
                texts.vibration.Create();
                buttons.vibration.Create();
            }
            else
            {
                texts.vibration.Destroy();
                buttons.vibration.Destroy();
            }
        }

        /// <summary>
        /// Serializable so the inspector can assign the close button and the three switch buttons
        /// set by UpdateButtons.
        /// </summary>
        [Serializable]
        public struct Buttons
        {
            public Button close;
            public SwitchButton sound;
            public SwitchButton music;
            public SwitchButton vibration;
        }

        [Serializable]
        public struct Texts
        {
            public Text title;
            public Text sound;
            public Text music;
            public Text vibration;
        }
    }
}
