/*
 * Offers one ball and moves on to the UnlockIndex popup once the player watches a rewarded video
 * or, when allowed, pays 200 currency. The Show overload without an index asks the store for a
 * random index and offers only the video. The overload with an index sets checkCoin, so CustomShow
 * shows the coin button instead when the balance is at least 200. CustomShow draws the ball,
 * title, background, decoration, close button and one of the two unlock buttons. CustomHide
 * animates everything out and destroys the popup after 0.5 s. A successful video or payment opens
 * UnlockIndex for the same item, and its hide action selects the item and hides this popup.
 */
#region Libraries

using Velsavel.Application.Misc;
using Velsavel.Audio;
using Velsavel.Entities;
using DG.Tweening;
using System;
using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class UnlockNewBall : Popup
    {
        [Serializable] public struct Buttons
        {
            public Button close;
            public Button btnVideo;
            public Button btnCoin;
        }

        [Serializable] public struct Texts
        {
            public Text title1;
        }

        [Serializable] public struct Audio
        {
            public AudioSource action;
        }

        [Header ("UnlockIndex references")]
        public Buttons buttons;
        public Texts texts;

        /// <summary>
        /// element1 holds the ball image; there is no plate node, and CustomShow always loads from
        /// the Balls folder whatever the type.
        /// </summary>
        [Header ("UnlockIndex references")]
        public Node background;
        public Node decoration;
        public Node element1;

        [Header ("UnlockIndex audio references")]
        public Audio audio;

        /// <summary>
        /// type and index are set by either Show overload and reused by CustomShow, OnVideo and
        /// OnCoin, so the item that is shown is the one that gets unlocked.
        /// </summary>
        protected Item.Type type;
        protected int index;
        protected Item item;
        /// <summary>
        /// True only when Show was given an explicit index; in CustomShow it decides whether the
        /// coin button may replace the video button.
        /// </summary>
        private bool checkCoin = false;

        public override void OnShow ()
        {
            base.OnShow ();
        }

        public override void OnHide ()
        {
            base.OnHide ();
            buttons.close.Destroy ();
            buttons.btnVideo.Destroy();

            // Only the FINISH state reacts, by refreshing the finish screen's data.
            switch (controller.state)
            {
                case Controller.State.FINISH: controller.screens.finish.OnUpdateData (); break;
            }
        }

        public virtual void Show (Item.Type type, Action action = null)
        {
            // Reset on each call, so a random offer never keeps the coin option left over from an
            // earlier indexed one.
            checkCoin = false;
            hideAction = action;
            this.type = type;
            // The store's GetRandomIndex picks the ball, and that same index is later used for the
            // texture, the analytics event and the unlock.
            this.index = controller.controllers.store.GetRandomIndex(type, false);

            base.Show (null);
            Sound.Play (audio.action, -1);
        }

        public virtual void Show(Item.Type type, int index, Action action = null)
        {
            checkCoin = true;
            hideAction = action;
            this.type = type;
            this.index = index;

            base.Show(null);
            Sound.Play(audio.action, -1);
        }

        public override bool CustomShow ()
        {
            Create   ( true );
            OnShow    (   );

            element1.Create     (  true );
            // Always the ball folder, so index 7 gives "Balls/7" even when type is not BALL.
            element1.SetTexture ("Balls/"+index);
            element1.SetFade    (0);
            element1.SetScale   (0);
            element1.Spawn
            (
                element1.Sequence  (element1.Delay(0.2),
                                     element1.Scale    (0.6, 300).SetEase (Ease.OutElastic, 0, 0.6f)),

                element1.Sequence   (element1.Delay(0.2),
                                     element1.Fade     (0.6, 1).SetEase  (Ease.OutElastic, 0, 0.6f))
            );

            texts.title1.Create  (true);
            texts.title1.SetFade (0);
            texts.title1.SetPosition (0, -300);
            texts.title1.Spawn
            (
                texts.title1.Sequence (texts.title1.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)),
                texts.title1.Sequence (texts.title1.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f))
            );

            background.Create    ( true );
            background.SetColor  (1, 1, 1, 1);
            background.Sequence  (background.Delay(0.05),
                                  background.Color(0.3, 0.12, 0.12, 0.12, 1));

            decoration.Create    (  true );
            decoration.SetFade   ( 0 );
            decoration.SetScale  ( 0 );
            decoration.SetRotation (0);
            decoration.Spawn (
                        decoration.Sequence  (decoration.Delay (0.3),
                                              decoration.Fade  (0.6, 0.4).SetEase (Ease.OutElastic, 0, 0.6f)),

                        decoration.Sequence  (decoration.Delay (0.3),
                                              decoration.Scale (0.6, 1).SetEase (Ease.OutElastic, 0, 0.6f)),

                        decoration.Sequence  (decoration.RotateBy (1, 0, 0, 10),
                                              decoration.Loops (LoopType.Incremental))
                    );

            buttons.close.Create    ( true );
            buttons.close.SetFade   (0);
            buttons.close.SetScale  (1);
            // The close button starts at y = 200 and the unlock button below it starts at y = 400;
            // both move by 200 after 1 s, so they stay 200 apart.
            buttons.close.SetPosition (0, 200);
            buttons.close.SetInteractions(true);
            buttons.close.Spawn
            (
                buttons.close.Sequence  (buttons.close.Delay (1),
                                         buttons.close.Fade  (0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),

                buttons.close.Sequence  (buttons.close.Delay (1),
                                         buttons.close.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f))
            );

            // The coin path needs both an explicit index and at least 200 currency. With 250 the
            // coin button shows; with 150, or after the random Show, the video button shows
            // instead.
            if (checkCoin && controller.counter.values.currency >= 200)
            {
                buttons.btnCoin.Create(true);
                buttons.btnCoin.SetFade(0);
                buttons.btnCoin.SetScale(1);
                buttons.btnCoin.SetPosition(0, 400);
                buttons.btnCoin.SetInteractions(true);
                buttons.btnCoin.Spawn
                (
                    buttons.btnCoin.Sequence(buttons.btnCoin.Delay(1),
                                            buttons.btnCoin.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),

                    buttons.btnCoin.Sequence(buttons.btnCoin.Delay(1),
                                            buttons.btnCoin.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f))
                );

                // The unused unlock button is destroyed, so only one unlock option is on screen.
                buttons.btnVideo.Destroy();
            }
            else
            {
                buttons.btnCoin.Destroy();
                buttons.btnVideo.Create(true);
                buttons.btnVideo.SetFade(0);
                buttons.btnVideo.SetScale(1);
                buttons.btnVideo.SetPosition(0, 400);
                buttons.btnVideo.SetInteractions(true);
                buttons.btnVideo.Spawn
                (
                    buttons.btnVideo.Sequence(buttons.btnVideo.Delay(1),
                                            buttons.btnVideo.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),

                    buttons.btnVideo.Sequence(buttons.btnVideo.Delay(1),
                                            buttons.btnVideo.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f))
                );
            }

            return true;
        }

        public override bool CustomHide ()
        {
            // Timing matches UnlockIndex: the background's 0.3 s delay plus its 0.2 s fade is the
            // longest out-animation, and the 0.5 s delay below waits for it.
            background.Sequence (background.Delay (0.3),
                                 background.Fade  (0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));

            decoration.StopTweens ();
            decoration.Sequence  (decoration.Fade (0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));

            texts.title1.StopTweens ();
            texts.title1.Spawn
            (
                texts.title1.Sequence (texts.title1.MoveBy(0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)),
                texts.title1.Sequence (texts.title1.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );

            element1.StopTweens ();
            element1.Spawn
            (
                element1.Sequence (element1.Delay(0.2),
                element1.Fade     (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f)),

                element1.Sequence (element1.Delay(0.2),
                element1.Scale    (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f))
            );

            buttons.close.SetInteractions(false);
            buttons.close.StopTweens ();
            buttons.close.Spawn
            (
                buttons.close.Sequence (buttons.close.Delay(0),
                                        buttons.close.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),

                buttons.close.Sequence (buttons.close.Delay(0),
                                        buttons.close.Fade  (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f))
            );

            // Interactions on all three buttons are turned off before their fades, so no video or
            // purchase can start while the popup is leaving.
            buttons.btnVideo.SetInteractions(false);
            buttons.btnVideo.StopTweens();
            buttons.btnVideo.Spawn
            (
                buttons.btnVideo.Sequence(buttons.btnVideo.Delay(0),
                                        buttons.btnVideo.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),

                buttons.btnVideo.Sequence(buttons.btnVideo.Delay(0),
                                        buttons.btnVideo.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );

            buttons.btnCoin.SetInteractions(false);
            buttons.btnCoin.StopTweens();
            buttons.btnCoin.Spawn
            (
                buttons.btnCoin.Sequence(buttons.btnCoin.Delay(0),
                                        buttons.btnCoin.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),

                buttons.btnCoin.Sequence(buttons.btnCoin.Delay(0),
                                        buttons.btnCoin.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );

            this.Sequence
            (
                this.Delay   (0.5),

                this.Finish (() =>
                {
                    OnHide  ();
                    Destroy ();
                })
            );
            return true;
        }

        public virtual void OnClose ()
        {
            base.Hide (hideAction);
        }

        public virtual void OnVideo()
        {
            // The callback's bool reports whether the rewarded video succeeded; on false nothing
            // happens and this popup stays open.
            AdsManager.Instance.ShowRewardedVideo(state =>
            {
                if (state)
                {
                    controller.counter.values.needShowIntAd = false;
                    // The analytics event carries the index as a string.
                    AdsManager.Instance.UmEvent(AdsManager.NEWBALL_VIDEO, "" + index);
                    // UnlockIndex marks the item SELECTED in its own Show. This callback, stored
                    // as its hide action, selects the item again and then hides this popup,
                    // passing on the caller's action.
                    controller.popups.unlock.index.Show
                    (
                        index,
                        type,
                        () =>
                        {
                            controller.controllers.store.GetItemByIndex(type, index).ChangeState(controller, Item.State.SELECTED, false);
                            base.Hide(hideAction);
                        }
                    );
                }
            });
        }

        public virtual void OnCoin()
        {
            // The balance is checked again at click time, and below 200 the click does nothing.
            // For example, 250 becomes 50 after OnCurrency(-200).
            if (controller.counter.values.currency >= 200)
            {
                controller.counter.OnCurrency(-200);
                // Saved at once, so the spent currency is stored before the unlock popup opens.
                controller.counter.Save();

                AdsManager.Instance.UmEvent(AdsManager.NEWBALL_COIN, "" + index);

                // Same follow-up as OnVideo: the unlock popup's hide action selects the item and
                // hides this popup with the caller's action.
                controller.popups.unlock.index.Show
                (
                    index,
                    type,
                    () =>
                    {
                        controller.controllers.store.GetItemByIndex(type, index).ChangeState(controller, Item.State.SELECTED, false);
                        base.Hide(hideAction);
                    }
                );
            }
        }
    }
}
