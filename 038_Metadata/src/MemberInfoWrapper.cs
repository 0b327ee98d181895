/*
 * Exposes a MemberSource as a read-only, terminal member. Reading it validates and tracks the
 * source, builds the source's expression and converts the result to the source's member type.
 * Creating or assigning a value throws NotSupportedException. The name and declaring type come
 * from the source, and a write is passed to RequestWrite along with the member's name.
 */
using System;

namespace Metadata
{
    public class MemberInfoWrapper : global::MemberBase
    {
        private readonly MemberSource source;

        public MemberInfoWrapper(MemberSource source, Context diagnosticLocation)
        {
            this.source = source;
            this.diagnosticLocation = diagnosticLocation;
        }

        public override string Description
        {
            get
            {
                string description = Messages.GetCode(91303);
                return description;
            }
        }

        /// <summary>
        /// Read-only exactly when terminal, and IsTerminal is fixed at true.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                bool defaultBool = this.IsTerminal;
                return defaultBool;
            }
        }

        public override bool IsTerminal
        {
            get
            {
                bool result = true;
                return result;
            }
        }

        protected override ClrType DeclaringType
        {
            get
            {
                ClrType type = this.source.DeclaringType;
                return type;
            }
        }

        public override ComponentInitializer CreateValue(IQueryBinder context)
        {
            throw new NotSupportedException(Messages.GetCode(47143));
        }

        /// <summary>
        /// Validate and Track run before Build, so the source is already tracked by the binder even
        /// if building fails. The built value is converted to MemberType, and the constructor's
        /// location is passed along.
        /// </summary>
        protected override ComponentInitializer GetMember(IQueryBinder binder)
        {
            this.Validate(binder, null);
            this.Track<MemberSource>(binder, this.source);
            CompositeExpression expression = this.source.Build(
                binder);
            ComponentInitializer value = CompositeExpression.Convert(
                this.source.MemberType,
                expression.GetValue(),
                this.diagnosticLocation);
            return value;
        }

        public override void AssignValue(ILGeneratorContext context)
        {
            throw new NotSupportedException();
        }

        public override string GetName()
        {
            string name = this.source.GetName();
            return name;
        }

        /// <summary>
        /// The context is cast to AttributeRequest, and the request carries the same message code
        /// as Description together with the member name.
        /// </summary>
        public override void WriteValue(IQueryBinder context, TypeArguments typeArguments)
        {
            this
                .RequestWrite(
                    (AttributeRequest)context,
                    Messages.GetCode(91303),
                    this.GetName(),
                    this.diagnosticLocation);
        }
    }
}
