/*
 * Holds one session's ID, its station name marshaled from a platform string pointer, and its
 * state.
 */
using System.Runtime.InteropServices;

namespace Cassia.Impl
{
    [ComVisible(true)]
    public struct WTS_SESSION_INFO
    {
        public int SessionID;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string WinStationName;

        public ConnectionState State;
    }
}
