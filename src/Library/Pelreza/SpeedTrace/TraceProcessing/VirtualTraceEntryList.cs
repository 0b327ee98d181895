/*
 * Walks a binary trace file as a forward-only sequence of TraceItem values, decoding
 * variable-length entries built from 32-bit words. HasNext reads and classifies one entry and
 * folds it into running state: high time, thread id, section number, and pending sync point,
 * resume, argument, return value and CPU-time data. Current then packs that state into a new
 * TraceItem and clears the one-shot parts. Reset must run before enumerating, because it skips
 * leading control entries, fixes StartTime and places the cursor so the next read wraps to the
 * first word. Ring-buffer bounds, a TraceFrom start point reached through an optional sync point
 * manager, and progress events decide which words are read and how positions are reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using System.Runtime.CompilerServices;

namespace Pelreza.SpeedTrace.TraceProcessing
{
  /// <summary>
  /// The list is its own enumerator: GetEnumerator returns this, so every enumeration shares one
  /// cursor and one set of pending state.
  /// </summary>
  [Serializable]
  public class VirtualTraceEntryList : IEnumerator<TraceItem>
  {
    /// <summary>
    /// Controls what MoveNextInternal does with the sync point manager after it uses it to jump
    /// toward TraceFrom. FirstTime drops it, Recycle parks it for RecycleSyncPointManger, and
    /// Always keeps it. Any nonzero ring-buffer start forces Never.
    /// </summary>
    public enum SyncPointManagerUsageType
    {
      Never,
      FirstTime,
      Always,
      Recycle
    }

    /// <summary>
    /// The order matters: HasNext treats any format before CommonFormat3 as delta-coded thread ids.
    /// OldReverted is the only format read through ReadCacheReverse.
    /// </summary>
    public enum TraceFormat
    {
      OldReverted,
      AutoSave,
      CommonFormat2,
      CommonFormat3
    }

    /// <summary>
    /// Uses a caller-supplied cache reader and creates the sync and save point managers. Count is
    /// the stream length in 32-bit words.
    /// </summary>
    public VirtualTraceEntryList(string fileName, bool getArgs, long startHighTime, uint startThreadId, long maxStringLength, CachedStreamReader cachedReader)
    {
      InitVirtualTraceEntryList(fileName, getArgs, startHighTime, startThreadId, maxStringLength);
      CacheReader = cachedReader;
      myStreamLength = myCacheReader.Length;
      myStreamLengthDiv4 = myStreamLength / 4L;
      // myLastTraceIndex equal to Count means a wrapped read stops at the end of the file.
      myLastTraceIndex = Count;
      // For a non-empty stream, Count % Count is always 0, so no overlap is subtracted from
      // positions.
      myOverlap = myLastTraceIndex % Count;
    }

    /// <summary>
    /// Same as the first constructor, but it opens its own cache reader in multi-thread mode. That
    /// reader is disposed through Dispose or when CacheReader is replaced.
    /// </summary>
    public VirtualTraceEntryList(string fileName, bool getArgs, long startHighTime, uint startThreadId, long maxStringLength)
    {
      InitVirtualTraceEntryList(fileName, getArgs, startHighTime, startThreadId, maxStringLength);
      CacheReader = new CachedStreamReader(fileName);
      CacheReader.MultiThreadSession = true;
      myStreamLength = myCacheReader.Length;
      myStreamLengthDiv4 = myStreamLength / 4L;
      myLastTraceIndex = Count;
      myOverlap = myLastTraceIndex % Count;
    }

    /// <summary>
    /// Lightweight variant: it creates no sync or save point managers and keeps arguments off.
    /// TraceFrom seeks therefore start at offset zero, and Current attaches no save point manager.
    /// myOverlap keeps its default of zero.
    /// </summary>
    public VirtualTraceEntryList(string fileName, long startHighTime, uint startThreadId, long maxStringLength)
    {
      myGetArgs = false;
      CacheReader = new CachedStreamReader(fileName);
      myHighTime = startHighTime << 32;
      StartHighTime = myHighTime;
      myThreadId = startThreadId;
      myMaxStringLength = maxStringLength;
      myStream = new StreamReader(fileName).BaseStream;
      myStreamLength = myCacheReader.Length;
      myStreamLengthDiv4 = myStreamLength / 4L;
      myLastTraceIndex = Count;
    }

    /// <summary>
    /// The start high time is stored already shifted into the upper 32 bits. For example,
    /// startHighTime 3 becomes 3 &lt;&lt; 32 = 12884901888, to which each entry's low time is
    /// added.
    /// </summary>
    private void InitVirtualTraceEntryList(string fileName, bool getArgs, long startHighTime, uint startThreadId, long maxStringLength)
    {
      CreateSyncPointManager(fileName);
      CreateSavePointManager(fileName);
      myGetArgs = getArgs;
      myHighTime = startHighTime << 32;
      StartHighTime = myHighTime;
      myThreadId = startThreadId;
      myMaxStringLength = maxStringLength;
      // A separate raw stream used only by the page cache in SetCache and ReadCacheReverse. Reads
      // through CachedStreamReader do not use it.
      myStream = new StreamReader(fileName).BaseStream;
    }

    /// <summary>
    /// Any failure to open the ".sync" companion leaves _syncPointManager null. Seeking then falls
    /// back to offset zero, and MoveNextInternal never jumps.
    /// </summary>
    private void CreateSyncPointManager(string fileName)
    {
      try
      {
        _syncPointManager = new SyncPointManager(fileName + ".sync");
      }
      catch
      {
      }
    }

    /// <summary>
    /// A ".dbg" companion wins over ".save". The extended manager is stored in both fields, so code
    /// that only knows _savePointManager still gets it. Failure leaves both fields as they were.
    /// </summary>
    private void CreateSavePointManager(string fileName)
    {
      try
      {
        var savePointFileNameOld = fileName + ".save";
        var savePointFileNameEx = fileName + ".dbg";
        if (File.Exists(savePointFileNameEx))
        {
          _savePointManagerEx = new SavePointManagerEx(savePointFileNameEx);
          _savePointManager = _savePointManagerEx;
        }
        else
        {
          _savePointManager = new SavePointManager(savePointFileNameOld);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// With KeepAlive set, nothing is closed, so the list stays usable after a Dispose call.
    /// Otherwise the raw stream is closed and the cache reader is released and nulled, after which
    /// reading or MultiThreadSession access will fail.
    /// </summary>
    public void Dispose(bool cleanUpMemory)
    {
      if (KeepAlive)
        return;
      myStream.Close();
      if (myCacheReader != null)
      {
        myCacheReader.Dispose(cleanUpMemory);
        myCacheReader = null;
      }
    }

    public bool MultiThreadSession
    {
      get
      {
        return myCacheReader.MultiThreadSession;
      }
      set
      {
        myCacheReader.MultiThreadSession = value;
      }
    }

    public void Reset()
    {
      Reset(true);
    }

    /// <summary>
    /// A full reset forgets the current entry, so the loop below must read at least one entry. A
    /// partial reset keeps the current entry and only re-scans if that entry is ignorable.
    /// </summary>
    public void Reset(bool doFullReset)
    {
      if (doFullReset)
        myCurrentTraceEntry = null;
      if (_syncPointManager != null)
        _syncPointManager.MoveFirst();
      myLastProgressUpdate = 0L;
      myWrappedAround = false;
      myHighTime = StartHighTime;
      myCurrentBufferIndex = 0L;
      mySyncPoint = null;
      myFunctionArgument = null;
      myFunctionResult = null;
      // Consumes leading entries until it finds one whose output is not ignored. If the file runs
      // out first, it returns with StartTime unchanged.
      while (myCurrentTraceEntry == null || myCurrentTraceEntry.IgnoreOutput())
      {
        if (!HasNext())
          return;
        // An absolute time/thread entry only sets the base high time. It is dropped so the loop
        // continues to a real entry.
        if (myCurrentTraceEntry is VirtualTraceEntryAbsTimeThread)
        {
          myHighTime = myCurrentTraceEntry.AbsHighTime();
          myCurrentTraceEntry = null;
          myCurrentTraceEntryLength = 0;
        }
        else
        {
          if (myCurrentTraceEntry.AbsHighTime() > 0L)
            myHighTime = myCurrentTraceEntry.AbsHighTime();
          // An entry with both relative high time and low time zero carries no usable timestamp,
          // so it cannot anchor StartTime and is skipped.
          if (myCurrentTraceEntry.RelHighTime() == 0L && myCurrentTraceEntry.AbsLowTime() == 0L)
          {
            myCurrentTraceEntry = null;
            myCurrentTraceEntryLength = 0;
          }
        }
      }
      // StartTime is the full timestamp of the first real entry, that is, the base high time plus
      // the entry's relative high time and low time.
      resetStartTime(doFullReset);
      if (_savePointManager != null)
      {
        _savePointManager.StartTimeOffset = TraceStartTime;
      }
      myWrappedAround = false;
      // For a linear file, myLastTraceIndex is Count. Setting the index there makes the next
      // HasNext see index > Count-1, wrap to 0 and then read until the index reaches Count. With
      // Count 1000, index 1000 becomes 0 and reading stops at 1000.
      myCurrentBufferIndex = myLastTraceIndex;
    }

    private void resetStartTime(bool resetOffsets)
    {
      StartTime = GetCurrentHighTimeLowTime();
    }

    /// <summary>
    /// Requires a current entry. It is only called after the Reset loop has found one.
    /// </summary>
    private long GetCurrentHighTimeLowTime()
    {
      return myHighTime + myCurrentTraceEntry.RelHighTime() + myCurrentTraceEntry.AbsLowTime();
    }

    /// <summary>
    /// Builds a new item from the entry that the last HasNext decoded. It also consumes the
    /// one-shot state gathered since the previous item: overhead-call count, CPU time, arguments,
    /// result, resume entry and sync point. Reading Current twice loses that state on the second
    /// read.
    /// </summary>
    public TraceItem Current
    {
      get
      {
        var rawTimestamp = 0L;
        var lowTime = 0L;
        var methodId = 0U;
        var traceEntry = myCurrentTraceEntry;
        lowTime = traceEntry.AbsLowTime();
        rawTimestamp = myHighTime + lowTime;
        methodId = traceEntry.MethodId();
        TraceItem traceItem = new TraceItem();
        traceItem.SuspendTimeSpan = 0L;
        traceItem.rawTimeStamp = rawTimestamp;
        traceItem.methodId = methodId;
        traceItem.originalMethodID = methodId;
        traceItem.threadId = myThreadId;
        traceItem.SectionNumber = mySectionNumber;
        traceItem.NumberOfBlackBoxedCalls = myNumberOfBBOverheadCalls;
        traceItem.CPUTime = myCPUTime;
        traceItem.IsCPUTickFormat = _isCpuTickFormat;
        myNumberOfBBOverheadCalls = 0U;
        myCPUTime = 0L;
        _isCpuTickFormat = false;
        // myPosition is the word index just past the entry, so subtracting its length gives the
        // entry's own start. For an entry at word 100 with length 3, 103 - 3 = 100.
        traceItem.Position = myPosition - myCurrentTraceEntryLength;

        // With a ring buffer, positions are rebased so that the ring start reads as zero. After
        // the wrap, the part from start to end comes first.
        if (RingBufferStartPosition > 0L)
        {
          if (!myWrappedAround)
          {
            traceItem.Position -= RingBufferStartPosition;
          }
          else
          {
            traceItem.Position = RingBufferEndPosition - RingBufferStartPosition + myPosition;
          }
        }

        traceItem.CurrentEntry = myCurrentTraceEntry;
        traceItem.FunctionArgs = myFunctionArgument;
        traceItem.FunctionResult = myFunctionResult;
        myFunctionArgument = null;
        myFunctionResult = null;
        if (myResumeEntry != null)
        {
          // Suspend and resume times are made relative to StartTime and divided by 16, the same
          // scale TraceStartTime uses with its shift by 4.
          traceItem.SuspendTimeStamp = (myResumeEntry.SuspendTime - myStartTime) / 16L;
          traceItem.ResumeTimeStamp = (myResumeEntry.ResumeTime - myStartTime) / 16L;
          myResumeEntry = null;
        }
        else
        {
          traceItem.SuspendTimeStamp = 0L;
          traceItem.ResumeTimeStamp = 0L;
        }

        if (myExtendedResumeEntry != null)
        {
          // The extended resume entry stays pending until an item's CPU time passes the recorded
          // suspend CPU time. Since CPU time is cleared after every item, only items that follow a
          // CPU-time entry can pick it up.
          if (traceItem.CPUTime > myExtendedResumeEntry.CPUSuspendTime)
          {
            traceItem.ExtendedResumeEntry = myExtendedResumeEntry;
            myExtendedResumeEntry = null;
          }
          else
          {
            traceItem.ExtendedResumeEntry = null;
          }
        }
        else
        {
          traceItem.ExtendedResumeEntry = null;
        }

        if (mySyncPoint != null)
        {
          traceItem.SyncPoint = mySyncPoint;
          // The sync point's relative timestamp is filled in here, using the current StartTime,
          // before it is handed over.
          mySyncPoint.RelativeTimeStamp = (mySyncPoint.TimeStamp - myStartTime) / 16L;
          mySyncPoint = null;
        }
        else
        {
          traceItem.SyncPoint = null;
        }
        if (_savePointManager != null)
        {
          // These are assigned through the TraceItem type, so they are shared by all items rather
          // than stored per item.
          TraceItem.SavePointManager = _savePointManager;
          TraceItem.SavePointManagerEx = _savePointManagerEx;
        }
        return traceItem;
      }
    }

    /// <summary>
    /// The setter also writes the StartTime held on the TraceItem type. That value is shared with
    /// every other list that sets it.
    /// </summary>
    public long StartTime
    {
      get
      {
        return myStartTime;
      }
      set
      {
        myStartTime = value;
        TraceItem.StartTime = value;
      }
    }

    public TraceFormat FormatOfTrace
    {
      get
      {
        return myFormatOfTrace;
      }
      set
      {
        SetFormatOfTrace(value, true);
      }
    }

    public SyncPoint CurrentSyncPoint
    {
      get
      {
        return mySyncPoint;
      }
      set
      {
        mySyncPoint = value;
      }
    }

    /// <summary>
    /// Without a pointer reset, only myWrappedAround is set. Reading then continues from the
    /// current index straight toward myLastTraceIndex without the wrap step.
    /// </summary>
    public void SetFormatOfTrace(TraceFormat f, bool resetPointer)
    {
      myFormatOfTrace = f;
      if (resetPointer)
      {
        Reset(true);
        return;
      }
      myWrappedAround = true;
    }

    public bool CheckConsistence()
    {
      return true;
    }

    /// <summary>
    /// Shifting by 4 divides the raw start time by 16, matching the scale of the relative stamps in
    /// Current.
    /// </summary>
    public long TraceStartTime
    {
      get
      {
        return myStartTime >> 4;
      }
    }

    /// <summary>
    /// Setting the start point clears the cached update rate and repositions the cursor at once.
    /// </summary>
    public long TraceFrom
    {
      get
      {
        return myTraceFrom;
      }
      set
      {
        myTraceFrom = value;
        _updateRate = 0L;
        SeekToStartPosition();
      }
    }

    /// <summary>
    /// TraceFrom is a word index, so it is multiplied by 4 to get a byte offset. Only an
    /// extended-type sync manager can move that offset, through MoveTo, to a position where time
    /// and thread state are known. In every other case reading restarts from word zero, and
    /// MoveNextInternal skips forward instead.
    /// </summary>
    public void SeekToStartPosition()
    {
      long startOffset = 4L * myTraceFrom;
      if (_syncPointManager != null && _syncPointManager.IsExtendedType)
      {
        if (_syncPointManager.MoveTo(ref startOffset))
        {
          TraceItem currentSyncPoint = _syncPointManager.CurrentSyncPoint;
          // Shifting right then left by 32 clears the low half and keeps only the high time. For
          // example, 0x0000000500001234 becomes 0x0000000500000000.
          myHighTime = currentSyncPoint.rawTimeStamp >> 32 << 32;
          myThreadId = currentSyncPoint.threadId;
          mySyncPoint = currentSyncPoint.SyncPoint;
        }
        else
        {
          startOffset = 0L;
        }
      }
      else
      {
        startOffset = 0L;
      }
      // In ring-buffer mode, reading begins at the ring start (plus any sync offset) and stays
      // unwrapped until RingBufferEndPosition. After the wrap it stops one word before the start,
      // or at RingBufferStopPosition when one is set.
      if (RingBufferStartPosition > 0L)
      {
        startOffset += 4L * RingBufferStartPosition;
        myCurrentBufferIndex = startOffset / 4L;
        myLastTraceIndex = RingBufferStartPosition - 1L;
        if (RingBufferStopPosition > 0L)
        {
          myLastTraceIndex = RingBufferStopPosition;
        }
        myWrappedAround = false;
        return;
      }
      // Marking the cursor as wrapped makes the linear case read straight on to myLastTraceIndex
      // without the wrap-to-zero step.
      myCurrentBufferIndex = startOffset / 4L;
      myWrappedAround = true;
    }

    public long TraceTill
    {
      get
      {
        return myTraceTill;
      }
      set
      {
        myTraceTill = value;
        _updateRate = 0L;
      }
    }

    public long Position
    {
      get
      {
        return myPosition;
      }
      set
      {
        myPosition = value;
      }
    }

    /// <summary>
    /// Restores the manager that Recycle mode parked. If liveFurther is false, the parked copy is
    /// dropped, so a second call restores null.
    /// </summary>
    public void RecycleSyncPointManger(bool liveFurther)
    {
      _syncPointManager = _oldSyncPointManager;
      if (!liveFurther)
      {
        _oldSyncPointManager = null;
      }
      if (_syncPointManager != null)
      {
        _syncPointManager.MoveFirst();
      }
    }

    /// <summary>
    /// While a ring-buffer start is set, any requested mode is stored as Never.
    /// </summary>
    public SyncPointManagerUsageType SyncPointManagerUsage
    {
      get
      {
        return _syncPointManagerUsageType;
      }
      set
      {
        if (RingBufferStartPosition != 0L)
        {
          value = SyncPointManagerUsageType.Never;
        }
        _syncPointManagerUsageType = value;
      }
    }

    public SavePointManager SavePointManager
    {
      get
      {
        return _savePointManager;
      }
      set
      {
        _savePointManager = value;
      }
    }

    public SavePointManagerEx SavePointManagerEx
    {
      get
      {
        return _savePointManagerEx;
      }
      set
      {
        _savePointManagerEx = value;
      }
    }

    /// <summary>
    /// The OldReverted format is stored backwards, so it goes through the reversing reader. The
    /// other format handled here goes through the forward page cache.
    /// </summary>
    private void SetCache(long offset, int length, ref byte[] buffer)
    {
      if (myFormatOfTrace == VirtualTraceEntryList.TraceFormat.OldReverted)
        ReadCacheReverse(offset, length, ref buffer, 0);
      else
        SetCache(offset, length, ref buffer, 0);
    }

    /// <summary>
    /// This is a two-page cache of 1 MiB pages, holding the current page and the previous one. A
    /// read that crosses a page end is finished by a recursive call, and its offset wraps modulo
    /// the stream length. A negative offset is clamped to 0.
    /// </summary>
    private void SetCache(long offset, int length, ref byte[] buffer, int depth)
    {
      var cacheOffset = offset;
      var readLength = length;
      if (cacheOffset < 0L)
      {
        cacheOffset = 0L;
      }
      // The offset is rounded down to its page. For example, offset 0x0FFFF8 gives page 0 and
      // in-page start 0xFFFF8.
      long remainingCacheOffset = cacheOffset - cacheOffset % 0x100000L;
      int pageStart = (int)(cacheOffset - remainingCacheOffset);
      int remainingBytesFromCache = 0;
      // A hit on either cached page needs no I/O. The bytes served are limited to what remains in
      // the page: in the example above, min(16, 0x100000 - 0xFFFF8) = 8.
      if (remainingCacheOffset == myCacheOffset || remainingCacheOffset == oldCacheOffset)
      {
        remainingBytesFromCache = Math.Min(readLength, 0x100000 - pageStart);
      }
      else
      {
        // On a miss, the current page moves to the old slot before it is overwritten. A reader
        // stepping back across a page boundary can then still be served without reading again.
        oldCacheOffset = myCacheOffset;
        int pageLength = oldCachePage.Length;
        for (int i = 0; i < pageLength; i++)
        {
          oldCachePage[i] = myCachePage[i];
        }
        long seekOffset = 0L;
        if (remainingCacheOffset > 0L)
        {
          seekOffset = remainingCacheOffset;
        }
        // A seek is skipped when the wanted page directly follows the current one. In that case
        // the stream is already positioned there from the last 1 MiB read.
        if (myCacheOffset + 0x100000L != seekOffset)
        {
          myStream.Seek(seekOffset, SeekOrigin.Begin);
        }
        int bytesRead = myStream.Read(myCachePage, 0, 0x100000);
        myCacheOffset = remainingCacheOffset;
        remainingBytesFromCache = Math.Min(readLength, 0x100000 - pageStart);
      }
      // When the wanted page matches the current page, it is copied from there. Otherwise the
      // request was a hit on the old page, and that page is used.
      if (myCacheOffset == remainingCacheOffset)
      {
        int endIndex = pageStart + remainingBytesFromCache;
        int targetIndex = 0;
        for (int j = pageStart; j < endIndex; j++)
        {
          buffer[targetIndex] = myCachePage[j];
          targetIndex++;
        }
        readLength -= remainingBytesFromCache;
      }
      else
      {
        var endIndex = pageStart + remainingBytesFromCache;
        var targetIndex = 0;
        for (var j = pageStart; j < endIndex; j++)
        {
          buffer[targetIndex] = oldCachePage[j];
          targetIndex++;
        }
        readLength -= remainingBytesFromCache;
      }
      // The rest of the request (8 bytes in the example) is read from the next offset into a
      // temporary buffer and appended after the bytes already copied.
      if (readLength > 0)
      {
        offset = (offset + remainingBytesFromCache) % myStreamLength;
        var buff = new byte[readLength];
        SetCache(offset, readLength, ref buff, depth + 1);
        for (var k = 0; k < readLength; k++)
        {
          buffer[remainingBytesFromCache + k] = buff[k];
        }
      }
    }

    /// <summary>
    /// The file is treated as byte-reversed: logical offset 0 is the last physical byte, and bytes
    /// are copied in descending order. The page cache and the handling of page crossings work as in
    /// SetCache.
    /// </summary>
    private void ReadCacheReverse(long offset, int length, ref byte[] buffer, int depth)
    {
      // Maps the logical offset to its physical position. With a stream of 1000 bytes, logical 0
      // becomes physical 999.
      var cacheOffset = myStreamLength - 1L - offset;
      var readLength = length;
      if (cacheOffset < 0L)
      {
        cacheOffset = 0L;
      }
      long remainingCacheOffset = cacheOffset - cacheOffset % 0x100000L;
      int cacheStartPosition = (int)(cacheOffset - remainingCacheOffset);
      int remainingBytesFromCache = 0;
      if (remainingCacheOffset == myCacheOffset || remainingCacheOffset == oldCacheOffset)
      {
        // Walking backwards, a page can supply only the bytes at or below the start position,
        // which is 1 + cacheStartPosition of them.
        remainingBytesFromCache = Math.Min(readLength, 1 + cacheStartPosition);
      }
      else
      {
        oldCacheOffset = myCacheOffset;
        int pageLength = oldCachePage.Length;
        for (int i = 0; i < pageLength; i++)
        {
          oldCachePage[i] = myCachePage[i];
        }
        long seekOffset = 0L;
        if (remainingCacheOffset > 0L)
        {
          seekOffset = remainingCacheOffset;
        }
        if (myCacheOffset + 0x100000L != seekOffset)
        {
          myStream.Seek(seekOffset, SeekOrigin.Begin);
        }
        myStream.Read(myCachePage, 0, 0x100000);
        myCacheOffset = remainingCacheOffset;
        remainingBytesFromCache = Math.Min(readLength, 1 + cacheStartPosition);
      }
      if (myCacheOffset == remainingCacheOffset)
      {
        int endIndex = cacheStartPosition - remainingBytesFromCache;
        int targetIndex = 0;
        for (int j = cacheStartPosition; j > endIndex; j--)
        {
          buffer[targetIndex] = myCachePage[j];
          targetIndex++;
        }
        readLength -= remainingBytesFromCache;
      }
      else
      {
        int endIndex = cacheStartPosition - remainingBytesFromCache;
        int targetIndex = 0;
        for (int j = cacheStartPosition; j > endIndex; j--)
        {
          buffer[targetIndex] = oldCachePage[j];
          targetIndex++;
        }
        readLength -= remainingBytesFromCache;
      }
      if (readLength > 0)
      {
        offset = (offset + remainingBytesFromCache) % myStreamLength;
        byte[] buff = new byte[readLength];
        ReadCacheReverse(offset, readLength, ref buff, depth + 1);
        for (int k = 0; k < readLength; k++)
        {
          buffer[remainingBytesFromCache + k] = buff[k];
        }
      }
      // The whole read is reversed once more, four bytes at a time, and only at the top level so
      // nested calls do not undo each other. The net effect is that words come out in reverse file
      // order while the bytes inside each word keep their stored order.
      if (depth == 0)
      {
        byte[] buffRev = new byte[buffer.Length + 4];
        for (int l = 0; l < buffer.Length; l++)
        {
          // Index l takes the mirrored byte inside its own 4-byte group. For example, b0 b1 b2 b3
          // becomes b3 b2 b1 b0.
          buffRev[l] = buffer[(l / 4 * 4) + (3 - (l % 4))];
        }
        for (int m = 0; m < buffer.Length; m++)
        {
          buffer[m] = buffRev[m];
        }
      }
    }

    public bool MoveNext()
    {
      return MoveNextInternal();
    }

    /// <summary>
    /// The value is computed once per TraceFrom/TraceTill setting. This also sets _processRange,
    /// which the progress fraction needs. A TraceTill of 0 or long.MaxValue means "to the end". For
    /// example, a range of 500000 words gives an update every 5000 words, while ranges under 100000
    /// use the floor of 1000.
    /// </summary>
    public long UpdateRate
    {
      get
      {
        if (_updateRate != 0L)
        {
          return _updateRate;
        }
        long traceEnd = TraceTill;
        if (TraceTill == 9223372036854775807L)
        {
          traceEnd = Count;
        }
        else if (TraceTill == 0L)
        {
          traceEnd = Count;
        }
        _processRange = traceEnd - TraceFrom;
        _updateRate = Math.Max(1000L, _processRange / 100L);
        return _updateRate;
      }
    }

    /// <summary>
    /// Decodes the next entry and then reports progress. If the entry lies before TraceFrom, it may
    /// first jump ahead through the sync point manager. Entries whose output is ignored are skipped
    /// by recursing, so a long run of them nests one call per entry.
    /// </summary>
    private bool MoveNextInternal()
    {
      if (!HasNext())
        return false;
      // HasNext has already advanced the index past the entry, so myPosition marks the entry's
      // end. Current relies on that.
      long position = myCurrentBufferIndex - myOverlap;
      myPosition = position;
      long streamPosition = myPosition;
      // The position is rebased the same way as in Current, so it can be compared with TraceFrom
      // in ring-buffer coordinates.
      if (RingBufferStartPosition > 0L)
      {
        if (!myWrappedAround)
        {
          streamPosition -= RingBufferStartPosition;
        }
        else
        {
          streamPosition = RingBufferEndPosition - RingBufferStartPosition + position;
        }
      }
      if (streamPosition >= TraceFrom)
      {
        if (LoadProgress != null && streamPosition - myLastProgressUpdate > UpdateRate)
        {
          // The reported progress covers only 0 to 0.97 for the processed range.
          myProgressInfo.Progress = 0.0 + (0.97 * ((double)(streamPosition - TraceFrom) / (double)_processRange));
          myProgressInfo.Text = "Processing...";
          LoadProgress(this, myProgressInfo);
          myLastProgressUpdate = streamPosition;
        }
      }
      else
      {
        // The manager gets the byte offset of TraceFrom and supplies an offset to resume from. The
        // entry there is then decoded again by HasNext. Depending on the usage mode, the manager
        // may be dropped or parked after this jump.
        if (SyncPointManagerUsage != SyncPointManagerUsageType.Never && _syncPointManager != null)
        {
          long syncOffset = _syncPointManager.Left(TraceFrom * 4L);
          myCurrentBufferIndex = syncOffset / 4L;
          if (!HasNext())
            return false;
          position = myCurrentBufferIndex - myOverlap;
          myPosition = position;
          SyncPointManagerPostProcessing();
        }
        if (LoadProgress != null && streamPosition - myLastProgressUpdate > UpdateRate)
        {
          double traceTill = TraceFrom;
          if (traceTill == long.MaxValue)
          {
            traceTill = Count;
          }
          // While skipping, progress is the fraction of the way to TraceFrom, using the local
          // named traceTill.
          myProgressInfo.Progress = streamPosition / traceTill;
          myProgressInfo.Text = "Continuing...";
          LoadProgress(this, myProgressInfo);
          myLastProgressUpdate = streamPosition;
        }
      }
      if (myCurrentTraceEntry.IgnoreOutput())
        return this.MoveNextInternal();
      return true;
    }

    /// <summary>
    /// Always needs no action, because the manager stays in place for later jumps.
    /// </summary>
    private void SyncPointManagerPostProcessing()
    {
      if (SyncPointManagerUsage == SyncPointManagerUsageType.FirstTime)
      {
        _syncPointManager = null;
        return;
      }
      if (SyncPointManagerUsage == SyncPointManagerUsageType.Recycle)
      {
        _oldSyncPointManager = _syncPointManager;
        _syncPointManager = null;
      }
    }

    /// <summary>
    /// Replacing the reader disposes the previous one with memory cleanup.
    /// </summary>
    public CachedStreamReader CacheReader
    {
      get
      {
        return myCacheReader;
      }
      set
      {
        if (myCacheReader != null)
        {
          myCacheReader.Dispose(true);
        }
        myCacheReader = value;
      }
    }

    /// <summary>
    /// Moves the cursor onto the next entry and decodes it, returning false once the read range is
    /// used up. An entry is first read as 4 words (16 bytes). Its Length, in words, decides whether
    /// a longer re-read is needed, and the index then advances by that many words. The entry's type
    /// then updates pending item state, the high time and the thread id.
    /// </summary>
    private unsafe bool HasNext()
    {
      // The first time the cursor passes the end (file end or RingBufferEndPosition), it wraps to
      // word 0. After that, reading stops at myLastTraceIndex.
      if (!myWrappedAround)
      {
        if (RingBufferEndPosition == 0L)
        {
          if (myCurrentBufferIndex > Count - 1L)
          {
            myCurrentBufferIndex = 0L;
            myWrappedAround = true;
          }
        }
        else if (myCurrentBufferIndex >= RingBufferEndPosition)
        {
          myCurrentBufferIndex = 0L;
          myWrappedAround = true;
        }
      }
      if (myWrappedAround && myCurrentBufferIndex >= myLastTraceIndex)
        return false;
      var traceEntryByteLength = 0;
      if (myFormatOfTrace == VirtualTraceEntryList.TraceFormat.OldReverted)
      {
        // OldReverted reads go through the managed page cache. The buffer is reallocated for each
        // entry.
        myBuffer = new byte[16];
        SetCache(myCurrentBufferIndex * 4L, 16, ref myBuffer);
        myCurrentTraceEntry = CreateTraceEntry(myBuffer);
        myCurrentTraceEntryLength = myCurrentTraceEntry.Length();
        traceEntryByteLength = myCurrentTraceEntryLength;
        if (traceEntryByteLength > 4)
        {
          myBuffer = new byte[traceEntryByteLength * 4];
          SetCache(myCurrentBufferIndex * 4L, traceEntryByteLength * 4, ref myBuffer);
          myCurrentTraceEntry = CreateTraceEntry(myBuffer);
          myCurrentTraceEntryLength = myCurrentTraceEntry.Length();
        }
      }
      else
      {
        // CachedRead receives a pointer it sets to the requested bytes. It starts as null.
        uint* ptr = (uint*)IntPtr.Zero.ToPointer();
        int numBytesToRead = 16;
        // Near the end of a wrapped read, fewer than 16 bytes remain. For example, with Count 1000
        // and index 997, (1000 - 997) * 4 = 12 bytes are read.
        if (myCurrentBufferIndex + 4 >= myStreamLengthDiv4 && myWrappedAround)
        {
          numBytesToRead = (int)((myStreamLengthDiv4 - myCurrentBufferIndex) * 4);
        }
        myCacheReader.CachedRead(myCurrentBufferIndex * 4L, numBytesToRead, ref ptr);
        myCurrentTraceEntry = CreateTraceEntry(ptr, numBytesToRead);
        myCurrentTraceEntryLength = myCurrentTraceEntry.Length();
        traceEntryByteLength = myCurrentTraceEntryLength;
        if (traceEntryByteLength > 4)
        {
          myCacheReader.CachedRead(myCurrentBufferIndex * 4L, traceEntryByteLength * 4, ref ptr);
          myCurrentTraceEntry = CreateTraceEntry(ptr, traceEntryByteLength * 4);
          myCurrentTraceEntryLength = myCurrentTraceEntry.Length();
        }
      }
      // Control entries (sync points and the three resume kinds) carry no time or thread deltas,
      // so they leave the running high time and thread unchanged.
      bool updateHighTime = true;
      bool updateThread = true;
      myCurrentBufferIndex += traceEntryByteLength;
      // A blackbox entry's overhead-call count is attached to the next item that Current builds.
      if (myCurrentTraceEntry.isBlackboxEntry)
      {
        uint numberOfOverheadCalls = ((VirtualTraceEntryBlackboxEntry)myCurrentTraceEntry).GetNumberOfOverheadCalls();
        myNumberOfBBOverheadCalls = numberOfOverheadCalls;
      }
      else
      {
        if (myCurrentTraceEntry.isSyncPoint)
        {
          mySyncPoint = ((VirtualTraceEntrySyncPoint)myCurrentTraceEntry).GetSyncPoint();
          updateHighTime = false;
          updateThread = false;
        }
      }

      if (myCurrentTraceEntry.isAutoSaveResumeEx)
      {
        myResumeEntry = ((VirtualTraceEntryAutoSaveResumeEx)myCurrentTraceEntry).GetResumeEntry();
        updateHighTime = false;
        updateThread = false;
      }
      else
      {
        if (myCurrentTraceEntry.isAutoSaveResume)
        {
          myResumeEntry = ((VirtualTraceEntryAutoSaveResume)myCurrentTraceEntry).GetResumeEntry();
          updateHighTime = false;
          updateThread = false;
        }
      }

      if (myCurrentTraceEntry.isAutoSaveResumeEx2)
      {
        myExtendedResumeEntry = ((VirtualTraceEntryExtendedAutoSave)myCurrentTraceEntry).GetResumeEntry();
        updateHighTime = false;
        updateThread = false;
      }
      else
      {
        if (myCurrentTraceEntry.isDataTraceArgument)
        {
          if (myGetArgs)
          {
            // A failed argument decode is ignored, leaving whatever argument array was already
            // pending. A failed return value decode stores UndecodableValue instead.
            try
            {
              myFunctionArgument = ((VirtualTraceEntryArgumentInfo)myCurrentTraceEntry).DecodeStream(myMaxStringLength, myFormatOfTrace);
            }
            catch (Exception)
            {
            }
          }
        }
        else
        {
          if (myCurrentTraceEntry.isDataTraceReturnValue)
          {
            if (myGetArgs)
            {
              try
              {
                myFunctionResult = ((VirtualTraceEntryReturnValueInfo)myCurrentTraceEntry).DecodeStream(myMaxStringLength, myFormatOfTrace);
              }
              catch (Exception)
              {
                myFunctionResult = VirtualTraceEntryBase.UndecodableValue;
              }
            }
          }
          else
          {
            // Each separator starts a new section, and every later item carries the new number.
            if (myCurrentTraceEntry.isSeparator)
            {
              mySectionNumber++;
            }
            else
            {
              if (myCurrentTraceEntry.isCPUTimeEntry)
              {
                VirtualTraceEntryCPUTime virtualTraceEntryTime = myCurrentTraceEntry as VirtualTraceEntryCPUTime;
                myCPUTime = virtualTraceEntryTime.GetCPUTime();
                _isCpuTickFormat = virtualTraceEntryTime.isTicksFormat;
              }
            }
          }
        }
      }
      // A relative high time is added first. A nonzero absolute high time then overrides the
      // result.
      if (updateHighTime)
      {
        long relHighTime = myCurrentTraceEntry.RelHighTime();
        if (relHighTime != 0L)
        {
          myHighTime += relHighTime;
        }
        long absHighTime = myCurrentTraceEntry.AbsHighTime();
        if (absHighTime != 0L && absHighTime != myHighTime)
        {
          myHighTime = absHighTime;
        }
      }
      if (myHighTime != _myLastHighTime)
      {
        _myLastHighTime = myHighTime;
      }
      if (updateThread)
      {
        uint relThread = myCurrentTraceEntry.RelThread();
        if (relThread > 0U)
        {
          // Before CommonFormat3, thread ids are delta-coded. For example, thread 5 with a
          // relative value of 2 becomes 7. From CommonFormat3 on, the same value 2 becomes the
          // thread id itself. A nonzero absolute thread always wins.
          if (FormatOfTrace < TraceFormat.CommonFormat3)
          {
            myThreadId += relThread;
          }
          else
          {
            myThreadId = relThread;
          }
        }
        uint absThread = myCurrentTraceEntry.AbsThread();
        if (absThread > 0U)
        {
          myThreadId = absThread;
        }
      }
      if (myThreadId != _myLastThreadID)
      {
        _myLastThreadID = myThreadId;
      }
      return true;
    }

    /// <summary>
    /// Counts 32-bit words, not entries. Trailing bytes beyond a multiple of 4 are not counted.
    /// </summary>
    public long Count
    {
      get
      {
        return myStreamLengthDiv4;
      }
    }

    private VirtualTraceEntryBase CreateTraceEntry(byte[] buff)
    {
      return VirtualTraceEntryBase.CreateTraceEntry(buff);
    }

    private unsafe VirtualTraceEntryBase CreateTraceEntry(uint* ptr, int length)
    {
      return VirtualTraceEntryBase.CreateTraceEntry(ptr, length);
    }

    private bool GetPageFaultInfo(ref ulong cpuTicks, ref uint pages)
    {
      pages = 0U;
      cpuTicks = 0UL;
      return true;
    }

    public IEnumerator<TraceItem> GetEnumerator()
    {
      return this;
    }

    public void Dispose()
    {
      Dispose(true);
    }

    public long StartHighTime { get; set; }
    public long RingBufferEndPosition
    {
      get
      {
        return _ringBufferEndPosition;
      }
      set
      {
        _ringBufferEndPosition = value;
      }
    }

    public long RingBufferStopPosition
    {
      get
      {
        return _ringBufferStopPosition;
      }
      set
      {
        _ringBufferStopPosition = value;
      }
    }

    public long RingBufferStartPosition
    {
      get
      {
        return _ringBufferStartPosition;
      }
      set
      {
        // A positive ring start also switches sync point use off, because the setter below forces
        // Never.
        if (value > 0L)
        {
          SyncPointManagerUsage = SyncPointManagerUsageType.Never;
        }
        _ringBufferStartPosition = value;
      }
    }

    object System.Collections.IEnumerator.Current
    {
      get
      {
        return Current;
      }
    }

    TraceItem IEnumerator<TraceItem>.Current
    {
      get
      {
        return Current;
      }
    }

    /// <summary>
    /// When set, Dispose leaves the stream and cache reader open.
    /// </summary>
    public bool KeepAlive { get; set; }

    public event ProgressDelegate LoadProgress;
    private long myStreamLength;
    private long myStreamLengthDiv4;
    /// <summary>
    /// Word index at which a wrapped read stops.
    /// </summary>
    private long myLastTraceIndex;
    private VirtualTraceEntryBase myCurrentTraceEntry;
    /// <summary>
    /// Length of the current entry in 32-bit words.
    /// </summary>
    private int myCurrentTraceEntryLength;
    private object[] myFunctionArgument;
    private object myFunctionResult;
    private ResumeEntry myResumeEntry;
    private SyncPoint mySyncPoint;
    /// <summary>
    /// Cursor as a word index. Byte offsets are this value times 4.
    /// </summary>
    private long myCurrentBufferIndex;
    private Stream myStream;
    /// <summary>
    /// False until the cursor has passed the file or ring end once. The stop check against
    /// myLastTraceIndex applies only when it is true.
    /// </summary>
    private bool myWrappedAround;
    private long myStartTime;
    /// <summary>
    /// Running high time, already shifted into the upper 32 bits.
    /// </summary>
    private long myHighTime;
    private uint myThreadId;
    private long myMaxStringLength = 256L;
    private long myLastProgressUpdate;
    private bool myGetArgs;
    private int mySectionNumber;
    private uint myNumberOfBBOverheadCalls;
    private long myCPUTime;
    private bool _isCpuTickFormat;
    private TraceFormat myFormatOfTrace;
    private long myTraceFrom;
    private long myTraceTill;
    private long myPosition;
    private SyncPointManagerUsageType _syncPointManagerUsageType = SyncPointManagerUsageType.FirstTime;
    private SyncPointManager _oldSyncPointManager;
    private Pelreza.SpeedTrace.TraceProcessing.Tracing.SyncPointManager _syncPointManager;
    private long myOverlap;
    private SavePointManager _savePointManager;
    private SavePointManagerEx _savePointManagerEx;
    private long _updateRate;
    private long _processRange;
    private TraceItem s_NewItem = new TraceItem();
    /// <summary>
    /// Current 1 MiB page of the raw-stream cache. Only the first 0x100000 bytes are filled or
    /// copied.
    /// </summary>
    private byte[] myCachePage = new byte[0x200000];
    /// <summary>
    /// -1 means no page has been loaded yet, so the first read always misses.
    /// </summary>
    private long myCacheOffset = -1L;
    private byte[] myBuffer = new byte[16];
    private ProgressInfo myProgressInfo = new ProgressInfo();
    private CachedStreamReader myCacheReader;
    private long _myLastHighTime;
    private long _myLastThreadID;
    private ExtendedResumeEntry myExtendedResumeEntry;
    /// <summary>
    /// Previous page, kept so a read that steps back one page can still be served from memory.
    /// </summary>
    private byte[] oldCachePage = new byte[0x100000];
    private long oldCacheOffset = -1L;
    private long _ringBufferEndPosition;
    private long _ringBufferStopPosition;
    private long _ringBufferStartPosition;
  }
}
