/*
 * Decodes thread and thread-pool events from a binary trace and gives each a readable operation
 * name. ReadEvent reads one record per call from a BinaryReader, choosing between two layouts by a
 * leading Int32. It returns null when the stream is unreadable or the record cannot be read.
 * Operation codes with bit 128 set mark managed variants of the low codes, which IsManaged and
 * GetOperationName rely on.
 */
using System.IO;
using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Analysis
{
    internal sealed class ThreadEvent
    {
        long relativeTime;
        public long RelativeTime { get { return relativeTime; } set { relativeTime = value; } }
        long contextId;
        /// <summary>
        /// For operation 47, the context id and callback address read as zero, while the stored
        /// values stay as read.
        /// </summary>
        public long ContextId { get { if (Operation == 47) { return 0; } return contextId; } set { contextId = value; } }
        long callbackAddress;
        public long CallbackAddress { get { if (Operation != 47) { return callbackAddress; } return 0; } set { callbackAddress = value; } }
        int operation;
        public int Operation { get { return operation; } set { operation = value; } }
        /// <summary>
        /// Managed when the code is 127 or has bit 128 set, so 129 is managed and 1 is not. 127
        /// counts as managed even though bit 128 is clear.
        /// </summary>
        public bool IsManaged { get { bool isManaged = true; if (Operation != 127) { if ((Operation & 128) == 0) { isManaged = false; } } return isManaged; } }
        long threadId;
        public long ThreadId { get { return threadId; } set { threadId = value; } }
        /// <summary>
        /// Duration, CpuDuration, StackSite and AbsoluteTime are not filled by ReadEvent.
        /// </summary>
        public long Duration { get; set; }
        public long CpuDuration { get; set; }
        long managedThreadId;
        public long ManagedThreadId { get { return managedThreadId; } set { managedThreadId = value; } }
        long parentThreadId;
        public long ParentThreadId { get { return parentThreadId; } set { parentThreadId = value; } }
        long managedParentThreadId;
        public long ManagedParentThreadId { get { return managedParentThreadId; } set { managedParentThreadId = value; } }
        public uint ProcessorId;
        public string OperationName { get { return GetOperationName((uint)Operation); } }
        uint result;
        public uint Result { get { return result; } set { result = value; } }
        public long StackAddress;
        Pelreza.RuntimeAnalyzer.Forms.SiteInfo stackSite;
        public Pelreza.RuntimeAnalyzer.Forms.SiteInfo StackSite { get { return stackSite; } set { stackSite = value; } }
        DateTime absoluteTime;
        public DateTime AbsoluteTime { get { return absoluteTime; } internal set { absoluteTime = value; } }
        /// <summary>
        /// Returns null rather than throwing when the stream cannot be read or any read fails, so a
        /// truncated record and the end of the stream look the same to the caller. The read order
        /// fixes the record layout, and reordering any read shifts every later field.
        /// </summary>
        public static ThreadEvent ReadEvent(System.IO.BinaryReader reader, bool readAddresses)
        {
            if (reader.BaseStream.CanRead)
            {
                try
                {
                    // A leading 2 selects the layout with 64-bit thread ids and both addresses, 76
                    // bytes after the marker. Any other value is taken as the marker of the legacy
                    // layout.
                    if (reader.ReadInt32() == 2)
                    {
                        ThreadEvent threadEvent = new ThreadEvent { RelativeTime = reader.ReadInt64() };
                        threadEvent.ContextId = reader.ReadInt64();
                        threadEvent.Operation = reader.ReadInt32();
                        threadEvent.ThreadId = reader.ReadInt64();
                        threadEvent.ManagedThreadId = reader.ReadInt64();
                        threadEvent.ParentThreadId = reader.ReadInt64();
                        threadEvent.ManagedParentThreadId = reader.ReadInt64();
                        threadEvent.ProcessorId = reader.ReadUInt32();
                        threadEvent.Result = reader.ReadUInt32();
                        threadEvent.StackAddress = (long)reader.ReadUInt64();
                        threadEvent.CallbackAddress = (long)reader.ReadUInt64();

                        return threadEvent;
                    }
                    else
                    {
                        // Legacy records hold 32-bit thread ids, widened on assignment, for 44
                        // bytes after the marker, plus 16 for the two addresses when readAddresses
                        // is set. The flag must match how the stream was written, or every later
                        // record is misaligned.
                        ThreadEvent legacyEvent;
                        legacyEvent = new ThreadEvent { RelativeTime = reader.ReadInt64() };
                        legacyEvent.ContextId = reader.ReadInt64();
                        legacyEvent.Operation = reader.ReadInt32();
                        legacyEvent.ThreadId = reader.ReadInt32();
                        legacyEvent.ManagedThreadId = reader.ReadInt32();
                        legacyEvent.ParentThreadId = reader.ReadInt32();
                        legacyEvent.ManagedParentThreadId = reader.ReadInt32();
                        legacyEvent.ProcessorId = reader.ReadUInt32();
                        legacyEvent.Result = reader.ReadUInt32();
                        ThreadEvent parsed = legacyEvent;
                        if (readAddresses)
                        {
                            parsed.StackAddress = (long)reader.ReadUInt64();
                            parsed.CallbackAddress = (long)reader.ReadUInt64();
                        }

                        return parsed;
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Codes 129 to 133 and 144 are 1 to 5 and 16 with bit 128 set, and share their names.
        /// Codes 33 and 47 both read as ExitThread, and any other code gives Unknown.
        /// </summary>
        internal static string GetOperationName(uint operation)
        {
            switch (operation)
            {
                case 1: return "QueueUserWorkItem";
                case 2: return "CreateThreadpoolIo";
                case 3: return "SubmitThreadpoolCallback";
                case 4: return "CreateThreadpoolWait";
                case 5: return "CreateThreadpoolWork";
                case 16: return "CreateThread";
                case 33: return "ExitThread";
                case 47: return "ExitThread";
                case 127: return "ManagedAssignedToOSThread";
                case 129: return "QueueUserWorkItem";
                case 130: return "CreateThreadpoolIo";
                case 131: return "SubmitThreadpoolCallback";
                case 132: return "CreateThreadpoolWait";
                case 133: return "CreateThreadpoolWork";
                case 144: return "CreateThread";
                default: return "Unknown";
            }
        }
    }
}
