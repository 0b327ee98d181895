/*
 * Reads a trace stream made of blocks, each a fixed header (record size, start key, timestamp)
 * followed by serialized call records in standard or detailed layout, and turns them into lists of
 * CallRecord. LoadRecordsBefore keeps the last record per thread ahead of a start point.
 * LoadRecordsBetween walks the stream in fixed-width steps, reports each step as the difference
 * from the running totals of earlier steps, then spreads any record longer than what its step can
 * hold backward into earlier steps. GetTimestampRange scans blocks only for their timestamps.
 * Every reader advances the shared context.Reader, so the stream position left by one call is
 * where the next begins.
 */
using System.Collections.Generic;
using System.IO;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Metadata
{
    /// <summary>
    /// One block of the trace stream, plus the per-thread bookkeeping used while splitting records
    /// across steps.
    /// </summary>
    public class TraceBlock
    {
        /// <summary>
        /// Total block size in bytes including the header, since record counts are derived as
        /// (RecordSize - HeaderSize) / SerializedSize.
        /// </summary>
        public int RecordSize;

        /// <summary>
        /// Tick key of the block as read; ReadBlocksInRange replaces it with the midpoint of the
        /// step the block falls in.
        /// </summary>
        public long StartKey;

        public long Timestamp;

        /// <summary>
        /// Ticks already assigned to each thread within this block; LoadRecordsBetween keeps it at
        /// or below one interval by splitting.
        /// </summary>
        public CachedDictionary<uint, long> ConsumedByThread;

        /// <summary>
        /// Only AddRecord fills this list, and only for split records built by CreateSplitRecord.
        /// </summary>
        public List<CallRecord> Records;

        public int ParentIndex;

        /// <summary>
        /// Matches WriteTo: one Int32 plus two Int64 values is 4 + 8 + 8 = 20 bytes.
        /// </summary>
        public static int HeaderSize
        {
            get { return 20; }
        }

        /// <summary>
        /// Starts with empty collections and ParentIndex of -1.
        /// </summary>
        public TraceBlock()
        {
            ConsumedByThread = new CachedDictionary<uint, long>();
            Records = new List<CallRecord>();
            ParentIndex = -1;
        }

        /// <summary>
        /// Writes only the header; records are not written here and must follow in the same order
        /// that ReadFrom and the loaders expect.
        /// </summary>
        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(RecordSize);
            writer.Write(StartKey);
            writer.Write(Timestamp);
        }

        /// <summary>
        /// Reads the three header fields in WriteTo order and leaves the stream at the first record
        /// of the block.
        /// </summary>
        public static TraceBlock ReadFrom(BinaryReader reader)
        {
            TraceBlock block = new TraceBlock();
            block.RecordSize = reader.ReadInt32();
            block.StartKey = reader.ReadInt64();
            block.Timestamp = reader.ReadInt64();
            return block;

        }

        /// <summary>
        /// Links both ways so the record's BlockInfo points back to the block that lists it.
        /// </summary>
        private void AddRecord(CallRecord record)
        {
            Records.Add(record);
            record.BlockInfo = this;

        }

        /// <summary>
        /// Reads from wherever the stream currently is; no seek to the start is done here.
        /// </summary>
        public static List<CallRecord> LoadRecords(ProfileTrace trace, TraceReaderContext context, long start)
        {
            List<CallRecord> records;
            records = LoadRecordsBefore(trace, context, start);
            return records;
        }

        /// <summary>
        /// Rewinds the stream and covers [start, end] in steps of interval, returning one delta
        /// record per caller per step followed by the split pieces; interval must be non-zero or
        /// the step count divides by zero.
        /// </summary>
        public static List<CallRecord> LoadRecordsBetween(ProfileTrace trace, TraceReaderContext context, long start, long end, long interval)
        {
            // Keeps the first block seen for each step midpoint key; later steps never replace an
            // entry.
            Dictionary<long, TraceBlock> blocks = new Dictionary<long, TraceBlock>();
            context.Reader.BaseStream.Seek(0, SeekOrigin.Begin);
            var records = new List<CallRecord>();
            // Running view of the newest record per caller from all earlier steps, used as the
            // baseline for deltas.
            Dictionary<CallerKey, CallRecord> previous = new Dictionary<CallerKey, CallRecord>();
            // One more step than whole intervals fit, so a partial tail is still covered; start 0,
            // end 250, interval 100 gives 3 steps ending at 100, 200 and 300.
            for (int stepCount = 1 + (int)((end - start) / interval), step = 0; step < stepCount; step++)
            {
                long stepStart = start + step * interval;
                long stepEnd = stepStart + interval;
                Dictionary<CallerKey, CallRecord> current = new Dictionary<CallerKey, CallRecord>();
                // Continues from where the previous step stopped, because ReadBlocksInRange
                // rewinds to the first block beyond its step.
                Dictionary<long, TraceBlock> stepBlocks = ReadBlocksInRange(trace, context, stepStart, stepEnd, interval, previous, current);
                using (var keys = stepBlocks.Keys.GetEnumerator())
                {
                    while (keys.MoveNext())
                    {
                        long stepKey = keys.Current;
                        if (!blocks.ContainsKey(stepKey))
                        {
                            blocks[stepKey] = stepBlocks[stepKey];
                        }
                    }
                }

                // Raw records are cumulative per caller, so subtracting the baseline gives what
                // happened within this step.
                List<CallRecord> deltas = ComputeDeltas(trace, previous, current);
                records.AddRange(deltas);
                // The next step's baseline is this step's records plus any older callers that did
                // not appear in this step.
                previous = MergeMissing(previous, current);
            }

            List<CallRecord> splitRecords = new List<CallRecord>();
            // Walks the records backward; each record's time is charged to its block first, and
            // any surplus moves to earlier steps.
            for (int index = records.Count - 1; index >= 0; index--)
            {
                CallRecord record = (records[index]);
                // Points the record at the canonical block for its midpoint key, so that every
                // record of a step shares one ConsumedByThread map.
                long blockKey = record.BlockInfo.StartKey;
                TraceBlock block = null;
                if (blocks.TryGetValue(blockKey, out block))
                {
                    record.BlockInfo = block;
                }

                long elapsed = record.ElapsedTicks;
                long consumed = record.BlockInfo.ConsumedByThread[record.ThreadId];
                // Splits when the record would push this thread past one interval in its block.
                if (elapsed + consumed > interval)
                {
                    // Example: interval 100, already consumed 30, elapsed 150, so the record keeps
                    // 70, the block is marked full at 100, and 80 ticks remain to place.
                    long remaining = interval - consumed;
                    record.ElapsedTicks = remaining;
                    long taken = remaining;
                    elapsed -= taken;
                    record.BlockInfo.ConsumedByThread[record.ThreadId] =
                        interval;
                    long splitKey = 0;
                    for (int splitStep = 1; elapsed > 0; splitStep++)
                    {
                        // Each later split step moves one interval further back from the record's
                        // own block key.
                        splitKey = record.BlockInfo.StartKey - splitStep * interval;
                        TraceBlock splitBlock = null;
                        long splitConsumed = 0;
                        if (blocks.TryGetValue(splitKey, out splitBlock))
                        {
                            splitConsumed = splitBlock.ConsumedByThread[record.ThreadId];
                        }

                        // Takes only what the earlier block still has free for this thread;
                        // continuing the example, an empty block at key minus 100 takes all 80.
                        long splitTaken = System.Math.Min(elapsed, interval - splitConsumed);
                        // A full earlier block takes nothing, so the loop moves on to the next
                        // earlier step without making a record.
                        if (splitTaken <= 0)
                        {
                            continue;
                        }

                        // The piece joins the block at splitKey, and a new block is made if none
                        // exists there yet.
                        CallRecord fullSplit = CreateSplitRecord(trace, blocks, record, splitKey, splitTaken);
                        fullSplit.BlockInfo.ConsumedByThread[record.ThreadId] =
                            splitConsumed + splitTaken;
                        splitRecords.Add(fullSplit);
                        elapsed -= splitTaken;
                    }
                }
                else
                {
                    // Fits within the interval, so the whole elapsed time is charged to the thread
                    // in this block.
                    var consumedByThread = record.BlockInfo.ConsumedByThread;
                    var threadId = record.ThreadId;
                    consumedByThread[threadId] = consumedByThread[threadId] + record.ElapsedTicks;
                }
            }

            // Split pieces come after all delta records in the result.
            records.AddRange(splitRecords);
            return records;
        }

        /// <summary>
        /// Builds a copy of source that carries only a share of its elapsed time, keeping its
        /// record type so detailed records stay detailed.
        /// </summary>
        private static CallRecord CreateSplitRecord(ProfileTrace trace, Dictionary<long, TraceBlock> blocks, CallRecord source, long blockKey, long elapsed)
        {
            CallRecord record = new CallRecord();
            if (source is DetailedCallRecord)
            {
                record = new DetailedCallRecord();
            }

            record.ThreadId = source.ThreadId;
            record.FunctionId = source.FunctionId;
            record.CallStack = source.CallStack;
            record.ElapsedTicks = elapsed;
            // Zero calls so the share adds time but does not count the call a second time.
            record.NumberOfCalls = 0;
            // FunctionInfo is filled from trace.Symbols using the copied FunctionId.
            record.FunctionInfo = trace.Symbols.c475bc30d7f7c541cb955c931f74b2752(record.FunctionId);
            TraceBlock block = null;
            if (blocks.TryGetValue(blockKey, out block))
            {
                block.AddRecord(record);
            }
            else
            {
                // Synthetic block for an earlier step that had no data; it borrows the source
                // block's timestamp.
                block = new TraceBlock();
                block.Timestamp = source.BlockInfo.Timestamp;
                block.StartKey = blockKey;
                block.AddRecord(record);
                blocks[blockKey] = block;
            }

            return record;
        }

        /// <summary>
        /// Scans from the current stream position and keeps the smallest and largest Timestamp of
        /// blocks whose StartKey lies in [start, end]; if none match, the outputs stay at
        /// long.MaxValue and long.MinValue.
        /// </summary>
        public static void GetTimestampRange(TraceReaderContext context, long start, long end, ref long minTimestamp, ref long maxTimestamp)
        {
            ProfileTrace trace = ProfilerContext.TraceProfilerInfo;
            var formatType = context.FormatType;
            BinaryReader reader = context.Reader;
            minTimestamp = long.MaxValue;
            maxTimestamp = long.MinValue;
            // CanSeek does not change while reading, so the scan ends through the catch once a
            // read fails, for example at end of stream.
            while (reader.BaseStream.CanSeek)
            {
                TraceBlock block = null;

                try
                {
                    block = ReadFrom(reader);
                    // Example: a RecordSize of 20 + 3 × SerializedSize gives 3 records; integer
                    // division drops any leftover bytes.
                    int count = block.RecordSize - HeaderSize;
                    if (formatType == ClockTimeLineEventManagerType.Standard)
                    {

                        count /= CallRecord.SerializedSize;
                    }
                    else
                    {
                        count /= DetailedCallRecord.SerializedSize;
                    }

                    // Records are deserialized only to move the stream past them; the results are
                    // discarded.
                    for (int index = 0; index < count; index++)
                    {

                        if (formatType == ClockTimeLineEventManagerType.Standard)
                        {
                            CallRecord.Deserialize(reader, trace);
                        }
                        else
                        {
                            DetailedCallRecord.Deserialize(reader, trace);
                        }
                    }

                    // The range test comes after the records are read, so skipping a block still
                    // leaves the stream at the next header.
                    if (block.StartKey < start) continue;
                    if (block.StartKey > end)
                    {
                        continue;
                    }


                    if (block.Timestamp < minTimestamp)
                    {
                        minTimestamp = block.Timestamp;
                    }

                    if (block.Timestamp > maxTimestamp)
                    {
                        maxTimestamp = block.Timestamp;
                    }
                }
                catch
                {
                    // Returns whatever extremes were gathered before the failed read.
                    return;
                }
            }
        }

        /// <summary>
        /// Reads blocks until one starts at or beyond end, putting the records of blocks before
        /// start into previous and the rest into current, keyed by thread and function, with later
        /// records overwriting earlier ones.
        /// </summary>
        private static Dictionary<long, TraceBlock> ReadBlocksInRange(ProfileTrace trace, TraceReaderContext context, long start, long end, long interval, Dictionary<CallerKey, CallRecord> previous, Dictionary<CallerKey, CallRecord> current)
        {
            var formatType = context.FormatType;
            BinaryReader reader = context.Reader;
            Dictionary<long, TraceBlock> blocks = new Dictionary<long, TraceBlock>();
            while (!IsAtEnd(reader))
            {
                TraceBlock block = null;
                try
                {
                    // Saved so that the first block beyond the step can be read again by the next
                    // step.
                    long position = reader.BaseStream.Position;
                    block = ReadFrom(reader);
                    long blockKey = block.StartKey;
                    // The range test uses the key as read, before it is replaced by the midpoint
                    // below.
                    if (blockKey >= end)
                    {
                        reader.BaseStream.Seek(position, SeekOrigin.Begin);
                        return blocks;
                    }

                    // Same size-to-count rule as GetTimestampRange.
                    int count = block.RecordSize - HeaderSize;
                    if (formatType == ClockTimeLineEventManagerType.Standard)
                    {
                        count /= CallRecord.SerializedSize;
                    }
                    else
                    {
                        count /= DetailedCallRecord.SerializedSize;
                    }

                    for (int index = 0; index < count; index++)
                    {
                        CallRecord record;
                        if (formatType == ClockTimeLineEventManagerType.Standard)
                        {
                            record = CallRecord.Deserialize(reader, trace);
                        }
                        else
                        {
                            record = DetailedCallRecord.Deserialize(reader, trace);
                        }

                        // Records with thread id 0 are skipped.
                        if (record.ThreadId != 0)
                        {
                            record.BlockInfo = block;
                            CallerKey key = new CallerKey(record.ThreadId, record.FunctionId);
                            if (block.StartKey < start)
                            {

                                previous[key] = record;
                            }
                            else
                            {
                                // The call is taken to end at the block key, so subtracting its
                                // elapsed time gives when it began; it is kept only if it began by
                                // the end of the step.
                                long callStart = record.BlockInfo.StartKey - record.ElapsedTicks;
                                if (callStart <= end)
                                {
                                    current[key] = record;
                                }
                            }
                        }
                    }

                    // Every block of this step is rekeyed to the step midpoint, so all of them
                    // land on one entry and the last one read stays in this map.
                    long middle = start + interval / 2;
                    block.StartKey = middle;
                    blocks[middle] = block;
                }
                catch
                {
                    break;
                }
            }

            return blocks;
        }

        /// <summary>
        /// Treats a single trailing byte as the end, so a lone leftover byte is never read as a
        /// header.
        /// </summary>
        private static bool IsAtEnd(BinaryReader reader)
        {
            return reader.BaseStream.Position >= reader.BaseStream.Length - 1;
        }

        /// <summary>
        /// Returns the last record per thread from blocks before start, leaving the stream just
        /// after the header of the first block at or beyond start.
        /// </summary>
        private static List<CallRecord> LoadRecordsBefore(ProfileTrace trace, TraceReaderContext context, long start)
        {
            Dictionary<CallerKey, CallRecord> latest = new Dictionary<CallerKey, CallRecord>();
            var formatType = context.FormatType;
            BinaryReader reader = context.Reader;
            // start is given relative to the trace, while block keys are absolute ticks.
            start += trace.StartTicks;
            while (!IsAtEnd(reader))
            {
                TraceBlock block = null;
                try
                {
                    block = ReadFrom(reader);
                    long blockKey = block.StartKey;
                    if (blockKey >= start)
                    {
                        return new List<CallRecord>(latest.Values);
                    }

                    int count = block.RecordSize - HeaderSize;
                    if (formatType == ClockTimeLineEventManagerType.Standard)
                    {
                        count /= CallRecord.SerializedSize;
                    }
                    else
                    {
                        count /= DetailedCallRecord.SerializedSize;
                    }

                    for (int index = 0; index < count; index++)
                    {
                        CallRecord record;
                        if (formatType == ClockTimeLineEventManagerType.Standard)
                        {
                            record = CallRecord.Deserialize(reader, trace);
                        }
                        else
                        {
                            record = DetailedCallRecord.Deserialize(reader, trace);
                        }

                        if (record.ThreadId != 0)
                        {
                            record.BlockInfo = block;
                            // Function id 0 in the key keeps a single record per thread, whichever
                            // function it belongs to.
                            CallerKey key = new CallerKey(record.ThreadId, 0);
                            // The early return above already guarantees this holds for any block
                            // that reaches here.
                            if (block.StartKey < start)
                            {
                                latest[key] = record;
                            }
                        }
                    }
                }
                catch
                {
                    break;
                }
            }

            return new List<CallRecord>(latest.Values);
        }

        /// <summary>
        /// For each caller in current, returns the record itself if it is new, or a fresh record
        /// holding the differences from previous.
        /// </summary>
        private static List<CallRecord> ComputeDeltas(ProfileTrace trace, Dictionary<CallerKey, CallRecord> previous, Dictionary<CallerKey, CallRecord> current)
        {
            var deltas = new List<CallRecord>();
            using (var keys = current.Keys.GetEnumerator())
            {
                while (keys.MoveNext())
                {
                    CallerKey key = keys.Current;
                    CallRecord record = current[key];
                    CallRecord delta = record;
                    CallRecord earlier = null;
                    if (previous.TryGetValue(key, out earlier))
                    {
                        if (delta is DetailedCallRecord)
                        {
                            delta = new DetailedCallRecord();
                        }
                        else
                        {
                            delta = new CallRecord();
                        }

                        delta.FunctionId = record.FunctionId;
                        delta.CallStack = record.CallStack;
                        delta.FunctionInfo = trace.Symbols.c475bc30d7f7c541cb955c931f74b2752(delta.FunctionId);
                        delta.ThreadId = record.ThreadId;
                        delta.BlockInfo = record.BlockInfo;
                        delta.SampleCount = record.SampleCount - earlier.SampleCount;
                        delta.ElapsedTicks = record.ElapsedTicks - earlier.ElapsedTicks;
                        // When the call count went down, the delta keeps the count its new record
                        // starts with.
                        if (record.NumberOfCalls >= earlier.NumberOfCalls)
                        {
                            delta.NumberOfCalls = record.NumberOfCalls - earlier.NumberOfCalls;
                        }

                        // Drops deltas where time went backward or no samples were added.
                        if (delta.ElapsedTicks < 0 || delta.SampleCount == 0)
                        {
                            continue;
                        }
                    }

                    // New callers are passed through unchanged, so their full cumulative values
                    // count as this step's.
                    deltas.Add(delta);
                }
            }

            return deltas;
        }

        /// <summary>
        /// Copies entries from source whose key target lacks and returns target itself, which is
        /// changed in place.
        /// </summary>
        private static Dictionary<CallerKey, CallRecord> MergeMissing(Dictionary<CallerKey, CallRecord> source, Dictionary<CallerKey, CallRecord> target)
        {
            Dictionary<CallerKey, CallRecord> merged = target;
            using (Dictionary<CallerKey, CallRecord>.Enumerator entries = source.GetEnumerator())
            {
                while (entries.MoveNext())
                {
                    KeyValuePair<CallerKey, CallRecord> entry = entries.Current;
                    CallerKey key = entry.Key;
                    CallRecord record = entry.Value;
                    if (!merged.ContainsKey(key))
                    {
                        merged[key] = record;
                    }
                }
            }

            return merged;
        }
    }
}
