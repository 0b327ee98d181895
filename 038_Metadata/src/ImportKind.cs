namespace Metadata
{
    /// <summary>
    /// Byte-sized, and Default is also what an unset field holds.
    /// </summary>
    public enum ImportKind : byte
    {
        /// <summary> value mapped to integer 0.</summary>
        Default,
        
        /// <summary> value mapped to integer 1.</summary>
        Alias,
        
        /// <summary> value mapped to integer 2.</summary>
        Wildcard,
    }
}
