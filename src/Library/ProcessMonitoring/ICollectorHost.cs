namespace ProcessMonitoring
{
    /// <summary>
    /// What a helper tool's progress is reported to.
    /// </summary>
    public interface ICollectorHost
    {
        ProgressItem BeginProgress(string text);
    }

    /// <summary>
    /// The session a performance monitor samples for.
    /// </summary>
    public interface ISessionStateHandler
    {
    }

    public delegate void TraceStartedHandler(CollectorSession session);

    public delegate void TraceStoppedHandler(CollectorSession session);
}
