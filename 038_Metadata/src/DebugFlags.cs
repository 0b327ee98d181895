using System;

namespace Metadata
{
    /// <summary>
    /// Each option is one bit, so any set of them fits in one int.
    /// </summary>
    [Flags]
    public enum DebugFlags
    {
        None = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 4,
        Option4 = 8,
        Option5 = 16, // 0x00000010
        Option6 = 32, // 0x00000020
        Option7 = 64, // 0x00000040
        Option8 = 128, // 0x00000080
        Option9 = 256, // 0x00000100
        Option10 = 512, // 0x00000200
        Option11 = 1024, // 0x00000400
        Option12 = 2048, // 0x00000800
        Option13 = 4096, // 0x00001000
        Option14 = 8192, // 0x00002000
        Option15 = 16384, // 0x00004000
        Option16 = 32768, // 0x00008000
        Option17 = 65536, // 0x00010000
        /// <summary>
        /// The four lowest options together, 1 + 2 + 4 + 8 = 15.
        /// </summary>
        AllLowBits = Option1 | Option2 | Option3 | Option4, // 0x0000000F
        /// <summary>
        /// The top bit of an int. As a signed value it is negative, so tests should use a mask
        /// rather than compare with zero.
        /// </summary>
        SignBit = int.MinValue, // 0x80000000
    }
}
