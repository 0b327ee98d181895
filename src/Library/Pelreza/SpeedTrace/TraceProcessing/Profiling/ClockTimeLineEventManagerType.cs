namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// What a clock timeline records per time slot: own time per thread and method (Time), with
    /// call stack and call counts as well (TimeAndFrequencies), the running call stacks
    /// (ProvideCallstacks), or sampled stacks (StackSampling).
    /// </summary>
    public enum ClockTimeLineEventManagerType
    {
        Time,
        TimeAndFrequencies,
        ProvideCallstacks,
        StackSampling,
    }
}
