/*
 * Reads the physical memory now available, in bytes, through the kernel32 GlobalMemoryStatus call,
 * and falls back to the Visual Basic ComputerInfo reading when that library cannot be loaded.
 */
namespace Pelreza.SpeedTrace.TraceAnalyzer {
    [System.Runtime.InteropServices.ComVisible(true)]
    public class MemoryInfo {
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern void GlobalMemoryStatus(ref MEMORYSTATUS lpBuffer);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern void GlobalMemoryStatus(ref MEMORYSTATUS2 lpBuffer);
        public static long GetAvailablePhysicalMemory() {
            try {
                return GetAvailablePhysicalMemoryFromKernel();
            }
            catch (System.DllNotFoundException) {
                // No kernel32 (Mono off Windows): the framework's own reading of the available memory.
                return (long)new Microsoft.VisualBasic.Devices.ComputerInfo().AvailablePhysicalMemory;
            }
        }

        private static long GetAvailablePhysicalMemoryFromKernel() {
            // IntPtr.Size is 4 in a 32-bit process, which gets the MEMORYSTATUS layout; any other
            // size uses MEMORYSTATUS2, and the struct type passed selects the GlobalMemoryStatus
            // overload.
            switch (System.IntPtr.Size) {
                case 4: {
                    MEMORYSTATUS mem = new MEMORYSTATUS();
                    GlobalMemoryStatus(ref mem);
                    return mem.dwAvailPhys;
                }
                default: {
                    MEMORYSTATUS2 mem2 = new MEMORYSTATUS2();
                    GlobalMemoryStatus(ref mem2);
                    return (mem2.dwAvailPhys);
                }
            }
        }
    }
}
