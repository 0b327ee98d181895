using System.Diagnostics.SymbolStore;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Metadata
{
    /// <summary>
    /// Vtable order must match the native interface. These methods return void, so a failing
    /// HRESULT becomes an exception.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("E502D2DD-8671-4338-8F2A-FC08229628C4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDebugInfoWriter
    {
        void WriteStream(IStream stream, [MarshalAs(UnmanagedType.LPArray)] StreamRecord[] records, int recordCount);

        void GetSourceOffset(SymbolToken token, out int offset);

        /// <summary>
        /// [In, Out] copies the ranges array back to managed code after the call. rangeCount (index
        /// 1) sets how many elements are marshalled, and actualCount reports how many were used.
        /// </summary>
        void SetSourceRange(SymbolToken token, int rangeCount, [In] [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] SourceRange[] ranges, out int actualCount);
    }
}
