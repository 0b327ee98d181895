using System.IO;
using System.Text;

namespace Localization
{
    /// <summary>
    /// Parses one fixed-layout binary trace record and builds its display text from the operation
    /// code and the buffer type.
    /// </summary>
    internal sealed class SslTraceRecord : NetworkEvent
    {
        /// <summary>
        /// Backing field for SSLBufferType; only Read sets it, through the private setter.
        /// </summary>
        private uint sslBufferType;

        public SslTraceRecord()
        {
        }

        public uint SSLBufferType
        {
            get
            {
                return sslBufferType;
            }
            private set
            {
                sslBufferType = value;
            }
        }

        /// <summary>
        /// Fields are read in a fixed order: an unused 32-bit value, time, operation, buffer type,
        /// length, duration, flags, data length, error code, thread id and an optional payload. Any
        /// failure, including a stream that ends inside the header, is caught and yields null
        /// rather than a partial record, so callers must treat null as no record.
        /// </summary>
        public static SslTraceRecord Read(BinaryReader reader)
        {
            if (!reader.BaseStream.CanRead)
            {
                return null;
            }
            SslTraceRecord record = new SslTraceRecord();
            try
            {
                // The leading 32-bit value is consumed only to advance the stream position; it is
                // not stored.
                reader.ReadUInt32();
                // Reading as signed and casting through ulong back to long leaves the bit pattern
                // unchanged, so Time holds the same 64 bits that were in the stream.
                ulong rawTime = (ulong)reader.ReadInt64();
                record.Time = (long)rawTime;
                record.Operation = (long)reader.ReadInt32();
                record.SSLBufferType = reader.ReadUInt32();
                // This runs before the rest of the header is read. A nonzero operation whose
                // Summary equals the pooled string that FormatDescription returns for operations
                // other than 1 and 2 makes this throw, and the outer catch turns that into a null
                // result.
                if (record.Operation != 0L && record.Summary == StringPool.GetString(6031))
                {
                    throw new EndOfStreamException();
                }
                record.Length = reader.ReadInt32();
                record.Duration = reader.ReadInt64();
                record.Flags = reader.ReadUInt32();
                record.DataLength = reader.ReadInt32();
                record.ErrorCode = reader.ReadInt32();
                record.ThreadId = reader.ReadInt64();
                // A DataLength of zero or less skips the payload, so Data and DataString are left
                // unset.
                if (record.DataLength > 0)
                {
                    try
                    {
                        int dataLength = record.DataLength;
                        // If allocating or reading the buffer throws, the catch below also returns
                        // null.
                        byte[] payload = new byte[record.DataLength];
                        // A file still being written can end inside the payload; the record is
                        // then incomplete and dropped.
                        if (reader.Read(payload, 0, record.DataLength) != record.DataLength)
                        {
                            return null;
                        }
                        record.Data = payload;
                        // Decodes the whole payload as ASCII, so bytes above 127 become '?'.
                        record.DataString = Encoding.ASCII.GetString(payload, 0, dataLength);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            catch
            {
                return null;
            }
            return record;
        }

        /// <summary>
        /// Values outside the listed cases, such as 8 to 10 or 25, return an empty string, so the
        /// description then has no name part.
        /// </summary>
        private string GetBufferTypeName()
        {
            uint sslbufferType = this.SSLBufferType;
            switch (sslbufferType)
            {
                case 4026531840u:
                    return StringPool.GetString(28935);
                case 0u:
                    return StringPool.GetString(29152);
                case 1u:
                    return StringPool.GetString(29086);
                case 2u:
                    return StringPool.GetString(29810);
                case 3u:
                    return StringPool.GetString(29343);
                case 4u:
                    return StringPool.GetString(29308);
                case 5u:
                    return StringPool.GetString(29183);
                case 6u:
                    return StringPool.GetString(29685);
                case 7u:
                    return StringPool.GetString(29638);
                case 11u:
                    return StringPool.GetString(29214);
                case 12u:
                    return StringPool.GetString(29251);
                case 13u:
                    return StringPool.GetString(29734);
                case 14u:
                    return StringPool.GetString(28972);
                case 15u:
                    return StringPool.GetString(29025);
                case 16u:
                    return StringPool.GetString(29767);
                case 17u:
                    return StringPool.GetString(28904);
                case 18u:
                    return StringPool.GetString(29888);
                case 19u:
                    return StringPool.GetString(29569);
                case 20u:
                    return StringPool.GetString(29496);
                case 21u:
                    return StringPool.GetString(29841);
                case 22u:
                    return StringPool.GetString(29384);
                case 23u:
                    return StringPool.GetString(29431);
                case 24u:
                    return StringPool.GetString(29115);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Operation 1 puts the buffer type name between two pooled strings, and operation 2 puts
        /// one pooled string before it. Any other value, including 0, gets the fixed pooled string
        /// 6031.
        /// </summary>
        protected override string FormatDescription()
        {
            long operation = this.Operation;
            if (operation == 1L)
            {
                return StringPool.GetString(29951) + this.GetBufferTypeName() + StringPool.GetString(29984);
            }
            if (operation == 2L)
            {
                return StringPool.GetString(29987) + this.GetBufferTypeName();
            }
            return StringPool.GetString(6031);
        }

        /// <summary>
        /// Returns true whatever the record's contents.
        /// </summary>
        public override bool IsSupported
        {
            get
            {
                return true;
            }
        }
    }
}
