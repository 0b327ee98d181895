/*
 * Instruction kinds, numbered 0 to 44 with no gaps, so each byte value in that range maps to
 * exactly one member.
 */
namespace Metadata
{
    internal enum OpcodeType : byte
    {
        Nop = 0,
        Break = 1,
        /// <summary>
        /// Arguments 0 to 3 are the values 2 to 5, so the argument index is the value minus
        /// LoadArg0.
        /// </summary>
        LoadArg0 = 2,
        LoadArg1 = 3,
        LoadArg2 = 4,
        LoadArg3 = 5,
        LoadLocal0 = 6,
        LoadLocal1 = 7,
        LoadLocal2 = 8,
        LoadLocal3 = 9,
        StoreLocal0 = 10,
        StoreLocal1 = 11,
        StoreLocal2 = 12,
        StoreLocal3 = 13,
        /// <summary>
        /// Constants 0 to 8 are the values 14 to 22, so LoadConstInt5 (19) minus 14 gives 5.
        /// LoadConstIntM1 (23) does not follow that offset.
        /// </summary>
        LoadConstInt0 = 14,
        LoadConstInt1 = 15,
        LoadConstInt2 = 16,
        LoadConstInt3 = 17,
        LoadConstInt4 = 18,
        LoadConstInt5 = 19,
        LoadConstInt6 = 20,
        LoadConstInt7 = 21,
        LoadConstInt8 = 22,
        LoadConstIntM1 = 23,
        Dup = 24,
        Pop = 25,
        Jump = 26,
        Call = 27,
        CallIndirect = 28,
        Return = 29,
        BranchFalse = 30,
        BranchTrue = 31,
        Add = 32,
        Subtract = 33,
        Multiply = 34,
        Divide = 35,
        Remainder = 36,
        Negate = 37,
        And = 38,
        Or = 39,
        Xor = 40,
        ShiftLeft = 41,
        ShiftRight = 42,
        Compare = 43,
        Throw = 44
    }
}
