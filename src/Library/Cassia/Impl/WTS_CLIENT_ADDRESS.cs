/*
 * Holds a client address family plus a fixed, inline 20-byte buffer of raw address bytes.
 */
using System.Runtime.InteropServices;

namespace Cassia.Impl
{
    [ComVisible(true)]
    public struct WTS_CLIENT_ADDRESS
    {
        public int AddressFamily;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] Address;
    }
}
