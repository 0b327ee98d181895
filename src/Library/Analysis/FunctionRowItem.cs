using System.Collections.Generic;

namespace Analysis
{
    /// <summary>
    /// A group row of a sampled call tree (CallTreeFilter): a thread, namespace or class that holds the
    /// function nodes grouped under it and sums their times.
    /// </summary>
    internal sealed class FunctionRowItem : CallTreeNode4
    {
        public FunctionRowItem(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public List<CallTreeNode4> ChildNodes => Children;

        public override string ToString() => Name ?? string.Empty;
    }
}
