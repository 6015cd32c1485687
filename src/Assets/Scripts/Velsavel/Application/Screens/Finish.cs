/*
 * The end-of-run screen. Showing it creates the score, best, level and currency texts, fills them
 * from the counter's values, enables the close button and creates the application display. Hiding
 * it disables the button and removes that display. Closing hides the screen and only then returns
 * the controller to MENU.
 */
using System;

using UnityEngine;

using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Finish : Screen
    {
        [Header("Finish references")]
        public Buttons buttons;
        public Texts texts;
        public Misc.DisplayApplication application;

        public override void OnShow()
        {
            base.OnShow();

            texts.score.Create();
            texts.best.Create();
            texts.level.Create();
            texts.currency.Create();
            OnUpdateData();

            buttons.close.Create();
            // Interactions are turned back on at every show because OnHide turns them off.
            buttons.close.SetInteractions(true);

            application.Create();
        }

        public override void OnHide()
        {
            base.OnHide();

            buttons.close.SetInteractions(false);
            application.Destroy();
        }

        public virtual void OnUpdateData()
        {
            texts.score.SetData(controller.counter.values.score.current);
            texts.best.SetData(controller.counter.values.score.best);
            texts.level.SetData(controller.counter.values.level);
            texts.currency.SetData(controller.counter.values.currency);
        }

        public virtual void OnClose()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.MENU, 0);
            });
        }

        /// <summary>
        /// Marked Serializable so that the inspector can hold the button reference.
        /// </summary>
        [Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct Texts
        {
            public Text score;
            public Text best;
            public Text level;
            public Text currency;
        }
    }
}
