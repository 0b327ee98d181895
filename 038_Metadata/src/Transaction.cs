/*
 * Two Transaction subclasses run a callback over the document through Document.Execute, and each
 * passes its own ReferenceKind to the base constructor. DocumentValidator enters the execution
 * scope and then walks the NodeOwner depth-first, reading each part of the tree and handing it to
 * Touch, whose body is empty. The tree it walks covers owner-level lists, each type with its
 * nested types, static slots, fields, members, hints, return info, parameters and constraints, and
 * the generic arguments and annotations of each. Each optional read is guarded by its Has/Is flag
 * or count, so absent parts are skipped. PassThroughValidator only enters the scope, and both
 * callbacks return the owner they received unchanged.
 */
namespace Metadata
{
    internal sealed class DocumentValidator : Transaction
    {
        #region Construction

        /// <summary>
        /// The constructor only forwards the context and ReferenceKind.Validated to the base class,
        /// so the kind is the only thing that distinguishes this transaction at construction.
        /// </summary>
        public DocumentValidator(TransactionContext context)
            : base(context, ReferenceKind.Validated)
        {
        }

        #endregion Construction

        #region Methods

        protected override void ValidateDocument()
        {
            // Document is both the target of Execute and its input. The lambda calls Enter(scope)
            // before walking, so the whole walk happens after the scope passed in by Execute has
            // been entered.
            Document.Execute<NodeOwner, NodeOwner>(Document,
                (NodeOwner owner, ExecutionScope scope) =>
                {
                    Enter(scope);
                    ValidateDocument(owner);
                    NodeOwner result = owner;
                    return result;
                });
        }

        /// <summary>
        /// The method is public and static, so it can walk any NodeOwner without a transaction
        /// instance. It visits references, resources, imports, types, exports and annotations, and
        /// only then the header.
        /// </summary>
        public static void ValidateDocument(NodeOwner owner)
        {
            if (owner.HasReferences)
            {
                Touch(owner.References);
            }
            if (owner.HasResources)
            {
                Touch(owner.Resources);
            }
            if (owner.HasImports)
            {
                Touch(owner.Imports);
            }
            if (owner.HasTypes)
            {
                ValidateTypes(owner.Types);
            }
            if (owner.HasExports)
            {
                Touch(owner.Exports);
            }
            if (owner.HasAnnotations)
            {
                Touch(owner.Annotations);
            }
            ModuleHeader header = owner.Header;
            // When the header is null the method returns early. At that point every owner-level
            // part has already been visited; only the header's annotations and generic arguments
            // are skipped.
            if (header == null)
            {
                return;
            }
            if (header.HasAnnotations)
            {
                Touch(header.Annotations);
            }
            if (header.IsGeneric)
            {
                Touch(header.Arguments);
            }
        }

        /// <summary>
        /// This method and ValidateType call each other through NestedTypes, so recursion depth
        /// grows by one for each level of type nesting. An empty list does nothing.
        /// </summary>
        private static void ValidateTypes(ChildList<TypeSymbol> types)
        {
            for (int i = 0; i < types.Count; i++)
            {
                ValidateType(types[i]);
            }
        }

        private static void ValidateType(TypeSymbol type)
        {
            // The slot walk comes first but stops at once for non-static types, so most of a
            // type's work happens in the flagged blocks below.
            ValidateScope(type);
            if (type.HasBaseTypes)
            {
                Touch(type.BaseTypes);
            }
            if (type.HasNestedTypes)
            {
                ValidateTypes(type.NestedTypes);
            }
            if (type.HasFlags)
            {
                Touch(type.Flags);
            }
            if (type.HasFields)
            {
                ValidateFields(type);
            }
            if (type.HasMembers)
            {
                ValidateMembers(type);
            }
            if (type.HasParameters)
            {
                ValidateParameters(type);
            }
            if (type.HasConstraints)
            {
                ValidateConstraints(type);
            }
            // Generic arguments and annotations have no guard here because both helpers test
            // IsGeneric and HasAnnotations themselves.
            ValidateGenericArguments(type);
            ValidateAnnotations(type);
        }

        /// <summary>
        /// Slots in Owner are read only for static scopes. For example, a non-static type that has
        /// three slots visits none of them, while a static one touches each slot's signature and
        /// annotations when their flags are set.
        /// </summary>
        private static void ValidateScope(IScopeMembers scope)
        {
            if (!scope.IsStatic)
            {
                return;
            }
            ChildList<SlotKey> slots = scope.Owner;
            for (int i = 0; i < slots.Count; i++)
            {
                SlotKey slot = slots[i];
                if (slot.HasSignature)
                {
                    Touch(slot.Signature);
                }
                if (slot.HasAnnotations)
                {
                    Touch(slot.Annotations);
                }
            }
        }

        private static void ValidateGenericArguments(IHasGenericArguments item)
        {
            if (item.IsGeneric)
            {
                Touch(item.Arguments);
            }
        }

        private static void ValidateAnnotations(MemberDescriptor item)
        {
            if (item.HasAnnotations)
            {
                Touch(item.Annotations);
            }
        }

        private static void ValidateFields(TypeSymbol type)
        {
            ChildList<AttributeRef> fields = type.Fields;
            for (int i = 0; i < fields.Count; i++)
            {
                AttributeRef field = fields[i];
                if (field.HasTypeReference)
                {
                    Touch(field.TypeReference);
                }
                if (field.HasFlags)
                {
                    Touch(field.FlagValue);
                }
                // This branch tests a count instead of a flag: an IndexCount of zero skips
                // Indices, and any positive count reads the whole collection once.
                if (field.IndexCount > 0)
                {
                    Touch(field.Indices);
                }
                if (field.HasDefault)
                {
                    Touch(field.Default);
                }
                ValidateAnnotations(field);
            }
        }

        private static void ValidateMembers(TypeSymbol type)
        {
            ChildList<NamedType> members = type.Members;
            for (int i = 0; i < members.Count; i++)
            {
                NamedType member = members[i];
                // Members go through the same static-scope slot walk as types, because
                // ValidateScope takes any IScopeMembers.
                ValidateScope(member);
                if (member.HasHints)
                {
                    ValidateHints(member);
                }
                if (member.HasGetter)
                {
                    Touch(member.Getter);
                }
                if (member.HasSetter)
                {
                    Touch(member.Setter);
                }
                ValidateGenericArguments(member);
                ValidateAnnotations(member);
                // The return descriptor is read for every member. Its type reference and default
                // are touched only when their flags are set, and its annotations are then checked
                // in the same way as the member's own.
                ReturnDescriptor returnInfo = member.ReturnInfo;
                if (returnInfo.HasTypeReference)
                {
                    Touch(returnInfo.TypeReference);
                }
                if (returnInfo.HasDefault)
                {
                    Touch(returnInfo.Default);
                }
                ValidateAnnotations(returnInfo);
            }
        }

        private static void ValidateHints(NamedType member)
        {
            ChildList<Hint> hints = member.Hints;
            for (int i = 0; i < hints.Count; i++)
            {
                Hint hint = hints[i];
                if (hint.HasTypeReference)
                {
                    Touch(hint.TypeReference);
                }
                if (hint.HasDefault)
                {
                    Touch(hint.Default);
                }
                ValidateAnnotations(hint);
            }
        }

        private static void ValidateParameters(TypeSymbol type)
        {
            ChildList<ParameterRef> parameters = type.Parameters;
            for (int i = 0; i < parameters.Count; i++)
            {
                ParameterRef parameter = parameters[i];
                // ParameterType is touched for every parameter with no flag check, while
                // TypeReference still depends on HasTypeReference.
                Touch(parameter.ParameterType);
                if (parameter.HasTypeReference)
                {
                    Touch(parameter.TypeReference);
                }
                ValidateAnnotations(parameter);
            }
        }

        private static void ValidateConstraints(TypeSymbol type)
        {
            ChildList<IntersectionType> constraints = type.Constraints;
            for (int i = 0; i < constraints.Count; i++)
            {
                IntersectionType constraint = constraints[i];
                // Components is touched for every constraint with no guard, and the constraint's
                // annotations follow through the shared helper.
                Touch(constraint.Components);
                ValidateAnnotations(constraint);
            }
        }

        /// <summary>
        /// dummy method to force sonarqube to behave well.
        /// </summary>
        /// <param name="value">the value that is read</param>
        private static void Touch(object value)
        {
        }
        #endregion
    }

    /// <summary>
    /// This transaction is based on 'DocumentValidator'.
    /// </summary>
    internal sealed class PassThroughValidator : Transaction
    {
        #region Construction

        /// <summary>
        /// This constructor is the same as DocumentValidator's except that it passes
        /// ReferenceKind.PassThrough to the base class.
        /// </summary>
        public PassThroughValidator(TransactionContext context)
            : base(context, ReferenceKind.PassThrough)
        {
        }

        #endregion Construction

        #region Methods

        protected override void ValidateDocument()
        {
            Document.Execute<NodeOwner, NodeOwner>(Document,
                (NodeOwner owner, ExecutionScope scope) =>
                {
                    // Only the scope is entered here; no part of the owner is read before it is
                    // returned.
                    Enter(scope);
                    NodeOwner result = owner;
                    return result;
                });
        }

        #endregion Methods
    }
}
