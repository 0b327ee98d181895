using System;
using System.Collections;
using System.Data;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Reads the entries of a raw trace and builds the analysed data: the call tree per thread, the
    /// caller/callee lists and function lists (per thread and for all threads), the thread table and,
    /// when asked for, the chronological trace of every call. It also feeds the side-file writers
    /// (call history, sync points) and the CPU, clock and async event managers.
    /// </summary>
    public partial class TraceProcessor
    {
        public enum AggregationType
        {
            FunctionLevel = 0,
            ClassLevel = 1,
            NamespaceLevel = 2,
            ModuleLevel = 3,
        }

        /// <summary>
        /// Entries between progress and cancel checks.
        /// </summary>
        private const int CheckInterval = 4096;

        public static AggregationType AggregationLevel
        {
            get { return MethodInfo.AggregationLevel; }
            set { MethodInfo.AggregationLevel = value; }
        }

        /// <summary>
        /// True when the trace recorded CPU times, so the call tree is made of CallTreeCPUNodes.
        /// </summary>
        public static bool HasCpuTime;
        public static CallHistoryWriter CallHistoryWriter;
        public static SyncPointWriter SyncPointWriter;

        public event EventHandler<TscEventArgs> TscDrift;
        public event EventHandler<OverheadTooHighEventArgs> OverheadTooHigh;

        public TraceProfileInfo TraceProfilerInfo;
        public long TraceFrom;
        public long TraceTill = long.MaxValue;
        public long TraceFromRawTime;
        public bool UseMemoryFilter;
        public long RingBufferStartPosition;
        public long RingBufferEndPosition;
        public long RingBufferStopPosition;
        public CPUEventManager CpuEventManager;
        public ClockTimeLineEventManager ClockTimeEventManager;
        public AsyncEventManager AsyncEventManager;

        private bool _ignoreTscDrift;

        /// <summary>
        /// Reads the trace from TraceFrom to TraceTill and returns the analysed data; with
        /// includeTrace the data also holds every call in order (Trace, TraceByThread).
        /// </summary>
        public AnalyzedData AnalyzeTraceData(bool includeTrace, VirtualTraceEntryList traceData, ProgressDelegate progress, WasCanceledDelegate wasCanceled)
        {
            TraceProfileInfo tpi = TraceProfilerInfo;
            CPUTimeEvent.TraceProfilerInfo = tpi;
            if (tpi.Thread2Info == null)
                tpi.Thread2Info = new HashtableEx<uint, ThreadInfo>();
            HashtableEx<uint, ThreadInfo> threads = tpi.Thread2Info;

            CallTreeNode root = HasCpuTime ? new CallTreeCPUNode() : new CallTreeNode();
            root.TraceProfilerInfo = tpi;
            root.ID = ++tpi.CurrentID;
            TraceNode traceRoot = new TraceNode { TraceProfilerInfo = tpi };
            tpi.TraceRoot = traceRoot;
            ArrayList trace = new ArrayList();
            if (includeTrace)
                trace.Add(traceRoot);

            AnalyzedData data = new AnalyzedData { TraceProfilerInfo = tpi, Thread2Info = threads };

            if (RingBufferStartPosition > 0)
                traceData.RingBufferStartPosition = RingBufferStartPosition;
            if (RingBufferEndPosition > 0)
                traceData.RingBufferEndPosition = RingBufferEndPosition;
            if (RingBufferStopPosition > 0)
                traceData.RingBufferStopPosition = RingBufferStopPosition;
            if (TraceFrom > 0)
                traceData.TraceFrom = TraceFrom;
            traceData.TraceTill = TraceTill;
            if (progress != null)
                traceData.LoadProgress += progress;

            bool first = true;
            long lastTimeStamp = 0;
            long position = 0;
            long count = 0;
            uint calls = 0;
            uint instanceId = 0;
            TraceItem lastItem = null;
            try
            {
                while (traceData.MoveNext())
                {
                    TraceItem item = traceData.Current;
                    position = item.Position;
                    if (position >= TraceTill)
                        break;
                    if (position < TraceFrom)
                        continue;
                    if (++count % CheckInterval == 0 && wasCanceled != null && wasCanceled(this))
                    {
                        data.WasCancelled = true;
                        break;
                    }
                    if (!item.IsCall && !item.IsReturn)
                        continue;
                    long timeStamp = item.timeStamp;
                    if (first)
                    {
                        first = false;
                        TraceFromRawTime = item.rawTimeStamp;
                        tpi.RelativeTraceStartTime = timeStamp;
                    }

                    ThreadInfo thread = threads[item.threadId];
                    if (thread == null)
                        thread = AddThread(root, traceRoot, item, tpi, threads);
                    else if (timeStamp < thread.LastTimeStamp)
                        RaiseTscDrift(item, thread.LastTimeStamp - timeStamp);
                    thread.LastTimeStamp = timeStamp;
                    if (timeStamp > lastTimeStamp)
                        lastTimeStamp = timeStamp;

                    CallTreeNode current = (CallTreeNode)thread.CallTreeCallStack.Peek();
                    if (item.NumberOfBlackBoxedCalls > 0)
                        current.AddBlackBoxedCalls(item.NumberOfBlackBoxedCalls);

                    MemberFunctionInfo function = item.IsCall ? tpi.MethodTable?.GetInfo(item.methodId) : null;
                    if (function != null && function.IsInternalTraceEndMethod)
                    {
                        // The end of a user trace region closes the region's frame; its own
                        // return is not a frame of its own.
                        RaiseExceptionStackEntries(item, function, tpi, null);
                        if (thread.CallTreeCallStack.Count > 1)
                            CloseCall((CallTreeNode)thread.CallTreeCallStack.Pop(), (TraceNode)thread.TraceCallStack.Pop(), item);
                        thread.IgnoreNextReturn = true;
                    }
                    else if (item.IsCall)
                    {
                        if (function != null && function.IsInternalTraceStartMethod)
                        {
                            RaiseExceptionStackEntries(item, function, tpi, null);
                            thread.IgnoreNextReturn = true;
                        }
                        uint methodId = function == null || function.IsSpeedTraceInternalTraceMethod || function.IsInternalTraceStartMethod ? item.methodId : function.MethodId;
                        CallTreeNode node = current.GetOrCreateChild(item.threadId, methodId);
                        node.OpenCall(item, CpuEventManager, ClockTimeEventManager);
                        thread.CallTreeCallStack.Push(node);
                        calls++;
                        CallHistoryWriter?.Write(methodId);

                        TraceNode parentTrace = (TraceNode)thread.TraceCallStack.Peek();
                        TraceNode traceNode = new TraceNode
                        {
                            TraceProfilerInfo = tpi,
                            IDStart = item.Position,
                            InstanceID = ++instanceId,
                            FunctionArguments = item.FunctionArgs
                        };
                        traceNode.RawData.ThreadID = item.threadId;
                        traceNode.RawData.MethodID = methodId;
                        traceNode.RawData.RelativeStartTimeStamp = timeStamp;
                        thread.TraceCallStack.Push(traceNode);
                        if (includeTrace)
                        {
                            parentTrace.AddChild(traceNode);
                            trace.Add(traceNode);
                        }
                    }
                    else if (thread.IgnoreNextReturn)
                    {
                        thread.IgnoreNextReturn = false;
                    }
                    else if (thread.CallTreeCallStack.Count > 1)
                    {
                        CallTreeNode node = (CallTreeNode)thread.CallTreeCallStack.Pop();
                        CloseCall(node, (TraceNode)thread.TraceCallStack.Pop(), item);
                    }

                    if (lastItem != null)
                        SyncPointWriter?.Write(lastItem, item, threads);
                    lastItem = item;
                }

                // Calls still open when a thread's trace ends are measured to its last entry,
                // and so is the thread itself.
                foreach (ThreadInfo thread in threads.Values)
                {
                    TraceItem end = new TraceItem
                    {
                        threadId = thread.ThreadNode.RawData.ThreadID,
                        rawTimeStamp = TraceItem.StartTime + (thread.LastTimeStamp << 4),
                        Position = position
                    };
                    while (thread.CallTreeCallStack.Count > 1)
                        CloseCall((CallTreeNode)thread.CallTreeCallStack.Pop(), (TraceNode)thread.TraceCallStack.Pop(), end);
                    thread.ThreadNode.CloseCall(end, CpuEventManager, null);
                }
            }
            finally
            {
                if (progress != null)
                    traceData.LoadProgress -= progress;
                // The side-file writers serve one analysis; a reference trace read next writes none.
                CallHistoryWriter?.Close(position);
                SyncPointWriter?.Close();
                CallHistoryWriter = null;
                SyncPointWriter = null;
            }

            if (first)
                throw new ArgumentException("The trace holds no calls.", "EMPTY_TRACE");

            tpi.RelativeTraceEndTime = lastTimeStamp;
            root.RawData.Calls = calls;
            root.RawData.MethodTime_Set(lastTimeStamp - tpi.RelativeTraceStartTime);
            BuildData(data, root);
            if (includeTrace)
            {
                data.Trace = trace;
                data.TraceByThread = traceRoot;
            }
            data.TraceStartTime = tpi.RelativeTraceStartTime;
            data.TraceEndTime = tpi.RelativeTraceEndTime;
            progress?.Invoke(this, ProgressInfo.Complete);
            return data;
        }

        /// <summary>
        /// The views of a call tree: the tree for all threads, the caller/callee and function lists,
        /// the table of threads.
        /// </summary>
        private static void BuildData(AnalyzedData data, CallTreeNode root)
        {
            root.SetRecursiveRootsAndBranchInfo();
            data.CallTree = root;
            data.CallTreeWithoutFocus = root;
            data.CallTreeAllThreads = root.CalculateMergedThreadData();
            data.CallTreeAllThreadsWithoutFocus = data.CallTreeAllThreads;
            int id = 0;
            data.CallerCallee = root.CalculateCallerCalleeList(ref id, false);
            data.CallerCalleeWithoutFocus = data.CallerCallee;
            data.CallerCalleeAllThreads = data.CallTreeAllThreads.CalculateCallerCalleeList(ref id, true);
            data.CallerCalleeAllThreadsWithoutFocus = data.CallerCalleeAllThreads;
            data.Functions = data.CallerCallee.GetFunctionList();
            data.FunctionsAllThreads = data.CallerCalleeAllThreads.GetFunctionList();
            root.TraceProfilerInfo.TotalItems = root.NodeEntriesInBranch;

            DataColumn id_ = new DataColumn("ID", typeof(string));
            DataColumn osId = new DataColumn("OS_ID", typeof(string));
            data.Threads = new DataTable();
            data.Threads.Columns.Add(id_);
            data.Threads.Columns.Add(osId);
            data.Threads.PrimaryKey = new[] { id_, osId };
            foreach (CallTreeNode thread in root.Children)
            {
                DataRow row = data.Threads.NewRow();
                row["ID"] = thread.RawData.ThreadID;
                row["OS_ID"] = thread.RawData.ThreadID;
                data.Threads.Rows.Add(row);
            }
        }

        private ThreadInfo AddThread(CallTreeNode root, TraceNode traceRoot, TraceItem item, TraceProfileInfo tpi, HashtableEx<uint, ThreadInfo> threads)
        {
            ThreadInfo thread = new ThreadInfo();
            thread.ThreadNode = root.GetOrCreateChild(item.threadId, 0);
            thread.ThreadNode.OpenCall(item, CpuEventManager, null);
            thread.CallTreeCallStack.Push(thread.ThreadNode);
            thread.ThreadTraceNode = new TraceNode { TraceProfilerInfo = tpi };
            thread.ThreadTraceNode.RawData.ThreadID = item.threadId;
            thread.ThreadTraceNode.RawData.RelativeStartTimeStamp = item.timeStamp;
            traceRoot.AddChild(thread.ThreadTraceNode);
            thread.TraceCallStack.Push(thread.ThreadTraceNode);
            if (tpi.SynchroTimePair != null)
                thread.CreationTime = tpi.GetAbsoluteTime(item.timeStamp).ToFileTime();
            threads[item.threadId] = thread;
            return thread;
        }

        private void CloseCall(CallTreeNode node, TraceNode traceNode, TraceItem item)
        {
            long measured = node.CloseCall(item, CpuEventManager, ClockTimeEventManager);
            if (measured < 0)
            {
                OverheadTooHigh?.Invoke(this, new OverheadTooHighEventArgs
                {
                    MethodId = node.RawData.MethodId,
                    Overhead = item.timeStamp - node.RawData_LastStartTime - measured,
                    Time = item.timeStamp - node.RawData_LastStartTime
                });
            }
            traceNode.RawData.RelativeEndTimeStamp = item.timeStamp;
            traceNode.IDEnd = item.Position;
            traceNode.FunctionResult = item.FunctionResult;
            if (node.TraceProfilerInfo._savePointManager != null)
                traceNode.ProfilerOverhead = node.TraceProfilerInfo._savePointManager.getSuspendTimeEx(traceNode.RawData.RelativeStartTimeStamp, item.timeStamp);
            MemberFunctionInfo function = node.FunctionInfo;
            if (AsyncEventManager != null && function != null && function.IsAsyncTaskStart)
                AsyncEventManager.Add(new AsyncTaskEntry { ThreadStart = node.RawData.ThreadID, TraceNode = traceNode });
        }

        private void RaiseTscDrift(TraceItem item, long drift)
        {
            if (_ignoreTscDrift || TscDrift == null)
                return;
            TscEventArgs args = new TscEventArgs
            {
                Position = item.Position,
                NumberOfHits = 1,
                TscDriftInCycles = drift,
                TscDriftInNanoseconds = TraceData.GetNanos(drift, TraceProfilerInfo.ourClockSpeedLong),
            };
            TscDrift(this, args);
            if (args.TscEventResult == TscEventArgs.TscEventResultType.IgnoreAll)
                _ignoreTscDrift = true;
            else if (args.TscEventResult == TscEventArgs.TscEventResultType.Cancel)
                throw new OperationCanceledException();
        }

        /// <summary>
        /// Resolves a user trace message: the text passed to an internal trace start or end method
        /// becomes a method of its own (a resolved user trace) in the method table, and the item is
        /// pointed at it. The text is the first argument, or the first InternalPrimaryKeyCount
        /// arguments joined.
        /// </summary>
        public static void RaiseExceptionStackEntries(TraceItem item, MemberFunctionInfo function, TraceProfileInfo tpi, CallTreeNode node)
        {
            if (item.FunctionArgs == null || item.FunctionArgs.Length == 0 || tpi?.MethodTable == null)
                return;
            int keys = Math.Max(1, Math.Min(function.InternalPrimaryKeyCount, item.FunctionArgs.Length));
            string message = string.Join(".", Array.ConvertAll(item.FunctionArgs, a => a == null ? "" : a.ToString()), 0, keys);
            MethodInfo table = tpi.MethodTable;
            uint id;
            if (table.ContainsTraceMessage(message))
            {
                id = table.GetTraceMessageId(message);
            }
            else
            {
                MemberFunctionInfo info = new MemberFunctionInfo(message, false, 0, 0, 0) { IsResolvedUserTrace = true };
                id = table.Create(info);
                table.SetTraceMessageId(message, id);
            }
            item.methodId = id;
            if (node != null)
                node.RawData.MethodId = id;
        }
    }
}
