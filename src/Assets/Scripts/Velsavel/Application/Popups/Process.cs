/*
 * Shows a waiting popup, then either plays a rewarded video and passes its result to the callback
 * after hiding, or, for PROMOTION, hides at once and reports success.
 */
#region Libraries

using System;

#endregion

namespace Velsavel.Application.Popups
{
    public class Process : Popup
    {
        public enum Type { INCENTIVIZED, PROMOTION }

        public virtual void Show (Type type, Action<bool> action, string parameter = "")
        {
            base.Show (null);

            switch (type)
            {
                case Type.INCENTIVIZED:
                    AdsManager.Instance.ShowRewardedVideo (state => Hide (() => action (state)));
                    break;

                case Type.PROMOTION:
                    Hide (() => action (true));
                    break;
            }
        }
    }
}
