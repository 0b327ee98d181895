namespace Metadata
{
    /// <summary>
    /// Unknown is zero, so an unset value reads as Unknown. The other kinds number consecutively
    /// from Module (1) to Namespace (12).
    /// </summary>
    public enum ItemKind : int
    {
        Unknown = 0,
        Module = 1,
        Class,
        Interface,
        Method,
        Field,
        Property,
        Event,
        Parameter,
        Local,
        Scope,
        Document,
        Namespace,
    }
}
