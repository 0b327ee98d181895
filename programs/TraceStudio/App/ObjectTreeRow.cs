/*
 * Wraps an item as a VirtualTree row, passing fixed null and zero values to the base constructor.
 */
using Infralution.Controls.VirtualTree;

namespace App
{
    public class ObjectTreeRow : Row
    {
        public
            ObjectTreeRow(VirtualTree tree, object item) : base(
                tree, item, null, 0, 0)
        {
        }
    }
}
