/*
 * Internal COM binding to a native metadata scope. It reads the scope's name, its nested scopes as
 * further instances of this interface, and a list of variables.
 */
namespace Metadata {
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    
    
    [ComImport()]
    [ComVisible(false)]
    [Guid("0DFF7289-54F8-11d3-BD28-0000F80849BD")]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INativeMetadataImport {
        
        /// <summary>
        /// The caller supplies a StringBuilder able to hold bufferLength wide characters;
        /// actualLength comes back from the native side.
        /// </summary>
        void GetScopeName(int bufferLength, out int actualLength, [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder name);
        
        /// <summary>
        /// With In and Out, the caller's array of capacity slots is filled in place, and count
        /// reports how many slots were set.
        /// </summary>
        void GetNestedScopes(int capacity, out int count, [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface, SizeParamIndex = 0)] INativeMetadataImport[] scopes);
        
        void GetTokenList(int capacity, out int count, [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface, SizeParamIndex = 0)] INativeVariable[] variables);
    }
}
