namespace Metadata
{
    /// <summary>
    /// Ready is zero, so a default-initialised value reads as Ready.
    /// </summary>
    internal enum LoadMode2
    {
        Ready = 0,
        Pending = 1,
        Failed = 2
    }
}
