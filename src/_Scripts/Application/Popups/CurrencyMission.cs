#region Libraries

using Velsavel.Entities;
using System;
using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class CurrencyMission : Popup
    {
        [Serializable] public struct Buttons
        {
            public Button close;
        }

        [Serializable] public struct Texts
        {
            public Text reward;
        }

        [Header ("CurrencyMission references")]
        public Buttons buttons;
        public Texts texts;

        [Header ("CurrencyMission settings")]
        public int reward;

        public override void OnShow ()
        {
            base.OnShow ();

            texts.reward.Create (true);
            texts.reward.SetData (reward);

            buttons.close.Create (true);
            buttons.close.SetInteractions (true);
        }

        public override void OnHide ()
        {
            base.OnHide ();
            buttons.close.SetInteractions (false);
        }

        public virtual void OnClose ()
        {
            controller.counter.OnCurrency (reward);
            controller.counter.Save ();

            Hide (() =>
            {
                controller.ChangeState (Controller.State.FINISH);
            });
        }
    }
}
