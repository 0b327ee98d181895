/*
 * Holds one process record: its session, its process ID, its name marshaled from a native string,
 * and a raw SID pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Cassia.Impl
{
    [ComVisible(true)]
    public struct WTS_PROCESS_INFO
    {
        public int SessionId;

        public int ProcessId;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string ProcessName;

        public IntPtr UserSid;
    }
}
