namespace App.Configuration
{
    /// <summary>
    /// The row layouts of the filter editor: Default (include/exclude rules above a summary row),
    /// Compact (rules in numbered groups), Custom, Wide (rules under coloured layers) and Tall
    /// (optimization rules with a factor).
    /// </summary>
    public enum NodeKind
    {
        Default,
        Compact,
        Custom,
        Wide,
        Tall
    }
}
