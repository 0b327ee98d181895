using System;
using System.Runtime.InteropServices;

namespace Metadata
{
    /// <summary>
    /// Member order defines the COM vtable layout, so methods must not be reordered, inserted or
    /// removed. Each returns the native HRESULT as an int instead of throwing, so callers must
    /// check it.
    /// </summary>
    [Guid("BA3FEE4C-ECB9-4e41-83B7-183FA41CD859")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IMetadataWriter
    {
        /// <summary>
        /// Strings are marshalled as null-terminated UTF-16, so an embedded null character
        /// truncates the name on the native side.
        /// </summary>
        int SetModuleName([MarshalAs(UnmanagedType.LPWStr)] string name);

        int DefineNamedValue([MarshalAs(UnmanagedType.LPWStr)] string valueName, int value);

        int AddReference([MarshalAs(UnmanagedType.Interface)] object reference, int value);

        int GetTokenInfo(int token, out int info);

        /// <summary>
        /// The argument types array has no size parameter, so the native side must learn its length
        /// some other way than from this declaration.
        /// </summary>
        int DefineMethodSignature([MarshalAs(UnmanagedType.LPWStr)] string signatureName, int attributes, int returnType, [MarshalAs(UnmanagedType.LPArray)] int[] argumentTypes, out int signatureToken);

        int DefineMethodSignatureEx([MarshalAs(UnmanagedType.LPWStr)] string signatureName, int attributes, int returnType, [MarshalAs(UnmanagedType.LPArray)] int[] argumentTypes, int options, out int signatureToken);

        int SetAssemblyOwner([MarshalAs(UnmanagedType.IUnknown)] object assemblyOwner);

        /// <summary>
        /// SizeParamIndex is zero-based. Index 4 is dataLength, so the marshaller copies dataLength
        /// bytes of data, and dataLength must not exceed data.Length.
        /// </summary>
        int WriteBlobRecord(int parent, [MarshalAs(UnmanagedType.LPWStr)] string name, int startValue, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] data, int dataLength, int endValue, int extent, out int recordToken);

        int ResolveToken(int parent, int memberToken, int resolutionScope);

        int FindMemberByName(int typeToken, [MarshalAs(UnmanagedType.LPWStr)] string name, out int resultToken);

        /// <summary>
        /// Index 2 points to bufferLength, which tells the marshaller how many bytes of buffer to
        /// pass.
        /// </summary>
        int DefineCustomAttribute([MarshalAs(UnmanagedType.Interface)] INativeTextReader reader, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] buffer, int bufferLength, [MarshalAs(UnmanagedType.Interface)] ISymbolBinder binder, int attributeKind, [MarshalAs(UnmanagedType.Interface)] IRecordStore store, out int resultToken);

        int LookupTypeRef(int scope, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] data, int dataLength, out int resultRef);

        int DefineCustomAttributeBlob([MarshalAs(UnmanagedType.Interface)] INativeTextReader reader, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] buffer, int bufferLength, [MarshalAs(UnmanagedType.Interface)] ISymbolBinder binder, int blobKind, [MarshalAs(UnmanagedType.Interface)] IRecordStore store, int blobFlags, out int resultRef);

        int DefineEventRecord(int parent, [MarshalAs(UnmanagedType.LPWStr)] string eventName, int memberFlags, int memberType, int firstAccessor, int secondAccessor, int thirdAccessor, [MarshalAs(UnmanagedType.LPArray)] int[] extraTokens, out int eventToken);

        /// <summary>
        /// Values are 64-bit, and valueCount is passed separately from the array.
        /// </summary>
        int SetConstantList(int parent, int constantKind, [MarshalAs(UnmanagedType.LPArray)] long[] values, int valueCount);

        int CloseScope(int parent);

        int SetFieldData(int itemToken, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] fieldData, int fieldDataLength);

        int GetFieldCount(int itemToken);

        /// <summary>
        /// destination is filled in place. Only the first bytesRead bytes are meaningful, and
        /// destinationLength must not exceed destination.Length.
        /// </summary>
        int ReadBlobData(int itemToken, int offset, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] destination, int destinationLength, out int bytesRead);

        int CompareRanges(int scopeToken, int otherToken);

        /// <summary>
        /// Index 1 is inputLength. Passing a length larger than the array is not allowed.
        /// </summary>
        int ComputeHash([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] input, int inputLength, out int hash);

        int GetNamespaceId([MarshalAs(UnmanagedType.LPWStr)] string name, out int namespaceId);

        int SetParentScope(int parentScope, int itemToken);

        int ComputeChecksum([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] input, int inputLength, out int checksum);

        /// <summary>
        /// handle is a raw pointer-sized value. The marshaller does not track its lifetime.
        /// </summary>
        int SetHandleValue(IntPtr handle, int handleValue);

        int QueryAssemblyRef([MarshalAs(UnmanagedType.LPWStr)] string assemblyName, int queryFlags, out int assemblyRef);

        int ReleaseHandle(int handleId);

        int SetRange(int scopeToken, int startValue, int endValue, int extent);

        int DefineProperty(int parent, int attributes, int returnType, [MarshalAs(UnmanagedType.LPArray)] int[] argumentTypes);

        int DefinePropertyEx(int propertyToken, int memberFlags, int memberType, int firstAccessor, int secondAccessor, int thirdAccessor, [MarshalAs(UnmanagedType.LPArray)] int[] extraTokens);

        /// <summary>
        /// Same parameter layout as ReadBlobData. Index 3 is destinationLength.
        /// </summary>
        int ReadBlobEx(int itemToken, int offset, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] destination, int destinationLength, out int bytesRead);

        int SetLocalName(int itemToken, int slot, [MarshalAs(UnmanagedType.LPWStr)] string localName, int localFlags);

        int RenameLocal(int itemToken, int slot, [MarshalAs(UnmanagedType.LPWStr)] string localName, int localFlags);

        int GetScopeCount(int itemToken);

        int OpenScopeBlob(int handleId, int scopeKind, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] scopeData, int scopeDataLength, out int scopeHandle);

        int WriteScopeBlob(int scopeHandle, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] scopeData, int scopeDataLength);

        /// <summary>
        /// Two length-prefixed arrays: data is sized by index 4 (dataLength) and blob by index 7
        /// (blobLength).
        /// </summary>
        int DefineMethodBody(int parent, [MarshalAs(UnmanagedType.LPWStr)] string name, int bodyFlags, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] data, int dataLength, int blobType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] blob, int blobLength, out int recordToken);

        /// <summary>
        /// Same array layout as DefineMethodBody. extraTokens has no size parameter.
        /// </summary>
        int DefineMethodBodyEx(int parent, [MarshalAs(UnmanagedType.LPWStr)] string methodName, int methodFlags, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] input, int inputLength, int blobType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] extraBlob, int blobLength, int localCount, int stackSize, [MarshalAs(UnmanagedType.LPArray)] int[] extraTokens, out int methodToken);

        /// <summary>
        /// Index 6 is blobLength, the last input before the out token.
        /// </summary>
        int DefineSignatureRecord(int scopeToken, int ownerKind, [MarshalAs(UnmanagedType.LPWStr)] string name, int encoding, int blobType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] byte[] blob, int blobLength, out int signatureRecord);

        int ReadRecord(int recordId, int bodyFlags, int blobType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] blob, int blobLength);

        int WriteRecord(int targetRecord, int methodFlags, int blobType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] blob, int blobLength, int localCount, int stackSize, [MarshalAs(UnmanagedType.LPArray)] int[] extraTokens);

        /// <summary>
        /// Index 5 is blobLength. Both encoding and blobType come before the blob itself.
        /// </summary>
        int SetDocumentUrl(int documentToken, [MarshalAs(UnmanagedType.LPWStr)] string name, int encoding, int blobType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] blob, int blobLength);

        int GetDocuments(int handleId, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] SourceLocation[] locations, int capacity, out int count);

        int SetOwner([MarshalAs(UnmanagedType.IUnknown)] object binder);

        /// <summary>
        /// Three sized arrays: buffer uses index 2, signature uses index 5 (dataLength) and
        /// metadata uses index 9 (metadataLength).
        /// </summary>
        int OpenMethodDebug([MarshalAs(UnmanagedType.Interface)] INativeTextReader reader, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] buffer, int bufferLength, [MarshalAs(UnmanagedType.Interface)] ISymbolBinder symbolBinder, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] signature, int dataLength, [MarshalAs(UnmanagedType.Interface)] IRecordStore store, [MarshalAs(UnmanagedType.Interface)] IMetadataWriter writer, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 9)] byte[] metadata, int metadataLength, out int debugToken);

        int CheckRange(int scopeToken, int extent);

        int MatchKind(int recordId, int otherToken);

        /// <summary>
        /// context is passed as a plain IUnknown, so any COM object can be supplied here.
        /// </summary>
        int InitializeSymbols([MarshalAs(UnmanagedType.Interface)] ISymbolBinder binder, [MarshalAs(UnmanagedType.Interface)] IOffsetTranslator translator, [MarshalAs(UnmanagedType.IUnknown)] object context);

        int ResetState();
    }
}
