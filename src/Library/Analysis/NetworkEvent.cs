/*
 * Holds one captured network call and parses it from a binary event stream. ReadNetworkEvent reads
 * a fixed header whose layout depends on a leading version word, then an optional payload.
 * Sockaddr2Adr turns the two raw socket-address buffers into text. The virtual GetOperationName
 * maps the operation code to a name, and subclasses replace it; OperationString, IsGzipCompressed
 * and the parser's rejection of unnamed codes all rest on that mapping. Any failure inside the
 * parser, including a short read, ends in a null return rather than an exception.
 */
using System;
using System.Text;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.Common;
using System.Runtime.InteropServices;

namespace Analysis
{
    class NetworkEvent
    {
        long m_time;
        public long Time { get { return m_time; } set { m_time = value; } }

        long m_operation;
        public long Operation { get { return m_operation; } set { m_operation = value; } }

        long m_lengthWritten;
        public long Length { get { return m_lengthWritten; } set { m_lengthWritten = value; } }

        long m_duration;
        public long Duration { get { return m_duration; } set { m_duration = value; } }

        string m_remoteAddress;
        public string RemoteAddress { get { return m_remoteAddress; } set { m_remoteAddress = value; } }

        string m_localAddress;
        public string LocalAddress { get { return m_localAddress; } set { m_localAddress = value; } }

        byte[] m_data;
        public byte[] Data { get { return m_data; } set { m_data = value; } }

        string m_dataString;
        public string DataString { get { return m_dataString; } set { m_dataString = value; } }

        /// <summary>
        /// Prefixes the operation name with "GZIP " when the payload text ends, in any letter case,
        /// with "gzip" followed by CRLF CRLF. Unlike IsGzipCompressed, it applies this test to
        /// every operation code.
        /// </summary>
        public string OperationString
        {
            get
            {
                string result = GetOperationName();
                string data = DataString;
                if (data != null && data.ToLowerInvariant().EndsWith("gzip\r\n\r\n"))
                {
                    return "GZIP " + result;
                }
                return result;
            }
        }
        /// <summary>
        /// Uses the same payload-ending test as OperationString, except that operation code 1 is
        /// never reported as compressed and a missing payload gives false.
        /// </summary>
        public bool IsGzipCompressed()
        {
            if (Operation == 1)
                return false;
            string data = DataString;
            if (data == null)
                return false;
            if (!data.ToLowerInvariant().EndsWith("gzip\r\n\r\n"))
            {
                return false;
            }

            return true;
        }

        public long ThreadId { get; set; }

        SiteInfo m_siteInfo;
        public SiteInfo StackSite { get { return m_siteInfo; } set { m_siteInfo = value; } }

        public DateTime AbsoluteTime { get; internal set; }
        public long RequestId { get; private set; }

        /// <summary>
        /// ReadNetworkEvent fills each of these raw buffers with 28 bytes and then converts them
        /// into LocalAddress and RemoteAddress.
        /// </summary>
        private byte[] m_localAddr = new byte[30];
        private byte[] m_remoteAddr = new byte[30];
        public uint processId;
        public int dataLength;
        public int ErrorCode { get; set; }

        /// <summary>
        /// Codes 1 and 6 are the only ones counted as non-transport here; SslEvent overrides this
        /// so that all of its operations count.
        /// </summary>
        public virtual bool IsTransportOperation
        {
            get
            {
                return (Operation != 1 &&
                        Operation != 6);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the stream is unreadable, a field cannot be read,
        /// the operation code has no name, or the payload is shorter than its declared length.
        /// </summary>
        public static NetworkEvent ReadNetworkEvent(System.IO.BinaryReader reader)
        {
            if (!reader.BaseStream.CanRead)
                return null;
            try
            {
                NetworkEvent result = new NetworkEvent();
                long ticksLower = reader.ReadUInt32();
                long ticksUpper = reader.ReadUInt32();
                uint version = 1;
                // A first word above 20 is taken as the low half of a version 1 timestamp.
                // Otherwise the word is the version and the timestamp is the next two words. For a
                // first word of 3, the time is word 2 plus word 3 shifted left by 32, and both
                // ThreadId and RequestId are read later.
                if (ticksLower > 20)
                {
                    result.Time = ticksLower + (ticksUpper << 32);
                }
                else
                {
                    version = (uint)ticksLower;
                    long secondsUpper = reader.ReadUInt32();
                    result.Time = ticksUpper + (secondsUpper << 32);
                }

                result.Operation = reader.ReadInt32();
                // An unnamed operation code throws into the outer catch, so the whole record
                // yields null.
                if (result.OperationString == "Unknown")
                    throw new System.IO.EndOfStreamException();
                result.Length = reader.ReadInt32();
                result.Duration = reader.ReadInt64();
                result.processId = reader.ReadUInt32();
                reader.Read(result.m_localAddr, 0, 28);
                int test = reader.Read(result.m_remoteAddr, 0, 28);
                result.dataLength = reader.ReadInt32();
                result.ErrorCode = reader.ReadInt32();

                // Version 1 records stop after ErrorCode. Version 2 adds the thread id, and
                // version 3 or later also adds the request id.
                if (version > 1)
                {
                    result.ThreadId = reader.ReadInt64();
                }
                if (version >= 3)
                {
                    result.RequestId = reader.ReadInt64();
                }

                // A zero or negative length leaves Data and DataString null.
                if (result.dataLength > 0)
                {
                    try
                    {
                        int length = result.dataLength;
                        // Fewer bytes than requested means the record is truncated, and it is rejected.
                        byte[] data = reader.ReadBytes(result.dataLength);
                        if (data.Length < length)
                            return null;

                        result.Data = data;
                        // ASCII decoding turns every byte above 127 into '?', so DataString is
                        // only a readable view; Data keeps the exact bytes.
                        result.DataString = Encoding.ASCII.GetString(data, 0, length);
                    }
                    catch { return null; }
                }

                // Conversion runs only after the whole record has been read. A failed conversion
                // therefore gives "<>" text instead of discarding the record.
                result.LocalAddress = Sockaddr2Adr(result.m_localAddr);
                result.RemoteAddress = Sockaddr2Adr(result.m_remoteAddr);

                return result;
            }
            catch { return null; }
        }

        /// <summary>
        /// The buffer is pinned so its address stays fixed while the helper reads the sockaddr
        /// through a pointer. The handle is freed in finally on both the success and failure paths.
        /// </summary>
        private static string Sockaddr2Adr(byte[] sa)
        {
            GCHandle SockaddrBufferHandle = GCHandle.Alloc(sa, GCHandleType.Pinned);
            try
            {
                return Pelreza.Common.ConversionHelper.ConvertSockAddrPtrToIPAddress(SockaddrBufferHandle.AddrOfPinnedObject()).ToString();
            }
            catch (Exception)
            {
                return "<>";
            }
            finally
            {
                SockaddrBufferHandle.Free();
            }
        }

        /// <summary>
        /// Operation is cast to uint, so a negative code becomes a large value and falls to
        /// "Unknown", as does any code outside 97 to 108.
        /// </summary>
        protected virtual string GetOperationName()
        {
            switch ((uint)Operation)
            {
                case 97:
                    return "recv";
                case 98:
                    return "recvFrom";
                case 99:
                    return "send";
                case 100:
                    return "sendto";
                case 101:
                    return "WSARecvMsg";
                case 102:
                    return "WSARecv";
                case 103:
                    return "WSARecvFrom";
                case 104:
                    return "WSASend";
                case 105:
                    return "WSASendTo";
                case 106:
                    return "WSASendMsg";
                case 107:
                    return "connect";
                case 108:
                    return "ConnectEx";
                default:
                    return "Unknown";
            }
        }
    }
}
