/*
 * Resolves the types bound to a method target's attributes by matching this resolver's parameter
 * list against the argument types in the method owner's MatchState. ResolveMatches seeds a
 * NodeList from the attributes, and BindParameters binds one argument per parameter.
 * NodeList.TryComplete then runs, and InferRemaining repeats inference and binding passes until
 * nothing is pending or a pass makes no progress. The Remaining counter is shared by all these
 * steps.
 */
using System;
using System.Linq;

namespace Metadata
{
    internal class ArgumentResolver
    {
        private readonly ParameterList parameters;
        private readonly int parameterCount;
        /// <summary>
        /// Starts at int.MaxValue and only decreases: by one per successful decoder bind, or by the
        /// count each NodeList bind returns.
        /// </summary>
        private int remaining = int.MaxValue;
        public ArgumentResolver(ParameterList parameters)
        {
            this.parameters = parameters;
            // A null list leaves parameterCount at zero, so neither binding loop runs.
            if (parameters != null)
            {
                parameterCount = parameters.Count;
            }
        }
        public int Remaining
        {
            get
            {
                return remaining;
            }
        }
        public ClrType[] ResolveMatches(IQueryBinder binder, MethodMember method)
        {
            var attributes = method.Target.Attributes;
            var pending = new NodeList((ClrType[])attributes);
            // No pending attributes gives an empty array; null is returned only when binding
            // fails.
            if (!pending.HasPending)
            {
                return ClrType.EmptyArray;
            }
            var state = method.Owner;
            if (!BindParameters(binder, pending, state))
            {
                return null;
            }
            return pending.Results;
        }
        private bool BindParameters(IQueryBinder binder, NodeList pending, MatchState state)
        {
            // For a variadic state, lastIndex is the argument slot holding the variadic tail.
            // Otherwise it equals parameterCount, which the loop index never reaches, so every
            // parameter takes its argument directly.
            int lastIndex = state.IsVariadic ? (state.Count - 1) : parameterCount;
            ClrType[] arguments = state.Arguments;
            ClrType current = null;
            for (int index = 0; index < parameterCount; index++)
            {
                var slot = parameters[index];
                if (slot == null)
                {
                    continue;
                }
                // Parameters past lastIndex match neither branch, so current keeps the value from
                // the previous iteration.
                if (index < lastIndex)
                {
                    current = state.Arguments[index];
                }
                else
                if (index == lastIndex)
                {
                    // When the variadic parameter is the last one and its own type is an element
                    // node, the argument is bound whole; otherwise the argument's element type is
                    // bound instead.
                    if ((parameterCount == (lastIndex + 1)) && NodeHelpers.IsElementNode(slot.ParameterType))
                    {
                        current = state.Arguments[lastIndex];
                    }
                    else
                    {
                        current = NodeHelpers.GetElement(state.Arguments[lastIndex]);
                    }
                    // Cloning leaves state.Arguments unchanged while the substituted type is
                    // passed on to TryComplete and InferRemaining.
                    arguments = (ClrType[])arguments.Clone();
                    arguments[index] = current;
                }
                // Strategies are tried in order: decoder resolvers, then optional slots, then
                // slots whose resolver type is Absent (skipped), then literal arguments, and
                // finally a general bind.
                if (slot.Resolver is FrameDecoder decoder)
                {
                    if (decoder.TryBind(binder, pending, current))
                    {
                        remaining--;
                    }
                }
                else
                if (slot.IsOptional)
                {
                    remaining -= pending.BindOptional(slot.ParameterType, current);
                }
                else
                if ((object)slot.Resolver.ParameterType == (object)Absent.Instance)
                {
                    continue;
                }
                else
                if (ClrType.IsLiteral(current))
                {
                    remaining -= pending.BindLiteral(slot.ParameterType, current);
                }
                else
                {
                    remaining -= pending.Bind(binder, slot.Resolver, current);
                }
            }
            bool completed = false;
            if (!pending.TryComplete(binder, arguments, ref completed))
            {
                return false;
            }
            return InferRemaining(binder, pending, arguments, !completed);
        }
        private bool InferRemaining(IQueryBinder binder, NodeList pending, ClrType[] arguments, bool infer)
        {
            bool inferred = false;
            if (infer && !pending.TryInfer(binder, ref inferred))
            {
                return false;
            }
            if (!pending.HasPending)
            {
                return true;
            }
            // Ends the recursion: if inference was requested and inferred nothing while items are
            // still pending, the call fails instead of looping.
            if (!inferred && infer)
            {
                return false;
            }
            for (int index = 0; index < parameterCount; index++)
            {
                // Parameters beyond the argument array reuse its last entry; for example, three
                // parameters with two arguments map index 2 to arguments[1].
                var argument = arguments[index >= arguments.Length ? arguments.Length - 1 : index];
                if (!argument.IsSimple)
                {
                    // Non-simple arguments are skipped unless they are wrappers, in which case
                    // their first type argument is bound in their place.
                    if (!argument.IsWrapper)
                    {
                        continue;
                    }
                    argument = NodeHelpers.GetChildren(argument)[0];
                }
                var member = BindingFactory.Create(argument);
                var declaringType = member.DeclaringType;
                if (pending.Contains(binder, member, declaringType))
                {
                    if (parameters[index] == null)
                    {
                        continue;
                    }
                    remaining -= pending.Bind(binder, parameters[index].Resolver, argument);
                }
            }
            // Recurses with inference forced on, ending only once nothing is pending, or a pass
            // fails or infers nothing.
            return InferRemaining(binder, pending, arguments, true);
        }
    }
}
