/*
 * Packs a type's visibility, layout, semantics, string format and single-bit attributes into one
 * uint.
 */
namespace Metadata {
    using System;
    
    
    [System.Flags()]
    public enum MemberFlags : uint {
        
        /// <summary>
        /// Visibility (mask 7), layout (mask 24) and string format (mask 196608) are multi-bit
        /// fields, so read each one as flags &amp; mask. For example, 266 &amp; 7 = 2 gives
        /// NestedPublic and 266 &amp; 24 = 8 gives SequentialLayout. HasFlag(Public) is also true
        /// for 3, 5 and 7, and the zero members are found only by a masked value of 0.
        /// </summary>
        VisibilityMask = 7,
        
        NotPublic = 0,
        
        Public = 1,
        
        NestedPublic = 2,
        
        NestedPrivate = 3,
        
        NestedFamily = 4,
        
        NestedAssembly = 5,
        
        NestedFamilyAndAssembly = 6,
        
        NestedFamilyOrAssembly = 7,
        
        LayoutMask = 24,
        
        AutoLayout = 0,
        
        SequentialLayout = 8,
        
        ExplicitLayout = 16,
        
        ClassSemanticsMask = 32,
        
        Class = 0,
        
        Interface = 32,
        
        Abstract = 128,
        
        Sealed = 256,
        
        SpecialName = 1024,
        
        Import = 4096,
        
        Serializable = 8192,
        
        WindowsRuntime = 16384,
        
        StringFormatMask = 196608,
        
        AnsiClass = 0,
        
        UnicodeClass = 65536,
        
        AutoClass = 131072,
        
        BeforeFieldInit = 1048576,
        
        RuntimeSpecialName = 2048,
        
        HasSecurity = 262144,
        
        Forwarder = 2097152,
    }
}
