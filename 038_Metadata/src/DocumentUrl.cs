namespace Metadata
{
    /// <summary>
    /// Exposes a read-only FolderNode2 Target and nothing else.
    /// </summary>
    public interface DocumentUrl
    {
        FolderNode2 Target { get; }
    }
}
