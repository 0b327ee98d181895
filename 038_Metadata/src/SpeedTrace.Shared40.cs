/*
 * Decides whether types and members are related through inheritance, comparing signatures while
 * substituting generic arguments along the base chain. NodeWrapper pairs a type or member with the
 * argument list in force for it. GetBaseContexts walks base types lazily and builds each base's
 * list by resolving its arguments through the derived type's list. GetBaseTypes, GetUnionMembers
 * and GetIntersectionMembers scan each base's methods, properties or events and keep those whose
 * names, parameters and accessibility match, stopping at the first match whose IsVirtual equals
 * IsNewSlot. The IsSame* methods then test by object identity whether one member is among those
 * found for another.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Metadata
{
  public static class SignatureComparer
  {
    /// <summary>
    /// Keeps the low three bits of an attribute value, the part GetAccessibility compares against
    /// VarianceKind access values.
    /// </summary>
    private const int AccessMask = 7;

    public static bool IsAssignableTo(TypeSymbol source, TypeSymbol target, bool resolveGenerics)
    {
      // Target itself is never a candidate, only its bases, and a match needs the very same
      // TypeSymbol object as source.
      if (resolveGenerics)
        return GetBaseContexts(target).Any(context => ReferenceEquals(context.Value, source));
      // Source is resolved once so that each resolved base can be compared to it by reference.
      TypeSymbol resolvedSource = TypeFactory.Resolve(source);
      while (target.BaseType != null)
      {
        TypeSymbol baseType = TypeFactory.Resolve(target.BaseType);
        // A base that cannot be resolved ends the walk with false.
        if (baseType == null)
          return false;
        if (ReferenceEquals(resolvedSource, baseType))
          return true;
        target = baseType;
      }
      return false;
    }

    public static bool IsSameNamedType(NamedType method, NamedType other)
    {
      if (method == null)
        throw new ArgumentNullException(Messages.GetCode(23416));
      if (other == null)
        throw new ArgumentNullException(Messages.GetCode(23441));
      // Cheap name and parameter-count checks reject most pairs before the base-chain search in
      // GetBaseTypes runs.
      if (method.AssemblyName != other.AssemblyName)
        return false;
      if (method.HasParameters || other.HasParameters)
      {
        if (!(method.HasParameters && other.HasParameters && method.Parameters.Count == other.Parameters.Count))
          return false;
      }
      // True only when method is, by identity, one of the base declarations that GetBaseTypes
      // yields for other.
      return GetBaseTypes(other).Any(candidate => ReferenceEquals(candidate, method));
    }

    public static bool IsSameUnionType(ParameterRef property, ParameterRef other)
    {
      if (property == null)
        throw new ArgumentNullException(Messages.GetCode(23464));
      if (other == null)
        throw new ArgumentNullException(Messages.GetCode(23493));
      if (property.AssemblyName != other.AssemblyName)
        return false;
      if (property.HasParameters || other.HasParameters)
      {
        if (!(property.HasParameters && other.HasParameters && property.Parameters.Count == other.Parameters.Count))
          return false;
      }
      return GetUnionMembers(other).Any(candidate => ReferenceEquals(candidate, property));
    }

    public static bool IsSameIntersectionType(IntersectionType intersection, IntersectionType other)
    {
      // Unlike its siblings this has no null checks, so a null argument fails with
      // NullReferenceException on the name comparison.
      if (intersection.AssemblyName != other.AssemblyName)
        return false;
      return GetIntersectionMembers(other).Any(candidate => ReferenceEquals(candidate, intersection));
    }

    public static IEnumerable<NamedType> GetBaseTypes(NamedType method)
    {
      if (method == null)
        throw new ArgumentNullException(Messages.GetCode(11447));
      // The declaring Version's context carries its own arguments (its Owner when IsStatic), and
      // the method is rewrapped into it so its parameter slots resolve against that list.
      NodeWrapper<TypeSymbol> typeContext = CreateContext(method.Version);
      NodeWrapper<NamedType> methodContext = typeContext.Rewrap(method);
      foreach (NodeWrapper<TypeSymbol> baseContext in GetBaseContexts(method.Version))
      {
        foreach (NamedType candidate in baseContext.Value.Methods)
        {
          // Each candidate is rewrapped into its base's context, so base-level slots resolve to
          // the arguments the derived chain supplied.
          if (MatchesNamedType(baseContext.Rewrap(candidate), methodContext) && IsAccessibleFrom(candidate, method.Version))
          {
            yield return candidate;
            // The search ends at the first match whose IsVirtual equals IsNewSlot, so both a plain
            // non-virtual match and a virtual new-slot match stop it. A virtual match without
            // IsNewSlot lets the walk continue and possibly yield more.
            if (candidate.IsVirtual == candidate.IsNewSlot)
              yield break;
          }
        }
      }
    }

    public static IEnumerable<ParameterRef> GetUnionMembers(ParameterRef property)
    {
      if (property == null)
        throw new ArgumentNullException(Messages.GetCode(12972));
      // A property whose first accessor (getter, else setter) is synthetic yields nothing.
      if ((property.Getter ?? property.Setter).IsSynthetic)
        yield break;
      NodeWrapper<TypeSymbol> typeContext = CreateContext(property.Version);
      NodeWrapper<ParameterRef> propertyContext = typeContext.Rewrap(property);
      // Static-ness must agree, so a static property never matches an instance one with the same
      // signature.
      bool isStatic = TypeFactory.IsStaticMember(property);
      foreach (NodeWrapper<TypeSymbol> baseContext in GetBaseContexts(property.Version))
      {
        foreach (ParameterRef candidate in baseContext.Value.Properties)
        {
          if (MatchesParameterRef(baseContext.Rewrap(candidate), propertyContext) && IsAccessibleFrom(candidate, property.Version) && isStatic == TypeFactory.IsStaticMember(candidate))
          {
            yield return candidate;
            // Whether to stop is decided by the candidate's first accessor, with the same
            // IsVirtual/IsNewSlot rule as for methods.
            NamedType accessor = candidate.Getter ?? candidate.Setter;
            if (accessor.IsVirtual == accessor.IsNewSlot)
              yield break;
          }
        }
      }
    }

    public static IEnumerable<IntersectionType> GetIntersectionMembers(IntersectionType intersection)
    {
      if (intersection == null)
        throw new ArgumentNullException(Messages.GetCode(206176));
      NodeWrapper<TypeSymbol> typeContext = CreateContext(intersection.Version);
      NodeWrapper<IntersectionType> intersectionContext = typeContext.Rewrap(intersection);
      foreach (NodeWrapper<TypeSymbol> baseContext in GetBaseContexts(intersection.Version))
      {
        foreach (IntersectionType candidate in baseContext.Value.Events)
        {
          if (MatchesIntersection(baseContext.Rewrap(candidate), intersectionContext) && IsAccessibleFrom(candidate, intersection.Version))
          {
            yield return candidate;
            // The adder, or else the remover, supplies the virtual and new-slot flags.
            NamedType accessor = candidate.Adder ?? candidate.Remover;
            if (accessor.IsVirtual == accessor.IsNewSlot)
              yield break;
          }
        }
      }
    }

    public static bool IsAccessibleFrom(IAssemblyInfo member, TypeSymbol target)
    {
      if (member == null)
        throw new ArgumentNullException(Messages.GetCode(23520));
      if (target == null)
        throw new ArgumentNullException(Messages.GetCode(23541));
      // A definite answer from the access bits wins; null means the answer depends on where the
      // member lives.
      bool? accessibility = GetAccessibility(member);
      if (accessibility.HasValue)
        return accessibility.Value;
      // Assembly and FamilyAndAssembly members count as visible only when the member's Version has
      // the same Kind object as target.
      return ReferenceEquals(member.Version.Kind, target.Kind);
    }

    private static bool? GetAccessibility(IAssemblyInfo member)
    {
      // Example: an attribute value of 0x0086 masks to 6, and only that masked value is compared
      // below.
      VarianceKind access = (VarianceKind)((int)GetAccessMask(member) & AccessMask);
      if (access == VarianceKind.Private)
        return false;
      // Any masked value other than Private, Assembly or FamilyAndAssembly counts as accessible.
      if (access != VarianceKind.Assembly && access != VarianceKind.FamilyAndAssembly)
        return true;
      return null;
    }

    private static VarianceKind GetAccessMask(IAssemblyInfo member)
    {
      // Members are tried as field, method, property, then event, and the last two borrow the
      // attribute value of their first accessor.
      AttributeRef field = member as AttributeRef;
      if (field != null)
        return (VarianceKind)field.Attributes;
      NamedType method = member as NamedType;
      if (method != null)
        return method.Attributes;
      ParameterRef property = member as ParameterRef;
      if (property != null)
        return (property.Getter ?? property.Setter).Attributes;
      IntersectionType intersection = member as IntersectionType;
      if (intersection != null)
        return (intersection.Adder ?? intersection.Remover).Attributes;
      TypeSymbol type = member as TypeSymbol;
      if (type != null)
      {
        // Types carry no attribute value, so one is derived from their flags, with nested-internal
        // treated like internal.
        if (type.IsPrivate)
          return VarianceKind.Private;
        if (type.IsInternal || type.IsNestedInternal)
          return VarianceKind.Assembly;
        return VarianceKind.Public;
      }
      // Any other member kind cannot be classified and throws.
      throw new NotSupportedException();
    }

    private static bool MatchesNamedType(NodeWrapper<NamedType> first, NodeWrapper<NamedType> second)
    {
      NamedType left = first.Value;
      NamedType right = second.Value;
      if (left.AssemblyName != right.AssemblyName)
        return false;
      // Only the first (candidate) side is checked, so a synthetic base method never matches.
      if (left.IsSynthetic)
        return false;
      if (left.IsLoaded != second.Value.IsLoaded)
        return false;
      // When either is static, both must be, with equal Owner counts.
      if (left.IsStatic || right.IsStatic)
      {
        if (!(left.IsStatic && right.IsStatic && left.Owner.Count == right.Owner.Count))
          return false;
      }
      if (left.HasParameters || right.HasParameters)
      {
        if (!(left.HasParameters && right.HasParameters && left.Parameters.Count == right.Parameters.Count))
          return false;
        // Each parameter is resolved through its own side's context. Example: a base parameter
        // slot 0 with base Children [int] and a derived parameter of type int both resolve to int.
        for (int index = 0; index < left.Parameters.Count; ++index)
        {
          if (!MatchesHint(first.Rewrap(left.Parameters[index]), second.Rewrap(right.Parameters[index])))
            return false;
        }
      }
      return true;
    }

    public static bool MatchesSignature(NamedType method, NamedType candidate, NamedValue2 declaringType)
    {
      NodeWrapper<TypeSymbol> typeContext = CreateContext(method.Version);
      NodeWrapper<NamedType> methodContext = typeContext.Rewrap(method);
      NodeWrapper<TypeSymbol> otherContext;
      NodeWrapper<NamedType> candidateContext;
      // A generic declaring type supplies its own type arguments as the candidate's context,
      // instead of the list CreateContext would build.
      if (declaringType is GenericSymbol)
      {
        otherContext = new NodeWrapper<TypeSymbol>(declaringType.GetUnderlyingType(), ((GenericSymbol)declaringType).TypeArguments);
        candidateContext = otherContext.Rewrap(candidate);
        return MatchesNamedType(methodContext, candidateContext);
      }
      otherContext = CreateContext(declaringType.GetUnderlyingType());
      candidateContext = otherContext.Rewrap(candidate);
      return MatchesNamedType(methodContext, candidateContext);
    }

    private static bool MatchesParameterRef(NodeWrapper<ParameterRef> first, NodeWrapper<ParameterRef> second)
    {
      ParameterRef left = first.Value;
      ParameterRef right = second.Value;
      if (left.AssemblyName != right.AssemblyName)
        return false;
      if ((left.Getter ?? left.Setter).IsSynthetic)
        return false;
      if (left.HasParameters || right.HasParameters)
      {
        if (!(left.HasParameters && right.HasParameters && left.Parameters.Count == right.Parameters.Count))
          return false;
        for (int index = 0; index < left.Parameters.Count; ++index)
        {
          if (!MatchesHint(first.Rewrap(left.Parameters[index]), second.Rewrap(right.Parameters[index])))
            return false;
        }
      }
      return true;
    }

    private static bool MatchesIntersection(NodeWrapper<IntersectionType> first, NodeWrapper<IntersectionType> second)
    {
      IntersectionType left = first.Value;
      IntersectionType right = second.Value;
      if (left.AssemblyName != right.AssemblyName)
        return false;
      if ((left.Adder ?? left.Remover).IsSynthetic)
        return false;
      // Events match on name, a non-synthetic first accessor and equivalent handler types resolved
      // in each side's context.
      return AreEquivalent(first.ResolveNode(left.HandlerType), second.ResolveNode(right.HandlerType));
    }

    private static bool MatchesHint(NodeWrapper<Hint> first, NodeWrapper<Hint> second)
    {
      // ByRef and Out flags must both agree before the parameter types are compared.
      if (!(first.Value.IsByRef == second.Value.IsByRef && first.Value.IsOut == second.Value.IsOut))
        return false;
      NamedValue2 leftType = first.ResolveNode(first.Value.ParameterType);
      NamedValue2 rightType = second.ResolveNode(second.Value.ParameterType);
      return AreEquivalent(leftType, rightType);
    }

    private static bool AreEquivalent(NamedValue2 left, NamedValue2 right)
    {
      // Identity covers resolved types and shared placeholders. Otherwise two distinct objects of
      // the same runtime type are equal when Label and Description both match.
      if (ReferenceEquals(left, right))
        return true;
      if (left == null || right == null)
        return false;
      if (left.GetType() != right.GetType())
        return false;
      return left.Label == right.Label && left.Description == right.Description;
    }

    private static IEnumerable<NodeWrapper<TypeSymbol>> GetBaseContexts(TypeSymbol type)
    {
      return GetBaseContexts(CreateContext(type));
    }

    private static IEnumerable<NodeWrapper<TypeSymbol>> GetBaseContexts(NodeWrapper<TypeSymbol> context)
    {
      // The starting context is not yielded, so the first result is the immediate base.
      NodeWrapper<TypeSymbol> current = context;
      while (current.Value.BaseType != null)
      {
        NamedValue2 baseType = current.Value.BaseType;
        GenericSymbol generic = baseType as GenericSymbol;
        // The Select is enumerated inside the NodeWrapper constructor before current is
        // reassigned, so base arguments resolve against the derived type's context.
        if (generic != null)
          current = new NodeWrapper<TypeSymbol>(TypeFactory.Resolve(generic), generic.TypeArguments.Select(argument => current.ResolveNode(argument)));
        else
          current = new NodeWrapper<TypeSymbol>(TypeFactory.Resolve(baseType));
        // Results are produced lazily, so callers that stop early never resolve higher bases.
        yield return current;
      }
    }

    private static NodeWrapper<TypeSymbol> CreateContext(TypeSymbol type)
    {
      // Types with IsStatic set use their Owner list as arguments, and all others get the shared
      // empty list.
      return type.IsStatic ? new NodeWrapper<TypeSymbol>(type, type.Owner) : new NodeWrapper<TypeSymbol>(type);
    }

    /// <summary>
    /// An immutable pairing of a value with the argument list used to resolve indexed slots that
    /// appear inside it.
    /// </summary>
    private struct NodeWrapper<T> where T : class
    {
      public readonly T Value;
      public readonly ReadOnlyCollection<NamedValue2> Children;
      /// <summary>
      /// Shared by every wrapper built without arguments, so no list is allocated per call.
      /// </summary>
      private static readonly ReadOnlyCollection<NamedValue2> EmptyChildren = new ReadOnlyCollection<NamedValue2>(new List<NamedValue2>());
      private static readonly SlotKey PrimaryPlaceholder = new SingleNodeProvider(false).Slot;
      private static readonly SlotKey SecondaryPlaceholder = new SingleNodeProvider(true).Slot;

      public NodeWrapper(T value)
      {
        if (value == null)
          throw new ArgumentNullException(Messages.GetCode(146626));
        this.Value = value;
        this.Children = EmptyChildren;
      }

      public NodeWrapper(T value, IEnumerable<NamedValue2> children)
      {
        if (value == null)
          throw new ArgumentNullException(Messages.GetCode(146626));
        this.Value = value;
        List<NamedValue2> list = new List<NamedValue2>();
        foreach (NamedValue2 child in children)
        {
          // Each argument is reduced to its underlying type when it has one; a null argument stays
          // null.
          NamedValue2 underlying = child != null ? child.GetUnderlyingType() : child;
          list.Add(underlying ?? child);
        }
        this.Children = new ReadOnlyCollection<NamedValue2>(list);
      }

      /// <summary>
      /// Shares the given list without copying and skips the null check; Rewrap uses it to carry a
      /// context to another value.
      /// </summary>
      private NodeWrapper(T value, ReadOnlyCollection<NamedValue2> children)
      {
        this.Value = value;
        this.Children = children;
      }

      public NamedValue2 ResolveNode(NamedValue2 node)
      {
        SlotKey slot = node as SlotKey;
        if (slot != null)
        {
          // Indexed slots take the argument at their index, and an index past the list's end
          // throws ArgumentOutOfRangeException.
          if (slot.Scope.Signature == SlotKind.Indexed)
            return this.Children[slot.Index];
          // For other kinds the index is not consulted, and every slot maps to the single
          // placeholder for its kind.
          return slot.Scope.Signature == SlotKind.Primary ? PrimaryPlaceholder : SecondaryPlaceholder;
        }
        ItemWrapper wrapper = node as ItemWrapper;
        if (wrapper != null)
        {
          // Wrappers are resolved inside-out, so slots nested in element types are substituted
          // too.
          NamedValue2 inner = this.ResolveNode(wrapper.Inner);
          return this.ReplaceInner(wrapper, inner);
        }
        return TypeFactory.Resolve(node);
      }

      private NamedValue2 ReplaceInner(ItemWrapper wrapper, NamedValue2 inner)
      {
        OptionalPairList pairList = wrapper as OptionalPairList;
        if (pairList != null)
        {
          // When resolution left the inner type unchanged, the existing list object is returned.
          if (ReferenceEquals(inner, pairList.Inner))
            return pairList;
          // Otherwise a copy with the new inner type keeps the same item count and copies each
          // element over.
          OptionalPairList copy = new OptionalPairList(inner, pairList.ItemCount);
          for (int index = 0; index < pairList.ItemCount; ++index)
            copy.Elements[index] = pairList.Elements[index];
          return copy;
        }
        ReadOnlyItem item = wrapper as ReadOnlyItem;
        if (item != null)
          return new ReadOnlyItem(inner);
        // Wrapper kinds not handled above are resolved as a whole, without substituting their
        // inner type.
        return TypeFactory.Resolve(wrapper);
      }

      /// <summary>
      /// The new wrapper shares this one's argument list, so members resolve slots with their
      /// declaring type's arguments.
      /// </summary>
      public NodeWrapper<TOther> Rewrap<TOther>(TOther value) where TOther : class
      {
        return new NodeWrapper<TOther>(value, this.Children);
      }

      /// <summary>
      /// Supplies a single placeholder slot of a fixed kind, and only Owner and Signature are
      /// implemented.
      /// </summary>
      private class SingleNodeProvider : IScopeMembers, IAnnotated
      {
        private readonly SlotKind kind;
        private readonly ChildList<SlotKey> slots;

        public SingleNodeProvider(bool secondary)
        {
          this.kind = secondary ? SlotKind.Secondary : SlotKind.Primary;
          this.slots = new ChildList<SlotKey>(1);
          // The slot is built with this provider, so the slot's kind comes from the flag passed
          // in.
          this.slots.Add(new SlotKey((IScopeMembers)this));
        }

        public SlotKey Slot
        {
          get
          {
            return this.slots[0];
          }
        }

        /// <summary>
        /// Placeholder scopes have no static-ness, linkage, kind or annotation, so asking for any
        /// of them throws.
        /// </summary>
        bool IScopeMembers.IsStatic
        {
          get
          {
            throw new NotSupportedException();
          }
        }

        bool IScopeMembers.IsLinked
        {
          get
          {
            throw new NotSupportedException();
          }
        }

        NodeOwner IScopeMembers.Kind
        {
          get
          {
            throw new NotSupportedException();
          }
        }

        ChildList<SlotKey> IScopeMembers.Owner
        {
          get
          {
            return this.slots;
          }
        }

        SlotKind IScopeMembers.Signature
        {
          get
          {
            return this.kind;
          }
        }

        Annotation2 IAnnotated.Annotation
        {
          get
          {
            throw new NotSupportedException();
          }
          set
          {
            throw new NotSupportedException();
          }
        }
      }
    }
  }
}
