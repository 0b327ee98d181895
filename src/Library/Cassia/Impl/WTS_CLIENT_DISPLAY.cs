/*
 * Holds the client display's horizontal and vertical resolution plus its colour depth value.
 */
using System.Runtime.InteropServices;

namespace Cassia.Impl
{
    [ComVisible(true)]
    public struct WTS_CLIENT_DISPLAY
    {
        public int HorizontalResolution;
        public int VerticalResolution;
        public int ColorDepth;
    }
}
