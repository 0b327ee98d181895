/*
 * Holds a 64-bit signed constant as an expression node and turns it into other literal forms.
 * LongLiteral keeps the value in SignedValue, writes it through a ValueWriter, emits it with
 * ILGeneratorContext.EmitLong, and answers zero, one and sign queries from it. ConvertTo chooses a
 * target literal class from the target type's Kind, range-checking first only when checkOverflow
 * is set. Merge yields an unsigned literal for the Paused kind when the value is non-negative.
 * ParsedLongLiteral is the same value flagged as textual, with a settable ParsedValue character
 * array.
 */
using System;

namespace Metadata
{
    /// <summary>
    /// Adds no behaviour to the value itself: it reports IsTextual as true and carries ParsedValue,
    /// which the constructor leaves null until a caller sets it.
    /// </summary>
    public class ParsedLongLiteral : LongLiteral, IParsedCharSource
    {
        public ParsedLongLiteral(TypeRegistry registry, long value, Context diagnosticLocation)
            : base(registry, value, diagnosticLocation) { }

        public override bool IsTextual
        {
            get { return true; }
        }

        public char[] ParsedValue { get; set; }

        /// <summary>
        /// The cast to CompositeExpression makes the compiler choose the visitor's
        /// CompositeExpression overload, so dispatch goes through that general entry rather than a
        /// more specific one.
        /// </summary>
        public override object Accept(IDispatchVisitor visitor)
        {
            object result = visitor.Visit((CompositeExpression)this);
            return result;
        }
    }

    public class LongLiteral : NumericLiteral
    {
        public readonly long SignedValue;

        /// <summary>
        /// Takes its type from the registry's StructMetadata2 and passes on to the constructor that
        /// accepts an explicit ClrType.
        /// </summary>
        public LongLiteral(TypeRegistry registry, long value, Context diagnosticLocation)
            : this((ClrType)registry.StructMetadata2, value, diagnosticLocation) { }
        public LongLiteral(ClrType type, long value, Context diagnosticLocation)
            : base(type, diagnosticLocation)
        {
            SignedValue = value;
        }

        /// <summary>
        /// The type argument is ignored; the full 64-bit value is written as is.
        /// </summary>
        public override void WriteValue(AttributeRequest request, ValueWriter writer, ClrType type)
        {
            writer.Write(SignedValue);
        }

        public override void Visit(ILGeneratorContext context)
        {
            context.EmitLong(SignedValue);
        }

        public override object AsObject()
        {
            object result = SignedValue;
            return result;
        }

        public override long AsLong()
        {
            long result = SignedValue;
            return result;
        }

        /// <summary>
        /// The checked addition makes the successor of long.MaxValue throw OverflowException
        /// instead of wrapping to long.MinValue; 5 gives a new literal 6 of the same TargetType.
        /// </summary>
        public override CompositeExpression Next()
        {
            CompositeExpression result = new LongLiteral(this.TargetType, checked(this.SignedValue + 1L), this.diagnosticLocation);
            return result;
        }

        public override bool IsZero
        {
            get
            {
                bool result = (this.SignedValue == 0L);
                return result;
            }
        }

        public override bool IsNegative
        {
            get
            {
                bool result = (this.SignedValue < 0L);
                return result;
            }
        }

        public override bool IsOne
        {
            get
            {
                bool result = (this.SignedValue == 1L);
                return result;
            }
        }

        /// <summary>
        /// Same test as IsZero, so a zero value counts as empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                bool result = (this.SignedValue == 0L);
                return result;
            }
        }

        /// <summary>
        /// Each case maps the target's Kind to one literal class. With checkOverflow false the
        /// range test is skipped and the narrowing cast decides the result, so in the default
        /// unchecked context 300 becomes a byte of 44. With it true, 300 throws OverflowException.
        /// </summary>
        public override CompositeExpression ConvertTo(bool checkOverflow, ClrType targetType)
        {
            Phases.Stage kind = targetType.Kind;
            CompositeExpression result;
            switch (kind)
            {
                case Phases.Stage.Opened:
                {
                    // flag starts true when no check is asked for, so the inner range test runs
                    // only for checked conversions.
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        flag = (this.SignedValue >= 0L && this.SignedValue <= 255L);
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    result = new ByteLiteral(targetType, (byte)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Initial:
                {
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        flag = (this.SignedValue >= -128L && this.SignedValue <= 127L);
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    result = new SByteLiteral(targetType, (sbyte)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Loading:
                {
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        flag = (this.SignedValue >= -32768L && this.SignedValue <= 32767L);
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    result = new ShortLiteral(targetType, (short)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Pending:
                {
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        flag = (this.SignedValue >= 0L && this.SignedValue <= 65535L);
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    result = new UShortLiteral(targetType, (ushort)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Saving:
                {
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        flag = (this.SignedValue >= -2147483648L && this.SignedValue <= 2147483647L);
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    result = new IntLiteral(targetType, (int)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Active:
                {
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        // ulong.MaxValue shifted right by 32 is 4294967295, the largest uint, so
                        // this accepts 0 through 4294967295.
                        flag = (this.SignedValue >= 0L && this.SignedValue <= (long)(ulong.MaxValue >> 32));
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    result = new UIntLiteral(targetType, (uint)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Paused:
                {
                    // Only negative values can overflow a ulong, so one sign test covers the whole
                    // range; -1 throws when checked and becomes 18446744073709551615 when not.
                    bool flag = !checkOverflow || this.SignedValue >= 0L;
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new ULongLiteral(targetType, (ulong)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Finished:
                {
                    // The float and double cases have no overflow test; very large longs lose
                    // low-order digits when converted.
                    result = new FloatLiteral(targetType, this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Archived:
                {
                    result = new DoubleLiteral(targetType, this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Closing:
                {
                    bool flag = !checkOverflow;
                    if (!flag)
                    {
                        flag = (this.SignedValue >= 0L && this.SignedValue <= 65535L);
                        if (!flag)
                        {
                            throw new OverflowException();
                        }
                    }
                    // Converts through ushort so the char gets the same 16-bit code as a 0 to
                    // 65535 range check would allow.
                    result = new CharLiteral(targetType, (char)(ushort)this.SignedValue, Location);
                    break;
                }
                case Phases.Stage.Restart:
                {
                    result = new DecimalLiteral(targetType, (decimal)this.SignedValue, Location);
                    break;
                }
                // Kinds with no matching case return null, so callers must handle a null result.
                default:
                {
                    result = null;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// For a non-negative value and a Paused target type, returns an unsigned literal with the
        /// same value, for example 7 becomes a ULongLiteral of 7; a negative value or any other
        /// kind falls back to NumericLiteral's Merge.
        /// </summary>
        public override CompositeExpression Merge(ClrType type)
        {
            bool flag = this.SignedValue < 0L || type.Kind != Phases.Stage.Paused;
            CompositeExpression result;
            if (!flag)
            {
                result = new ULongLiteral(type, (ulong)this.SignedValue, this.diagnosticLocation);
            }
            else
            {
                result = base.Merge(type);
            }
            return result;
        }
    }
}
