/*
 * Disposable reader that fetches header and blob pairs, and writes ranges and module descriptors.
 */
using System;

namespace Metadata
{
    public interface IScopeReader : IDisposable
    {
        bool TryReadBlob(out BlobHeader header, out byte[] blob);

        void Write(RangeView range);

        void Write(ModuleDescriptor module);
    }
}
