/*
 * Operators are numbered explicitly from 0 to 25 on an int base, so each member's numeric value
 * stays fixed even if the entries are reordered.
 */
namespace Metadata
{
    public enum OperatorKind : int
    {
        /// <summary>
        /// Assign is 0, so default(OperatorKind) and an uninitialized field both read as Assign.
        /// </summary>
        Assign = 0,
        Plus = 1,
        Minus = 2,
        Multiply = 3,
        Divide = 4,
        Modulus = 5,
        BitAnd = 6,
        BitOr = 7,
        BitXor = 8,
        ShiftLeft = 9,
        ShiftRight = 10,
        Equal = 11,
        NotEqual = 12,
        LessThan = 13,
        GreaterThan = 14,
        LessOrEqual = 15,
        GreaterOrEqual = 16,
        LogicalAnd = 17,
        LogicalOr = 18,
        Not = 19,
        Negate = 20,
        Increment = 21,
        Decrement = 22,
        BitNot = 23,
        Conditional = 24,
        Coalesce = 25,
    }
}
