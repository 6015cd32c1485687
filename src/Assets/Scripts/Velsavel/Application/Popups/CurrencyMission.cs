/*
 * The mission reward popup. On show it displays its fixed reward; closing it credits that reward
 * to the counter, saves, and hides.
 */
#region Libraries

using Velsavel.Entities;
using System;
using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class CurrencyMission : Popup
    {
        [Serializable] public struct Texts
        {
            public Text reward;
        }

        [Header ("CurrencyMission references")]
        public Texts texts;

        [Header ("CurrencyMission settings")]
        public int reward;

        public override void OnShow ()
        {
            base.OnShow ();

            texts.reward.SetData (reward);
        }

        public virtual void OnClose ()
        {
            controller.counter.OnCurrency (reward);
            controller.counter.Save ();

            // The state change waits for the hide callback, so FINISH starts only after the popup
            // is gone.
            Hide (() =>
            {
                controller.ChangeState (Controller.State.FINISH);
            });
        }
    }
}
