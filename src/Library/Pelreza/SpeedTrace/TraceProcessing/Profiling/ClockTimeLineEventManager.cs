/*
 * Records per-thread, per-method own time and hit counts from a stream of trace items into a
 * binary file of time-bucketed blocks, and reads those blocks back to answer time-range and
 * point-in-time queries. ClockTimeLineEventManager keeps running totals per key. Whenever an item
 * falls into a later time frame, it writes a block header followed by one record for each key
 * touched since the previous write. An optional chained manager receives the same items and writes
 * its own stream. BlockInfo's static readers walk such a stream header by header, using
 * SizeOfBlock to know how many records follow, and they work from the stream's current position,
 * so GetEventsByTime seeks to the start and lets each interval's scan resume where the previous
 * one stopped. Because stored records are cumulative, the reader subtracts the previously seen
 * record for the same key to get per-interval costs, then caps each thread's own time per interval
 * and spills the excess into earlier intervals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.Threading;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Engine;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    public class BlockInfo
    {
        /// <summary>
        /// Total bytes of the block as written: the 20-byte header plus all its records. Readers
        /// derive the record count from it.
        /// </summary>
        public int SizeOfBlock;
        /// <summary>
        /// Start of the frame the block closes, written as frame index times frame length.
        /// GetEventsFromTimeRange overwrites it in memory with its interval's midpoint, which then
        /// serves as the block's key in blocksByStart.
        /// </summary>
        public long EndTimeStampForBlockStart;
        /// <summary>
        /// Only filled through AddBlockInfoClockInfoEntry, reached from CreateNewItem for spilled
        /// copies; blocks read from the stream leave it empty.
        /// </summary>
        public List<BlockInfoClockInfoEntry> Entries = new List<BlockInfoClockInfoEntry>();
        public int SaveToDisk = -1;
        /// <summary>
        /// Stream position of the first trace item after the frame, as passed to Flush;
        /// long.MaxValue for the final block written by Close.
        /// </summary>
        public long Position;
        /// <summary>
        /// Per-thread own time already placed into this interval during GetEventsByTime's
        /// distribution pass; that pass keeps each value at or below civ.
        /// </summary>
        public HashtableEx<uint, long> TempSum = new HashtableEx<uint, long>();

        /// <summary>
        /// Readers subtract this from SizeOfBlock before dividing by the record length.
        /// </summary>
        public static int HeaderInfoLength
        {
            // sizeof(int) + sizeof(long) + sizeof(long)
            get
            {
                return 20;
            }
        }

        public BlockInfo()
        {
        }

        /// <summary>
        /// Writes only the header; the records follow it and are written separately by Flush.
        /// </summary>
        public void Write(BinaryWriter bw)
        {
            bw.Write(SizeOfBlock);
            bw.Write(EndTimeStampForBlockStart);
            bw.Write(Position);
        }

        /// <summary>
        /// Reads exactly the 20-byte header; the caller must then read the block's records to reach
        /// the next header.
        /// </summary>
        public static BlockInfo ReadBlockInfo(BinaryReader br)
        {
            BlockInfo ret = new BlockInfo();
            ret.SizeOfBlock = br.ReadInt32();
            ret.EndTimeStampForBlockStart = br.ReadInt64();
            ret.Position = br.ReadInt64();
            return ret;
        }

        /// <summary>
        /// Keeps the back-link in step with the list, so the entry's TempSum lookups hit this
        /// block.
        /// </summary>
        private void AddBlockInfoClockInfoEntry(BlockInfoClockInfoEntry bc)
        {
             Entries.Add(bc);
            bc.BlockInfo = this;
        }


        /// <summary>
        /// time is relative to the trace start, because GetMethodAtTime adds
        /// RelativeTraceStartTime; the scan starts at the reader's current position.
        /// </summary>
        public static List<BlockInfoClockInfoEntry> GetStacksAtTime(TraceProfileInfo tpi, ClockTimeEventStreamReader reader, long time)
        {
            return BlockInfo.GetMethodAtTime(tpi, reader, time);
        }

        /// <summary>
        /// Scans from the stream's current position without seeking and stops only when a read
        /// throws, for example at end of stream. If no block's timestamp lies within [fromTime,
        /// tillTime], startPosition stays long.MaxValue and endPosition long.MinValue.
        /// </summary>
        public static void GetPosRangeByTimeRange(ClockTimeEventStreamReader reader, long fromTime, long tillTime, ref long startPosition, ref long endPosition)
        {
            TraceProfileInfo tpi = LayerDefintion.TraceProfilerInfo;
            ClockTimeLineEventManagerType format = reader.FormatType;
            BinaryReader br = reader.Reader;

            startPosition = long.MaxValue;
            endPosition = long.MinValue;

            while (br.BaseStream.CanSeek)
            {
                BlockInfo blockInfo = null;
                try
                {
                    long tmpPos = br.BaseStream.Position;
                    blockInfo = BlockInfo.ReadBlockInfo(br);

                    long blockEnd = blockInfo.EndTimeStampForBlockStart;

                    // Example: a Time-format block holding three records has SizeOfBlock 80, so
                    // (80 - 20) / 20 = 3 records.
                    int sizeOfBlock = (blockInfo.SizeOfBlock - BlockInfo.HeaderInfoLength);
                    if (format == ClockTimeLineEventManagerType.Time)
                        sizeOfBlock /= BlockInfoClockInfoEntry.Length;
                    else
                        sizeOfBlock /= BlockInfoClockInfoEntry2.Length;
                    // The records are read even though they are discarded, to move the stream onto
                    // the next header.
                    for (int l = 0; l < sizeOfBlock; l++)
                    {
                        BlockInfoClockInfoEntry bic;

                        if (format == ClockTimeLineEventManagerType.Time)
                            bic = BlockInfoClockInfoEntry.Read(br, tpi);
                        else
                            bic = BlockInfoClockInfoEntry2.Read(br, tpi);
                    }

                    // The range test is inclusive at both ends.
                    if (blockInfo.EndTimeStampForBlockStart < fromTime)
                        continue;

                    if (blockInfo.EndTimeStampForBlockStart > tillTime)
                        continue;

                    if (blockInfo.Position < startPosition)
                        startPosition = blockInfo.Position;
                    if (blockInfo.Position > endPosition)
                        endPosition = blockInfo.Position;
                }
                catch
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Splits [fromTime, tillTime] into consecutive intervals of width civ and returns the cost
        /// entries of every interval. Each entry's BlockInfo ends up as the block shared by its
        /// interval, keyed by the interval midpoint.
        /// </summary>
        public static List<BlockInfoClockInfoEntry> GetEventsByTime(TraceProfileInfo tpi, ClockTimeEventStreamReader reader, long fromTime, long tillTime, long civ)
        {
            Dictionary<long, BlockInfo> blocksByStart = new Dictionary<long, BlockInfo>();
            BinaryReader br = reader.Reader;

            // The interval scans below never seek back; each one resumes at the header where the
            // previous one stopped.
            long pos = br.BaseStream.Seek(0, SeekOrigin.Begin);
            List<BlockInfoClockInfoEntry> stacksEnd = new List<BlockInfoClockInfoEntry>();

            // Latest cumulative record per thread and method from blocks before the current
            // interval; differences against it give the interval's costs.
            Dictionary<ThreadMethod, BlockInfoClockInfoEntry> archive = new Dictionary<ThreadMethod, BlockInfoClockInfoEntry>();

            // Example: fromTime 0, tillTime 1000 and civ 250 give 1 + 4 = 5 intervals, the last
            // being [1000, 1250), so the range end is covered.
            int loops = 1 + (int)((tillTime - fromTime) / civ);
            for (int i = 0; i < loops; i++)
            {
                long _start = fromTime + i * civ;
                long _end = _start + civ;

                Dictionary<ThreadMethod, BlockInfoClockInfoEntry> stacksStart = new Dictionary<ThreadMethod, BlockInfoClockInfoEntry>();

                // get all nodes from _blockInformationTable we are looking for
                Dictionary<long, BlockInfo> relevantNodes = BlockInfo.GetEventsFromTimeRange(tpi, reader, _start, _end, civ, archive, stacksStart);

                // relevantNodes holds the last block read for the interval under its midpoint key;
                // since midpoints of different intervals differ, each interval contributes one
                // shared block here.
                foreach (long start in relevantNodes.Keys)
                {
                    if (!blocksByStart.ContainsKey(start))
                    {
                        blocksByStart[start] =  relevantNodes[start];
                    }
                }

                // calc function costs
                List<BlockInfoClockInfoEntry> functionInArea = BlockInfo.GetFunctionCosts(tpi, archive, stacksStart);
                stacksEnd.AddRange( functionInArea);

                // Afterwards archive holds, for every key seen so far, the newest cumulative
                // record; stacksStart's dictionary is reused as the new archive.
                archive = BlockInfo.ArchiveStacks(archive, stacksStart);
            }


            // calc things ...:
            List<BlockInfoClockInfoEntry> retValue = new List<BlockInfoClockInfoEntry>();
            // Walks from the last interval back to the first, so later intervals fill their
            // per-thread budget first and overflow spilled into earlier intervals is already
            // counted when those intervals' own entries come up.
            for (int i = (stacksEnd.Count - 1); i >= 0; i--)
            {
                BlockInfoClockInfoEntry b = stacksEnd[i];
                // set block infos ...
                long newPos = b.BlockInfo.EndTimeStampForBlockStart;
                BlockInfo _block = null;
                // Entries from several blocks of one interval share the midpoint key; moving them
                // onto the stored block makes them all add to one TempSum.
                if (blocksByStart.TryGetValue(newPos, out _block))
                    b.BlockInfo = _block;

                long ownTime = b.OwnTime;

                long totalSum = b.BlockInfo.TempSum[b.ThreadID];

                // stack distribution ...
                if (ownTime + totalSum > civ)
                {
                    long newOwn = civ - totalSum;
                    b.OwnTime = newOwn;
                    ownTime -= newOwn;
                    b.BlockInfo.TempSum[b.ThreadID] = civ;

                    long spillPos = 0;
                    // Each earlier interval takes what its thread sum leaves free, up to civ.
                    for (int v = 1; ownTime > 0; v++)
                    {
                        // Continuing the example: the interval one civ earlier, with sum 0, takes
                        // 100, then the next earlier one takes the last 80. A key with no block
                        // keeps spillSum at 0, so the full civ is free there and the loop always
                        // ends.
                        spillPos = b.BlockInfo.EndTimeStampForBlockStart - v * civ;
                        BlockInfo _spillBlock = null;
                        long spillSum = 0;
                        if (blocksByStart.TryGetValue(spillPos, out _spillBlock))
                            spillSum = _spillBlock.TempSum[b.ThreadID];
                        long spill = Math.Min(ownTime, civ - spillSum);
                        // A full interval takes nothing, and the loop moves one more interval
                        // back.
                        if (spill <= 0)
                            continue;
                        // Copies are collected apart and appended after the loop, so the backward
                        // pass does not redistribute them again.
                        BlockInfoClockInfoEntry newCopy = CreateNewItem(tpi, blocksByStart, b, spillPos, spill);
                        newCopy.BlockInfo.TempSum[b.ThreadID] = spillSum + spill;
                        retValue.Add(newCopy);
                        ownTime -= spill;
                    }
                }
                else
                {
                    b.BlockInfo.TempSum[b.ThreadID] += b.OwnTime;
                }
            }

            stacksEnd.AddRange(retValue);

            return stacksEnd;
        }



        /// <summary>
        /// Builds a copy of b with own time rest, placed in the block keyed blockStart. If no block
        /// exists there, one is created that reuses b's stream Position.
        /// </summary>
        private static BlockInfoClockInfoEntry CreateNewItem(TraceProfileInfo tpi, Dictionary<long, BlockInfo> blocksByStart, BlockInfoClockInfoEntry b, long blockStart, long rest)
        {
            // The copy gets the same type as b, so CallStack is kept when that type stores it; the
            // base type discards it.
            BlockInfoClockInfoEntry newCopy = new BlockInfoClockInfoEntry();
            if (b is BlockInfoClockInfoEntry2)
            {
                newCopy = new BlockInfoClockInfoEntry2();
            }
            newCopy.ThreadID = b.ThreadID;
            newCopy.MethodID = b.MethodID;
            newCopy.CallStack = b.CallStack;
            newCopy.OwnTime = rest;
            // The spilled part carries no calls, so the call count stays with the original entry.
            newCopy.NumberOfCalls = 0;
            newCopy.FunctionInfo = tpi.MethodTable.GetInfo(newCopy.MethodID);

            BlockInfo _block = null;
            if (blocksByStart.TryGetValue(blockStart, out _block))
            {
                _block.AddBlockInfoClockInfoEntry(newCopy);
            }
            else
            {
                _block = new BlockInfo();
                _block.Position = b.BlockInfo.Position;
                _block.EndTimeStampForBlockStart = blockStart;
                _block.AddBlockInfoClockInfoEntry(newCopy);

                blocksByStart[blockStart] = _block;
            }
            return newCopy;
        }


        /// <summary>
        /// Reads blocks from the current stream position up to the first block whose timestamp
        /// reaches end. Records from blocks before start go to noNodeArchive; records from blocks
        /// inside the interval go to startStackDic. In both dictionaries a later record replaces an
        /// earlier one for the same key, leaving the newest cumulative record.
        /// </summary>
        private static Dictionary<long, BlockInfo> GetEventsFromTimeRange(TraceProfileInfo tpi, ClockTimeEventStreamReader reader, long start, long end, long civ, Dictionary<ThreadMethod, BlockInfoClockInfoEntry> noNodeArchive, Dictionary<ThreadMethod, BlockInfoClockInfoEntry> startStackDic)
        {
            ClockTimeLineEventManagerType format = reader.FormatType;
            BinaryReader br = reader.Reader;

            Dictionary<long, BlockInfo> blocksByStart = new Dictionary<long, BlockInfo>();
            while (!IsEndOfStream(br))
            {
                BlockInfo blockInfo = null;
                try
                {

                    long tmpPos = br.BaseStream.Position;
                    blockInfo = BlockInfo.ReadBlockInfo(br);

                    long blockEnd = blockInfo.EndTimeStampForBlockStart;

                    // Rewinds to this header so the next interval's call reads this block first
                    // instead of losing it.
                    if (blockEnd >= end)
                    {
                        long retVal = br.BaseStream.Seek(tmpPos, SeekOrigin.Begin);
                        return blocksByStart;
                    }

                    int sizeOfBlock = (blockInfo.SizeOfBlock - BlockInfo.HeaderInfoLength);
                    if (format == ClockTimeLineEventManagerType.Time)
                        sizeOfBlock /= BlockInfoClockInfoEntry.Length;
                    else
                        sizeOfBlock /= BlockInfoClockInfoEntry2.Length;
                    for (int l = 0; l < sizeOfBlock; l++)
                    {
                        BlockInfoClockInfoEntry bic;
                        if (format == ClockTimeLineEventManagerType.Time)
                        {
                            bic = BlockInfoClockInfoEntry.Read(br, tpi);
                        }
                        else
                        {
                            bic = BlockInfoClockInfoEntry2.Read(br, tpi);
                        }

                        if (bic.ThreadID == 0)
                        {
                            continue;
                        }
                        bic.BlockInfo = blockInfo;
                        ThreadMethod threadMethod = new ThreadMethod(bic.ThreadID, bic.MethodID);

                        // Blocks before the interval only serve as the baseline for the difference
                        // taken in GetFunctionCosts.
                        if (blockInfo.EndTimeStampForBlockStart < start)
                        {
                            noNodeArchive[threadMethod] = bic;
                            continue;
                        }

                        // Block timestamp minus the record's accumulated own time.
                        long stackStart = (bic.BlockInfo.EndTimeStampForBlockStart - bic.OwnTime);
                        if (stackStart <= end)
                            {
                                // found call stack that end in this interval which has been started before
                                startStackDic[threadMethod] = bic;
                            }
                    }

                    // Every block read here, including those before start, is relabelled to the
                    // interval midpoint. Example: start 1000 and civ 250 give 1125. The change is
                    // made on the shared object, so its records see the new key.
                    long midPos = (start + (civ / 2));
                    blockInfo.EndTimeStampForBlockStart = midPos;
                    blocksByStart[midPos] = blockInfo;
                }
                catch
                {
                    // A failed read, such as a truncated block, ends the scan and returns the
                    // blocks gathered so far.
                    break;
                }
            }

            return blocksByStart;
        }

        /// <summary>
        /// At most one byte left counts as exhausted; a header alone needs 20 bytes.
        /// </summary>
        private static bool IsEndOfStream(BinaryReader br)
        {
            return br.BaseStream.Position >= br.BaseStream.Length - 1;
        }

        /// <summary>
        /// Returns, per thread, the last record written before time, keyed with method 0 so one
        /// entry per thread survives. For a stream from a manager keyed by thread only, that record
        /// carries the thread's latest call stack node and method. The stream is not rewound.
        /// </summary>
        private static List<BlockInfoClockInfoEntry> GetMethodAtTime(TraceProfileInfo tpi, ClockTimeEventStreamReader reader, long time)
        {
            Dictionary<ThreadMethod, BlockInfoClockInfoEntry> methodDic = new Dictionary<ThreadMethod, BlockInfoClockInfoEntry>();
            ClockTimeLineEventManagerType format = reader.FormatType;
            BinaryReader br = reader.Reader;
		
            time += tpi.RelativeTraceStartTime;
                        
            while (!IsEndOfStream(br))
            {
                BlockInfo blockInfo = null;
                try
                {

                    long tmpPos = br.BaseStream.Position;
                    blockInfo = BlockInfo.ReadBlockInfo(br);

                    long blockEnd = blockInfo.EndTimeStampForBlockStart;

                    // This block's header has already been read, so the stream is left past it.
                    if (blockEnd >= time)
                    {
                        return new List<BlockInfoClockInfoEntry>(methodDic.Values);
                    }

                    int sizeOfBlock = (blockInfo.SizeOfBlock - BlockInfo.HeaderInfoLength);
                    if (format == ClockTimeLineEventManagerType.Time)
                        sizeOfBlock /= BlockInfoClockInfoEntry.Length;
                    else
                        sizeOfBlock /= BlockInfoClockInfoEntry2.Length;
                    for (int l = 0; l < sizeOfBlock; l++)
                    {
                        BlockInfoClockInfoEntry bic;
                        if (format == ClockTimeLineEventManagerType.Time)
                            bic = BlockInfoClockInfoEntry.Read(br, tpi);
                        else
                            bic = BlockInfoClockInfoEntry2.Read(br, tpi);


                        if (bic.ThreadID == 0)
                        {
                            continue;
                        }
                        bic.BlockInfo = blockInfo;
                        ThreadMethod threadMethod = new ThreadMethod(bic.ThreadID, 0U);

                        if (blockInfo.EndTimeStampForBlockStart < time)
                        {
                            methodDic[threadMethod] = bic;
                            continue;
                        }
                    }
                }
                catch
                {
                    break;
                }
            }

            return new List<BlockInfoClockInfoEntry>(methodDic.Values);

        }

        /// <summary>
        /// Stored records are running totals, because the writer never resets them, so an
        /// interval's cost is the current record minus the archived one for the same key. Example:
        /// archived 500 own time and 10 hits, current 800 and 14, gives 300 and 4. Keys with no
        /// archived record are used unchanged.
        /// </summary>
        private static List<BlockInfoClockInfoEntry> GetFunctionCosts(TraceProfileInfo tpi, Dictionary<ThreadMethod, BlockInfoClockInfoEntry> noNodeArchive, Dictionary<ThreadMethod, BlockInfoClockInfoEntry> startStackDic)
        {
            List<BlockInfoClockInfoEntry> retValue = new List<BlockInfoClockInfoEntry>();

            foreach (ThreadMethod k in startStackDic.Keys)
            {
                BlockInfoClockInfoEntry stackStart = startStackDic[k];
                BlockInfoClockInfoEntry bic = stackStart;

                BlockInfoClockInfoEntry archivedEntry = null;
                if (noNodeArchive.TryGetValue(k, out archivedEntry))
                {
                    if (stackStart is BlockInfoClockInfoEntry2)
                        bic = new BlockInfoClockInfoEntry2();
                    else
                        bic = new BlockInfoClockInfoEntry();

                    bic.MethodID = stackStart.MethodID;
                    bic.CallStack = stackStart.CallStack;
                    bic.FunctionInfo = tpi.MethodTable.GetInfo(bic.MethodID);
                    bic.ThreadID = stackStart.ThreadID;
                    bic.BlockInfo = stackStart.BlockInfo;

                    bic.Frequency = stackStart.Frequency - archivedEntry.Frequency;
                    bic.OwnTime = stackStart.OwnTime - archivedEntry.OwnTime;
                    // The call count difference is only taken when the count did not go down;
                    // otherwise the new entry keeps its default.
                    if (stackStart.NumberOfCalls >= archivedEntry.NumberOfCalls)
                    {
                        bic.NumberOfCalls = stackStart.NumberOfCalls - archivedEntry.NumberOfCalls;
                    }
                    // No new hits since the archived record, or a negative time difference, leaves
                    // nothing to report for this key in this interval.
                    if (bic.OwnTime < 0 || bic.Frequency == 0)
                    {
                        continue;
                    }
                }

                retValue.Add(bic);
            }

            return retValue;
        }

        /// <summary>
        /// Entries from stacksStart win; archive only fills keys that did not appear in the
        /// interval. The returned dictionary is stacksStart itself, modified in place.
        /// </summary>
        private static Dictionary<ThreadMethod, BlockInfoClockInfoEntry> ArchiveStacks(Dictionary<ThreadMethod, BlockInfoClockInfoEntry> archive, Dictionary<ThreadMethod, BlockInfoClockInfoEntry> stacksStart)
        {
            Dictionary<ThreadMethod, BlockInfoClockInfoEntry> retValue = stacksStart;
            foreach (ThreadMethod k in archive.Keys)
            {
                BlockInfoClockInfoEntry val = archive[k];
                if (!retValue.ContainsKey(k))
                {
                    retValue[k] = val;
                }
            }
            return retValue;
        }
    }

    /// <summary>
    /// One 20-byte record: thread, method, hit count and accumulated own time. The base type stores
    /// no call stack or call count; Time-format streams use it and other formats use
    /// BlockInfoClockInfoEntry2.
    /// </summary>
    public class BlockInfoClockInfoEntry
    {
        public uint ThreadID;
        public uint MethodID;
        /// <summary>
        /// Number of accepted events accumulated into the record.
        /// </summary>
        public uint Frequency;
        public long OwnTime;

        private MemberFunctionInfo _functionInfo;
        private BlockInfo _blockInfo;
        private AggregationValue _parent;

        public BlockInfoClockInfoEntry()
        {
        }

        /// <summary>
        /// Base records carry no call stack: the getter returns 0 and the setter discards the
        /// value.
        /// </summary>
        public virtual uint CallStack
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Same for the call count, so increments from Add and SimpleCodeSequenceHandler have no
        /// effect on base records.
        /// </summary>
        public virtual uint NumberOfCalls
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public virtual MemberFunctionInfo FunctionInfo
        {
            get
            {
                return _functionInfo;
            }
            set
            {
                _functionInfo = value;
            }
        }

        public string Layer
        {
            get
            {
                return LayerDefintion.GetLayer(MethodID);
            }
        }

        public static int Length
        {
            // sizeof(uint) * 3 + sizeof(long)
            get
            {
                return 20;
            }
        }

        public virtual void Write(BinaryWriter bw)
        {
            bw.Write(ThreadID);
            bw.Write(MethodID);
            bw.Write(Frequency);
            bw.Write(OwnTime);
        }

        /// <summary>
        /// Field order matches Write; FunctionInfo is resolved through the method table at read
        /// time.
        /// </summary>
        public static BlockInfoClockInfoEntry Read(BinaryReader br, TraceProfileInfo tpi)
        {
            BlockInfoClockInfoEntry ret = new BlockInfoClockInfoEntry();
            ret.ThreadID = br.ReadUInt32();
            ret.MethodID = br.ReadUInt32();
            ret.Frequency = br.ReadUInt32();
            ret.OwnTime = br.ReadInt64();
            ret.FunctionInfo = tpi.MethodTable.GetInfo(ret.MethodID);
            return ret;
        }

        public BlockInfo BlockInfo
        {
            get
            {
                return _blockInfo;
            }
            set
            {
                _blockInfo = value;
            }
        }

        public string GetName(TraceProfileInfo tpi)
        {
            return tpi.MethodTable.GetName(MethodID, true, false);
        }

        public string GetModulePath(TraceProfileInfo tpi)
        {
            MemberFunctionInfo info = tpi.MethodTable.GetInfo(MethodID);
            if (!object.ReferenceEquals(info, null))
                return info.ModulePath;
            // With no function info for the method, the module path is an empty string.
            return "";
        }

        /// <summary>
        /// Sums two records; NumberOfCalls goes through the virtual property, so it only
        /// accumulates on types that store it.
        /// </summary>
        internal virtual void Add(BlockInfoClockInfoEntry other)
        {
            OwnTime += other.OwnTime;
            Frequency += other.Frequency;
            NumberOfCalls = NumberOfCalls + other.NumberOfCalls;
        }

        public AggregationValue Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }
    }

    public class ClockTimeLineEventManager : IDisposable
    {
        private struct QueueEntry
        {
            public TraceItem Item;
            public long DeltaOwnTime;
            public CallTreeNode Ctn;
            public int Event;
        }

        static int chunkSize;

        private ClockTimeLineEventManager _clockTimeLineStackEventManager;

        private BinaryWriter _eventWriter;
        private long _noiseFilterThreshold;
        private long timeStampCounter;
        private long timeFrameTicks;
        private ClockTimeLineEventManagerType _type;
        private bool _working = true;

        private Thread _myThread;

        MyQueue<QueueEntry> queue;

        /// <summary>
        /// Running totals per key. Entries are created once and never reset, so every flushed
        /// record is cumulative since the first item.
        /// </summary>
        private Dictionary<ThreadMethod, BlockInfoClockInfoEntry> _blockInformationTable = new Dictionary<ThreadMethod, BlockInfoClockInfoEntry>();
        /// <summary>
        /// Keys touched since the last Flush; only the keys matter.
        /// </summary>
        private Dictionary<ThreadMethod, bool> _changed = new Dictionary<ThreadMethod, bool>();

        public ClockTimeLineEventManager(long timeFrameTicks, ClockTimeLineEventManagerType type)
        {
            queue = new MyQueue<QueueEntry>(1000);

            _type = type;
            this.timeFrameTicks = timeFrameTicks;

            // Scales the configured noise threshold from the configured CIV to this manager's
            // frame length. Example: a threshold of one hundredth of the CIV with timeFrameTicks
            // 10000 drops deltas under 100.
            double noiseRatio = ((double)SpeedTraceConfiguration.TraceProcessingClockTimeNoiseFilterThreshold / (double)SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV);
            this.NoiseFilterThreshold = (long)(timeFrameTicks * noiseRatio );

            _working = true;
        }

        /// <summary>
        /// Second manager that receives every item passed to AddItem and is closed along with this
        /// one.
        /// </summary>
        public ClockTimeLineEventManager ClockTimeLineStackEventManager
        {
            get
            {
                return _clockTimeLineStackEventManager;
            }
            set
            {
                _clockTimeLineStackEventManager = value;
            }
        }

        public BinaryWriter EventWriter
        {
            get
            {
                return _eventWriter;
            }
            set
            {
                _eventWriter = value;
            }
        }

        public long NoiseFilterThreshold
        {
            get
            {
                return _noiseFilterThreshold;
            }
            set
            {
                _noiseFilterThreshold = value;
            }
        }

        private long ClockTimeLineSamplingInterval
        {
            get
            {
                return timeFrameTicks;
            }
            set
            {
                timeFrameTicks = value;
            }
        }

        private ClockTimeLineEventManagerType TypeOfManager
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }


        /// <summary>
        /// Record size used for SizeOfBlock in Flush; it must match what the readers divide by for
        /// the same format.
        /// </summary>
        private int SizeOfStruct
        {
            get
            {
                if (_type == ClockTimeLineEventManagerType.Time)
                    return BlockInfoClockInfoEntry.Length;
                else
                    return BlockInfoClockInfoEntry2.Length;
            }
        }

        /// <summary>
        /// Feeds both managers; each buckets and flushes by its own time frame.
        /// </summary>
        public void AddItem(TraceItem item, long deltaOwnTime, CallTreeNode ctn, int eventType)
        {
            AddItemImpl(item , deltaOwnTime , ctn, eventType);
            if (ClockTimeLineStackEventManager != null)
            {
                ClockTimeLineStackEventManager.AddItemImpl(item, deltaOwnTime, ctn, eventType);
            }
        }

        /// <summary>
        /// Without a writer the item is ignored, which includes every call after Close.
        /// </summary>
        public void AddItemImpl(TraceItem item, long deltaOwnTime, CallTreeNode ctn, int eventType)
        {
            if (EventWriter == null)
                return;

            // Example: timeFrameTicks 1000, current frame 4 and an item at 5300 give frame 5, so
            // the block for frame 4 is written stamped 4000 and the frame advances. An item at
            // 3900 gives frame 3 and is dropped. The frame change writes a block even if no key
            // changed, and then it holds only the header.
            long val = item.timeStamp / timeFrameTicks;
            if (val != timeStampCounter)
            {
                if (val < timeStampCounter)
                    return;
                // The item's stream position goes into the closing block; the item itself is
                // counted in the new frame.
                Flush(item.Position);
                timeStampCounter = val;
            }
            SimpleCodeSequenceHandler(deltaOwnTime, ctn, eventType);
        }

        private void SimpleWriteHandler(TraceItem item, long deltaOwnTime, CallTreeNode ctn)
        {
            switch (_type)
            {
                case ClockTimeLineEventManagerType.StackSampling:
                    break;
                case ClockTimeLineEventManagerType.Time:
                    break;
                case ClockTimeLineEventManagerType.TimeAndFrequencies:
                    break;
            }
        }

        /// <summary>
        /// Time and TimeAndFrequencies keep one record per thread and method; other types key by
        /// thread only, so that one record per thread follows its latest node.
        /// </summary>
        private ThreadMethod GetThreadMethodByID(CallTreeNode ctn)
        {
            ThreadMethod ret;

            if (_type == ClockTimeLineEventManagerType.Time || _type == ClockTimeLineEventManagerType.TimeAndFrequencies)
                ret = new ThreadMethod(ctn.RawData.ThreadID, ctn.RawData.MethodId);
            else
                ret = new ThreadMethod(ctn.RawData.ThreadID, 0U);

            return ret;

        }

        /// <summary>
        /// Charges deltaOwnTime to the node that owns it and raises that key's running totals.
        /// </summary>
        private void SimpleCodeSequenceHandler(long deltaOwnTime, CallTreeNode ctn, int eventType)
        {
            // ProvideCallstacks records every event; other types drop deltas below the noise
            // threshold.
            if (_type != ClockTimeLineEventManagerType.ProvideCallstacks)
                if ( deltaOwnTime < NoiseFilterThreshold)
                    return;

            uint threadId = ctn.RawData.ThreadID;

            if (_type != ClockTimeLineEventManagerType.ProvideCallstacks)
            {
                // On leaving a node, the delta is charged to its parent.
                if (eventType == (int)TraceItemRecordType.MethodExit)
                    ctn = ctn.Parent;
            }
            else
            {
                if (eventType == (int)TraceItemRecordType.NativeCallleave)
                    ctn = ctn.Parent;
            }

            BlockInfoClockInfoEntry bic = null;

            ThreadMethod threadMethod;
            threadMethod = new ThreadMethod();
            // At the root, a negative delta is clamped to zero and the key is the thread with
            // method 0.
            if (ctn.Parent == null)
            {
                if( deltaOwnTime < 0)
                    deltaOwnTime = 0;
                threadMethod = new ThreadMethod(threadId, 0);
            }
            else
            {
                threadMethod = GetThreadMethodByID(ctn);
            }

            // For thread-only keys this overwrites the record's node and method with the latest
            // ones.
            if (_blockInformationTable.TryGetValue(threadMethod, out bic))
            {
                bic.CallStack = (uint)ctn.ID;
                bic.MethodID = ctn.RawData.MethodId;
            }
            else
            {
                // The record type must match the format the readers expect for this manager's
                // stream.
                if (_type == ClockTimeLineEventManagerType.Time)
                    bic = new BlockInfoClockInfoEntry();
                else
                    bic = new BlockInfoClockInfoEntry2();

                bic.MethodID = ctn.RawData.MethodId;
                bic.ThreadID = threadMethod.ThreadId;
                bic.CallStack = (uint)ctn.ID;
                if (LayerDefintion.TraceProfilerInfo != null)
                {
                    if (LayerDefintion.TraceProfilerInfo.MethodTable != null)
                    {
                        bic.FunctionInfo = LayerDefintion.TraceProfilerInfo.MethodTable.GetInfo(bic.MethodID);
                    }
                }

                _blockInformationTable[threadMethod] = bic;
            }

            // Each key is marked once per frame, so Flush writes it once.
            if (!_changed.ContainsKey(threadMethod))
            {
                _changed[threadMethod] = true;
            }

            bic.Frequency++;
            bic.OwnTime += deltaOwnTime;
            if (eventType == (int)TraceItemRecordType.NativeCallleave)
                bic.NumberOfCalls++;
        }

        /// <summary>
        /// Writes a header stamped with the start of the current frame, followed by the running
        /// totals of each key changed in this frame, then clears the change set.
        /// </summary>
        public void Flush(long position)
        {
            if (EventWriter == null)
                return;

            List<ThreadMethod> lookUpTable = new List<ThreadMethod>(_changed.Keys);

            long timeStamp = timeStampCounter * timeFrameTicks;
            // Example: three changed keys in Time format give SizeOfBlock 20 + 3 * 20 = 80.
            int sizeOfBlock = lookUpTable.Count * SizeOfStruct;
            BlockInfo block = new BlockInfo() { EndTimeStampForBlockStart = timeStamp, SizeOfBlock = BlockInfo.HeaderInfoLength + sizeOfBlock, Position = position };
            block.Write(EventWriter);

            foreach (ThreadMethod key in lookUpTable)
            {
                BlockInfoClockInfoEntry bic = _blockInformationTable[key];
                bic.Write(EventWriter);
            }

            _changed.Clear();

            // The chained manager flushes its own frames from AddItemImpl; here it is only
            // forwarded the final flush.
            if (ClockTimeLineStackEventManager != null)
            {
                if (position == long.MaxValue)
                    ClockTimeLineStackEventManager.Flush(position);
            }
        }

        /// <summary>
        /// Nulling the writer after the final flush makes later AddItem and Flush calls no-ops, and
        /// a repeated Close writes nothing more to this stream.
        /// </summary>
        public void Close()
        {
            if (EventWriter != null)
            {
                Flush(long.MaxValue);
                EventWriter.Close();
                EventWriter = null;
            }
            if (ClockTimeLineStackEventManager != null)
            {
                ClockTimeLineStackEventManager.Close();
            }
        }

        /// <summary>
        /// Polls every 50 ms until the queue is empty, then closes this manager and the chained
        /// one.
        /// </summary>
        public void Dispose()
        {
            while (queue.Count > 0)
            {
                Thread.Sleep(50);
            }
            _working = false;
            Close();
            queue = null;
        }
    }
}
