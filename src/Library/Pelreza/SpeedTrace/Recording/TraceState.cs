namespace Pelreza.SpeedTrace.Recording
{
    /// <summary>
    /// Trace state that is emitted by the trace collector.
    /// </summary>
    public enum TraceState
    {
        /// <summary>
        /// Not started.
        /// </summary>
        NotStarted = 0,
        /// <summary>
        /// Attached to the target process.
        /// </summary>
        Attached = 1,
        /// <summary>
        /// Waiting for unpausing the target process.
        /// </summary>
        Waiting = 2,
        /// <summary>
        /// Recording trace data.
        /// </summary>
        Recording = 3,
        /// <summary>
        /// Recording stopped.
        /// </summary>
        Stopped = 4,
        /// <summary>
        /// Detached from the target process.
        /// </summary>
        Detached = 5,
        /// <summary>
        /// Error event.
        /// </summary>
        Error = 6,
        /// <summary>
        /// Saving trace data to disk.
        /// </summary>
        SaveToDiskState = 7,
        /// <summary>
        /// Trace data saving to disk finished.
        /// </summary>
        TraceFileSaved = 8,
        /// <summary>
        /// Information message.
        /// </summary>
        Info = 10,
        /// <summary>
        /// Instrumentating.
        /// </summary>
        Instrumentation = 11,
        /// <summary>
        /// Stopping.
        /// </summary>
        Stopping = 12,
        /// <summary>
        /// Write heap.
        /// </summary>
        FetchingHeap = 13,
        // The studio's names for the states (029 TraceSessionsView); the last four are its own.
        TS_STARTING = Waiting,
        TS_ATTACHED = Attached,
        TS_RECORDING = Recording,
        TS_STOPPED = Stopped,
        TS_DETACHED = Detached,
        TS_INVALID = Error,
        TS_INSTRUMENTING_DLL = Instrumentation,
        TS_STOPPING = Stopping,
        TS_ATTACHING = 14,
        TS_PAUSED = 15,
        TS_DONE = 16,
        Canceled = 17
    }

    /// <summary>
    /// Event handler that is raised when the trace state changes.
    /// </summary>
    /// <param name="sender">The trace collector instance.</param>
    /// <param name="e">New trace state.</param>
    /// <param name="message">Additional text message that can give more information about the state.</param>
    public delegate void CollectorEventsHandler(object sender, TraceState e, string message);
}
