/*
 * Packs two strings into a fixed 512-byte configuration block, ASCII-encoded: the path starts at
 * byte 0 and the file name at byte 256. Unused bytes stay zero, so a string shorter than 256
 * characters is followed by a zero byte.
 */
using System;
using System.Data;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    public struct ProfConfig
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 256)] public string szPath;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 256)] public string szFileName;

        public byte[] GetBytes()
        {
            byte[] szPathBytes = System.Text.Encoding.ASCII.GetBytes(szPath);
            byte[] szFileNameBytes = System.Text.Encoding.ASCII.GetBytes(szFileName);

            byte[] configBytes = new byte[512];
            szPathBytes.CopyTo(configBytes, 0);
            szFileNameBytes.CopyTo(configBytes, 256);

            return configBytes;
        }
    }
}
