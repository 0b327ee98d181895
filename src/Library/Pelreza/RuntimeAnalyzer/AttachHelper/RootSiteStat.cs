namespace Pelreza.RuntimeAnalyzer.AttachHelper
{
    /// <summary>
    /// The totals of one GC root site over the objects it holds (RootPathLoader sums them per site; the root
    /// list's chunk runner makes one per object): objects and their size, ages (relative to the last snapshot;
    /// MinAge starts at int.MaxValue when the first object had no allocation record), dispose and event-handler
    /// counts, performance warnings.
    /// </summary>
    public class RootSiteStat : IRootSiteStat
    {
        public int Count { get; set; }
        public int DisposedObjectsCount { get; set; }
        public int DisposeCount { get; set; }
        public int EventHandlerRootedCount { get; set; }
        public int PerformanceWarningCount { get; set; }
        public uint Size { get; set; }
        public int MinAge { get; set; }
        public int MaxAge { get; set; }
        public long SumAge { get; set; }
        public int SiteId { get; set; }
        public string RootPath { get; set; }

        public override string ToString()
        {
            return "Root site " + SiteId + ": " + Count + " object(s), " + Size + " bytes";
        }
    }
}
