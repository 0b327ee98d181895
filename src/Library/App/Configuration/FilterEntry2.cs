using Pelreza.Controls.TreeListEditor;

namespace App.Configuration
{
    /// <summary>
    /// One rule of the filter editor: a function pattern and module path that are included or
    /// excluded, with its place in the list, its group, its layer and, for optimization rules, a
    /// factor. The editor and its layered subclass name some fields differently (Index and
    /// SortOrder, Layer and LayerName, FunctionPattern and ItemValue, ModulePath and ItemType);
    /// each pair is one value.
    /// </summary>
    public class FilterEntry2
    {
        public FilterEntry2(NodeKind kind)
        {
            Kind = kind;
            Factor = 1.0;
        }

        public NodeKind Kind { get; }

        public int ID { get; set; }

        /// <summary>Position in the list; the editor sorts by it.</summary>
        public int Index { get; set; }

        public int SortOrder
        {
            get { return Index; }
            set { Index = value; }
        }

        public bool IsIncluded { get; set; }

        public bool IsExcluded { get; set; }

        /// <summary>Group number of the compact layout; 0 stands for the excluded rules.</summary>
        public byte Group { get; set; }

        public string FunctionPattern { get; set; }

        public string ItemValue
        {
            get { return FunctionPattern; }
            set { FunctionPattern = value; }
        }

        public string ModulePath { get; set; }

        public string ItemType
        {
            get { return ModulePath; }
            set { ModulePath = value; }
        }

        public string Layer { get; set; }

        public string LayerName
        {
            get { return Layer; }
            set { Layer = value; }
        }

        /// <summary>The layer row this rule stands under in the wide layout, if any.</summary>
        public LayerGroup Parent { get; set; }

        public double Factor { get; set; }

        public OptimizationType OptimizationType { get; set; }

        /// <summary>The pattern and module as the rows show them.</summary>
        public string DisplayText
        {
            get { return ((FunctionPattern ?? string.Empty) + " " + (ModulePath ?? string.Empty)).Trim(); }
        }

        /// <summary>DisplayText in lower case, which the search box matches against.</summary>
        public string SearchText
        {
            get { return DisplayText.ToLower(); }
        }
    }
}
