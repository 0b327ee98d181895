namespace Pelreza.WinFramework.DataProvider.WMIQueries
{
    public class PerfCounterProcessIdProvider
    {
        /// <summary>
        /// Stands in a performance counter path for the counter instance of the traced process.
        /// </summary>
        public const string ProcessNameFlag = "<ProcessName>";
    }
}
