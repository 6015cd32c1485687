/*
 * Runs the pre-start screen: it dims the environment background to 0.4 and fades a tutorial node
 * in over 0.1s. Hiding fades the tutorial out and then runs OnHide and Destroy. Unlike its hide,
 * CustomShow returns false and does not create the screen or call OnShow itself.
 */
using UnityEngine;

using DG.Tweening;

using Velsavel.Audio;
using Velsavel.Entities;

namespace Velsavel.Application.Screens
{
    public class Ready : Screen
    {
        [Header("Game references")]
        public Node tutorial;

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
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5, 0.4f));

            tutorial.Create();
            Node_Color.SetFade(tutorial, 0);
            tutorial.Sequence(Tweener_Color.Fade(tutorial, 0.1, 1));

            return false;
        }

        public override bool CustomHide()
        {
            tutorial.Sequence(Tweener_Color.Fade(tutorial, 0.1, 0), Tweener_Misc.Finish(tutorial, () => { OnHide(); Destroy(); }));
            return true;
        }

    }
}
