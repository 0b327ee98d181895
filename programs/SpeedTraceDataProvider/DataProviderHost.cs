namespace ProfileFilterDocuments
{
    /// <summary>
    /// Start of the data-provider host, SpeedTraceDataProvider.exe, which the agent's CollectorSession
    /// launches as "-pid &lt;pid&gt; -port &lt;port&gt; -objectsIdle &lt;n&gt;". It serves until it is
    /// detached or terminated.
    /// </summary>
    internal partial class DataProviderRemotingServer
    {
        private static void Main(string[] args)
        {
            Initialize(args);
        }
    }
}
