using System;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.TraceProcessing
{
  /// <summary>
  /// Base class for virtual trace entries.
  /// </summary>
  public unsafe class VirtualTraceEntryBase
  {
    public virtual int    BufferLength32         { set{m_TraceBufferLength = value;} get{return(m_TraceBufferLength);} } // length in 32 Bit items
    // reference to the trace buffer. This is the data that makes up the entry
    public unsafe virtual uint* Buffer              { set{m_TraceBuffer = value;} get{return(m_TraceBuffer);} }

    protected VirtualTraceEntryBase()
    {
    }
    
#region Constructors
    // constructor. Copies the given trace buffer into unmanaged memory
    public unsafe VirtualTraceEntryBase(uint[] rawTraceBuffer)
    {
      Init32Managed(rawTraceBuffer);
    }
#endregion

    /// <summary>
    /// Factory for trace entries
    /// </summary>
    // factory method for trace buffer entries. Based on the first integer of the trace buffer a suitable entry subclass
    // will be returned
    public static VirtualTraceEntryBase CreateTraceEntry(uint[] integers)
    {
      if (integers == null || integers.Length < 1)
        throw new ArgumentException("The trace buffer is empty.");
      byte tag = (byte)(integers[0] & 15);
      VirtualTraceEntryBase traceEntry = null;
      if (tag >= m_traceEntries.Length)
        throw new ArgumentException("Unknown trace entry type.");
      traceEntry = m_traceEntries[tag];
      traceEntry.Init32Managed(integers);
      return(CheckEntryLength(traceEntry));
    }

    public static VirtualTraceEntryBase CreateTraceEntry(byte[] bytes)
    {
      if (bytes == null || bytes.Length < 4)
        throw new ArgumentException("The trace buffer is empty.");
      byte tag = (byte)(bytes[0] & 15);
      if (tag >= m_traceEntries.Length)
        throw new ArgumentException("Unknown trace entry type.");
      VirtualTraceEntryBase traceEntry = m_traceEntries[tag];
      traceEntry.Init8Managed(bytes);
      return(CheckEntryLength(traceEntry));
    }

    // makes sure that the entry does not extend beyond the buffer it was read from
    private static VirtualTraceEntryBase CheckEntryLength(VirtualTraceEntryBase traceEntry)
    {
      int entryLength = traceEntry.Length();
      if (entryLength < 0 || entryLength > traceEntry.BufferLength32)
        throw new ArgumentException("The trace entry exceeds the trace buffer.");
      return(traceEntry);
    }


    /// <summary>
    /// Factory for trace entries
    /// </summary>
    // factory method for trace buffer entries. Based on the first integer of the trace buffer a suitable entry subclass
    // will be returned
    public unsafe static VirtualTraceEntryBase CreateTraceEntry(uint* integers, int length)
    {
      if (integers == null || length < 1)
        throw new ArgumentException("The trace buffer is empty.");
      byte tag = (byte)(*integers & 15);
      VirtualTraceEntryBase traceEntry = null;
      if (tag <= 14)
        traceEntry = m_traceEntries[tag];
      else
      {
        // extended entries are identified by the whole first byte
        tag = (byte)(*integers & 255);
        if (tag == 31)
          traceEntry = new VirtualTraceEntryBlackboxEntry();
        else if (tag == 47)
          traceEntry = new VirtualTraceEntryCPUTime();
        else if (tag == 63)
          traceEntry = new VirtualTraceEntryOldCPUTime();
        else if (tag == 79)
          traceEntry = new VirtualTraceEntryExtendedAutoSave();
      }
      if (traceEntry == null)
        throw new ArgumentException("Unknown trace entry type.");
      traceEntry.Init32Native(integers, length);
      return(CheckEntryLength(traceEntry));
    }
    

#region Properties
    // type checks
    public unsafe bool isCall
    {
      get
      {
        byte tag = (byte)(*Buffer & 15);
        return((tag == 0) || 
               (tag == 1) ||
               (tag == 2) || 
               (tag == 3)
              );
      }
    }

    public unsafe bool isReturn
    {
      get
      {
        byte tag = (byte)(*Buffer & 15);
        return((tag == 4) || 
               (tag == 5) ||
               (tag == 6) || 
               (tag == 7)
              );
      }
    }

    public bool isDataTrace
    {
      get{return(isDataTraceArgument || isDataTraceReturnValue);}
    }

    public virtual bool isDataTraceArgument
    {
      get{return(false);}
    }

    public virtual bool isDataTraceReturnValue
    {
      get{return(false);}
    }

    public virtual bool isSeparator
    {
      get{return(false);}
    }

    public virtual bool isCPUTimeEntry
    {
      get{return(false);}
    }

    public virtual bool isBlackboxEntry
    {
      get{return(false);}
    }

    public virtual bool isAutoSaveResume
    {
      get {return false;}
    }

    public virtual bool isAutoSaveResumeEx
    {
      get {return false;}
    }

    public virtual bool isAutoSaveResumeEx2
    {
      get {return false;}
    }

    public virtual bool isSyncPoint
    {
      get {return false;}
    }

    public virtual bool IgnoreOutput()
    {
      return(false);
    }

#endregion


#region Methods

    // Returns the length of the entry in double words ( 32 bit unsigned integers).
    public virtual int Length()
    {
      return(0);
    }

    public virtual uint MethodId()
    {
      return(0);
    }

    // Returns the low part of absolute time stamp.
    public virtual long AbsLowTime()
    {
      return(0);
    }

    // Returns the high part of relative time stamp that comes 
    // with the trace.
    public virtual long RelHighTime()
    {
      return(0);
    }

    // Returns the absolute high part of the time stamp.
    public virtual long AbsHighTime()
    {
      return(0);
    }

    public virtual uint RelThread()
    {
      return(0);
    }

    public virtual uint AbsThread()
    {
      return(0);
    }

    public virtual int RelCallDepth()
    {
      return(0);
    }
   #endregion


#region Implementation / Private Declarations

    protected virtual unsafe void Init32Native(uint* integers, int length)
    {
      BufferLength32 = length;
      Buffer = integers;
    }

    protected virtual unsafe void Init32Managed(uint[] integers)
    {
      BufferLength32 = integers.Length;
      // make enough trace buffer space for this item
      ReleaseOwnedBuffer();
      IntPtr mem = Marshal.AllocCoTaskMem(integers.Length * sizeof(UInt32));
      m_OwnedBuffer = mem;
      Buffer = (UInt32*)mem.ToPointer();
      // copy the buffer contents 
      int x = 0;
      foreach (UInt32 u in integers)
      {
        Buffer[x] = u;
        x++;
      }
    }

    protected virtual unsafe void Init8Managed(byte[] bytes)
    {
       BufferLength32 = bytes.Length/4;
       ReleaseOwnedBuffer();
       IntPtr mem = Marshal.AllocCoTaskMem(bytes.Length);
       m_OwnedBuffer = mem;
       Buffer = (UInt32 *)mem.ToPointer();
       int length = Math.Min(BufferLength32, bytes.Length/4);
        for (int i=0;i < length;i++)
            Buffer[i] = ((((((uint)bytes[3+i*4] << 8) +
                               bytes[2+i*4]) << 8) +
                               bytes[1+i*4]) << 8) +
                               bytes[i*4];
    }

    // storage for the entry subclasses so that we don't have to allocate a new one
    // each time we find an entry in the trace
    private static VirtualTraceEntryBase[] m_traceEntries = 
    {new VirtualTraceEntryShortCall(),
    new VirtualTraceEntryTimeCall(),
    new VirtualTraceEntryThreadCall(),
    new VirtualTraceEntryTimeThreadCall(),
    new VirtualTraceEntryShortReturn(),
    new VirtualTraceEntryTimeReturn(),
    new VirtualTraceEntryThreadReturn(),
    new VirtualTraceEntryTimeThreadReturn(),
    new VirtualTraceEntryAbsTimeThread(),
    new VirtualTraceEntryArgumentInfo(),
    new VirtualTraceEntryReturnValueInfo(),
    new VirtualTraceEntrySeparator(),
    new VirtualTraceEntryAutoSaveResume(),
    new VirtualTraceEntrySyncPoint(),
    new VirtualTraceEntryAutoSaveResumeEx()};

    internal static object TypeError
    {
      get { return("Type error"); }
    }

    // stands for a return value that could not be decoded
    public static readonly object UndecodableValue = "Undecodable value";

    public int    m_TraceBufferLength     = 0; // length in 32 Bit items
    // reference to the trace buffer. This is the data that makes up the entry
    public unsafe uint* m_TraceBuffer         = null;
    // unmanaged memory allocated by this entry, released when the entry is reinitialised or collected
    private IntPtr m_OwnedBuffer = IntPtr.Zero;

    private void ReleaseOwnedBuffer()
    {
      if (m_OwnedBuffer != IntPtr.Zero)
      {
        Marshal.FreeCoTaskMem(m_OwnedBuffer);
        m_OwnedBuffer = IntPtr.Zero;
      }
    }

    ~VirtualTraceEntryBase()
    {
      ReleaseOwnedBuffer();
    }
    
#endregion
  }
}
