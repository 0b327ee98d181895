namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    /// <summary>
    /// Texts of the source lookup (the "strL" class no part holds; written from MethodSourceManager3's calls).
    /// The search path prefix is the symbol server form MethodSourceManager2 writes literally ("SRV*" + folder);
    /// the trace log line is a hidden text, blank.
    /// </summary>
    internal static class strL
    {
        public const string CMN_PDB_SEARCH_PATH_PREFIX = "SRV*";
        public const string CMN_DISCARD_SOURCE_FILTER_CACHE = "";
    }
}
