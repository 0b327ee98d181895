/*
 * Describes a generic element: whether it is a definition or a bound form, plus its separate
 * parameter and argument lists.
 */
namespace Metadata {
    public interface IGenericHolder {
        
        NamedValue2 DeclaringKind {
            get;
        }
        
        bool IsGenericDefinition {
            get;
        }
        
        bool IsBoundGeneric {
            get;
        }
        
        ChildList<NamedElement> TypeArguments {
            get;
        }
        
        ChildList<NamedElement> TypeParameters {
            get;
        }
    }
}
