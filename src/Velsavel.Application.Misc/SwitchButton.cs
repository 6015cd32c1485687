namespace Velsavel.Application.Misc
{
    public class SwitchButton : Velsavel.Entities.Button
    {
        public enum State { ENABLE, DISABLE }

        protected State state;

        public virtual void ChangeState(State state)
        {
            this.state = state;

            switch (state)
            {
                case State.ENABLE: SetFade(1.0); break;
                case State.DISABLE: SetFade(0.5); break;
            }
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            switch (state)
            {
                case State.ENABLE: ChangeState(State.DISABLE); break;
                case State.DISABLE: ChangeState(State.ENABLE); break;
            }
        }

        public virtual State GetState()
        {
            return state;
        }
    }
}
