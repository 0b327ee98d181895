/*
 * Describes a metadata entity by its owner, names, static flag, index and attribute nodes. It can
 * look up its declaring type and an attribute, and test derivation.
 */
namespace Metadata {
    using System;
    
    
    public interface IEntity : AttributeReaderBase {
        
        IAssemblyIdentity Owner {
            get;
        }
        
        string FullName {
            get;
        }
        
        bool IsStatic {
            get;
        }
        
        int Index {
            get;
        }
        
        GenericArgumentNode[] Attributes {
            get;
        }
        
        ClrType GetDeclaringType();
        
        string GetDisplayName();
        
        System.AttributeUsageAttribute GetAttribute(NodeFilter filter);
        
        bool IsDerivedFrom(IAssemblyIdentity other);
        
        /// <summary>
        /// Because the instantiator is passed by ref, Initialize may replace or update the caller's
        /// own variable.
        /// </summary>
        void Initialize(ClrType type, bool inherit, ref GenericInstantiator instantiator);
    }
}
