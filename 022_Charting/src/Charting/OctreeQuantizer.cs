/*
 * Builds a reduced palette with an octree. AddColor routes each 24-bit color down the tree, one
 * bit per channel per level, and sums its channels in a leaf. Whenever the leaf count exceeds
 * maxColors, it merges the deepest reducible nodes. GetCount writes the leaves' average colors
 * into a 256-entry palette after reservedCount entries and stores each leaf's index in its Level.
 * GetPaletteIndex follows the same path and returns that Level, falling back to the nearest leaf
 * when the path ends, so lookups rely on the palette already being built.
 */
namespace Charting
{
    internal class OctreeQuantizer : Canvas.IColorSink
    {
        internal OctreeQuantizer(int maxColors, int reservedCount)
        {
            // Capped at 256 because the palette array holds 256 entries.
            this.maxColors = System.Math.Min(maxColors, 256);
            this.reservedCount = reservedCount;
            // Level 0 is not above deepestLevel 7, so the root is a non-leaf and becomes the head
            // of reducibleNodes[0].
            this.CreateNode(0);
        }

        private ColorNode CreateNode(int level)
        {
            // Nodes below the current deepestLevel become leaves, so after deepestLevel drops, new
            // colors stop at a shallower depth.
            bool isLeaf = level > this.deepestLevel;
            ColorNode node = new ColorNode(isLeaf);
            if (isLeaf)
            {
                this.leafCount++;
            }
            else
            {
                // Parent serves as the link in a per-level stack of non-leaf nodes, not as the
                // tree parent, and reduction pops from that stack.
                node.Parent = this.reducibleNodes[level];
                this.reducibleNodes[level] = node;
            }
            return node;
        }

        internal void AddColor(int color)
        {
            // A repeat of the previous color goes straight to its cached leaf without descending
            // the tree.
            if (color == this.lastColor && this.lastNode != null)
            {
                this.lastNode.RedSum += color >> 16 & 0xff;
                this.lastNode.GreenSum += color >> 8 & 0xff;
                this.lastNode.BlueSum += color & 0xff;
                this.lastNode.PixelCount++;
                return;
            }
            int level = 0;
            ColorNode node = this.reducibleNodes[0];
            ColorNode[] children;
            while ((children = node.Children) != null)
            {
                // Takes bit 7 - level of red, green and blue (mask 0x010101) and packs them as
                // red<<2 | green<<1 | blue; for example, 0xFF0000 at level 0 gives index 4.
                int index = color >> 7 - level & 65793;
                index |= index >> 7;
                index |= index >> 14;
                index &= 0x7;
                ColorNode child = children[index];
                if (child == null)
                {
                    child = this.CreateNode(level + 1);
                    children[index] = child;
                }
                node = child;
                level++;
            }
            node.RedSum += color >> 16 & 0xff;
            node.GreenSum += color >> 8 & 0xff;
            node.BlueSum += color & 0xff;
            node.PixelCount++;
            // The cache is cleared after a reduction because the leaf just updated may have been
            // merged away.
            if (this.leafCount > this.maxColors)
            {
                while (this.leafCount > this.maxColors)
                {
                    ColorNode reducible;
                    // Finds the deepest level that still holds a reducible node; deepestLevel only
                    // ever decreases.
                    while ((reducible = this.reducibleNodes[this.deepestLevel]) == null)
                    {
                        this.deepestLevel--;
                    }
                    // leafCount drops by the value MergeChildren returns, and the merged node is
                    // popped off its level's stack.
                    this.leafCount -= reducible.MergeChildren();
                    this.reducibleNodes[this.deepestLevel] = reducible.Parent;
                }
                this.lastNode = null;
            }
            else
            {
                this.lastColor = color;
                this.lastNode = node;
            }
        }

        public int GetPaletteIndex(int color)
        {
            // Caches the previous lookup; the starting value -1 matches no 24-bit color.
            if (color == this.lastLookupColor)
            {
                return this.lastIndex;
            }
            int level = 0;
            ColorNode node = this.reducibleNodes[0];
            ColorNode[] children;
            while ((children = node.Children) != null)
            {
                int index = color >> 7 - level & 65793;
                index |= index >> 7;
                index |= index >> 14;
                index &= 0x7;
                ColorNode child = children[index];
                if (child == null)
                {
                    // Starts above the largest possible squared distance, 3 × 255² = 195075, so
                    // the first leaf examined always becomes the best so far.
                    this.bestDistance = 262144;
                    // Searches only the subtree under the node where the path ended, not the whole
                    // tree.
                    node = this.FindNearest(node, color >> 16 & 0xff, color >> 8 & 0xff, color & 0xff, node);
                    break;
                }
                else
                {
                    node = child;
                }
                level++;
            }
            this.lastLookupColor = color;
            // Level holds the palette index that BuildPalette assigned.
            this.lastIndex = node.Level;
            return this.lastIndex;
        }

        int Canvas.IColorSink.ReadIndex(int color)
        {
            return this.GetPaletteIndex(color);
        }

        public int ReadPixel(int red, int green, int blue)
        {
            return this.GetPaletteIndex(red << 16 | green << 8 | blue);
        }

        private ColorNode FindNearest(ColorNode node, int red, int green, int blue, ColorNode best)
        {
            for (int i = 0; i < 8; i++)
            {
                ColorNode child = node.Children[i];
                if (child != null)
                {
                    if (child.Children != null)
                    {
                        best = this.FindNearest(child, red, green, blue, best);
                    }
                    else
                    {
                        int average = child.AverageColor();
                        int dr = red - (average >> 16);
                        int dg = green - (average >> 8 & 0xff);
                        int db = blue - (average & 0xff);
                        // Squared Euclidean distance in RGB; on a tie the earlier leaf is kept.
                        int distance = dr * dr + dg * dg + db * db;
                        if (distance < this.bestDistance)
                        {
                            this.bestDistance = distance;
                            best = child;
                        }
                    }
                }
            }
            return best;
        }

        public int[] GetCount()
        {
            // Built once, on the first request, from the tree as it is at that moment; later calls
            // return the same array.
            if (this.palette == null)
            {
                this.palette = new int[256];
                this.BuildPalette(this.reducibleNodes[0], this.reservedCount);
            }
            return this.palette;
        }

        int[] Canvas.IColorSink.GetBuffer()
        {
            return this.GetCount();
        }

        /// <summary>
        /// Number of palette entries in use: the reserved slots plus one per leaf.
        /// </summary>
        public int GetBuffer()
        {
            return this.reservedCount + this.leafCount;
        }

        int Canvas.IColorSink.GetCount()
        {
            return this.GetBuffer();
        }

        /// <summary>
        /// Walks the tree depth-first in child-index order and returns the next free index; with
        /// reservedCount 2 and three leaves, the leaves get 2, 3 and 4, and 5 is returned.
        /// </summary>
        private int BuildPalette(ColorNode node, int index)
        {
            if (node.Children == null)
            {
                this.palette[index] = node.AverageColor();
                node.Level = index;
                index++;
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    ColorNode child = node.Children[i];
                    if (child != null)
                    {
                        index = this.BuildPalette(child, index);
                    }
                }
            }
            return index;
        }

        private int leafCount;
        private int maxColors;
        private int[] palette;
        private int reservedCount;
        private ColorNode lastNode;
        private int lastIndex;
        private int bestDistance;
        private int deepestLevel = 7;
        /// <summary>
        /// Per-level stacks of non-leaf nodes; index 0 holds the root, where every walk starts.
        /// </summary>
        private ColorNode[] reducibleNodes = new ColorNode[8];
        private int lastColor = -1;
        private int lastLookupColor = -1;
    }
}
