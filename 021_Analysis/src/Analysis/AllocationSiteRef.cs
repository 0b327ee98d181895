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
    }
}
