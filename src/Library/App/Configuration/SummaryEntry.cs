namespace App.Configuration
{
    /// <summary>
    /// The last row of the default layout: every function that no rule above names. It is
    /// included or excluded as the opposite of the last rule that decides, and is saved as the
    /// final catch-all rule.
    /// </summary>
    public class SummaryEntry : FilterEntry2
    {
        public SummaryEntry(NodeKind kind) : base(kind)
        {
            FunctionPattern = "*";
            IsIncluded = true;
        }
    }
}
