namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Marks the views that draw the trace over time (system events, user marks); the main window
    /// keeps their ranges in step (FormMain.NotifyTimeRange). Nothing is called through it.
    /// </summary>
    public interface ITimelineView
    {
    }
}
