using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Pelreza.Common
{
    /// <summary>
    /// Reads the socket addresses that the network event records hold as raw Windows sockaddr
    /// structures (sockaddr_in or sockaddr_in6, 28 bytes).
    /// </summary>
    public static class ConversionHelper
    {
        private const short AfInet = 2;
        private const short AfInet6 = 23;

        /// <summary>
        /// The address of a sockaddr structure; IPAddress.None when its family is neither IPv4 nor IPv6.
        /// </summary>
        public static IPAddress ConvertSockAddrPtrToIPAddress(IntPtr sockAddr)
        {
            short family = Marshal.ReadInt16(sockAddr);
            if (family == AfInet)
            {
                byte[] address = new byte[4];
                Marshal.Copy(sockAddr + 4, address, 0, address.Length);
                return new IPAddress(address);
            }
            if (family == AfInet6)
            {
                byte[] address = new byte[16];
                Marshal.Copy(sockAddr + 8, address, 0, address.Length);
                return new IPAddress(address, (uint)Marshal.ReadInt32(sockAddr + 24));
            }
            return IPAddress.None;
        }
    }
}
