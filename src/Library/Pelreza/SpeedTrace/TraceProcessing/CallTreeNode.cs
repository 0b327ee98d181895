using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// A node of the call tree: one method reached by one call path on one thread, with the summed
    /// values of all its calls (RawData). The root holds the thread nodes (method 0), which hold the
    /// calls of their thread. While the trace is read, OpenCall and CloseCall measure each call;
    /// CallTreeCPUNode adds the CPU times.
    /// </summary>
    public partial class CallTreeNode : IEquatable<CallTreeNode>
    {
        /// <summary>
        /// First bytes of a saved call tree (the profile cache).
        /// </summary>
        private const int TreeFileMagic = 0x54505453;

        public static event ProgressDelegate LoadProgress;
        public static event WasCanceledDelegate WasCanceled;

        public MethodProfile RawData = new MethodProfile();
        public int ID;
        /// <summary>
        /// True when an ancestor on the same thread is a call of the same method, so the node's time
        /// is already part of that outer call.
        /// </summary>
        public bool IsRecursive;
        public bool LastChildHasCPUTime;

        private CallTreeNode _parent;
        private TraceProfileInfo _traceProfilerInfo;
        private List<CallTreeNode> _childList;
        private List<CallTreeNode> _visibleChildren;
        private CallTreeNodeAddon _addon;
        private CallTreeNodeAddonTemp _temp;

        public CallTreeNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public TraceProfileInfo TraceProfilerInfo
        {
            get { return _traceProfilerInfo; }
            set { _traceProfilerInfo = value; }
        }

        /// <summary>
        /// The children in the order they were first called; null while the node has none.
        /// </summary>
        public List<CallTreeNode> ChildList
        {
            get { return _childList; }
        }

        public IEnumerable<CallTreeNode> Children
        {
            get { return _childList ?? (IEnumerable<CallTreeNode>)new CallTreeNode[0]; }
        }

        /// <summary>
        /// The children shown in the views; the navigators sort this list in place.
        /// </summary>
        public List<CallTreeNode> VisibleChildren
        {
            get
            {
                if (_visibleChildren == null)
                    _visibleChildren = _childList == null ? new List<CallTreeNode>() : new List<CallTreeNode>(_childList);
                return _visibleChildren;
            }
        }

        private CallTreeNodeAddon Addon
        {
            get { return _addon ?? (_addon = new CallTreeNodeAddon()); }
        }

        private CallTreeNodeAddonTemp Temp
        {
            get { return _temp ?? (_temp = new CallTreeNodeAddonTemp()); }
        }

        public uint NodeEntriesInBranch
        {
            get { return _addon == null ? 0 : _addon.NodeEntriesInBranch; }
            set { Addon.NodeEntriesInBranch = value; }
        }

        public uint SUMCallsInBranch
        {
            get { return _addon == null ? 0 : _addon.SUMCallsInBranch; }
            set { Addon.SUMCallsInBranch = value; }
        }

        public long TotalBlackBoxCount
        {
            get { return _addon == null ? 0 : _addon.TotalBlackBoxCount; }
            set { Addon.TotalBlackBoxCount = value; }
        }

        public string Name
        {
            get { return _traceProfilerInfo?.MethodTable?.GetName(RawData.MethodId); }
        }

        public MemberFunctionInfo FunctionInfo
        {
            get { return _traceProfilerInfo?.MethodTable?.GetInfo(RawData.MethodId); }
        }

        public virtual long TotalCPUTime
        {
            get { return 0; }
            set { }
        }

        public virtual long OwnCPUTime
        {
            get { return 0; }
            set { }
        }

        public virtual long LastCPUTime
        {
            get { return _temp == null ? 0 : _temp.LastCPUTime; }
            set { Temp.LastCPUTime = value; }
        }

        public virtual long LastCPUChildEndTime
        {
            get { return _temp == null ? 0 : _temp.LastCPUChildEndTime; }
            set { Temp.LastCPUChildEndTime = value; }
        }

        /// <summary>
        /// The own time of the open call, less what its children and the profiler took.
        /// </summary>
        public long ClockTempOwnTime
        {
            get { return Temp.ClockTempOwnTime; }
            set { Temp.ClockTempOwnTime = value; }
        }

        public long RawData_LastStartTime
        {
            get { return _temp == null ? 0 : _temp.RawData_LastStartTime; }
            set { Temp.RawData_LastStartTime = value; }
        }

        public long RawData_LastEndTime
        {
            get { return _temp == null ? 0 : _temp.RawData_LastEndTime; }
            set { Temp.RawData_LastEndTime = value; }
        }

        /// <summary>
        /// A new, empty node of the same kind, sharing the profile info and numbered by it.
        /// </summary>
        internal virtual CallTreeNode Clone()
        {
            CallTreeNode node = new CallTreeNode();
            node.TraceProfilerInfo = TraceProfilerInfo;
            if (TraceProfilerInfo != null)
                node.ID = ++TraceProfilerInfo.CurrentID;
            return node;
        }

        public CallTreeNode GetChild(uint threadId, uint methodId)
        {
            if (_addon == null || _addon.Children == null)
                return null;
            return _addon.Children[new ThreadMethod(threadId, methodId)];
        }

        public void AddChild(CallTreeNode child)
        {
            if (_childList == null)
                _childList = new List<CallTreeNode>();
            if (Addon.Children == null)
                Addon.Children = new HashtableEx<ThreadMethod, CallTreeNode>();
            child.Parent = this;
            _childList.Add(child);
            Addon.Children[new ThreadMethod(child.RawData.ThreadID, child.RawData.MethodId)] = child;
            _visibleChildren = null;
        }

        /// <summary>
        /// The child for a call of the method on the thread; created on its first call.
        /// </summary>
        public CallTreeNode GetOrCreateChild(uint threadId, uint methodId)
        {
            CallTreeNode child = GetChild(threadId, methodId);
            if (child != null)
                return child;
            child = Clone();
            child.RawData.ThreadID = threadId;
            child.RawData.MethodId = methodId;
            for (CallTreeNode n = this; n != null && n.RawData.MethodId != 0; n = n.Parent)
            {
                if (n.RawData.MethodId == methodId)
                {
                    child.IsRecursive = true;
                    break;
                }
            }
            AddChild(child);
            return child;
        }

        #region Measuring calls

        /// <summary>
        /// Starts a call of this node at the item's time; the time since the parent's last event is
        /// the parent's own time.
        /// </summary>
        public virtual void OpenCall(TraceItem traceItem, CPUEventManager cpuEventMgr, ClockTimeLineEventManager clockTimeEventMgr)
        {
            CallTreeNodeAddonTemp temp = Temp;
            temp.RawData_LastStartTime = traceItem.timeStamp;
            temp.LastChildEndTime = traceItem.timeStamp;
            temp.ClockTempOwnTime = 0;
            temp.LastNumberOfProfilerOverheadMinCalls = 0;
            temp.LastCallNumberOfChildren = 0;
            temp.LastOwnBlackBoxCount = 0;
            temp.LastTotalBlackBoxCount = 0;
            temp.LastOwnAutoSaveTime = 0;
            if (Parent != null)
            {
                long delta = traceItem.timeStamp - Parent.Temp.LastChildEndTime;
                Parent.Temp.LastChildEndTime = traceItem.timeStamp;
                Parent.Temp.LastCallNumberOfChildren++;
                clockTimeEventMgr?.AddItem(traceItem, delta, Parent, (int)TraceItemRecordType.MethodEnter);
            }
        }

        /// <summary>
        /// Ends the open call at the item's time and adds it to RawData: total time less the time the
        /// trace was suspended and the profiler's overhead in the call, own time less the children's
        /// calls as well. Returns the total time before it is bounded at zero.
        /// </summary>
        public virtual long CloseCall(TraceItem traceItem, CPUEventManager cpuEventMgr, ClockTimeLineEventManager clockTimeEventMgr)
        {
            CallTreeNodeAddonTemp temp = Temp;
            long start = temp.RawData_LastStartTime;
            long end = traceItem.timeStamp;
            TraceProfileInfo tpi = TraceProfilerInfo;
            long overhead = tpi == null ? 0 : tpi.Overhead;
            long blackBoxOverhead = tpi == null ? 0 : tpi.OverheadBlackboxChildren;

            long suspension = 0;
            if (tpi != null && tpi._savePointManager != null)
                suspension = tpi._savePointManager.getSuspendTimeEx(start, end);

            long callTotalOverhead = temp.LastNumberOfProfilerOverheadMinCalls * overhead + temp.LastTotalBlackBoxCount * blackBoxOverhead;
            long callOwnOverhead = temp.LastCallNumberOfChildren * overhead + temp.LastOwnBlackBoxCount * blackBoxOverhead;
            long measured = end - start - suspension - callTotalOverhead;
            long total = Math.Max(0, measured);
            long own = end - start + temp.ClockTempOwnTime - (suspension - temp.LastOwnAutoSaveTime) - callOwnOverhead;
            own = Math.Min(Math.Max(0, own), total);

            RawData.Calls++;
            RawData.SuspensionTime += suspension;
            RawData.MethodTime_Set(total);
            RawData.OwnTime_Set(own);
            temp.RawData_LastEndTime = end;
            temp.LastAutoSaveTime = suspension;

            long delta = end - temp.LastChildEndTime;
            temp.LastChildEndTime = end;
            clockTimeEventMgr?.AddItem(traceItem, delta, this, (int)TraceItemRecordType.NativeCallleave);
            onCloseCallUpdateCPUTime(traceItem, callTotalOverhead, callOwnOverhead, total, own, cpuEventMgr);

            if (Parent != null)
            {
                CallTreeNodeAddonTemp parentTemp = Parent.Temp;
                parentTemp.ClockTempOwnTime -= end - start;
                parentTemp.LastOwnAutoSaveTime += suspension;
                parentTemp.LastChildEndTime = end;
                parentTemp.LastNumberOfProfilerOverheadMinCalls += temp.LastNumberOfProfilerOverheadMinCalls + 1;
                parentTemp.LastTotalBlackBoxCount += temp.LastTotalBlackBoxCount;
            }
            return measured;
        }

        /// <summary>
        /// Black-boxed calls reported by an item that lies inside the open call.
        /// </summary>
        internal void AddBlackBoxedCalls(uint count)
        {
            Temp.LastOwnBlackBoxCount += (int)count;
            Temp.LastTotalBlackBoxCount += count;
            TotalBlackBoxCount += count;
        }

        protected virtual void onCloseCallUpdateCPUTime(TraceItem traceItem, long callTotalOverhead, long callOwnOverhead, long totalTime, long diffOwn, CPUEventManager cpuEventMgr)
        {
        }

        protected virtual bool matchesFilterCheckCPUTime(ProfileFilterEntry f)
        {
            return true;
        }

        protected virtual long LastProfilerCPUOverhead
        {
            get { return 0; }
        }

        internal virtual void ReduceProfilerOverheadTime(long time)
        {
            Temp.ClockTempOwnTime -= time;
        }

        internal virtual void IncreaseProfilerOverheadMinCalls()
        {
            Temp.LastNumberOfProfilerOverheadMinCalls++;
        }

        #endregion

        #region Derived views

        /// <summary>
        /// Marks the recursive nodes and counts every branch's nodes and calls.
        /// </summary>
        public void SetRecursiveRootsAndBranchInfo()
        {
            SetRecursive(this, new List<uint>());
            UpdateBranchInfo(false);
        }

        private static void SetRecursive(CallTreeNode node, List<uint> path)
        {
            uint mid = node.RawData.MethodId;
            node.IsRecursive = mid != 0 && path.Contains(mid);
            if (mid != 0)
                path.Add(mid);
            foreach (CallTreeNode child in node.Children)
                SetRecursive(child, path);
            if (mid != 0)
                path.RemoveAt(path.Count - 1);
        }

        /// <summary>
        /// Counts the nodes and the calls of every branch, the node included; with onlyVisible only the
        /// visible children count.
        /// </summary>
        public BranchInfo UpdateBranchInfo(bool onlyVisible)
        {
            uint entries = 1;
            uint calls = RawData.Calls;
            foreach (CallTreeNode child in onlyVisible ? (IEnumerable<CallTreeNode>)VisibleChildren : Children)
            {
                child.UpdateBranchInfo(onlyVisible);
                entries += child.NodeEntriesInBranch;
                calls += child.SUMCallsInBranch;
            }
            NodeEntriesInBranch = entries;
            SUMCallsInBranch = calls;
            return new BranchInfo { Entries = entries, Calls = calls };
        }

        /// <summary>
        /// A tree of the same calls with the threads put together: one thread node (thread 0) holds
        /// the merged call paths of all threads.
        /// </summary>
        public CallTreeNode CalculateMergedThreadData()
        {
            CallTreeNode root = Clone();
            root.RawData = RawData.Clone();
            CallTreeNode allThreads = root.GetOrCreateChild(0, 0);
            foreach (CallTreeNode thread in Children)
            {
                allThreads.RawData.Add(thread.RawData, true);
                allThreads.RawData.ThreadID = 0;
                allThreads.RawData.MethodId = 0;
                foreach (CallTreeNode child in thread.Children)
                    allThreads.MergeBranch(child, 0);
            }
            root.SetRecursiveRootsAndBranchInfo();
            return root;
        }

        /// <summary>
        /// Adds a branch of another tree below this node, matching children by method; threadId
        /// replaces the thread of the added nodes unless it is uint.MaxValue.
        /// </summary>
        private void MergeBranch(CallTreeNode source, uint threadId)
        {
            uint tid = threadId == uint.MaxValue ? source.RawData.ThreadID : threadId;
            CallTreeNode target = GetOrCreateChild(tid, source.RawData.MethodId);
            target.RawData.Add(source.RawData, true);
            target.RawData.ThreadID = tid;
            target.TotalCPUTime += source.TotalCPUTime;
            target.OwnCPUTime += source.OwnCPUTime;
            foreach (CallTreeNode child in source.Children)
                target.MergeBranch(child, threadId);
        }

        /// <summary>
        /// Adds the calls of another call tree (another trace of the same program) to this one.
        /// </summary>
        public bool Merge(CallTreeNode other)
        {
            RawData.Add(other.RawData, true);
            foreach (CallTreeNode child in other.Children)
                MergeBranch(child, uint.MaxValue);
            SetRecursiveRootsAndBranchInfo();
            return true;
        }

        /// <summary>
        /// Sets each node's reference values (RawDataReference) from the node of the same call path
        /// in the reference tree. The threads of the reference are matched to this tree's threads in
        /// the order they started; nodes only the reference has are added with no calls of their own.
        /// </summary>
        public void DiffMerge(CallTreeNode reference, FunctionList functions, FunctionList referenceFunctions)
        {
            RawData.RawDataReference = reference.RawData.ToShort();
            List<CallTreeNode> threads = new List<CallTreeNode>(Children);
            int index = 0;
            foreach (CallTreeNode referenceThread in reference.Children)
            {
                CallTreeNode thread;
                if (index < threads.Count)
                {
                    thread = threads[index];
                }
                else
                {
                    thread = GetOrCreateChild(referenceThread.RawData.ThreadID, 0);
                }
                TraceProfileInfo.ThreadReference2ThreadCurrent[referenceThread.RawData.ThreadID] = thread.RawData.ThreadID;
                thread.DiffBranch(referenceThread);
                index++;
            }
        }

        private void DiffBranch(CallTreeNode reference)
        {
            RawData.RawDataReference = reference.RawData.ToShort();
            foreach (CallTreeNode referenceChild in reference.Children)
            {
                CallTreeNode child = GetChild(RawData.ThreadID, referenceChild.RawData.MethodId);
                if (child == null)
                {
                    child = Clone();
                    child.RawData.ThreadID = RawData.ThreadID;
                    child.RawData.MethodId = referenceChild.RawData.MethodId;
                    child.IsRecursive = referenceChild.IsRecursive;
                    AddChild(child);
                }
                child.DiffBranch(referenceChild);
            }
        }

        /// <summary>
        /// Sums the tree per method: one entry per thread and method (per method with allThreads),
        /// holding the method's totals, its callers and its callees. The entries' nodes are numbered
        /// on from id.
        /// </summary>
        public CallerCalleeList CalculateCallerCalleeList(ref int id, bool allThreads)
        {
            CallerCalleeList list = new CallerCalleeList();
            AddToCallerCallee(list, ref id, allThreads);
            return list;
        }

        private void AddToCallerCallee(CallerCalleeList list, ref int id, bool allThreads)
        {
            if (RawData.MethodId != 0)
            {
                uint tid = allThreads ? 0 : RawData.ThreadID;
                ThreadMethod key = new ThreadMethod(tid, RawData.MethodId);
                CallerCalleeEntry entry = list[key];
                if (entry == null)
                {
                    CallTreeNode node = Clone();
                    node.ID = ++id;
                    node.RawData.ThreadID = tid;
                    node.RawData.MethodId = RawData.MethodId;
                    entry = new CallerCalleeEntry(key, node);
                    list[key] = entry;
                }
                entry.Add(this, tid, ref id);
            }
            foreach (CallTreeNode child in Children)
                child.AddToCallerCallee(list, ref id, allThreads);
        }

        #endregion

        #region Profile cache

        /// <summary>
        /// Writes the tree to a file, from which LoadTree reads it back.
        /// </summary>
        public void SaveTree(string fileName, bool withCpuTimes)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(TreeFileMagic);
                writer.Write(withCpuTimes);
                writer.Write(RawData.Calls);
                Write(writer, withCpuTimes);
            }
        }

        private void Write(BinaryWriter writer, bool withCpuTimes)
        {
            RawData.Write(writer, withCpuTimes);
            if (withCpuTimes)
            {
                writer.Write(TotalCPUTime);
                writer.Write(OwnCPUTime);
            }
            writer.Write(_childList == null ? 0 : _childList.Count);
            foreach (CallTreeNode child in Children)
                child.Write(writer, withCpuTimes);
        }

        /// <summary>
        /// Reads a tree written by SaveTree; its nodes are of this node's kind and share its profile
        /// info. numberOfCalls is the call count of the saved root.
        /// </summary>
        public CallTreeNode LoadTree(string fileName, out uint numberOfCalls)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (reader.ReadInt32() != TreeFileMagic)
                    throw new InvalidDataException("Not a saved call tree: " + fileName);
                bool withCpuTimes = reader.ReadBoolean();
                numberOfCalls = reader.ReadUInt32();
                long total = reader.BaseStream.Length;
                CallTreeNode root = Read(reader, withCpuTimes, total);
                root.SetRecursiveRootsAndBranchInfo();
                return root;
            }
        }

        private CallTreeNode Read(BinaryReader reader, bool withCpuTimes, long total)
        {
            CallTreeNode node = Clone();
            node.RawData = MethodProfile.Read(reader, withCpuTimes);
            if (withCpuTimes)
            {
                node.TotalCPUTime = reader.ReadInt64();
                node.OwnCPUTime = reader.ReadInt64();
            }
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                if (WasCanceled != null && WasCanceled(node))
                    break;
                node.AddChild(node.Read(reader, withCpuTimes, total));
            }
            if (LoadProgress != null && Parent == null)
                LoadProgress(node, new ProgressInfo { Progress = (double)reader.BaseStream.Position / total, Text = "Loading profile..." });
            return node;
        }

        #endregion

        public bool Equals(CallTreeNode other)
        {
            return ReferenceEquals(this, other);
        }

        public override string ToString()
        {
            return Name ?? RawData.MethodId.ToString();
        }
    }
}
