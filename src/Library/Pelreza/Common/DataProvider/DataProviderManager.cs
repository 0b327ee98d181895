/*
 * Manages plug-in data providers kept as DLLs in a "Providers" folder under a base directory.
 * Construction first deletes files named in a pending "providers_to_delete" list, then scans the
 * folder. Each DLL is loaded into the current AppDomain, and the first type implementing
 * IDataProvider is instantiated and stored in a list and in a dictionary keyed by lowercase file
 * name. Installing copies a DLL and its neighbouring references into the folder and reloads
 * everything. Removing only appends paths to the delete list, so the files disappear the next time
 * a manager is constructed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text;
using Pelreza.SpeedTrace.Agent.Tracing.DataProvider;
using Pelreza.SpeedTrace.Migration;

namespace Pelreza.Common.DataProvider
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class DataProviderManager
    {
        #region variables

        /// <summary>
        /// Replaced on every LoadDataProvider call; despite its name, the helper loads into
        /// AppDomain.CurrentDomain.
        /// </summary>
        private CDataProviderAppDomain _dataProviderAppDomain;
        /// <summary>
        /// Providers in the order Directory.GetFiles returned their files;
        /// FindDataProviderByExtension returns the first match from here.
        /// </summary>
        private List<IDataProvider> _customerDataProviders = new List<IDataProvider>();
        /// <summary>
        /// Keys are lowercase file names such as "myprovider.dll". Entries are only added or
        /// overwritten, never removed, so a key survives a reload that fails to produce a provider
        /// for that file.
        /// </summary>
        private readonly Dictionary<string, IDataProvider> _dataProviderDict = new Dictionary<string, IDataProvider>();
        private readonly string _providerDirectory;

        #endregion

        #region constructor

        /// <summary>
        /// When baseDir is null, SpeedTraceConfiguration.AppDir is used. The delete list is
        /// processed before loading, so DLLs queued by RemoveAddin are gone before the folder is
        /// scanned.
        /// </summary>
        public DataProviderManager(string baseDir = null)
        {
            List<string> providersToDelete = new List<string>();
            _providerDirectory = baseDir ?? SpeedTraceConfiguration.AppDir;

            lock (this)
            {
                ProcessDeleteList(providersToDelete);
                LoadCustomerDataProviders();
            }
        }

        /// <summary>
        /// Lines are split on '\n' and stripped of '\r', so entries written by
        /// StringBuilder.AppendLine with CRLF come out clean. Entries are full paths from
        /// RemoveAddin, and Path.Combine returns a rooted second argument unchanged, so they are
        /// deleted as written. Null paths appended by RemoveAddin become empty lines, which are
        /// skipped.
        /// </summary>
        private void ProcessDeleteList(List<string> providersToDelete)
        {
            try
            {
                string deleteListPath = Path.Combine(ProviderDirectory, "providers_to_delete"); ;
                if (File.Exists(deleteListPath))
                {
                    string[] toDelete = File.ReadAllText(deleteListPath).Split('\n');
                    foreach (string line in toDelete)
                    {
                        providersToDelete.Add(line.Trim('\r'));
                    }

                    // Subscriber exceptions are swallowed so that a failing handler cannot stop
                    // the deletion.
                    if (BeforeDeleteProviders != null)
                    {
                        try
                        {
                            BeforeDeleteProviders(this, EventArgs.Empty);
                        }
                        catch { }
                    }

                    Trace.WriteLine("Deleting providers...");
                    bool anyError = false;

                    foreach (string provider in providersToDelete)
                    {
                        try
                        {
                            if (string.IsNullOrEmpty(provider)) continue;
                            Trace.WriteLine("deleting provider: " + provider);
                            File.Delete(Path.Combine(ProviderDirectory, provider));
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("Cannot delete provider : " + e);
                            anyError = true;
                        }
                    }

                    try
                    {
                        // The list is kept when any delete failed, so every entry is retried on
                        // the next construction. Entries already deleted are harmless then,
                        // because File.Delete does not throw for a missing file.
                        if (!anyError)
                        {
                            File.Delete(deleteListPath);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("cannot delete providers_to_delete: " + e);
                    }
                    Trace.WriteLine("...end deleting providers");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Cannot delete provider : " + e);
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Static and raised only from the constructor's delete pass, so handlers must be attached
        /// before a manager is created.
        /// </summary>
        public static event EventHandler BeforeDeleteProviders;
        /// <summary>
        /// Raised when copying a provider into the folder throws UnauthorizedAccessException; the
        /// exception is also traced but not rethrown.
        /// </summary>
        public event EventHandler WriteAccessException;

        #endregion

        #region properties

        public List<IDataProvider> DataProviders
        {
            get { return _customerDataProviders; }
            set { _customerDataProviders = value; }
        }

        /// <summary>
        /// Recomputed on every access as the base directory plus "Providers".
        /// </summary>
        public string ProviderDirectory
        {
            get
            {
                var providersFolder = "Providers";
                return Path.Combine(_providerDirectory, providersFolder);
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// Copies the DLL and its references, clears the list and rescans the whole folder. The
        /// result is looked up by file name alone, so it is null if the new file yielded no
        /// provider. Copy failures are only traced, so installation continues with whatever the
        /// folder holds.
        /// </summary>
        public object InstallAddin(string fullPath)
        {
            CopyProviderToDataProviderDirectory(fullPath);

            try
            {
                DataProviders.Clear();
                LoadCustomerDataProviders();
            }
            catch (Exception e) { Trace.WriteLine(e); }

            return FindDataProviderByPath(Path.GetFileName(fullPath));
        }

        /// <summary>
        /// Queues the provider's DLL, plus its folder-local dependencies that no other loaded
        /// provider still needs, for deletion at the next construction. For example, if this
        /// provider needs X and Y and another needs Y, the list gains the provider and X. Any
        /// exception during the dependency scan is swallowed, and the provider's own path is still
        /// written. AppendAllText lets repeated removals accumulate in the list.
        /// </summary>
        public void RemoveAddin(IDataProvider provider)
        {
            if (provider == null) return;

            string deleteListPath = Path.Combine(ProviderDirectory, "providers_to_delete");
            string providerAssembly = GetDictKey(provider);
            string providerAssemblyPath = Path.Combine(ProviderDirectory, providerAssembly);

            // Find all dependent assemblies that will become obsolete after deleting the provider,
            // and store them for future deletion
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(providerAssemblyPath);
            try
            {
                Assembly providerAssemblyObj = Assembly.LoadFrom(providerAssemblyPath);
                List<AssemblyName> allDependentAssemblies = new List<AssemblyName>();

                foreach (string key in _dataProviderDict.Keys)
                {
                    IDataProvider currentProvider = _dataProviderDict[key];
                    if (currentProvider == provider) continue;
                    allDependentAssemblies.AddRange(GetDependenciesRecursive(currentProvider.GetType().Assembly.GetName()));
                }

                List<AssemblyName> currentProviderDependencies = GetDependenciesRecursive(providerAssemblyObj.GetName());
                List<AssemblyName> unreferencedDependentAssemblies = new List<AssemblyName>();

                foreach (AssemblyName dependency in currentProviderDependencies)
                {
                    // Dependencies are compared by assembly full name, so a different version of
                    // the same assembly counts as unreferenced.
                    if (!allDependentAssemblies.Exists(a => a.FullName == dependency.FullName)) unreferencedDependentAssemblies.Add(dependency);
                }
                foreach (AssemblyName dependencyAssemblyName in unreferencedDependentAssemblies)
                {
                    sb.AppendLine(GetAssemblyFullPath(dependencyAssemblyName));
                }
            }
            catch (Exception) { }

            File.AppendAllText(deleteListPath, sb.ToString());
        }

        /// <summary>
        /// Loads "&lt;Name&gt;.dll" from the provider folder and walks its references. It keeps
        /// only references whose already-loaded assembly sits in the provider folder; references
        /// not yet loaded resolve to a null path and are skipped. Any exception ends the walk,
        /// returning what was gathered, and the list may contain duplicates.
        /// </summary>
        List<AssemblyName> GetDependenciesRecursive(AssemblyName assemblyName)
        {
            List<AssemblyName> cachedDepnedencies = new List<AssemblyName>();
            try
            {
                string providerAssemblyPath = Path.Combine(ProviderDirectory, assemblyName.Name + ".dll");
                Assembly providerAssemblyObj = Assembly.LoadFrom(providerAssemblyPath);
                AssemblyName[] referencedAssemblies = providerAssemblyObj.GetReferencedAssemblies();
                foreach (AssemblyName referencedAssembly in referencedAssemblies)
                {
                    if (Path.GetDirectoryName(GetAssemblyFullPath(referencedAssembly)) == ProviderDirectory)
                    {
                        cachedDepnedencies.Add(referencedAssembly);
                        cachedDepnedencies.AddRange(GetDependenciesRecursive(referencedAssembly));
                    }
                }
            }
            catch (Exception) { }

            return cachedDepnedencies;
        }

        /// <summary>
        /// Matches only assemblies already loaded in the current AppDomain by full name, returning
        /// null when none is loaded.
        /// </summary>
        string GetAssemblyFullPath(AssemblyName assemblyName)
        {
            Assembly[] allAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in allAssemblies)
            {
                if (assembly.FullName.Equals(assemblyName.FullName)) return assembly.Location;
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup by reference equality; returns an empty string when the provider is not
        /// in the dictionary.
        /// </summary>
        string GetDictKey(IDataProvider provider)
        {
            foreach(string key in _dataProviderDict.Keys)
            {
                IDataProvider currentProvider = _dataProviderDict[key];
                if (currentProvider == provider) return key;
            }

            return string.Empty;
        }

        /// <summary>
        /// Overwrites an existing file of the same name. References are still copied when the main
        /// copy fails.
        /// </summary>
        private void CopyProviderToDataProviderDirectory(string fullPath)
        {
            string targetFullPath = Path.Combine(ProviderDirectory, Path.GetFileName(fullPath));
            try
            {
                File.Copy(fullPath, targetFullPath, true);
            }
            catch (UnauthorizedAccessException e)
            {
                if (WriteAccessException != null) WriteAccessException(this, EventArgs.Empty);
                Trace.WriteLine(e);
            }
            catch (Exception e2)
            {
                Trace.WriteLine(e2);
            }

            //copy reference
            RecursiveCopyReference(fullPath);

        }



        /// <summary>
        /// For each reference, copies "&lt;Name&gt;.dll" from the source file's directory when it
        /// exists there, so framework assemblies that are not beside the file are skipped. It then
        /// recurses from the source-side path. For a reference with no file there, LoadFrom throws
        /// inside the recursive call, which traces the error and returns.
        /// </summary>
        private void RecursiveCopyReference(string fullPath)
        {
            try
            {
                Assembly asm = Assembly.LoadFrom(fullPath);
                AssemblyName[] referencedList = asm.GetReferencedAssemblies();
                foreach (AssemblyName refAsmName in referencedList)
                {
                    var refName = refAsmName.Name + ".dll";
                    string refAssemblyPath = Path.Combine(Path.GetDirectoryName(fullPath), refName);
                    string refTargetPath = Path.Combine(ProviderDirectory, refName);

                    if (File.Exists(refAssemblyPath))
                    {
                        File.Copy(refAssemblyPath, refTargetPath, true);
                    }

                    try
                    {
                        RecursiveCopyReference(refAssemblyPath);
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }
        #endregion

        /// <summary>
        /// When the folder is missing, this returns before clearing, leaving the current list as it
        /// was. Every DLL is tried, including dependency DLLs; those without an IDataProvider type
        /// give null and are skipped. A failure on one file is traced and does not stop the rest.
        /// </summary>
        private void LoadCustomerDataProviders()
        {
            try
            {
                if (!Directory.Exists(ProviderDirectory))
                {
                    return;
                }
                _customerDataProviders.Clear();
                Trace.WriteLine("Load folders " + ProviderDirectory + " ...");
                string[] files = Directory.GetFiles(ProviderDirectory, "*.dll");
                foreach (var f in files)
                {
                    try
                    {
                        Trace.WriteLine("Preparing to call " + f + "...");
                        IDataProvider iProvider = LoadDataProvider(f);
                        if (iProvider == null)
                        {
                            Trace.WriteLine(f + " is not a valid data provider, skipping.");
                            continue;
                        }
                        IDataProvider provider = (iProvider);
                        _customerDataProviders.Add(provider);

                        string path = Path.GetFileName(f);

                        if (path != null)
                        {
                            string lowerpath = path.ToLower();
                            // Lowercased so that FindDataProviderByPath, which also lowercases its
                            // argument, matches regardless of case.
                            _dataProviderDict[lowerpath] = provider;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Cannot load one or more data providers: " + e);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Cannot load one or more data providers: " + e);
            }

        }

        /// <summary>
        ///		Return data provider for certain extension, if it doesn't exist, return null.
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public IDataProvider FindDataProviderByExtension(string fileExtension)
        {
            // All matches are collected but only the first is returned; the comparison ignores
            // case under the current culture, and null means no provider declared that extension.
            List<IDataProvider> providerList = new List<IDataProvider>();

            Trace.WriteLine("find extension [" + fileExtension);

            foreach (IDataProvider cdp in _customerDataProviders)
            {
                Trace.WriteLine("debug provider extension:" + fileExtension);
                if (String.Equals(cdp.FileExtension, fileExtension, StringComparison.CurrentCultureIgnoreCase))
                {
                    Trace.WriteLine("Store data provider for extension " + fileExtension);
                    providerList.Add(cdp);
                }
            }

            if (providerList.Count == 0)
            {
                return null;
            }

            return providerList[0];
        }

        /// <summary>
        /// Find dataprovider by full path
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public object FindDataProviderByPath(string fileName)
        {
            // Expects a bare file name, because the keys are file names without directories. A
            // null argument throws here.
            fileName = fileName.ToLower();
            if (!_dataProviderDict.ContainsKey(fileName)) return null;

            return _dataProviderDict[fileName];
        }

        /// <summary>
        /// Two steps on a fresh helper: load the assembly if it is not already present, then
        /// instantiate its provider type.
        /// </summary>
        private IDataProvider LoadDataProvider(string p)
        {
            _dataProviderAppDomain = new CDataProviderAppDomain();
            _dataProviderAppDomain.LoadDataProvider(p);
            return _dataProviderAppDomain.DataProvider(p);
        }
        private class CDataProviderAppDomain
        {
            public CDataProviderAppDomain()
            {
            }

            public void LoadDataProvider(string path)
            {
                // When an assembly with the same file name is already loaded, LoadFrom is skipped
                // and that loaded assembly is used.
                Assembly customerDataProvider = FindAssemblyFromReferences(path);
                if (customerDataProvider == null)
                {
                    Assembly.LoadFrom(path);
                }
            }

            /// <summary>
            /// Returns null when the assembly is not loaded, when it has no implementing type, or
            /// when the created object is not an IDataProvider. CreateInstance requires a public
            /// parameterless constructor.
            /// </summary>
            public IDataProvider DataProvider(string path)
            {
                Assembly customerDataProvider = FindAssemblyFromReferences(path);
                if (customerDataProvider == null) 
                {
                    return null;
                }
                string interfaceName = FindInterfaceImplementationName(customerDataProvider);

                if (interfaceName == null)
                {
                    return null;
                }

                object createdObject = customerDataProvider.CreateInstance(interfaceName);
                if (createdObject == null)
                {
                    Trace.WriteLine("Cannot CreateInstance of type:" + interfaceName);
                }
                IDataProvider provider = createdObject as IDataProvider;
                if (createdObject != null && provider == null)
                {
                    Trace.WriteLine("Type " + interfaceName + " is not an instance of IDataProvider");
                }
                return provider;
            }

            /// <summary>
            /// Returns the full name of the first type, in GetTypes order, that implements the
            /// interface. Any exception, such as a type load failure, yields null.
            /// </summary>
            string FindInterfaceImplementationName(Assembly ass)
            {
                try
                {
                    Type[] types = ass.GetTypes();
                    List<Type> interfaceFound = new List<Type>();

                    foreach (Type type in types)
                    {
                        // The interface is matched by its name string, so a type built against
                        // another copy of the interface assembly still matches here. The later
                        // cast to IDataProvider can then fail, and that case is traced.
                        Type interfaceType = type.GetInterface("Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider");
                        if (interfaceType != null)
                        {
                            interfaceFound.Add(type);
                        }
                    }

                    if (interfaceFound.Count == 0)
                    {
                        Trace.WriteLine("there's is no interface data provider inside assembly");
                        return null;
                    }

                    Trace.WriteLine("found interface data provider inside assembly" + interfaceFound[0].FullName);
                    return interfaceFound[0].FullName;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Matches a loaded assembly when its location's file name equals the file name of p
            /// (case-sensitive), or when its full name equals p. An assembly whose Location cannot
            /// be read throws; this is caught and traced, and the scan continues.
            /// </summary>
            Assembly FindAssemblyFromReferences(string p)
            {
                Assembly[] domainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly asm in domainAssemblies)
                {
                    try
                    {
                        string asmLocation = asm.Location;
                        if (Path.GetFileName(asmLocation).Equals(Path.GetFileName(p)))
                        {
                            Trace.WriteLine("found assembly " + p);
                            return asm;
                        }
                        if (asm.FullName.Equals(p))
                        {
                            Trace.WriteLine("found assembly " + p);
                            return asm;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.Write(e.ToString());
                    }
                    
                }
                return null;
            }
        }

    }
}
