/*
 * Groups timed call events into time slices and writes one binary block per slice to a
 * BinaryWriter. The caller sets EventWriter and optionally a second writer of the same type.
 * WriteEvent feeds each event to this instance and then to that second writer. WriteEventRecord
 * maps the event's clock time to a slice index; the first event of a later slice triggers
 * FlushStatistics for the slice just ended. Records are kept per thread, and per function in some
 * manager types. Close performs a final flush, marked by Int64.MaxValue, and closes both writers.
 */
namespace Metadata
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Pelreza.SpeedTrace.Migration;
    using Pelreza.SpeedTrace.TraceProcessing.Profiling;

    /// <summary>
    /// ClockTimeLineEventWriter generates Event File for ClockTimeLine
    /// </summary>
    public class ClockTimeLineEventWriter : IDisposable
    {
        /// <summary>
        /// Optional second writer that receives every event through WriteEvent and is flushed and
        /// closed along with this one.
        /// </summary>
        private ClockTimeLineEventWriter _ClockTimeLineStackEventManager;
        private BinaryWriter _EventWriter;
        /// <summary>
        /// Minimum totalTimeConsumed an event needs to be recorded; in ProvideCallstacks mode the
        /// check is skipped.
        /// </summary>
        private long _NoiseFilterThreshold;
        private long _TimeUnitToUnitsRatio;
        private Thread _LastThread;
        /// <summary>
        /// Index of the current time slice (clock time divided by the ratio). It starts at 0, so
        /// the first event in any later slice flushes a header-only block.
        /// </summary>
        private long _LastBalckBoxReceivedThreshold;
        private ClockTimeLineEventManagerType _ClockTimeLineEventManagerType;
        private bool _AutoFlushTimeLineOn;
        private const int _BulkDataMaxCount = 1000;
        private RingBuffer<PendingEvent> _IncomeEventsCollectionForTimeLine = new RingBuffer<PendingEvent>(_BulkDataMaxCount);
        private List<PendingCall> _IncomeEventsCollectionTemp = new List<PendingCall>();
        /// <summary>
        /// Records stay here across flushes, so an existing key's record is reused in later slices.
        /// </summary>
        private Dictionary<CallerKey, CallRecord> _ClockTimeLineCallStackGroupInfoDictionary = new Dictionary<CallerKey, CallRecord>();
        /// <summary>
        /// Works as a set of the keys touched since the last flush; only these keys are written,
        /// and it is cleared after each flush.
        /// </summary>
        private Dictionary<CallerKey, bool> _ClockTimeLineCallStackGroupInfoDictionaryWithData = new Dictionary<CallerKey, bool>();
        /// <summary>
        /// ClockTimeLineEventWriter Constructor
        /// </summary>
        public ClockTimeLineEventWriter(long timeUnitToUnitsRatio, ClockTimeLineEventManagerType clockTimeLineEventManagerType)
        {
            _ClockTimeLineEventManagerType = clockTimeLineEventManagerType;
            _TimeUnitToUnitsRatio = timeUnitToUnitsRatio;

            // Divides the noise threshold setting by the CIV setting as doubles, so a fractional
            // span survives. For example, 5 / 1000 gives 0.005.
            var tSpan = Convert.ToDouble(SpeedTraceConfiguration.TraceProcessingClockTimeNoiseFilterThreshold) / Convert.ToDouble(SpeedTraceConfiguration.TraceProcessionClockTimeEventCIV);

            // Converts the span to clock units and truncates the fraction. With a ratio of 10000
            // and a span of 0.005 the threshold is 50.
            NoiseFilterThreshold = (long)(timeUnitToUnitsRatio * tSpan);
            _AutoFlushTimeLineOn = true;
        }
        /// <summary>
        /// ClockTimeLineStackEventManager
        /// </summary>
        public ClockTimeLineEventWriter ClockTimeLineStackEventManager
        {
            get { return _ClockTimeLineStackEventManager; }
            set { _ClockTimeLineStackEventManager = value; }
        }
        /// <summary>
        /// ClockTimeLineEventWriter BinaryWriter
        /// </summary>
        public BinaryWriter EventWriter
        {
            get { return _EventWriter; }
            set { _EventWriter = value; }
        }
        /// <summary>
        /// NoiseFilterThreshold
        /// </summary>
        public long NoiseFilterThreshold
        {
            get { return _NoiseFilterThreshold; }
            set { _NoiseFilterThreshold = value; }
        }
        /// <summary>
        /// TimeUnitToUnitsRatio
        /// </summary>
        private long TimeUnitToUnitsRatio
        {
            get { return _TimeUnitToUnitsRatio; }
            set { _TimeUnitToUnitsRatio = value; }
        }
        private ClockTimeLineEventManagerType ClockTimeLineEventManagerType
        {
            get { return _ClockTimeLineEventManagerType; }
            set { _ClockTimeLineEventManagerType = value; }
        }
        private int BlackBoxCountPerLine
        {
            get
            {
                // Returns the serialized size of the record type that AddCallStackData creates for
                // this mode. FlushStatistics multiplies it by the key count to get the block size,
                // so the two must stay in step.
                if (ClockTimeLineEventManagerType == ClockTimeLineEventManagerType.Normal)
                {
                    return CallRecord.SerializedSize;
                }
                return DetailedCallRecord.SerializedSize;
            }
        }
        /// <summary>
        /// Writes the event and passes it on to the stack event writer.
        /// </summary>
        public void WriteEvent(TraceEntry blackBoxInfo, long totalTimeConsumed, FunctionInfo callStackTree, int nSpecialCase)
        {
            WriteEventRecord(blackBoxInfo, totalTimeConsumed, callStackTree, nSpecialCase);
            if (ClockTimeLineStackEventManager != null)
            {
                // Calls WriteEventRecord and not WriteEvent, so an event passes along the chain
                // for one extra step only.
                ClockTimeLineStackEventManager.WriteEventRecord(blackBoxInfo, totalTimeConsumed, callStackTree, nSpecialCase);
            }

        }
        /// <summary>
        /// Flushes the collected data when a new time slice starts and adds the call to the current slice.
        /// </summary>
        public void WriteEventRecord(TraceEntry blackBoxInfo, long totalTimeConsumed, FunctionInfo callStackTree, int nSpecialCase)
        {
            // Without a writer nothing is recorded, and the slice index does not advance either.
            if (EventWriter == null)
            {
                return;
            }

            // Integer division, so the ratio must be nonzero. With a ratio of 1000, a clock time
            // of 2500 falls in slice 2.
            long timecode = blackBoxInfo.ClockTime / _TimeUnitToUnitsRatio;

            if (timecode != _LastBalckBoxReceivedThreshold)
            {
                // Events that arrive for an earlier slice are dropped, not merged into the current
                // one.
                if (timecode < _LastBalckBoxReceivedThreshold)
                {
                    return;
                }
                // Flushing must happen before the slice index is updated, because FlushStatistics
                // takes the block's StartKey from the old index.
                FlushStatistics(blackBoxInfo.Timestamp);
                _LastBalckBoxReceivedThreshold = timecode;
            }

            AddCallStackData(totalTimeConsumed, callStackTree, nSpecialCase);
        }
        private void ProcessStatus(TraceEntry blackBoxInfo, long totalTimeConsumed, FunctionInfo callStackTree)
        {
            // No code
        }
        private CallerKey GetTimeLineCallStackKey(FunctionInfo callStackTree)
        {
            CallerKey key;
            if (ClockTimeLineEventManagerType == ClockTimeLineEventManagerType.Normal ||
                ClockTimeLineEventManagerType == ClockTimeLineEventManagerType.TimeAndFrequencies)
            {
                key = new CallerKey(callStackTree.CallInfo.ThreadId, callStackTree.CallInfo.MemberId);
            }
            else
            {
                key = new CallerKey(callStackTree.CallInfo.ThreadId, 0);
            }
            return key;
        }
        private void AddCallStackData(long totalTimeConsumed, FunctionInfo callStackTree, int nSpecialCase)
        {
            // Events below the noise threshold are skipped in every mode except ProvideCallstacks.
            if (ClockTimeLineEventManagerType != ClockTimeLineEventManagerType.ProvideCallstacks)
            {
                if (totalTimeConsumed < NoiseFilterThreshold)
                {
                    return;
                }
            }

            // Taken before the step to the parent below, so the record keeps the thread of the
            // original event.
            var threadId = callStackTree.CallInfo.ThreadId;
            if (ClockTimeLineEventManagerType != ClockTimeLineEventManagerType.ProvideCallstacks)
            {
                // Special case 1 outside ProvideCallstacks, or special case 2 inside it, charges
                // the time to the caller instead of the callee.
                if (nSpecialCase == 1)
                {
                    callStackTree = callStackTree.Parent;
                }
            }
            else
            {
                if (nSpecialCase == 2)
                {
                    callStackTree = callStackTree.Parent;
                }
            }

            CallRecord group = null;
            CallerKey key;
            // A root frame is always keyed under member 0 for its thread, and negative times are
            // clamped to 0 there only.
            if (callStackTree.Parent == null)
            {
                if (totalTimeConsumed < 0)
                {
                    totalTimeConsumed = 0;
                }
                key = new CallerKey(threadId, 0);
            }
            else
            {
                key = GetTimeLineCallStackKey(callStackTree);
            }

            // A reused record takes on the latest call stack and function id. Its thread id stays
            // the one stored when it was created.
            if (_ClockTimeLineCallStackGroupInfoDictionary.TryGetValue(key, out group))
            {
                group.CallStack = (uint)callStackTree.CallStack;
                group.FunctionId = callStackTree.CallInfo.MemberId;
            }
            else
            {
                // Normal mode creates plain records; every other mode creates detailed ones,
                // matching BlackBoxCountPerLine.
                if (ClockTimeLineEventManagerType == ClockTimeLineEventManagerType.Normal)
                {
                    group = new CallRecord();
                }
                else
                {
                    group = new DetailedCallRecord();
                }

                group.FunctionId = callStackTree.CallInfo.MemberId;

                group.ThreadId = key.ThreadId;
                group.CallStack = (uint)callStackTree.CallStack;
                // FunctionInfo is looked up once, when the record is created, and only if both the
                // profiler info and its database manager are present.
                if (NameTable.TraceProfilerInfo != null)
                {
                    if (NameTable.TraceProfilerInfo.DatabaseEngineManager != null)
                    {
                        group.FunctionInfo = NameTable.TraceProfilerInfo.DatabaseEngineManager.GetFunctionInfo(group.FunctionId);
                    }
                }
                _ClockTimeLineCallStackGroupInfoDictionary[key] = group;
            }

            if (!_ClockTimeLineCallStackGroupInfoDictionaryWithData.ContainsKey(key))
            {
                _ClockTimeLineCallStackGroupInfoDictionaryWithData[key] = true;
            }

            group.SampleCount += 1;
            group.ElapsedTicks += totalTimeConsumed;
            // NumberOfCalls counts only special case 2 events, while SampleCount counts every
            // recorded event.
            if (nSpecialCase == 2)
            {
                group.NumberOfCalls++;
            }
        }
        /// <summary>
        /// FlushStatistics
        /// </summary>
        public void FlushStatistics(long innerFlushTimecode)
        {
            if (EventWriter == null)
            {
                return;
            }

            // Snapshot of the keys touched in this slice; records never touched since the last
            // flush are not written.
            List<CallerKey> keys = new List<CallerKey>(_ClockTimeLineCallStackGroupInfoDictionaryWithData.Keys);
            long clockTime = this._LastBalckBoxReceivedThreshold * _TimeUnitToUnitsRatio;
            // For example, with 3 keys the block size is HeaderSize plus 3 times the per-record
            // size.
            int groupCount = keys.Count * this.BlackBoxCountPerLine;
            var lineId = TraceBlock.HeaderSize + groupCount;

            var clockTimeLineCallStackInfo = new TraceBlock();
            {
                clockTimeLineCallStackInfo.StartKey = clockTime;
                clockTimeLineCallStackInfo.RecordSize = lineId;
                clockTimeLineCallStackInfo.Timestamp = innerFlushTimecode;
            }
            clockTimeLineCallStackInfo.WriteTo(EventWriter);
            foreach (var key in keys)
            {
                var group = _ClockTimeLineCallStackGroupInfoDictionary[key];
                group.Serialize(EventWriter);
            }
            _ClockTimeLineCallStackGroupInfoDictionaryWithData.Clear();
            if (ClockTimeLineStackEventManager != null)
            {
                // The second writer is flushed here only on the final Int64.MaxValue flush. At
                // other times it flushes itself when its own events change slice.
                if (innerFlushTimecode == Int64.MaxValue)
                {
                    ClockTimeLineStackEventManager.FlushStatistics(innerFlushTimecode);
                }
            }
        }

        /// <summary>
        /// Flushes the last data and closes the writers.
        /// </summary>
        public void Close()
        {
            if (EventWriter != null)
            {
                // flush last existing data
                FlushStatistics(Int64.MaxValue);

                EventWriter.Close();
                // Cleared so that later events, flushes and repeated Close calls do nothing for
                // this writer.
                EventWriter = null;
            }

            if (ClockTimeLineStackEventManager != null)
            {
                ClockTimeLineStackEventManager.Close();
            }
        }

        /// <summary>
        /// Waits until the pending events are processed and releases the buffer.
        /// </summary>
        public void Dispose()
        {
            // Polls the pending buffer every 50 ms and returns only after it is empty, so the
            // final flush in Close runs after queued events.
            while (_IncomeEventsCollectionForTimeLine.Count > 0)
            {
                Thread.Sleep(50);
            }
            _AutoFlushTimeLineOn = false;
            Close();
            _IncomeEventsCollectionForTimeLine = null;
        }

        #region Nested Types

        private struct PendingEvent
        {
            public TraceEntry eventData;
            public long timestamp;
            public FunctionInfo callStackInfo;
            public int depth;
        }

        #endregion
    }

}
