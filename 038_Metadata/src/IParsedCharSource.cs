namespace Metadata
{
    public interface IParsedCharSource
    {
        /// <summary>
        /// The array is exposed by reference, so callers that change its elements change the stored
        /// value.
        /// </summary>
        char[] ParsedValue { get; set; }
    }
}
