namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>Date formats the views give their absolute-time cells (written from FindResultsTraceView's calls).</summary>
    public static class LocalizationInformation
    {
        /// <summary>A US-culture date and time with milliseconds, e.g. "12/13/2026 03:24:15.250 PM".</summary>
        public const string DateTimeUSCultureFormatWithFraction = "MM/dd/yyyy hh:mm:ss.fff tt";
    }
}
