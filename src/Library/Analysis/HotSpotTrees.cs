/*
 * Holds the call-tree roots kept for hot-spot results, with the compare and working roots as
 * public fields and the rest behind properties; ReferenceTree can be set only within this
 * assembly.
 */
namespace Analysis;

internal sealed class HotSpotTrees
{
    public CallTreeNode4 CompareRoot;

    public CallTreeNode4 WorkingRoot;

    private CallTreeNode4 hotSpotRoot;

    private CallTreeNode4 hotSpotRootWithCompare;

    private CallTreeNode4 referenceTree;

    public CallTreeNode4 HotSpotRoot
    {
        get
        {
            return hotSpotRoot;
        }
        set
        {
            hotSpotRoot = value;
        }
    }

    public CallTreeNode4 HotSpotRootWithCompare
    {
        get
        {
            return hotSpotRootWithCompare;
        }
        set
        {
            hotSpotRootWithCompare = value;
        }
    }

    public CallTreeNode4 ReferenceTree
    {
        get
        {
            return referenceTree;
        }
        internal set
        {
            referenceTree = value;
        }
    }

    /// <summary>
    /// Every root except ReferenceTree gets its own new empty node, so callers can use them without
    /// null checks, while ReferenceTree stays null until set.
    /// </summary>
    public HotSpotTrees()
    {
        HotSpotRoot = new CallTreeNode4();
        CompareRoot = new CallTreeNode4();
        WorkingRoot = new CallTreeNode4();
        HotSpotRootWithCompare = new CallTreeNode4();
        ReferenceTree = null;
    }
}
