/*
 * The pause popup: resuming hides it first, then resumes the controller.
 */
namespace Velsavel.Application.Popups
{
    public class Pause : Popup
    {
        public virtual void OnResume ()
        {
            Hide (() =>
            {
                controller.Resume ();
            });
        }
    }
}
