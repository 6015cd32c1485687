/*
 * Runs the main menu. On show it dims the environment background to 0.4, drops the title and its
 * shade in with an elastic ease, and marks the selected game mode. After 0.5s it moves the bottom
 * panel into place and scales in its four buttons one after another. Hiding plays the entrance in
 * reverse for the title, shade and score, then runs OnHide and Destroy. Start, store and more pass
 * their ChangeState call to Hide as its callback, so the state changes only after the menu has
 * hidden. The mode buttons change the controller's game type and restyle the mode labels.
 */
using System;

using UnityEngine;

using DG.Tweening;

using Velsavel.Audio;
using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Menu : Screen
    {
        [Header("Menu references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Menu references")]
        public Node title;
        public Node nameShade;
        public Node score;
        public Node currency;
        public Node buttom;

        [Space]
        public Node normalLine;
        public Node endlessLine;

        [Space]
        public Text txtNormal;
        public Text txtEndless;

        [Space]
        public Color selColor;
        public Color unSelColor;

        public Node tutorial;

        public override void OnShow()
        {
            base.OnShow();
            // Only when arriving from GAME, FINISH, NONE or PROMOTION is the menu music rewound
            // and faded; any other previous state leaves it playing as it was.
            switch (controller.previous)
            {
                case Controller.State.GAME:
                case Controller.State.FINISH:
                case Controller.State.NONE:
                case Controller.State.PROMOTION:
                    {
                        // The rewind and fade are wrapped in a Finish step, so they run from the
                        // screen's tween sequence rather than directly inside OnShow.
                        Sequence(
                            Tweener_Misc.Finish(this, () =>
                            {
                                controller.environment.audio.menu.time = 0;
                                Music.Fade(controller.environment.audio.menu, 1, 0, 1, (AudioSource source) => { });
                            })
                        );
                    }
                    break;
            }
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override bool CustomShow()
        {
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5, 0.4f));

            // This CustomShow creates the screen and calls OnShow itself before starting its
            // animations.
            Create();
            OnShow();

            title.Create();
            Node_Color.SetFade(title, 0);
            // The title starts at y -340 and MoveBy -200 ends it at -540, while it fades in over
            // the same 0.6s after a 0.1s delay.
            Node_Position.SetPosition(title, 0, -340);
            title.Spawn(title.Sequence(Tweener_Delay.Delay(title, 0.1), Tweener_Move.MoveBy(title, 0.6, 0, -200).SetEase(Ease.OutElastic, 0f, 0.6f)), title.Sequence(Tweener_Delay.Delay(title, 0.1), Tweener_Color.Fade(title, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)));

            nameShade.Create();
            Node_Color.SetFade(nameShade, 0);
            // The shade starts 10 below the title and moves 10 further, ending at -560, 20 below
            // the title.
            Node_Position.SetPosition(nameShade, 0, -350);
            nameShade.Spawn(nameShade.Sequence(Tweener_Delay.Delay(nameShade, 0.1), Tweener_Move.MoveBy(nameShade, 0.6, 0, -210).SetEase(Ease.OutElastic, 0f, 0.6f)), nameShade.Sequence(Tweener_Delay.Delay(nameShade, 0.1), Tweener_Color.Fade(nameShade, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)));

            UpdateGameType();

            // The bottom panel waits off position at y -350 until the 0.5s delay ends, then moves
            // to the origin in 0.3s.
            Node_Position.SetPosition(buttom, 0, -350);
            Sequence(
                Tweener_Delay.Delay(this, 0.5),
                Tweener_Misc.Finish(this, () =>
                {
                    buttom.Sequence(Tweener_Move.Move(buttom, 0.3, 0, 0, 0));

                    // Delays step by 0.1s from 0.3 to 0.6, so the four buttons appear in turn,
                    // each scaling to 1 over 0.2s.
                    buttons.btnShop.Sequence(Tweener_Delay.Delay(buttons.btnShop, 0.3), Tweener_Scale.Scale(buttons.btnShop, 0.2, 1));
                    buttons.btnFacebook.Sequence(Tweener_Delay.Delay(buttons.btnFacebook, 0.4), Tweener_Scale.Scale(buttons.btnFacebook, 0.2, 1));
                    buttons.btnPraise.Sequence(Tweener_Delay.Delay(buttons.btnPraise, 0.5), Tweener_Scale.Scale(buttons.btnPraise, 0.2, 1));
                    buttons.btnSound.Sequence(Tweener_Delay.Delay(buttons.btnSound, 0.6), Tweener_Scale.Scale(buttons.btnSound, 0.2, 1));
                })
            );

            // The tutorial's fade is reset to 0 and raised to 1 over 0.1s.
            Node_Color.SetFade(tutorial, 0);
            tutorial.Sequence(Tweener_Color.Fade(tutorial, 0.1, 1));

            return true;
        }

        /// <summary>
        /// ENDLESS gets the endless underline and the selected colour on its label; every other
        /// game type gets the normal styling.
        /// </summary>
        public void UpdateGameType()
        {
            if (controller.counter.gameType == BcData.GameType.ENDLESS)
            {
                normalLine.Destroy();
                endlessLine.Create();

                txtEndless.SetColor(selColor);
                txtNormal.SetColor(unSelColor);
            }
            else
            {
                normalLine.Create();
                endlessLine.Destroy();

                txtEndless.SetColor(unSelColor);
                txtNormal.SetColor(selColor);
            }
        }

        public override bool CustomHide()
        {
            Tweener_Color.Fade(tutorial, 0.1, 0);

            //Title
            title.StopTweens();
            // Stopping the entrance tweens first keeps them from competing with the exit, in which
            // the title rises by 100 and fades out over 0.2s.
            title.Spawn(title.Sequence(Tweener_Delay.Delay(title, 0), Tweener_Move.MoveBy(title, 0.2, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f)), title.Sequence(Tweener_Delay.Delay(title, 0), Tweener_Color.Fade(title, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)));

            nameShade.StopTweens();
            nameShade.Spawn(nameShade.Sequence(Tweener_Delay.Delay(nameShade, 0), Tweener_Move.MoveBy(nameShade, 0.2, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f)), nameShade.Sequence(Tweener_Delay.Delay(nameShade, 0), Tweener_Color.Fade(nameShade, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)));

            score.StopTweens();
            // The score waits 0.1s and then leaves the same way; its move sequence ends by
            // destroying the score node.
            score.Spawn(
                score.Sequence(Tweener_Delay.Delay(score, 0.1), Tweener_Move.MoveBy(score, 0.2, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f), Tweener_Misc.Finish(score, () => { score.Destroy(); })),
                score.Sequence(Tweener_Delay.Delay(score, 0.1), Tweener_Color.Fade(score, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f))
            );

            // The 0.5s wait is longer than the longest exit (0.1s delay plus 0.2s), so OnHide and
            // Destroy run after the nodes have left.
            Sequence(
                Tweener_Delay.Delay(this, 0.5),
                Tweener_Misc.Finish(this, () =>
                {
                    OnHide();
                    Destroy();
                })
            );

            return true;
        }

        public virtual void OnStart()
        {
            // The state change to GAME waits until Hide finishes, because it runs in Hide's
            // callback.
            Hide(() =>
            {
                controller.ChangeState(Controller.State.GAME, 0);
            });
        }

        public virtual void OnRate()
        {
            AdsManager.Instance.Rate();
        }

        public virtual void OnStore()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.STORE, 0);
            });
        }

        public virtual void OnMore()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.MORE, 0);
            });
        }

        public virtual void OnRank()
        {
            AdsManager.Instance.ShowLeaderboard();
        }

        public virtual void OnFacebook()
        {
            AdsManager.Instance.OpenFacebook();
        }

        /// <summary>
        /// The game type is set on the controller first, so UpdateGameType reads the new value.
        /// </summary>
        public virtual void OnPlay()
        {
            controller.ChangeGameType(BcData.GameType.NORMAL);
            UpdateGameType();
        }

        public virtual void OnEndless()
        {
            controller.ChangeGameType(BcData.GameType.ENDLESS);
            UpdateGameType();
        }

        public virtual void OnTwitter()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnInstagram()
        {
            AdsManager.Instance.OpenFacebook();
        }

        /// <summary>
        /// Unlike start, store and more, this changes state at once without hiding the menu first.
        /// </summary>
        public virtual void OnWheel()
        {
            controller.ChangeState(Controller.State.WHEEL, 0);
        }

        /// <summary>
        /// Serializable so the inspector can assign these buttons; all four are scaled in on show.
        /// </summary>
        [Serializable]
        public struct Buttons
        {
            public Button btnShop;
            public Button btnFacebook;
            public Button btnPraise;
            public Button btnSound;
        }

        [Serializable]
        public struct Texts
        {

        }
    }
}
