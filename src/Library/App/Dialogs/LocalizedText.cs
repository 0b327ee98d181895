namespace App.Dialogs
{
    /// <summary>
    /// The agent's own string table, its command words among them. Its texts, and the name of
    /// the resource that holds them, are hidden and not in the first commit: every id reads as
    /// the blank placeholder reads, an empty string.
    /// </summary>
    internal static class LocalizedText
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}
