namespace IconExtractorExample
{
    /// <summary>The two shell icon sizes IconExtractor.Extract chooses between (written from its calls).</summary>
    public enum IconSize
    {
        Small,
        Large
    }
}
