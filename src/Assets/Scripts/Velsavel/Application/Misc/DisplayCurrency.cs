/*
 * An entity whose OnCreate spins its icon endlessly: one RotateBy step looped with DOTween's
 * Incremental type, so each loop continues from the previous end angle instead of restarting.
 */
namespace Velsavel.Application.Misc
{
    public class DisplayCurrency : Velsavel.Application.Entities.Entity
    {
        [UnityEngine.Header("DisplayCurrency references")]
        public Node icon;
        public Velsavel.Entities.Text text;

        protected override void OnCreate()
        {
            base.OnCreate();
            icon.Sequence(Tweener_Rotate.RotateBy(icon, 1, 0, 0, 10), Tweener_Misc.Loops(icon, DG.Tweening.LoopType.Incremental));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
