/*
 * Holds memory status as a sequential record: a length, a load value, then 64-bit totals and
 * available amounts for physical memory, the page file and virtual memory.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    [ComVisible(true)]
    public struct MEMORYSTATUS2
    {
        public UInt32 dwLength;

        public UInt32 dwMemoryLoad;

        public Int64 dwTotalPhys;

        public Int64 dwAvailPhys;

        public Int64 dwTotalPageFile;

        public Int64 dwAvailPageFile;

        public Int64 dwTotalVirtual;

        public Int64 dwAvailVirtual;
    }
}
