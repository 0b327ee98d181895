namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Polled by long-running trace operations; true stops the operation.
    /// </summary>
    public delegate bool WasCanceledDelegate(object sender);
}
