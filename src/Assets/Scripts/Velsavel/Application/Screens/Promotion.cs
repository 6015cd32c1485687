/*
 * Runs a seven-step promotion whose current step is tracked in Storage under "promotion.time" and
 * "promotion.index". On show it moves the step on when the 24-hour check passes, creates the seven
 * elements and raises a double button. OnDouble plays a rewarded video and, on success, marks the
 * CURRENT element as doubled and clicks it. OnComplete then swaps the double button for a close
 * button that appears after a delay. OnClose hides the screen and routes to MENU, FINISH or NONE
 * depending on the previous state.
 */
using System;

using UnityEngine;

using DG.Tweening;

using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Promotion : Screen
    {
        [Header("Promotion references")]
        public Buttons buttons;
        public Texts texts;

        public Node background;

        public Misc.DisplayPromotionElement[] elements;
        /// <summary>
        /// Set only in OnShow, and only when the 24-hour check passes; after that it is in 1..7.
        /// </summary>
        protected int index;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnShow()
        {
            base.OnShow();

            // Both branches store the first second of the current day as the new time. If the
            // 48-hour check also passes, the step starts again at 1; otherwise it is the stored
            // index plus 1.
            if (Times.HoursElapsedSince("promotion.time", 24))
            {
                if (Times.HoursElapsedSince("promotion.time", 24 * 2))
                {
                    Storage.SetInt("promotion.time", Times.DayFirstSecond());
                    index = 1;
                }
                else
                {
                    Storage.SetInt("promotion.time", Times.DayFirstSecond());
                    index = Storage.GetInt("promotion.index", 0) + 1;

                }

                // Wraps after step 7: a stored 7 becomes 8 and is reset to 1, so the stored index
                // stays in 1..7. Save is called in both branches.
                if (index >= 8)
                {
                    index = 1;
                    Storage.SetInt("promotion.index", index);
                    Storage.Save();
                }
                else
                {
                    Storage.SetInt("promotion.index", index);
                    Storage.Save();
                }
            }

            // Uses elements 0 to 6, so the array needs at least seven entries.
            for (int i = 0; i < 7; i++)
            {
                elements[i].Create();
            }

            buttons.btnDouble.Create();
            Node_Color.SetFade(buttons.btnDouble, 0);
            Node_Position.SetPosition(buttons.btnDouble, 0, 100);
            buttons.btnDouble.SetInteractions(true);
            // The double button starts faded at y 100 and, after 0.25s, rises 160 to y 260 while
            // fading in.
            buttons.btnDouble.Spawn(buttons.btnDouble.Sequence(Tweener_Delay.Delay(buttons.btnDouble, 0.25), Tweener_Move.MoveBy(buttons.btnDouble, 0.6, 0, 160).SetEase(Ease.OutElastic, 0f, 0.6f)), buttons.btnDouble.Sequence(Tweener_Delay.Delay(buttons.btnDouble, 0.25), Tweener_Color.Fade(buttons.btnDouble, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)));
        }

        public override void OnHide()
        {
            base.OnHide();

            for (int i = 0; i < 7; i++)
            {
                elements[i].Destroy();
            }
        }

        public override bool CustomShow()
        {
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5, 1));

            // Creates the screen and calls OnShow itself, so the step update above runs as part of
            // CustomShow.
            Create();
            OnShow();

            background.Create();
            Node_Color.SetFade(background, 1);
            // The background starts a screen width to the right and slides to x 0 over 1s.
            Node_Position.SetPosition(background, controller.GetWidth(), 0);
            background.Sequence(Tweener_Move.Move(background, 1, 0, 0, 0).SetEase(Ease.OutElastic, 0f, 0.6f));

            return true;
        }

        public override bool CustomHide()
        {
            // OnHide runs first, so the seven elements are destroyed right away while the
            // background is still animating out.
            OnHide();

            // The fade and the move run as two sequences, and the screen is destroyed at the end
            // of the move.
            background.Spawn(background.Sequence(Tweener_Color.Fade(background, 0.5, 0)), background.Sequence(Tweener_Move.Move(background, 1, 0, controller.GetHeight(), 0).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Misc.Finish(background, () => { Destroy(); })));

            // Interactions are switched off before the exit so the close button cannot be pressed
            // again while it shrinks and fades.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(buttons.close.Sequence(Tweener_Move.MoveBy(buttons.close, 0.2, 0, -100).SetEase(Ease.InElastic, 0f, 0.6f)), buttons.close.Sequence(Tweener_Color.Fade(buttons.close, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)));
            return true;
        }

        public virtual void OnComplete()
        {
            // The background holds for 3s, then moves to x 100.
            background.Sequence(Tweener_Delay.Delay(background, 3), Tweener_Move.Move(background, 1, 0, 100, 0).SetEase(Ease.OutElastic, 0f, 0.6f));

            buttons.btnDouble.Destroy();
            buttons.close.Create();
            Node_Color.SetFade(buttons.close, 0);
            Node_Position.SetPosition(buttons.close, 0, 100);
            buttons.close.SetInteractions(true);
            // The close button starts faded at y 100 and waits 3.25s, 0.25s after the background
            // starts moving, then rises 200 to y 300 while fading in.
            buttons.close.Spawn(buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 3.25f), Tweener_Move.MoveBy(buttons.close, 0.6, 0, 200).SetEase(Ease.OutElastic, 0f, 0.6f)), buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 3.25f), Tweener_Color.Fade(buttons.close, 0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)));
        }

        public virtual void OnClick()
        {
            
        }

        public virtual void OnClose()
        {        
            Hide(() =>
            {
                // Coming from NONE goes to the menu and asks for an app rating; GAME or REVIVE go
                // to FINISH; every other previous state goes to NONE.
                switch (controller.previous)
                {
                    case Controller.State.NONE:
                        {
                            controller.ChangeState(Controller.State.MENU, 0);
                            AdsManager.Instance.ShowAppRate();
                        }
                        break;
                    case Controller.State.GAME:
                    case Controller.State.REVIVE:
                        {
                            controller.ChangeState(Controller.State.FINISH, 0);
                        }
                        break;
                    default:
                        {
                            controller.ChangeState(Controller.State.NONE, 0);
                        }
                        break;
                }
            });
        }

        public virtual void OnDouble()
        {
            AdsManager.Instance.ShowRewardedVideo((state) =>
            {
                // The reward is given only when the callback reports true.
                if (state)
                {
                    int choice = 0;
                    // Every element is checked; choice ends as the last CURRENT index, or 0 if
                    // none is CURRENT, and that value is sent with the event.
                    for (int i = 0; i < 7; i++)
                    {
                        if (elements[i].GetState() == Misc.DisplayPromotionElement.State.CURRENT)
                        {
                            choice = i;
                            elements[i].SetDouble(true);
                            elements[i].OnPointerClick(null);
                        }
                    }
                    AdsManager.Instance.UmEvent(AdsManager.PROMOTION_VIDEO, string.Empty + choice);
                }
            });
        }

        public virtual int GetIndex()
        {
            return index;
        }

        /// <summary>
        /// Runs the same 24-hour check as OnShow but does not change storage.
        /// </summary>
        public virtual bool State()
        {
           return Times.HoursElapsedSince("promotion.time", 24);
        }

        [Serializable]
        public struct Buttons
        {
            public Button close;

            public Button btnDouble;
        }

        [Serializable]
        public struct Texts
        {

        }
    }
}
