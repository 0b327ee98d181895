/*
 * Describes a method as a declared, visitable member with an ordered parameter list.
 */
namespace Metadata {
    using System.Collections.Generic;
    
    
    public interface IMethod : IMemberBase, IDeclaredValue, IMetadataNode, IVisitable {
        
        System.Collections.Generic.IList<IParameter> Parameters {
            get;
        }
    }
}
