namespace Velsavel.Application.Popups
{
    public class CurrencyPresent : Popup
    {
        public virtual void OnClose ()
        {
            Hide (hideAction);
        }
    }
}
