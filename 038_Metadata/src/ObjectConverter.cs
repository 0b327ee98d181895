/*
 * Converts a boxed char or numeric value to another of twelve primitive kinds named by a
 * System.TypeCode: Char, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double
 * and Decimal. ConvertValue is the only public entry. It passes null straight through; otherwise
 * it routes to one of two private tables with the same shape, one that raises OverflowException on
 * out-of-range values and one that keeps only the low bits. Each table reads the type code of the
 * value's runtime type, returns the input object when the codes already match, and otherwise
 * dispatches on target and then on source to a single C# cast. Pairs outside the twelve kinds end
 * in InvalidCastException, and the class holds no state.
 */
using System;

namespace Metadata {
	public static class ObjectConverter {

		/// <summary>
		/// Returns a boxed object of the target kind, or null for null input whatever the target,
		/// or throws. When isChecked is true, overflow is detected; when it is false, integer casts
		/// truncate. Decimal sources still throw on overflow in both modes, because the decimal
		/// conversion operators check their own range.
		/// </summary>
		public static object ConvertValue(System.TypeCode targetTypeCode, object value, bool isChecked) {
			// The null test must come first because both helpers call value.GetType(), which would
			// throw NullReferenceException on null.
			return value == null ? null : isChecked ? ConvertChecked(targetTypeCode, value) : ConvertUnchecked(targetTypeCode, value);
		}

		/// <summary>
		/// Narrowing integer casts and float-to-integer casts sit inside checked(...), so a value
		/// that cannot be represented raises OverflowException instead of wrapping. Widening casts
		/// that always fit are left plain because they cannot overflow.
		/// </summary>
		static object ConvertChecked(System.TypeCode targetTypeCode, object value) {
			// The code comes from the runtime type of the boxed value, so the static type at the
			// call site does not matter. A type with no primitive code, such as a class or a
			// struct, yields TypeCode.Object and later falls through to the exception.
			var sourceTypeCode = System.Type.GetTypeCode(value.GetType());
			// Equal codes return the very same object rather than a new box. This also lets
			// Boolean, String or DateTime values through when they are asked for as their own
			// kind, although no other pair involving them is handled.
			if (sourceTypeCode == targetTypeCode)
				return value;

			// The outer switch picks the target kind. The inner switch unboxes with the exact
			// source type, which is required because unboxing to a different type throws
			// InvalidCastException, and then casts.
			switch (targetTypeCode) {
				case System.TypeCode.Char:
					switch (sourceTypeCode) {
						// sbyte to char: 65 gives 'A', but -1 lies outside 0..65535, so checked
						// raises OverflowException.
						case System.TypeCode.SByte: return checked((char)(sbyte)value);
						// Byte and UInt16 values always fit a char's 0..65535 range, so no check
						// is needed.
						case System.TypeCode.Byte: return (char)(byte)value;
						case System.TypeCode.Int16: return checked((char)(Int16)value);
						case System.TypeCode.UInt16: return (char)(UInt16)value;
						case System.TypeCode.Int32: return checked((char)(Int32)value);
						case System.TypeCode.UInt32: return checked((char)(UInt32)value);
						case System.TypeCode.Int64: return checked((char)(Int64)value);
						case System.TypeCode.UInt64: return checked((char)(UInt64)value);
						// Floating sources pass through a checked ushort, which truncates toward
						// zero and then yields the same 16-bit code unit. For example, 65.9f
						// becomes 65 and then 'A', while 70000f, -1f or NaN raises
						// OverflowException.
						case System.TypeCode.Single: return (char) checked((ushort)(Single)value);
						case System.TypeCode.Double: return (char) checked((ushort)(Double)value);
						// The decimal-to-char operator checks its own range and truncates toward
						// zero, so 65.7m gives 'A' and 70000m throws OverflowException without a
						// checked block.
						case System.TypeCode.Decimal: return (char)(Decimal)value;
					}
					break;

				case System.TypeCode.SByte:
					switch (sourceTypeCode) {
						// A char with code 65 fits in sbyte, but a char with code 200 exceeds 127
						// and throws.
						case System.TypeCode.Char: return checked((sbyte)(char)value);
						case System.TypeCode.Byte: return checked((sbyte)(byte)value);
						case System.TypeCode.Int16: return checked((sbyte)(Int16)value);
						case System.TypeCode.UInt16: return checked((sbyte)(UInt16)value);
						case System.TypeCode.Int32: return checked((sbyte)(Int32)value);
						case System.TypeCode.UInt32: return checked((sbyte)(UInt32)value);
						case System.TypeCode.Int64: return checked((sbyte)(Int64)value);
						case System.TypeCode.UInt64: return checked((sbyte)(UInt64)value);
						// Truncation toward zero happens before the range test, so -128.9f gives
						// -128, while 128f throws.
						case System.TypeCode.Single: return checked((sbyte)(Single)value);
						case System.TypeCode.Double: return checked((sbyte)(Double)value);
						// No Decimal cast in this class carries the checked keyword; the decimal
						// operators themselves throw OverflowException when the truncated value is
						// out of range.
						case System.TypeCode.Decimal: return (sbyte)(Decimal)value;
					}
					break;

				case System.TypeCode.Byte:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return checked((byte)(char)value);
						case System.TypeCode.SByte: return checked((byte)(sbyte)value);
						case System.TypeCode.Int16: return checked((byte)(Int16)value);
						case System.TypeCode.UInt16: return checked((byte)(UInt16)value);
						case System.TypeCode.Int32: return checked((byte)(Int32)value);
						case System.TypeCode.UInt32: return checked((byte)(UInt32)value);
						case System.TypeCode.Int64: return checked((byte)(Int64)value);
						case System.TypeCode.UInt64: return checked((byte)(UInt64)value);
						case System.TypeCode.Single: return checked((byte)(Single)value);
						case System.TypeCode.Double: return checked((byte)(Double)value);
						case System.TypeCode.Decimal: return (byte)(Decimal)value;
					}
					break;

				case System.TypeCode.Int16:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return checked((Int16)(char)value);
						// SByte and Byte values always fit Int16's -32768..32767 range, so these
						// two casts stay plain; every other integer source can exceed that range.
						case System.TypeCode.SByte: return (Int16)(sbyte)value;
						case System.TypeCode.Byte: return (Int16)(byte)value;
						case System.TypeCode.UInt16: return checked((Int16)(UInt16)value);
						case System.TypeCode.Int32: return checked((Int16)(Int32)value);
						case System.TypeCode.UInt32: return checked((Int16)(UInt32)value);
						case System.TypeCode.Int64: return checked((Int16)(Int64)value);
						case System.TypeCode.UInt64: return checked((Int16)(UInt64)value);
						case System.TypeCode.Single: return checked((Int16)(Single)value);
						case System.TypeCode.Double: return checked((Int16)(Double)value);
						case System.TypeCode.Decimal: return (Int16)(Decimal)value;
					}
					break;

				case System.TypeCode.UInt16:
					switch (sourceTypeCode) {
						// char and ushort share the 0..65535 range, so this cast keeps the code
						// unit unchanged.
						case System.TypeCode.Char: return (UInt16)(char)value;
						case System.TypeCode.SByte: return checked((UInt16)(sbyte)value);
						case System.TypeCode.Byte: return (UInt16)(byte)value;
						case System.TypeCode.Int16: return checked((UInt16)(Int16)value);
						case System.TypeCode.Int32: return checked((UInt16)(Int32)value);
						case System.TypeCode.UInt32: return checked((UInt16)(UInt32)value);
						case System.TypeCode.Int64: return checked((UInt16)(Int64)value);
						case System.TypeCode.UInt64: return checked((UInt16)(UInt64)value);
						case System.TypeCode.Single: return checked((UInt16)(Single)value);
						case System.TypeCode.Double: return checked((UInt16)(Double)value);
						case System.TypeCode.Decimal: return (UInt16)(Decimal)value;
					}
					break;

				case System.TypeCode.Int32:
					switch (sourceTypeCode) {
						// Every source narrower than 32 bits fits in Int32, so only UInt32, the
						// 64-bit kinds and the floating kinds need checking.
						case System.TypeCode.Char: return (Int32)(char)value;
						case System.TypeCode.SByte: return (Int32)(sbyte)value;
						case System.TypeCode.Byte: return (Int32)(byte)value;
						case System.TypeCode.Int16: return (Int32)(Int16)value;
						case System.TypeCode.UInt16: return (Int32)(UInt16)value;
						// UInt32 values above 2147483647 throw here; for example, 3000000000u
						// raises OverflowException.
						case System.TypeCode.UInt32: return checked((Int32)(UInt32)value);
						case System.TypeCode.Int64: return checked((Int32)(Int64)value);
						case System.TypeCode.UInt64: return checked((Int32)(UInt64)value);
						// Floating values truncate toward zero, so 2.9 becomes 2 and -2.9 becomes
						// -2. NaN and the infinities throw OverflowException in a checked context.
						case System.TypeCode.Single: return checked((Int32)(Single)value);
						case System.TypeCode.Double: return checked((Int32)(Double)value);
						case System.TypeCode.Decimal: return (Int32)(Decimal)value;
					}
					break;

				case System.TypeCode.UInt32:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (UInt32)(char)value;
						// Negative signed sources fail for unsigned targets: an sbyte of -1 throws
						// here instead of becoming 4294967295.
						case System.TypeCode.SByte: return checked((UInt32)(sbyte)value);
						case System.TypeCode.Byte: return (UInt32)(byte)value;
						case System.TypeCode.Int16: return checked((UInt32)(Int16)value);
						case System.TypeCode.UInt16: return (UInt32)(UInt16)value;
						case System.TypeCode.Int32: return checked((UInt32)(Int32)value);
						case System.TypeCode.Int64: return checked((UInt32)(Int64)value);
						case System.TypeCode.UInt64: return checked((UInt32)(UInt64)value);
						case System.TypeCode.Single: return checked((UInt32)(Single)value);
						case System.TypeCode.Double: return checked((UInt32)(Double)value);
						case System.TypeCode.Decimal: return (UInt32)(Decimal)value;
					}
					break;

				case System.TypeCode.Int64:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Int64)(char)value;
						case System.TypeCode.SByte: return (Int64)(sbyte)value;
						case System.TypeCode.Byte: return (Int64)(byte)value;
						case System.TypeCode.Int16: return (Int64)(Int16)value;
						case System.TypeCode.UInt16: return (Int64)(UInt16)value;
						case System.TypeCode.Int32: return (Int64)(Int32)value;
						case System.TypeCode.UInt32: return (Int64)(UInt32)value;
						case System.TypeCode.UInt64: return checked((Int64)(UInt64)value);
						// The truncated Single is tested against the Int64 range, so 1e19f is too
						// large and throws.
						case System.TypeCode.Single: return checked((Int64)(Single)value);
						case System.TypeCode.Double: return checked((Int64)(Double)value);
						case System.TypeCode.Decimal: return (Int64)(Decimal)value;
					}
					break;

				case System.TypeCode.UInt64:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (UInt64)(char)value;
						case System.TypeCode.SByte: return checked((UInt64)(sbyte)value);
						case System.TypeCode.Byte: return (UInt64)(byte)value;
						case System.TypeCode.Int16: return checked((UInt64)(Int16)value);
						case System.TypeCode.UInt16: return (UInt64)(UInt16)value;
						case System.TypeCode.Int32: return checked((UInt64)(Int32)value);
						case System.TypeCode.UInt32: return (UInt64)(UInt32)value;
						case System.TypeCode.Int64: return checked((UInt64)(Int64)value);
						case System.TypeCode.Single: return checked((UInt64)(Single)value);
						case System.TypeCode.Double: return checked((UInt64)(Double)value);
						case System.TypeCode.Decimal: return (UInt64)(Decimal)value;
					}
					break;

				// Conversions into Single have no checked form and never throw. Integers may
				// round, and Double values beyond Single's range become infinity, while NaN stays
				// NaN.
				case System.TypeCode.Single:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Single)(char)value;
						case System.TypeCode.SByte: return (Single)(sbyte)value;
						case System.TypeCode.Byte: return (Single)(byte)value;
						case System.TypeCode.Int16: return (Single)(Int16)value;
						case System.TypeCode.UInt16: return (Single)(UInt16)value;
						case System.TypeCode.Int32: return (Single)(Int32)value;
						case System.TypeCode.UInt32: return (Single)(UInt32)value;
						// Int64 to Single can lose precision: 16777217 becomes 16777216f, because
						// Single keeps 24 significant bits.
						case System.TypeCode.Int64: return (Single)(Int64)value;
						case System.TypeCode.UInt64: return (Single)(UInt64)value;
						case System.TypeCode.Double: return (Single)(Double)value;
						case System.TypeCode.Decimal: return (Single)(Decimal)value;
					}
					break;

				case System.TypeCode.Double:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Double)(char)value;
						case System.TypeCode.SByte: return (Double)(sbyte)value;
						case System.TypeCode.Byte: return (Double)(byte)value;
						case System.TypeCode.Int16: return (Double)(Int16)value;
						case System.TypeCode.UInt16: return (Double)(UInt16)value;
						case System.TypeCode.Int32: return (Double)(Int32)value;
						case System.TypeCode.UInt32: return (Double)(UInt32)value;
						case System.TypeCode.Int64: return (Double)(Int64)value;
						case System.TypeCode.UInt64: return (Double)(UInt64)value;
						case System.TypeCode.Single: return (Double)(Single)value;
						// Decimal's range lies inside Double's, so this conversion cannot
						// overflow, although digits beyond double precision are rounded.
						case System.TypeCode.Decimal: return (Double)(Decimal)value;
					}
					break;

				// Integral sources always fit in Decimal, but the two floating sources can throw.
				case System.TypeCode.Decimal:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Decimal)(char)value;
						case System.TypeCode.SByte: return (Decimal)(sbyte)value;
						case System.TypeCode.Byte: return (Decimal)(byte)value;
						case System.TypeCode.Int16: return (Decimal)(Int16)value;
						case System.TypeCode.UInt16: return (Decimal)(UInt16)value;
						case System.TypeCode.Int32: return (Decimal)(Int32)value;
						case System.TypeCode.UInt32: return (Decimal)(UInt32)value;
						case System.TypeCode.Int64: return (Decimal)(Int64)value;
						case System.TypeCode.UInt64: return (Decimal)(UInt64)value;
						// Single to Decimal throws OverflowException for NaN, for the infinities
						// and for magnitudes above decimal's maximum of about 7.9e28. Magnitudes
						// too small to represent become zero. The unchecked table behaves the same
						// way.
						case System.TypeCode.Single: return (Decimal)(Single)value;
						case System.TypeCode.Double: return (Decimal)(Double)value;
					}
					break;
			}

			// This line is reached only through a break, which means the pair is not in the table.
			// That happens when either side is Boolean, String, DateTime, DBNull, Object or
			// another non-numeric code that did not match the other side. The message joins both
			// code names with the value's ToString text, for example "Unable to convert Boolean to
			// Int32 for value True".
			throw new System.InvalidCastException("Unable to convert " + sourceTypeCode + " to " + targetTypeCode + " for value " + value);


		}

		/// <summary>
		/// This table has the same pairs and the same dispatch as the checked one. Integer
		/// narrowing here keeps only the low bits of the two's-complement pattern, and
		/// float-to-integer casts do not test their range.
		/// </summary>
		static object ConvertUnchecked(System.TypeCode targetTypeCode, object value) {
			var sourceTypeCode = System.Type.GetTypeCode(value.GetType());
			// The identity shortcut returns before any cast, so a matching value is never
			// truncated or re-boxed.
			if (sourceTypeCode == targetTypeCode)
				return value;

			switch (targetTypeCode) {
				case System.TypeCode.Char:
					switch (sourceTypeCode) {
						// An sbyte of -1 sign-extends and wraps to char code 65535 instead of
						// throwing.
						case System.TypeCode.SByte: return (char)(sbyte)value;
						case System.TypeCode.Byte: return (char)(byte)value;
						case System.TypeCode.Int16: return (char)(Int16)value;
						case System.TypeCode.UInt16: return (char)(UInt16)value;
						case System.TypeCode.Int32: return (char)(Int32)value;
						case System.TypeCode.UInt32: return (char)(UInt32)value;
						case System.TypeCode.Int64: return (char)(Int64)value;
						case System.TypeCode.UInt64: return (char)(UInt64)value;
						// A floating value outside 0 up to just below 65536 gives an unspecified
						// result under C#'s unchecked conversion rules; values inside that range
						// truncate toward zero.
						case System.TypeCode.Single: return (char) (ushort)(Single)value;
						case System.TypeCode.Double: return (char) (ushort)(Double)value;
						// Decimal sources still throw here: 70000m raises OverflowException even
						// in the unchecked table.
						case System.TypeCode.Decimal: return (char)(Decimal)value;
					}
					break;

				case System.TypeCode.SByte:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (sbyte)(char)value;
						// The same 8 bits are reinterpreted, so byte 200 becomes sbyte -56 (200 -
						// 256).
						case System.TypeCode.Byte: return (sbyte)(byte)value;
						case System.TypeCode.Int16: return (sbyte)(Int16)value;
						case System.TypeCode.UInt16: return (sbyte)(UInt16)value;
						case System.TypeCode.Int32: return (sbyte)(Int32)value;
						case System.TypeCode.UInt32: return (sbyte)(UInt32)value;
						case System.TypeCode.Int64: return (sbyte)(Int64)value;
						case System.TypeCode.UInt64: return (sbyte)(UInt64)value;
						case System.TypeCode.Single: return (sbyte)(Single)value;
						case System.TypeCode.Double: return (sbyte)(Double)value;
						// Decimal to sbyte throws OverflowException for 200m, because the decimal
						// operator checks range whatever the checked or unchecked context.
						case System.TypeCode.Decimal: return (sbyte)(Decimal)value;
					}
					break;

				case System.TypeCode.Byte:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (byte)(char)value;
						case System.TypeCode.SByte: return (byte)(sbyte)value;
						case System.TypeCode.Int16: return (byte)(Int16)value;
						case System.TypeCode.UInt16: return (byte)(UInt16)value;
						// Only the lowest 8 bits survive, so Int32 300 becomes 44 (300 - 256) and
						// -1 becomes 255.
						case System.TypeCode.Int32: return (byte)(Int32)value;
						case System.TypeCode.UInt32: return (byte)(UInt32)value;
						case System.TypeCode.Int64: return (byte)(Int64)value;
						case System.TypeCode.UInt64: return (byte)(UInt64)value;
						// In-range doubles truncate toward zero, so 3.7 gives 3. Values outside
						// 0..255 give an unspecified byte rather than an exception.
						case System.TypeCode.Single: return (byte)(Single)value;
						case System.TypeCode.Double: return (byte)(Double)value;
						case System.TypeCode.Decimal: return (byte)(Decimal)value;
					}
					break;

				case System.TypeCode.Int16:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Int16)(char)value;
						case System.TypeCode.SByte: return (Int16)(sbyte)value;
						case System.TypeCode.Byte: return (Int16)(byte)value;
						// ushort 40000 becomes Int16 -25536 (40000 - 65536).
						case System.TypeCode.UInt16: return (Int16)(UInt16)value;
						case System.TypeCode.Int32: return (Int16)(Int32)value;
						case System.TypeCode.UInt32: return (Int16)(UInt32)value;
						case System.TypeCode.Int64: return (Int16)(Int64)value;
						case System.TypeCode.UInt64: return (Int16)(UInt64)value;
						case System.TypeCode.Single: return (Int16)(Single)value;
						case System.TypeCode.Double: return (Int16)(Double)value;
						case System.TypeCode.Decimal: return (Int16)(Decimal)value;
					}
					break;

				case System.TypeCode.UInt16:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (UInt16)(char)value;
						case System.TypeCode.SByte: return (UInt16)(sbyte)value;
						case System.TypeCode.Byte: return (UInt16)(byte)value;
						case System.TypeCode.Int16: return (UInt16)(Int16)value;
						case System.TypeCode.Int32: return (UInt16)(Int32)value;
						case System.TypeCode.UInt32: return (UInt16)(UInt32)value;
						case System.TypeCode.Int64: return (UInt16)(Int64)value;
						case System.TypeCode.UInt64: return (UInt16)(UInt64)value;
						case System.TypeCode.Single: return (UInt16)(Single)value;
						case System.TypeCode.Double: return (UInt16)(Double)value;
						case System.TypeCode.Decimal: return (UInt16)(Decimal)value;
					}
					break;

				case System.TypeCode.Int32:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Int32)(char)value;
						case System.TypeCode.SByte: return (Int32)(sbyte)value;
						case System.TypeCode.Byte: return (Int32)(byte)value;
						case System.TypeCode.Int16: return (Int32)(Int16)value;
						case System.TypeCode.UInt16: return (Int32)(UInt16)value;
						// UInt32 3000000000 wraps to Int32 -1294967296 (3000000000 - 4294967296).
						case System.TypeCode.UInt32: return (Int32)(UInt32)value;
						case System.TypeCode.Int64: return (Int32)(Int64)value;
						case System.TypeCode.UInt64: return (Int32)(UInt64)value;
						case System.TypeCode.Single: return (Int32)(Single)value;
						case System.TypeCode.Double: return (Int32)(Double)value;
						case System.TypeCode.Decimal: return (Int32)(Decimal)value;
					}
					break;

				case System.TypeCode.UInt32:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (UInt32)(char)value;
						case System.TypeCode.SByte: return (UInt32)(sbyte)value;
						case System.TypeCode.Byte: return (UInt32)(byte)value;
						case System.TypeCode.Int16: return (UInt32)(Int16)value;
						case System.TypeCode.UInt16: return (UInt32)(UInt16)value;
						// Int32 -1 keeps its bit pattern and becomes 4294967295.
						case System.TypeCode.Int32: return (UInt32)(Int32)value;
						case System.TypeCode.Int64: return (UInt32)(Int64)value;
						case System.TypeCode.UInt64: return (UInt32)(UInt64)value;
						case System.TypeCode.Single: return (UInt32)(Single)value;
						case System.TypeCode.Double: return (UInt32)(Double)value;
						case System.TypeCode.Decimal: return (UInt32)(Decimal)value;
					}
					break;

				case System.TypeCode.Int64:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Int64)(char)value;
						case System.TypeCode.SByte: return (Int64)(sbyte)value;
						case System.TypeCode.Byte: return (Int64)(byte)value;
						case System.TypeCode.Int16: return (Int64)(Int16)value;
						case System.TypeCode.UInt16: return (Int64)(UInt16)value;
						case System.TypeCode.Int32: return (Int64)(Int32)value;
						case System.TypeCode.UInt32: return (Int64)(UInt32)value;
						// UInt64 values above Int64.MaxValue come back negative; for example,
						// 18446744073709551615 becomes -1.
						case System.TypeCode.UInt64: return (Int64)(UInt64)value;
						case System.TypeCode.Single: return (Int64)(Single)value;
						case System.TypeCode.Double: return (Int64)(Double)value;
						case System.TypeCode.Decimal: return (Int64)(Decimal)value;
					}
					break;

				case System.TypeCode.UInt64:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (UInt64)(char)value;
						case System.TypeCode.SByte: return (UInt64)(sbyte)value;
						case System.TypeCode.Byte: return (UInt64)(byte)value;
						case System.TypeCode.Int16: return (UInt64)(Int16)value;
						case System.TypeCode.UInt16: return (UInt64)(UInt16)value;
						// A negative Int32 sign-extends to 64 bits before it is reinterpreted, so
						// -1 becomes 18446744073709551615.
						case System.TypeCode.Int32: return (UInt64)(Int32)value;
						case System.TypeCode.UInt32: return (UInt64)(UInt32)value;
						case System.TypeCode.Int64: return (UInt64)(Int64)value;
						case System.TypeCode.Single: return (UInt64)(Single)value;
						case System.TypeCode.Double: return (UInt64)(Double)value;
						case System.TypeCode.Decimal: return (UInt64)(Decimal)value;
					}
					break;

				case System.TypeCode.Single:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Single)(char)value;
						case System.TypeCode.SByte: return (Single)(sbyte)value;
						case System.TypeCode.Byte: return (Single)(byte)value;
						case System.TypeCode.Int16: return (Single)(Int16)value;
						case System.TypeCode.UInt16: return (Single)(UInt16)value;
						case System.TypeCode.Int32: return (Single)(Int32)value;
						case System.TypeCode.UInt32: return (Single)(UInt32)value;
						case System.TypeCode.Int64: return (Single)(Int64)value;
						case System.TypeCode.UInt64: return (Single)(UInt64)value;
						// Conversions into floating kinds do not depend on the checked context, so
						// this block and the two that follow give the same results as in the
						// checked table.
						case System.TypeCode.Double: return (Single)(Double)value;
						case System.TypeCode.Decimal: return (Single)(Decimal)value;
					}
					break;

				case System.TypeCode.Double:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Double)(char)value;
						case System.TypeCode.SByte: return (Double)(sbyte)value;
						case System.TypeCode.Byte: return (Double)(byte)value;
						case System.TypeCode.Int16: return (Double)(Int16)value;
						case System.TypeCode.UInt16: return (Double)(UInt16)value;
						case System.TypeCode.Int32: return (Double)(Int32)value;
						case System.TypeCode.UInt32: return (Double)(UInt32)value;
						case System.TypeCode.Int64: return (Double)(Int64)value;
						case System.TypeCode.UInt64: return (Double)(UInt64)value;
						case System.TypeCode.Single: return (Double)(Single)value;
						case System.TypeCode.Decimal: return (Double)(Decimal)value;
					}
					break;

				case System.TypeCode.Decimal:
					switch (sourceTypeCode) {
						case System.TypeCode.Char: return (Decimal)(char)value;
						case System.TypeCode.SByte: return (Decimal)(sbyte)value;
						case System.TypeCode.Byte: return (Decimal)(byte)value;
						case System.TypeCode.Int16: return (Decimal)(Int16)value;
						case System.TypeCode.UInt16: return (Decimal)(UInt16)value;
						case System.TypeCode.Int32: return (Decimal)(Int32)value;
						case System.TypeCode.UInt32: return (Decimal)(UInt32)value;
						case System.TypeCode.Int64: return (Decimal)(Int64)value;
						case System.TypeCode.UInt64: return (Decimal)(UInt64)value;
						// As in the checked table, Single to Decimal throws OverflowException for
						// NaN, for the infinities and for out-of-range magnitudes.
						case System.TypeCode.Single: return (Decimal)(Single)value;
						case System.TypeCode.Double: return (Decimal)(Double)value;
					}
					break;
			}

			// This is the same fallback as the checked table: any pair not listed, such as String
			// to Int32, throws InvalidCastException that carries both code names and the value.
			throw new System.InvalidCastException("Unable to convert " + sourceTypeCode + " to " + targetTypeCode + " for value " + value);


		}
	}
}
