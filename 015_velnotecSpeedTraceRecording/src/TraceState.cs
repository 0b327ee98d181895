namespace velnotec.SpeedTrace.Recording
{
    /// <summary>
    /// Rpresents the states of a SpeedTrace.NET session.
    /// </summary>
    public enum TraceState
    {
        /// <summary>
        /// This is the initial state when a trace session has not been started.
        /// </summary>
        NotStarted,
        /// <summary>
        /// The server has sucessfully attached to the process.
        /// </summary>
        Attached,
        /// <summary>
        /// The trace session is currently paused and waits for further instructions.
        /// </summary>
        Waiting,
        /// <summary>
        /// The session is currently recording an application.
        /// </summary>
        Recording,
        /// <summary>
        /// The session was stopped by the user.
        /// </summary>
        Stopped,
        /// <summary>
        /// The session was detached.
        /// </summary>
        Detached,
        /// <summary>
        /// An error occured.  Use the TraceSession.CollectorEventOccurred event for more information about this error.
        /// </summary>
        Error,
        /// <summary>
        /// The trace is being saved to the disk.
        /// </summary>
        SaveToDiskState,
        /// <summary>
        /// The trace has been saved to the disk.
        /// </summary>
        TraceFileSaved,
    };
}
