using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
    /// <summary>
    /// Reads the object graph of a managed-objects roots file (.drtmo/.drtmor) for RootPathLoader: the lines of its
    /// "[Site…]" sections, which SnapshotLoader passes over. The file is sectioned text like the rest of it
    /// (SnapshotLoader, DetailRoot): one object a line, tab-separated hex fields
    ///   object address, parent object address (0 = a GC root), type name id, size, generation,
    ///   parent's reference field name id, offset of the reference in the parent, flags (1 = array, 2 = parent is an array).
    /// The collector that writes the file isn't in the repository; this is the plainest layout carrying what
    /// ISimpleNode exposes. Short or malformed lines (a chunk cut mid-line) are skipped.
    /// </summary>
    internal sealed class RootPathResolver
    {
        private readonly Dictionary<ulong, RootPathNode> nodesByAddress = new Dictionary<ulong, RootPathNode>();

        /// <summary>Type (and field) name of a name id (RootPathLoader: the snapshot's name list).</summary>
        public Func<int, string> ResolveNameFunc { get; set; }

        /// <summary>The objects read, by type name id.</summary>
        public Dictionary<int, List<ISimpleNode>> RootsByType { get; } = new Dictionary<int, List<ISimpleNode>>();

        public List<ISimpleNode> LoadRootPaths(Stream stream, RtaProgressInfo progress)
        {
            var nodes = new List<ISimpleNode>();
            double length = Math.Max(1, stream.Length - stream.Position);
            long start = stream.Position;
            string section = "";

            var reader = new StreamReader(stream, Encoding.ASCII, false, 64 * 1024, true);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.TrimEnd('\r', '\0');
                if (line.Length == 0)
                {
                    continue;
                }

                if (line.StartsWith("["))
                {
                    section = line;
                    continue;
                }

                if (!section.StartsWith("[Site"))
                {
                    continue;
                }

                var node = Parse(line);
                if (node == null)
                {
                    continue;
                }

                nodes.Add(node);
                nodesByAddress[node.ObjectAddress] = node;

                List<ISimpleNode> ofType;
                if (!RootsByType.TryGetValue(node.TypeNameId, out ofType))
                {
                    RootsByType[node.TypeNameId] = ofType = new List<ISimpleNode>();
                }
                ofType.Add(node);

                if (progress != null && (nodes.Count & 0xFFF) == 0)
                {
                    progress.SetProgress(Math.Min(1.0, (stream.Position - start) / length));
                }
            }

            return nodes;
        }

        internal ISimpleNode FindNode(ulong address)
        {
            RootPathNode node;
            return nodesByAddress.TryGetValue(address, out node) ? node : null;
        }

        internal string ResolveName(int id)
        {
            return ResolveNameFunc?.Invoke(id) ?? string.Empty;
        }

        private RootPathNode Parse(string line)
        {
            var f = line.Split('\t');
            if (f.Length < 8)
            {
                return null;
            }

            try
            {
                var flags = Hex(f[7]);
                return new RootPathNode(this)
                {
                    ObjectAddress = (ulong)Hex(f[0]),
                    ParentObjectAddress = (ulong)Hex(f[1]),
                    TypeNameId = (int)Hex(f[2]),
                    Size = (uint)Hex(f[3]),
                    Generation = (byte)Hex(f[4]),
                    ParentReferenceFieldNameId = (int)Hex(f[5]),
                    ParentReferenceObjectOffset = (int)Hex(f[6]),
                    IsArray = (flags & 1) != 0,
                    IsParentArray = (flags & 2) != 0,
                    UseObjectAddress = true
                };
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        private static long Hex(string text)
        {
            return (long)ulong.Parse(text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// One object of the roots file: the object referencing it (Parent) leads towards its GC root.
    /// </summary>
    internal sealed class RootPathNode : ISimpleNode
    {
        private readonly RootPathResolver owner;
        private ISimpleNode parent;

        public RootPathNode(RootPathResolver owner)
        {
            this.owner = owner;
        }

        public ISimpleNode Parent => parent;

        /// <summary>A GC root: nothing references it.</summary>
        public bool IsRoot => ParentObjectAddress == 0;

        public bool IsArray { get; set; }
        public bool IsParentArray { get; set; }
        public ulong ObjectAddress { get; set; }
        public ulong ParentObjectAddress { get; set; }
        public int ParentReferenceObjectOffset { get; set; }
        public int TypeNameId { get; set; }
        public string TypeName => owner.ResolveName(TypeNameId);
        public uint Size { get; set; }
        public byte Generation { get; set; }
        public int ParentReferenceFieldNameId { get; set; }
        public string ParentReferenceFieldName => owner.ResolveName(ParentReferenceFieldNameId);
        public bool UseObjectAddress { get; set; }

        /// <summary>Finds the referencing object among the objects read (a parent the file lacks stays null).</summary>
        public void ResolveLinks()
        {
            parent = IsRoot ? null : owner.FindNode(ParentObjectAddress);
        }

        /// <summary>
        /// The path from this object to its root (this first, the root last), at most <paramref name="maxDepth"/>
        /// objects. Without <paramref name="includeInstances"/> the arrays on the way are stepped over (the path
        /// goes from an element to the object holding the array), as RootSiteTree keys its sites.
        /// </summary>
        public List<ISimpleNode> GetRootPath(bool includeInstances, int maxDepth)
        {
            var path = new List<ISimpleNode>();
            var seen = new HashSet<ulong>();
            for (ISimpleNode node = this; node != null && path.Count < maxDepth; node = node.Parent)
            {
                if (!seen.Add(node.ObjectAddress))
                {
                    break;
                }

                if (includeInstances || !node.IsArray || node == this)
                {
                    path.Add(node);
                }
            }

            return path;
        }

        /// <summary>True when this object's path to its root has the same types and fields as <paramref name="sitePath"/>.</summary>
        public bool HasEqualPath(List<ISimpleNode> sitePath, int gcRootMaxDepth)
        {
            return sitePath != null && RootSiteTree.SameKey(GetRootPath(true, gcRootMaxDepth), sitePath);
        }

        public bool Equals(ISimpleNode other)
        {
            return other != null && other.ObjectAddress == ObjectAddress;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ISimpleNode);
        }

        public override int GetHashCode()
        {
            return ObjectAddress.GetHashCode();
        }

        public override string ToString()
        {
            return TypeName + " @" + ObjectAddress.ToString("X");
        }
    }
}
