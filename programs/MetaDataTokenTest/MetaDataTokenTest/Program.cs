using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Collections;

using Pelreza.SpeedTrace;
using Pelreza.SpeedTrace.Engine;


namespace MetaDataTokenTest
    
{
    using EmbeddedResources;

    public class Program
    {
        public Program()
        {
        }

        private Program( List<List<object>> lists )
        {
        }

        private void SampleMethod( int arg1, double arg3 )
        {
        }


        #region Methods

        /// <summary>
        /// Resolves a method token in the given assembly and returns the method's full name
        /// followed by its parameters in parentheses.
        /// </summary>
        /// <param name="iMetaToken">The metadata token of the method.</param>
        /// <param name="asmPath">The path of the assembly that holds the method.</param>
        /// <returns>The full method name with its parameters.</returns>
        internal static string GetMethodSignature( int iMetaToken, string asmPath )
        {
            string fullName;

            // Loads the assembly into the current domain; a missing file or bad image throws here,
            // since nothing is caught.
            Module[] moduleList = Assembly.LoadFrom( asmPath ).GetModules();

            // Only the first module is used, so a token that belongs to another module of a
            // multi-module assembly will not resolve.
            RuntimeMethodHandle methodHandle = moduleList[0].ModuleHandle.ResolveMethodHandle( iMetaToken );


            // Generic methods on generic types may need the type handle as well; this overload
            // gets just the method handle.
            MethodBase methodBase = MethodBase.GetMethodFromHandle( methodHandle );

            // Uses ReflectedType, not DeclaringType, so the prefix is the type the method was
            // obtained through.
            fullName = methodBase.ReflectedType.FullName + "." + methodBase.Name + "(";

            ArrayList refletParmTypes = new ArrayList();
            ParameterInfo[] parmArray = methodBase.GetParameters();
            int count = 0;
            foreach( ParameterInfo p in parmArray )
            {
                // ParameterInfo.ToString gives type and name, for example "Int32 arg1", so two
                // parameters yield "(Int32 arg1,Double arg3)".
                fullName += p.ToString();
                // The comma goes after every parameter except the last, so no parameters give "()"
                // and one gives no comma.
                if( count < parmArray.Length - 1 )
                {
                    fullName += ",";
                    refletParmTypes.Add( p.ToString() );
                }
                count++;
            }

            fullName += ")";


            return fullName;
        }



        private static void TestMethods( string textPath )
        {
            // Each line is taken as a method name; Trim strips the '\r' left behind by Windows
            // line endings.
            string text = File.OpenText( textPath ).ReadToEnd();
            TypeResolver resolver = new TypeResolver();
            foreach( string s in text.Split( '\n' ) )
            {
                string name = s.Trim();
                // The info is built from the text alone, with zero for the numeric arguments, and
                // its token and module path are then resolved.
                MemberFunctionInfo info = new MemberFunctionInfo( name, true, 0L, 0L, 0 );

                string method = resolver.GetFullMethodName2( info.MetadataToken, info.ModulePath, 1024 );

                System.Console.WriteLine( method );
            }
        }


        #endregion Methods4

        #region Main

        public static void Main(String[] args)
        {
            // The C# style signature is converted to the form MemberFunctionInfo expects before
            // being parsed.
            string csharp = SyntaxConvert.CSharp2Net( "static List<List<int>> tempthing( int arg1, List<int> arg2, double arg3 )" );
            MemberFunctionInfo info = new MemberFunctionInfo( csharp, true, 0L, 0L, 0 );




            // get a token via c#2.0 reflection
            string assemblyPath = typeof( Program ).Assembly.GetModules()[0].FullyQualifiedName.ToString();
            // ListFactory.CreateList takes the parameters of the signature above.
            int token = typeof( ListFactory ).GetMethod( "CreateList" ).MetadataToken;

            // get the appropriate string representation of the method signature (before c#3.5)
            TypeResolver resolver = new TypeResolver();
            string meth = resolver.GetFullMethodName( token, assemblyPath, 255 );

            // explore the whole assembly, via c#2.0 reflection
            AssemblyTypeResolver assemblyType = new AssemblyTypeResolver( assemblyPath, String.Empty );
            // Builds the tree using only members whose short display text contains "tempthing".
            ITypeNode node = assemblyType.GetInfoTree( "tempthing" );


            Console.WriteLine( "Method Token:{0} \t AssemblyPath: {1}", token, assemblyPath );
            Console.WriteLine( meth );
        }


        #endregion // Main

        private sealed class ListFactory
        {
            public List<int> CreateList( int arg1, List<int> arg2, double arg3 )
            {
                return new List<int>();
            }
        }
    }
}
