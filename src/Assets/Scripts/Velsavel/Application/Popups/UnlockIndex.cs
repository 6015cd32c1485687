/*
 * Shows an unlock popup for one store item, a ball or a plate chosen by index, and marks that item
 * selected as soon as it is shown. Show stores the index, the type and the action to run on hide,
 * then calls the base Show. CustomShow builds and animates the background, decoration, item image,
 * title and close button, and picks the image node and title by type. OnClose hands the stored
 * action to the base Hide. CustomHide plays the reverse animations and, half a second later, runs
 * OnHide and destroys the popup.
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
    public class UnlockIndex : Popup
    {
        [Serializable] public struct Buttons
        {
            public Button close;
        }

        [Serializable] public struct Texts
        {
            public Text title1;
            public Text title2;
        }

        [Serializable] public struct Audio
        {
            public AudioSource action;
        }

        [Header ("UnlockIndex references")]
        public Buttons buttons;
        public Texts texts;

        /// <summary>
        /// element1 carries the ball image and element2 the plate image; CustomShow creates only
        /// the one that matches the type.
        /// </summary>
        [Header ("UnlockIndex references")]
        public Node background;
        public Node decoration;
        public Node element1;
        public Node element2;

        [Header ("UnlockIndex audio references")]
        public Audio audio;

        /// <summary>
        /// Set by Show and read by CustomShow to choose the branch and the texture path.
        /// </summary>
        protected Item.Type type;
        protected int index;

        public override void OnShow ()
        {
            base.OnShow ();
        }

        public override void OnHide ()
        {
            // The close button is destroyed after the base hide, and the next CustomShow creates
            // it again with Create(true).
            base.OnHide ();
            buttons.close.Destroy    ();

            // Only the FINISH state reacts, by refreshing the finish screen's data; in any other
            // state closing the popup changes no screen.
            switch (controller.state)
            {
                case Controller.State.FINISH: controller.screens.finish.OnUpdateData (); break;
            }
        }

        public virtual void Show (int index, Item.Type type, Action action)
        {
            // hideAction is inherited from Popup, and OnClose hands it back to base.Hide.
            hideAction = action;

            this.index = index;
            this.type = type;
            // The item is marked SELECTED before anything is drawn, so the selection holds even if
            // the popup is closed before its animations end.
            controller.controllers.store.GetItemByIndex (type, index).ChangeState (controller, Item.State.SELECTED, false);

            // Null is passed here and the caller's action is kept in hideAction instead.
            base.Show (null);
            Sound.Play (audio.action, -1);
        }

        public override bool CustomShow ()
        {
            Create   ( true );
            OnShow    (   );

            // Only BALL and PLATE are handled; any other type shows the background, decoration and
            // close button with no image or title.
            switch (type)
            {
                case Item.Type.BALL :
                    element1.Create     (  true );
                    // The texture path is the folder name plus the index, so index 3 gives
                    // "Balls/3".
                    element1.SetTexture ("Balls/"+index);
                    element1.SetFade    (0);
                    element1.SetScale   (0);
                    // After a 0.2 s delay the image scales from 0 to 300 and fades from 0 to 1,
                    // each over 0.6 s with an elastic ease.
                    element1.Spawn
                    (
                        element1.Sequence (element1.Delay(0.2),
                        element1.Scale    (0.6, 300).SetEase (Ease.OutElastic, 0, 0.6f)),

                        element1.Sequence (element1.Delay(0.2),
                        element1.Fade     (0.6, 1).SetEase  (Ease.OutElastic, 0, 0.6f))
                    );

                    texts.title1.Create  (true);
                    texts.title1.SetFade (0);
                    // The title starts at y = -300, invisible, and moves by -200 over 0.6 s while
                    // it fades in.
                    texts.title1.SetPosition (0, -300);
                    texts.title1.Spawn
                    (
                        texts.title1.Sequence (texts.title1.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)),
                        texts.title1.Sequence (texts.title1.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f))
                    );
                    break;

                case Item.Type.PLATE :
                    element2.Create      (  true );
                    element2.SetTexture ("Plates/"+index);
                    element2.SetFade    (0);
                    element2.SetScale   (0);
                    // The plate starts tilted -45 on x and -60 on y; the looping sequence below
                    // swings y to 60 and back to -60, 3 s each way, and restarts without end.
                    element2.SetRotation(-45, -60, 0);
                    element2.SetColor   (controller.environment.GetColor (Math.Random (0, 1)));
                    element2.Spawn
                    (
                        element2.Sequence (element2.Delay(0.2),
                        element2.Scale    (0.6, 300).SetEase (Ease.OutElastic, 0, 0.6f)),

                        element2.Sequence (element2.Delay(0.2),
                        element2.Fade     (0.6, 1).SetEase  (Ease.OutElastic, 0, 0.6f)),

                        element2.Sequence (
                        element2.Sequence (element2.Rotate (3, -45, 60, 0),
                                           element2.Rotate (3, -45, -60, 0),
                                           element2.Loops (LoopType.Restart))
                        )
                    );

                    texts.title2.Create  (true);
                    texts.title2.SetFade (0);
                    texts.title2.SetPosition (0, -300);
                    texts.title2.Spawn
                    (
                        texts.title2.Sequence (texts.title2.MoveBy(0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)),
                        texts.title2.Sequence (texts.title2.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f))
                    );
                    break;
            }

            background.Create    ( true );
            // The background starts fully white and, after 0.05 s, darkens to grey (0.12 per
            // channel, alpha 1) over 0.3 s.
            background.SetColor  (1, 1, 1, 1);
            background.Sequence  (background.Delay(0.05),
                                  background.Color(0.3, 0.12, 0.12, 0.12, 1));

            decoration.Create    (  true );
            decoration.SetFade   ( 0 );
            decoration.SetScale  ( 0 );
            decoration.SetRotation (0);
            // The decoration fades to 0.4 and scales to 1 after 0.3 s. Its incremental loop adds
            // 10 degrees around z each second, so it keeps turning until StopTweens runs in
            // CustomHide.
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
            // The close button starts at y = 300 and invisible; after a 1 s delay it fades in
            // while moving by 200.
            buttons.close.SetPosition (0, 300);
            buttons.close.SetInteractions(true);
            buttons.close.Spawn
            (
                buttons.close.Sequence  (buttons.close.Delay (1),
                                         buttons.close.Fade  (0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),

                buttons.close.Sequence  (buttons.close.Delay (1),
                                         buttons.close.MoveBy(0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f))
            );

            return true;
        }

        public override bool CustomHide ()
        {
            // The background waits 0.3 s and then fades over 0.2 s, ending at 0.5 s, which makes
            // it the longest of the out-animations.
            background.Sequence (background.Delay (0.3),
                                 background.Fade  (0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));

            // Each node's running tweens are stopped before its out-animation, so looping
            // rotations and any unfinished intro do not run against the fade.
            decoration.StopTweens ();
            decoration.Sequence  (decoration.Fade (0.2, 0).SetEase(Ease.InElastic, 0, 0.6f));

            // Both titles and both elements are animated out whatever the type.
            texts.title1.StopTweens ();
            texts.title1.Spawn
            (
                texts.title1.Sequence (texts.title1.MoveBy(0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)),
                texts.title1.Sequence (texts.title1.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );

            texts.title2.StopTweens ();
            texts.title2.Spawn
            (
                texts.title2.Sequence (texts.title2.MoveBy(0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)),
                texts.title2.Sequence (texts.title2.Fade(0.2, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );

            element1.StopTweens ();
            element1.Spawn
            (
                element1.Sequence (element1.Delay(0.2),
                element1.Fade     (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f)),

                element1.Sequence (element1.Delay(0.2),
                element1.Scale    (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f))
            );

            element2.StopTweens ();
            element2.Spawn
            (
                element2.Sequence (element2.Delay(0.2),
                element2.Fade     (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f)),

                element2.Sequence (element2.Delay(0.2),
                element2.Scale    (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f))
            );

            // Interactions are turned off first, so the close button cannot be pressed again while
            // the popup is leaving.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens ();
            buttons.close.Spawn
            (
                buttons.close.Sequence (buttons.close.Delay(0),
                                        buttons.close.MoveBy(0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),

                buttons.close.Sequence (buttons.close.Delay(0),
                                        buttons.close.Fade  (0.2, 0).SetEase (Ease.InElastic, 0, 0.6f))
            );

            // The 0.5 s delay matches the background's 0.3 s delay plus its 0.2 s fade, so OnHide
            // and Destroy run only after every out-animation has ended.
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
            // Hands the action that Show stored to the base Hide.
            base.Hide (hideAction);
        }
    }
}
