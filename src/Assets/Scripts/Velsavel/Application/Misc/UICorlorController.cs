/*
 * Tints every listed node with the environment's current color while keeping each node's own fade,
 * so calling UpdateUIColor after a color change recolors the UI.
 */
namespace Velsavel.Application.Misc
{
    public class UICorlorController : Velsavel.Application.Entities.Entity
    {
        [UnityEngine.Header("UICorlorController references")]
        public Node[] nodes;

        public virtual void UpdateUIColor()
        {
            UnityEngine.Color color = controller.environment.GetColor();

            foreach (Node node in nodes)
            {
                node.SetColor(color.r, color.g, color.b, node.GetFade());
            }
        }
    }
}
