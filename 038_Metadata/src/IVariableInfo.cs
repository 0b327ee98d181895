/*
 * Describes a variable by owner, name, symbol kind and type, and builds a reference node to it for
 * a given host and context.
 */
namespace Metadata {
    public interface IVariableInfo {
        
        IServiceHost VariableOwner {
            get;
        }
        
        string VariableName {
            get;
        }
        
        SymbolKind VariableKind {
            get;
        }
        
        IReflectionMember VariableType {
            get;
        }
        
        Node GetVariableReference(IServiceHost host, ReferenceContext context);
    }
}
