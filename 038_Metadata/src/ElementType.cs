/*
 * Codes the kind of a type element: primitives, strings, pointers, references, arrays, generic
 * instances, type variables, modifiers and pinning. Because the enum is byte-backed, each code
 * fits in one byte.
 */
namespace Metadata {
    using System;
    
    
    public enum ElementType : byte {
        
        Boolean = 1,
        
        Char = 2,
        
        SByte = 3,
        
        Byte = 4,
        
        Int16 = 5,
        
        UInt16 = 6,
        
        Int32 = 7,
        
        UInt32 = 8,
        
        Int64 = 9,
        
        UInt64 = 10,
        
        Single = 11,
        
        Double = 12,
        
        String = 13,
        
        Pointer = 14,
        
        ByReference = 15,
        
        ValueType = 16,
        
        Class = 17,
        
        TypeVariable = 18,
        
        Array = 19,
        
        GenericInstance = 20,
        
        TypedReference = 21,
        
        NativeInt = 22,
        
        /// <summary>
        /// The codes are not dense. 23, 26 and 29 are unused, and 65 and 69 stand far apart, so
        /// code must not index an array by code or assume code + 1 is the next member.
        /// </summary>
        NativeUInt = 24,
        
        FunctionPointer = 25,
        
        Object = 27,
        
        SingleDimArray = 28,
        
        MethodVariable = 30,
        
        ModifierRequired = 31,
        
        ModifierOptional = 32,
        
        Internal = 65,
        
        Pinned = 69,
    }
}
