/*
 * Maps managed method tokens, and optionally an IL offset, to a source file and line numbers using
 * System.Diagnostics.SymbolStore readers, with one reader per module path kept in a static Items
 * table under the syncRoot lock. Open creates an instance; its constructor loads the symbol reader
 * and, after a failure, asks a SourceNotFound handler for more search paths. GetMethodSource finds
 * the opened module and calls LoadMethodSource, which reads sequence points once per token, then
 * narrows the result to one point when an offset is given. Each lookup that reaches its try block
 * restarts a one-shot timer that disposes the whole cache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;
using System.Diagnostics.SymbolStore;
using System.Threading;

namespace Metadata
{
    /// <summary>
    /// Reads source line information for managed modules from their symbol files.
    /// </summary>
    public class ManagedSourceCache
    {
        public event SourceNotFoundDelegate SourceNotFound;
        public String FilePath;
        ISymbolReader pReader;
        static System.Threading.Timer timer = null;
        public bool IsPdbFound { get; private set; }
        Dictionary<Int64, MethodSource> cacheMethodLines = new Dictionary<Int64, MethodSource>();
        
        ManagedSourceCache(String dllPath, SourceNotFoundDelegate SourceNotFoundHandler)
        {
            IsPdbFound = false;
            if (SourceNotFound == null)
            {
                if (SourceNotFoundHandler != null)
                {
                    this.SourceNotFound += SourceNotFoundHandler;
                }
            }

            String FileName = System.IO.Path.GetFileName(dllPath).ToLower();
            String ExtDir = PathHashing.GetSpeedTraceAppDataFolder(dllPath);

            // The first attempt searches the system symbol search path with the module's
            // per-application data folder appended and passes 0 as the third argument. After any
            // failure that argument becomes int.MaxValue for the retries.
            String symSearchPath = UnManagedMethods.GetSymSearchPath() + ExtDir;
            int count = 0;
            while (true)
            {
                try
                {
                    pReader = SymbolReaderLoader.LoadReaderWithPolicy(dllPath, symSearchPath, count);

                    IsPdbFound = true;
                    break;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation leaves the instance without a reader, so the exception is
                    // passed to Open.
                    throw;
                }
                catch
                {
                    // A null path, or no handler, ends construction with no reader, IsPdbFound
                    // false and FilePath unset; LoadMethodSource then returns null for every
                    // token.
                    IsPdbFound = false;
                    count = int.MaxValue;
                    if (SourceNotFound != null)
                    {
                        symSearchPath = SourceNotFound(this, FileName, ExtDir);
                        if (symSearchPath != null)
                        {
                            continue;
                        }
                    }
                    return;
                }
            }
            FilePath = dllPath;
        }

        static Dictionary<String, ManagedSourceCache> Items = new Dictionary<string, ManagedSourceCache>();
        /// <summary>
        /// Guards Items in Open, the lookups, ClearCache and DisposeAll, including when DisposeAll
        /// is called from the timer's thread-pool thread.
        /// </summary>
        static readonly object syncRoot = new object();
        void Close()
        {
            if (pReader != null)
            {
              (pReader as IDisposableSymbols).Dispose();
                pReader = null;
            }
        }

        /// <summary>
        /// Cleansup all the cached files
        /// </summary>
        public static void DisposeAll()
        {
            lock (syncRoot)
            {
            try
            {
                foreach (ManagedSourceCache aItem in Items.Values)
                {
                    // A failure on one item is only traced, so the remaining readers still get
                    // closed.
                    try
                    {
                        aItem.Close();
                    }
                    catch (Exception closeExp)
                    {
                        Trace.WriteLine(closeExp.ToString());
                    }
                }
                // After finalizers run, Close is called again. It does nothing for readers already
                // set to null and retries any whose first Dispose threw, this time without a
                // per-item catch, so a throw there skips Items.Clear.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                foreach (ManagedSourceCache aItem in Items.Values)
                {
                    aItem.Close();
                }
                Items.Clear();
            }
            catch (Exception exp)
            {
                Trace.WriteLine(exp.ToString());
            }
            }
        }

        public static void ClearCache()
        {
            lock (syncRoot)
            {
                // Entries are dropped without disposing their readers.
                Items.Clear();
            }
        }
        /// <summary>
        /// Returns the cached source reader for the given module, creating it when needed.
        /// </summary>
        public static ManagedSourceCache Open(String dllPath, bool isRefreshRequired, SourceNotFoundDelegate SourceNotFoundHandler)
        {
            if (String.IsNullOrEmpty(dllPath))
            {
                return null;
            }
            if (!System.IO.File.Exists(dllPath))
            {
                return null;
            }
            lock (syncRoot)
            {
            ManagedSourceCache aItem = null;
            // Without a refresh, a cached entry is returned even if its PDB was not found, and the
            // handler is ignored; only a refresh passes the handler on.
            if (!isRefreshRequired)
            {
                if (Items.ContainsKey(dllPath))
                {
                    return Items[dllPath];
                }
            }
            try
            {
                if (isRefreshRequired)
                {
                    aItem = new ManagedSourceCache(dllPath, SourceNotFoundHandler);
                }
                else
                {
                    aItem = new ManagedSourceCache(dllPath, null);
                }
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            Items[dllPath] = aItem;
            return aItem;
            }

        }
        
        public static MethodSource GetMethodSource(String dll, UInt32 token)
        {
            return GetMethodSource(dll, token,0);
        }
        public static MethodSource GetMethodSource(String dll, UInt32 token, int methodOffset)
        {
            lock (syncRoot)
            {
            if (!Items.ContainsKey(dll))
            {
                return null;
            }

            ManagedSourceCache src = Items[dll];
            MethodSource methodRet;
            try
            {
                methodRet = src.LoadMethodSource(token);
                if (methodRet == null)
                {
                    return null;
                }
                if (methodOffset == 0)
                {
                    return methodRet;
                }

                // When an offset is given, a new MethodSource holds the single sequence point
                // whose offset equals it, or else the one with the largest offset below it; index
                // 0 is the fallback. For example, offsets 0, 5, 12, 20 with offset 15 pick index 2
                // (offset 12), while offset 3 picks index 0.
                MethodSource newRet = new MethodSource();
                newRet.ModulePath = methodRet.ModulePath;
                newRet.SourceFileName = methodRet.SourceFileName;
                int prevIndex = 0;
                int prevMax = 0;
                for (int i = 0; i < methodRet.AllOffsets.Count; i++)
                {
                    int curOffset  = methodRet.AllOffsets[i];
                    if (curOffset == methodOffset)
                    {
                        prevIndex = i;
                        break;
                    }

                    if (curOffset < methodOffset && curOffset > prevMax)
                    {
                        prevIndex = i;
                        prevMax = curOffset;
                    }
                }
                // If AllOffsets is empty, this indexing throws, and the general catch turns that
                // into null.
                newRet.AllOffsets.Add(methodRet.AllOffsets[prevIndex]);
                int id = newRet.AllLines.Add(methodRet.AllLines[prevIndex]);
                return newRet;
            }
            catch (InvalidComObjectException)
            {
                throw;
            }
            catch(Exception)
            {
                return null;
            }
            finally
            {
                // Every call that enters the try, whatever its outcome, disposes the previous
                // timer and starts a new one-shot 5000 ms timer. The cache is therefore emptied
                // five seconds after the last such lookup.
                if (timer != null)
                {
                    timer.Dispose();
                }
                // The callback runs on a thread-pool thread and clears the static Items under
                // the same lock that lookups hold.
                timer = new Timer(CleanUpDll, null, 5000, 0);
            }
            }
        }

        /// <summary>
        /// Timer callback: disposes every cached reader and clears Items, so later lookups return
        /// null until the module is opened again.
        /// </summary>
        private static void CleanUpDll(Object state)
        {
            Trace.Write("Clean UP at");
            DisposeAll();
        }
        internal MethodSource LoadMethodSource(UInt32 token)
        {
            if (pReader == null)
            { return null; }

            UInt32 unsignedMethodToken = token;
            // The token is widened to a 64-bit key for this instance's result cache.
            Int64 lookUpKey = unsignedMethodToken;

            if (cacheMethodLines.ContainsKey(lookUpKey))
            {
                return cacheMethodLines[lookUpKey];
            }
            ISymbolMethod method = null;
            try
            {
                method = pReader.GetMethod(new SymbolToken((Int32)token));
            }
            catch (InvalidComObjectException)
            {
                throw;
            }
            catch
            {
                //use case, when we are running the code on remote version of observer
                //when we are unable to find the rundown events for native methods
                //then we will receive the exception stating, no method found and we will proceed
            }
            // Any other failure in GetMethod leaves method null, and the lookup returns null
            // without caching anything.
            if (method == null)
            {
                return null;
            }
            // Sequence points are read into fixed 64K-entry buffers; entries beyond those
            // GetSequencePoints fills keep their default zero line.
            SymbolDocumentInfo[] pDocs1 = new SymbolDocumentInfo[64 * 1024];
            
            Int32[] pLines = new Int32[64 * 1024];
            Int32[] pCols = new Int32[64 * 1024];
            Int32[] pEndLines = new Int32[64 * 1024];
            Int32[] pEndCols = new Int32[64 * 1024];
            Int32[] pOffsets1 = new Int32[64 * 1024];

            method.GetSequencePoints(pOffsets1, pDocs1, pLines, pCols, pEndLines, pEndCols);

            String fName = "";
            MethodSource aLineItem = new MethodSource();
            
            // The loop walks the whole buffer, skipping 0xFEEFEE lines and stopping at the first
            // zero line, which includes the first unfilled entry. Offsets and lines are added in
            // parallel so that GetMethodSource can index both by the same position.
            for (int i = 0; i < pLines.Length; i++)
            {
                if (pLines[i] == 0xFEEFEE)
                {
                    continue;
                }

                if (pLines[i] == 0)
                {
                    //found the invalid source file
                    break;
                }
                // fName keeps the document URL of the last point added.
                fName = pDocs1[i].URL;
                aLineItem.AllOffsets.Add(pOffsets1[i]);
                int lineAdd1 = aLineItem.AllLines.Add(pLines[i]);

                aLineItem.ModulePath = FilePath;
            }
            // The result is cached under the token key, so later calls get this same instance.
            if (fName != null)
            {
                aLineItem.SourceFileName = fName;
                cacheMethodLines[lookUpKey] = aLineItem;
                return aLineItem;
            }
            aLineItem = null;
            return null;
        }
        
    }
}
