/*
 * Gets a symbol reader for a module through COM interop and maps a method token to its source file
 * and line numbers, caching one reader per module path and one result per token. Open builds an
 * instance; its constructor opens the module's metadata through a dispenser and asks a
 * SymbolBinder for a reader, trying search paths from a SourceNotFound handler until one works or
 * none is offered. GetMethodSource finds an already opened module in the static Items table and
 * calls LoadMethodSource, which queries line blocks once per token.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;


using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;


namespace Metadata
{
    /// <summary>
    /// It handles mixed Mode code (DLL/EXE contains combination of native/managed code)
    /// </summary>
    public class DiaSourceCache
    {
        public event SourceNotFoundDelegate SourceNotFound;
        public String FilePath;
        ISymbolBinder pImport;
        ISymbolSession pReader;
        Dictionary<UInt32, MethodSource> cacheMethodLines = new Dictionary<uint, MethodSource>();

        DiaSourceCache(string dllpath, SourceNotFoundDelegate SourceNotFoundHandler)
        {
            if(SourceNotFound == null)
            {
                if(SourceNotFoundHandler != null)
                {
                    this.SourceNotFound += SourceNotFoundHandler;
                }
            }
            IDispenser dispenser = (IDispenserFactory)new DispenserClass();
            Object result = null;
            Guid CLSID_CorMetaDataRuntime = SymbolGuids.CLSID_CorMetaDataRuntime;
            Guid iiD_IMetaDataEmit = SymbolGuids.IID_IMetaDataEmit;
            uint retVal = dispenser.DefineScope(ref CLSID_CorMetaDataRuntime, 0, ref iiD_IMetaDataEmit, out result);
            Object result2 = null;
            Guid iiD_IMetaDataImport = SymbolGuids.IID_IMetaDataImport;
            uint hInstance = dispenser.OpenScope(dllpath, 1, ref iiD_IMetaDataImport, out result2);
            pImport = (ISymbolBinder)result2;
            global::ISymbolBinder binder = (global::ISymbolBinder)new SymbolBinder();
            object result3 = null;
            String sPath = "";
            String FileName = System.IO.Path.GetFileName(dllpath).ToLower();
            String ExtDir = PathHashing.GetSpeedTraceAppDataFolder(dllpath);

            // The first search path is the system symbol search path with the module's
            // per-application data folder appended.
            sPath = UnManagedMethods.GetSymSearchPath() + ExtDir;
            // This loop retries until a reader is bound. After a failure the handler may return
            // another path to try. A null path, or no handler, ends construction with pReader null
            // and FilePath unset, and LoadMethodSource then returns null for every token.
            while (true)
            {
                try
                {
                    result3 = binder.GetReaderForFile(pImport, dllpath, sPath, System.Int32.MaxValue);
                    pReader = (ISymbolSession)result3;
                    break;
                }
                catch
                {
                    if (SourceNotFound != null)
                    {
                        sPath = SourceNotFound(this, FileName, ExtDir);
                        if (sPath != null)
                        {
                            continue;
                        }
                    }
                    return;
                }
            }
            
                FilePath = dllpath;
        }
        
        /// <summary>
        /// A process-wide table keyed by the exact path string passed to Open, so two different
        /// spellings of the same file get separate entries.
        /// </summary>
        static Dictionary<String, DiaSourceCache> Items = new Dictionary<string, DiaSourceCache>();
        void Close()
        {

            if (pReader != null)
            {
                ((ISessionCloser)pReader).Destroy();
                pReader = null;
            }
        }

        /// <summary>
        /// Cleansup all the cached files
        /// </summary>
        public static void DisposeAll()
        {
            // Closes each cached reader and then empties the table; any exception is swallowed,
            // and if one is thrown the remaining closes and the Clear are skipped.
            try
            {
                foreach (DiaSourceCache aItem in Items.Values)
                {
                    aItem.Close();
                }
                Items.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Drops the entries without closing their readers, unlike DisposeAll.
        /// </summary>
        public static void ClearCache()
        {
            Items.Clear();
        }
        /// <summary>
        /// Returns the cached source reader for the given module, creating it when needed.
        /// </summary>
        public static DiaSourceCache Open(String dll, bool isRefreshRequired, SourceNotFoundDelegate SourceNotFoundHandler)
        {
            if (dll == null || !System.IO.File.Exists(dll))
            {
                return null;
            }
            DiaSourceCache aItem = null;
            // Without a refresh, a cached entry is returned as it is and the handler argument is
            // ignored.
            if (!isRefreshRequired)
            {
                if (Items.ContainsKey(dll))
                {
                    return Items[dll];
                }
            }
            try
            {
                // Only a refresh passes the handler on, so only then can missing symbols lead to a
                // request for another search path.
                if (isRefreshRequired)
                {
                    aItem = new DiaSourceCache(dll, SourceNotFoundHandler);
                }
                else
                {
                    aItem = new DiaSourceCache(dll, null);
                }
            }
            catch
            {
            }
            // A constructor exception leaves aItem null, and that null is still stored, so a later
            // non-refresh Open of the same path returns null until a refresh or ClearCache.
            Items[dll] = aItem;
            return aItem;

        }

        public static MethodSource GetMethodSource(String dll, UInt32 token)
        {
            // Only modules already opened through Open are looked up; any failure while loading
            // returns null.
            if (!Items.ContainsKey(dll))
            {
                return null;
            }

            DiaSourceCache src = Items[dll];

            try
            {
                return src.LoadMethodSource(token);
            }
            catch
            {
                return null;
            }
        }


        internal MethodSource LoadMethodSource(UInt32 token)
        {
            if (pReader == null)
            { return null; }
            
            // Results are cached per token, so repeated lookups return the same MethodSource
            // instance.
            if (cacheMethodLines.ContainsKey(token))
            {
                return cacheMethodLines[token];
            }
            INativeAssemblyLoader method = pReader.GetMethod(token);
            // Fixed buffers of 64K entries receive the blocks; QueryBlocks reports in count how
            // many it filled, and only that many are read.
            IntPtr[] pDocs = new IntPtr[64 * 1024];
            IntPtr[] pDocsUnknown = new IntPtr[64 * 1024];
            Int32[] pLines = new Int32[64 * 1024];
            Int32[] pCols = new Int32[64 * 1024];
            Int32[] pEndLines = new Int32[64 * 1024];
            Int32[] pEndCols = new Int32[64 * 1024];
            Int32[] ul32Offsets = new Int32[100000];

            Int32 count = 0;
            Int32 hr = method.QueryBlocks(pDocs.Length, out count, ul32Offsets, pDocsUnknown, pLines, pCols, pEndLines, pEndCols);

            String fName = "";

            char[] cache = new char[1024 * 512];
            int cacheCount = 0;
            MethodSource aLineItem = new MethodSource();
            for (int i = 0; i < count; i++)
            {
                // Entries whose line is 0xFEEFEE are skipped. For every other entry the document
                // name is read, so fName ends up holding the name from the last entry kept.
                if (pLines[i] == 0xFEEFEE)
                {
                    continue;
                }
                hr = ((ISourceNameReader)Marshal.GetObjectForIUnknown(pDocsUnknown[i])).GetURL(cache.Length, out cacheCount, cache);
                // The last character counted by GetURL is dropped from the name.
                fName = new String(cache, 0, cacheCount - 1);
                int _lineAdd = aLineItem.AllLines.Add(pLines[i]);
                aLineItem.ModulePath = FilePath;
            }

            // Releases every non-zero document pointer in the filled range, including the pointers
            // of entries the first loop skipped.
            for (int i = 0; i < count; i++)
            {
                if (pDocsUnknown[i] == IntPtr.Zero)
                {
                    continue;
                }
                
                int rem = Marshal.Release(pDocsUnknown[i]);
            }

            if (fName != null)
            {
                aLineItem.SourceFileName = fName;
                cacheMethodLines[token] = aLineItem;
                return aLineItem;
            }
            aLineItem = null;
            return null;
        }
   }
}
