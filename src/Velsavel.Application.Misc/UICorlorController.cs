namespace Velsavel.Application.Misc
{
    public class UICorlorController : Velsavel.Application.Entities.Entity
    {
        [UnityEngine.HeaderAttribute("UICorlorController references")]
        public Node[] nodes;

        public virtual void UpdateUIColor()
        {
            if (nodes == null)
            {
                return;
            }

            UnityEngine.Color color = controller.environment.GetColor();

            foreach (Node node in nodes)
            {
                if (node != null)
                {
                    node.SetColor(color.r, color.g, color.b, node.GetFade());
                }
            }
        }
    }
}
