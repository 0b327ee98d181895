/*
 * COM interface, reached through IUnknown, that returns an int for a given token and offset.
 */
namespace Metadata {
    using System;
    using System.Runtime.InteropServices;

    [Guid("06A3EA8B-0225-11d1-BF72-00C04FC31E12"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOffsetTranslator {
        int Translate(int token, int offset);
    }
}
