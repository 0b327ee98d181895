/*
 * Declares the kernel32 GetDiskFreeSpaceEx import. It fills in the available, total and total-free
 * byte counts for a directory's volume and returns false on failure.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Migration
{
    [ComVisible(true)]
    public static class Win32
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool GetDiskFreeSpaceEx(string lpDirectoryName,
            out Int64 lpFreeBytesAvailable,
            out Int64 lpTotalNumberOfBytes,
            out Int64 lpTotalNumberOfFreeBytes);
    }
}
