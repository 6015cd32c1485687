/*
 * The promotion reward popup. Show(amount) credits and saves the currency at once, then shows the
 * popup with that amount displayed; closing only hides it.
 */
#region Libraries

using Velsavel.Entities;
using System;
using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class CurrencyPromotion : Popup
    {
        [Serializable] public struct Texts
        {
            public Text amount;
        }

        [Header ("CurrencyPromotion references")]
        public Texts texts;

        protected int amount;

        public override void OnShow ()
        {
            base.OnShow ();

            texts.amount.SetData (amount);
        }

        public virtual void Show (int amount)
        {
            // Set before base.Show, so the amount is in place for OnShow to display.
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
