/*
 * Builds and runs the store screen, which shows two sections of item tiles switched by two tab
 * buttons. OnContent lays out pooled element and separator displays in a four-column grid for each
 * item type, and OnUpdateData refreshes them and, when asked, scrolls each section to its selected
 * item. CustomShow opens on section one and slides the header, decorations and video button in;
 * CustomHide covers the screen with a foreground fade, destroys the screen under it and fades the
 * cover out. OnVideo runs an incentivized process that shows a promotion popup of 50 on success.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Velsavel;
using Velsavel.Entities;
using Velsavel.Application.Misc;

namespace Velsavel.Application.Screens
{
    public class Store : Screen
    {

        #region Structures

        [Serializable]
        public struct Texts
        {
            public Velsavel.Entities.Text title;
        }

        [Serializable]
        public struct Buttons
        {
            public Velsavel.Entities.Button section1;
            public Velsavel.Entities.Button section2;
            public Velsavel.Entities.Button close;
            public Velsavel.Entities.Button video;
        }

        #endregion

        #region Common references

        [Header("Store references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Store references")]
        public Node decoration1;
        public Node decoration2;
        /// <summary>
        /// Fades in over 0.2 s on show; OnShow runs only when that fade finishes.
        /// </summary>
        public Node background;
        /// <summary>
        /// Used only by CustomHide, as a cover while the screen is destroyed.
        /// </summary>
        public Node foreground;
        public Node section1;
        public Node section2;
        /// <summary>
        /// Parents for the tiles of item types 1 and 2; OnUpdateData moves them vertically to bring
        /// the selected item into view.
        /// </summary>
        public Node sectionContent1;
        public Node sectionContent2;

        [Header("Store references")]
        public Pool separators;
        public Pool elements;

        #endregion

        #region Overrideable methods

        protected override void OnCreate()
        {
            base.OnCreate();
            // Refreshes every pooled display as soon as the screen is created, without scrolling.
            OnUpdateData();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        #endregion

        #region Experience methods

        public virtual void OnContent()
        {
            int type = 0;

            foreach (Item[][] types in controller.controllers.store.GetTypes())
            {
                double positionX = 0.0F;
                double positionY = 2670.0F;
                int counter = 0;
                int category = 1;
                Node content = null;

                // type counts item types from 1; type 1 fills sectionContent1 from y 2670 and type
                // 2 fills sectionContent2 from y 570.
                type += 1;

                switch (type)
                {
                    case 1:  content = sectionContent1; positionY = 2670.0F; break;
                    case 2:  content = sectionContent2; positionY = 570.0F; break;
                }

                foreach (Item[] categories in types)
                {
                    // Categories are numbered from 1; only the third and later get a separator,
                    // which takes 200 units above their first row.
                    if (category > 2)
                    {
                        DisplayStoreSeparator separator = (DisplayStoreSeparator)separators.Create();
                        separator.SetParent(content);
                        separator.SetCategory((Item.Category)category);
						separator.SetType((Item.Type)type);
                        separator.SetPosition(0F, positionY);
                        positionY -= 200.0F;
                    }

                    // Each category starts a new row; columns step 220 from x -330, giving -330,
                    // -110, 110 and 330, centred on 0.
                    positionX = -330.0F;
                    counter = 0;

                    foreach (Item item in categories)
                    {
                        DisplayStoreElement element = (DisplayStoreElement)elements.Create();
                        element.SetParent(content);
                        element.SetItem(item);
                        element.SetPosition(positionX, positionY);
                        positionX += 220.0F;
                        counter++;

                        // After every fourth tile the row wraps to x -330, 280 lower.
                        if (counter % 4 == 0)
                        {
                            counter = 0;
                            positionX = -330.0F;
                            positionY -= 280.0F;
                        }
                    }

                    // A partly filled last row still needs its 280: six tiles from y 2670 fill
                    // rows at 2670 and 2390 and leave the next category at 2110. A full row has
                    // already moved down inside the loop.
                    if (counter > 0)
                    {
                        positionY -= 280.0F;
                    }

                    category++;
                }
            }
        }

        #endregion

        #region Custom Show

        public override bool CustomShow()
        {
            Create(true);
            // OnSection1 runs before the animations, so the store always opens on the first
            // section with its tiles refreshed and scrolled.
            OnSection1();
            background.Create(true);
            background.SetFade(0F);
            background.Sequence(
                background.Fade(0.2F, 1F),
                background.Finish(delegate () { OnShow(); })
            );
            decoration1.Create(true);
            decoration1.SetPosition(0F, 500F);
            // decoration1 drops from y 500 to 280 and decoration2 rises from y -230 to 0, both
            // with an elastic ease.
            decoration1.Sequence(
                decoration1.Move(0.6F, 0F, 280F, 0F).SetEase(Ease.OutElastic, 0F, 0.6F)
            );
            decoration2.Create(true);
            decoration2.SetPosition(0F, -230F);
            decoration2.Sequence(
                decoration2.Move(0.6F, 0F, 0F, 0F).SetEase(Ease.OutElastic, 0F, 0.6F)
            );
            texts.title.Create(true);
            // Title and close button start at y 90 and both move by -245 to y -155; the close
            // button takes presses only once it arrives.
            texts.title.SetPosition(0F, 90F);
            texts.title.Sequence(
                texts.title.MoveBy(0.6F, 0F, -245F).SetEase(Ease.OutElastic, 0F, 0.6F)
            );
            buttons.close.Create(true);
            buttons.close.SetPosition(110F, 90F);
            buttons.close.Sequence(
                buttons.close.MoveBy(0.6F, 0F, -245F).SetEase(Ease.OutElastic, 0F, 0.6F),
                buttons.close.Finish(delegate () { buttons.close.SetInteractions(true); })
            );
            buttons.video.Create(true);
            // The video button takes presses at once but is hidden; after 0.6 s it moves from y
            // -330 to -430 while fading in.
            buttons.video.SetFade(0F);
            buttons.video.SetScale(1.2F);
            buttons.video.SetRotation(0F);
            buttons.video.SetPosition(0F, -330F);
            buttons.video.SetInteractions(true);
            buttons.video.Spawn(
                buttons.video.Sequence(
                    buttons.video.Delay(0.6F),
                    buttons.video.MoveBy(0.6F, 0F, -100F).SetEase(Ease.OutElastic, 0F, 0.6F)
                ),
                buttons.video.Sequence(
                    buttons.video.Delay(0.6F),
                    buttons.video.Fade(0.6F, 1F).SetEase(Ease.OutElastic, 0F, 0.6F)
                )
            );
            return true;
        }

        #endregion

        #region Custom Hide

        public override bool CustomHide()
        {
            foreground.Create(true);
            foreground.SetFade(0F);
            // The screen is hidden and destroyed only after the 0.1 s fade-in has covered it, and
            // the cover then takes 0.2 s to fade out before it is destroyed.
            foreground.Sequence(
                foreground.Fade(0.1F, 1F),
                foreground.Finish(delegate () { OnHide(); Destroy(true); }),
                foreground.Fade(0.2F, 0F),
                foreground.Finish(delegate () { foreground.Destroy(true); })
            );
            return true;
        }

        #endregion

        #region Experience methods

        /// <summary>
        /// With action false only the displays are refreshed. With action true, each element whose
        /// item is SELECTED scrolls its section to -elementY + 2390 for balls or -elementY + 290
        /// for plates, clamped at 0. A ball at y 1830 scrolls to 560, while one in the first two
        /// rows (y 2670 or 2390) stays at 0.
        /// </summary>
        public virtual void OnUpdateData(bool action = false)
        {
            foreach (DisplayStoreElement element in elements.GetElements())
            {
                element.OnUpdateData();

                if (action)
                {
                    switch (element.GetItem().state)
                    {
                        case Item.State.SELECTED:
                            switch (element.GetItem().type)
                            {
                                case Item.Type.BALL:
                                    // Stopping tweens first lets a new scroll replace one still
                                    // running.
                                    sectionContent1.StopTweens();
                                    sectionContent1.Sequence(
                                        sectionContent1.Move(0.6F, 0F, Math.Max(0.0, -element.GetPositionY() + 2390.0), 0F).SetEase(Ease.OutSine, 0F, 0.6F)
                                    );
                                    break;
                                case Item.Type.PLATE:
                                    sectionContent2.StopTweens();
                                    sectionContent2.Sequence(
                                        sectionContent2.Move(0.6F, 0F, Math.Max(0.0, -element.GetPositionY() + 290.0), 0F).SetEase(Ease.OutSine, 0F, 0.6F)
                                    );
                                    break;
                            }
                            break;
                    }
                }
            }

            foreach (DisplayStoreSeparator separator in separators.GetElements())
            {
                separator.OnUpdateData();
            }
        }

		public virtual void OnSection1()
		{
			buttons.section1.SetInteractions(false);
            buttons.section2.SetInteractions(true);
            // Colours are RGB fractions of 255: the active tab gets 227, 81, 145 and the other a
            // plain grey of 124; the active tab is disabled so it cannot be pressed again.
            buttons.section1.SetColor(227.0 / 255.0, 81.0 / 255.0, 145.0 / 255.0);
            buttons.section2.SetColor(124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0);
			section1.Create(true);
			// Only one section exists at a time, and OnUpdateData(true) then scrolls to the
			// selected item.
			section2.Destroy(true);
			OnUpdateData(true);
		}
		
		public virtual void OnSection2()
		{
			buttons.section1.SetInteractions(true);
            buttons.section2.SetInteractions(false);
            buttons.section1.SetColor(124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0);
            buttons.section2.SetColor(227.0 / 255.0, 81.0 / 255.0, 145.0 / 255.0);
            section1.Destroy(true);
			section2.Create(true);
			OnUpdateData(true);
		}

        public virtual void OnClose()
        {
            Hide(delegate ()
            {
                // The state changes to NONE only after the hide animation ends.
                controller.ChangeState(Controller.State.NONE);
            });
        }

        public virtual void OnVideo()
        {
            // On success this shows the currency promotion popup with 50 and reports the store
            // video event; on failure it shakes the video button by offsets that sum to zero,
            // leaving it in place and still pressable.
            controller.popups.process.Show(Popups.Process.Type.INCENTIVIZED,
            delegate (bool state)
            {
                if (state)
                {
                    controller.popups.currency.promotion.Show(50);
					AdsManager.Instance.UmEvent(AdsManager.STORE_VIDEO_COIN,"1");
                }
                else
                {
                    buttons.video.Sequence(
                        buttons.video.MoveBy(0.1F, 10F, 0F).SetEase(Ease.InSine),
                        buttons.video.MoveBy(0.1F, -20F, 0F).SetEase(Ease.InSine),
                        buttons.video.MoveBy(0.1F, 20F, 0F).SetEase(Ease.InSine),
                        buttons.video.MoveBy(0.1F, -10F, 0F).SetEase(Ease.InSine)
                    );
                }
            });
        }

        #endregion

    }
}
