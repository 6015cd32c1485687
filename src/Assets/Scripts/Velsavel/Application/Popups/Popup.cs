/*
 * The base for popups: a Screen with a stored hide callback field.
 */
#region Libraries

using System;

#endregion

namespace Velsavel.Application.Popups
{
    public class Popup : Velsavel.Application.Screens.Screen
    {
        protected Action hideAction;
    }
}
