/*
 * Holds a 64-bit unsigned constant as an expression node and converts it to other literal forms.
 * ULongLiteral stores UnsignedValue, writes it through a ValueWriter, and emits it as a long bit
 * pattern with EmitLong. ConvertTo selects a literal class by the target type's Kind and, when
 * checkOverflow is set, throws OverflowException for values above the target's maximum.
 * ParsedULongLiteral marks the value as textual and adds a settable ParsedValue character array.
 */
using System;

namespace Metadata
{
    public class ParsedULongLiteral : ULongLiteral, IParsedCharSource
    {
        public ParsedULongLiteral(TypeRegistry registry, ulong value, Context diagnosticLocation)
            : base(registry, value, diagnosticLocation) { }

        public override bool IsTextual
        {
            get { return true; }
        }

        public char[] ParsedValue { get; set; }

        /// <summary>
        /// Casting to CompositeExpression picks the visitor's general overload at compile time.
        /// </summary>
        public override object Accept(IDispatchVisitor visitor)
        {
            object result = visitor.Visit((CompositeExpression)this);
            return result;
        }
    }

    public class ULongLiteral : NumericLiteral
    {
        public readonly ulong UnsignedValue;

        /// <summary>
        /// Takes its type from the registry's StructMetadata4 and passes on to the constructor with
        /// an explicit ClrType.
        /// </summary>
        public ULongLiteral(TypeRegistry registry, ulong value, Context diagnosticLocation)
            : this((ClrType)registry.StructMetadata4, value, diagnosticLocation) { }
        public ULongLiteral(ClrType type, ulong value, Context diagnosticLocation)
            : base(type, diagnosticLocation)
        {
            UnsignedValue = value;
        }

        public override void WriteValue(AttributeRequest request, ValueWriter writer, ClrType type)
        {
            writer.Write(UnsignedValue);
        }

        /// <summary>
        /// The cast reinterprets the 64 bits, so values above long.MaxValue reach EmitLong as
        /// negatives; ulong.MaxValue is emitted as -1.
        /// </summary>
        public override void Visit(ILGeneratorContext context)
        {
            context.EmitLong((long)UnsignedValue);
        }

        public override object AsObject()
        {
            object result = UnsignedValue;
            return result;
        }

        /// <summary>
        /// Same bit reinterpretation as Visit in an unchecked context: 9223372036854775808 returns
        /// long.MinValue.
        /// </summary>
        public override long AsLong()
        {
            long result = (long)UnsignedValue;
            return result;
        }

        /// <summary>
        /// Checked addition throws at ulong.MaxValue rather than wrapping to zero.
        /// </summary>
        public override CompositeExpression Next()
        {
            CompositeExpression result = new ULongLiteral(this.TargetType, checked(this.UnsignedValue + 1UL), this.diagnosticLocation);
            return result;
        }

        public override bool IsZero
        {
            get
            {
                bool result = (this.UnsignedValue == 0UL);
                return result;
            }
        }

        /// <summary>
        /// An unsigned value is never negative, so this is always false.
        /// </summary>
        public override bool IsNegative
        {
            get
            {
                bool result = false;
                return result;
            }
        }

        public override bool IsOne
        {
            get
            {
                bool result = (this.UnsignedValue == 1UL);
                return result;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                bool result = (this.UnsignedValue == 0UL);
                return result;
            }
        }

        /// <summary>
        /// An unsigned source has no lower bound to test, so each checked case compares only
        /// against the target's maximum. Unchecked conversions let the cast truncate: 256 becomes
        /// byte 0.
        /// </summary>
        public override CompositeExpression ConvertTo(bool checkOverflow, ClrType targetType)
        {
            Phases.Stage kind = targetType.Kind;
            CompositeExpression result;
            switch (kind)
            {
                case Phases.Stage.Opened:
                {
                    bool flag = !checkOverflow || this.UnsignedValue <= 255UL;
                    if (!flag) 
                    { 
                        throw new OverflowException(); 
                    }
                    result = new ByteLiteral(targetType, (byte)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Initial:
                {
                    // Values from 128 up are rejected when checked; unchecked, 200 becomes sbyte
                    // -56.
                    bool flag = !checkOverflow || this.UnsignedValue <= 127UL;
                    if (!flag) 
                    { 
                        throw new OverflowException(); 
                    }
                    result = new SByteLiteral(targetType, (sbyte)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Loading:
                {
                    bool flag = !checkOverflow || this.UnsignedValue <= 32767UL;
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new ShortLiteral(targetType, (short)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Pending:
                {
                    bool flag = !checkOverflow || this.UnsignedValue <= 65535UL;
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new UShortLiteral(targetType, (ushort)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Saving:
                {
                    bool flag = !checkOverflow || this.UnsignedValue <= 2147483647UL;
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new IntLiteral(targetType, (int)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Active:
                {
                    // The shifted constant equals uint.MaxValue, 4294967295.
                    bool flag = !checkOverflow || this.UnsignedValue <= (ulong.MaxValue >> 32);
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new UIntLiteral(targetType, (uint)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Cancelled:
                {
                    // Accepts up to long.MaxValue; unchecked, larger values come out negative.
                    bool flag = !checkOverflow || this.UnsignedValue <= 9223372036854775807UL;
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new LongLiteral(targetType, (long)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Finished:
                {
                    // The float, double and decimal cases need no range test because each target's
                    // range covers every ulong, though float and double may round.
                    result = new FloatLiteral(targetType, (float)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Archived:
                {
                    result = new DoubleLiteral(targetType, this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Closing:
                {
                    bool flag = !checkOverflow || this.UnsignedValue <= 65535UL;
                    if (!flag)
                    {
                        throw new OverflowException();
                    }
                    result = new CharLiteral(targetType, (char)(ushort)this.UnsignedValue, Location);
                    break;
                }
                case Phases.Stage.Restart:
                {
                    result = new DecimalLiteral(targetType, (decimal)this.UnsignedValue, Location);
                    break;
                }
                // Any kind not listed, Paused among them, returns null and the caller must check
                // for it.
                default:
                {
                    result = null;
                    break;
                }
            }
            return result;
        }
    }
}
