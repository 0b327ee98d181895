namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
    /// <summary>
    /// An item that knows its own depth in the call hierarchy, which a tree uses instead of its
    /// row level when it shifts rows by the items' depth (VirtualTreeEx.UseItemShiftCriteria).
    /// </summary>
    public interface IHierachyNode
    {
        int Level { get; }
    }
}
