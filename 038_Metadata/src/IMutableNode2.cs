namespace Metadata
{
    /// <summary>
    /// Adds a read-only IsLocked flag and a settable Parent NodeContainer to IAnnotated.
    /// </summary>
    public interface IMutableNode2 : IAnnotated
    {
        bool IsLocked
        {
            get;
        }

        NodeContainer Parent
        {
            get; set;
        }
    }
}
