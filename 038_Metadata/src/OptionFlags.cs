using System;

namespace Metadata
{
    /// <summary>
    /// Each member is a single bit, so any combination can be ORed together. For example, Readable
    /// | Writable = 3.
    /// </summary>
    [Flags]
    public enum OptionFlags
    {
        None = 0,
        Readable = 1,
        Writable = 2,
        Executable = 4,
        Hidden = 8,
        System = 16,
        Archive = 32,
        Compressed = 64,
        Encrypted = 128,
        Temporary = 256,
        Sparse = 512,
        Offline = 1024
    }
}
