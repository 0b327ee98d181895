using System;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    /// <summary>
    /// Values from one samples record. Flags and Kind stay 0 in version 1 files.
    /// </summary>
    internal sealed class AllocationSiteRef
    {
        public int Samples;

        public int Duration;

        public byte Flags;

        public byte Kind;
        public int Index;

        // What the record's fields hold depends on the file it was read from (ObjectNodeMap.ReadSamples):
        // an allocation's stack site, tick count, index, generation and root kind, or an object's dispose count.
        public int SiteId => Samples;
        public int DisposeCount => Samples;
        public int TickCount => Duration;
        public int AllocationTickCount => Duration;
        public int SnapshotIndex => Duration;
        public int AllocationIndex => Index;
        public byte Generation => Flags;
        public byte RootKind => Kind;
    }
}
