using System.Collections.Generic;
using System.Linq;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
    /// <summary>
    /// The GC root sites: objects whose paths to their roots pass the same types through the same fields share a
    /// site. A tree keyed from the root end (sites under one root share their first levels); the tree's own
    /// root holds the site ids. A site keeps the first path added for it (TypeRefPath: the object first, the root last).
    /// </summary>
    internal sealed class RootSiteTree
    {
        private readonly Dictionary<long, RootSiteTree> children = new Dictionary<long, RootSiteTree>();
        private int lastSiteId;

        public int SiteId { get; private set; }

        public List<ISimpleNode> TypeRefPath { get; private set; }

        /// <summary>Returns the site of <paramref name="path"/> (a GetRootPath result), making it on first use.</summary>
        public RootSiteTree AddRootPath(List<ISimpleNode> path)
        {
            lock (children)
            {
                var node = this;
                foreach (var key in Keys(path))
                {
                    RootSiteTree child;
                    if (!node.children.TryGetValue(key, out child))
                    {
                        node.children[key] = child = new RootSiteTree();
                    }
                    node = child;
                }

                if (node.SiteId == 0)
                {
                    node.SiteId = ++lastSiteId;
                    node.TypeRefPath = path;
                }

                return node;
            }
        }

        /// <summary>The site of <paramref name="path"/>, or null when no such path was added.</summary>
        public RootSiteTree FindPath(List<ISimpleNode> path)
        {
            lock (children)
            {
                var node = this;
                foreach (var key in Keys(path))
                {
                    if (!node.children.TryGetValue(key, out node))
                    {
                        return null;
                    }
                }

                return node.SiteId == 0 ? null : node;
            }
        }

        public void Clear()
        {
            lock (children)
            {
                children.Clear();
                lastSiteId = 0;
            }
        }

        internal static bool SameKey(List<ISimpleNode> first, List<ISimpleNode> second)
        {
            return Keys(first).SequenceEqual(Keys(second));
        }

        /// <summary>Type and referencing field of each non-array step, from the root to the object.</summary>
        private static IEnumerable<long> Keys(List<ISimpleNode> path)
        {
            if (path == null)
            {
                yield break;
            }

            for (int i = path.Count - 1; i >= 0; i--)
            {
                var node = path[i];
                if (node.IsArray && i > 0)
                {
                    continue;
                }

                yield return ((long)node.TypeNameId << 32) | (uint)node.ParentReferenceFieldNameId;
            }
        }
    }
}
