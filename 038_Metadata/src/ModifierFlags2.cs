using System;

namespace Metadata
{
    /// <summary>
    /// Stored as 16 bits. Several members cover more than one bit, so test them with (value &amp;
    /// mask) == mask rather than equality.
    /// </summary>
    [Flags]
    public enum ModifierFlags2 : ushort
    {
        Private = 1,
        FamilyAndAssembly = 6,
        Unspecified = 0,
        Internal = 2,
        Family = 4,
        FamilyOrAssembly = 6,
        Reserved = 64,
        AccessMask = 1792,
        Sealed = 256,
        Abstract = 512,
        SpecialMask = 768,
        Virtual = 1024,
        VirtualMask = 1280,
        /// <summary>
        /// Static is 48, which is Final (16) | Override (32), so HasFlag(Static) is true only when
        /// both bits are set.
        /// </summary>
        Static = 48,
        Final = 16,
        Override = 32,
        /// <summary>
        /// Layout (12288) is Pinned (4096) | Lazy (8192).
        /// </summary>
        Layout = 12288,
        Pinned = 4096,
        Lazy = 8192
    }
}
