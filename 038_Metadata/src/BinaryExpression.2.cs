/*
 * Rewrites a two-operand expression whose operand types differ or need lifting into an operation
 * the binder can use. Combine first makes the operand types agree by implicitly converting a side
 * that is Sext or typed as the null or unknown type. It then routes addition and subtraction
 * through a runtime operator method wrapped in a deferred call. Reduce instead converts one
 * operand toward the other's type or its unwrapped type, as chosen by liftLeft and liftRight. It
 * then casts both operands to the unwrapped type and builds the operation, lifting it when
 * IsLifted is set. Both methods overwrite LeftOperand and RightOperand in place.
 */
using System;
using System.Collections.Generic;
namespace Metadata {
public partial class BinaryExpression : ComponentInitializer, IExpressionNode {
        
    /// <summary>
    /// Returns null when the types cannot be reconciled. It returns an error-typed constant when
    /// the operator is neither addition nor subtraction or its runtime method is not found.
    /// Otherwise it returns a MatchPending around a deferred call, tagged with the left type.
    /// </summary>
    private ComponentInitializer Combine(IQueryBinder context, ClrType leftType, ClrType rightType) {
            // Identical types, or types the default comparer calls equivalent, skip conversion and
            // go straight to building the call.
            if ((((leftType != rightType)) && ((Comparer.Default.AreEquivalent(rightType, leftType) == false)))) {
                // The right side is tried first. For a left type T and a right type of NullType,
                // the right operand becomes a T-typed node and rightType is refreshed from it.
                if (((RightOperand.SlotKind == SlotState.Sext) || ((rightType == Absent.NullType)) || ((rightType == Absent.UnknownType)))) {
                    ComponentInitializer converted = ConversionEmitter.ConvertImplicit(context, RightOperand, leftType, diagnosticLocation);
                    if ((converted == null)) {
                        return null;
                    }
                    RightOperand = converted;
                    rightType = RightOperand.Type;
                } else {
                    // The left side is converted toward the right type only when the right side
                    // does not qualify. If neither side qualifies, null is returned.
                    if (((LeftOperand.SlotKind == SlotState.Sext) || ((leftType == Absent.NullType)) || ((leftType == Absent.UnknownType)))) {
                        ComponentInitializer converted = ConversionEmitter.ConvertImplicit(context, LeftOperand, rightType, diagnosticLocation);
                        if ((converted == null)) {
                            return null;
                        }
                        LeftOperand = converted;
                        leftType = LeftOperand.Type;
                    } else {
                        return null;
                    }
                }
            }
            MethodMember method = null;
            ParameterList arguments = new ParameterList(2);
            arguments.Add(new ArgumentSlot(LeftOperand));
            arguments.Add(new ArgumentSlot(RightOperand));
            // Only addition and subtraction map to a runtime operator; every other operatorKind
            // leaves method null.
            if ((operatorKind == BinaryExpression.BinaryOperator.Addition)) {
                method = context.Runtime.Operators.Addition.Find(diagnosticLocation);
            } else if ((operatorKind == BinaryExpression.BinaryOperator.Subtraction)) {
                method = context.Runtime.Operators.Subtraction.Find(diagnosticLocation);
            }
            // A missing operator yields an error-typed constant, unlike the conversion failures
            // above, which return null.
            if (((method == null))) {
                return new ConstantNode(context.Types.ErrorType);
            }
            CallBuilder builder = CallBuilder.Create(method, context.Types.ObjectType, diagnosticLocation);
            // Translate is not run here; it is handed to LazyProxy as a callback over the binder
            // and a node.
            ComponentInitializer call = new LazyProxy(builder.Member, arguments, new Func<IQueryBinder, ComponentInitializer, ComponentInitializer>(Translate), diagnosticLocation);
            return new MatchPending(call, leftType);
        }
        
        /// <summary>
        /// Returns null for operators outside the comparison, bitwise, addition and subtraction
        /// groups, when the needed flag is unset, or when a conversion fails. The comparison,
        /// bitwise and subtraction branches check liftLeft first, while addition checks liftRight
        /// first.
        /// </summary>
        private ComponentInitializer Reduce(IQueryBinder context, bool liftRight, bool liftLeft, ClrType leftType, ClrType rightType) {
            // The originals are restored if the operand check fails, and the final lift test uses
            // the unconverted left operand.
            ComponentInitializer originalLeft = LeftOperand;
            ComponentInitializer originalRight = RightOperand;
            ClrType underlyingType;
            ClrType operationType;
            ClrType targetType;
            // For comparison and bitwise operators, the flagged operand is converted to the other
            // side's full type, and underlyingType is the other side's unwrapped type.
            if ((((operatorKind & (BinaryExpression.BinaryOperator.ComparisonMask | BinaryExpression.BinaryOperator.BitwiseMask))) != 0)) {
                if ((liftLeft)) {
                    underlyingType = TypeUnwrapper.Unwrap(rightType);
                    ComponentInitializer converted = ConversionEmitter.TryConvert(context, LeftOperand, rightType, diagnosticLocation);
                    if ((converted == null)) {
                        return null;
                    }
                    LeftOperand = converted;
                    leftType = LeftOperand.Type;
                } else {
                    if ((liftRight)) {
                        underlyingType = TypeUnwrapper.Unwrap(leftType);
                        ComponentInitializer converted = ConversionEmitter.TryConvert(context, RightOperand, leftType, diagnosticLocation);
                        if ((converted == null)) {
                            return null;
                        }
                        RightOperand = converted;
                        rightType = RightOperand.Type;
                    } else {
                        return null;
                    }
                }
                // Bitwise operators compute in the possibly refreshed left type and target the
                // unwrapped type. Comparisons leave both null, so no cachedValue is resolved.
                if ((((operatorKind & BinaryExpression.BinaryOperator.BitwiseMask)) != 0)) {
                    operationType = leftType;
                    targetType = underlyingType;
                } else {
                    operationType = null;
                    targetType = null;
                }
            } else {
                if ((operatorKind == BinaryExpression.BinaryOperator.Subtraction)) {
                    if ((liftLeft)) {
                        underlyingType = TypeUnwrapper.Unwrap(rightType);
                        // If the left operand already has rightType, no conversion is needed and
                        // the operation type is the unwrapped right type.
                        if ((leftType != rightType)) {
                            ComponentInitializer converted = ConversionEmitter.TryConvert(context, LeftOperand, rightType, LeftOperand.Location);
                            if ((converted == null)) {
                                // If converting to rightType fails but converting to its unwrapped
                                // type succeeds, the operation type is the full rightType. If the
                                // first attempt succeeds, the operation type is the unwrapped
                                // type.
                                converted = ConversionEmitter.TryConvert(context, LeftOperand, underlyingType, LeftOperand.Location);
                                if ((converted == null)) {
                                    return null;
                                }
                                operationType = rightType;
                            } else {
                                operationType = underlyingType;
                            }
                            LeftOperand = converted;
                        } else {
                            operationType = underlyingType;
                        }
                        targetType = underlyingType;
                    } else {
                        if ((liftRight)) {
                            underlyingType = TypeUnwrapper.Unwrap(leftType);
                            ComponentInitializer converted = ConversionEmitter.TryConvert(context, RightOperand, leftType, RightOperand.Location);
                            // On this side an ErrorNode result also counts as failure and triggers
                            // the unwrapped fallback; the left branch above falls back only on
                            // null.
                            if ((((converted == null)) || ((converted is ErrorNode)))) {
                                converted = ConversionEmitter.TryConvert(context, RightOperand, underlyingType, RightOperand.Location);
                                if ((converted == null)) {
                                    return null;
                                }
                                operationType = leftType;
                            } else {
                                operationType = underlyingType;
                            }
                            RightOperand = converted;
                            targetType = underlyingType;
                        } else {
                            return null;
                        }
                    }
                } else {
                    // Addition checks liftRight first. Otherwise, even when neither flag is set,
                    // it unwraps the right type and converts the left operand to it.
                    if ((operatorKind == BinaryExpression.BinaryOperator.Addition)) {
                        if ((liftRight)) {
                            underlyingType = TypeUnwrapper.Unwrap(leftType);
                            operationType = leftType;
                            // The right operand is converted only when its type differs and no
                            // RightOperandMask bit is set in Flags. For example, if left W unwraps
                            // to U and right R has clear flags, the right operand becomes U and
                            // the operation type stays W.
                            if (((rightType != underlyingType)) && (((Flags & BinaryExpression.OperandFlags.RightOperandMask) == 0))) {
                                ComponentInitializer converted = ConversionEmitter.TryConvert(context, RightOperand, underlyingType, RightOperand.Location);
                                if ((converted == null)) {
                                    return null;
                                }
                                RightOperand = converted;
                            }
                        } else {
                            underlyingType = TypeUnwrapper.Unwrap(rightType);
                            operationType = rightType;
                            if ((leftType != underlyingType)) {
                                ComponentInitializer converted = ConversionEmitter.TryConvert(context, LeftOperand, underlyingType, LeftOperand.Location);
                                if ((converted == null)) {
                                    return null;
                                }
                                LeftOperand = converted;
                            }
                        }
                        targetType = underlyingType;
                    } else {
                        return null;
                    }
                }
            }
            // Both operands are brought to underlyingType, so a side converted to the full type
            // above still ends up unwrapped. Composite expressions are retyped; other nodes get a
            // cast.
            if ((LeftOperand.Type != underlyingType)) {
                if ((LeftOperand is CompositeExpression)) {
                    LeftOperand = ((CompositeExpression)LeftOperand).Retype(false, underlyingType);
                } else {
                    LeftOperand = ConversionHelper.Cast(LeftOperand, underlyingType);
                }
            }
            if ((RightOperand.Type != underlyingType)) {
                if ((RightOperand is CompositeExpression)) {
                    RightOperand = ((CompositeExpression)RightOperand).Retype(false, underlyingType);
                } else {
                    RightOperand = ConversionHelper.Cast(RightOperand, underlyingType);
                }
            }
            // A failed operand check undoes the operand rewrites before returning null.
            if ((!CheckOperands(context))) {
                LeftOperand = originalLeft;
                RightOperand = originalRight;
                return null;
            }
            // When a target type exists and the left operand's type still differs from it, the
            // resolved conversion is stored in cachedValue.
            if (((targetType != null))) {
                if ((LeftOperand.Type != targetType)) {
                    this.cachedValue = ConversionEmitter.Resolve(context, new ConstantNode(LeftOperand.Type), targetType);
                }
            }
            ComponentInitializer operation = CreateOperation(context, context.Types.BooleanType, true, operationType);
            if ((operation == null)) {
                return null;
            }
            // Without IsLifted, or when the operation cannot be lifted to leftType, the plain
            // operation is returned.
            if ((!IsLifted)) {
                return operation;
            }
            if ((!ConversionEmitter.CanLift(context, operation, leftType))) {
                return operation;
            }
            // leftType is the value passed in, except in the comparison or bitwise branch with
            // liftLeft, where it was refreshed from the converted left operand.
            ComponentInitializer lifted = ConversionEmitter.Lift(context, operation, leftType, diagnosticLocation);
            if ((lifted == null)) {
                return null;
            }
            // The lifted node is kept only if the original left operand can also be lifted to
            // leftType; otherwise the reduction returns null.
            if ((ConversionEmitter.CanLift(context, originalLeft, leftType))) {
                return lifted;
            } else {
                return null;
            }
        }
}
}
