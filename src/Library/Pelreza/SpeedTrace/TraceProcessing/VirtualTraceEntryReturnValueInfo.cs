using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    public class VirtualTraceEntryReturnValueInfo : VirtualTraceEntryBase
    {
        /// <summary>
        /// One buffer is shared by every return-value entry, so decoding through one instance sees
        /// whatever was last copied into StaticBuffer.
        /// </summary>
        public static int m_TraceBufferReturnValueLength = 0;
        public static unsafe uint* m_TraceBufferReturnValue = null;

        public VirtualTraceEntryReturnValueInfo() : base()
        {

        }

        public override int BufferLength32
        {
            get
            {
                return StaticBufferLength32;
            }
            set
            {
                StaticBufferLength32 = value;
            }
        }

        public override unsafe uint* Buffer
        {
            get
            {
                return StaticBuffer;
            }
            set
            {
                StaticBuffer = value;
            }
        }

        /// <summary>
        /// The buffer is reserved once at 256 words before any instance is used.
        /// </summary>
        static VirtualTraceEntryReturnValueInfo()
        {
            StaticBufferLength32 = 256;
        }
        /// <summary>
        /// Setting 0 frees the buffer. A value not larger than the current length keeps the
        /// existing memory, so the buffer only grows. Growing frees the old block first, so its
        /// contents are lost and not copied.
        /// </summary>
        public static unsafe int StaticBufferLength32
        {
            get
            {
                return m_TraceBufferReturnValueLength;
            }
            set
            {
                if (value == 0)
                {
                    // The length is reset to 0 only when memory was held, so a later grow always
                    // allocates again.
                    if (StaticBuffer != (UInt32*)0)
                    {
                        // If there was memory reserved, release it
                        Marshal.FreeCoTaskMem(new IntPtr(StaticBuffer));
                        m_TraceBufferReturnValue = null;
                        m_TraceBufferReturnValueLength = 0;
                    }

                    return;
                }

                if (value <= StaticBufferLength32)
                {
                    // No change
                    return;
                }

                if (StaticBuffer != (UInt32*)0)
                {
                    // Release old memory before reserving new
                    Marshal.FreeCoTaskMem(new IntPtr(StaticBuffer));
                }

                // Set the length       
                m_TraceBufferReturnValueLength = value;

                // Allocate new memory                
                m_TraceBufferReturnValue = (uint*)Marshal.AllocCoTaskMem(StaticBufferLength32 * sizeof(uint)).ToPointer();
            }
        }

        /// <summary>
        /// The setter copies StaticBufferLength32 words from the source into the shared buffer
        /// instead of replacing the pointer. The source must hold at least that many words, and
        /// nothing is copied while no buffer is reserved.
        /// </summary>
        public static unsafe uint* StaticBuffer
        {
            get
            {
                return m_TraceBufferReturnValue;
            }
            set
            {
                if (StaticBuffer == (UInt32*)0)
                {
                    return;
                }

                int i = 0;
                while (i < StaticBufferLength32)
                {
                    // Initialize the buffer with the 32 bit contents
                    m_TraceBufferReturnValue[i] = value[i];
                    i++;
                }
            }
        }



        /// <summary>
        /// Gets the number of 32-bit values the entry consumes.
        /// </summary>
        /// <returns>The number of 32-bit values the entry consumes.</returns>
        public unsafe override int Length()
        {
            UInt32 lu32_Value = (UInt32)(*(this.Buffer + 0));
            // The entry length in words is the header word shifted right by 8 plus the header
            // itself; a header of 0x00000205 gives 1 + 2 = 3.
            return 1 + (int)(lu32_Value >> 8); /*8 = TraceDsEntryLengthSize*/
        }

        public long TypeStartPos
        {
            get
            {
                return Length();
            }
        }

        public override bool isDataTraceReturnValue
        {
            get { return true; }
        }


        public unsafe object DecodeStream(long maxStringLength, VirtualTraceEntryList.TraceFormat FormatOfTrace)
        {            

            try
            {
                object Param = null;

                // The byte buffer is four bytes per 32-bit word, so a buffer of 256 words gives
                // 1024 bytes; i advances by 4 per word and i / 4 equals j.
                byte[] buffer = new byte[this.BufferLength32 * sizeof(UInt32)];

                int i = 0;                
                // Common Structure Logic
                #region DeepdiveOld.CommonStructure
                for (int j = 0; j < this.BufferLength32; j++)
                {                    
                    // Older formats lay each word out most significant byte first; from HalfMulti
                    // on, the bytes are written least significant first.
                    if (FormatOfTrace < VirtualTraceEntryList.TraceFormat.CommonFormat2)
                    {
                        // Write the first byte and shift the buffer 8 times to the right to write the next part with the mask               
                        buffer[i] = (byte)((Buffer[i / 4] >> 24) & 0xff);

                        // Write the first byte and shift the buffer 8 times to the right to write the next part with the mask              
                        buffer[i + 1] = (byte)((Buffer[i / 4] >> 16) & 0xff);

                        // Write the first byte and shift the buffer 8 times to the right to write the next part with the mask                     
                        buffer[i + 2] = (byte)((Buffer[i / 4] >> 8) & 0xff);
                        // Write the last segment of the buffer with mask
                        buffer[i + 3] = (byte)(Buffer[i / 4] & 0xff);
                    }
                    else
                    { 
                        // BigEndian Handling 
                        buffer[i + 3] = (byte)((Buffer[i / 4] >> 24) & 0xff);
                        buffer[i + 2] = (byte)((Buffer[i / 4] >> 16) & 0xff);
                        buffer[i + 1] = (byte)((Buffer[i / 4] >> 8) & 0xff);
                        buffer[i] = (byte)(Buffer[i / 4] & 0xff);
                    }

                    i = i + 4;
                }
                #endregion

                // preprocessing buffer
                int offset = 0;
                
                Byte lb_kind = 0;
                // From HalfMulti on, the kind byte sits at byte 4 and the value starts at byte 6.
                // Older formats put the kind in the last byte of the entry and read the value
                // backwards from two bytes before it.
                if (FormatOfTrace >= VirtualTraceEntryList.TraceFormat.CommonFormat2)
                {
                    lb_kind = buffer[4];
                    offset = 6;
                }
                else
                {
                    // TypeStartPos is the entry length in words, so for a length of 3 the kind
                    // byte is buffer[11].
                    lb_kind = buffer[TypeStartPos * 4 - 1];
                    offset = 2;
                }

                byte[] retbuffer = new byte[this.BufferLength32 * sizeof(UInt32)];
                

                i = 0;               
                // The common structure logic in the byte buffer
                #region DeepdiveOld.CommonStructure
                int lu32_ValueSize = Length();
                if (lu32_ValueSize > this.BufferLength32)
                    lu32_ValueSize = this.BufferLength32;
                if (FormatOfTrace >= VirtualTraceEntryList.TraceFormat.CommonFormat2)
                {
                    for (int j = offset; j < lu32_ValueSize * 4; j++)
                    {
                        // Here is the buffer in the correct order
                        retbuffer[i] = buffer[j];
                        i++;
                    }
                }
                else
                {
                    // Older formats are copied in reverse, so for an entry length of 3 the copy
                    // starts at buffer[9] and runs down to buffer[0].
                    for (int j = (int)(TypeStartPos * 4 - 1 - offset); j >= 0; j--)
                    {
                        // Here is the buffer in the correct order
                        retbuffer[i] = buffer[j];
                        i++;
                    }
                }
                #endregion


                i = 0;
                // This reads the first value byte even when the kind needs none, so retbuffer must
                // hold at least one byte; with a buffer length of 0 it throws.
                byte lb_value = retbuffer[i];

                    
                // The kind byte selects the decoded type; i is advanced past each value so the
                // helper decoders that take i by reference continue at the right byte.
                if (lb_kind == 0)
                {
                    Param = null;
                }
                else if (lb_kind == 2)
                {
                    Param = (bool)Convert.ToBoolean(lb_value);
                    i++;
                }
                else if (lb_kind == 3)
                {
                    Param = (char)Convert.ToChar(lb_value);
                    i++;
                }
                else if (lb_kind == 4)
                {
                    Param = (sbyte)(sbyte)lb_value;
                    i++;

                }
                else if (lb_kind == 5)
                {
                    Param = (byte)Convert.ToByte(lb_value);
                    i++;
                }
                else if (lb_kind == 6)
                {
                    Param = (Int16)BitConverter.ToInt16(retbuffer, i);
                    i += 2;
                }
                else if (lb_kind == 7)
                {
                    Param = (UInt16)BitConverter.ToUInt16(retbuffer, i);
                    i += 2;
                }
                else if (lb_kind == 8)
                {
                    Param = (Int32)BitConverter.ToInt32(retbuffer, i);
                    i += 4;

                }
                else if (lb_kind == 9)
                {
                    Param = (UInt32)BitConverter.ToUInt32(retbuffer, i);
                    i += 4;
                }
                else if (lb_kind == 10)
                {
                    Param = (Int64)BitConverter.ToInt64(retbuffer, i);
                    i += 8;
                }
                else if (lb_kind == 11)
                {
                    Param = (UInt64)BitConverter.ToUInt64(retbuffer, i);
                    i += 8;
                }
                else if (lb_kind == 12)
                {
                    Param = (Single)BitConverter.ToSingle(retbuffer, i);
                    i += 4;
                }
                else if (lb_kind == 13)
                {
                    Param = (Double)BitConverter.ToDouble(retbuffer, i);
                    i += 8;
                }
                else if (lb_kind == 14)
                {
                    Param = VirtualTraceEntryArgumentInfo.DecodeString(retbuffer, ref i, maxStringLength);
                }
                else if (lb_kind == 15)
                {
                    Param = null;
                    i += 4;
                }
                else if (lb_kind == 17)
                {
                    Param = VirtualTraceEntryArgumentInfo.DecodeValueType(retbuffer, ref i);
                }
                else if (lb_kind == 24)
                {
                    Param = (Int32)BitConverter.ToInt32(retbuffer, i);
                    i += 4;

                }
                else if (lb_kind == 25)
                {
                    Param = (Int64)BitConverter.ToInt64(retbuffer, i);
                    i += 4;
                }
                else if (lb_kind == 0xfe)
                {
                    ulong lu64_rawdatetime = BitConverter.ToUInt64(retbuffer, i);
                    const ulong lu64_signdiff = 1UL << 63;
                    if (lu64_rawdatetime > lu64_signdiff) lu64_rawdatetime -= lu64_signdiff;
                    Int64 li64_rawdatetime = Convert.ToInt64(lu64_rawdatetime);
                    try
                    {
                        try
                        { Param = DateTime.FromBinary(li64_rawdatetime); }
                        catch
                        { Param = new DateTime(li64_rawdatetime); }
                    }
                    finally { i += 8;}
                }
                else if (lb_kind == 0xff)
                {
                    Param = VirtualTraceEntryArgumentInfo.DecodeDecimal(retbuffer, ref i);
                }
                return Param;
            }
            catch (Exception e)
            {
                ArgumentException ex = new ArgumentException("Decoding failed", e);
                throw ex;
            }
        }


        public override bool IgnoreOutput()
        {            
            return true;
        }

    }

    public class VirtualTraceEntrySeparator : VirtualTraceEntryBase
    {
        public VirtualTraceEntrySeparator() : base()
        {
        }


        public override int Length()
        {
            return 1;
        }

        public override bool isSeparator
        {
            get
            {
                return true;
            }
        }

        public override bool IgnoreOutput()
        {
            return true;
        }
    }


    public class VirtualTraceEntryAutoSaveResume : VirtualTraceEntryBase
    {
        public VirtualTraceEntryAutoSaveResume()
            : base()
        {
        }

        public override int Length()
        {
            return 2;
        }

        public override bool IgnoreOutput()
        {
            return true;
        }

        /// <summary>
        /// Get the time high value from the ds buffer
        /// </summary>
        public override unsafe Int64 AbsHighTime()
        {
            // The high word is scaled by 2^32. The long constant keeps the multiplication in 64
            // bits.
            return 0x100000000 * Buffer[1];
        }

        /// <summary>
        /// Get the time low value from the ds buffer
        /// </summary>
        public override unsafe Int64 AbsLowTime()
        {
            // The low four bits of the first word are masked off, so the time keeps its 16-unit
            // granularity.
            return Buffer[0] & (UInt32)0xFFFFFFF0;
        }

        public override bool isAutoSaveResume
        {
            get
            {
                return true;
            }
        }

        public ResumeEntry GetResumeEntry()
        {
            return new ResumeEntry(AbsHighTime() + AbsLowTime(),0);
        }


    }

    public class VirtualTraceEntryAutoSaveResumeEx: VirtualTraceEntryBase
    {
        public VirtualTraceEntryAutoSaveResumeEx()
            : base()
        {
        }

        public override int Length()
        {
            return 4;
        }

        public override bool IgnoreOutput()
        {
            return true;
        }

        /// <summary>
        /// Get the time high value from the ds buffer
        /// </summary>       
        public override unsafe Int64 AbsHighTime()
        {
            return (Int64)0x100000000 * Buffer[1];
        }

        /// <summary>
        /// Get the time low value from the ds buffer
        /// </summary>
        public override unsafe Int64 AbsLowTime()
        {
            return Buffer[0] & (UInt32)0xFFFFFFF0;
        }
        /// <summary>
        /// Get the time high value from the ds buffer
        /// </summary>
        public unsafe Int64 AbsHighTimeStartTime()
        {
            return (Int64)0x100000000 * Buffer[3];
        }

        /// <summary>
        /// Get the time low value from the ds buffer
        /// </summary>
        public unsafe Int64 AbsLowTimeStartTime()
        {
            return Buffer[2] & (UInt32)0xFFFFFFF0;
        }
        public override bool isAutoSaveResume
        {
            get
            {
                return true;
            }
        }
        public override bool isAutoSaveResumeEx
        {
            get
            {
                return true;
            }
        }

        public ResumeEntry GetResumeEntry()
        {
            // The first pair of words gives the resume time and the second pair gives the suspend
            // time.
            return new ResumeEntry(AbsHighTime() + AbsLowTime(), AbsHighTimeStartTime() + AbsLowTimeStartTime());
        }

    }


    public class VirtualTraceEntryBlackboxEntry : VirtualTraceEntryBase
    {
        public VirtualTraceEntryBlackboxEntry()
            : base()
        {
        }

        public override int Length()
        {
            return 2;
        }

        public override bool IgnoreOutput()
        {
            return true;
        }
        
        public unsafe UInt32 GetNumberOfOverheadCalls()
        {
            return Buffer[1];
        }

        public override bool isBlackboxEntry
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// The node contains the absolute CPU Time.
    /// The node is skipped during call graph creation process.
    /// The next node contains the virtual trace entry of the function call.
    /// </summary>
    public class VirtualTraceEntryCPUTime : VirtualTraceEntryBase
    {
        public VirtualTraceEntryCPUTime() : base()
        {
        }

        public override int Length()
        {
            return 3;
        }

        /// <summary>
        /// Ignore the output as we don't have a method for it
        /// at the moment.
        /// </summary>
        /// <returns>True if ignore output</returns>
        public override bool IgnoreOutput()
        {
            return true;
        }

        unsafe public long GetCPUTime()
        {
            UInt32* lu32_Buffer = Buffer;
            // The CPU time is words 1 and 2, low word first; 5 and 1 give 5 + 2^32.
            return ((long)(*(lu32_Buffer + 1))) + ((long)(*(lu32_Buffer + 2))  << 32);
        }

        public override bool isCPUTimeEntry
        {
            get { return true; }
        }

        public virtual bool isTicksFormat
        {
            get
            {
                return false;
            }
        }
    }

    public class VirtualTraceEntryOldCPUTime : VirtualTraceEntryCPUTime
    {
        public override bool isTicksFormat
        {
            get
            {
                return true;
            }
        }
    }


    /// <summary>
    /// The Extended Auto Save Version contains the start and the end
    /// times along of the CPU Time.
    /// We need the startTime to also separate auto saves which has no corresponding functions calls.
    /// </summary>
    public class VirtualTraceEntryExtendedAutoSave : VirtualTraceEntryBase
    {
        public VirtualTraceEntryExtendedAutoSave()
            : base()
        {
        }
        public override int Length()
        {
            return 9;
        }

        /// <summary>
        /// Ignore the output
        /// </summary>
        public override bool IgnoreOutput()
        {
            return true;
        }

        /// <summary>
        /// Gets the end cpu time
        /// </summary>
        public unsafe Int64 GetEndCPUTime()
        {
            UInt32* lu32_Buffer = Buffer;
            // The end CPU time is words 5 and 6, low word first.
            return ((long)(*(lu32_Buffer + 5))) + ((long)(*(lu32_Buffer + 6)) << 32);
        }

        /// <summary>
        /// Retrieve the start CPU Time
        /// </summary>
        public unsafe Int64 GetStartCPUTime()
        {
            UInt32* lu32_Buffer = Buffer;
            // The start CPU time is words 7 and 8, low word first.
            return ((long)(*(lu32_Buffer + 7))) + ((long)(*(lu32_Buffer + 8)) << 32);
        }

        /// <summary>
        /// Returns the time when the autosave was created.
        /// </summary>
        /// <returns>End time of the auto save</returns>
        public unsafe Int64 GetEndTime()
        {
            UInt32* lu32_Buffer = Buffer;
            return ((long)(*(lu32_Buffer + 1))) + ((long)(*(lu32_Buffer + 2)) << 32);
        }

        /// <summary>
        /// Restore the start time where the auto save was created.
        /// </summary>
        public unsafe Int64 GetStartTime()
        {
            UInt32* lu32_Buffer = Buffer;
            return ((long)(*(lu32_Buffer + 3))) + ((long)(*(lu32_Buffer + 4)) << 32);
        }

        public override bool isAutoSaveResumeEx2
        {
            get
            {
                return true;
            }
        }
        public virtual bool isTicksFormat
        {
            get
            {
                return false;
            }
        }


        public ExtendedResumeEntry GetResumeEntry()
        {
            return new ExtendedResumeEntry(GetEndTime(),GetStartTime(),GetEndCPUTime(),GetStartCPUTime());
        }
    }


    /// <summary>
    /// The Resume Time contains start and stop times along
    /// with optional CPU Time informations.
    /// </summary>
    public class ResumeEntry
    {
        public long ResumeTime;
        public long SuspendTime;

        public ResumeEntry(long time, long startTime)
        {
            ResumeTime = time;
            SuspendTime = startTime;
        }
    }

    /// <summary>
    /// The Extended Resume Entry also contains CPU Time infos.
    /// </summary>
    public class ExtendedResumeEntry : ResumeEntry
    {
        public Int64 CPUSuspendTime;
        public Int64 CPUResumeTime;

        /// <summary>
        /// The constructor of the extended resume entry.
        /// </summary>
        public ExtendedResumeEntry(Int64 time, Int64 startTime, Int64 cpuTime,Int64 cpuStartTime)            
            : base(time,startTime)
        {
            ResumeTime = time;
            SuspendTime = startTime;
            CPUResumeTime = cpuTime;
            CPUSuspendTime = cpuStartTime;
        }
    }


    /// <summary>
    /// Synchronization Points are used by TRACE for indicating instances where a "break" 
    /// occurs during execution of the application.
    /// </summary>
    public class VirtualTraceEntrySyncPoint : VirtualTraceEntryBase
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public VirtualTraceEntrySyncPoint() : base()
        {
        }

        public override unsafe Int64 AbsHighTime()
        {
            return (Int64)0x100000000 * Buffer[2];
        }
        /// <summary>
        /// The low time value
        /// </summary>
        public override unsafe Int64 AbsLowTime()
        {
            return this.Buffer[1] & (UInt32)0xFFFFFFF0;
        }

        /// <summary>
        /// Returns the length of the node.
        /// </summary>
        public override unsafe int Length()
        {
            // Word 3 holds the node size in bytes, so 40 bytes gives 10 words.
            return (int)this.Buffer[3] / 4;
        }

        /// <summary>
        /// We have to use the high time value first!
        /// </summary>
        /// <returns>The restore time end time stamp</returns>
        public unsafe long AbsEndTime()
        {
            // The end time is built the same way as the start time: word 6 is the high part and
            // word 5 is the masked low part.
            return 0x100000000 * this.Buffer[6] + (this.Buffer[5] & (UInt32)0xFFFFFFF0);
        }
        public override bool IgnoreOutput()
        {
            return true;
        }

        
        /// <summary>
        /// Builds a synchronization point instance, uses api exceptions.
        /// </summary>
        public unsafe SyncPoint GetSyncPoint()
        {
            SyncPoint result = new SyncPoint();

            try
            {                
                result.TimeStamp = AbsHighTime() + AbsLowTime();                
                result.EndTimeStamp = AbsEndTime();
                result.LastThreadId = this.Buffer[7];
                result.NumberOfThreads = (int)this.Buffer[4];
                result.ThreadStacks = new Dictionary<uint, Stack<StackEntry>>();                                
                uint offset = 0;

                for (int i=0; i<result.NumberOfThreads; i++)
                {
                    //calculation number of methods in the stack
                    uint NumberOfEntries = this.Buffer[8 + offset];
                    // The block count includes the count word and the thread-id word, so a count
                    // of 5 holds 3 method ids.
                    int LenOfEntries = (int)NumberOfEntries - 2;
                    uint ThreadID = this.Buffer[9 + offset];
                    
                    Stack<StackEntry> ThreadStack = new Stack<StackEntry>();
                    for (int j=0; j<LenOfEntries; j++)
                    {
                        StackEntry entry = new StackEntry();
                        long index = 10 + offset + j;
                        // The method loop stops early rather than read past the buffered words.
                        if (index>= this.BufferLength32)
                            break;
                        entry.MethodID = this.Buffer[index];
                        entry.ThreadID = ThreadID;
                        ThreadStack.Push(entry);
                    }
                    // Threads with no methods get no dictionary entry, so a lookup for them
                    // returns null.
                    if (LenOfEntries > 0)
                        result.ThreadStacks.Add(ThreadID, ThreadStack);

                    // A count of 0 leaves offset unchanged, so the same block is read again for
                    // every remaining thread.
                    offset += NumberOfEntries;
                    //ensure we don't go out of bounds for 2 more reads in next iteration of the for loop;
                    if (10 + offset >= this.BufferLength32)
                        break;
                }

            }
            catch { }

            return result;
        }


        public  override bool isSyncPoint {
            get
            {
                return true;
            }
        }

    }



    public class SyncPoint
    {
        public long TimeStamp;
        public long EndTimeStamp;
        public UInt32 LastThreadId;
        public long RelativeTimeStamp;
        public int NumberOfThreads;
        public Dictionary<UInt32, Stack<StackEntry>> ThreadStacks;

        public SyncPoint()
        {
        }

        public long TimeSpanOfInterruption
        {
            get
            {
                Int64 lu64_Result = EndTimeStamp - TimeStamp;
         
                //Actual duration of the restore process                
                return lu64_Result / 16;
            }
        }
        /// <summary>
        /// Executing the stacks as text
        /// </summary>
        public string GetStacksAsText()
        {
            StringBuilder sb = new StringBuilder();
            // Entries are written from index Count-1 down to 0 of ToArray, which lists the top of
            // the stack first. So the first-pushed entry comes out first, and each thread block
            // ends with a separator line.
            foreach(Stack<StackEntry> stack in ThreadStacks.Values)
            {
                for (int i=stack.Count-1;i>=0;i--)
                {
                    string function = stack.ToArray()[i].MethodName;
                    string text = stack.ToArray()[i].ThreadID +" : "+function;
                    sb.AppendLine(text);
                }
                sb.AppendLine("-----------");
            }

            return sb.ToString();

        }


        /// <summary>
        /// Get the stack of methods for the specified thread
        /// </summary>
        /// <param name="tid">Thread ID to detect the stack</param>
        /// <returns>Returns the proper stack or empty result</returns>
        public string GetStackAsText(UInt32 tid)
        {
            StringBuilder sb = new StringBuilder();
            Stack<StackEntry> stack = GetStackByThread(tid);
            if (stack != null)
            {
                for (int i=stack.Count-1; i>=0;i--)
                {
                    string function = stack.ToArray()[i].MethodName;
                    string text = stack.ToArray()[i].ThreadID + " : " + function;
                    sb.AppendLine(text);
                }
            }
            // The separator is appended even when the thread has no stack.
            sb.AppendLine("-----------");
            return sb.ToString();
        }

        /// <summary>
        /// Removing a stack for a specific thread
        /// </summary>
        /// <param name="tid">Thread ID</param>
        public void RemoveStack(UInt32 tid)
        {
            if (ThreadStacks.ContainsKey(tid))
            {
                bool ret = ThreadStacks.Remove(tid);
            }
        }

        /// <summary>
        /// Get the stack by thread
        /// </summary>
        /// <param name="tid">Thread ID</param>
        /// <returns>Returns the list of methods in the stack</returns>
        public Stack<StackEntry> GetStackByThread(UInt32 tid)
        {
            // An unknown thread id returns null and does not throw.
            if (ThreadStacks.ContainsKey(tid))
            {                
                return ThreadStacks[tid];
            }
            //if the thread is unknown we return null
            return null;
        }
    }

    /// <summary>
    /// An entry inside the thread stack
    /// </summary>
    public class StackEntry
    {
        /// <summary>
        /// Each entry contains a global stack counter for the
        /// current thread. During a syncpoint there are reproduced
        /// all stacks of the active functions.
        /// </summary>
        public long GlobalCounter=0;

        /// <summary>
        /// The entry contains the method ID
        /// </summary>
        public UInt32 MethodID=0;

        /// <summary>
        /// The thread ID to where the method belongs
        /// </summary>
        public UInt32 ThreadID=0;

        /// <summary>
        /// Timestamp how long the method was running
        /// </summary>
        public long TimeStamp=0;

        /// <summary>
        /// File position
        /// </summary>
        public long Position=0;

        /// <summary>
        /// Set it to auto save time or zero
        /// </summary>
        public long AutoSaveTime = 0;

        /// <summary>
        /// Each function has some arguments of primitive data types!
        /// </summary>
        public object[] FunctionArgs = null;

        /// <summary>
        /// Normally it should zero!
        /// </summary>
        public long AltPosition = 0;

        /// <summary>
        /// Return value
        /// </summary>
        private object m_returnValue = null;
                
        public string MethodName
        {
            get
            {
                // The name is looked up in the global method table on each read, so it depends on
                // that table being loaded.
                return TraceProfilersInfo.InfoMain.MethodTable.GetName(MethodID);
            }
        }

        public object FunctionResult
        {
            get
            {
                return m_returnValue;
            }
            set
            {
                m_returnValue = value;
            }
        }
    }
}
