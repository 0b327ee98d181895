namespace velnotec.SpeedTrace.Recording
{
    /// <summary>
    /// An event handler for collector events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void CollectorEventsHandler(object sender, TraceState e, string message);
}
