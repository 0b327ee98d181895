/*
 * Binds by Guid to a native COM object that reports its version, its domains, loaded assemblies,
 * handles and the source ranges of blocks.
 */
namespace Metadata {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// For an IUnknown-based ComImport interface, member order fixes the native vtable slots, so
    /// members must not be reordered, inserted or removed. Without PreserveSig, each native method
    /// returns an HRESULT, a failure becomes an exception, and the declared return value comes from
    /// a trailing out parameter.
    /// </summary>
    [Guid("B62B923C-B500-3158-A543-24F307A8B7E1")]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface INativeAssemblyLoader {
        
        int GetVersionMajor();
        
        int GetVersionMinor();
        
        [return: MarshalAs(UnmanagedType.Interface)]
        INativeDomain GetDefaultDomain();
        
        [return: MarshalAs(UnmanagedType.Interface)]
        INativeDomain GetDomain(int index);
        
        int LoadAssembly([MarshalAs(UnmanagedType.Interface)] ISourceNameReader reader, int line, int column);
        
        /// <summary>
        /// SizeParamIndex 3 points at capacity, so results holds capacity entries; count tells how
        /// many were filled.
        /// </summary>
        int LoadAssemblyWithEvidence([MarshalAs(UnmanagedType.Interface)] ISourceNameReader reader, int line, int column, int capacity, out int count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)] int[] results);
        
        int GetHandles(int capacity, out int count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] System.IntPtr[] handles);
        
        [return: MarshalAs(UnmanagedType.Interface)]
        IComTextReader GetEnvironment();
        
        bool TryGetPair([MarshalAs(UnmanagedType.LPArray, SizeConst=2)] System.IntPtr[] handles, [MarshalAs(UnmanagedType.LPArray, SizeConst=2)] int[] startLines, [MarshalAs(UnmanagedType.LPArray, SizeConst=2)] int[] endLines);
        
        /// <summary>
        /// Every array here is sized by capacity (parameter 0), and the arrays are read in parallel
        /// up to count.
        /// </summary>
        int QueryBlocks(int capacity, out int count, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] int[] offsets, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] System.IntPtr[] handles, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] int[] startLines, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] int[] endLines, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] int[] startColumns, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] int[] endColumns);
    }
}
