/*
 * One day's cell on the promotion screen. It shows its reward, doubled after SetDouble(true), and
 * marks itself taken, current or locked by comparing its place in the screen's element list with
 * the screen's current index. Clicking the current day claims it: the reward popup credits the
 * coins, the cell redraws as taken, and the screen is told the day is done.
 */
namespace Velsavel.Application.Misc
{
    public class DisplayPromotionElement : Velsavel.Entities.Button
    {
        public enum State { TAKEN, CURRENT, LOCKED }

        [UnityEngine.Header("DisplayPromotionElement references")]
        public Controller controller;
        public Velsavel.Entities.Text text;
        public Node taken;
        public Node current;

        [UnityEngine.Header("DisplayPromotionElement settings")]
        public int reward;

        protected bool doubled;
        protected bool claimed;

        protected override void OnCreate()
        {
            base.OnCreate();
            doubled = false;
            claimed = false;
            OnUpdateData();
        }

        public virtual int GetDay()
        {
            // The position is 1-based, so the first cell is day 1; a cell missing from the list
            // gets day 0.
            return System.Array.IndexOf(controller.screens.promotion.elements, this) + 1;
        }

        public virtual int GetReward()
        {
            return doubled ? reward * 2 : reward;
        }

        public virtual State GetState()
        {
            int day = GetDay();
            int index = controller.screens.promotion.GetIndex();

            // With index 3, days 1 and 2 are taken, day 3 is current until claimed, and days 4 to
            // 7 are locked.
            if (day < index)
            {
                return State.TAKEN;
            }
            if (day == index)
            {
                return claimed ? State.TAKEN : State.CURRENT;
            }
            return State.LOCKED;
        }

        public virtual void SetDouble(bool state)
        {
            doubled = state;
            OnUpdateData();
        }

        public virtual void OnUpdateData()
        {
            text.Create();
            text.SetText(string.Empty + GetReward());

            switch (GetState())
            {
                case State.TAKEN:
                    taken.Create();
                    current.Destroy();
                    break;

                case State.CURRENT:
                    taken.Destroy();
                    current.Create();
                    break;

                case State.LOCKED:
                    taken.Destroy();
                    current.Destroy();
                    break;
            }
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            if (GetState() != State.CURRENT)
            {
                return;
            }

            // Set before redrawing so that the cell already shows as taken.
            claimed = true;
            controller.popups.currency.promotion.Show(GetReward());
            OnUpdateData();
            controller.screens.promotion.OnComplete();
        }
    }
}
