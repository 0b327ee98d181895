/*
 * Describes a type's metadata: its kind, base types, type parameters, nested types and members. It
 * also enumerates methods, properties, fields and events, and can produce a TypeContext from a
 * given one.
 */
namespace Metadata {
    using System.Collections.Generic;

    public partial interface ITypeInfo : ITypeBase, IDeclaredValue, IMetadataNode, IVisitable {
        Kind2 Kind {
            get;
        }
        IList<ITypeBase> BaseTypes {
            get;
        }
        IList<ITypeParameter> TypeParameters {
            get;
        }
        IList<ITypeInfo> NestedTypes {
            get;
        }
        IList<IMemberBase> Members {
            get;
        }
        IEnumerable<IMethodMember> Methods {
            get;
        }
        IEnumerable<IProperty> Properties {
            get;
        }
        IEnumerable<IFieldDetails> Fields {
            get;
        }
        IEnumerable<IEventMember> Events {
            get;
        }
        /// <summary>
        /// Nullable, so a third state besides true and false can be reported.
        /// </summary>
        bool? HasExtensionMethods {
            get;
        }
        TypeContext Instantiate(TypeContext context);
    }
}
