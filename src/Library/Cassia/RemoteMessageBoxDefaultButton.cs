/*
 * Selects the default button; the values step by 256, matching the Win32 MB_DEFBUTTON flags.
 */
using System.Runtime.InteropServices;

namespace Cassia
{
    [ComVisible(true)]
    public enum RemoteMessageBoxDefaultButton
    {
        Button1 = 0,
        Button2 = 256,
        Button3 = 512,
        Button4 = 768
    }
}
