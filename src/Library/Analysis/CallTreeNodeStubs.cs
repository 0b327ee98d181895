namespace Analysis
{
    // The instrumented call tree's synthetic rows (021's callers create them; none of them is a call site of its own).

    /// <summary>
    /// A contributor group: the row under which CallTreeNode2.Merge(ThreadNodeWrapper) collects the wrappers of
    /// one function (ContributorsControl shows a group with a single wrapper as a leaf).
    /// </summary>
    internal sealed class TargetNodeStub : CallTreeNode2
    {
        public TargetNodeStub() : base(0L) { }
    }

    /// <summary>A namespace header made by VirtualTreeGrouper2 (one per namespace part).</summary>
    internal sealed class ReferenceNodeStub : CallTreeNode2
    {
        public ReferenceNodeStub() : base(0L) { }
    }

    /// <summary>A class header made by VirtualTreeGrouper2 (key "namespace.class").</summary>
    internal sealed class SourceNodeStub : CallTreeNode2
    {
        public SourceNodeStub() : base(0L) { }
    }

    /// <summary>
    /// VirtualTreeGrouper2's "&lt;All Visible Rows&gt;" root: a thread-level node (the grouping passes it where a
    /// ThreadTreeNode goes) into which MergeLeavesInto sums the grouped rows.
    /// </summary>
    internal sealed class SpareNodeStub : ThreadTreeNode
    {
    }
}
