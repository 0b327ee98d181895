/*
 * Enumerates the entries of a binary trace file as a sequence of 4-byte words that may form a ring
 * buffer. MoveNext calls IncrementBufferIndex, which reads the words at the current index, decodes
 * them with RawTraceEntry and advances the index by the entry's item count. OldReverted files are
 * read through this class's own two-page cache; other formats go through a CacheReader. Each entry
 * is folded into running state: high timestamp, thread id, section number, and pending side data
 * such as sync points, resume spans, call arguments and results. Current packs that state into a
 * new TraceEntry. TraceFrom, optionally with a sync-point index, moves the start position, and
 * ResetPosition rewinds to the first usable entry and sets StartTime, which is also copied into
 * TraceEntry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Metadata;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Positions are word indexes: index i refers to byte offset 4*i, as in the reads at
    /// myCurrentBufferIndex*4 and the TraceFrom*4 lookups.
    /// </summary>
    [Serializable]
    public class VirtualTraceEntryList : IEnumerator<TraceEntry>
    {
        #region FormatOfTrace enum

        /// <summary>
        /// Only OldReverted changes how bytes are read: it goes through getBytesFromStreamBackWard
        /// and the private page cache, while every other value reads through the CacheReader.
        /// </summary>
        public enum TraceFormat
        {
            OldReverted = 0,
            AutoSave = 1,
            CommonFormat2 = 2,
            CommonFormat3 = 3
        } ;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Opens stream and initializes properties.
        /// </summary>
        public VirtualTraceEntryList(string pTraceName, bool pGetArgs, long pStartHighTime, uint pThreadId, long pMaxStringLength, CacheReader cacheReader)
        {
            // Loads the sync-point and save-point managers next to the trace file and opens a
            // StreamReader's base stream, which only the OldReverted reads use.
            InitializeVirtualTraceEntryList(pTraceName, pGetArgs, pStartHighTime, pThreadId, pMaxStringLength);

            // Assigning through the property closes any earlier reader; the stream length is then
            // taken from this reader, not from myStream.
            CacheReader = cacheReader;
            this.myStreamLength = this.myCacheReader.length;
            myStreamLengthDiv4 = this.myStreamLength / 4;

            // With myLastTraceIndex equal to Count, iteration that has wrapped to index 0 runs to
            // the last word; SeekToTraceFrom replaces this value for ring buffers.
            myLastTraceIndex = Count;

            // Count modulo itself, so zero for any non-empty stream; MoveNext_internal subtracts
            // it from the index to get Position.
            myOverlap = myLastTraceIndex % Count;
        }

        /// <summary>
        /// Same set-up as the first constructor, but it creates its own CacheReader on the trace
        /// file and switches it to multi-threaded mode.
        /// </summary>
        public VirtualTraceEntryList(string pTraceName, bool pGetArgs, long pStartHighTime, uint pThreadId, long pMaxStringLength)
        {
            InitializeVirtualTraceEntryList(pTraceName, pGetArgs, pStartHighTime, pThreadId, pMaxStringLength);
            CacheReader = new CacheReader(pTraceName);
            CacheReader.MultiThread = true;
            this.myStreamLength = this.myCacheReader.length;
            myStreamLengthDiv4 = this.myStreamLength / 4;

            myLastTraceIndex = Count;

            myOverlap = myLastTraceIndex % Count;
        }


        /// <summary>
        /// Lighter constructor: no sync-point or save-point managers are loaded, arguments and
        /// results are never decoded because myGetArgs stays false, and myOverlap keeps its default
        /// of zero.
        /// </summary>
        public VirtualTraceEntryList(string pTraceName, long pStartHighTime, uint pThreadId, long pMaxStringLength)
        {
            myGetArgs = false;
            CacheReader = new CacheReader(pTraceName);
            
            // The high part of the timestamp is kept in the upper 32 bits; for example
            // pStartHighTime 3 gives 3 << 32 = 12884901888, which ResetPosition later restores
            // through StartHighTime.
            myHighTime = pStartHighTime << 32;
            StartHighTime = this.myHighTime;

            myThreadId = pThreadId;
            myMaxStringLength = pMaxStringLength;
            myStream = new StreamReader(pTraceName).BaseStream;

            this.myStreamLength = this.myCacheReader.length;
            myStreamLengthDiv4 = this.myStreamLength / 4;

            myLastTraceIndex = Count;
        }

        #endregion

        #region ProgressChanged event

        /// <summary>
        /// Raised from MoveNext_internal at most once per UpdateRate words, both while skipping
        /// towards TraceFrom and while loading from it.
        /// </summary>
        public event LoadProgressHandler ProgressChanged;

        #endregion

        #region CurrentSyncPoint property

        /// <summary>
        /// Holds the block table from the latest paged entry or sync-point seek until Current
        /// attaches it to one TraceEntry and clears it.
        /// </summary>
        public BlockTable CurrentSyncPoint
        {
            get { return mySyncPoint; }
            set { mySyncPoint = value; }
        }
        #endregion

        #region StartTime property

        public long StartTime
        {
            get { return myStartTime; }
            set
            {
                myStartTime = value;
                // TraceEntry.myStartTime is accessed through the type, so every TraceEntry shares
                // the start time last set by any list.
                TraceEntry.myStartTime = value;
            }
        }
        #endregion

        #region FormatOfTrace property

        public TraceFormat FormatOfTrace
        {
            get { return myFormatOfTrace; }
            set { SetFormatOfTrace(value, true); }
        }

        /// <summary>
        /// With pFromStart the list rewinds at once; otherwise it is only marked as already
        /// wrapped, so IncrementBufferIndex stops at myLastTraceIndex instead of jumping back to
        /// index 0.
        /// </summary>
        public void SetFormatOfTrace(TraceFormat pNewFormat, bool pFromStart)
        {
            myFormatOfTrace = pNewFormat;

            if (pFromStart)
                ResetPosition(true);
            else
                myWrappedAround = true;
        }
        #endregion

        #region IsAvailable

        public bool IsAvailable()
        {
            return true;
        }
        #endregion

        #region TraceStartTime property

        public long TraceStartTime
        {
            // Start time in units of 16: shifting right by 4 divides a non-negative value by 16,
            // the scale Current also uses for resume and sync-point times. Example: StartTime 1600
            // gives 100.
            get { return myStartTime >> 4; }
        }
        #endregion

        #region TraceFrom property

        public long TraceFrom
        {
            get { return myTraceFrom; }
            set
            {
                myTraceFrom = value;
                // Clearing _updateRate makes UpdateRate recompute its step and the progress range
                // for the new bounds; the seek then moves the read index.
                _updateRate = 0;
                SeekToTraceFrom();
            }
        }

        /// <summary>
        /// Moves the read index to TraceFrom or near it. The byte offset TraceFrom*4 goes to the
        /// sync-point index. If TrySeek succeeds, the offset it leaves and the record's high time,
        /// thread id and sync point become the new state. Otherwise reading starts at offset 0 and
        /// walks forward.
        /// </summary>
        public void SeekToTraceFrom()
        {
            // move pointer of stream to minimize traversing

            long startTime = myTraceFrom * 4;
            if (_syncPointManager != null && _syncPointManager.HasIndex)
            {
                if (_syncPointManager.TrySeek(ref startTime))
                {
                    TraceEntry tmp = _syncPointManager.CurrentRecord;
                    // Shifting right and then left by 32 clears the low 32 bits, keeping only the
                    // high part of the record's timestamp, as myHighTime expects.
                    myHighTime = tmp.HighTime >> 32; myHighTime <<= 32;
                    myThreadId = tmp.ThreadId;
                    mySyncPoint = tmp.SyncPoint;
                }
                else
                {
                    startTime = 0;
                }
            }
            else
            {
                startTime = 0;
            }


            // For a ring buffer the offset counts from RingBufferStartPosition. Example: start 500
            // and no sync seek turn startTime 0 into 2000 bytes and index 500, and iteration ends
            // at index 499 after wrapping, or at RingBufferStopPosition when that is set.
            if (RingBufferStartPosition > 0)
            {
                startTime += 4*RingBufferStartPosition;
                myCurrentBufferIndex = startTime / 4;
                myLastTraceIndex = RingBufferStartPosition - 1;

                if (RingBufferStopPosition > 0)
                {
                    myLastTraceIndex = RingBufferStopPosition;
                }

                // Not yet wrapped, so IncrementBufferIndex runs to the buffer end, jumps to index
                // 0 and continues up to myLastTraceIndex.
                myWrappedAround = false;
            }
            else
            {
                myCurrentBufferIndex = startTime / 4;
                // Marked as already wrapped, so reading runs from here straight to
                // myLastTraceIndex with no jump back to 0.
                myWrappedAround = true;
            }
        }

        #endregion

        #region TraceTill property

        public long TraceTill
        {
            get { return myTraceTill; }
            set
            {
                // Unlike TraceFrom this does not move the index; it only feeds the progress range
                // through UpdateRate.
                myTraceTill = value;
                _updateRate = 0;
            }
        }
        #endregion

        #region Position Property

        /// <summary>
        /// Word index just past the current entry, minus myOverlap; MoveNext_internal sets it and
        /// Current derives the entry's start from it.
        /// </summary>
        public long Position
        {
            get { return myPosition; }
            set { myPosition = value; }
        }
        #endregion

        #region RestoreSyncPointManager

        /// <summary>
        /// Brings back the manager stashed by setOldSyncHandler in Suspended mode and rewinds it;
        /// with pKeepIfRingBuffer the stash is kept so it can be restored again.
        /// </summary>
        public void RestoreSyncPointManager(bool pKeepIfRingBuffer)
        {
            _syncPointManager = _oldSyncPointManager;
            if (!pKeepIfRingBuffer)
                _oldSyncPointManager = null;
            if (_syncPointManager != null)
            {
                _syncPointManager.ResetPosition();
            }
        }
        #endregion

        #region SyncPointManagerUsage

        /// <summary>
        /// Controls how MoveNext_internal uses the sync-point index while entries before TraceFrom
        /// are skipped: Disabled never jumps, Enabled jumps and then drops the manager, Suspended
        /// jumps and stashes the manager for RestoreSyncPointManager, and Pending jumps and keeps
        /// it.
        /// </summary>
        public enum SyncPointUsageMode
        {
            Disabled = 0,
            Enabled = 1,
            Pending = 2,
            Suspended = 3,
        } ;

        public SyncPointUsageMode SyncPointManagerUsage
        {
            get { return _syncPointManagerUsageType; }
            set
            {
                // Any nonzero RingBufferStartPosition forces Disabled, whatever value is assigned.
                if (RingBufferStartPosition != 0)
                    value = SyncPointUsageMode.Disabled;
                _syncPointManagerUsageType = value;
            }
        }
        #endregion

        #region SavePointManager

        /// <summary>
        /// Holds the TraceReader when a save-data file exists, otherwise the index from the
        /// autosave metadata file; Current copies it into TraceEntry.
        /// </summary>
        public TraceIndex SavePointManager
        {
            get { return _savePointManager; }
            set { _savePointManager = value; }
        }
        public TraceReader SavePointManagerEx
        {
            get { return _savePointManagerEx; }
            set { _savePointManagerEx = value; }
        }
        #endregion

        #region private

        /// <summary>
        /// Shared set-up for the two full constructors; the manager loaders swallow their own
        /// exceptions, so a missing side file leaves that manager null instead of failing
        /// construction.
        /// </summary>
        private void InitializeVirtualTraceEntryList(string pTraceName, bool pGetArgs, long pStartHighTime, uint pThreadId,
                                            long pMaxStringLength)
        {
            InitializeSyncPointManager(pTraceName);
            InitializeSavePointManager(pTraceName);
            myGetArgs = pGetArgs;
            myHighTime = pStartHighTime << 32;
            StartHighTime = this.myHighTime;
            myThreadId = pThreadId;
            myMaxStringLength = pMaxStringLength;
            myStream = new StreamReader(pTraceName).BaseStream;
        }

        
        private void InitializeSyncPointManager(string pTraceName)
        {
            try
            {
                _syncPointManager = new TraceEntryLoader(pTraceName + Constants.SYNC_DATA_EXTENSION);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Prefers the save-data file, whose TraceReader fills both fields; otherwise only a
        /// TraceIndex from the autosave metadata file is created and _savePointManagerEx stays
        /// null.
        /// </summary>
        private void InitializeSavePointManager(string pTraceName)
        {
            try
            {
                string autoSaveMetaDataFile = pTraceName + Constants.AUTOSAVE_METADATA_EXTENSION;
                string savePMFileName = pTraceName + Constants.SAVE_DATA_EXTENSION;
                if (File.Exists(savePMFileName))
                {
                    _savePointManagerEx = new TraceReader(savePMFileName);
                    _savePointManager = _savePointManagerEx;
                }
                else
                {
                    _savePointManager = new TraceIndex(autoSaveMetaDataFile);
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Does nothing while KeepAlive is set. Otherwise it closes the raw stream and the
        /// CacheReader, passing pKeepCacheReader on, and drops the reader so the CacheReader
        /// property returns null afterwards.
        /// </summary>
        public void ReleaseResources(bool pKeepCacheReader)
        {
            if (KeepAlive)
                return;

            myStream.Close();
            if (myCacheReader != null)
            {
                myCacheReader.Close(pKeepCacheReader);
                myCacheReader = null;
            }
        }

        /// <summary>
        /// Forwards to the current CacheReader, so it needs a reader that has not been released.
        /// </summary>
        public bool MultiThreadSession
        {
            get { return myCacheReader.MultiThread; }
            set { myCacheReader.MultiThread = value; }
        }
        

        //Implement methods of IEnumerator interface
        public void Reset()
        {
            ResetPosition(true);
        }

        /// <summary>
        /// Rewinds to the first usable entry and derives StartTime from it. With pResetStartTime
        /// the current entry is cleared first. Without it, an existing non-close entry is kept and
        /// the loop is skipped, so StartTime is recomputed from that entry against the restored
        /// StartHighTime.
        /// </summary>
        public void ResetPosition(bool pResetStartTime)
        {
            if (pResetStartTime)
                myCurrentTraceEntry = null;

            
            if (_syncPointManager != null)
            {
                _syncPointManager.ResetPosition();
            }
            

            myLastProgressUpdate = 0;
            myWrappedAround = false;
            myHighTime = StartHighTime;
            myCurrentBufferIndex = 0;

            mySyncPoint = null;

            myFunctionArgument = null;
            myFunctionResult = null;

            long lastIndex = myCurrentBufferIndex;
            // Reads entries from index 0 until one is neither a close entry nor empty. A
            // TraceEndMarker only supplies a new high time and is discarded. Any other entry with
            // a nonzero StartOffset also sets the high time, and one with zero timestamp delta and
            // zero byte length is discarded.
            while (myCurrentTraceEntry == null || myCurrentTraceEntry.IsCloseEntry())
            {
                lastIndex = myCurrentBufferIndex;
                if (!IncrementBufferIndex())
                {
                    // Running out of words returns here, leaving StartTime and the save-point
                    // origin unchanged and the index wherever reading stopped.
                    return;
                }

                if (myCurrentTraceEntry is TraceEndMarker)
                {
                    myHighTime = myCurrentTraceEntry.StartOffset();
                    myCurrentTraceEntry = null;
                    myCurrentTraceEntryLength = 0;
                }
                else
                {
                    if (myCurrentTraceEntry.StartOffset() > 0)
                    {
                        myHighTime = myCurrentTraceEntry.StartOffset();
                    }

                    if (myCurrentTraceEntry.HighTimestampDelta() == 0 && myCurrentTraceEntry.ByteLength() == 0)
                    {
                        myCurrentTraceEntry = null;
                        myCurrentTraceEntryLength = 0;
                    }
                } // else: if(myCurrentTraceEntry is TraceEndMarker)
            } // while

            ResetImplementation(pResetStartTime);

            if (_savePointManager != null)
            {
                // The save-point index gets the start time in the same units of 16 as
                // TraceStartTime.
                _savePointManager.TimeOrigin = TraceStartTime;
            }

            myWrappedAround = false;
            // Parks the index at myLastTraceIndex without the wrap flag. With no ring-buffer end
            // and myLastTraceIndex still equal to Count, the next IncrementBufferIndex wraps to 0,
            // so the first MoveNext reads the trace from the start again.
            myCurrentBufferIndex = myLastTraceIndex;
        }

        private void ResetImplementation(bool pResetStartTime)
        {
            StartTime = GetTimestampFromCurrentEntry();
        }
        /// <summary>
        /// The current entry's time is the high part plus its timestamp delta and its ByteLength
        /// value. Example: myHighTime 3 &lt;&lt; 32, delta 0 and ByteLength 250 give (3 &lt;&lt;
        /// 32) + 250.
        /// </summary>
        private long GetTimestampFromCurrentEntry()
        {
            return myHighTime + myCurrentTraceEntry.HighTimestampDelta() + myCurrentTraceEntry.ByteLength();
        }

        /// <summary>
        /// Each read builds a new TraceEntry and consumes one-shot state. The call argument,
        /// result, resume span, sync point, BB overhead count and CPU time are cleared after being
        /// copied, so a second read for the same entry returns them empty.
        /// </summary>
        public TraceEntry Current
        {
            get
            {
                long rCurrentTime = 0;
                long delta = 0;
                uint frequency = 0;

                RawTraceEntry currentTraceEntry = myCurrentTraceEntry;
                
                // The timestamp is myHighTime plus the entry's ByteLength value; Frequency fills
                // both Delta and StartEntryTimestamp.
                delta = currentTraceEntry.ByteLength();
                rCurrentTime = this.myHighTime + delta;
                frequency = currentTraceEntry.Frequency();
                
                TraceEntry te = new TraceEntry();
                te.ProgressIndex = 0;
                te.HighTime = rCurrentTime;
                te.Delta = frequency;
                te.StartEntryTimestamp = frequency;
                te.ThreadId = this.myThreadId;
                te.SectionNumber = mySectionNumber;
                te.NumberOfBBOverheadCalls = myNumberOfBBOverheadCalls;
                te.CpuTime = myCPUTime;
                te.IsCpuTickFormat = _isCpuTickFormat;
                myNumberOfBBOverheadCalls = 0;
                myCPUTime = 0;
                _isCpuTickFormat = false;
                
                // myPosition lies just past the entry, so subtracting its length gives the entry's
                // first word. In a ring buffer, unwrapped positions count from
                // RingBufferStartPosition (start 500, entry at 700 gives 200). Wrapped ones
                // continue after the buffer end (start 500, end 1000, myPosition 30 gives 530).
                te.Position = (myPosition - myCurrentTraceEntryLength);
                if (RingBufferStartPosition > 0) 
                {
                    if(!myWrappedAround)
                    {
                        te.Position -= RingBufferStartPosition;
                    } else 
                    {
                        te.Position = RingBufferEndPosition - RingBufferStartPosition + myPosition;
                    }
                }

                te.CurrentEntry = this.myCurrentTraceEntry;
                te.FunctionArgument = this.myFunctionArgument;
                te.FunctionResult = this.myFunctionResult;

                this.myFunctionArgument = null;
                this.myFunctionResult = null;

                if (myResumeEntry != null)
                {
                    // Resume times are made relative to the list's start time and divided by 16,
                    // matching TraceStartTime.
                    te.ResumeFromTime = (myResumeEntry.End - this.myStartTime)/16;
                    te.ResumeEntryTime = (myResumeEntry.Start - this.myStartTime)/16;
                    this.myResumeEntry = null;
                }
                else
                {
                    te.ResumeFromTime = 0;
                    te.ResumeEntryTime = 0;
                }
                if (myExtendedResumeEntry != null)
                {
                    // The extended span is attached only to the first entry whose CPU time exceeds
                    // its Last value; until then it stays pending.
                    if(te.CpuTime > myExtendedResumeEntry.Last)
                    {
                        te.ExtendedResumeEntry = myExtendedResumeEntry;
                        myExtendedResumeEntry = null;
                    }
                    else
                        te.ExtendedResumeEntry = null;
                }
                else
                    te.ExtendedResumeEntry = null;


                if (this.mySyncPoint != null)
                {
                    te.SyncPoint = this.mySyncPoint;
                    // Stores the sync point's start relative to StartTime, in units of 16, in the
                    // BlockTable object itself before handing it out.
                    mySyncPoint.Reserved = (mySyncPoint.StartAddress - this.myStartTime)/16;
                    this.mySyncPoint = null;
                }
                else
                {
                    te.SyncPoint = null;
                }

                // The save-point managers go to static TraceEntry properties on every read, so all
                // TraceEntry objects see the managers of the list read most recently.
                if (this._savePointManager != null)
                {
                    TraceEntry.SavePointManager = _savePointManager;
                    TraceEntry.SavePointManagerEx = _savePointManagerEx;
                }
                
                return te;
            }
        }

        /// <summary>
        /// Reads bytesToRead bytes at a logical byte offset into buffer, using the backward reader
        /// for OldReverted files.
        /// </summary>
        private void getBytesFromStream(long streamposition, int bytesToRead, ref byte[] buffer)
        {
            if (this.FormatOfTrace == TraceFormat.OldReverted)
            {
                getBytesFromStreamBackWard(streamposition, bytesToRead, ref buffer, 0);
            }
            else
            {
                getBytesFromStream(streamposition, bytesToRead, ref buffer, 0);
            }
        }

        /// <summary>
        /// Reads forward through two 1 MiB pages: myCachePage holds the latest page and
        /// oldCachePage the one before it, so reads that alternate between two neighbouring pages
        /// do not touch the stream. On a miss the current page is copied into oldCachePage before
        /// the new one is loaded.
        /// </summary>
        private void getBytesFromStream(long streamposition, int bytesToRead, ref byte[] buffer, int pCallCount)
        {
            long streamPos = streamposition;
            int tmpbytesToRead = bytesToRead;

            if (streamPos < 0)
            {
                streamPos = 0;
            }

            // The page start is the offset rounded down to a multiple of CACHESIZE. Example:
            // offset 1048570 for 16 bytes lies in page 0 at index 1048570; only 6 bytes fit there,
            // and the other 10 come from the recursive read of page 1048576.
            long newStreamCacheOffset = streamPos - (streamPos % (CACHESIZE));
            int currentIndexInCache = (int)(streamPos - newStreamCacheOffset);
            int bytesRead1 = 0;

            if ((newStreamCacheOffset == this.myCacheOffset) || (newStreamCacheOffset == this.oldCacheOffset))
            {
                bytesRead1 = Math.Min(tmpbytesToRead, CACHESIZE - currentIndexInCache);
            }
            else
            {
                oldCacheOffset = myCacheOffset;
                for (int i = 0, limit = oldCachePage.Length; i < limit; i++)
                {
                    oldCachePage[i] = this.myCachePage[i];
                }

                long seekPosition = 0;
                if (newStreamCacheOffset > 0)
                {
                    seekPosition = newStreamCacheOffset;
                }
                
                // The seek is skipped when the new page directly follows the current one, where
                // the previous full-page Read left the stream.
                if (myCacheOffset + CACHESIZE != seekPosition)
                {
                    myStream.Seek(seekPosition, SeekOrigin.Begin);
                }
                    
                // Reads at most CACHESIZE bytes into the first half of myCachePage.
                int bytesRead = myStream.Read(this.myCachePage, 0, CACHESIZE);
                
                this.myCacheOffset = newStreamCacheOffset;
                bytesRead1 = Math.Min(tmpbytesToRead, CACHESIZE - currentIndexInCache);
            }

            // Copies from whichever page holds the requested offset; after a miss that is the
            // freshly loaded page.
            if (this.myCacheOffset == newStreamCacheOffset)
            {
                int limit = currentIndexInCache + bytesRead1;
                int j = 0;
                for (int i = currentIndexInCache; i < limit; i++)
                {
                    buffer[j] = myCachePage[i];
                    j++;
                }
                tmpbytesToRead -= bytesRead1;
            }
            else
            {
                int limit = currentIndexInCache + bytesRead1;
                int j = 0;
                for (int i = currentIndexInCache; i < limit; i++)
                {
                    buffer[j] = oldCachePage[i];
                    j++;
                }
                tmpbytesToRead -= bytesRead1;
            }

            if (tmpbytesToRead > 0)
            {
                // The remainder continues at the following byte modulo the stream length, so a
                // read running off the end of the file resumes at byte 0, as a ring buffer needs.
                streamposition = (streamposition + bytesRead1) % this.myStreamLength;
                byte[] buffer1 = new byte[tmpbytesToRead];
                getBytesFromStream(streamposition, tmpbytesToRead, ref buffer1, pCallCount + 1);

                for (int i = 0; i < tmpbytesToRead; i++)
                {
                    buffer[bytesRead1 + i] = buffer1[i];
                }
            }
        }

        /// <summary>
        /// Reads the file from its end: logical offset p maps to physical byte length - 1 - p, and
        /// bytes are copied downwards through the page. Example: in a 1000-byte file, offset 0 for
        /// 16 bytes reads physical bytes 999 down to 984.
        /// </summary>
        private void getBytesFromStreamBackWard(long streamposition, int bytesToRead, ref byte[] buffer, int pCallCount)
        {
            long streamPos = this.myStreamLength - 1 - streamposition;

            int tmpbytesToRead = bytesToRead;

            if (streamPos < 0)
            {
                streamPos = 0;
            }

            long NewStreamCacheOffset = streamPos - (streamPos % (CACHESIZE));
            int currentIndexInCache = (int)(streamPos % CACHESIZE);

            int bytesRead1 = 0;

            if ((NewStreamCacheOffset == this.myCacheOffset) || (NewStreamCacheOffset == this.oldCacheOffset))
            {
                // Only currentIndexInCache + 1 bytes lie at or below the index within this page,
                // which caps this part of the read.
                bytesRead1 = Math.Min(tmpbytesToRead, currentIndexInCache + 1);
            }
            else
            {
                oldCacheOffset = myCacheOffset;
                for (int i = 0, limit = this.oldCachePage.Length; i < limit; i++)
                {
                    oldCachePage[i] = this.myCachePage[i];
                }

                long seekPosition = 0;
                if (NewStreamCacheOffset > 0)
                {
                    seekPosition = NewStreamCacheOffset;
                }

                if (myCacheOffset + CACHESIZE != seekPosition)
                {
                    myStream.Seek(seekPosition, SeekOrigin.Begin);
                }

                int bytesRead = myStream.Read(this.myCachePage, 0, CACHESIZE);
                this.myCacheOffset = NewStreamCacheOffset;
                bytesRead1 = Math.Min(tmpbytesToRead, currentIndexInCache + 1);
            }

            if (this.myCacheOffset == NewStreamCacheOffset)
            {
                int limit = currentIndexInCache - bytesRead1;
                int j = 0;
                for (int i = currentIndexInCache; i > limit; i--)
                {
                    buffer[j] = this.myCachePage[i];
                    j++;
                }
                tmpbytesToRead -= bytesRead1;
            }
            else
            {
                int limit = currentIndexInCache - bytesRead1;
                int j = 0;
                for (int i = currentIndexInCache; i > limit; i--)
                {
                    buffer[j] = this.oldCachePage[i];
                    j++;

                }
                tmpbytesToRead -= bytesRead1;
            }

            if (tmpbytesToRead > 0)
            {
                streamposition = (streamposition + bytesRead1) % this.myStreamLength;
                byte[] buffer1 = new byte[tmpbytesToRead];
                // The remainder is read with the backward reader, so bytes past the first page
                // are also taken back to front.
                getBytesFromStreamBackWard(streamposition, tmpbytesToRead, ref buffer1, pCallCount + 1);

                for (int i = 0; i < tmpbytesToRead; i++)
                {
                    buffer[bytesRead1 + i] = buffer1[i];
                }
            }

            // Only the outermost call reorders. Each group of 4 bytes is reversed (indexes 0, 1,
            // 2, 3 take 3, 2, 1, 0, and index 4 takes 7), so words come out last to first but keep
            // their bytes in file order. The callers pass lengths of 16 or 4 times an item count,
            // so every group is complete.
            if (pCallCount == 0)
            {
                byte[] tmpbuffer = new byte[buffer.Length + 4];
                for (int i = 0; i < buffer.Length; i++)
                {
                    tmpbuffer[i] = buffer[(i / 4) * 4 + (3 - (i % 4))];
                }

                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = tmpbuffer[i];
                }
            }
        }

        public bool MoveNext()
        {
            return MoveNext_internal();
        }

        /// <summary>
        /// Progress step in words, computed once and cached until TraceFrom or TraceTill changes.
        /// The end is TraceTill, or Count when TraceTill is 0 or long.MaxValue, and the step is one
        /// hundredth of the range but at least 1000. Example: Count 1,000,000 and TraceFrom 0 give
        /// a step of 10,000, while a range of 50,000 gives 1000.
        /// </summary>
        public long UpdateRate
        {
            get
            {
                if (_updateRate != 0)
                    return _updateRate;
                
                long _tmp = TraceTill;
                if (TraceTill == long.MaxValue)
                {
                    _tmp = Count;
                }
                else if (TraceTill == 0)
                {
                    _tmp = Count;
                }


                // _processRange is also the denominator of the load percentage in
                // MoveNext_internal, which reads UpdateRate first in the same condition, so this
                // value is set before it is used.
                this._processRange = _tmp - TraceFrom;
                this._updateRate = Math.Max(1000, _processRange / 100);
                return _updateRate;
            }
        }

        /// <summary>
        /// Advances to the next entry that is not a close entry. Entries before TraceFrom are still
        /// reported as available; that range only changes the progress that is reported and may
        /// trigger a jump through the sync-point index.
        /// </summary>
        private bool MoveNext_internal()
        {
            if (!IncrementBufferIndex())
            {
                return false;
            }

            long IndexPositionInStream = myCurrentBufferIndex - this.myOverlap;
            myPosition = IndexPositionInStream;
            long tmpIndexPositionInStream = myPosition;

            // Uses the same ring-buffer mapping as Current, so TraceFrom and the progress values
            // are measured from RingBufferStartPosition.
            if (RingBufferStartPosition > 0)
            {
                if (!myWrappedAround)
                {
                    tmpIndexPositionInStream -= RingBufferStartPosition;
                }
                else
                {
                    tmpIndexPositionInStream = RingBufferEndPosition - RingBufferStartPosition + IndexPositionInStream;
                }
            }

            if (tmpIndexPositionInStream >= TraceFrom)
            {
                if (ProgressChanged != null)
                {
                    if (tmpIndexPositionInStream - this.myLastProgressUpdate > UpdateRate)
                    {
                        // Loading covers 0 to 97 percent. Example: TraceFrom 0, range 1,000,000
                        // and position 500,000 give 0.97 * 0.5 = 0.485.
                        myProgressInfo.CurrentPercent = 0 + 0.97 * (((double)(tmpIndexPositionInStream - TraceFrom)) / this._processRange);
                        myProgressInfo.StatusText = Constants.WAIT_LOADING_TRACE_DATA;
                        ProgressChanged(this, myProgressInfo);
                        myLastProgressUpdate = tmpIndexPositionInStream;
                    }
                }
            }
            else
            {
                if (SyncPointManagerUsage != SyncPointUsageMode.Disabled)
                {
                    if (this._syncPointManager != null)
                    {
                        // FindNearestKey takes the byte offset TraceFrom*4 and returns a byte
                        // offset, which is turned back into a word index before the entry there is
                        // read.
                        long oldIndex = this._syncPointManager.FindNearestKey(this.TraceFrom * 4);
                        myCurrentBufferIndex = oldIndex / 4;
                        if (!IncrementBufferIndex())
                        {
                            return false;
                        }

                        IndexPositionInStream = myCurrentBufferIndex - myOverlap;
                        myPosition = IndexPositionInStream;
                        // Depending on the usage mode the manager is dropped or stashed, so in
                        // those modes the jump happens only once.
                        setOldSyncHandler();
                    }
                }

                if (ProgressChanged != null)
                {
                    if (tmpIndexPositionInStream - this.myLastProgressUpdate > UpdateRate)
                    {
                        double tmpTraceFrom = TraceFrom;
                        
                        if (tmpTraceFrom == long.MaxValue)
                        {
                            tmpTraceFrom = Count;
                        }
                        // Seek progress is the plain fraction of TraceFrom reached, using the
                        // position from before any jump; long.MaxValue is replaced by Count so the
                        // ratio stays meaningful.
                        myProgressInfo.CurrentPercent = tmpIndexPositionInStream / tmpTraceFrom;
                        myProgressInfo.StatusText = Constants.WAIT_SEEK_TRACE_STATUS;
                        ProgressChanged(this, myProgressInfo);
                        myLastProgressUpdate = tmpIndexPositionInStream;
                    }
                }
            }

            // hite if mycurrentTraceEntry a closing entry
            if (myCurrentTraceEntry.IsCloseEntry())
                return MoveNext_internal();
            return true;
        }

        /// <summary>
        /// Disabled and Pending leave both manager fields as they are.
        /// </summary>
        private void setOldSyncHandler()
        {
            if (SyncPointManagerUsage == SyncPointUsageMode.Enabled)
            {
                _syncPointManager = null;
            }
            else if (SyncPointManagerUsage == SyncPointUsageMode.Suspended)
            {
                _oldSyncPointManager = _syncPointManager;
                _syncPointManager = null;
            }
        }

        /// <summary>
        /// A new reader closes the old one with Close(true) first; MultiThreadSession and all reads
        /// other than OldReverted go through whichever reader is set.
        /// </summary>
        public CacheReader CacheReader
        {
            get { return myCacheReader; }
            set
            {
                if (myCacheReader != null)
                    myCacheReader.Close(true);
                myCacheReader = value;
            }
        }

        /// <summary>
        /// Reads and decodes the entry at myCurrentBufferIndex, advances the index by its length
        /// and updates the running state. It returns false once the wrapped index reaches
        /// myLastTraceIndex. Wrapping happens when the index first passes Count - 1, or reaches
        /// RingBufferEndPosition when that is set.
        /// </summary>
        private bool IncrementBufferIndex()
        {
            //wrap around
            if (!myWrappedAround)
            {
                if (RingBufferEndPosition == 0)
                {
                    if (myCurrentBufferIndex > (this.Count - 1))
                    {
                        myCurrentBufferIndex = 0;
                        myWrappedAround = true;
                    }
                }
                else if (myCurrentBufferIndex >= RingBufferEndPosition)
                {
                    myCurrentBufferIndex = 0;
                    myWrappedAround = true;
                }
            }

            if (myWrappedAround && myCurrentBufferIndex >= myLastTraceIndex)
            {
                return false;
            }

            int myCurrentTraceEntryLength1 = 0;
            if (this.FormatOfTrace == TraceFormat.OldReverted)
            {
                // Reads 16 bytes first, enough to learn the entry's item count; entries longer
                // than 4 words are read again in full and decoded a second time.
                myBuffer = new byte[16];
                getBytesFromStream(myCurrentBufferIndex*4, 16, ref myBuffer);

                myCurrentTraceEntry = getTraceEntry(myBuffer);
                myCurrentTraceEntryLength = myCurrentTraceEntry.ItemCount();

                myCurrentTraceEntryLength1 = myCurrentTraceEntryLength;
                if (myCurrentTraceEntryLength1 > 4)
                {
                    myBuffer = new byte[myCurrentTraceEntryLength1*4];
                    getBytesFromStream(myCurrentBufferIndex*4, myCurrentTraceEntryLength1*4, ref myBuffer);
                    
                    myCurrentTraceEntry = getTraceEntry(myBuffer);
                    myCurrentTraceEntryLength = myCurrentTraceEntry.ItemCount();
                }
            }
            else
            {
                // p1 starts as a null pointer and is passed by reference, so decoding uses
                // whatever pointer the CacheReader leaves in it.
                IntPtr p = new IntPtr(0);
                unsafe
                {
                    uint* p1 = (uint*) p.ToPointer();


                    long len = 16;
                    // After wrapping, a read near the stream end is shortened to the words that
                    // are left. Example: 1000 words, index 998, wrapped: len is (1000 - 998) * 4 =
                    // 8 bytes.
                    if ((myCurrentBufferIndex + 4) >= myStreamLengthDiv4)
                    {
                        if (myWrappedAround)
                        {
                            len = (myStreamLengthDiv4 - myCurrentBufferIndex)*4;
                        }
                    }

                    myCacheReader.getBytesFromStream(myCurrentBufferIndex*4, (int) len, ref p1);

                    myCurrentTraceEntry = getTraceEntry(p1, (int) len);

                    myCurrentTraceEntryLength = myCurrentTraceEntry.ItemCount();
                    
                    myCurrentTraceEntryLength1 = myCurrentTraceEntryLength;
                    
                    if (myCurrentTraceEntryLength1 > 4)
                    {
                        myCacheReader.getBytesFromStream(myCurrentBufferIndex*4, myCurrentTraceEntryLength1*4, ref p1);
                        myCurrentTraceEntry = getTraceEntry(p1, myCurrentTraceEntryLength1*4);
                        
                        myCurrentTraceEntryLength = myCurrentTraceEntry.ItemCount();
                    }
                }
            } // else:if(this.FormatOfTrace == TraceFormat.OldReverted)


            bool updateHighTime = true;
            bool updateThreadId = true;
            long tempMyCurrentBufferIndex = myCurrentBufferIndex;
            long tempMyTraceEnd = TraceTill;
            // The index advances by the item count from the first decode.
            myCurrentBufferIndex += myCurrentTraceEntryLength1;

            long tempMyCurrentBufferIndexEnd = myCurrentBufferIndex;

            // The entry kind decides which pending state is set; paged, writable, readable and
            // compact entries leave the high time and thread id alone.
            if (myCurrentTraceEntry.IsPrimary)
            {
                uint tempnbbo = ((CounterRegion) myCurrentTraceEntry).FirstWord();
                myNumberOfBBOverheadCalls = tempnbbo;
            }
            else if (myCurrentTraceEntry.IsPaged)
            {
                mySyncPoint = ((BlockTableReader) myCurrentTraceEntry).LoadBlockTable();
                updateHighTime = false;
                updateThreadId = false;
            }

            if ((myCurrentTraceEntry.IsWritable))
            {
                myResumeEntry = ((MemoryRegion2) myCurrentTraceEntry).GetSpan();
                updateHighTime = false;
                updateThreadId = false;
            }
            else if ((myCurrentTraceEntry.IsReadable))
            {
                myResumeEntry = ((ResumeCallTraceEntry) myCurrentTraceEntry).GetSpan();
                updateHighTime = false;
                updateThreadId = false;
            }

            // Compact entries end this chain, so argument, result, section and sequential handling
            // applies only to entries that are not compact.
            if ((myCurrentTraceEntry.IsCompact))
            {
                myExtendedResumeEntry = ((ExtendedTableRegion)myCurrentTraceEntry).GetExtendedSpan();
                updateHighTime = false;
                updateThreadId = false;
            }
            else if ((myCurrentTraceEntry.IsFunctionCallArgument))
            {
                if (myGetArgs)
                {
                    try
                    {
                        // A failed argument decode is ignored, leaving myFunctionArgument as it
                        // was.
                        myFunctionArgument =
                            ((ArgumentsTraceEntry) myCurrentTraceEntry).GetArgumentObject(
                                myMaxStringLength, myFormatOfTrace);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else if ((myCurrentTraceEntry.IsFunctionCallResult))
            {
                if (myGetArgs)
                {
                    try
                    {
                        myFunctionResult =
                            ((ResultTraceEntry) myCurrentTraceEntry).GetArgumentObject(
                                myMaxStringLength, myFormatOfTrace);
                    }
                    catch (Exception)
                    {
                        // A failed result decode yields RawTraceEntry.NoResultsCallResults
                        // instead.
                        myFunctionResult = RawTraceEntry.NoResultsCallResults;
                    }
                }
            }
            else if (myCurrentTraceEntry.IsNextSection)
            {
                // Current copies this count into every entry it builds.
                mySectionNumber++;
            }
            else if (myCurrentTraceEntry.IsSequential)
            {
                QuadWordRegion d = myCurrentTraceEntry as QuadWordRegion;
                // The quad word becomes the CPU time for the next Current call, and IsExtended
                // marks it as CPU ticks.
                myCPUTime = d.ReadQuadWord();
                _isCpuTickFormat = d.IsExtended;
            }

            if (updateHighTime)
            {
                // A nonzero delta is added to the high time, and a nonzero StartOffset then
                // replaces it outright. Example: myHighTime 3 << 32 and delta 1 << 32 give 4 << 32
                // unless StartOffset is nonzero.
                long tmpIncrementalParam = myCurrentTraceEntry.HighTimestampDelta();
                if (tmpIncrementalParam != 0)
                {
                    myHighTime += tmpIncrementalParam;
                }

                //set time stamp without delta
                long lastTime = myCurrentTraceEntry.StartOffset();

                if (lastTime != 0 && lastTime != myHighTime)
                {
                    myHighTime = lastTime;
                }
            }
            if (myHighTime != _myLastHighTime)
            {
                _myLastHighTime = myHighTime;
            }

            // A nonzero thread delta is added in the older formats and taken as the thread id in
            // format 3; a nonzero absolute thread id then overrides it.
            if (updateThreadId)
            {
                uint llastThread = myCurrentTraceEntry.ThreadIdDelta();
                if (llastThread > 0)
                {
                    if ((int) FormatOfTrace < 3)
                    {
                        myThreadId += llastThread;
                    }
                    else
                    {
                        myThreadId = llastThread;
                    }
                }

                //set Thread ID without Delta

                uint llastThread1 = myCurrentTraceEntry.ThreadId();
                if (llastThread1 > 0)
                {
                    myThreadId = llastThread1;
                }
            }
            if (((long) myThreadId) != _myLastThreadID)
            {
                _myLastThreadID = myThreadId;
            }

            return true;
        }

        /// <summary>
        /// Number of whole 4-byte words in the stream; trailing bytes are dropped, so a
        /// 1,000,002-byte file gives 250,000.
        /// </summary>
        public long Count
        {
            get { return myStreamLengthDiv4; }
        }

        private RawTraceEntry getTraceEntry(byte[] pBuffer)
        {
            return RawTraceEntry.getTraceEntry(pBuffer);
        }

        private unsafe RawTraceEntry getTraceEntry(uint* pBuffer, int l)
        {
            return RawTraceEntry.getTraceEntry(pBuffer, l);
        }

        private bool GetTidAndCpuId(ref ulong sequenceNumber, ref uint threadId)
        {
            threadId = 0;
            sequenceNumber = 0;
            return true;
        }

        #region IEnumerator members

        /// <summary>
        /// Returns the list itself, so foreach and every other enumeration share one position; call
        /// Reset before enumerating again.
        /// </summary>
        public IEnumerator<TraceEntry> GetEnumerator()
        {
            return this;
        }

        #endregion

        // Implement the interface members.
        #region IEnumerator Members

        #region IDisposable Members

        public void Dispose()
        {
            // Passes true to CacheReader.Close and does nothing at all while KeepAlive is set.
            ReleaseResources(true);
        }
        #endregion

        #endregion

        /// <summary>
        /// Start high time already shifted into the upper 32 bits; ResetPosition restores
        /// myHighTime from it.
        /// </summary>
        public long StartHighTime { get; set; }
        /// <summary>
        /// Word index where the ring buffer's written part ends; when nonzero it replaces Count as
        /// the wrap point in IncrementBufferIndex.
        /// </summary>
        public long RingBufferEndPosition
        {
            get { return _ringBufferEndPosition; }
            set { _ringBufferEndPosition = value; }
        }

        /// <summary>
        /// When nonzero, SeekToTraceFrom uses it instead of RingBufferStartPosition - 1 as the
        /// index where reading stops after wrapping.
        /// </summary>
        public long RingBufferStopPosition
        {
            get { return _ringBufferStopPosition; }
            set { _ringBufferStopPosition = value; }
        }

        /// <summary>
        /// A positive start makes the trace a ring buffer: iteration begins here, wraps at
        /// RingBufferEndPosition, and positions are reported relative to it. Setting it disables
        /// sync-point use.
        /// </summary>
        public long RingBufferStartPosition
        {
            get { return _ringBufferStartPosition; }
            set 
            { 
                if(value > 0)
                    SyncPointManagerUsage = SyncPointUsageMode.Disabled;
                _ringBufferStartPosition = value; 
            }
        }
#region Implementation of IEnumerator

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        TraceEntry IEnumerator<TraceEntry>.Current
        {
            get { return this.Current; }
        }

#endregion

        public bool KeepAlive { get; set; }

        #region member vars

        #region private data members

        private SyncPointUsageMode _syncPointManagerUsageType =
            SyncPointUsageMode.Enabled;

        /// <summary>
        /// Reader used for every format except OldReverted; it also supplies the stream length.
        /// </summary>
        private CacheReader myCacheReader;

        /// <summary>
        /// Page size of the private cache used by the OldReverted reads: 1 MiB.
        /// </summary>
        private const int CACHESIZE = 1048576;

        //window to stream IO on a 32 bit architecture like this one
        private byte[] myCachePage = new byte[2 * 1048576];
        private long myCacheOffset = -1; // offset in file, -1 means invalid

        private long myStreamLength;
        /// <summary>
        /// Stream length in 4-byte words; Count returns it.
        /// </summary>
        private long myStreamLengthDiv4;

        /// <summary>
        /// Index at which iteration stops once wrapped: Count by default, or the ring-buffer stop
        /// set by SeekToTraceFrom.
        /// </summary>
        private long myLastTraceIndex;

        // holds the value of the current trace entry
        private RawTraceEntry myCurrentTraceEntry;

        /// <summary>
        /// Item count of the current entry in words, as last decoded.
        /// </summary>
        private int myCurrentTraceEntryLength;

        private byte[] myBuffer = new byte[16];


        // holds progress info
        private ProgressInfo myProgressInfo = new ProgressInfo();

        /// <summary>
        /// Length limit passed to argument and result decoding.
        /// </summary>
        private long myMaxStringLength = 256;
        private object[] myFunctionArgument;
        private object myFunctionResult;

        /// <summary>
        /// Resume span from the latest writable or readable entry, waiting for Current to attach
        /// it.
        /// </summary>
        private Span myResumeEntry;

        private BlockTable mySyncPoint;

        /// <summary>
        /// Word index of the next entry to read; IncrementBufferIndex advances it.
        /// </summary>
        private long myCurrentBufferIndex;

        //hold reference to Stream which is feeded by the Tracelogger
        private Stream myStream;

        /// <summary>
        /// True once reading has jumped back to index 0 or a seek has marked it so; from then on,
        /// reaching myLastTraceIndex ends iteration.
        /// </summary>
        private bool myWrappedAround;

        private long myStartTime;

        /// <summary>
        /// High part of the current timestamp, updated for each entry from deltas and absolute
        /// offsets.
        /// </summary>
        private long myHighTime;

        private uint myThreadId;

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

        /// <summary>
        /// Manager parked by Suspended mode for RestoreSyncPointManager.
        /// </summary>
        private TraceEntryLoader _oldSyncPointManager;

        private TraceEntryLoader _syncPointManager;

        private long myOverlap;

        private TraceIndex _savePointManager;
        private TraceReader _savePointManagerEx;
        private long _updateRate;
        private long _processRange;
        private long _myLastHighTime;
        private long _myLastThreadID;

        /// <summary>
        /// Extended span waiting until an entry's CPU time exceeds its Last value.
        /// </summary>
        private ExtendedSpan myExtendedResumeEntry;

        private TraceEntry s_NewItem = new TraceEntry();

        /// <summary>
        /// Previous page of the private cache, kept so reads that step back across a page boundary
        /// need no new stream read.
        /// </summary>
        private byte[] oldCachePage = new byte[1048576];
        private long oldCacheOffset = -1;
        private long _ringBufferEndPosition;
        private long _ringBufferStopPosition;
        private long _ringBufferStartPosition;

        #endregion

        #endregion
    }
}
