/*
 * Holds combinable flags; each value is a distinct single bit, so options can be OR-ed together.
 */
using System;
using System.Runtime.InteropServices;

namespace Cassia
{
    [Flags]
    [ComVisible(true)]
    public enum RemoteMessageBoxOptions
    {
        None = 0,
        RightAligned = 524288,
        RtlReading = 1048576,
        SetForeground = 65536,
        TopMost = 262144
    }
}
