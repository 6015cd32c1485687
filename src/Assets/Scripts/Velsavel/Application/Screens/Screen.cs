/*
 * Base for application screens that exposes the shared Controller and returns false from
 * CustomShow and CustomHide, which Revive and Store override with animations that return true.
 */
using UnityEngine;

namespace Velsavel.Application.Screens
{
    public class Screen : Velsavel.Screens.Screen
    {

        #region Common references

        [Header("Screen references")]
        public Controller controller;

        #endregion

        #region Custom Show

        public override bool CustomShow()
        {
            return false;
        }

        #endregion

        #region Custom Hide

        public override bool CustomHide()
        {
            return false;
        }

        #endregion

    }
}
