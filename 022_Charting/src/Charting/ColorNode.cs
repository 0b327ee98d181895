/*
 * Holds one node of a color octree: leaf nodes accumulate per-channel sums and a pixel count, and
 * an inner node can fold its children's sums into itself and become a leaf.
 */
using System.Drawing.Imaging;

namespace Charting
{
    /// <summary>
    /// Node of the color octree
    /// </summary>
    internal class ColorNode
    {
        internal int RedSum, GreenSum, BlueSum, PixelCount;
        internal ColorNode[] Children;

        internal ColorNode Parent;

        internal int Level;

        /// <summary>
        /// Only non-leaf nodes get the eight child slots; leaves keep Children null.
        /// </summary>
        internal ColorNode(bool isLeaf)
        {
            if (!isLeaf)
                Children = new ColorNode[8];
        }

        internal int AverageColor()
        {
            // Rounds to nearest, so RedSum 510 over 4 pixels gives (510 + 2) / 4 = 128; PixelCount
            // must be non-zero.
            int red = ((RedSum + PixelCount / 2) / PixelCount) & 255;
            int green = ((GreenSum + PixelCount / 2) / PixelCount) & 255;
            int blue = ((BlueSum + PixelCount / 2) / PixelCount) & 255;

            return red << 16 | green << 8 | blue;
        }

        internal int MergeChildren()
        {
            int childCount = 0;
            for (int i = 0; i < 8; i++)
            {
                ColorNode node = Children[i];
                if (node != null)
                {
                    childCount++;
                    RedSum += node.RedSum;
                    GreenSum += node.GreenSum;
                    BlueSum += node.BlueSum;
                    PixelCount += node.PixelCount;
                }
            }
            Children = null;
            // Returns one less than the number of children merged, so three children give 2;
            // Children must be non-null when this is called.
            return childCount - 1;
        }
    }
}
