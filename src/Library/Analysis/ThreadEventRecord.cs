/*
 * Plain data holders for events captured by the runtime analyzer: thread events, file operations
 * and memory operations, each carrying a stack site, timing and optional raw bytes. Almost every
 * member is a field with a pass-through property. The few members with logic turn numeric
 * operation codes into names or flags, lazily parse a thread id, or format an address range.
 * EventSnapshot, MemoryBlock and MemoryBlockGroup each have a constructor that copies selected
 * members from an existing record, so the new object starts with the source's values for exactly
 * those members. No state is shared between instances.
 */
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using System;
using System.Collections.Generic;

namespace Analysis
{
    /// <summary>
    /// One thread event: a relative Time, a string thread id with a lazily parsed numeric form, a
    /// message, stack site, duration, operation code, wall-clock time and raw bytes. AbsoluteTime
    /// and Data can only be set from inside this assembly.
    /// </summary>
    internal sealed class ThreadEventRecord
    {
        /// <summary>
        /// Held as a double, unlike the long Time of FileEventRecord.
        /// </summary>
        private double time;

        private string threadID;

        /// <summary>
        /// Cache for NumericThreadId; zero means the string id has not been parsed yet.
        /// </summary>
        private long numericThreadId;

        private string message;

        private SiteInfo stackSite;

        private long duration;

        private long operation;

        private DateTime absoluteTime;

        private byte[] data;

        public double Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }

        public string ThreadID
        {
            get
            {
                return threadID;
            }
            set
            {
                threadID = value;
            }
        }

        /// <summary>
        /// Parses ThreadID through CommonTools.ParseThreadId on the first read and keeps the
        /// result. A parsed value of zero is not retained, so the parse repeats on every read.
        /// Changing ThreadID after a nonzero result has been cached does not update this value.
        /// </summary>
        public long NumericThreadId
        {
            get
            {
                if (numericThreadId == 0L)
                {
                    numericThreadId = CommonTools.ParseThreadId(ThreadID);
                }
                return numericThreadId;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public SiteInfo StackSite
        {
            get
            {
                return stackSite;
            }
            set
            {
                stackSite = value;
            }
        }

        public long Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }

        public long Operation
        {
            get
            {
                return operation;
            }
            set
            {
                operation = value;
            }
        }

        public DateTime AbsoluteTime
        {
            get
            {
                return absoluteTime;
            }
            internal set
            {
                absoluteTime = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
            internal set
            {
                data = value;
            }
        }
    }

    /// <summary>
    /// One file operation: an operation code, error code, duration, byte length, file name, time,
    /// thread id and stack, plus the transferred bytes both raw and as text.
    /// </summary>
    internal sealed class FileEventRecord
    {
        private int errorCode;

        private long operation;

        private long duration;

        private long length;

        private string fileName;

        private long time;

        private ThreadInfo threadStackInfo;

        private SiteInfo stackSite;

        private string dataString;

        private byte[] data;

        private long threadId;

        private DateTime absoluteTime;

        public int ErrorCode
        {
            get
            {
                return errorCode;
            }
            set
            {
                errorCode = value;
            }
        }

        public long Operation
        {
            get
            {
                return operation;
            }
            set
            {
                operation = value;
            }
        }

        public long Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }

        public long Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public long Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }

        /// <summary>
        /// Derived on every read from Operation, so it follows any later change to Operation.
        /// </summary>
        public string OperationName
        {
            get
            {
                return FileOperationToName(Operation);
            }
        }

        /// <summary>
        /// Subtracts one before matching, so operation 1 is CreateFile and operation 5 is
        /// WriteFile. Codes 9, 18, 19 and 20, and anything outside 1 to 25, fall through to
        /// Unknown.
        /// </summary>
        public static string FileOperationToName(long operation)
        {
            switch (operation - 1)
            {
                case 0:
                    return "CreateFile";
                case 1:
                    return "ReadFileEx";
                case 2:
                    return "ReadFile";
                case 3:
                    return "WriteFileEx";
                case 4:
                    return "WriteFile";
                case 5:
                    return "CloseHandle";
                case 6:
                    return "DeleteFile";
                case 7:
                    return "MoveFile";
                case 9:
                    return "MapViewOfFile";
                case 10:
                    return "MapViewOfFileEx";
                case 11:
                    return "MapViewOfFileExNuma";
                case 12:
                    return "UnmapViewOfFile";
                case 13:
                    return "LockFile";
                case 14:
                    return "UnlockFile";
                case 15:
                    return "EncryptFile";
                case 16:
                    return "DecryptFile";
                case 20:
                    return "CreateFileMapping";
                case 21:
                    return "OpenFileMapping";
                case 22:
                    return "CreateDirectory";
                case 23:
                    return "RemoveDirectory";
                case 24:
                    return "SetCurrentDirectory";
                default:
                    return "Unknown";
            }
        }

        internal ThreadInfo ThreadStackInfo
        {
            get
            {
                return threadStackInfo;
            }
            set
            {
                threadStackInfo = value;
            }
        }

        public SiteInfo StackSite
        {
            get
            {
                return stackSite;
            }
            set
            {
                stackSite = value;
            }
        }

        /// <summary>
        /// True for the codes the name table maps to reads, writes and views: 2 to 5 (ReadFileEx,
        /// ReadFile, WriteFileEx, WriteFile), 10 to 12 (MapViewOfFile, MapViewOfFileEx,
        /// MapViewOfFileExNuma) and 21 (CreateFileMapping). CreateFile (1), UnmapViewOfFile (13)
        /// and all other codes give false.
        /// </summary>
        public bool IsDataAccess
        {
            get
            {
                if (Operation >= 2 && Operation < 6)
                {
                    return true;
                }
                if ((Operation >= 10 && Operation <= 12) || Operation == 21L)
                {
                    return true;
                }
                return false;
            }
        }

        public string DataString
        {
            get
            {
                return dataString;
            }
            set
            {
                dataString = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public long ThreadId
        {
            get
            {
                return threadId;
            }
            set
            {
                threadId = value;
            }
        }

        public DateTime AbsoluteTime
        {
            get
            {
                return absoluteTime;
            }
            internal set
            {
                absoluteTime = value;
            }
        }
    }

    /// <summary>
    /// Copy of an EventBase taken at construction. Only timestamp, StackSite, threadId and duration
    /// are copied from the source, so later reassignments of those members on the source are not
    /// seen. The sequence field is not set here and stays zero until a caller assigns it.
    /// </summary>
    internal sealed class EventSnapshot : EventBase
    {
        public long sequence;

        public EventSnapshot(EventBase rt)
        {
            timestamp = rt.timestamp;
            StackSite = rt.StackSite;
            threadId = rt.threadId;
            duration = rt.duration;
        }
    }

    /// <summary>
    /// One memory operation or region: an operation code, start address, size, stack site, running
    /// total in use, region offset, shared flag, a Count and a Position.
    /// </summary>
    internal class MemoryBlock
    {
        public bool isShared;

        private long totalInUse;

        public long regionOffset;

        private uint operationType;

        private long size;

        private SiteInfo stackSite;

        private ulong memPointerAddress;

        private int count;

        private long position;

        /// <summary>
        /// Count starts at 1 for a block made through this constructor.
        /// </summary>
        public MemoryBlock()
        {
            Count = 1;
        }

        /// <summary>
        /// Copies the operation code, address, region offset, shared flag, total in use, stack site
        /// and size. Count and Position are not copied and this constructor does not chain to the
        /// default one, so a copy starts with Count 0 and Position 0.
        /// </summary>
        public MemoryBlock(MemoryBlock rt)
        {
            opType = rt.opType;
            MemPointerAddress = rt.MemPointerAddress;
            regionOffset = rt.regionOffset;
            isShared = rt.isShared;
            TotalInUse = rt.TotalInUse;
            StackSite = rt.StackSite;
            Size = rt.Size;
        }

        public long TotalInUse
        {
            get
            {
                return totalInUse;
            }
            set
            {
                totalInUse = value;
            }
        }

        public uint opType
        {
            get
            {
                return operationType;
            }
            set
            {
                operationType = value;
            }
        }

        public long Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public SiteInfo StackSite
        {
            get
            {
                return stackSite;
            }
            set
            {
                stackSite = value;
            }
        }

        /// <summary>
        /// True for both release codes, 23 (HeapFree) and 11 (VirtualFree); IsVirtualFree is the
        /// narrower test for 11 alone.
        /// </summary>
        public bool IsFree
        {
            get
            {
                if (opType != 23u && opType != 11u)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsVirtualAlloc
        {
            get
            {
                return opType == 10u;
            }
        }

        public bool IsVirtualFree
        {
            get
            {
                return opType == 11u;
            }
        }

        public string OperationName
        {
            get
            {
                return OperationToName(opType);
            }
        }

        /// <summary>
        /// Unlike FileOperationToName, the code is matched directly with no offset. 0 is reported
        /// as Mixed, and unlisted codes such as 21 give &lt;unknown&gt;.
        /// </summary>
        public static string OperationToName(uint operation)
        {
            switch (operation)
            {
                case 0u:
                    return "Mixed";
                case 10u:
                    return "VirtualAlloc";
                case 11u:
                    return "VirtualFree";
                case 12u:
                    return "VirtualProtect";
                case 20u:
                    return "HeapAllocate";
                case 22u:
                    return "HeapReAllocate";
                case 23u:
                    return "HeapFree";
                case 30u:
                    return "HeapCreate";
                case 31u:
                    return "HeapDestroy";
                default:
                    return "<unknown>";
            }
        }

        public ulong MemPointerAddress
        {
            get
            {
                return memPointerAddress;
            }
            set
            {
                memPointerAddress = value;
            }
        }

        /// <summary>
        /// Hex text of the address, padded to at least eight digits and lowercased; for example
        /// 0x1A2B becomes 00001a2b. Addresses wider than 32 bits print in full.
        /// </summary>
        public string AddressText
        {
            get
            {
                return MemPointerAddress.ToString("X8").ToLower();
            }
        }

        public string OperationNameLower
        {
            get
            {
                return OperationName.ToLower();
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        /// <summary>
        /// Shows the start and end of the range and the size in megabytes. For example, address
        /// 0x1000 with Size 2097152 gives 00001000-00201000, Size: 2.00 MB, with the number
        /// formatted by the current culture.
        /// </summary>
        public override string ToString()
        {
            return MemPointerAddress.ToString("x8") + "-" + (MemPointerAddress + (ulong)Size).ToString("x8") + ", Size: " + ((double)Size / 1024.0 / 1024.0).ToString("N2") + " MB";
        }

        public long Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
    }

    /// <summary>
    /// A MemoryBlock that takes its own values from one source block through the copy constructor
    /// and keeps member blocks in blocks. The list is not created here, so it is null until a
    /// caller assigns it.
    /// </summary>
    internal sealed class MemoryBlockGroup : MemoryBlock
    {
        public List<MemoryBlock> blocks;

        public MemoryBlockGroup(MemoryBlock rt)
            : base(rt)
        {
        }
    }
}
