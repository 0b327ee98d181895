namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// An entry of a FilterList: trace filters (FilterEntry) and profile filters (ProfileFilterEntry).
    /// </summary>
    public interface IFilterEntry
    {
        bool IsActive { get; }
        bool IsComplexType { get; }
        bool ExpandAncestors { get; set; }
        object Clone();
    }
}
