/*
 * Maps method metadata tokens of a module to a source file name and pairs of IL offset and line
 * number, read from the module's PDB through an ISymbolReader. Create builds one manager per
 * module path and caches it in a static dictionary. The static GetMethodSource finds the manager
 * by that same path, reads or reuses the method's sequence points, and can narrow them to the one
 * nearest an IL offset. All cache access runs under one static lock. Each lookup re-arms a
 * one-shot timer that, five seconds after the last lookup, disposes every symbol reader and
 * empties the cache, so Create must run again before later lookups return data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.SymbolStore;
using System.IO;
using System.Threading;
using Pelreza.Common;

namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    public class MethodSourceManager3
    {
        /// <summary>
        /// The event is backed by an explicit delegate field so the constructor can invoke it and
        /// use the search path it returns.
        /// </summary>
        SourceNotFoundDelegate _PDBNotFound;
        public event SourceNotFoundDelegate PDBNotFound
        {
            add { _PDBNotFound += value; }
            remove { _PDBNotFound -= value; }
        }

        public string myModulePath;

        private string GetModulePath()
        {
            return myModulePath;
        }

        /// <summary>
        /// The reader is null when no PDB was opened or after Release; the instance GetMethodSource
        /// then returns null.
        /// </summary>
        ISymbolReader m_symbolReader;

        /// <summary>
        /// A one-shot timer shared by all managers; each lookup disposes it and replaces it with a
        /// new one.
        /// </summary>
        static Timer _sourceFilterTimer;

        bool _isPdbFound = false;
        public bool IsPdbFound
        {
            get { return _isPdbFound; }
            private set { _isPdbFound = value; }
        }

        /// <summary>
        /// Memoizes per-token results, including sources with empty lists. It goes away with the
        /// manager when the static cache is cleared.
        /// </summary>
        private Dictionary<long, MethodSource> _sourceFilterClone = new Dictionary<long, MethodSource>();

        private MethodSourceManager3(string modulePath, SourceNotFoundDelegate PDBNotFoundHandler)
        {
            IsPdbFound = false;
            // On a fresh instance _PDBNotFound is still null, so this only skips a null handler.
            if (_PDBNotFound == null && PDBNotFoundHandler != null)
                PDBNotFound += PDBNotFoundHandler;

            string moduleName = Path.GetFileName(modulePath).ToLower();
            string pdbPath = Utility.GetDirectoryName(modulePath);
            string searchPath = strL.CMN_PDB_SEARCH_PATH_PREFIX + pdbPath;
            int loopCount = 0;
            // The first attempt passes 0 as the third argument and each retry passes int.MaxValue.
            // The loop runs again as long as the handler supplies a new search path after a
            // failure.
            while (true)
            {
                // NOTE: Opens the PDB file
                try
                {
                    m_symbolReader = SymbolReaderFactory.GetSymbolReader(modulePath, searchPath, loopCount);
                    IsPdbFound = true;
                }
                catch (OperationCanceledException)
                {
                    // On cancellation the constructor returns with IsPdbFound false and
                    // myModulePath null, and the caller still receives the half-built instance.
                    return;
                }
                catch
                {
                    IsPdbFound = false;
                    loopCount = int.MaxValue;
                    if (_PDBNotFound != null)
                    {
                        searchPath = _PDBNotFound(this, moduleName, pdbPath);
                        if (searchPath != null)
                        {
                            continue;
                        }
                    }
                    // With no handler, or a handler that returns null, the manager keeps a null
                    // reader and a null myModulePath.
                    return;
                }
                break;
            }
            myModulePath = modulePath;
        }

        /// <summary>
        /// The cache is keyed by the exact path string given to Create, using the default
        /// case-sensitive string comparison. It is guarded by _syncRoot.
        /// </summary>
        static Dictionary<string, MethodSourceManager3> _sourceManagers = new Dictionary<string, MethodSourceManager3>();
        static readonly object _syncRoot = new object();

        public static void ReleaseAllResources()
        {
            lock (_syncRoot)
            {
            try
            {
                // In the first pass each Release failure is only logged, so the other managers
                // still get released.
                foreach (var mgr in _sourceManagers.Values)
                {
                    try
                    {
                        mgr.Release();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
                // Release nulls the reader only after Dispose returns, so the second pass retries
                // any reader whose Dispose threw. An exception in this pass is not caught per
                // manager: it jumps to the outer catch and skips the Clear.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // re-release any resources
                foreach (var mgr in _sourceManagers.Values)
                {
                    mgr.Release();
                }
                _sourceManagers.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            }
        }

        private void Release()
        {
            // Nulling the field makes a repeated Release do nothing.
            if (m_symbolReader != null)
            {
                ((IDisposable)m_symbolReader).Dispose();
                m_symbolReader = null;
            }
        }

        public static void Dispose()
        {
            lock (_syncRoot)
            {
                // Drops the cached managers without calling Release, so their symbol readers are
                // not disposed here.
                _sourceManagers.Clear();
            }
        }

        public static MethodSourceManager3 Create(string modulePath, bool reloadPDB, SourceNotFoundDelegate PDBNotFoundHandler)
        {
            // Invalid or missing paths return null before the lock is taken, and nothing is cached
            // for them.
            if (string.IsNullOrEmpty(modulePath))
                return null;
            if (!File.Exists(modulePath))
                return null;
            lock (_syncRoot)
            {
            MethodSourceManager3 manager = null;
            if (!reloadPDB)
            {
                if (_sourceManagers.ContainsKey(modulePath))
                    return _sourceManagers[modulePath];
            }
            try
            {
                // The PDB-not-found handler is only wired up on a reload; a first-time load
                // without reloadPDB gets no handler.
                if (reloadPDB)
                    manager = new MethodSourceManager3(modulePath, PDBNotFoundHandler);
                else
                    manager = new MethodSourceManager3(modulePath, null);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            // The manager is stored even when no PDB was found. A reload replaces any earlier
            // manager for the path without calling its Release.
            _sourceManagers[modulePath] = manager;
            return manager;
            }
        }

        public static MethodSource GetMethodSource(string moduleName, uint token)
        {
            // Offset 0 means the full list of sequence points is returned, not a narrowed one.
            return GetMethodSource(moduleName, token, 0);
        }


        public static MethodSource GetMethodSource(string moduleName, uint token, int offset)
        {
            lock (_syncRoot)
            {
            // This early return happens before the try, so the finally does not run and the
            // release timer is not re-armed.
            if (!_sourceManagers.ContainsKey(moduleName))
                return null;
            MethodSourceManager3 sourcemanager = _sourceManagers[moduleName];
            try
            {
                MethodSource methodSource = sourcemanager.GetMethodSource(token);
                if (methodSource == null)
                    return null;
                else if (offset == 0)
                    return methodSource;

                // return only resently executed offsets
                MethodSource newms = new MethodSource();

                newms.ModulePath = methodSource.ModulePath;
                newms.SourceFileName = methodSource.SourceFileName;

                int index = 0;
                int lastoffset = 0;
                // Picks the point whose offset equals the given one, else the largest offset below
                // it. With offsets 0, 10, 25, 40 and offset 30, index ends at 2 (offset 25); with
                // offset 5 nothing qualifies and index stays 0.
                for (int i = 0; i < methodSource.AllOffsets.Count; i++)
                {
                    int altoffset = (int)methodSource.AllOffsets[i];

                    if (altoffset == offset)
                    {
                        index = i;
                        break;
                    }
                    else if (altoffset < offset && altoffset > lastoffset)
                    {
                        index = i;
                        lastoffset = altoffset;
                    }
                }
                // If the method has no sequence points, indexing the empty lists throws, and the
                // general catch below turns that into null.
                newms.AllOffsets.Add(methodSource.AllOffsets[index]);
                newms.AllLines.Add(methodSource.AllLines[index]);

                return newms;
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                throw;
            }
            catch
            {
                return null;
            }
            finally
            {
                // Every lookup that reaches the try restarts the five-second countdown, so the
                // cache lives until five seconds after the last such lookup; a period of 0 makes
                // the timer fire once.
                if (_sourceFilterTimer != null)
                    _sourceFilterTimer.Dispose();
                _sourceFilterTimer = new Timer(SOurceFilterTimerCallback, null, 5000, 0);
            }
            }
        }

        private static void SOurceFilterTimerCallback(object state)
        {
            // Runs on a timer thread; ReleaseAllResources takes the lock itself, so a lookup in
            // progress finishes first.
            Trace.Write(strL.CMN_DISCARD_SOURCE_FILTER_CACHE);
            ReleaseAllResources();
        }

        internal MethodSource GetMethodSource(uint token)
        {
            if (m_symbolReader == null)
                return null;

            uint clone = token;
            // The uint token widens implicitly to the long key of the memo.
            if (_sourceFilterClone.ContainsKey(clone))
            {
                return _sourceFilterClone[clone];
            }

            ISymbolMethod m = null;

            try
            {
                // Any failure except InvalidComObjectException leaves m null, and the method then
                // returns null without caching anything.
                m = m_symbolReader.GetMethod(new SymbolToken((int)token));
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                throw;
            }
            catch
            { }

            if (m == null)
                return null;

            // The buffers are sized for at most 65536 sequence points per method.
            Microsoft.Samples.Debugging.CorSymbolStore.SymbolDocument[] documents = new Microsoft.Samples.Debugging.CorSymbolStore.SymbolDocument[65536];
            int[] offsets = new int[65536];
            int[] lines = new int[65536];
            int[] columns = new int[65536];
            int[] endLines = new int[65536];
            int[] endColumns = new int[65536];
            m.GetSequencePoints(offsets, documents, lines, columns, endLines, endColumns);

            string _urlFilter = "";
            MethodSource source = new MethodSource();
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i] == 0xfeefee)
                {
                    continue;
                }
                else if (lines[i] == 0)
                {
                    // Freshly allocated int arrays are zero-filled, so the first line of 0 marks
                    // the end of the points that were filled, while 0xfeefee entries are skipped
                    // and the walk goes on.
                    break;
                }
                // The file name ends up as the document URL of the last kept point.
                _urlFilter = documents[i].URL;
                source.AllOffsets.Add((int)offsets[i]);
                source.AllLines.Add((int)lines[i]);
                source.ModulePath = GetModulePath();
            }
            // _urlFilter starts as an empty string, so it is null only when a document URL was
            // null. A method with no kept points is cached and returned with empty lists and an
            // empty file name.
            if (_urlFilter != null)
            {
                source.SourceFileName = _urlFilter;
                _sourceFilterClone[clone] = source;
                return source;
            }
            source = null;
            return null;
        }
    }
}
