/*
 * Has no content of its own: OnShow and OnHide only pass on to the base Screen, and CustomShow and
 * CustomHide return false without starting any animation. Its Buttons and Texts structs declare no
 * fields.
 */
using System;

using UnityEngine;

using DG.Tweening;

using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Rent : Screen
    {
        [Header("Rent references")]
        public Buttons buttons;
        public Texts texts;

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override bool CustomShow()
        {
            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }

        [Serializable]
        public struct Buttons
        {

        }

        [Serializable]
        public struct Texts
        {

        }
    }
}
