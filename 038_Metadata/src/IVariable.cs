/*
 * Describes a variable by name, source region and type context, and reports whether it is a
 * constant and, if so, its ConstantValue.
 */
namespace Metadata {
    using System;
    
    
    public interface IVariable {
        
        string Name {
            get;
        }
        
        ICSharpCode.NRefactory.TypeSystem.DomRegion Region {
            get;
        }
        
        Context2 Type {
            get;
        }
        
        bool IsConstant {
            get;
        }
        
        object ConstantValue {
            get;
        }
    }
}
