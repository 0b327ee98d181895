/*
 * Marks an annotated item as generic and lists its type arguments.
 */
namespace Metadata {
    public interface IHasGenericArguments : IAnnotated {
        
        bool IsGeneric {
            get;
        }
        
        ChildList<TypeArgumentEntry> Arguments {
            get;
        }
    }
}
