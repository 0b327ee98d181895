namespace Analysis
{
    /// <summary>
    /// The analyzer's tuning values that no options page shows (021 reads them; none of its files declares them).
    /// </summary>
    internal static class RtaConfig
    {
        /// <summary>
        /// The GC root list's "Warnings Only" filter keeps the root sites holding more objects than this. No file
        /// gives the shipped value; 1 (a site rooting more than one object) is this build's choice.
        /// </summary>
        public static int ManagementMinRootCount { get; set; } = 1;
    }
}
