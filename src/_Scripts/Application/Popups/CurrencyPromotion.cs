#region Libraries

using Velsavel.Entities;
using System;
using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class CurrencyPromotion : Popup
    {
        [Serializable] public struct Buttons
        {
            public Button close;
        }

        [Serializable] public struct Texts
        {
            public Text amount;
        }

        [Header ("CurrencyPromotion references")]
        public Buttons buttons;
        public Texts texts;

        protected int amount;

        public override void OnShow ()
        {
            base.OnShow ();

            texts.amount.Create (true);
            texts.amount.SetData (amount);

            buttons.close.Create (true);
            buttons.close.SetInteractions (true);
        }

        public override void OnHide ()
        {
            base.OnHide ();
            buttons.close.SetInteractions (false);
        }

        public virtual void Show (int amount)
        {
            this.amount = amount;

            controller.counter.OnCurrency (amount);
            controller.counter.Save ();

            base.Show (null);
        }

        public virtual void OnClose ()
        {
            Hide (null);
        }
    }
}
