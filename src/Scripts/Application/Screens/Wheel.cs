using System;

using UnityEngine;

using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Wheel : Screen
    {
        [Header("Wheel references")]
        public Buttons buttons;

        public override void OnShow()
        {
            base.OnShow();

            buttons.close.Create();
            buttons.close.SetInteractions(true);
        }

        public override void OnHide()
        {
            base.OnHide();

            buttons.close.SetInteractions(false);
        }

        public virtual void OnClose()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.NONE, 0);
            });
        }

        [Serializable]
        public struct Buttons
        {
            public Button close;
        }
    }
}
