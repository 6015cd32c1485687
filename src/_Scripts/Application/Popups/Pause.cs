#region Libraries

using Velsavel.Entities;
using System;
using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class Pause : Popup
    {
        [Serializable] public struct Buttons
        {
            public Button resume;
        }

        [Header ("Pause references")]
        public Buttons buttons;

        public override void OnShow ()
        {
            base.OnShow ();
            buttons.resume.Create (true);
            buttons.resume.SetInteractions (true);
        }

        public override void OnHide ()
        {
            base.OnHide ();
            buttons.resume.SetInteractions (false);
        }

        public virtual void OnResume ()
        {
            Hide (() =>
            {
                controller.Resume ();
            });
        }
    }
}
