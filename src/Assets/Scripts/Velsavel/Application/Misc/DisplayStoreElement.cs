/*
 * One item cell in the store. SetItem stores the item and draws it, picking the icon texture by
 * type and index, and the locked, selected and price marks by state. Clicks select owned items or
 * buy locked coin items, and then the whole store redraws.
 */
namespace Velsavel.Application.Misc
{
    public class DisplayStoreElement : Velsavel.Entities.Button
    {
        [UnityEngine.Header("DisplayStoreElement references")]
        public Controller controller;
        public Node icon;
        public Node locked;
        public Node selected;
        public Velsavel.Entities.Text price;

        protected Item item;

        public virtual void SetItem(Item item)
        {
            this.item = item;
            OnUpdateData();
        }

        public virtual Item GetItem()
        {
            return item;
        }

        public virtual void OnUpdateData()
        {
            // The item is read directly here, so SetItem must be called before this.
            icon.Create();
            switch (item.type)
            {
                case Item.Type.BALL: icon.SetTexture("Balls/" + item.index); break;
                case Item.Type.PLATE: icon.SetTexture("Plates/" + item.index); break;
            }

            switch (item.state)
            {
                case Item.State.LOCKED:
                    locked.Create();
                    selected.Destroy();
                    // Only coin-priced items show a price; locked items of other categories show
                    // the lock alone.
                    if (item.category == Item.Category.CURRENCY)
                    {
                        price.Create();
                        price.SetText(string.Empty + item.price);
                    }
                    else
                    {
                        price.Destroy();
                    }
                    break;

                case Item.State.NORMAL:
                    locked.Destroy();
                    selected.Destroy();
                    price.Destroy();
                    break;

                case Item.State.SELECTED:
                    locked.Destroy();
                    selected.Create();
                    price.Destroy();
                    break;
            }
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            switch (item.state)
            {
                case Item.State.NORMAL:
                    item.ChangeState(controller, Item.State.SELECTED, false);
                    break;

                case Item.State.LOCKED:
                    // Buying needs at least the price: 100 coins buys a 100-coin item and leaves
                    // 0, and Item.ChangeState deducts the price and saves.
                    if (item.category == Item.Category.CURRENCY && controller.counter.values.currency >= item.price)
                    {
                        item.ChangeState(controller, Item.State.SELECTED, true);
                    }
                    break;
            }

            // The store redraws even when nothing changed, so the item deselected by a pick or
            // purchase also updates.
            controller.screens.store.OnUpdateData();
        }
    }
}
