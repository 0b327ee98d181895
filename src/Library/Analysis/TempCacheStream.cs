using System.IO;

namespace Analysis
{
    /// <summary>
    /// A scratch stream over a temporary file, removed when the stream is closed: RootPathLoader copies a roots
    /// file into it chunk by chunk and parses it from the start, without holding the whole file in memory.
    /// </summary>
    internal sealed class TempCacheStream : FileStream
    {
        public TempCacheStream()
            : base(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 1024 * 1024, FileOptions.DeleteOnClose)
        {
        }
    }
}
