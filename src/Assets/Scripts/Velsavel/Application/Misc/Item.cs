/*
 * A store item whose state is saved in Storage under a key built from its type and index, such as
 * item.BALL.3. Reset reads that state back, with the current state passed as the fallback, and
 * ChangeState writes it.
 */
namespace Velsavel.Application.Misc
{
    [System.Serializable]
    public class Item
    {
        public enum Type { NONE, BALL, PLATE }
        public enum Category { NONE, SOCIAL, CURRENCY, FLAG, VIDEO, MISSION }
        public enum State { LOCKED, NORMAL, SELECTED }
        public enum Action { NONE, RANDOM }

        public int index;
        public Type type;
        public Category category;
        public State state;
        public Action action;
        public int price;
        public int missions;

        public virtual void Reset()
        {
            state = (State)Storage.GetInt(GetKey(), (int)state);
        }

        public virtual void ChangeState(Controller controller, State state, bool pay)
        {
            // Selecting first returns the store's current pick of the same type to NORMAL, unless
            // that pick is this item.
            if (state == State.SELECTED)
            {
                ConStore store = controller.controllers.store;
                Item selected = store.GetItemByIndex(type, store.GetCurrentIndex(type));
                if (selected != null && selected != this)
                {
                    selected.ChangeState(controller, State.NORMAL, false);
                }
            }

            // Paying takes the price from the counter and saves it before the item's own state is
            // stored.
            if (pay)
            {
                controller.counter.OnCurrency(-this.price);
                controller.counter.Save();
            }

            this.state = state;
            Storage.SetInt(GetKey(), (int)state);
            Storage.Save();
        }

        protected virtual string GetKey()
        {
            return "item." + type + "." + index;
        }
    }
}
