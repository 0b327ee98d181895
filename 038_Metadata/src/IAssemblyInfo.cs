namespace Metadata {
    using System;
    
    
    public interface IAssemblyInfo : MemberDescriptor, IAnnotated {
        
        string AssemblyName {
            get;
            set;
        }
        
        string ShortName {
            get;
        }
        
        bool IsLoaded {
            get;
            set;
        }
        
        bool IsSigned {
            get;
            set;
        }
        
        TypeSymbol Version {
            get;
            set;
        }
    }
}
