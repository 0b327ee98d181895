/*
 * Static two-operand helpers for division, remainder, addition, subtraction, bit shifts and
 * ordering comparisons over int, uint, long, ulong, float, double and decimal, plus two instance
 * methods that build OperatorWrapper objects for a System.TypeCode. Each helper applies the C#
 * operator for its exact parameter types, so the overload chosen fixes the arithmetic rules:
 * integer wrapping or OverflowException, infinities and NaN for float and double, exceptions for
 * decimal. The checked and plain integer Add and Subtract forms differ only in overflow handling.
 * Each Alt method has the same body as its unsuffixed counterpart.
 */
namespace Metadata {
    internal sealed partial class NumericOperatorSet {
        /// <summary>
        /// Double division never throws: 1.0/0.0 gives positive infinity, -1.0/0.0 negative
        /// infinity and 0.0/0.0 NaN, so callers must test the result rather than catch an
        /// exception.
        /// </summary>
        private static double Divide(double left, double right) {
            double result = left/right;
            return result;
        }
        
        /// <summary>
        /// Decimal division throws DivideByZeroException when right is zero and OverflowException
        /// when the quotient exceeds the decimal range; inexact quotients are rounded, so 1m/3m
        /// yields 0.3333333333333333333333333333.
        /// </summary>
        private static decimal Divide(decimal left, decimal right) {
            decimal result = left/right;
            return result;
        }
        
        /// <summary>
        /// Same body as the decimal Divide, so both give identical results and exceptions for every
        /// input.
        /// </summary>
        private static decimal DivideAlt(decimal left, decimal right) {
            decimal result = left/right;
            return result;
        }
        
        /// <summary>
        /// Integer remainder takes the sign of left: -7 % 3 is -1 and 7 % -3 is 1; a zero right
        /// throws DivideByZeroException.
        /// </summary>
        private static int Remainder(int left, int right) {
            int result = left%right;
            return result;
        }
        
        private static int RemainderAlt(int left, int right) {
            int result = left%right;
            return result;
        }
        
        /// <summary>
        /// Unsigned remainder is never negative; 7u % 3u is 1, and a zero divisor still throws
        /// DivideByZeroException.
        /// </summary>
        private static uint Remainder(uint left, uint right) {
            uint result = left%right;
            return result;
        }
        
        private static uint RemainderAlt(uint left, uint right) {
            uint result = left%right;
            return result;
        }
        
        private static long Remainder(long left, long right) {
            long result = left%right;
            return result;
        }
        
        private static long RemainderAlt(long left, long right) {
            long result = left%right;
            return result;
        }
        
        private static ulong Remainder(ulong left, ulong right) {
            ulong result = left%right;
            return result;
        }
        
        private static ulong RemainderAlt(ulong left, ulong right) {
            ulong result = left%right;
            return result;
        }
        
        /// <summary>
        /// Floating remainder keeps the sign of left and does not throw: 5.5f % 2f is 1.5, while a
        /// zero right or an infinite left yields NaN.
        /// </summary>
        private static float Remainder(float left, float right) {
            float result = left%right;
            return result;
        }
        
        private static float RemainderAlt(float left, float right) {
            float result = left%right;
            return result;
        }
        
        private static double Remainder(double left, double right) {
            double result = left%right;
            return result;
        }
        
        private static double RemainderAlt(double left, double right) {
            double result = left%right;
            return result;
        }
        
        /// <summary>
        /// Decimal remainder also follows the sign of left, so -7.5m % 2m is -1.5; a zero right
        /// throws DivideByZeroException.
        /// </summary>
        private static decimal Remainder(decimal left, decimal right) {
            decimal result = left%right;
            return result;
        }
        
        private static decimal RemainderAlt(decimal left, decimal right) {
            decimal result = left%right;
            return result;
        }
        
        /// <summary>
        /// The checked context makes overflow throw OverflowException, so int.MaxValue + 1 raises
        /// instead of wrapping.
        /// </summary>
        private static int AddChecked(int left, int right) {
            int result = checked(left+right);
            return result;
        }
        
        /// <summary>
        /// Without an explicit checked block the sum wraps in an unchecked build, so int.MaxValue +
        /// 1 returns int.MinValue; if the project turns on overflow checking by default, this
        /// throws like AddChecked.
        /// </summary>
        private static int Add(int left, int right) {
            int result = left+right;
            return result;
        }
        
        private static uint AddChecked(uint left, uint right) {
            uint result = checked(left+right);
            return result;
        }
        
        /// <summary>
        /// Unsigned addition wraps modulo 2^32 in an unchecked build, so uint.MaxValue + 2u gives
        /// 1u.
        /// </summary>
        private static uint Add(uint left, uint right) {
            uint result = left+right;
            return result;
        }
        
        private static long AddChecked(long left, long right) {
            long result = checked(left+right);
            return result;
        }
        
        private static long Add(long left, long right) {
            long result = left+right;
            return result;
        }
        
        private static ulong AddChecked(ulong left, ulong right) {
            ulong result = checked(left+right);
            return result;
        }
        
        private static ulong Add(ulong left, ulong right) {
            ulong result = left+right;
            return result;
        }
        
        /// <summary>
        /// Float overflow yields positive or negative infinity and any NaN operand gives NaN; a
        /// checked context would not change this, as checked does not apply to floating types.
        /// </summary>
        private static float Add(float left, float right) {
            float result = left+right;
            return result;
        }
        
        private static float AddAlt(float left, float right) {
            float result = left+right;
            return result;
        }
        
        private static double Add(double left, double right) {
            double result = left+right;
            return result;
        }
        
        private static double AddAlt(double left, double right) {
            double result = left+right;
            return result;
        }
        
        /// <summary>
        /// Decimal addition throws OverflowException past the decimal range whether or not the
        /// context is checked.
        /// </summary>
        private static decimal Add(decimal left, decimal right) {
            decimal result = left+right;
            return result;
        }
        
        private static decimal AddAlt(decimal left, decimal right) {
            decimal result = left+right;
            return result;
        }
        
        private static int SubtractChecked(int left, int right) {
            int result = checked(left-right);
            return result;
        }
        
        private static int Subtract(int left, int right) {
            int result = left-right;
            return result;
        }
        
        private static uint SubtractChecked(uint left, uint right) {
            uint result = checked(left-right);
            return result;
        }
        
        /// <summary>
        /// Plain unsigned subtraction wraps below zero, so 0u - 1u gives uint.MaxValue, whereas
        /// SubtractChecked throws OverflowException for the same inputs.
        /// </summary>
        private static uint Subtract(uint left, uint right) {
            uint result = left-right;
            return result;
        }
        
        private static long SubtractChecked(long left, long right) {
            long result = checked(left-right);
            return result;
        }
        
        private static long Subtract(long left, long right) {
            long result = left-right;
            return result;
        }
        
        /// <summary>
        /// For ulong any right larger than left underflows, so SubtractChecked(0UL, 1UL) throws
        /// OverflowException.
        /// </summary>
        private static ulong SubtractChecked(ulong left, ulong right) {
            ulong result = checked(left-right);
            return result;
        }
        
        private static ulong Subtract(ulong left, ulong right) {
            ulong result = left-right;
            return result;
        }
        
        private static float Subtract(float left, float right) {
            float result = left-right;
            return result;
        }
        
        private static float SubtractAlt(float left, float right) {
            float result = left-right;
            return result;
        }
        
        private static double Subtract(double left, double right) {
            double result = left-right;
            return result;
        }
        
        private static double SubtractAlt(double left, double right) {
            double result = left-right;
            return result;
        }
        
        private static decimal Subtract(decimal left, decimal right) {
            decimal result = left-right;
            return result;
        }
        
        private static decimal SubtractAlt(decimal left, decimal right) {
            decimal result = left-right;
            return result;
        }
        
        /// <summary>
        /// Only the low five bits of right are used for 32-bit operands, so a count of 33 shifts by
        /// 1 and a count of -1 shifts by 31; bits pushed past the top are dropped, and ShiftLeft(1,
        /// 31) gives int.MinValue.
        /// </summary>
        private static int ShiftLeft(int left, int right) {
            int result = left<<right;
            return result;
        }
        
        private static uint ShiftLeft(uint left, int right) {
            uint result = left<<right;
            return result;
        }
        
        /// <summary>
        /// For 64-bit operands the count is masked to its low six bits, so shifting by 64 leaves
        /// the value unchanged and 65 shifts by 1.
        /// </summary>
        private static long ShiftLeft(long left, int right) {
            long result = left<<right;
            return result;
        }
        
        private static ulong ShiftLeft(ulong left, int right) {
            ulong result = left<<right;
            return result;
        }
        
        /// <summary>
        /// Signed right shift is arithmetic and copies the sign bit: -8 &gt;&gt; 1 is -4, and -1
        /// stays -1 for any count.
        /// </summary>
        private static int ShiftRight(int left, int right) {
            int result = left>>right;
            return result;
        }
        
        /// <summary>
        /// Unsigned right shift fills with zeros, so 0x80000000u &gt;&gt; 31 is 1u; the count is
        /// masked to five bits as for the left shift.
        /// </summary>
        private static uint ShiftRight(uint left, int right) {
            uint result = left>>right;
            return result;
        }
        
        private static long ShiftRight(long left, int right) {
            long result = left>>right;
            return result;
        }
        
        private static ulong ShiftRight(ulong left, int right) {
            ulong result = left>>right;
            return result;
        }
        
        /// <summary>
        /// Returns a new wrapper on each call, bound to this set and the given type code with the
        /// flag false; CreateStrictWrapper differs only by passing true.
        /// </summary>
        private NumericOperatorSet.OperatorWrapper CreateWrapper(System.TypeCode typeCode) {
            NumericOperatorSet.OperatorWrapper wrapper = new NumericOperatorSet.OperatorWrapper(this, typeCode, false);
            return wrapper;
        }
        
        /// <summary>
        /// Each call allocates a separate wrapper, so two calls with the same type code yield
        /// distinct objects.
        /// </summary>
        private NumericOperatorSet.OperatorWrapper CreateStrictWrapper(System.TypeCode typeCode) {
            NumericOperatorSet.OperatorWrapper wrapper = new NumericOperatorSet.OperatorWrapper(this, typeCode, true);
            return wrapper;
        }
        
        private static bool LessThan(int left, int right) {
            bool comparison = left<right;
            return comparison;
        }
        
        /// <summary>
        /// Compares as unsigned values, so a bit pattern that would be negative as an int counts as
        /// large: 0x80000000u is greater than 1u.
        /// </summary>
        private static bool LessThan(uint left, uint right) {
            bool comparison = left<right;
            return comparison;
        }
        
        private static bool LessThan(long left, long right) {
            bool comparison = left<right;
            return comparison;
        }
        
        private static bool LessThan(ulong left, ulong right) {
            bool comparison = left<right;
            return comparison;
        }
        
        /// <summary>
        /// Any comparison with NaN is false, so LessThan(NaN, 1f) and LessThan(1f, NaN) both return
        /// false; negative and positive zero compare equal.
        /// </summary>
        private static bool LessThan(float left, float right) {
            bool comparison = left<right;
            return comparison;
        }
        
        private static bool LessThan(double left, double right) {
            bool comparison = left<right;
            return comparison;
        }
        
        private static bool LessThan(decimal left, decimal right) {
            bool comparison = left<right;
            return comparison;
        }
        
        private static bool LessThanOrEqual(int left, int right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        private static bool LessThanOrEqual(uint left, uint right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        private static bool LessThanOrEqual(long left, long right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        private static bool LessThanOrEqual(ulong left, ulong right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        /// <summary>
        /// Because of NaN, LessThanOrEqual is not the negation of GreaterThan for float and double:
        /// with a NaN operand both return false.
        /// </summary>
        private static bool LessThanOrEqual(float left, float right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        private static bool LessThanOrEqual(double left, double right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        /// <summary>
        /// Decimal comparison goes by value and ignores scale, so 1.0m and 1.00m count as equal and
        /// this returns true.
        /// </summary>
        private static bool LessThanOrEqual(decimal left, decimal right) {
            bool comparison = left<=right;
            return comparison;
        }
        
        private static bool GreaterThan(int left, int right) {
            bool comparison = left>right;
            return comparison;
        }
        
        private static bool GreaterThan(uint left, uint right) {
            bool comparison = left>right;
            return comparison;
        }
        
        private static bool GreaterThan(long left, long right) {
            bool comparison = left>right;
            return comparison;
        }
        
        private static bool GreaterThan(ulong left, ulong right) {
            bool comparison = left>right;
            return comparison;
        }
        
        private static bool GreaterThan(float left, float right) {
            bool comparison = left>right;
            return comparison;
        }
        
        private static bool GreaterThan(double left, double right) {
            bool comparison = left>right;
            return comparison;
        }
        
        private static bool GreaterThan(decimal left, decimal right) {
            bool comparison = left>right;
            return comparison;
        }
        
        /// <summary>
        /// Integer ordering is total, so for every pair of ints this returns exactly the negation
        /// of LessThan.
        /// </summary>
        private static bool GreaterThanOrEqual(int left, int right) {
            bool comparison = left>=right;
            return comparison;
        }
    }
}
