using System;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// kernel32 GlobalMemoryStatus layout of a 32-bit process (sizes are 4-byte SIZE_T values);
    /// MEMORYSTATUS2 is the 64-bit one.
    /// </summary>
    [ComVisible(true)]
    public struct MEMORYSTATUS
    {
        public UInt32 dwLength;

        public UInt32 dwMemoryLoad;

        public UInt32 dwTotalPhys;

        public UInt32 dwAvailPhys;

        public UInt32 dwTotalPageFile;

        public UInt32 dwAvailPageFile;

        public UInt32 dwTotalVirtual;

        public UInt32 dwAvailVirtual;
    }
}
