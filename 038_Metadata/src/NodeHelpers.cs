/*
 * Static helpers over ClrType and MemberBase: variance propagation through generic arguments and
 * element types, description text for diagnostics, scope and nesting checks along Parent and
 * Enclosing chains, and element unwrapping. ComputeVariance recurses through type arguments and
 * element types and records mismatches on GenericArgumentNode entities. ReportInvalidNode unwraps
 * a type before marking it invalid and reporting it. Most of the remaining methods read a single
 * ClrType or MemberBase member.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Metadata
{
    public class NodeHelpers
    {
        /// <summary>
        /// Walks a type in a read direction. A GenericArgumentNode is checked against its declared
        /// variance. A generic type recurses into each argument, multiplying that parameter's
        /// variance into the direction. An element type recurses into its element. Any other type
        /// yields Begin.
        /// </summary>
        public static ReadDirection ComputeVariance(ClrType type, ReadDirection direction, AttributeRequest request)
        {
            bool condition;
            if ((object)type is GenericArgumentNode node)
            {
                var variance = node.Variance;
                // Records on the node's entity when the direction is zero and the variance is not,
                // when Current meets End variance, or when End meets Current variance. In every
                // case the incoming direction is returned.
                if (!((direction != 0 || variance == direction) && (direction != ReadDirection.Current || variance != ReadDirection.End) && (direction != ReadDirection.End || variance != ReadDirection.Current)))
                {
                    ((INodeRecorder)node.Entity).Record(request, direction);
                }
                return direction;
            }
            else
            {
                condition = type.TypeArguments.Length > 0;
                if (condition)
                {
                    var typeParameters = type.Entity.Attributes;
                    var arguments = GetChildren(type);
                    for (int index = 0; index < arguments.Length; index++)
                    {
                        var variance = typeParameters[index].Variance;
                        // Integer product of variance and direction: variance -1 with direction -1
                        // visits the argument with direction 1, and variance 0 visits it with 0.
                        // The recursive results are discarded.
                        ComputeVariance(arguments[index], (ReadDirection)((int)variance * (int)direction), request);
                    }
                    return direction;
                }
                else
                {
                    condition = type.HasElementType;
                    if (condition)
                    {
                        return ComputeVariance(GetElement(type), direction, request);
                    }
                    else
                    {
                        return ReadDirection.Begin;
                    }
                }
            }
        }
        public static string Describe(ClrType type)
        {
            return type.GetDescription();
        }
        public static string Describe(System.Collections.Generic.IList<ClrType> types)
        {
            // An empty list gives an empty string. Otherwise the Messages text for code 14747 goes
            // between neighbouring descriptions, so three types give three descriptions and two
            // inserted texts.
            bool condition = types.Count == 0;
            if (condition)
            {
                return string.Empty;
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                for (int index = 0; index < types.Count; index++)
                {
                    if (index > 0)
                    {
                        builder.Append(Messages.GetCode(14747));
                    }
                    builder.Append(Describe(types[index]));
                }
                return builder.ToString();
            }
        }
        public static string NameText(MemberBase member)
        {
            return member.GetDescription();
        }
        public static string NameOf(MemberBase member)
        {
            return member.GetDescription();
        }
        public static bool IsSameScope(ClrType first, ClrType second)
        {
            // Two type parameters match only when they are the same reference; distinct ones throw
            // NotImplementedException rather than returning false.
            if ((first.Kind == ElementKind.TypeParameter) && (second.Kind == ElementKind.TypeParameter))
            {
                if ((object)first == (object)second)
                {
                    return true;
                }
                else
                {
                    throw new System.NotImplementedException(Messages.GetCode(71005));
                }
            }
            // Only first climbs its Parent chain, and each ancestor is compared with the fixed
            // second by reference or entity. first must be non-null on entry, because the loop
            // reads it before any null check.
            do
            {
                if (ShareParent(first, second))
                {
                    return true;
                }
                first = first.Parent;
            }
            while (first != null);
            return false;
        }
        public static bool IsReachableFrom(ClrType type, IEntity entity)
        {
            if (type == null)
            {
                return false;
            }
            // The type's own entity does not count; only a strictly enclosing type with that
            // entity returns true.
            if ((object)type.Entity == (object)entity)
            {
                return false;
            }
            type = type.Enclosing;
            while (type != null)
            {
                if ((object)type.Entity == (object)entity)
                {
                    return true;
                }
                type = type.Enclosing;
            }
            return false;
        }
        public static ClrType GetElement(ClrType type)
        {
            // Casts without checking, so a type that is not a TypeSigBase throws
            // InvalidCastException; IsElementNode is the matching test.
            return ((TypeSigBase)(object)type).Element;
        }
        public static bool IsElementNode(ClrType type)
        {
            return (object)type is TypeSigBase;
        }
        public static bool ReportInvalidNode(AppState state, ClrType type, Context diagnosticLocation)
        {
            if (type.IsValid)
            {
                return true;
            }
            // Strips every wrapping layer, so the innermost type is the one marked invalid and
            // described in diagnostic 208.
            while (type.IsWrapped)
            {
                type = ((TypeSigBase)(object)type).Element;
            }
            state.Compilation.Diagnostics.MarkInvalid((MemberBase)type);
            state.Compilation.Diagnostics.Report(208, diagnosticLocation, Messages.GetCode(71012), Describe(type));
            return false;
        }
        public static bool IsDeclared(ClrType type)
        {
            return type.IsDeclared;
        }
        public static bool IsResolved(ClrType type)
        {
            return type.IsResolved;
        }
        public static ClrType[] GetChildren(ClrType type)
        {
            return type.TypeArguments;
        }
        public static bool ShareParent(ClrType first, ClrType second)
        {
            // True for the same reference or for two types sharing one Entity.
            return (object)first == (object)second || (object)first.Entity == (object)second.Entity;
        }
    }
}
