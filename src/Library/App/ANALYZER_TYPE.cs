namespace App
{
    /// <summary>The values of SpeedTraceConfiguration.TraceAnalyzerType (0 picks on its own, see TraceLauncher).</summary>
    public static class ANALYZER_TYPE
    {
        public const int AUTO = 0;
        public const int SERVER = 1;
        public const int RTA = 2;
    }
}
