namespace Velsavel.Application.Popups
{
    public class UnlockRandom : Popup
    {
        public virtual void OnClose ()
        {
            Hide (hideAction);
        }
    }
}
