/*
 * A popup with no behavior of its own beyond Popup's.
 */
namespace Velsavel.Application.Popups
{
    public class UnlockRandom : Popup
    {
    }
}
