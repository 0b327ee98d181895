using System;
using System.Linq;

namespace Metadata
{
    /// <summary>
    /// Matches a type node whose NamedValue2 annotation carries the namespace and simple name
    /// captured from a Type. A composed node is first unwrapped to its base type, but only when it
    /// has no nullable marker, no pointers and no array specifiers.
    /// </summary>
    internal sealed class TypeNameMatcher : BindingKinds
    {
        private readonly string typeNamespace;
        private readonly string typeName;
        public TypeNameMatcher(Type type)
        {
            // Type.Name is the simple name. For example, typeof(Type) stores "System" and "Type",
            // and a generic such as List<int> stores "List`1".
            typeNamespace = type.Namespace;
            typeName = type.Name;
        }
        public override bool DoMatch(Candidate other, MatchContext match)
        {
            var composed = other as ArrayDescriptor;
            bool notPlainComposed;
            // With nullable, pointer or array parts the node is not unwrapped. It must then be a
            // TypeDescriptor itself, or the match fails.
            if (composed != null && composed.HasNullableSpecifier == false && composed.PointerRank == 0)
            {
                notPlainComposed = composed.ArraySpecifiers.Any();
            }
            else
            {
                notPlainComposed = true;
            }
            TypeDescriptor type;
            if (!notPlainComposed)
            {
                type = composed.BaseType;
            }
            else
            {
                type = other as TypeDescriptor;
                if (type == null)
                {
                    return false;
                }
            }
            var typeReference = type.Annotation<NamedValue2>();
            // Both the namespace and the name must be equal. A node with no NamedValue2 annotation
            // fails.
            if (typeReference != null && typeReference.Namespace == typeNamespace)
            {
                return typeReference.Name == typeName;
            }
            else
            {
                return false;
            }
        }
        public override string ToString()
        {
            return typeName;
        }
    }
}
