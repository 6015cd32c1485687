/*
 * Closing hides the screen and, in the hide callback, switches the controller to state NONE.
 */
namespace Velsavel.Application.Screens
{
    public class Wheel : Screen
    {
        public virtual void OnClose()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.NONE, 0);
            });
        }
    }
}
