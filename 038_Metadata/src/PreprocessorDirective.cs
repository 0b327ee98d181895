namespace Metadata
{
    /// <summary>
    /// Stored as a byte, with values following declaration order from Invalid at 0 to Line at 12.
    /// Inserting a member shifts every later value, and Invalid is what an unset field holds.
    /// </summary>
    public enum PreprocessorDirective : byte
    {
        /// <summary>
        /// Invalid directive.
        /// </summary>
        Invalid,

        /// <summary>
        /// Region.
        /// </summary>
        Region,

        /// <summary>
        /// Endregion.
        /// </summary>
        Endregion,

        /// <summary>
        /// if.
        /// </summary>
        If,

        /// <summary>
        /// endif.
        /// </summary>
        Endif,

        /// <summary>
        /// elif.
        /// </summary>
        Elif,

        /// <summary>
        /// else.
        /// </summary>
        Else,

        /// <summary>
        /// define.
        /// </summary>
        Define,

        /// <summary>
        /// undef.
        /// </summary>
        Undef,

        /// <summary>
        /// error.
        /// </summary>
        Error,

        /// <summary>
        /// warning.
        /// </summary>
        Warning,

        /// <summary>
        /// pragma.
        /// </summary>
        Pragma,

        /// <summary>
        /// line.
        /// </summary>
        Line,
    }
}
