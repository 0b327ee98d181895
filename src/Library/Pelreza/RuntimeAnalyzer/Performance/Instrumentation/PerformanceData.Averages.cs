namespace Pelreza.RuntimeAnalyzer.Performance.Instrumentation
{
    // PerformanceData's derived values its callers read (FocusedTraceControl).
    public partial class PerformanceData
    {
        /// <summary>Clock time a call takes on average (total clock time over the calls; 0 without calls).</summary>
        public long AverageLength => NumberOfCalls == 0 ? 0 : ClockTotalTime / NumberOfCalls;

        /// <summary>A record summed over all threads (it carries no thread: ThreadID 0).</summary>
        public bool IsMerged => ThreadID == 0;
    }
}
