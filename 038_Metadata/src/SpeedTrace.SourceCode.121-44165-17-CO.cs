/*
 * File attributes kept in a ushort. The low three bits (mask 7) hold one numbered access value, so
 * 0x23 & AccessMask gives 3 (ReadWrite), plus Compressed.
 */
using System;

namespace Metadata
{
    [Flags]
    public enum ModuleFlags : ushort
    {
        AccessMask = 7,
        None = 0,
        ReadOnly = 1,
        Hidden = 2,
        ReadWrite = 3,
        SystemFile = 4,
        Archive = 5,
        Temporary = 6,
        Directory = 16,
        Compressed = 0x20,
        Encrypted = 0x40,
        Sparse = 0x80,
        Offline = 0x200,
        NotIndexed = 0x2000,
        ReparsePoint = 0x400,
        Device = 0x1000,
        Virtual = 0x8000,
        Normal = 0x100
    }
}
