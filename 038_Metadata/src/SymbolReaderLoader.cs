/*
 * Opens a module's metadata through the COM metadata dispenser and asks a SymbolBinder for an
 * ISymbolReader over it. One path creates the dispenser with CoCreateInstance and hands the binder
 * an unmanaged interface pointer. The other opens the module through a dispenser object, builds a
 * search path from a hashed path plus every search path seen so far, and applies a search policy;
 * on failure it releases its COM objects and clears per-file state before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.SymbolStore;

namespace Metadata
{
    internal static class SymbolReaderLoader
    {
        /// <summary>
        /// Grows across calls of LoadReaderWithPolicy by one entry per distinct search path and is
        /// only ever added to; being static, it is shared by all callers.
        /// </summary>
        static List<string> LowerSearchPath = new List<string>();

        public static ISymbolReader LoadReader(string file, string searchPath)
        {
            return LoadReader(new SymbolBinder(), file, searchPath);
        }

        public static ISymbolReader LoadReaderWithPolicy(string file, string searchPath, int symSearchPolicy)
        {
            if (!LowerSearchPath.Contains(searchPath))
                LowerSearchPath.Add(searchPath);

            ISymbolBinder importer = null;
            IDispenser dispenser = (IDispenserFactory)new DispenserClass();
            object emitObj = null, metaObj = null;
            SymbolBinder binder = null;

            try
            {
                Guid runtimeClsid = SymbolGuids.MetaDataRuntimeClsid;
                Guid emitIid = SymbolGuids.MetaDataEmitIid;
                // The emit scope is defined first; the file's import scope is then opened and its
                // object is used as the binder's importer.
                dispenser.DefineScope(ref runtimeClsid, 0u, ref emitIid, out emitObj);

                Guid importIid = SymbolGuids.MetaDataImportIid;
                dispenser.OpenScope(file, 0u, ref importIid, out metaObj);
                importer = (ISymbolBinder)metaObj;

                binder = new SymbolBinder();
                // The search path is a prefix code plus the file's hashed path, then each stored
                // search path, all joined by a separator code; with "x" and "y" stored it reads
                // prefix+hash, sep, "x", sep, "y".
                string symbolPath = Messages.GetCode(6138) + PathHashing.GetHashedPath(file);
                symbolPath = symbolPath + Messages.GetCode(6143) + string.Join(Messages.GetCode(6143), LowerSearchPath.ToArray());

                return binder.GetReaderForFile(importer, file, symbolPath, (Microsoft.Samples.Debugging.CorSymbolStore.SymSearchPolicies)symSearchPolicy);
            }
            catch
            {
                // Each COM object is released once and then finally released, so no references
                // stay held before ReaderCleanup drops the file's state and the exception is
                // rethrown unchanged.
                if (emitObj != null) Marshal.ReleaseComObject(emitObj);
                if (metaObj != null) Marshal.ReleaseComObject(metaObj);
                if (dispenser != null) Marshal.ReleaseComObject(dispenser);
                if (emitObj != null) Marshal.FinalReleaseComObject(emitObj);
                if (metaObj != null) Marshal.FinalReleaseComObject(metaObj);
                if (dispenser != null) Marshal.FinalReleaseComObject(dispenser);
                ReaderCleanup.Clear(file);
                
                throw;
            }
        }

        /// <summary>
        /// Callers must hold unmanaged code permission, since this path creates a COM object and
        /// takes raw interface pointers.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static ISymbolReader LoadReader(SymbolBinder symBinder, string file, string searchPath)
        {
            // Try to create a symbol binder
            Guid CLSID_CorMetaDataDispenser = new Guid(0xe5cb7a31, 0x7512, 0x11d2, 0x89, 0xce, 0x0, 0x80, 0xc7, 0x92, 0xe5, 0xd8);
            Guid IID_IMetaDataDispenser = new Guid(0x809C652E, 0x7396, 0x11D2, 0x97, 0x71, 0x00, 0xA0, 0xC9, 0xB4, 0xD5, 0x0C);
            Guid IID_IMetaDataImport = new Guid(0x7DAC8207, 0xD3AE, 0x4c75, 0x9B, 0x67, 0x92, 0x80, 0x1A, 0x49, 0x7D, 0x44);
            object val;
            int hr = NativeMethods.CoCreateInstance(
                        ref CLSID_CorMetaDataDispenser, // CLSID requested
                        null, // no outer obj
                        (uint)1, // CLSCTX_INPROC_SERVER
                        ref IID_IMetaDataDispenser, // type of object
                        out val); // our new object.

            IMetaDataDispenser pDisp = (IMetaDataDispenser)val;

            object pMetaData;
            pDisp.OpenScope(
                file, // the file we search for symbols
                0, // no open flags
                ref IID_IMetaDataImport, // type of interface requested
                out pMetaData); // resulting object.


            IntPtr pForSymReader = IntPtr.Zero;
            try
            {

                // The pointer carries its own reference, which the finally block releases whether
                // GetReader returns or throws.
                pForSymReader = Marshal.GetComInterfaceForObject(pMetaData, typeof(IUnmanagedSymbolReader));
                return symBinder.GetReader(pForSymReader, file, searchPath);
            }
            finally
            {
                if (pForSymReader != IntPtr.Zero)
                    Marshal.Release(pForSymReader);
            }
        }

         static class NativeMethods
        {
            /// <summary>
            /// The HRESULT comes back as an int; the created object arrives in the out parameter.
            /// </summary>
            [DllImport("ole32.dll")]
            public static extern int CoCreateInstance(
                [In]  ref Guid rclsid,
                [In, MarshalAs(UnmanagedType.IUnknown)] Object pUnkOuter,
                [In] uint dwClsContext,
                [In]  ref Guid riid,
                [MarshalAs(UnmanagedType.Interface)] out Object rReturnedComObject);
        }

    }
}
