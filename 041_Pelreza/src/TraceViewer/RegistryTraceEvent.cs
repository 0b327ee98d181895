/*
 * Holds one registry operation read from a binary trace. ReadRecord reads a fixed header of two
 * 64-bit and five 32-bit values, skips a reserved 32-bit value, and then reads UTF-16 path and
 * data strings whose byte lengths come from the header. It returns null when the stream cannot be
 * read or when any read throws. It also returns null for a record whose name matches the fallback
 * entry GetOperationName gives unknown codes, and this marks the end of the records. ThreadId and
 * RelativeTime are not set by the reader and are left for callers to fill.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TraceViewer
{
    internal class RegistryTraceEvent
    {
        private int threadId;
        private long time;
        private long operation;
        private long operationResult;
        private long duration;
        private long regPathLength;
        private long regDataLength;
        /// <summary>
        /// Status is a public field that ReadRecord fills straight from the record header.
        /// </summary>
        public uint Status = 0;
        private string regPath;
        private string regData;
        private long relativeTime;

        public RegistryTraceEvent()
        {}

        public int ThreadId
        {
            get { return threadId; }
            set { threadId = value; }
        }

        public long Time
        {
            get { return time; }
            set { time = value; }
        }

        public long Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        public long OperationResult
        {
            get { return operationResult; }
            set { operationResult = value; }
        }

        public long Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public long RegPathLength
        {
            get { return regPathLength; }
            set { regPathLength = value; }
        }

        public long RegDataLength
        {
            get { return regDataLength; }
            set { regDataLength = value; }
        }

        public string RegPath
        {
            get { return regPath; }
            set { regPath = value; }
        }

        public string RegData
        {
            get { return regData; }
            set { regData = value; }
        }

        public string OperationName
        {
            // The cast to uint turns a negative code into a large value, so it falls through to
            // the fallback name.
            get{ return GetOperationName( ( uint ) Operation ); }
        }

        public static RegistryTraceEvent ReadRecord( BinaryReader reader )
        {
            // Only CanRead is checked here; an exhausted stream shows up as a throw in the reads
            // below, which is caught and turned into null.
            if ( false == reader.BaseStream.CanRead )
                return null;

            try
            {
                // Object initializers run in order, so this is the on-disk layout: Time 8 bytes,
                // Duration 8, Operation 4, path length 4, data length 4, Status 4 and result 4, 36
                // bytes in all.
                RegistryTraceEvent record = new RegistryTraceEvent()
                {
                    Time = reader.ReadInt64(),
                    Duration = reader.ReadInt64(),
                    Operation = reader.ReadInt32(),
                    RegPathLength = reader.ReadInt32(),
                    RegDataLength = reader.ReadInt32(),
                    Status = reader.ReadUInt32(),
                    OperationResult = reader.ReadUInt32()
                };

                // An unknown operation code is taken as the end of the record stream; the
                // EndOfStreamException is caught below, so the caller receives null.
                if ( record.OperationName == StringTable.ReadString( 6079 ) )
                    throw new EndOfStreamException();

                // These four bytes are read and discarded so the reader sits on the first byte of
                // the path.
                uint reserved = reader.ReadUInt32();

                // The lengths count bytes, not characters, so a 12-byte path decodes to a
                // 6-character UTF-16 string.
                if ( record.RegPathLength > 0 )
                {
                    int pathLength = Math.Min( ( int ) record.RegPathLength, int.MaxValue );
                    byte[] pathBytes = new byte[ record.RegPathLength ];
                    reader.Read( pathBytes, 0, ( int ) record.RegPathLength );
                    record.RegPath = System.Text.Encoding.Unicode.GetString( pathBytes, 0, pathLength );
                }
                else
                    record.RegPath = "";

                if ( record.RegDataLength > 0 )
                {
                    int dataLength = Math.Min( ( int ) record.RegDataLength, int.MaxValue );
                    byte[] dataBytes = new byte[ record.RegDataLength ];
                    int bytesRead = reader.Read( dataBytes, 0, ( int ) record.RegDataLength );
                    record.RegData = System.Text.Encoding.Unicode.GetString( dataBytes, 0, dataLength );
                }
                else
                    record.RegData = "";

                return record;
            }
            catch { }

            return null;
        }

        internal static string GetOperationName( uint operation )
        {
            // Codes 1 through 20 each map to their own entry; the numbers are byte offsets into
            // StringTable.Pool, not sequential string ids.
            switch ( operation )
            {
                case 1:
                    return StringTable.ReadString( 6094 );
                case 2:
                    return StringTable.ReadString( 6121 );
                case 3:
                    return StringTable.ReadString( 6150 );
                case 4:
                    return StringTable.ReadString( 6175 );
                case 5:
                    return StringTable.ReadString( 6196 );
                case 6:
                    return StringTable.ReadString( 6223 );
                case 7:
                    return StringTable.ReadString( 6250 );
                case 8:
                    return StringTable.ReadString( 6281 );
                case 9:
                    return StringTable.ReadString( 6306 );
                case 10:
                    return StringTable.ReadString( 6343 );
                case 11:
                    return StringTable.ReadString( 6366 );
                case 12:
                    return StringTable.ReadString( 6391 );
                case 13:
                    return StringTable.ReadString( 6416 );
                case 14:
                    return StringTable.ReadString( 6445 );
                case 15:
                    return StringTable.ReadString( 6472 );
                case 16:
                    return StringTable.ReadString( 6507 );
                case 17:
                    return StringTable.ReadString( 6536 );
                case 18:
                    return StringTable.ReadString( 6561 );
                case 19:
                    return StringTable.ReadString( 6590 );
                case 20:
                    return StringTable.ReadString( 6613 );
            }
            // Every other code returns the fallback entry, which is the same string ReadRecord
            // compares against to detect the end of the records.
            return StringTable.ReadString( 6079 );
        }

        public long RelativeTime
        {
            get { return relativeTime; }
            set { relativeTime = value; }
        }
    }
}
