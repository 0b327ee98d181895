/*
 * Holds one method's record: its ID, name, call count, trace data length and IL size.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Common.Collector
{
    [ComVisible(true)]
    public struct MethodData
    {
        public UInt32 id;

        public string name;

        public Int32 numberOfCalls;

        public Int64 dataTraceLen;

        public Int32 ILSize;
    }
}
