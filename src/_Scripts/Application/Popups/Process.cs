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
                    AdsManager.Instance.ShowRewardedVideo (state =>
                    {
                        OnDone (state, action);
                    });
                    break;

                case Type.PROMOTION:
                    OnDone (true, action);
                    break;
            }
        }

        protected virtual void OnDone (bool state, Action<bool> action)
        {
            Hide (() => action (state));
        }
    }
}
