/*
 * Loads an assembly from a path, or by name if that fails, and indexes the declared methods and
 * constructors of its types by metadata token in one dictionary that only the constructor fills.
 * The list and tree methods turn each token into a MemberFunctionInfo through GetInfo. The tree
 * form adds these to a ModuleNode named after the load path and then sorts every level. A separate
 * recursive walk follows the assembly's reference graph by file location.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;




namespace Pelreza.SpeedTrace.Engine
{
    [Serializable]
    [ComVisible(false)]
    public class AssemblyTypeResolver : IAssemblyTypeResolver
    {


            /// <summary>
            /// Keyed by metadata token; if a token is seen twice, the last MethodBase stored is
            /// kept.
            /// </summary>
            Dictionary <int, MethodBase> _token2MethodBase = new Dictionary<int, MethodBase>();


        TypeNodeComparer _typeNodeComparer = new TypeNodeComparer();

        public AssemblyTypeResolver(string modulePath) : this(modulePath, string.Empty)
        {
        }

        public AssemblyTypeResolver(string modulePath, string assemblyName)
        {
            // Any load failure is swallowed here so the name-based fallback below can run; the
            // resolve handlers are attached only when LoadFrom succeeds.
            try
            {
                Assembly = Assembly.LoadFrom(modulePath);
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_AssemblyResolve;
            }
            catch (Exception)
            {
            }

            if (Assembly == null)
            {
                if (!string.IsNullOrEmpty(assemblyName))
                {
                    Assembly = Assembly.Load(assemblyName);
                }
            }

            Type[] tArray = Assembly.GetTypes();

            // Location keeps the given path even when the assembly came from the name fallback,
            // and both GetInfoTree and GetReferences start from it.
            Location = modulePath;

            foreach( Type  t in tArray )
            {
                ScanType( t, ref _token2MethodBase );
            }
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return null;
        }


        Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {
            return null;
        }

        public string Location { get; private set; }

        public Assembly Assembly { get; private set; }

        /// <summary>
        /// DeclaredOnly limits each pass to members this type declares itself, so inherited members
        /// are recorded only when their declaring type in this assembly is scanned; GetTypes also
        /// yields nested types, so they get their own pass.
        /// </summary>
        static private void ScanType(Type type, ref Dictionary<int, MethodBase> token2MethodBase)
        {
            foreach( MethodInfo methodInfo in type.GetMethods(BindingFlags.DeclaredOnly
                    | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.Instance | BindingFlags.Static
                    | BindingFlags.InvokeMethod ) )
            {
                // Methods declared on interfaces never get a token entry.
                if( methodInfo.DeclaringType != null && methodInfo.DeclaringType.IsInterface )
                {
                    continue;
                }


                token2MethodBase[methodInfo.MetadataToken] = methodInfo;
            }

            //yay, constructors
            foreach( ConstructorInfo constructorInfo in type.GetConstructors(BindingFlags.DeclaredOnly
                    | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.Instance | BindingFlags.Static
                    | BindingFlags.InvokeMethod) )
            {
                // Constructors and methods both live in the MethodDef table, so their tokens do
                // not collide within one module.
                token2MethodBase[constructorInfo.MetadataToken] = constructorInfo;
            }


        }



        public List<MemberFunctionInfo> GetInfoList()
        {
            List<MemberFunctionInfo> infos = new List<MemberFunctionInfo>();
            foreach( int token in _token2MethodBase.Keys )
            {
                MemberFunctionInfo info = GetInfo( token );


                try
                {
                    infos.Add( info );
                }
                catch (Exception)
                {
                }
            }
            return infos;
        }

        /// <summary>
        /// A null filter keeps every entry, and so does an empty one, because Contains with an
        /// empty string is true. Matching is ordinal and case-sensitive, so "temp" matches
        /// "tempthing" but not "Tempthing".
        /// </summary>
        public ITypeNode GetInfoTree(string filter)
        {
            ModuleNode moduleNode = new ModuleNode(Location);
            foreach( int token in _token2MethodBase.Keys )
            {
                MemberFunctionInfo info = GetInfo( token );


                if (filter != null)
                {
                    if( !info.AsShortDisplayText.Contains( filter ) )
                        continue;
                }
                // An entry whose insertion throws is dropped and the loop continues.
                try
                {

                    moduleNode.AddInfo( info );

                }
                catch (Exception)
                {
                }



            }

            SortChildren( moduleNode );
            return moduleNode;
        }

        /// <summary>
        /// Returns location-to-full-name pairs for the whole transitive reference graph, minus the
        /// inspected assembly itself.
        /// </summary>
        public Dictionary<string, string> GetReferences()
        {
            Dictionary<string, string> references = new Dictionary<string, string>();
            AddReferences( Location, ref references );

            var removed = references.Remove( Location );

            return references;
            
        }

        private void AddReferences(string path, ref Dictionary<string, string> references)
        {
            // The visited check on the path stops cycles, and an assembly reached by two routes is
            // loaded and listed once.
            if( references.ContainsKey( path ) )
                return;

            Assembly assembly = Assembly.LoadFrom( path );
            references[path] = assembly.GetName().FullName;

            foreach( AssemblyName assemName in assembly.GetReferencedAssemblies() )
            {
                // A reference that cannot be loaded is skipped, along with anything reachable only
                // through it.
                try
                {
                    Assembly parent = Assembly.Load( assemName );

                    AddReferences( parent.Location, ref references );
                }
                catch (Exception)
                {
                }
            }
        }


        private void SortChildren( ModuleNode node )
        {
            // The cast makes overload resolution pick the ITypeNode version; without it, this call
            // would choose itself and recurse forever.
            SortChildren( (ITypeNode)node );
        }

        private void SortChildren( ITypeNode node )
        {
            // Each level is sorted before its children are visited, which gives a full depth-first
            // sort.
            node.Children.Sort( _typeNodeComparer );


            foreach( ITypeNode child in node.Children )
            {
                ITypeNode tempChild = child;
                SortChildren( tempChild );
            }
        }


        internal string GetMethodText(int token)
        {
            MemberFunctionInfo info = GetInfo( token );
            return info.AsText;
        }

        /// <summary>
        /// An unknown token gets a placeholder whose FunctionName is the token in decimal, e.g.
        /// 100663297 gives "100663297", so callers get an object rather than null.
        /// </summary>
        private MemberFunctionInfo GetInfo(Int32 iMetaToken)
        {
            MethodBase methodBase;

            var found = _token2MethodBase.TryGetValue( iMetaToken, out methodBase );
            if( methodBase == null )
            {
                return new MemberFunctionInfo() {FunctionName = iMetaToken.ToString()};
            }

            // Get the full name
            return new MemberFunctionInfo(methodBase);
        }

    }
}
