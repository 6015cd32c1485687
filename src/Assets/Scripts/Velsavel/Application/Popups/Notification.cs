/*
 * A self-closing popup: each show stops its running tweens and starts a sequence that waits
 * duration seconds, 2 by default, and then hides it.
 */
#region Libraries

using UnityEngine;

#endregion

namespace Velsavel.Application.Popups
{
    public class Notification : Popup
    {
        [Header ("Notification settings")]
        public double duration = 2;

        public override void OnShow ()
        {
            base.OnShow ();

            StopTweens ();
            Sequence
            (
                Delay  (duration),

                Finish (() =>
                {
                    Hide (null);
                })
            );
        }
    }
}
