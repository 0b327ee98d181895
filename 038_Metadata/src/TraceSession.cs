/*
 * Reads a trace's per-block index file to learn which block positions each id appears at, then
 * walks the binary trace entries from those positions to rebuild per-thread call stacks and return
 * CallTree records for the requested methods. GetMethodEntries is the entry point. It clears the
 * per-thread stacks and merges index positions. It then reads each block through one
 * VirtualTraceEntryList with progress and cancel events, and finally turns frames still open at
 * the end into records with no finish time. WorkingItems, savePointManager and
 * TraceFlowReadPosition carry state between these steps, so the open-frame pass must run after the
 * block pass. Results can be narrowed by a minimum duration and by per-method path rules,
 * optionally after frames are collapsed by SimplifyRules.
 */
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Metadata
{
    public class TraceSession
    {
        /// <summary>
        /// Paths set in SetupFilePath: the data path is the trace file path plus a suffix, and the
        /// timestamp index and dll names extend the data path.
        /// </summary>
        private string TraceFileName;
        private string TraceDataPath;
        private string TraceTimeStampFileName;
        private string TraceDllFileName;
        /// <summary>
        /// Resolved in Initialize from the symbol table; the positions of ExitTraceMethodID are
        /// merged into every evaluated position set.
        /// </summary>
        private uint ExitTraceMethodID;
        private uint SuspendFunctionMethodID;
        private TraceOutput TraceOutput;
        /// <summary>
        /// Taken from the VirtualTraceEntryList during the block pass; when set, SelfTime comes
        /// from its SumOverlap instead of the frame's accumulated Checksum.
        /// </summary>
        private TraceIndex savePointManager;
        /// <summary>
        /// Null when its construction failed in SetupFilePath; then every read starts at position 0
        /// and runs without an upper bound.
        /// </summary>
        private TraceEntryLoader memoryMap;
        private VirtualTraceEntryList.TraceFormat formatOfTrace;
        private ProfileTrace traceProfilerInfo;
        private string simplifyRules;
        /// <summary>
        /// Counts every entry read across all blocks and calls and is never reset here; each pushed
        /// frame records the current count in Header.
        /// </summary>
        private int TraceFlowReadPosition;
        /// <summary>
        /// Defaults to 1048576 bytes; it sizes each block's read window (twice this value) and the
        /// count of unindexed buffers after the last index record.
        /// </summary>
        private int streamReaderBufferSize = 1048576;
        /// <summary>
        /// Maps each uint id read from the index file to the byte positions of the blocks it
        /// appears in; a null result from the indexer is treated as an absent key.
        /// </summary>
        private CachedDictionary<uint, List<long>> TraceEntriesPosition = new CachedDictionary<uint, List<long>>();
        /// <summary>
        /// Per-thread call stack and active flag, filled by the block pass and read by the
        /// open-frame pass; cleared at the start of each GetMethodEntries.
        /// </summary>
        private CachedDictionary<uint, StackContext> WorkingItems = new CachedDictionary<uint, StackContext>();
        /// <summary>
        /// Start position of each index record in file order, plus the position after the last
        /// record as the final element.
        /// </summary>
        private List<long> traceStartPositions = new List<long>();

        /// <summary>
        /// Loads the trace output from the profiler's trace file path; a negative version check
        /// result throws ArgumentException before the index is read.
        /// </summary>
        public TraceSession(ProfileTrace TraceProfilerInfo)
        {
            string TraceFileFullPath = TraceProfilerInfo.TraceFileFullPath;
            this.TraceProfilerInfo = TraceProfilerInfo;
            this.SetupFilePath(TraceFileFullPath);

            this.TraceOutput = OutputConverter.LoadOutput(this.TraceFileName);
            int ret = VersionInfo.DoVersionCheck(this.TraceOutput);
            if (ret < 0)
            {
                throw new ArgumentException();
            }

            this.Initialize();
        }

        /// <summary>
        /// Uses an output that is already loaded; the version check runs before any path is set up
        /// or index read.
        /// </summary>
        public TraceSession(string traceFilePath, TraceOutput TraceOutput)
        {
            int ret = VersionInfo.DoVersionCheck(TraceOutput);
            if (ret < 0)
            {
                throw new ArgumentException();
            }

            this.SetupFilePath(traceFilePath);
            this.TraceOutput = TraceOutput;
            this.Initialize();
        }

        /// <summary>
        /// Must be positive and set before GetMethodEntries to take effect, because the block pass
        /// divides by it.
        /// </summary>
        public int BufferSize
        {
            get
            {
                return this.streamReaderBufferSize;
            }
            set
            {
                this.streamReaderBufferSize = value;
            }
        }

        public event LoadProgressHandler Progress;

        public event CancelCheck CancelRequested;

        public VirtualTraceEntryList.TraceFormat FormatOfTrace
        {
            get
            {
                return this.formatOfTrace;
            }
            set
            {
                this.formatOfTrace = value;
            }
        }

        public ProfileTrace TraceProfilerInfo
        {
            get
            {
                return this.traceProfilerInfo;
            }
            set
            {
                this.traceProfilerInfo = value;
            }
        }

        public string SimplifyRules
        {
            get
            {
                return this.simplifyRules;
            }
            set
            {
                this.simplifyRules = value;
            }
        }

        private void Initialize()
        {
            // The exit method id resolved here is merged into every position list in
            // getEvaluatedPositions, so it must be known before any lookup.
            this.ExitTraceMethodID = TraceProfilerInfo.Symbols.FindMethodId(Messages.GetCode(5503));
            this.SuspendFunctionMethodID = TraceProfilerInfo.Symbols.FindMethodId(Messages.GetCode(1524));

            // Fills TraceEntriesPosition and traceStartPositions from the timestamp index file.
            this.ExtractIndexes();
        }

        private void SetupFilePath(string targetPath)
        {
            this.TraceFileName = targetPath;
            this.TraceDataPath = targetPath + Messages.GetCode(5532);
            this.TraceTimeStampFileName = this.TraceDataPath + Messages.GetCode(5549);
            this.TraceDllFileName = this.TraceDataPath + Messages.GetCode(5295);

            // A failure to open the block map is swallowed and leaves memoryMap null, which makes
            // recs2 return only position 0 and lifts the TraceTill bound on every block.
            try
            {
                this.memoryMap = new TraceEntryLoader(this.TraceDataPath + Messages.GetCode(5284));
            }
            catch
            {

            }
        }

        private void ExtractIndexes()
        {
            // Only the base stream is read, through a BinaryReader, so the reader's encoding has
            // no effect.
            using (StreamReader oTest = new StreamReader(this.TraceTimeStampFileName, Encoding.Default, false, 1048576))
            {
                BinaryReader oBinReader = new BinaryReader(oTest.BaseStream);
                long posEntry = 0;
                long counter = oBinReader.BaseStream.Length;
                // Each record is a ulong position where the next record's block starts, an int
                // count and count uint ids; every id gets the current block's start position.
                // Example: records (4096, 2, ids 7 and 9) then (8192, 1, id 7) give 7 → [0, 4096],
                // 9 → [0] and traceStartPositions [0, 4096, 8192].
                while (oBinReader.BaseStream.Position <= counter - 1)
                {
                    ulong val = oBinReader.ReadUInt64();
                    int count = oBinReader.ReadInt32();

                    for (int i = 0; i < count; i++)
                    {
                        //Read Thread Id
                        uint thread = oBinReader.ReadUInt32();

                        List<long> oList = this.TraceEntriesPosition[thread];
                        if (oList == null)
                        {
                            oList = new List<long>();
                            this.TraceEntriesPosition[thread] = oList;
                        }
                        oList.Add(posEntry);
                        // Stops early when the file ends inside a record, so a truncated last
                        // record keeps the ids read so far.
                        if (oBinReader.BaseStream.Position > counter - 1)
                        {
                            break;
                        }
                    }
                    this.traceStartPositions.Add(posEntry);

                    posEntry = (long)val;
                }

                // Adds the position after the last record, so the list is never empty; for an
                // empty file it holds just 0.
                this.traceStartPositions.Add(posEntry);
            }
        }

        /// <summary>
        /// Return arrayList of traceEntries
        /// </summary>
        /// <param name="uMethodId"></param>
        /// <returns></returns>
        public ArrayList GetMethodEntries(uint uMethodId)
        {
            // Wraps the single id in a list and applies no duration or path filter.
            List<uint> oList = new List<uint>();
            oList.Add(uMethodId);
            return this.GetMethodEntries(oList);
        }

        /// <summary>
        /// Return arrayList of traceEntries
        /// </summary>
        /// <param name="oMethodIds"></param>
        /// <returns></returns>
        public ArrayList GetMethodEntries(List<uint> oMethodIds)
        {
            return this.GetMethodEntries(oMethodIds, 0, null);
        }

        public ArrayList GetMethodEntries(uint uMethodId, double dOverCount)
        {
            return this.GetMethodEntries(uMethodId, dOverCount, null);
        }

        public ArrayList GetMethodEntries(uint uMethodId, double dOverCount, List<string> simFilter)
        {
            List<uint> oList = new List<uint>();
            oList.Add(uMethodId);

            return this.GetMethodEntries(oList, dOverCount, simFilter);
        }

        /// <summary>
        /// Resolves each FunctionDetails by FullName; a name that resolves to id 0, or whose
        /// looked-up method has a different FullName, is dropped silently, so the result may cover
        /// fewer methods than given.
        /// </summary>
        public ArrayList GetMethodEntries(List<FunctionDetails> methodIds, double dOverCount, List<string> simFilter)
        {
            List<uint> methods = new List<uint>();
            MethodRegistry collection = this.TraceProfilerInfo.Symbols;
            foreach (FunctionDetails methodId in methodIds)
            {
                uint info = collection.FindMethodId(methodId.FullName);
                if (info != 0)
                {
                    FunctionDetails m = collection.GetMethod(info);
                    if (m != null)
                    {
                        // The id is taken from the found method and looked up again, so the final
                        // id must map back to the same full name.
                        if (m.FullName == methodId.FullName)
                        {
                            info = m.MethodId;
                            m = collection.GetMethod(info);
                            if (m != null)
                            {
                                if (m.FullName == methodId.FullName)
                                {
                                    methods.Add(info);
                                }
                            }
                        }
                    }
                }
            }

            return this.GetMethodEntries(methods, dOverCount, simFilter);
        }

        public ArrayList GetMethodEntries(List<uint> oMethodIds, double dOverCount, List<string> simFilter)
        {
            // Per-thread stacks from an earlier call are discarded so each call rebuilds them from
            // the trace.
            this.WorkingItems.ClearCache();
            long lastTimeStamp = long.MinValue;

            List<long> evaluatedPosition = this.getEvaluatedPositions(oMethodIds);
            // Converts the minimum duration as dOverCount / 1000 × ClockSpeed; e.g. 2.5 with a
            // ClockSpeed of 1,000,000 gives 2500. Only calls whose duration is strictly greater
            // are returned.
            long overCount = (long)((dOverCount / 1000.0) * this.TraceOutput.TraceItems.ClockSpeed);

            uint methodIdCounter = 0;
            // The block pass returns finished calls and leaves unfinished frames in WorkingItems;
            // the second pass must run after it to report those open frames.
            ArrayList oList1 = this.GetTraceEntriesOf_(oMethodIds, overCount, this.TraceOutput, ref lastTimeStamp, evaluatedPosition, ref methodIdCounter, simFilter);
            ArrayList secondList = this.GetFilteredTimestampTraceEntriesOf_(oMethodIds, overCount, this.WorkingItems, ref methodIdCounter, simFilter);

            // The open-frame records are appended to the block pass's own list, which is the one
            // returned.
            ArrayList midx = oList1;
            midx.AddRange(secondList);
            return midx;
        }

        /// <summary>
        /// Maps each position to the nearest key of the block map, keeping each key once in
        /// first-seen order, so many positions inside one block cause a single read. Without a
        /// block map it returns [0]; if the lookup throws, the original positions are used as block
        /// starts.
        /// </summary>
        List<long> recs2(List<long> evalPositions)
        {
            try
            {
                List<long> recs = new List<long>();
                if (this.memoryMap == null)
                {
                    recs.Add(0);
                    return recs;
                }

                foreach (long pos in evalPositions)
                {
                    long blockidx = this.memoryMap.FindNearestKey(pos);
                    if (!recs.Contains(blockidx))
                    {
                        recs.Add(blockidx);
                    }

                }

                return recs;
            }
            catch
            {
                return evalPositions;
            }
        }

        /// <summary>
        /// Turns frames still open at the end of the read into records with EndAddress and
        /// FinishTimestamp 0, using the same duration and rule filters as finished calls but
        /// checking the rule with MatchesStackPrefix against the live stack.
        /// </summary>
        private ArrayList GetFilteredTimestampTraceEntriesOf_(List<uint> oMethodIds, long tillTime, Dictionary<uint, StackContext> workingContainers, ref uint methodIdCounter, List<string> simFilter)
        {
            ArrayList arrayList = new ArrayList();
            foreach (uint threadId in workingContainers.Keys)
            {
                Stack<BlockEntry> stack = workingContainers[threadId].frames;
                // Iterates a snapshot from top to bottom because the live stack is popped below;
                // after each matching frame the live stack loses its top, so a deeper matching
                // frame is checked against a shorter stack.
                foreach (BlockEntry entry in stack.ToArray())
                {
                    if (this.inMethodList(entry.NameId, oMethodIds))
                    {
                        CallTree wo = new CallTree();
                        wo.Location.Owner = entry.Owner;
                        wo.Location.NameId = entry.NameId;
                        wo.Location.StartAddress = entry.Address;
                        wo.Location.EndAddress = 0;
                        wo.SelfTime = entry.Checksum;
                        // With a save point manager, self time is summed from the start address
                        // with a fixed constant in the end-address argument instead of the frame's
                        // accumulated ticks.
                        if (this.savePointManager != null)
                        {
                            wo.SelfTime = this.savePointManager.SumOverlap(wo.Location.StartAddress, 4611686018427387903L);
                        }
                        // The counter continues from the block pass, so open-frame records are
                        // numbered after every finished call, and it rises even for records later
                        // filtered out.
                        methodIdCounter = methodIdCounter + 1;
                        wo.SequenceNumber = methodIdCounter;
                        // Size holds the entry timestamp recorded when the frame was pushed.
                        wo.StartTimestamp = entry.Size;
                        wo.FinishTimestamp = 0;
                        wo.ProfilerInfo = this.TraceProfilerInfo;
                        wo.Parameter = entry.Arguments;

                        bool leftOutsideView = false;
                        long duration = wo.GetDuration(ref leftOutsideView);
                        if (duration > tillTime)
                        {
                            // simFilter is parallel to oMethodIds; each index holding this id
                            // supplies one rule, so an id listed twice can add the same record
                            // twice. Example: ids [5, 8, 5] with rules [a, b, c] test rules a and
                            // c for method 5.
                            List<int> currentIdxList = new List<int>();
                            for (int j = 0; j < oMethodIds.Count; j++)
                            {
                                if (oMethodIds[j] == entry.NameId)
                                {
                                    currentIdxList.Add(j);
                                }
                            }
                            foreach (int listPos in currentIdxList)
                            {
                                string matchIt = null;
                                if (simFilter != null)
                                {
                                    matchIt = simFilter[listPos];
                                }
                                if (this.MatchesStackPrefix(matchIt, stack))
                                {
                                    arrayList.Add(wo);
                                }
                            }
                        }
                        stack.Pop();
                    }
                }
            }

            return arrayList;
        }

        /// <summary>
        /// Prints each merged position for the id, including the exit method's positions, using
        /// format strings from message codes.
        /// </summary>
        public void PrintPositions(uint uMethodId)
        {
            List<long> positions = this.getEvaluatedPositions(uMethodId);
            foreach (long position in positions)
            {
                Console.WriteLine(string.Format(Messages.GetCode(4107), position.ToString(Messages.GetCode(5585))));
            }
        }

        /// <summary>
        /// Prints each index key with the number of block positions recorded for it.
        /// </summary>
        public void PrintMethodCounts()
        {
            foreach (uint threadId in this.TraceEntriesPosition.Keys)
            {
                Console.WriteLine(string.Format(Messages.GetCode(5588), threadId.ToString(Messages.GetCode(5585)), this.TraceEntriesPosition[threadId].Count));
            }
        }

        private List<long> getEvaluatedPositions(uint uMethodId)
        {
            List<uint> oList = new List<uint>();
            oList.Add(uMethodId);
            return this.getEvaluatedPositions(oList);
        }

        /// <summary>
        /// Starts with all positions of the exit method, adds those of each requested id not
        /// already present, and sorts ascending; an id with no index entry adds nothing. Example:
        /// exit [0, 8192] and id 7 at [0, 4096] give [0, 4096, 8192].
        /// </summary>
        private List<long> getEvaluatedPositions(List<uint> oMethodIds)
        {
            List<long> positions = new List<long>();
            if (this.TraceEntriesPosition.ContainsKey(this.ExitTraceMethodID))
            {
                List<long> exitPositions = this.TraceEntriesPosition[this.ExitTraceMethodID];
                positions.AddRange(exitPositions);
            }

            foreach (uint methodId in oMethodIds)
            {
                List<long> methodPositions = this.TraceEntriesPosition[methodId];
                if (methodPositions == null)
                {
                    methodPositions = new List<long>();
                }

                foreach (long pos in methodPositions)
                {
                    if (!positions.Contains(pos))
                    {
                        positions.Add(pos);
                    }
                }
            }

            positions.Sort();
            return positions;
        }

        /// <summary>
        /// Reads the trace once per block start from recs2, sharing one VirtualTraceEntryList, and
        /// collects finished calls from each block through the per-list overload. Positions are
        /// byte offsets, while the list works in quarters of them, so each value is divided by 4
        /// before it is assigned.
        /// </summary>
        private ArrayList GetTraceEntriesOf_(List<uint> oMethodIds, long tillTime, TraceOutput aTrace, ref long nearestPointtimeStamp,
            List<long> evalPositions, ref uint methodIdCounter, List<string> simFilter)
        {
            ArrayList arrayList = new ArrayList();
            CacheReader cacheReader = null;

            try
            {
                int pcounter = evalPositions.Count;
                // Progress is reported about once per hundredth of the positions; e.g. 350
                // positions give modder 3, and fewer than 200 report on every block.
                int modder = Math.Max(1, pcounter / 100);

                cacheReader = new CacheReader(this.TraceDataPath);

                // Default string limit, replaced by the first target process's
                // MaxTraceStringLength when the callback API defines one.
                long MaxStringLength = 256;
                ProjectTargetComputerTargetProcessCallbackAPI api = aTrace.Project.TargetComputer[0].TargetProcess[0].CallbackAPI;
                if (null != api)
                {
                    if (api.CallbackAPIParameters.MaxTraceStringLength != null)
                    {
                        MaxStringLength = aTrace.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
                    }
                }

                VirtualTraceEntryList virtualTEList = new VirtualTraceEntryList(this.TraceDataPath, true, aTrace.TraceItems.StartHighTime, aTrace.TraceItems.StartThreadID, MaxStringLength);
                virtualTEList.RingBufferStartPosition = aTrace.TraceItems.TraceEndIndex / 4;
                virtualTEList.KeepAlive = true;

                if (aTrace.TraceItems.RingBufferEndPositionSpecified)
                {
                    virtualTEList.RingBufferEndPosition = aTrace.TraceItems.RingBufferEndPosition / 4;
                }

                if (aTrace.TraceItems.RingBufferStopPositionSpecified == true)
                {
                    virtualTEList.RingBufferStopPosition = aTrace.TraceItems.RingBufferStopPosition / 4;
                }

                // Counts whole buffers of data after the last index record; e.g. 1,000,000 entries
                // (4,000,000 bytes) with the last record at 1,000,000 and BufferSize 1,048,576
                // give 2. Each such buffer adds to the progress total.
                long blockV = ((4 * virtualTEList.Count) - this.traceStartPositions[this.traceStartPositions.Count - 1]) / this.BufferSize;
                pcounter += (int)blockV;

                virtualTEList.CacheReader = cacheReader;
                virtualTEList.FormatOfTrace = this.FormatOfTrace;
                virtualTEList.MultiThreadSession = false;
                virtualTEList.KeepAlive = true;
                this.TraceProfilerInfo.CurrentTicks = virtualTEList.TraceStartTime;
                virtualTEList.SyncPointManagerUsage = VirtualTraceEntryList.SyncPointUsageMode.Pending;
                virtualTEList.ResetPosition(true);
                // Captured after ResetPosition and kept in the field so both passes compute self
                // time from it.
                this.savePointManager = virtualTEList.SavePointManager;

                // Adds a position one buffer past the last index record so the unindexed tail is
                // read as its own block.
                if (blockV > 0)
                {
                    long virtualEnt = this.traceStartPositions[this.traceStartPositions.Count - 1] + this.BufferSize;
                    evalPositions.Add(virtualEnt);
                }
                List<long> atPositions = this.recs2(evalPositions);

                // A block map that yields no keys still gets one read starting at position 0.
                if (atPositions.Count == 0)
                {
                    atPositions.Add(0);
                }

                int counter = 0;
                for (int atPosIdx = 0; atPosIdx < atPositions.Count; atPosIdx++)
                {

                    long atPos = atPositions[atPosIdx];
                    long nextPos = long.MaxValue;

                    if (this.memoryMap != null)
                    {
                        // Each block reads at most two buffers past its start; without a block map
                        // the window is unbounded.
                        nextPos = atPos + 2 * this.BufferSize;
                    }

                    // Cancellation is checked before each block and returns the calls found so
                    // far.
                    if (CancelRequested != null)
                    {
                        if (this.CancelRequested(this))
                        {
                            if (Progress != null)
                                Progress(this, ProgressInfo.Stop);
                            return arrayList;
                        }
                    }

                    ProgressInfo setPArg = null;
                    if (counter % modder == 0 && Progress != null)
                    {
                        setPArg = new ProgressInfo();
                        setPArg.Text = Messages.GetCode(5603);
                        // Percent is a fraction from 0 to 1 of the positions plus tail buffers.
                        setPArg.Percent = (double)counter / pcounter;
                        Progress(this, setPArg);
                    }

                    counter++;

                    long p = atPos;

                    virtualTEList.TraceFrom = p / 4;
                    // counter has already been incremented, so this is the last block: it stops
                    // after two buffers, or runs to the end when an unindexed tail exists.
                    if (counter == atPositions.Count)
                    {
                        virtualTEList.TraceTill = nextPos / 4;
                        if (blockV > 0)
                        {
                            virtualTEList.TraceTill = long.MaxValue;
                        }
                    }
                    else
                    {
                        // Other blocks stop early at the start of the next block when that comes
                        // before the two-buffer window.
                        if (atPositions[counter] < nextPos)
                        {
                            // Example: BufferSize 1,048,576, this block at 0 and the next at
                            // 1,500,000: the window end 2,097,152 is cut to 1,500,000, so
                            // TraceTill becomes 375,000.
                            nextPos = atPositions[counter];
                        }

                        virtualTEList.TraceTill = nextPos / 4;
                    }

                    // Overrides whichever bound was chosen above whenever no block map exists.
                    if (this.memoryMap == null)
                    {
                        virtualTEList.TraceTill = long.MaxValue;
                    }

                    virtualTEList.SeekToTraceFrom();

                    //Read values from Last Stop until now
                    ArrayList oList = this.GetTraceEntriesOf_(oMethodIds, tillTime, virtualTEList, ref nearestPointtimeStamp, ref methodIdCounter, simFilter);
                    if (oList != null)
                    {
                        arrayList.AddRange(oList);
                    }
                }

                virtualTEList.KeepAlive = false;
                virtualTEList.ReleaseResources(true);
                cacheReader.ReleaseResources(true);
            }
            finally
            {
                // Stop is reported on every exit, including when an exception is thrown while
                // reading.
                if (Progress != null)
                    Progress(this, ProgressInfo.Stop);

            }

            return arrayList;
        }

        /// <summary>
        /// Walks one block's entries in order, keeping a call stack per thread in WorkingItems:
        /// entries with a method id push a frame, and entries with id 0 pop one and, for a
        /// requested method, yield a CallTree. nearestPointtimeStamp carries the highest timestamp
        /// seen across blocks, so entries already covered by an earlier overlapping window are
        /// skipped.
        /// </summary>
        private ArrayList GetTraceEntriesOf_(List<uint> oMethodIds, long tillTime, VirtualTraceEntryList oVL, ref long nearestPointtimeStamp, ref uint methodIdCounter, List<string> simFilter)
        {
            ArrayList arrayList = new ArrayList();
            try
            {
                Stack<BlockEntry> stack = new Stack<BlockEntry>();
                long tempTimeStamp = 0;
                object[] suspendArguments = null;
                object matchingResult = null;

                foreach (TraceEntry te in oVL)
                {
                    // Counted before any skip, so every entry read advances the counter.
                    this.TraceFlowReadPosition++;
                    // Timestamps are compared with TraceTill and TraceFrom; an entry past
                    // TraceTill ends the block without being processed.
                    if (te.Timestamp > oVL.TraceTill)
                    {
                        break;
                    }


                    // An entry at exactly the timestamp an earlier block ended on was already seen
                    // there and is skipped; older entries only move tempTimeStamp.
                    if (te.Timestamp == nearestPointtimeStamp)
                    {
                        continue;
                    }

                    if (te.Timestamp < nearestPointtimeStamp)
                    {
                        tempTimeStamp = te.Timestamp;
                        continue;
                    }

                    if (te.Timestamp < oVL.TraceFrom)
                    {
                        tempTimeStamp = te.Timestamp;
                        continue;
                    }

                    // A thread's stack container is created on its first entry.
                    StackContext workingContainer = this.WorkingItems[te.ThreadId];
                    if (null == workingContainer)
                    {
                        workingContainer = new StackContext();
                        this.WorkingItems[te.ThreadId] = workingContainer;
                    }

                    //if we need to use the collected stacks before read from start
                    if (te.Blocks != null)
                    {
                        // Frames from the entry's block table replace each listed thread's stack;
                        // requested-method frames in the table are swapped, bottom to top, for the
                        // requested frames already on that thread's stack so their timings and
                        // arguments survive. Example: old requested frames c (bottom), b, a and
                        // table frames x, M1, M2 give x, c, b; table frames beyond the old count
                        // stay as they are.
                        BlockTable blocks = te.Blocks;
                        foreach (uint key in blocks.blocksByKey.Keys)
                        {
                            Stack<BlockEntry> s1 = new Stack<BlockEntry>();
                            Stack<BlockEntry> s2 = new Stack<BlockEntry>();

                            if (this.WorkingItems.ContainsKey(key))
                            {
                                s1 = this.WorkingItems[key].frames;

                                foreach (BlockEntry o in s1)
                                {
                                    if (inMethodList(o.NameId, oMethodIds))
                                    {
                                        s2.Push(o);
                                    }
                                }
                            }
                            else
                            {
                                this.WorkingItems[key] = new StackContext();
                            }


                            //merge stacks suspended with current stack
                            Stack<BlockEntry> resStack = blocks.FindEntries(key);
                            BlockEntry[] maps2 = s2.ToArray();
                            BlockEntry[] maps1 = resStack.ToArray();
                            Stack<BlockEntry> newStack = new Stack<BlockEntry>();

                            int idx = 0;
                            for (int i = 0; i < resStack.Count; i++)
                            {
                                int ti = resStack.Count - 1 - i;
                                BlockEntry obj = maps1[ti];
                                if (!inMethodList(obj.NameId, oMethodIds))
                                {
                                    newStack.Push(obj);
                                }
                                else
                                {
                                    if (idx < s2.Count)
                                    {
                                        obj = maps2[idx];
                                        idx++;
                                    }

                                    newStack.Push(obj);
                                }
                            }

                            this.WorkingItems[key].frames = newStack;
                        }
                    }

                    // Read after the merge because the merge may have replaced this thread's
                    // frames with a new stack.
                    stack = workingContainer.frames;

                    FunctionDetails oFunction = null;
                    if (te.MethodId > 0)
                    {
                        oFunction = this.TraceProfilerInfo.Symbols.GetMethod(te.MethodId);

                        // its a suspend method
                        if (oFunction.IsSuspendFunction)
                        {
                            // Arguments and result of a suspend call are held back and cleared,
                            // then moved onto the next entry with a method id that is not a
                            // suspend call; the holdover does not carry into the next block's
                            // read.
                            if (te.Arguments != null)
                            {
                                suspendArguments = te.Arguments;
                                te.Arguments = null;
                            }

                            if (te.Result != null)
                            {
                                matchingResult = te.Result;
                                te.Result = null;
                            }
                        }
                        else if (suspendArguments != null || matchingResult != null)
                        {
                            te.Arguments = suspendArguments;
                            te.Result = matchingResult;
                            matchingResult = null;
                            suspendArguments = null;
                        }

                        // An internal start entry marks the thread active and is still pushed
                        // below, so the next id-0 entry on that thread is consumed without
                        // popping.
                        if (oFunction.IsInternalTraceStartMethod)
                        {
                            workingContainer.IsActive = true;
                            this.setProperties(te, oFunction);
                        }

                        // An internal end entry stores its result on the open frame, then becomes
                        // an id-0 entry and marks the thread active, which makes the branch below
                        // consume it without popping a frame.
                        if (oFunction.IsInternalTraceEndMethod)
                        {
                            if (stack.Count > 0)
                            {
                                this.setProperties(te, oFunction);
                                BlockEntry stackTop = stack.Peek();
                                stackTop.FunctionResult = te.Result;
                            }
                            te.MethodId = 0;
                            workingContainer.IsActive = true;
                        }
                    }


                    if (te.MethodId > 0)
                    {
                        BlockEntry obj = new BlockEntry();
                        obj.Owner = te.ThreadId;
                        obj.Address = te.Address;
                        // Size stores the start timestamp; Checksum later accumulates detail ticks
                        // while the frame stays open.
                        obj.Size = te.Timestamp;
                        obj.Header = this.TraceFlowReadPosition;
                        obj.Offset = oVL.Position;
                        // Internal trace methods keep the raw entry id; other entries take the id
                        // from the symbol table's record.
                        obj.NameId = oFunction.IsSpeedTraceInternalTraceMethod == false ? oFunction.MethodId : te.MethodId;
                        obj.Arguments = te.Arguments;
                        stack.Push(obj);
                    }
                    else
                    {
                        //Check if this we inform the previous method that is open
                        if (workingContainer.IsActive)
                        {
                            workingContainer.IsActive = false;
                            continue;
                        }

                        // An exit with no open frame on its thread is ignored.
                        if (stack.Count == 0)
                        {
                            continue;
                        }

                        BlockEntry oTopEntry = stack.Pop();

                        if (inMethodList(oTopEntry.NameId, oMethodIds))
                        {
                            CallTree wo = new CallTree();
                            wo.Location.Owner = oTopEntry.Owner;
                            wo.Location.NameId = oTopEntry.NameId;
                            wo.Location.StartAddress = oTopEntry.Address;
                            wo.Location.EndAddress = te.Address;
                            wo.StartTimestamp = oTopEntry.Size;
                            wo.FinishTimestamp = te.Timestamp;
                            wo.ProfilerInfo = this.TraceProfilerInfo;
                            // Self time is the detail ticks collected while the frame was open,
                            // unless a save point manager supplies the overlap sum between the
                            // start and end addresses.
                            wo.SelfTime = oTopEntry.Checksum;

                            if (this.savePointManager != null)
                            {
                                wo.SelfTime = this.savePointManager.SumOverlap(wo.Location.StartAddress, wo.Location.EndAddress);
                            }
                            wo.Parameter = oTopEntry.Arguments;
                            // Methods with a return value take the result stored by an internal
                            // end entry; others take the exit entry's result.
                            if (!wo.Method.HasReturnValue)
                            {
                                wo.Result = te.Result;
                            }
                            else
                            {
                                wo.Result = oTopEntry.FunctionResult;
                            }

                            // Every finished requested call gets a number, even one dropped by the
                            // filters below.
                            methodIdCounter = methodIdCounter + 1;
                            wo.SequenceNumber = methodIdCounter;

                            bool leftOutsideView = false;
                            long duration = wo.GetDuration(ref leftOutsideView);
                            if (duration > tillTime)
                            {
                                List<int> currentIdxList = new List<int>();
                                for (int j = 0; j < oMethodIds.Count; j++)
                                {
                                    if (oMethodIds[j] == oTopEntry.NameId)
                                    {
                                        currentIdxList.Add(j);
                                    }
                                }
                                foreach (int listPos in currentIdxList)
                                {
                                    string matchIt = null;
                                    if (simFilter != null)
                                    {
                                        matchIt = simFilter[listPos];
                                    }
                                    // The rule is checked against the stack after popping, so the
                                    // path holds the callers but not the call itself.
                                    if (this.MatchesSimFilter(matchIt, stack))
                                    {
                                        arrayList.Add(wo);
                                    }
                                }
                            }
                        }
                    }


                    // Detail time is added to every open frame on every thread.
                    if (te.DetailEnd != 0)
                    {
                        this.setTimeDetailTime(te.DetailEnd - te.DetailStart);
                    }


                    tempTimeStamp = te.Timestamp;
                    // The entry exactly at TraceTill is processed before the block ends.
                    if (te.Timestamp >= oVL.TraceTill)
                    {
                        break;
                    }
                }

                // Only raises the shared timestamp, so a block that read older entries cannot move
                // it back.
                if (nearestPointtimeStamp < tempTimeStamp)
                {
                    nearestPointtimeStamp = tempTimeStamp;
                }
            }
            catch
            {
                throw;
            }

            return arrayList;
        }

        /// <summary>
        /// Applies SimplifyRules to the stack before the whole-path test.
        /// </summary>
        private bool MatchesSimFilter(string _rule, Stack<BlockEntry> workObjectStack)
        {
            Stack<BlockEntry> stack = this.simplifyStack(workObjectStack);
            return this.IsInSimFilter(_rule, stack);
        }

        /// <summary>
        /// With rules set, walks from bottom to top and keeps a grouped frame only when its group
        /// differs from the last kept frame's, so a run of one group collapses to its outermost
        /// frame, while ungrouped frames are always kept. Example: groups 0, 3, 3, 0, 3 keep 0, 3,
        /// 0, 3 in the same order.
        /// </summary>
        private Stack<BlockEntry> simplifyStack(Stack<BlockEntry> workObjectStack)
        {
            if (string.IsNullOrEmpty(SimplifyRules))
            {
                return workObjectStack;
            }

            Stack<BlockEntry> ret = new Stack<BlockEntry>();

            int lastMatch = 1;

            BlockEntry[] ws = workObjectStack.ToArray();
            for (int tidx = ws.Length - 1; tidx >= 0; tidx--)
            {
                BlockEntry wo = ws[tidx];
                FunctionDetails m = this.TraceProfilerInfo.Symbols.GetMethod(wo.NameId);
                int match = m.SimplifyGroup;
                if (match != 0)
                {
                    if (match != lastMatch)
                    {
                        ret.Push(wo);
                        lastMatch = match;
                    }
                }
                else
                {
                    ret.Push(wo);
                    lastMatch = match;
                }
            }

            return ret;
        }

        /// <summary>
        /// A null rule matches anything. An empty rule fails for a non-empty stack and otherwise
        /// falls through to the match on an empty path. Otherwise frame names, each wrapped in a
        /// prefix and suffix, are joined from the outermost frame inward, and the whole path must
        /// match the rule.
        /// </summary>
        private bool IsInSimFilter(string _rule, Stack<BlockEntry> workObjectStack)
        {
            if (_rule == null)
                return true;
            if (_rule.Equals(string.Empty))
                if (workObjectStack.Count > 0)
                    return false;

            BlockEntry[] array = workObjectStack.ToArray();
            StringBuilder seekString = new StringBuilder();
            for (int i = workObjectStack.Count - 1; i >= 0; i--)
            {
                BlockEntry workObject = array[i];
                string methodName = Messages.GetCode(1692) + TraceProfilerInfo.Symbols.GetMethodName(workObject.NameId) + Messages.GetCode(1695);
                seekString.Append(methodName);
            }
            if (PathHashing.IsMatch(_rule, seekString.ToString()) == true)
                return true;

            return false;
        }

        /// <summary>
        /// Builds the same wrapped path one frame at a time from the outermost frame and succeeds
        /// on the first partial path that matches; a non-null rule never matches an empty stack.
        /// </summary>
        private bool MatchesStackPrefix(string _rule, Stack<BlockEntry> workObjectStack)
        {
            if (_rule == null)
                return true;

            BlockEntry[] array = workObjectStack.ToArray();
            StringBuilder seekString = new StringBuilder();
            for (int i = workObjectStack.Count - 1; i >= 0; i--)
            {
                BlockEntry workObject = array[i];
                string methodName = Messages.GetCode(1692) + TraceProfilerInfo.Symbols.GetMethodName(workObject.NameId) + Messages.GetCode(1695);
                seekString.Append(methodName);
                if (PathHashing.IsMatch(_rule, seekString.ToString()) == true)
                    return true;
            }
            return false;
        }

        private void setProperties(TraceEntry te, FunctionDetails function)
        {
            TraceContext.SetProperties(te, function, this.TraceProfilerInfo, null);
        }

        private bool inMethodList(uint methodId, List<uint> oMethodIds)
        {
            return oMethodIds.Contains(methodId);
        }

        /// <summary>
        /// Adds ticks to every frame on every stack, not only the top one, so Checksum holds the
        /// detail time of everything traced while the frame was open.
        /// </summary>
        private void setTimeDetailTime(long ticks)
        {
            foreach (StackContext w in this.WorkingItems.Values)
            {
                Stack<BlockEntry> stack = w.frames;
                BlockEntry workObject = null;
                foreach (BlockEntry o in stack.ToArray())
                {
                    workObject = o;
                    workObject.Checksum += ticks;
                }
            }
        }
    }
}
