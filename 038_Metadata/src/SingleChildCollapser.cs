/*
 * Flattens each container node whose only child is a list with no marker children by detaching
 * that list and moving its children into the container.
 */
using System.Linq;

namespace Metadata
{
    internal class SingleChildCollapser : RewriterBase
    {
        public void CollapseSingleChildren(PermissionNode root)
        {
            foreach (var container in root.Nodes.OfType<ContainerNode2>())
            {
                if (container.Children.Count == 1)
                {
                    // Lists that hold any marker node are left as they are.
                    if (container.Children.First() is ListNode listNode && !listNode.Children.Any(c => c is MarkerNode))
                    {
                        listNode.Unlink();
                        listNode.Children.MoveTo(container.Children);
                    }
                }
            }
        }
    }
}
