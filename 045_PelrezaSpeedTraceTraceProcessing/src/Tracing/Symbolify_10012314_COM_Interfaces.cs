/*
 * Declares COM interop interfaces through which managed code calls native symbol reader and symbol
 * server objects to get readers for symbol files, method names, scopes and search settings. Each
 * interface is IUnknown-based, so the runtime maps its methods to vtable slots in declaration
 * order after the IUnknown methods. The order, count and signatures of members must therefore
 * match the native layout exactly. Members marked PreserveSig return the native HRESULT as an int,
 * while the others turn a failing HRESULT into an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;


namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	#region Symbol Server Goo

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("809c652e-7396-11d2-9771-00a0c9b4d50c")]
    interface ISymbolBinder
    {
        /// <summary>
        /// Occupies the first slot after IUnknown so that GetReaderForFile binds to the second;
        /// removing or moving it shifts every later call onto the wrong native method.
        /// </summary>
        void stub1();

        void GetReaderForFile([In][MarshalAs(UnmanagedType.LPWStr)] string fileName,
                              [In] int searchPath,
                              [In] ref Guid corSymReaderInterfaceGuid,
                              [MarshalAs(UnmanagedType.IUnknown)] out object InterfaceFoundOnFileGUID);
    }

    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("28AD3D43-B601-4d26-8A1B-25F9165AF9D7")]
    interface ISymbolDocument : ISymbolBinderBase, ISymbolBinderBase2
    {
        /// <summary>
        /// With PreserveSig a failure is not thrown, so the caller must check the returned int
        /// itself and use reader only when it signals success.
        /// </summary>
        [PreserveSig]
        int GetReaderForFile(IntPtr importer,
                             [MarshalAs(UnmanagedType.LPWStr)] string fileName,
                             [MarshalAs(UnmanagedType.LPWStr)] string searchPath,
                             [MarshalAs(UnmanagedType.Interface)] out ISymUnmanagedReader reader);

        [PreserveSig]
        int GetReaderFromStream(IntPtr importer,
                                IStream stream,
                                [MarshalAs(UnmanagedType.Interface)] out ISymUnmanagedReader reader);

        [PreserveSig]
        int GetReaderForFile2(IntPtr importer,
                              [MarshalAs(UnmanagedType.LPWStr)] string fileName,
                              [MarshalAs(UnmanagedType.LPWStr)] string searchPath,
                              int searchPolicy,
                              [MarshalAs(UnmanagedType.Interface)] out ISymUnmanagedReader reader);

        [PreserveSig]
        int GetReaderFromCallback(IntPtr importer,
                                  [MarshalAs(UnmanagedType.LPWStr)] string fileName,
                                  [MarshalAs(UnmanagedType.LPWStr)] string searchPath,
                                  int searchPolicy,
                                  [MarshalAs(UnmanagedType.IUnknown)] object callback,
                                  [MarshalAs(UnmanagedType.Interface)] out ISymUnmanagedReader reader);
    }

    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("48B25ED8-5BAD-41bc-9CEE-CD62FABC74E9")]
    interface ISymbolMethod
    {
        /// <summary>
        /// szName must be created with room for cchName characters; pcchName receives the length
        /// reported by the native side, which can size a second call.
        /// </summary>
        void GetName(int cchName, out int pcchName, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szName);
        void GetRootScope(out object scope);
        void GetSequencePoints(int cPoints, out int pcPoints, byte[] lines);
    }

    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("969708D2-05E5-4861-A3B0-96E473CDF63F")]
    interface ISymbolNamespace
    {
        void _VtblGap1_2();
    }

    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("F8B3534A-A46B-4980-B520-BEC4ACEABA8F")]
    interface ISymbolReader
    {
        void GetUserEntryPoint(out int pToken);

        void GetSymbolStoreFileName(int cchName, out int pcchName, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szName);

        void GetDocumentCount(out int pCount);
    }

    [ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("0DFF7289-54F8-11d3-BD28-0000F80849BD")]
	interface ISymbolScope
	{
		void GetName(int cchName, out int pcchName, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szName);

		/// <summary>
		/// The caller allocates children with at least cChildren elements; pcChildren receives how
		/// many were reported, which may differ from the array size.
		/// </summary>
		void GetChildren(int cChildren, out int pcChildren, ISymbolScope[] children);

		void GetLocals(int cLocals, out int pcLocals, ISymbolVariable[] locals);
	}

	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("85E891DA-A631-4c76-ACA2-A44A39C46B8C")]
	interface IPdbSymbolServer
	{
		/// <summary>
		/// The StringBuilder needs capacity for the size passed in dwByteCountSymbolPath; failures
		/// are raised as exceptions because this interface has no PreserveSig members.
		/// </summary>
		void GetSymbolSearchPath(int dwFlags, int dwByteCountSymbolPath, out int pdwResult, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder bstrSymbolPath);
		void GetLoadOptions(int dwFlags, out int pLoadOptions, out int pAddrForBase, out int pAddrForBound, out int pSizeForBound, out int pMachineType);
	}

	#endregion //endof Symbol Server Goo
}
