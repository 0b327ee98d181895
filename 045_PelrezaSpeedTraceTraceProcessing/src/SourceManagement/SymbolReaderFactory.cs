/*
 * Builds symbol readers that connect a managed module to its PDB. GetReaderForFile opens the
 * module's metadata through a MetaDataDispenserEx and passes the import interface to a
 * SymbolBinder. The search path it uses is the module's folder plus every folder that earlier
 * calls passed in. On failure it releases the COM objects it created, closes the module handle and
 * rethrows. The GetReader overloads instead create the dispenser with CoCreateInstance and give
 * the binder a native pointer to the import interface.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.SymbolStore;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Samples.Debugging.CorSymbolStore;
using Pelreza.Common;

namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    /// <summary>
    /// Creates symbol readers for managed modules.
    /// </summary>
    internal static class SymbolReaderFactory
    {
        /// <summary>
        /// Shared by all calls and only ever grows; each distinct folder passed to GetReaderForFile
        /// is kept once and is added to every later search path.
        /// </summary>
        private static List<string> searchFolders = new List<string>();

        public static ISymbolReader GetReader(string modulePath, string searchPath)
        {
            return GetReader(new SymbolBinder(), modulePath, searchPath);
        }

        /// <summary>
        /// searchPolicies is cast directly to SymSearchPolicies, so callers pass its flag values as
        /// an int.
        /// </summary>
        public static ISymbolReader GetReaderForFile(string modulePath, string folder, int searchPolicies)
        {
            if (!searchFolders.Contains(folder))
            {
                searchFolders.Add(folder);
            }

            IMetaDataImport importer = null;
            IMetaDataDispenserEx dispenser = new MetaDataDispenserEx();
            object emitter = null;
            object importerObject = null;

            try
            {
                Guid clsidCorMetadataRuntime = Constants.CLSID_CorMetadataRuntime;
                Guid iMetaDataEmit = Constants.IID_IMetaDataEmit;
                dispenser.DefineScope(ref clsidCorMetadataRuntime, 0, ref iMetaDataEmit, out emitter);

                Guid iMetaDataImport = Constants.IID_IMetaDataImport;
                dispenser.OpenScope(modulePath, 0, ref iMetaDataImport, out importerObject);
                importer = (IMetaDataImport)importerObject;

                SymbolBinder binder = new SymbolBinder();
                string moduleFolder = Utility.GetDirectoryName(modulePath);
                string symbolSearchPath = "SRV*" + moduleFolder;
                // With remembered folders A and B the path becomes "SRV*" plus the module folder,
                // then the StringTable separator, A, the separator and B.
                symbolSearchPath = symbolSearchPath + StringTable.Get(6143)
                    + string.Join(StringTable.Get(6143), searchFolders.ToArray());

                return binder.GetReaderForFile(importer, modulePath, symbolSearchPath, (SymSearchPolicies)searchPolicies);
            }
            catch
            {
                // ReleaseComObject drops one reference and FinalReleaseComObject then drops any
                // that remain, so each wrapper is fully released before the exception reaches the
                // caller.
                if (emitter != null)
                    Marshal.ReleaseComObject(emitter);
                if (importerObject != null)
                    Marshal.ReleaseComObject(importerObject);
                if (dispenser != null)
                    Marshal.ReleaseComObject(dispenser);

                if (emitter != null)
                    Marshal.FinalReleaseComObject(emitter);
                if (importerObject != null)
                    Marshal.FinalReleaseComObject(importerObject);
                if (dispenser != null)
                    Marshal.FinalReleaseComObject(dispenser);

                FileHelper.CloseHandle(modulePath);
                throw;
            }
        }

        /// <summary>
        /// Callers on the stack must hold unmanaged-code permission wherever code access security
        /// is enforced.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static ISymbolReader GetReader(SymbolBinder binder, string modulePath, string searchPath)
        {
            Guid dispenserClassId = new Guid("E5CB7A31-7512-11D2-89CE-0080C792E5D8");
            Guid dispenserInterfaceId = new Guid("809C652E-7396-11D2-9771-00A0C9B4D50C");
            Guid importInterfaceId = new Guid("7DAC8207-D3AE-4C75-9B67-92801A497D44");

            object dispenserObject;
            NativeMethods.CoCreateInstance(ref dispenserClassId, null, 1, ref dispenserInterfaceId, out dispenserObject);

            object importer;
            IMetaDataDispenserPrivate dispenser = (IMetaDataDispenserPrivate)dispenserObject;
            dispenser.OpenScope(modulePath, 0, ref importInterfaceId, out importer);

            IntPtr importerPointer = IntPtr.Zero;
            try
            {
                // The binder takes a raw interface pointer; GetComInterfaceForObject adds a
                // reference to it, and the finally block releases that reference whether or not
                // GetReader throws.
                importerPointer = Marshal.GetComInterfaceForObject(importer,
                    typeof(Pelreza.SpeedTrace.TraceProcessing.Methods.SourceManagement.IMetadataImport));
                return binder.GetReader(importerPointer, modulePath, searchPath);
            }
            finally
            {
                if (importerPointer != IntPtr.Zero)
                {
                    Marshal.Release(importerPointer);
                }
            }
        }

        private static class NativeMethods
        {
            [DllImport("ole32.dll")]
            public static extern int CoCreateInstance(
                [In] ref Guid classId,
                [In, MarshalAs(UnmanagedType.IUnknown)] object outer,
                [In] uint context,
                [In] ref Guid interfaceId,
                [MarshalAs(UnmanagedType.Interface)] out object instance);
        }
    }
}
