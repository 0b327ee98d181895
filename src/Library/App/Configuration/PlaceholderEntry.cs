namespace App.Configuration
{
    /// <summary>
    /// The empty row that Add puts in the list; the first value typed into it turns it into a
    /// real rule.
    /// </summary>
    public class PlaceholderEntry : FilterEntry2
    {
        public PlaceholderEntry(NodeKind kind) : base(kind)
        {
        }
    }
}
