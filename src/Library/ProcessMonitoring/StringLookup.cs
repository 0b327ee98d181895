namespace ProcessMonitoring
{
    /// <summary>
    /// The agent library's own string table. Its texts, and the name of the resource that holds
    /// them, are hidden and not in the first commit: every id reads as the blank placeholder
    /// reads, an empty string.
    /// </summary>
    internal static class StringLookup
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }

        internal static string GetString(int id)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The same hidden table under the other name the session code reads it by.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(int id)
        {
            return StringLookup.GetString(id);
        }
    }
}
