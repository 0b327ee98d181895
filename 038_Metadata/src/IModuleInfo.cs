/*
 * Describes a module by its identifier, file path, main-module flag, and assembly-level and
 * module-level attribute lists. It also exposes a reader node, enumerates types, and finds one
 * type by name.
 */
namespace Metadata {
    using System.Collections.Generic;
    
    
    public interface IModuleInfo : IAttributeHolder {
        
        ModuleIdentifier ModuleName {
            get;
        }
        
        bool IsMainModule {
            get;
        }
        
        string FilePath {
            get;
        }
        
        System.Collections.Generic.IList<IModuleAttribute> AssemblyAttributes {
            get;
        }
        
        System.Collections.Generic.IList<IModuleAttribute> ModuleAttributes {
            get;
        }
        
        bool IsSameModule(IModuleInfo other);
        
        GroupNode MetadataReader {
            get;
        }
        
        /// <summary>
        /// genericArity is a third key beside namespace and name, so two types sharing both are
        /// told apart only by this count.
        /// </summary>
        IReflectionMember FindType(string namespaceName, string typeName, int genericArity);
        
        System.Collections.Generic.IEnumerable<IReflectionMember> Types {
            get;
        }
    }
}
