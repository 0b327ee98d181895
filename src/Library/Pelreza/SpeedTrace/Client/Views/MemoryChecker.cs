/*
 * Converts the available physical memory from MemoryInfo from bytes to megabytes, either alone or
 * capped by a requested amount.
 */
namespace Pelreza.SpeedTrace.Client.Views {
    [System.Runtime.InteropServices.ComVisible(true)]
    public class MemoryChecker {
        public static decimal GetInitMemoryValue(decimal initVal_MB) {
            double available = (TraceAnalyzer.MemoryInfo.GetAvailablePhysicalMemory()
                        / (1024.0 * 1024.0));
            // Returns the smaller value: asking 4096 MB with 2048 MB free gives 2048.
            return ((decimal)(System.Math.Min(available, ((double)(initVal_MB)))));
        }
        public static decimal GetAvailableMemory() {
            double available = (TraceAnalyzer.MemoryInfo.GetAvailablePhysicalMemory()
                        / (1024.0 * 1024.0));
            return ((decimal)(available));
        }
    }
}
