using Pelreza.SpeedTracePro.TraceAnalyzer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Trial of a recording filter built the given way on the loaded trace (ToolsOptions.TestFilters; written from
    /// its call, which reads the result's savings).
    /// </summary>
    public delegate OptimizedFilterResult OptimizedRecordingFilterDelegate(FilterGenerationType generationType, FilterInclusionExclusionType inclusionExclusionType);
}
