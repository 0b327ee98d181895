using System.Collections.Generic;

namespace App.Resources
{
    /// <summary>
    /// A row value of the control library's trees. In the memory function browser: the root,
    /// a namespace, a class or a function, with the calls and trace data recorded below it and
    /// whether it is to be instrumented (Usage: -1 no choice of its own, 0 excluded, 1
    /// included). In a bitmap cell: a button (copy up, copy down, highlight) and its text.
    /// </summary>
    public class CellItem
    {
        public enum CellKind
        {
            Root,
            Namespace,
            Class,
            Function,
            CopyUp,
            CopyDown,
            HighlightDimension
        }

        public CellItem(string name, string path, CellKind kind, bool isPublic)
        {
            Name = name;
            Path = path;
            CellType = kind;
            IsPublic = isPublic;
            Usage = -1;
            Children = new List<CellItem>();
        }

        public string Name { get; set; }

        public string Path { get; set; }

        public CellKind CellType { get; set; }

        public bool IsPublic { get; set; }

        public CellItem Parent { get; set; }

        public List<CellItem> Children { get; }

        public long NumberOfHits { get; set; }

        public long DataTraceLen { get; set; }

        public int Usage { get; set; }

        /// <summary>For a button cell: whether it shows its sort symbol instead of its own.</summary>
        public bool Criteria { get; set; }

        /// <summary>The text a cell shows beside its symbol.</summary>
        public string Contents
        {
            get { return Name ?? string.Empty; }
        }

        /// <summary>The dotted names of the namespaces from the root down to this row (this one included).</summary>
        public string BasePath
        {
            get
            {
                var names = new List<string>();
                for (CellItem item = this; item != null && item.CellType != CellKind.Root; item = item.Parent)
                    if (item.CellType == CellKind.Namespace)
                        names.Insert(0, item.Name);
                return string.Join(".", names);
            }
        }

        /// <summary>
        /// The function pattern the row stands for: "*" for the root, "Namespace.Class.*" for a
        /// container, "Namespace.Class.Function" for a function.
        /// </summary>
        public string FullName
        {
            get
            {
                if (CellType == CellKind.Root)
                    return "*";
                var names = new List<string>();
                for (CellItem item = this; item != null && item.CellType != CellKind.Root; item = item.Parent)
                    if (!string.IsNullOrEmpty(item.Name))
                        names.Insert(0, item.Name);
                string path = string.Join(".", names);
                return CellType == CellKind.Function ? path : (path.Length > 0 ? path + ".*" : "*");
            }
        }

        /// <summary>The topmost row of the tree this row stands in.</summary>
        public CellItem RootTableClone
        {
            get
            {
                CellItem item = this;
                while (item.Parent != null)
                    item = item.Parent;
                return item;
            }
        }

        /// <summary>The child of that name (for functions, also of that metadata token), or null.</summary>
        public CellItem hasNeededInfo(string name, long metadataToken)
        {
            foreach (CellItem child in Children)
            {
                var leaf = child as TAControlLibrary.FunctionLeafNode;
                if (leaf != null && leaf.Info.MetadataToken != metadataToken)
                    continue;
                if (child.Name == name)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Recounts the calls and trace data from the functions up, leaving out the functions that
        /// are excluded, themselves or through the nearest row above with a choice.
        /// </summary>
        public void InfoChanged()
        {
            Recount(Usage != 0);
        }

        private void Recount(bool included)
        {
            var leaf = this as TAControlLibrary.FunctionLeafNode;
            if (leaf != null)
            {
                NumberOfHits = included ? leaf.Info.NumberOfHits : 0;
                DataTraceLen = included ? leaf.Info.DataTraceLen : 0;
                return;
            }
            long hits = 0, data = 0;
            foreach (CellItem child in Children)
            {
                child.Recount(child.Usage >= 0 ? child.Usage == 1 : included);
                hits += child.NumberOfHits;
                data += child.DataTraceLen;
            }
            NumberOfHits = hits;
            DataTraceLen = data;
        }

        public override string ToString()
        {
            return Contents;
        }
    }
}
