/*
 * BinaryExpression turns a binary operation into calls. Lower builds a four-argument bound call
 * that describes the operator, and Translate maps the operator kind to a method name, translates
 * both operands and emits the call. OperandPair holds the operand types and the result type for
 * one operator. Its Rewrite converts both operands to those types and stores the result type in
 * owner, which Translate later reads through IsUncheckedType(owner). Rewrite also reduces identity
 * cases such as adding zero or multiplying by one to a single converted operand.
 */
namespace Metadata {
    /// <summary>
    /// Represents a binary operation, such as (a + b), (x &gt;= y) or the result of an overloaded operation.
    /// </summary>
    public partial class BinaryExpression : Expression2, IExpressionNode {
        /// <summary>
        /// Lower fills four arguments in a fixed order: the flag constant, the qualified operator
        /// method name, the current scope and the parameters wrapped in a ReturnNode. It then binds
        /// them to a member of the runtime Operators variable.
        /// </summary>
        public Expression2 Lower(Context context, NodeList parameters) {
            NodeList arguments = new NodeList(4);
            MemberAccessTerm operatorType = new MemberAccessTerm(new MemberAccessTerm(new NamespaceTerm(NamespaceTerm.Global, StringTable.GetCode(7934), diagnosticLocation), StringTable.GetCode(98874), diagnosticLocation), StringTable.GetCode(98883), diagnosticLocation);
            NodeFlags flags = NodeFlags.Default;
            // A checked binding phase replaces Default rather than ORing into it. The logical bit
            // is ORed on afterwards, so a checked logical operator ends up with Checked | Logical.
            if (context.Has(Context.BindingPhase.Checked)) {
                flags = NodeFlags.Checked;
            }
            // Any bit of operatorKind inside LogicalMask marks the operation as logical.
            if ((operatorKind & BinaryOperator.LogicalMask) != 0) {
                flags |= NodeFlags.Logical;
            }
            // The flags are cast to int and stored as an integer constant that carries the runtime
            // operator-kind type.
            arguments.Add(new Annotation(new ErrorNode(new IntegerConstant(context.Module, (int)flags, diagnosticLocation), context.Runtime.Symbols.OperatorKindType.Bind())));
            arguments.Add(new Annotation(new MemberAccessTerm(new MemberAccessTerm(operatorType, StringTable.GetCode(98906), diagnosticLocation), GetOperatorMethodName(), diagnosticLocation)));
            arguments.Add(new Annotation(new ScopeTerm(context.CurrentScope, diagnosticLocation)));
            arguments.Add(new Annotation(new ReturnNode(parameters.ToExpression(context), diagnosticLocation)));
            return new BoundExpression(new MemberAccessTerm(new VariableTerm(context.Runtime.Symbols.Operators.Variable, diagnosticLocation), StringTable.GetCode(125018), diagnosticLocation), arguments);
        }

        /// <summary>
        /// Passing null for the extra argument keeps the checked method names available and appends
        /// nothing after the two operands.
        /// </summary>
        public override Expression2 Translate(Context context) {
            return Translate(context, null);
        }

        /// <summary>
        /// A non-null extraArgument forces the unchecked names for Multiply, Addition and
        /// Subtraction, and it is appended after the operands.
        /// </summary>
        private Expression2 Translate(Context context, Expression2 extraArgument) {
            bool isComparison = false;
            string methodName;
            switch (operatorKind) {
            case BinaryOperator.Multiply:
                // The first name is chosen only when all three hold: no extra argument, a checked
                // binding phase, and an owner that IsUncheckedType does not accept. Addition and
                // Subtraction follow the same pattern below.
                methodName = extraArgument == null && context.Has(Context.BindingPhase.Checked) && !IsUncheckedType(owner)
                    ? StringTable.GetCode(20013)
                    : StringTable.GetCode(19996);
                break;
            case BinaryOperator.Division:
                methodName = StringTable.GetCode(19644);
                break;
            case BinaryOperator.Modulus:
                methodName = StringTable.GetCode(19958);
                break;
            case BinaryOperator.LeftShift:
                methodName = StringTable.GetCode(19822);
                break;
            case BinaryOperator.RightShift:
                methodName = StringTable.GetCode(20333);
                break;
            // Comparison kinds set isComparison so that a false constant is inserted before any
            // extra argument.
            case BinaryOperator.Equality:
                methodName = StringTable.GetCode(19682);
                isComparison = true;
                break;
            case BinaryOperator.Inequality:
                methodName = StringTable.GetCode(20224);
                isComparison = true;
                break;
            case BinaryOperator.BitwiseAnd:
                methodName = StringTable.GetCode(19417);
                break;
            case BinaryOperator.ExclusiveOr:
                methodName = StringTable.GetCode(19693);
                break;
            case BinaryOperator.BitwiseOr:
                methodName = StringTable.GetCode(20270);
                break;
            case BinaryOperator.LogicalAnd:
                methodName = StringTable.GetCode(19424);
                break;
            case BinaryOperator.LogicalOr:
                methodName = StringTable.GetCode(20292);
                break;
            case BinaryOperator.Addition:
                methodName = extraArgument == null && context.Has(Context.BindingPhase.Checked) && !IsUncheckedType(owner)
                    ? StringTable.GetCode(19344)
                    : StringTable.GetCode(9157);
                break;
            case BinaryOperator.GreaterThan:
                methodName = StringTable.GetCode(19762);
                isComparison = true;
                break;
            case BinaryOperator.GreaterThanOrEqual:
                methodName = StringTable.GetCode(19785);
                isComparison = true;
                break;
            case BinaryOperator.LessThan:
                methodName = StringTable.GetCode(19872);
                isComparison = true;
                break;
            case BinaryOperator.LessThanOrEqual:
                methodName = StringTable.GetCode(19889);
                isComparison = true;
                break;
            case BinaryOperator.Subtraction:
                methodName = extraArgument == null && context.Has(Context.BindingPhase.Checked) && !IsUncheckedType(owner)
                    ? StringTable.GetCode(20404)
                    : StringTable.GetCode(20387);
                break;
            default:
                // Kinds with no case here, such as combined or masked values, throw with the kind
                // appended to the message.
                throw new CodedException(StringTable.GetCode(125049) + operatorKind);
            }
            // The left operand is translated before the right, so any side effects of translation
            // happen in source order. For Equality with an extra argument, the call gets four
            // arguments: left, right, false, extra.
            NodeList arguments = new NodeList(2);
            arguments.Add(new Annotation(LeftOperand.Translate(context)));
            arguments.Add(new Annotation(RightOperand.Translate(context)));
            if (extraArgument != null) {
                if (isComparison) {
                    arguments.Add(new Annotation(new BooleanConstant(context.Module, false, diagnosticLocation)));
                }
                arguments.Add(new Annotation(extraArgument));
            }
            // EmitCall receives the chosen name and the argument list, built in its final order.
            return this.EmitCall(context, methodName, arguments);
        }

        /// <summary>
        /// Evaluate this expresion by using the specified expression evaluator.
        /// </summary>
        public override object Accept(IDispatchVisitor visitor) {
            // Double dispatch: the visitor decides what evaluating a binary node means.
            return visitor.VisitBinary(this);
        }

        public partial class OperandPair {
            /// <summary>
            /// The type of the left operand.
            /// </summary>
            protected readonly Condition LeftType;
            /// <summary>
            /// The type of the right operand.
            /// </summary>
            protected readonly Condition RightType;
            /// <summary>
            /// The operator this pair applies to.
            /// </summary>
            public readonly BinaryOperator Operator;
            /// <summary>
            /// The type given to the expression when this pair is applied.
            /// </summary>
            public Condition Owner;

            /// <summary>
            /// Initializes a new instance of the OperandPair class.
            /// </summary>
            public OperandPair(Condition left, Condition right, BinaryOperator op) : this(left, right, op, left) {
            }

            /// <summary>
            /// Initializes a new instance of the OperandPair class.
            /// </summary>
            public OperandPair(Condition operand, BinaryOperator op, Condition owner) : this(operand, operand, op, owner) {
            }

            /// <summary>
            /// Initializes a new instance of the OperandPair class.
            /// </summary>
            public OperandPair(Condition operand, BinaryOperator op) : this(operand, operand, op, operand) {
            }

            /// <summary>
            /// Initializes a new instance of the OperandPair class.
            /// </summary>
            public OperandPair(Condition left, Condition right, BinaryOperator op, Condition owner) {
                // A pair cannot be built for an operator with any ValuesOnlyMask bit set; the
                // constructor throws before it assigns any field.
                if ((op & BinaryOperator.ValuesOnlyMask) != 0) {
                    throw new CodedException(StringTable.GetCode(208343));
                }
                LeftType = left;
                RightType = right;
                Operator = op;
                Owner = owner;
            }

            public virtual Expression2 Rewrite(Context context, BinaryExpression expression) {
                // The result type is assigned first, then each operand is converted to the pair's
                // type, keeping that operand's own source location for diagnostics.
                expression.owner = Owner;
                expression.LeftOperand = ConversionEmitter.Convert(context, expression.LeftOperand, LeftType, expression.LeftOperand.SourceLocation);
                expression.RightOperand = ConversionEmitter.Convert(context, expression.RightOperand, RightType, expression.RightOperand.SourceLocation);
                // When the left type is at the Restart stage, the expression is rebuilt from the
                // converted operands and no identity reduction is tried.
                if (LeftType.Stage == Phases.Stage.Restart) {
                    return expression.Rebuild(context, expression.LeftOperand, expression.RightOperand);
                }
                BinaryOperator kind = expression.operatorKind;
                // The right operand is examined first. x + 0, x - 0 and x | 0 reduce to the
                // converted left operand; the OR case is skipped for ConditionalBinaryExpression.
                // x * 1 and x / 1 reduce the same way.
                CompositeExpression constant = expression.RightOperand as CompositeExpression;
                if (constant != null) {
                    if (constant.IsZero && (kind == BinaryOperator.Addition || kind == BinaryOperator.Subtraction || (kind == BinaryOperator.BitwiseOr && !(expression is ConditionalBinaryExpression)))) {
                        return ConvertTerm.For(expression.LeftOperand, expression).Bind(context);
                    }
                    if ((kind == BinaryOperator.Multiply || kind == BinaryOperator.Division) && constant.IsOne) {
                        return ConvertTerm.For(expression.LeftOperand, expression).Bind(context);
                    }
                    // A constant right operand that matches no identity returns at once, so the
                    // left side is never examined. For example, with 0 + 5 the right operand 5 is
                    // not zero, and the expression is returned unchanged.
                    return expression;
                }
                // Only 0 + x, 0 | x and 1 * x reduce here. 0 - x and 1 / x are not identities and
                // stay as they are.
                constant = expression.LeftOperand as CompositeExpression;
                if (constant != null) {
                    if (constant.IsZero && (kind == BinaryOperator.Addition || (kind == BinaryOperator.BitwiseOr && !(expression is ConditionalBinaryExpression)))) {
                        return ConvertTerm.For(expression.RightOperand, expression).Bind(context);
                    }
                    if (kind == BinaryOperator.Multiply && constant.IsOne) {
                        return ConvertTerm.For(expression.RightOperand, expression).Bind(context);
                    }
                }
                return expression;
            }

            /// <summary>
            /// Determines whether the specified operands equal to corresponding values.
            /// </summary>
            public bool SameOperands(Condition left, Condition right) {
                // Reference identity of both type objects, not structural equality.
                return ReferenceEquals(LeftType, left) && ReferenceEquals(RightType, right);
            }

            /// <summary>
            /// An exact reference match on both operand types returns true without any conversion
            /// check. Otherwise both operands must be convertible to the pair's types.
            /// </summary>
            public virtual bool IsEquivalentTo(Context context, Expression2 left, Expression2 right) {
                if (ReferenceEquals(LeftType, left.Type) && ReferenceEquals(RightType, right.Type)) {
                    return true;
                }
                return ConversionEmitter.CanConvert(context, left, LeftType) && ConversionEmitter.CanConvert(context, right, RightType);
            }
        }
    }
}
