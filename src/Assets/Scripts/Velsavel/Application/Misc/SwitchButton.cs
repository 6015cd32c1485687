/*
 * Shows a button as enabled or disabled by its fade: full for ENABLE, half for DISABLE.
 */
namespace Velsavel.Application.Misc
{
    public class SwitchButton : Velsavel.Entities.Button
    {
        public enum State { ENABLE, DISABLE }

        public virtual void ChangeState(State state)
        {
            switch (state)
            {
                case State.ENABLE: SetFade(1.0); break;
                case State.DISABLE: SetFade(0.5); break;
            }
        }
    }
}
