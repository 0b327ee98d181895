namespace Metadata
{
    /// <summary>
    /// A value type pairing a private SymbolToken with an int offset, copied on assignment.
    /// </summary>
    public struct SourceLocation2
    {
        private System.Diagnostics.SymbolStore.SymbolToken token;
        private int offset;
    }
}
