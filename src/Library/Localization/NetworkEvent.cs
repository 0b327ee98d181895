/*
 * Reads one binary trace record of a network operation into a NetworkEvent and gives it a readable
 * summary. Read decodes the fixed header, then the optional payload, and turns the two raw
 * socket-address buffers into strings through ReadAddress. The first word of the header tells an
 * older unversioned layout from newer versioned ones. Summary joins FormatDescription's name for
 * the operation code with a prefix when HasDataSuffix finds the payload ends with the table
 * suffix. Read checks Summary right after the operation code, before any payload is read, and any
 * failure while reading yields null instead of a record.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

namespace Localization
{
    /// <summary>
    /// Trace record: contains a traced operation
    /// </summary>
    class NetworkEvent
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so that only the matching properties
        /// show in watch windows.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long threadId;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int errorCode;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long time;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long operation;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long duration;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long length;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string remoteAddress;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string localAddress;
        public int DataLength;
        /// <summary>The flags word of an SSL buffer record (SslTraceRecord).</summary>
        public uint Flags { get; set; }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] data;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string dataString;
        /// <summary>
        /// Raw socket-address buffers that Read fills straight from the stream. Only the first 28
        /// bytes of each are read, so the last two bytes stay zero; ReadAddress decodes the buffers
        /// after the payload has been read.
        /// </summary>
        private byte[] localAddressBytes = new byte[30];
        private byte[] remoteAddressBytes = new byte[30];
        /// <summary>
        /// Filled from the header by Read; nothing else in this class uses it.
        /// </summary>
        public uint sequenceNumber = 0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long relativeTime;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long requestId;
        public NetworkEvent()
        {
        }
        public long ThreadId
        {
            get => threadId;
            set => threadId = value;
        }
        public int ErrorCode
        {
            get => errorCode;
            set => errorCode = value;
        }
        public long Time
        {
            get => time;
            set => time = value;
        }
        /// <summary>
        /// Operation number
        /// </summary>
        public long Operation
        {
            get => operation;
            set => operation = value;
        }
        public long Duration
        {
            get => duration;
            set => duration = value;
        }
        public long Length
        {
            get => length;
            set => length = value;
        }
        public string RemoteAddress
        {
            get => remoteAddress;
            set => remoteAddress = value;
        }
        public string LocalAddress
        {
            get => localAddress;
            set => localAddress = value;
        }
        /// <summary>
        /// Message content
        /// </summary>
        public byte[] Data
        {
            get => data;
            set => data = value;
        }
        public string DataString
        {
            get => dataString;
            set => dataString = value;
        }
        /// <summary>
        /// Returns a string describing the operation, prefixed when the data carries the suffix
        /// </summary>
        public string Summary
        {
            get
            {
                var ret = FormatDescription();
                // With the suffix present, the prefix goes in front of the name: an operation 97
                // record whose data ends with the suffix yields the prefix followed by the name
                // for 97.
                if (!HasDataSuffix())
                    return ret;
                return StringTable.ReadString(6636) + ret;
            }
        }
        /// <summary>
        /// Return true if the data string ends with the suffix
        /// </summary>
        /// <returns></returns>
        public bool HasDataSuffix()
        {
            // Operation 1 never counts as carrying the suffix, whatever its data holds.
            if (Operation == 1)
                return false;
            var data = DataString;
            if (data == null)
                return false;
            // The data is lowercased before the compare, so its case does not matter as long as
            // the table string is itself lowercase.
            if (!data.ToLowerInvariant().EndsWith(StringTable.ReadString(6647)))
                return false;
            return true;
        }
        /// <summary>
        /// The operations that carry no buffer, the two that IsSupported leaves out.
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// These are the same two codes that IsSupported rejects.
            /// </summary>
            Connect = 1,
            Disconnect = 6,
        }
        public virtual bool IsSupported
        {
            get { return Operation != 1 && Operation != 6; }
        }
        /// <summary>
        /// Read a trace record from the reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static NetworkEvent Read(System.IO.BinaryReader reader)
        {
            // A stream that cannot be read gives null at once, before any bytes are consumed.
            if (!reader.BaseStream.CanRead)
                return null;
            try
            {
                var result = new NetworkEvent();
                var vt1 = (long)reader.ReadUInt32();                  // time - low 32 bits
                var vt2 = (long)reader.ReadUInt32();                  // time - high 32 bits
                var vt = 1;                     // record version
                // A first word above 20 is taken as the low half of the time in a version 1
                // record. Otherwise that word is the version number and the time comes from the
                // next two words: a first word of 3 gives vt = 3 and time = word2 + (word3 << 32).
                if (vt1 > 20)
                    result.Time = vt1 + (vt2 << 32);
                else
                {
                    vt = (int) vt1;
                    var vt3 = (long)reader.ReadUInt32();   // time - high part shifted one field
                    result.Time = vt2 + (vt3 << 32);
                }
                result.Operation = reader.ReadInt32();
                // DataString is still null here, so Summary equals FormatDescription. An unnamed
                // code yields the fallback string, and the exception thrown for it is turned into
                // null by the catch below.
                if (result.Summary == StringTable.ReadString(6079))
                    throw new EndOfStreamException();
                result.Length = reader.ReadInt32();
                result.Duration = reader.ReadInt64();
                result.sequenceNumber = reader.ReadUInt32();
                reader.Read(result.localAddressBytes, 0, 28);
                var count = reader.Read(result.remoteAddressBytes, 0, 28);
                result.DataLength = reader.ReadInt32();
                result.ErrorCode = reader.ReadInt32();
                // The version decides the optional fields: version 2 adds ThreadId, and version 3
                // or later adds both ThreadId and RequestId.
                if (vt > 1)
                    result.ThreadId = reader.ReadInt64();
                //Request ID
                if (vt > 2)
                    result.RequestId = reader.ReadInt64();
                // A zero or negative DataLength skips the payload, leaving Data and DataString
                // null.
                if (result.DataLength > 0)// length is already read in
                {
                    int stringlength = Math.Min(result.DataLength, Int32.MaxValue);
                    var buf = new byte[result.DataLength];
                    var lenread = reader.Read(buf, 0, result.DataLength);
                    result.Data = buf;
                    // ASCII decoding turns any byte above 127 into '?', so DataString can differ
                    // from the raw bytes kept in Data.
                    result.DataString = System.Text.Encoding.ASCII.GetString(buf, 0, stringlength);
                }
                result.LocalAddress = ReadAddress(result.localAddressBytes);
                result.RemoteAddress = ReadAddress(result.remoteAddressBytes);
                return result;
            } 
            catch
            {
                // Any exception gives null, whether it comes from a stream that ends early, an
                // unnamed operation code, or a bad DataLength.
                return null;
            }
        }
        /// <summary>
        /// Read an address from an in-memory sockaddr structure.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        static string ReadAddress(byte[] bytes)
        {
            // The array is pinned so the garbage collector cannot move it while the native pointer
            // is in use. The finally block frees the handle on every path, including failure.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                var ptr = handle.AddrOfPinnedObject();
                var ep = Pelreza.Common.ConversionHelper.ConvertSockAddrPtrToIPAddress(ptr);
                return ep.ToString();
            }
            catch (Exception)
            {
                // Any conversion failure yields this table string in place of an address.
                return StringTable.ReadString(6664);
            }
            finally
            {
                handle.Free();
            }
        }
        /// <summary>
        /// Return a string describing the operation.
        /// </summary>
        protected virtual string FormatDescription()
        {
            // Only codes 97 to 108 have names; every other code maps to the same fallback string
            // that Read treats as end of stream.
            switch (Operation)
            {
                case 97:
                return StringTable.ReadString(6708);
                case 98:
                return StringTable.ReadString(6717);
                case 99:
                return StringTable.ReadString(6734);
                case 100:
                return StringTable.ReadString(6743);
                case 101:
                return StringTable.ReadString(6756);
                case 102:
                return StringTable.ReadString(6777);
                case 103:
                return StringTable.ReadString(6792);
                case 104:
                return StringTable.ReadString(6815);
                case 105:
                return StringTable.ReadString(6830);
                case 106:
                return StringTable.ReadString(6849);
                case 107:
                return StringTable.ReadString(6870);
                case 108:
                return StringTable.ReadString(6885);
            }
            return StringTable.ReadString(6079);
        }
        public long RelativeTime
        {
            get => relativeTime;
            set => relativeTime = value;
        }
        public long RequestId
        {
            get => requestId;
            // The setter is private, so only Read assigns RequestId, and it does so only for
            // records of version 3 or later.
            private set => requestId = value;
        }
    }
}
