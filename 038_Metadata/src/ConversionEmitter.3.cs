/*
 * Decides whether a value of one ClrType can be converted to another and, when an expression is
 * supplied, builds the node that carries that conversion. MatchTypesCore walks an ordered decision
 * tree over the source type's Stage and Kind and the target's shape. With a null expression it
 * only answers yes (ConstantNode.Unmatched) or no (null), which is how AreEquivalent uses it,
 * including for the recursive checks on element and generic argument types. FindMatch is the entry
 * point for a whole expression: it tries direct matching, then handles wrapped types by
 * unwrapping, converting the inner type and retyping the result to the requested target. Only
 * after that does it fall back to MatchTypesCore and, if the binder permits, MatchFallback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Metadata
{
    internal static partial class ConversionEmitter
    {
        /// <summary>
        /// Runs MatchTypesCore in its yes/no mode by passing no expression, so the answer comes
        /// back as null for no or the ConstantNode.Unmatched instance for yes; the casts to object
        /// make this a reference comparison with that single instance.
        /// </summary>
        public static bool AreEquivalent(ClrType source, ClrType target)
        {
            ComponentInitializer result = MatchTypesCore(null, source, target);
            // Any other node returned from a match with no expression is treated as an error and
            // raises a CodedException rather than being read as a result.
            return result == null ? false : (object)result == (object)ConstantNode.Unmatched ? true : throw new CodedException(Messages.GetCode(187306));
        }
        /// <summary>
        /// Each accepting branch returns ConstantNode.Unmatched when expression is null, and
        /// otherwise wraps expression and target in a MatchFailure, MatchPending or MatchPointer
        /// node; null means no conversion. The branches are tested in order, so an earlier test
        /// wins: for example an Idle source with a declared target is accepted here before the
        /// Idle/Queued branch below can check IsRestricted.
        /// </summary>
        private static ComponentInitializer MatchTypesCore(ComponentInitializer expression, ClrType source, ClrType target)
        {
            if (source.Stage == Phases.Stage.Idle && NodeHelpers.IsDeclared(target))
            {
                return expression == null ? ConstantNode.Unmatched : new MatchFailure(expression, target);
            }
            else
            {
                // Type parameter sources are handed entirely to MatchTypeParameter, so none of the
                // later rules apply to them.
                if (source.Kind == ElementKind.TypeParameter)
                {
                    return MatchTypeParameter(expression, source, target);
                }
                else
                {
                    // Struct and Enum targets receive MatchFailure nodes in the branches below
                    // where other targets receive MatchPending or MatchPointer.
                    bool isValueType = target.Kind == ElementKind.Struct || target.Kind == ElementKind.Enum;
                    if (isValueType && source.Stage == Phases.Stage.Ready)
                    {
                        return expression == null ? ConstantNode.Unmatched : new MatchFailure(expression, target);
                    }
                    else
                    {
                        // Idle and Queued sources accept any target that is not IsRestricted. An
                        // Idle source only reaches this point with a target that is not declared,
                        // since the declared case returned above.
                        if (source.Stage == Phases.Stage.Idle || source.Stage == Phases.Stage.Queued)
                        {
                            if (target.IsRestricted)
                            {
                                return null;
                            }
                            else
                            {
                                ComponentInitializer conversion;
                                if (expression != null)
                                {
                                    if (!isValueType)
                                    {
                                        // For a non-value target the node depends on the
                                        // expression's shape: a CompositeExpression gets
                                        // MatchPointer, anything else MatchPending.
                                        if (!(expression is CompositeExpression))
                                        {
                                            conversion = new MatchPending(expression, target);
                                        }
                                        else
                                        {
                                            conversion = new MatchPointer((CompositeExpression)(object)expression, target);
                                        }
                                    }
                                    else
                                    {
                                        conversion = new MatchFailure(expression, target);
                                    }
                                }
                                else
                                {
                                    conversion = ConstantNode.Unmatched;
                                }
                                return conversion;
                            }
                        }
                        else
                        {
                            // A class source is accepted when IsGenericInstance(target, source,
                            // true) holds for the pair.
                            if (source.Kind == ElementKind.Class && ClrType.IsGenericInstance(target, source, true))
                            {
                                return expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target);
                            }
                            else
                            {
                                if (source.Kind == ElementKind.Interface)
                                {
                                    // An interface source is accepted for any unsealed target, or
                                    // for a sealed target that derives from the interface. A
                                    // sealed unrelated target is accepted only if it is an
                                    // ApplicationTerm that MatchesInterface accepts.
                                    if (!target.IsSealed || target.DerivesFrom(source, true))
                                    {
                                        if (expression == null)
                                        {
                                            return ConstantNode.Unmatched;
                                        }
                                        else
                                        {
                                            ComponentInitializer conversion;
                                            if (!isValueType)
                                            {
                                                conversion = new MatchPending(expression, target);
                                            }
                                            else
                                            {
                                                conversion = new MatchFailure(expression, target);
                                            }
                                            return conversion;
                                        }
                                    }
                                    else
                                    {
                                        ApplicationTerm term;
                                        if ((term = (object)target as ApplicationTerm) != null && MatchesInterface(source, term))
                                        {
                                            return expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target);
                                        }
                                        else
                                        {
                                            return null;
                                        }
                                    }
                                }
                                else
                                {
                                    // When both sides are ApplicationTerm, a Running source is
                                    // accepted outright, and with equal Arity the element types
                                    // decide through a recursive AreEquivalent call once both pass
                                    // IsValidNode. If the arities differ, or the target is not an
                                    // ApplicationTerm, MatchesTerm decides.
                                    ApplicationTerm sourceTerm = (object)source as ApplicationTerm;
                                    if (sourceTerm != null)
                                    {
                                        ApplicationTerm targetTerm = (object)target as ApplicationTerm;
                                        if (targetTerm != null)
                                        {
                                            if (source.Stage == Phases.Stage.Running)
                                            {
                                                return expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target);
                                            }
                                            if (sourceTerm.Arity == targetTerm.Arity)
                                            {
                                                // The parameter source is reassigned here, so from
                                                // this point it refers to the element type, not the
                                                // original source.
                                                source = sourceTerm.Element;
                                                if (!ClrType.IsValidNode(source))
                                                {
                                                    return null;
                                                }
                                                ClrType targetElement = targetTerm.Element;
                                                if (!ClrType.IsValidNode(targetElement))
                                                {
                                                    return null;
                                                }
                                                else
                                                {
                                                    // The recursion passes no expression, so the element
                                                    // check is yes/no only, and the node built here
                                                    // still wraps the outer expression with the outer
                                                    // target.
                                                    return AreEquivalent(source, targetElement) ? (expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target)) : null;
                                                }
                                            }
                                        }
                                        if (MatchesTerm(sourceTerm, target, true))
                                        {
                                            return expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target);
                                        }
                                        else
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        // For an abstract target, an unsealed source that does not
                                        // derive from it is accepted.
                                        if (target.IsAbstract && !source.IsSealed && !source.DerivesFrom(target, true))
                                        {
                                            return expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target);
                                        }
                                        else
                                        {
                                            if (source.Stage == Phases.Stage.Completed && target.IsGeneric)
                                            {
                                                return expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target);
                                            }
                                            else
                                            {
                                                // Two instantiations of the same generic definition,
                                                // compared by reference, are matched argument by
                                                // argument.
                                                if (source.IsGeneric && target.IsGeneric && (object)source.Definition == (object)target.Definition)
                                                {
                                                    GenericArgumentNode[] parameters = source.Definition.Parameters;
                                                    ClrType[] sourceArguments = source.Arguments;
                                                    ClrType[] targetArguments = target.Arguments;
                                                    int index;
                                                    // The empty loop advances index while the pair at
                                                    // that position matches. Identical arguments always
                                                    // match; a Current parameter also accepts
                                                    // reference-compatible or equivalent arguments; an
                                                    // End parameter accepts any pair where both pass
                                                    // IsValidNode. Parameters with another Direction
                                                    // need identical arguments. Both argument arrays are
                                                    // read up to parameters.Length.
                                                    for (index = 0; index < parameters.Length && (Comparer.AreIdentical(sourceArguments[index], targetArguments[index]) || (parameters[index].Direction == ReadDirection.Current && (IsReferenceCompatible(sourceArguments[index], targetArguments[index]) || AreEquivalent(sourceArguments[index], targetArguments[index]))) || (parameters[index].Direction == ReadDirection.End && ClrType.IsValidNode(sourceArguments[index]) && ClrType.IsValidNode(targetArguments[index]))); index++)
                                                    {
                                                    }
                                                    // Success only if the loop passed every parameter.
                                                    // With two parameters where the second pair fails,
                                                    // index stops at 1, 1 is not 2, and null is
                                                    // returned; a definition with zero parameters
                                                    // matches at once.
                                                    return index == parameters.Length ? (expression == null ? ConstantNode.Unmatched : new MatchPending(expression, target)) : null;
                                                }
                                                else
                                                {
                                                    return null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Tries strategies in a fixed order and returns the first non-null node; null means no
        /// conversion was found. TryDirectMatch runs first, so anything it accepts never reaches
        /// the wrapped-type handling or MatchTypesCore.
        /// </summary>
        public static ComponentInitializer FindMatch(IQueryBinder binder, ComponentInitializer Session, ClrType target, Context diagnosticLocation)
        {
            ClrType header = Session.Header;
            ComponentInitializer result = TryDirectMatch(binder, Session, target, diagnosticLocation, true);
            if (result != null)
            {
                return result;
            }
            else
            {
                // A wrapped expression type is unwrapped, and so is the target if it is wrapped,
                // so the conversion is searched between the inner types. This branch returns on
                // its own and never reaches MatchTypesCore or MatchFallback.
                if (header.IsWrapped)
                {
                    ClrType resolvedTarget;
                    if (target.IsWrapped)
                    {
                        resolvedTarget = TypeUnwrapper.Unwrap(target);
                    }
                    else
                    {
                        resolvedTarget = target;
                    }
                    // Session is retyped to its unwrapped header. If that header is the resolved
                    // target by reference, no conversion is needed and later attempts are skipped.
                    ComponentInitializer wrapped = ConversionHelper.WithType(Session, TypeUnwrapper.Unwrap(header));
                    if ((object)wrapped.Header == (object)resolvedTarget)
                    {
                        result = wrapped;
                    }
                    if (result == null)
                    {
                        result = EmitConvert(wrapped, resolvedTarget);
                    }
                    if (result == null)
                    {
                        result = Resolve(binder, wrapped, resolvedTarget);
                    }
                    // MatchByStage is only tried here when the resolved target is in the Retrying
                    // or Faulted stage.
                    if (result == null && (resolvedTarget.Stage == Phases.Stage.Retrying || resolvedTarget.Stage == Phases.Stage.Faulted))
                    {
                        result = MatchByStage(binder, wrapped, resolvedTarget, diagnosticLocation);
                    }
                    // Whatever was found is retyped to the original target, which may still be
                    // wrapped, so the caller gets back the type it asked for.
                    return result != null ? ConversionHelper.WithType(result, target) : null;
                }
                else
                {
                    // Unwrapped expression with a wrapped target: a Cancelled header fails at once
                    // with a MatchFailure node on the wrapped target.
                    if (target.IsWrapped)
                    {
                        if (header.Stage == Phases.Stage.Cancelled)
                        {
                            return new MatchFailure(Session, target);
                        }
                        ClrType resolvedTarget;
                        if (target.IsWrapped)
                        {
                            resolvedTarget = TypeUnwrapper.Unwrap(target);
                        }
                        else
                        {
                            resolvedTarget = target;
                        }
                        // Each success against the inner type is retyped to the wrapped target
                        // before it is returned.
                        if ((object)header == (object)resolvedTarget)
                        {
                            return ConversionHelper.WithType(Session, target);
                        }
                        result = EmitConvert(Session, resolvedTarget);
                        if (result != null)
                        {
                            return ConversionHelper.WithType(result, target);
                        }
                        result = Resolve(binder, Session, resolvedTarget);
                        if (result != null)
                        {
                            return ConversionHelper.WithType(result, target);
                        }
                        // Here the Retrying/Faulted test is on the expression's header, not on the
                        // target. The MatchByStage result becomes the new Session, and FindMatch
                        // starts over with the same target.
                        if (header.Stage == Phases.Stage.Retrying || header.Stage == Phases.Stage.Faulted)
                        {
                            result = MatchByStage(binder, Session, resolvedTarget, diagnosticLocation);
                            if (result != null)
                            {
                                return FindMatch(binder, result, target, diagnosticLocation);
                            }
                        }
                    }
                    else
                    {
                        // When neither side is wrapped, Resolve is tried with the target as given.
                        result = Resolve(binder, Session, target);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    // Skipped when the header is Absent.Instance; otherwise the expression's own
                    // type is the source for MatchTypesCore. The wrapped-target path also falls
                    // through to here when its inner attempts all return null.
                    if ((object)header != (object)Absent.Instance)
                    {
                        result = MatchTypesCore(Session, header, target);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    // MatchFallback is the last attempt and only runs when binder.AllowsFallback
                    // is set.
                    if (binder.AllowsFallback)
                    {
                        result = MatchFallback(Session, target);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    return null;
                }
            }
        }
    }
}
