/*
 * Maps a managed method's metadata token to the source file and line numbers stored in its
 * module's PDB. Create opens the module's metadata through a metadata dispenser, binds an
 * unmanaged symbol reader to it, and registers one instance per module path in a static
 * dictionary. GetMethodSource later finds that instance by the same path string and calls
 * GetSourceInfo, which keeps each token's result. When no PDB is found, a PDBNotFound handler may
 * supply further search paths to retry with. ReleaseAllResources closes every registered reader
 * and empties the registry.
 */
using Pelreza.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    /// <summary>
    /// performs the source code mapping operation for methods.
    /// </summary>
    public class MethodSourceManager2
    {
        /// <summary>
        /// Keyed by the exact path string given to Create, so Create and GetMethodSource must use
        /// the same spelling and case to share an instance; a path whose construction threw maps to
        /// null.
        /// </summary>
        private static Dictionary<string, MethodSourceManager2> myInstances = new Dictionary<string, MethodSourceManager2>();

        /// <summary>
        /// Results stored by method token, so a repeated token skips the PDB query.
        /// </summary>
        private Dictionary<uint, MethodSource> myMethodSources = new Dictionary<uint, MethodSource>();

        private SourceNotFoundDelegate myPDBNotFound;

        /// <summary>
        /// Both accessors update the handler chain without a lock: each pass combines or removes
        /// against the value just read, and retries when CompareExchange finds that another thread
        /// replaced the field in between.
        /// </summary>
        public event SourceNotFoundDelegate PDBNotFound
        {
            add
            {
                SourceNotFoundDelegate old = myPDBNotFound;
                SourceNotFoundDelegate assumed;

                do
                {
                    assumed = old;
                    SourceNotFoundDelegate value2 = (SourceNotFoundDelegate)Delegate.Combine(assumed, value);
                    old = System.Threading.Interlocked.CompareExchange(ref myPDBNotFound, value2, assumed);
                }
                while (old != assumed);
            }

            remove
            {
                SourceNotFoundDelegate old = myPDBNotFound;
                SourceNotFoundDelegate assumed;

                do
                {
                    assumed = old;
                    SourceNotFoundDelegate value2 = (SourceNotFoundDelegate)Delegate.Remove(assumed, value);
                    old = System.Threading.Interlocked.CompareExchange(ref myPDBNotFound, value2, assumed);
                }
                while (old != assumed);
            }
        }

        /// <summary>
        /// Set only after a symbol reader has been bound, so it stays null for an instance whose
        /// PDB was never found.
        /// </summary>
        public string myModulePath;
        private ISymUnmanagedReader myReader = null;
        private IMetaDataImport myImporter = null;
        /// <summary>
        /// Releases all the internal resources
        /// </summary>
        public static void ReleaseAllResources()
        {
            // An exception while closing a reader ends the loop early and leaves the registry as
            // it was.
            try
            {
                foreach (MethodSourceManager2 manager in myInstances.Values)
                {
                    manager.ReleaseResources();
                }
                
                    myInstances.Clear();
              
            }
            catch (Exception)
            {
            }
        }

        private void ReleaseResources()
        {
            
                // A reader that was never bound is skipped, and clearing the field makes a second
                // call do nothing.
                if (myReader != null)
                {
                    ((ISymUnmanagedReader2)myReader).ISymUnmanagedReader3_Close();
                    myReader = null;
                }
           
        }

        /// <summary>
        /// Disposes the internal instance container.
        /// </summary>
        /// <remarks>
        /// Should be called only once the programming is finished.
        /// </remarks>
        public static void Dispose()
        {
            // Only forgets the registered instances; unlike ReleaseAllResources it does not close
            // their symbol readers.
            myInstances.Clear();
        }

        /// <summary>
        /// Factory method for getting an instance of MethodSourceManager
        /// </summary>
        /// <param name="modulePath">Pass the full path of the managed module</param>
        /// <returns>A new or existing instance of MethodSourceManager</returns>
        /// <remarks>
        /// The same module can be passed to this method many times; its corresponding 
        /// MethodSourceManager instance will always be created once. 
        /// The PDB will be loaded only once.
        /// </remarks>
        public static MethodSourceManager2 Create(string modulePath, bool reloadPDB,
            SourceNotFoundDelegate PDBNotFoundHandler)
        {
            // A null or empty path, or a file that does not exist, yields null and is not
            // registered.
            if (string.IsNullOrEmpty(modulePath) ||
                !File.Exists(modulePath))
            {
                return null;
            }

            MethodSourceManager2 instance = null;

            // With reloadPDB false an existing entry is returned as is, even a null one; with
            // reloadPDB true a new instance always replaces the entry.
            if ((reloadPDB == false) && myInstances.ContainsKey(modulePath))
            {
                return myInstances[modulePath];
            }

            try
            {
                // The handler is passed only when reloadPDB is true, so a first load with
                // reloadPDB false gets no retry callback.
                if (reloadPDB == true)
                    instance = new MethodSourceManager2(modulePath, PDBNotFoundHandler);
                else
                    instance = new MethodSourceManager2(modulePath, null);
            }
            catch
            { }

            // Stored even when construction threw and instance is still null.
            myInstances[modulePath] = instance;

            return instance;
        }

        /// <summary>
        /// Returns null for an unregistered path, for an instance without a reader, and for any
        /// exception raised while reading sequence points.
        /// </summary>
        public static MethodSource GetMethodSource(string moduleName, uint token)
        {
            if (myInstances.ContainsKey(moduleName) == false)
            {
                return null;
            }

            MethodSourceManager2 s2 = myInstances[moduleName];

            try
            {
                return s2.GetSourceInfo(token);
            }
            catch
            {
                return null;
            }
        }

        private string ModulePath
        {
            get { return myModulePath; }
        }

        private MethodSourceManager2(string modulePath, SourceNotFoundDelegate PDBNotFoundHandler)
        {
            // A new instance has no handler attached yet, so any non-null handler is added here.
            if (myPDBNotFound == null)
                if (PDBNotFoundHandler != null)
                    this.PDBNotFound += PDBNotFoundHandler;

            IMetaDataDispenserEx dispenser = new MetaDataDispenserEx();

            object emitter = null;
            Guid clsidCorMetadataRuntime = Constants.CLSID_CorMetadataRuntime;
            Guid iMetaDataEmit = Constants.IID_IMetaDataEmit;
            UInt32 hresult3 = dispenser.DefineScope(
                ref clsidCorMetadataRuntime,
                0,
                ref iMetaDataEmit,
                out emitter);


            object importer = null;
            Guid iMetaDataImport = Constants.IID_IMetaDataImport;
            // The import interface opened here is what the symbol binder reads to locate the
            // module's PDB.
            UInt32 hresult2 = dispenser.OpenScope(
                modulePath,
                1,
                ref iMetaDataImport,
                out importer);


            myImporter = (IMetaDataImport)importer;

            CorSymBinder binder = new CorSymBinder();
            string symbolSearchPath = Constants.SYMBOLS_PATH;

            object reader2 = null;
            string sFileName = Path.GetFileName(modulePath).ToLower();
            string sFolder = Utility.GetDirectoryName(modulePath);
            // Overwrites the value taken from Constants.SYMBOLS_PATH, so the first attempt
            // searches "SRV*" followed by the module's own folder.
            symbolSearchPath = "SRV*" + sFolder;
            // * If the symbol file cannot be found, an SxS call is made in an attempt to find 
            //   side-by-side assemblies. This is the default mode. 

            while (true)
            {
                // Each failed bind asks the handler, given the lower-cased file name and the
                // folder, for another search path; a non-null answer retries with it, while null
                // or no handler ends the constructor with myReader null and ModulePath unset. A
                // handler that answers once and then returns null gives two attempts.
                try
                {
                    reader2 = binder.GetReaderForFile2(myImporter, modulePath, symbolSearchPath,
                                int.MaxValue);

                    this.myReader = (ISymUnmanagedReader)reader2;
                    //more info http://msdn.microsoft.com/en-us/library/dd299434(VS.85).aspx

                    break;

                }
                catch
                {
                    //couldn't find PDB through SxS .
                    // Try old PDB if SxS fails .
                    if (this.myPDBNotFound != null)
                    {
                        symbolSearchPath = this.myPDBNotFound(this, sFileName, sFolder);

                        if (symbolSearchPath != null)//continue ...
                        {
                            continue;
                        }
                    }

                    return;
                }
            }


            SetModulePath(modulePath);
        }

        internal MethodSource GetSourceInfo(uint methodToken)
        {
            if (myReader == null)
            {
                return null;
            }

            if (myMethodSources.ContainsKey(methodToken))
            {
                return myMethodSources[methodToken];
            }

            ISymUnmanagedMethod method = myReader.GetMethod(methodToken);

            // These buffers receive up to documents.Length sequence points, and count reports how
            // many were filled.
            IntPtr[] documents = new IntPtr[65536];

            int[] offsets = new int[65536];

            int[] lines = new int[65536];

            int[] columns = new int[65536];
            int[] endLines = new int[65536];
            int[] endColumns = new int[65536];
            int[] documentsLength = new int[100000];

            int count = 0;
            int hresult = method.GetSequencePoints(documents.Length, out count,
                documentsLength, documents, lines, columns, endLines, endColumns);

            string fileName = "";
            char[] chars = new char[64 * 8192];
            int length = 0;
            MethodSource source = new MethodSource();

            for (int i = 0; i < count; ++i)
            {
                if (lines[i] != 0xFEEFEE)
                {
                    //managed code
                    hresult = ((ISymUnmanagedDocument)Marshal
                                .GetObjectForIUnknown(documents[i]))
                                .GetURL(chars.Length, out length, chars);
                    // The length GetURL reports includes the terminating null character, which is
                    // dropped here.
                    fileName = new string(chars, 0, length - 1);
                    source.AllLines.Add(lines[i]);
                    source.ModulePath = ModulePath;
                }
            }

            // Each document pointer filled in by GetSequencePoints carries a reference, released
            // here once its URL has been read.
            for (int i = 0; i < count; i++)
            {
                if (documents[i] != IntPtr.Zero)
                {
                    Marshal.Release(documents[i]);
                }
            }

            
                    // fileName starts as an empty string, so a method whose points are all
                    // 0xFEEFEE is still cached and returned, with an empty SourceFileName and no
                    // lines.
                    if (fileName != null)
                    {
                         source.SourceFileName = fileName;
                         myMethodSources[methodToken] = source;

                        return source;
                    }

            source = null;
            return null;
            
          
        }

        private void SetModulePath(string modulePath)
        {
            myModulePath = modulePath;
        }

    }
}
