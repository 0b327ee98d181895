namespace Metadata
{
    /// <summary>
    /// The recording library's own string table. Its texts, and the name of the resource that
    /// holds them, are hidden and not in the first commit: every id reads as the blank
    /// placeholder reads, an empty string.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string ReadString(int offset)
        {
            return string.Empty;
        }
    }
}
