/*
 * Models a binary operation over two ComponentInitializer operands, storing the operator kind,
 * both operands and a lifted flag set at construction. The getters expose these values, and
 * private helpers turn the operator kind into a display symbol, a method name chosen by operator
 * and lifted state, or an OperatorNames.OperatorKind value. The ReportInvalidOperands overloads
 * all lead to one static method. That method reports error 19 naming the operator and both operand
 * type names, unless either operand's result type is Absent. Nullability comes from the operands:
 * the expression is nullable when either side is.
 */
using System;
namespace Metadata {
    public partial class BinaryExpression : ComponentInitializer, IExpressionNode {
        /// <summary>
        /// Set only by the constructors and read by every operator mapping below; readonly, so the
        /// kind cannot change after construction.
        /// </summary>
        private readonly BinaryOperator operatorKind;
        protected ComponentInitializer LeftOperand;
        protected ComponentInitializer RightOperand;
        /// <summary>
        /// Bit flags for this expression; in the code here only OperandFlags.Lifted is ever set, by
        /// the five-argument constructor, and it is read through IsLifted.
        /// </summary>
        protected OperandFlags Flags;
        private ComponentInitializer cachedValue;
        /// <summary>
        /// Chains to the four-argument constructor first so the operands and location are stored,
        /// then adds the Lifted bit; passing false leaves Flags at its default value.
        /// </summary>
        public BinaryExpression(BinaryOperator operatorKind, ComponentInitializer leftOperand, ComponentInitializer rightOperand, bool isLifted, Context diagnosticLocation)
          : this (operatorKind, leftOperand, rightOperand, diagnosticLocation)
        {
            if (isLifted) {
                // OR-ing keeps any other bits already present in Flags.
                this.Flags |= OperandFlags.Lifted;
            }
        }

        /// <summary>
        /// Stores the operator, both operands and the diagnostic location without checking them;
        /// Flags keeps its default, so an expression built here reports IsLifted as false.
        /// </summary>
        public BinaryExpression(BinaryOperator operatorKind, ComponentInitializer leftOperand, ComponentInitializer rightOperand, Context diagnosticLocation)
        {
            this.operatorKind = operatorKind;
            this.LeftOperand = leftOperand;
            this.RightOperand = rightOperand;
            this.diagnosticLocation = diagnosticLocation;
        }

        public bool IsLifted {
            // Tests only the Lifted bit, so other bits in Flags do not change the result.
            get { return (this.Flags & OperandFlags.Lifted) != 0; }
        }

        public BinaryOperator Operator {
            get { return this.operatorKind; }
        }

        public ComponentInitializer Left {
            get { return this.LeftOperand; }
        }

        public ComponentInitializer Right {
            get { return this.RightOperand; }
        }

        /// <summary>
        /// Builds the operator text used in diagnostics: each listed operator maps to a fixed
        /// message string, and when IsLifted is true a further message string is appended after it.
        /// </summary>
        private string GetOperatorSymbol(
          BinaryOperator operatorKind)
        {
            string expressionTypeName;
            switch (operatorKind)
            {
                case BinaryOperator.Multiply:
                    expressionTypeName = Messages.GetCode(1927);
                    break;
                case BinaryOperator.GreaterThanOrEqual:
                    expressionTypeName = Messages.GetCode(115976);
                    break;
                case BinaryOperator.Division:
                    expressionTypeName = Messages.GetCode(3384);
                    break;
                case BinaryOperator.Modulus:
                    expressionTypeName = Messages.GetCode(115944);
                    break;
                case BinaryOperator.Addition:
                    expressionTypeName = Messages.GetCode(267);
                    break;
                case BinaryOperator.Subtraction:
                    expressionTypeName = Messages.GetCode(115936);
                    break;
                case BinaryOperator.LeftShift:
                    expressionTypeName = Messages.GetCode(115956);
                    break;
                case BinaryOperator.RightShift:
                    expressionTypeName = Messages.GetCode(115961);
                    break;
                case BinaryOperator.Equality:
                    expressionTypeName = Messages.GetCode(115966);
                    break;
                case BinaryOperator.Inequality:
                    expressionTypeName = Messages.GetCode(115971);
                    break;
                case BinaryOperator.LessThan:
                    expressionTypeName = Messages.GetCode(118);
                    break;
                case BinaryOperator.GreaterThan:
                    expressionTypeName = Messages.GetCode(121);
                    break;
                case BinaryOperator.LessThanOrEqual:
                    expressionTypeName = Messages.GetCode(115981);
                    break;
                case BinaryOperator.BitwiseAnd:
                    expressionTypeName = Messages.GetCode(115947);
                    break;
                case BinaryOperator.ExclusiveOr:
                    expressionTypeName = Messages.GetCode(115953);
                    break;
                case BinaryOperator.BitwiseOr:
                    expressionTypeName = Messages.GetCode(115950);
                    break;
                case BinaryOperator.LogicalAnd:
                    expressionTypeName = Messages.GetCode(123342);
                    break;
                case BinaryOperator.LogicalOr:
                    expressionTypeName = Messages.GetCode(123337);
                    break;
                default:
                    // Unlisted operator kinds fall back to the enum member name instead of
                    // throwing, so error reporting still produces text for any operator.
                    expressionTypeName = operatorKind.ToString();
                    break;
            }
            // The suffix depends on this instance's flag, not on the parameter, so passing a
            // different operator kind still uses this expression's lifted state.
            if (this.IsLifted)
            {
                expressionTypeName += Messages.GetCode(123347);
            }
            return expressionTypeName;
        }

        /// <summary>
        /// Creates a temporary expression through the four-argument constructor only to reach
        /// GetOperatorSymbol. Because that constructor never sets Lifted, the reported symbol has
        /// no lifted suffix. For example, Addition over lifted operands is still reported with the
        /// plain addition symbol.
        /// </summary>
        public static void ReportInvalidOperands(IQueryBinder binder, ComponentInitializer leftOperand, ComponentInitializer rightOperand, BinaryOperator operatorKind, Context diagnosticLocation)
        {
            new BinaryExpression(operatorKind, leftOperand, rightOperand, diagnosticLocation).ReportInvalidOperands(binder, leftOperand, rightOperand);
        }

        public static void ReportInvalidOperands(IQueryBinder binder, ComponentInitializer leftOperand, ComponentInitializer rightOperand, string operatorName, Context diagnosticLocation)
        {
            // When either operand's result type is Absent.Instance, compared by reference, nothing
            // is reported at all.
            if (leftOperand.ResultType == Absent.Instance || rightOperand.ResultType == Absent.Instance) {
                return;
            }
            var leftTypeName = NodeHelpers.GetTypeName(leftOperand.ResultType);
            var rightTypeName = NodeHelpers.GetTypeName(rightOperand.ResultType);
            // Error 19 is raised at the given location with three arguments in fixed order:
            // operator name, left type name, right type name.
            binder.Errors.Report(19, diagnosticLocation, Messages.GetCode(123350), new string[] { operatorName, leftTypeName, rightTypeName });
        }

        /// <summary>
        /// Instance form that passes this expression's own symbol and location to the static
        /// overload, so the lifted suffix appears when set. The operands are passed in explicitly
        /// and need not be Left and Right.
        /// </summary>
        protected void ReportInvalidOperands(IQueryBinder binder, ComponentInitializer leftOperand, ComponentInitializer rightOperand)
        {
            BinaryExpression.ReportInvalidOperands(binder, leftOperand, rightOperand, this.GetOperatorSymbol(this.operatorKind), this.diagnosticLocation);
        }

        /// <summary>
        /// Picks a method name from the operator kind. Arithmetic, shift and bitwise operators
        /// choose a different name when lifted, while comparison, equality and logical operators
        /// return the same name either way.
        /// </summary>
        private string GetOperatorMethodName()
        {
            switch (this.operatorKind)
            {
                case BinaryOperator.Multiply:
                    return this.IsLifted ? Messages.GetCode(20044) : Messages.GetCode(19996);
                case BinaryOperator.GreaterThanOrEqual:
                    return Messages.GetCode(19785);
                case BinaryOperator.Division:
                    return this.IsLifted ? Messages.GetCode(19657) : Messages.GetCode(19644);
                case BinaryOperator.Modulus:
                    return this.IsLifted ? Messages.GetCode(19971) : Messages.GetCode(19958);
                case BinaryOperator.Addition:
                    return this.IsLifted ? Messages.GetCode(19365) : Messages.GetCode(9157);
                case BinaryOperator.Subtraction:
                    return this.IsLifted ? Messages.GetCode(20435) : Messages.GetCode(20387);
                case BinaryOperator.LeftShift:
                    return this.IsLifted ? Messages.GetCode(19841) : Messages.GetCode(19822);
                case BinaryOperator.RightShift:
                    return this.IsLifted ? Messages.GetCode(20354) : Messages.GetCode(20333);
                case BinaryOperator.Equality:
                    return Messages.GetCode(19682);
                case BinaryOperator.Inequality:
                    return Messages.GetCode(20224);
                case BinaryOperator.LessThan:
                    return Messages.GetCode(19872);
                case BinaryOperator.GreaterThan:
                    return Messages.GetCode(19762);
                case BinaryOperator.LessThanOrEqual:
                    return Messages.GetCode(19889);
                case BinaryOperator.BitwiseAnd:
                    return this.IsLifted ? Messages.GetCode(19439) : Messages.GetCode(19417);
                case BinaryOperator.ExclusiveOr:
                    return this.IsLifted ? Messages.GetCode(19716) : Messages.GetCode(19693);
                case BinaryOperator.BitwiseOr:
                    return this.IsLifted ? Messages.GetCode(20275) : Messages.GetCode(20270);
                // Non-lifted LogicalAnd yields the same message as non-lifted BitwiseAnd, and
                // LogicalOr below matches non-lifted BitwiseOr. The logical operators return these
                // names even when lifted.
                case BinaryOperator.LogicalAnd:
                    return Messages.GetCode(19417);
                case BinaryOperator.LogicalOr:
                    return Messages.GetCode(20270);
                default:
                    // Unlike GetOperatorSymbol, an unlisted operator here throws, with the
                    // operator's name appended to the message.
                    throw new System.NotImplementedException(Messages.GetCode(123488) + this.operatorKind.ToString());
            }
        }

        /// <summary>
        /// Static mapping onto OperatorNames.OperatorKind that ignores the lifted flag; the logical
        /// and bitwise forms of And and Or map to the same kind, so the result cannot tell them
        /// apart.
        /// </summary>
        private static OperatorNames.OperatorKind GetOperatorMethod(
          BinaryOperator binaryOperator)
        {
            switch (binaryOperator)
            {
                case BinaryOperator.Multiply:
                    return OperatorNames.OperatorKind.Multiply;
                case BinaryOperator.GreaterThanOrEqual:
                    return OperatorNames.OperatorKind.GreaterThanOrEqual;
                case BinaryOperator.Division:
                    return OperatorNames.OperatorKind.Divide;
                case BinaryOperator.Modulus:
                    return OperatorNames.OperatorKind.Modulo;
                case BinaryOperator.Addition:
                    return OperatorNames.OperatorKind.Add;
                case BinaryOperator.Subtraction:
                    return OperatorNames.OperatorKind.Subtract;
                case BinaryOperator.LeftShift:
                    return OperatorNames.OperatorKind.LeftShift;
                case BinaryOperator.RightShift:
                    return OperatorNames.OperatorKind.RightShift;
                case BinaryOperator.Equality:
                    return OperatorNames.OperatorKind.Equal;
                case BinaryOperator.Inequality:
                    return OperatorNames.OperatorKind.NotEqual;
                case BinaryOperator.LessThan:
                    return OperatorNames.OperatorKind.LessThan;
                case BinaryOperator.GreaterThan:
                    return OperatorNames.OperatorKind.GreaterThan;
                case BinaryOperator.LessThanOrEqual:
                    return OperatorNames.OperatorKind.LessThanOrEqual;
                case BinaryOperator.BitwiseAnd:
                    return OperatorNames.OperatorKind.And;
                case BinaryOperator.ExclusiveOr:
                    return OperatorNames.OperatorKind.ExclusiveOr;
                case BinaryOperator.BitwiseOr:
                    return OperatorNames.OperatorKind.Or;
                case BinaryOperator.LogicalAnd:
                    return OperatorNames.OperatorKind.And;
                case BinaryOperator.LogicalOr:
                    return OperatorNames.OperatorKind.Or;
                default:
                    // Unlisted operators throw a CodedException carrying only the enum member
                    // name.
                    throw new CodedException(binaryOperator.ToString());
            }
        }

        public override bool IsNullable()
        {
            // Short-circuits, so the right operand is not asked when the left is nullable. For
            // example, left false and right true gives true, and both false gives false.
            return LeftOperand.IsNullable() || RightOperand.IsNullable();
        }
    }
}
