namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Reports the progress of a long-running trace operation.
    /// </summary>
    public delegate void ProgressDelegate(object sender, ProgressInfo args);
}
