/*
 * Represents a method, constructor or operator member and lazily turns it into a usable reflection
 * handle. The constructor keeps the original MethodBase, and ResolveMethod later maps it onto the
 * parent's resolved runtime type, then closes it over type arguments with MakeGenericMethod.
 * WithTypeArguments, SubstituteTypes and CloneWithContext each return a copy rather than changing
 * this instance. They record the work still to be done in the inherited state flags, which
 * ResolveMethod reads and clears. GetSignature and GetDescription build text from the parent, the
 * name and the owning MatchState.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Metadata
{
    public sealed class MethodMember : MemberBase, IMemberProvider, IMemberDescriptor
    {
        /// <summary>
        /// Handle passed to the constructor or to AssignOriginalMethod; every resolution in
        /// ResolveMethod starts from it.
        /// </summary>
        private MethodBase _originalMethod;

        /// <summary>
        /// Cache for ResolveMethod; null means base resolution has not run. Copies whose parent or
        /// context changes reset it to null.
        /// </summary>
        private MethodBase _resolvedMethod;

        private MatchState _owner;

        private ClrType _declaringType;

        private ClrType[] _typeArguments;

        private GenericArgumentNode[] _parameters;

        public MethodMember(ElementKind kind, ClrType parent, AttributeReaderBase reader, ClrType declaringType, MethodBase method, MatchState owner, EntryKey attributes) : base(kind, parent, reader, attributes)
        {
            _originalMethod = method;
            this._owner = owner;
            this._declaringType = declaringType;
        }

        /// <summary>
        /// Non-generic members report zero; generic ones take the count from Target.
        /// </summary>
        public override int Arity => IsGeneric ? Target.GenericArity : 0;

        public GenericArgumentNode[] Parameters
        {
            get
            {
                // Filled on first read from Target.Symbols. For a non-generic method it stays
                // null, so callers get null rather than an empty array.
                if (_parameters == null && IsGeneric)
                {
                    _parameters = Target.Symbols;
                }
                return _parameters;
            }
        }

        public bool IsConstructor => Kind == ElementKind.Constructor;

        public MemberHolder Target => (MemberHolder)Source;

        public bool IsAccessible => IsPublic && _owner.IsPublic;

        public bool IsSealed => !((Attributes & EntryKey.SEALED) == 0);

        /// <summary>
        /// Any one of the three bits is enough to make the member count as overridable.
        /// </summary>
        public bool IsOverridable => !((Attributes & (EntryKey.ABSTRACT | EntryKey.VIRTUAL | EntryKey.OVERRIDE)) == 0);

        /// <summary>
        /// A special-name method counts as an operator whatever its Kind.
        /// </summary>
        public bool IsOperator => Kind == ElementKind.Operator || IsSpecialName;

        ClrType IMemberDescriptor.MemberType => _declaringType;

        public MatchState Owner => _owner;

        public ClrType DeclaringType => _declaringType;

        public ClrType[] TypeArguments => _typeArguments;

        public MethodMember Normalize()
        {
            // Only a generic method, or a method on a generic parent, needs instantiation; every
            // other member is returned as is.
            if (!IsGeneric && !Parent.IsGeneric)
            {
                return this;
            }
            return GenericInstantiator.Instantiate<MethodMember>(_parent, this);
        }

        public MethodBase ResolveMethod()
        {
            // Base resolution runs only once. The instantiation step below is checked on every
            // call, but its flag is cleared once it has run.
            if (_resolvedMethod == null)
            {
                if ((state & MemberFlags.PendingTypeResolve) != 0)
                {
                    Type type = Parent.ResolveType();
                    // Methods on a type still being built cannot be looked up by handle, so
                    // TypeBuilder's static helpers map the original member onto the built type.
                    // Otherwise the handle lookup binds it to the resolved, possibly constructed,
                    // parent type.
                    if (Parent.IsTypeBuilder)
                    {
                        if (IsConstructor)
                        {
                            _resolvedMethod = TypeBuilder.GetConstructor(type, (ConstructorInfo)_originalMethod);
                        }
                        else
                        {
                            _resolvedMethod = TypeBuilder.GetMethod(type, (MethodInfo)_originalMethod);
                        }
                    }
                    else
                    {
                        _resolvedMethod = MethodBase.GetMethodFromHandle(_originalMethod.MethodHandle, type.TypeHandle);
                    }
                    state &= ~MemberFlags.PendingTypeResolve;
                }
                else
                {
                    _resolvedMethod = _originalMethod;
                }
            }
            // This step runs after base resolution because MakeGenericMethod must be called on the
            // method as defined on the resolved parent. Each stored type argument is resolved in
            // order.
            if ((state & MemberFlags.PendingInstantiation) != 0)
            {
                Type[] array = new Type[_typeArguments.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = _typeArguments[i].ResolveType();
                }
                _resolvedMethod = ((MethodInfo)_resolvedMethod).MakeGenericMethod(array);
                state &= ~MemberFlags.PendingInstantiation;
            }
            return _resolvedMethod;
        }

        public override string GetSignature()
        {
            ElementKind kind = Kind;
            string text;
            // For example, a method with Arity 2 becomes its name, a separator text and "2", so it
            // is told apart from non-generic overloads with the same name.
            if (kind == ElementKind.Constructor)
            {
                text = Messages.GetText(116114);
            }
            else if (kind == ElementKind.Method && Arity > 0)
            {
                text = Name + Messages.GetText(50689) + Arity.ToString();
            }
            else
            {
                text = Name;
            }
            // The result is laid out as the parent signature, then a separator, then the member
            // text, then the owner's signature.
            text = Parent.GetSignature() + Messages.GetText(270) + text + _owner.GetSignature();
            if (Kind == ElementKind.Operator)
            {
                // Operator members are expected to have a name that FromMethodName recognises;
                // otherwise .Value throws InvalidOperationException.
                OperatorNames.OperatorKind value = OperatorNames.FromMethodName(Name).Value;
                if (value == OperatorNames.OperatorKind.Implicit || value == OperatorNames.OperatorKind.Explicit)
                {
                    text = text + Messages.GetText(5071) + DeclaringType.GetSignature();
                }
            }
            return text;
        }

        public override string GetDescription()
        {
            string text;
            if (IsConstructor)
            {
                text = Parent.GetDescription() + Messages.GetText(270) + Parent.Name;
            }
            else if (Kind == ElementKind.Operator)
            {
                OperatorNames.OperatorKind value = OperatorNames.FromMethodName(Name).Value;
                if (value == OperatorNames.OperatorKind.Explicit || value == OperatorNames.OperatorKind.Implicit)
                {
                    text = Parent.GetDescription() + Messages.GetText(270) + OperatorNames.GetDisplayName(value) + Messages.GetText(115644) + _declaringType.GetDescription();
                }
                else
                {
                    text = Parent.GetDescription() + Messages.GetText(116125) + OperatorNames.GetDisplayName(value);
                }
            }
            else if (IsSpecialName)
            {
                // Splits the name at its first underscore. For "get_Item", num is 3, text is
                // "Item" and prefix is "get".
                int num = Name.IndexOf('_');
                text = Name.Substring(num + 1);
                string prefix = Name.Substring(0, num);
                // Only three-character prefixes are checked. The first message prefix describes
                // all parameters when there is at least one. The second needs at least two and
                // leaves one out: with a count of 3 it describes 2.
                if (num == 3)
                {
                    int count = _owner.ParameterCount;
                    if (count > 0 && prefix == Messages.GetText(76404))
                    {
                        text = Messages.GetText(23987) + _owner.GetDescription(Messages.GetText(18727), Messages.GetText(77001), count);
                    }
                    else if (count > 1 && prefix == Messages.GetText(76555))
                    {
                        text = Messages.GetText(23987) + _owner.GetDescription(Messages.GetText(18727), Messages.GetText(77001), count - 1);
                    }
                }
                // Returns early, so in this branch the owner description is not appended at the
                // end.
                return Parent.GetDescription() + Messages.GetText(270) + text + Messages.GetText(270) + prefix;
            }
            else
            {
                text = base.GetDescription();
                // Explicit type arguments take precedence; otherwise a generic method lists its
                // own symbols.
                if (_typeArguments != null)
                {
                    text = text + Messages.GetText(118) + NodeHelpers.Join(_typeArguments) + Messages.GetText(121);
                }
                else if (IsGeneric)
                {
                    text = text + Messages.GetText(118) + NodeHelpers.Join((IList<ClrType>)Target.Symbols) + Messages.GetText(121);
                }
            }
            return text + _owner.GetDescription();
        }

        public override MemberBase CloneWithContext(Substitution substitution)
        {
            // The cached handle is dropped so the clone resolves again against the substituted
            // types.
            MethodMember methodMember = (MethodMember)base.CloneWithContext(substitution);
            methodMember._resolvedMethod = null;
            methodMember._declaringType = substitution.Substitute(_declaringType);
            methodMember._owner = _owner.Substitute(substitution);
            if (IsGeneric)
            {
                // Reads the Parameters property rather than the field, so the symbols are loaded
                // before they are rebound.
                methodMember._parameters = GenericArgumentNode.Rebind(substitution, Parameters);
            }
            return methodMember;
        }

        public MethodMember WithTypeArguments(AttributeRequest request, params ClrType[] typeArguments)
        {
            // Only null is rejected; an empty array passes through to Substitution.
            if (typeArguments == null)
            {
                throw new ArgumentNullException();
            }
            // Maps the method's own symbols to the given arguments. Head becomes the copy's
            // parent.
            Substitution substitution = new Substitution((TypeContext)request, Parent, Target.Symbols, typeArguments);
            // A shallow copy keeps this member unchanged and carries over any cached
            // _resolvedMethod. ResolveMethod then skips base resolution and only runs
            // MakeGenericMethod.
            MethodMember methodMember = (MethodMember)MemberwiseClone();
            methodMember._parent = substitution.Head;
            methodMember._declaringType = substitution.Substitute(_declaringType);
            methodMember._owner = _owner.Substitute(substitution);
            methodMember._typeArguments = typeArguments;
            // Falls back to Target.Symbols without caching them on this instance.
            GenericArgumentNode[] array = _parameters;
            if (array == null)
            {
                array = Target.Symbols;
            }
            methodMember._parameters = GenericArgumentNode.Rebind(substitution, array);
            methodMember.state |= MemberFlags.PendingInstantiation;
            return methodMember;
        }

        public MethodMember SubstituteTypes(TermMapper mapper)
        {
            // The mapper is applied to existing type arguments, and to the parent only when it has
            // generic parameters.
            ClrType[] array = TypeArguments;
            if (array != null)
            {
                array = mapper.ApplyAll(array);
            }
            ClrType parent = Parent;
            if (Parent.HasGenericParameters)
            {
                parent = mapper.Apply(parent);
            }
            MethodMember methodMember = this;
            // If both the parent and the argument array are the same references, this instance is
            // returned with no copy.
            if (!((object)parent == (object)Parent && array == TypeArguments))
            {
                methodMember = (MethodMember)MemberwiseClone();
                if ((object)parent != (object)Parent)
                {
                    methodMember._resolvedMethod = null;
                    methodMember._parent = parent;
                    // A new parent means the old handle no longer applies, so full resolution must
                    // run again.
                    methodMember.state |= MemberFlags.PendingTypeResolve;
                }
                // Instantiation is flagged again whenever type arguments exist, even if only the
                // parent changed, so the method is closed again on the new parent.
                if (array != null)
                {
                    methodMember._typeArguments = array;
                    methodMember.state |= MemberFlags.PendingInstantiation;
                }
            }
            return methodMember;
        }

        public override List<ClrType> CollectReferencedTypes()
        {
            // Starts from the declaring type's list, which may be null, and adds the types
            // referenced by each parameter. The result stays null if nothing is found.
            List<ClrType> types = _declaringType.CollectReferencedTypes();
            ClrType[] parameterTypes = _owner.ParameterTypes;
            for (int i = 0; i < parameterTypes.Length; i++)
            {
                List<ClrType> referenced = parameterTypes[i].GetReferencedTypes();
                if (referenced != null)
                {
                    if (types == null)
                    {
                        types = new List<ClrType>();
                    }
                    types.AddRange(referenced);
                }
            }
            return types;
        }

        public void AssignOriginalMethod(MethodInfo method)
        {
            // The original method can be set only once; a value given at construction also blocks
            // this call.
            if (_originalMethod != null)
            {
                throw new CodedException(Messages.GetText(68048));
            }
            _originalMethod = method;
        }
    }
}
