/*
 * COM import of an IUnknown-based interface. Its CoClass lets `new IComTextReader()` create
 * ComTextReaderClass.
 */
using System;
using System.Runtime.InteropServices;

namespace Metadata
{
    [ComImport]
    [Guid("0DFF7289-54F8-11d3-BD28-0000F80849BD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [CoClass(typeof(ComTextReaderClass))]
    public interface IComTextReader
    {
        /// <summary>
        /// SizeParamIndex 0 makes the marshaler size each array from the count argument.
        /// </summary>
        int ReadChars(int count, out int read, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] char[] buffer);

        int ReadPointers(int count, out int read, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pointers);

        int ReadPointerBlock(int count, out int read, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pointers);
    }
}
