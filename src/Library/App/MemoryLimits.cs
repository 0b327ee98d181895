using System;

namespace App
{
    /// <summary>The physical memory free on this machine, which bounds a trace buffer.</summary>
    public static class MemoryLimits
    {
        private const decimal Megabyte = 1024m * 1024m;

        /// <summary>Free physical memory in megabytes; 0 where the system does not tell.</summary>
        public static decimal GetAvailableMemory()
        {
            try
            {
                return Math.Floor(new Microsoft.VisualBasic.Devices.ComputerInfo().AvailablePhysicalMemory / Megabyte);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static decimal GetAvailableMegabytes()
        {
            return GetAvailableMemory();
        }

        public static decimal GetAvailableMemoryInMegabytes()
        {
            return GetAvailableMemory();
        }

        /// <summary>A buffer size in megabytes, rounded up to a whole megabyte (at least one).</summary>
        public static decimal AlignBufferSize(decimal megabytes)
        {
            return Math.Max(1, Math.Ceiling(megabytes));
        }
    }
}
