/*
 * A store section header that shows a filtered count over the full count for its type and
 * category, as text such as 3/10. SetType and SetCategory don't redraw, so OnUpdateData must
 * follow them.
 */
namespace Velsavel.Application.Misc
{
    public class DisplayStoreSeparator : Velsavel.Application.Entities.Entity
    {
        [UnityEngine.Header("DisplayStoreSeparator references")]
        public Velsavel.Entities.Text text;

        protected Item.Category category;
        protected Item.Type type;

        public virtual void SetCategory(Item.Category category)
        {
            this.category = category;
        }

        public virtual void SetType(Item.Type type)
        {
            this.type = type;
        }

        public virtual void OnUpdateData()
        {
            int unlocked = controller.controllers.store.GetItemsCount(type, category, true);
            int all = controller.controllers.store.GetItemsCount(type, category);
            text.SetText(unlocked + "/" + all);
        }
    }
}
