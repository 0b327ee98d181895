/*
 * Reads module-level attribute data through CustomAttributeData and exposes one boolean taken from
 * it. LoadAttributes has to run before IsFlagged can report anything other than false. FindEntries
 * looks up a type whose name is built from the module name, then a non-public static field on that
 * type.
 */
#pragma warning disable 1591

namespace Metadata
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    
    
    public class ModuleAttributeReader
    {
        
        private readonly System.Reflection.Module module;
        
        /// <summary>
        /// Stays false until LoadAttributes finds a matching attribute; when several match, the
        /// last one wins.
        /// </summary>
        private bool flagged;
        
        public ModuleAttributeReader(System.Reflection.Module module)
        {
            this.module = module;
        }
        
        public bool IsFlagged
        {
            get
            {
                var a = flagged;
                return a;
            }
        }
        
        public string ModuleName
        {
            get
            {
                var a = module.Name;
                return a;
            }
        }
        
        public void LoadAttributes()
        {
            var attributes = System.Reflection.CustomAttributeData.GetCustomAttributes(module);
            foreach (System.Reflection.CustomAttributeData data in attributes)
            {
                System.Type type = data.Constructor.DeclaringType;
                if (type.Name == StringTable.GetCode(147370))
                {
                    // An attribute with a matching name but a different namespace is skipped.
                    if (type.Namespace != StringTable.GetCode(7934))
                    {
                        continue ;
                    }
                    flagged = ((Boolean)(data.ConstructorArguments[0].Value));
                }
            }
        }
        
        public System.Collections.Generic.List<AttributeModule> FindEntries()
        {
            // Returns null when no type with the name built from ModuleName exists in the module.
            System.Type type = module.GetType(Names.GetEntriesTypeName(ModuleName));
            if (type == null)
            {
                return null;
            }
            FieldInfo field = type.GetField(Names.EntriesFieldName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            if (field == null)
            {
                return null;
            }
            return null;
        }
    }
}

#pragma warning restore 1591
