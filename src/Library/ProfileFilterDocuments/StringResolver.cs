namespace ProfileFilterDocuments
{
    /// <summary>
    /// The data-provider host's string table (log lines, and the remoting object's URI). The first
    /// commit holds neither the table nor the code that names its resource, so it reads as blank:
    /// every offset gives an empty string (README, "Hidden strings").
    /// </summary>
    internal static class StringResolver
    {
        internal static string GetString(int offset)
        {
            return string.Empty;
        }
    }
}
