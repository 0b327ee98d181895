/*
 * Finds a method inside an assembly on disk from a token, a type name, a method name and parameter
 * text. It then either renders that method as emitted code or disassembly, or returns its metadata
 * token. Both lookups read the assembly with AssemblyImage, try the type name first and fall back
 * to the token, and pick methods through small predicate objects nested in the class. PDB
 * presence, per-method source and disposal are handed to ManagedSourceCache. GetSourceText and
 * HasPdb trace or swallow exceptions, while ResolveLine lets errors from reading the assembly
 * reach its caller.
 */
namespace Metadata
{
    using Mono.Cecil;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Collections.Generic;
    using System.Diagnostics.SymbolStore;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Reflection;
    using Microsoft.Win32.SafeHandles;
    using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;

    public class SourceLocator
    {
        public static void Initialize()
        {
        }

        /// <summary>
        /// Returns null when the file is missing or the token fallback yields no method, and an
        /// empty string when any exception is thrown. Otherwise it returns the rendered text, where
        /// format "DOC" selects the emitter and any other value selects the disassembler.
        /// </summary>
        internal static string GetSourceText(string assemblyPath, int token, string typeName, string methodName, string signature, string format)
        {
            // This name predicate serves the name-only search directly and the name-plus-count
            // search through LineCountMatcher.
            NameMatcher nameMatcher = new NameMatcher();
            nameMatcher.FileName = methodName;
            string result;
            try
            {
                Trace.WriteLine(string.Format("Using target={0} with assemblyToken={1} signature={2}, methodName={3} paramCount={4}", new object[] { assemblyPath, token, typeName, nameMatcher.FileName, format }));
                if (!File.Exists(assemblyPath))
                {
                    return null;
                }
                AssemblyImage assembly = AssemblyImage.ReadAssembly(assemblyPath);
                TypeSymbol type = null;
                // A failing type lookup is swallowed so the token path below can still be tried.
                try
                {
                    type = assembly.MainModule.FindType(typeName);
                }
                catch
                {
                    Trace.Write("EXPECTED EXCEPTION\n");
                }
                NamedType method = null;
                // With no type found, the token alone must identify the method, and its declaring
                // type becomes the context type used by the emitter.
                if (type == null)
                {
                    Trace.WriteLine("WARNING: Token passed in is not a type.  Assuming it is a method defref token.");
                    method = assembly.MainModule.LookupToken(token) as NamedType;
                    if (method == null)
                    {
                        return null;
                    }
                    type = method.DeclaringType;
                }
                else
                {
                    LineCountMatcher lineCountMatcher = new LineCountMatcher();
                    lineCountMatcher.NameFilter = nameMatcher;
                    Trace.WriteLine("WARNING: Token passed in is a type.  Assuming it is a method definition token.  We will make sure this is the correct method anyway, by searching for a method of the correct name that accepts the required number of arguments.  The method name and argument count are passed from Javascript.  If this isn't right, may break down.  If they aren't right, we'll try to guess which overloaded method you wanted by its signature");
                    // The parameter count is the number of comma-separated pieces: "(int a, string
                    // b)" gives two, and an empty signature still gives one piece.
                    string[] p = signature.Split(',');
                    lineCountMatcher.LineCount = p.Length;
                    List<NamedType> candidates = new List<NamedType>(type.Methods).FindAll(new System.Predicate<NamedType>(lineCountMatcher.MatchesNameAndLineCount));
                    // Relax to name-only matching so overloads with other parameter counts still
                    // become candidates.
                    if (candidates.Count == 0)
                    {
                        candidates = new List<NamedType>(type.Methods).FindAll(new System.Predicate<NamedType>(nameMatcher.MatchesName));
                    }
                    // As a last resort resolve the token; when that yields a method, the loop
                    // below sees no candidates and this method is kept.
                    if (candidates.Count == 0)
                    {
                        method = assembly.MainModule.LookupToken(token) as NamedType;
                        if (method == null)
                        {
                            return null;
                        }
                        type = method.DeclaringType;
                    }
                    // Chooses the first candidate whose parameter names match, in order, the
                    // second word of each signature piece.
                    foreach (NamedType candidate in candidates)
                    {
                        // A candidate with more parameters than pieces, or a piece without a
                        // space, throws on indexing and is skipped by the catch.
                        try
                        {
                            bool b = true;
                            for (int i = 0; i < candidate.Parameters.Count; i++)
                            {
                                // Example: the piece "(int a" becomes "int a", splits into "int"
                                // and "a", and "a" is compared with the parameter name.
                                string[] parts = p[i].TrimStart('(').TrimEnd(')').TrimStart(' ').TrimEnd(' ').Split(' ');
                                if (candidate.Parameters[i].Name != parts[1])
                                {
                                    b = false;
                                    break;
                                }
                            }
                            if (b)
                            {
                                method = candidate;
                                break;
                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }
                    // Falls back to the first candidate; the list cannot be empty here, because
                    // that case either returned null or already set method from the token.
                    if (method == null)
                    {
                        method = candidates[0];
                    }
                }
                if (type != null)
                {
                    Trace.WriteLine(string.Format("Found type {0}", type));
                }
                StringWriter textWriter = new StringWriter();
                {
                    NodeTextWriter output = new NodeTextWriter(textWriter);
                    // The comparison is exact and case-sensitive, so only "DOC" selects the
                    // emitter.
                    if (format == "DOC")
                    {
                        Trace.WriteLine("DOC");
                        // The emitter gets the module and the resolved type as its current type
                        // before the method is added and written out.
                        ParameterEmitter builder = new ParameterEmitter(new TranslationState(assembly.MainModule) { CurrentType = type });
                        builder.AddMethod(method);
                        builder.GenerateCode(output);
                    }
                    else
                    {
                        Trace.WriteLine("Formatting XML");
                        // A default CancellationToken can never be cancelled, so disassembly runs
                        // to completion.
                        MethodDisassembler disassembler = new MethodDisassembler(output, true, new System.Threading.CancellationToken());
                        disassembler.DisassembleMethod(method);
                    }
                    result = textWriter.ToString();
                }
            }
            catch (Mono.Cecil.AssemblyResolutionException e)
            {
                // Resolution failures and all other exceptions are traced and reported as an empty
                // string, unlike the null returns above.
                Trace.WriteLine(e.ToString());
                result = "";
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Returns the metadata token of the named method as a uint. If the assembly is missing or
        /// no method can be found, it returns the input token instead. Errors from reading the
        /// assembly are not caught here.
        /// </summary>
        internal static uint ResolveLine(string assemblyPath, int token, string typeName, string methodName)
        {
            NameLookup nameLookup = new NameLookup();
            nameLookup.FileName = methodName;
            Trace.WriteLine(string.Format("Get Method Token for {0} {1} {2}", assemblyPath, token, nameLookup.FileName));
            // Example: type "Ns.Cls" and method "Run" give "Ns.Cls.Run", which is compared below
            // with the token's declaring type and method name.
            string fullName = typeName + "." + nameLookup.FileName;
            if (!File.Exists(assemblyPath))
            {
                // A negative token makes Convert.ToUInt32 throw OverflowException instead of
                // returning.
                return System.Convert.ToUInt32(token);
            }
            AssemblyImage assembly = AssemblyImage.ReadAssembly(assemblyPath);
            NamedType method = null;
            bool b = false;
            Trace.WriteLine("Get Method Token STEP 1");
            // The token is accepted directly only when it resolves to a method whose declaring
            // type full name plus name equals fullName.
            method = assembly.MainModule.LookupToken(token) as NamedType;
            if (method == null)
            {
                Trace.WriteLine("WARNING: Token passed in is not a MethodDefRef.  We will assume it is just a method def token and see if we can find it.");
            }
            else if (method.DeclaringType.FullName + "." + method.Name == fullName)
            {
                Trace.WriteLine("Get Method Token STEP 2");
                b = true;
            }
            // This branch is also taken when the token resolved to a differently named method;
            // that method's declaring type is used only if the type name lookup fails.
            if (!b)
            {
                TypeSymbol type = null;
                try
                {
                    type = assembly.MainModule.FindType(typeName);
                }
                catch
                {
                    Trace.Write("EXPECTED EXCEPTION\n");
                }
                if (type == null)
                {
                    Trace.WriteLine("WARNING: Token passed in is not a type.  Assuming it is a method defref token.");
                    if (method == null)
                    {
                        return System.Convert.ToUInt32(token);
                    }
                    type = method.DeclaringType;
                }
                Trace.WriteLine("Get Method Token STEP 2b");
                // Takes the first method with that name regardless of parameters, so among
                // overloads the first one listed in type.Methods wins.
                method = new List<NamedType>(type.Methods).Find(new System.Predicate<NamedType>(nameLookup.MatchesName));
                if (method == null)
                {
                    Trace.WriteLine("Get Method Token FAIL: Class: Assume no such method");
                    return System.Convert.ToUInt32(token);
                }
                else
                {
                    Trace.WriteLine("Get Method Token Found method");
                }
            }
            return method.MetadataToken.ToUInt32();
        }

        /// <summary>
        /// Any exception from opening, including a null source being dereferenced, yields false
        /// instead of propagating.
        /// </summary>
        internal static bool HasPdb(String assemblyPath, bool searchSymbolServers, SourceNotFoundDelegate sourceNotFound)
        {
            try
            {
                MethodSource source = ManagedSourceCache.Open(assemblyPath, searchSymbolServers, sourceNotFound);
                if (source.IsPdbFound)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Delegates straight to the cache, and no exceptions are caught here.
        /// </summary>
        internal static MethodSource GetMethodSource(String assemblyPath, uint methodToken)
        {
            return ManagedSourceCache.GetMethodSource(assemblyPath, methodToken);
        }

        internal static void ClearCache()
        {
            ManagedSourceCache.DisposeAll();
        }

        /// <summary>
        /// Looks up a nested UnmanagedLibrary type by name through reflection. If it offers static
        /// LoadLibraryA(string) and GetProcAddress(string), the method creates a NATIVE_USERS
        /// folder under cachePath, passes its path to LoadLibraryA and asks for
        /// ReportSymbolFailure. Any missing type or method makes it do nothing.
        /// </summary>
        internal static void ConfigureSymbolCache(String cachePath)
        {
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and mscorlib, and a null result skips everything below.
            System.Type library_type = System.Type.GetType("Mono.Cecil.Pdb.NativePdbReader+UnmanagedLibrary");
            if (library_type != null)
            {
                System.Reflection.MethodInfo load_library_a_method = library_type.GetMethod("LoadLibraryA", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static, null, new System.Type[] { typeof(String) }, null);
                System.Reflection.MethodInfo get_proc_address_method = library_type.GetMethod("GetProcAddress", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static, null, new System.Type[] { typeof(String) }, null);
                if (load_library_a_method != null && get_proc_address_method != null)
                {
                    try
                    {
                        String dir_path = Path.Combine(cachePath, "NATIVE_USERS");
                        if (!Directory.Exists(dir_path))
                        {
                            DirectoryInfo created_directory = Directory.CreateDirectory(dir_path);
                        }
                        // Invoke ignores its target for static methods, so the string target has
                        // no effect; any exception from creating the folder or from either call is
                        // swallowed by the empty catch.
                        load_library_a_method.Invoke("LoadLibraryA", new object[] { dir_path });
                        object proc_address = get_proc_address_method.Invoke("GetProcAddress", new object[] { "ReportSymbolFailure" });
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Predicate holder for List.FindAll that matches methods whose name equals FileName
        /// exactly and case-sensitively.
        /// </summary>
        private sealed class NameMatcher
        {
            public string FileName;

            public NameMatcher()
            {
            }

            internal bool MatchesName(NamedType method)
            {
                return method.Name == this.FileName;
            }
        }

        /// <summary>
        /// Predicate that requires both NameFilter's name and a parameter count equal to LineCount.
        /// </summary>
        private sealed class LineCountMatcher
        {
            public SourceLocator.NameMatcher NameFilter;
            public int LineCount;

            public LineCountMatcher()
            {
            }

            internal bool MatchesNameAndLineCount(NamedType method)
            {
                return method.Name == this.NameFilter.FileName && method.Parameters.Count == this.LineCount;
            }
        }

        /// <summary>
        /// The same exact-name predicate as NameMatcher, used with List.Find in ResolveLine, so
        /// only the first match is kept.
        /// </summary>
        private sealed class NameLookup
        {
            public string FileName;

            public NameLookup()
            {
            }

            internal bool MatchesName(NamedType method)
            {
                return method.Name == this.FileName;
            }
        }
    }
}
