/*
 * Tracks CPU time per call in a call tree and emits CPUTimeEvents into a CPUEventManager as calls
 * open and close. OpenCall resets this node's overhead counters and stores the entry CPU reading
 * and trace position; onCloseCallUpdateCPUTime later consumes them. In Tracing mode, each nonzero
 * reading closes an interval that is charged to the nearest ancestor still holding a reading,
 * minus profiler overhead, suspend time and black-boxed calls. In Sampling mode, a reading is
 * charged to an ancestor found by comparing the time since its start with the sample's size.
 * Overhead call counts pass upward from child to parent when a call closes.
 */
using System.Runtime.InteropServices;
using Pelreza.SpeedTrace.TraceProcessing.Common;
namespace Pelreza.SpeedTrace.TraceProcessing
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class CallTreeCPUNode : CallTreeNode
    {
        private long cPUTotalCPUTime;
        private long cPUOwnCPUTime;
        private long cPULastCPUTime;
        private long cPULastCPUChildTime;
        private long cPULastEnterPosition;
        /// <summary>
        /// Counts child calls whose CPU reading was zero; each one removes half an overhead from
        /// this node's own time at close.
        /// </summary>
        private uint lastNumberOfFilteredProfilerOverheadMinCalls;
        private uint lastNumberOfCPUProfilerOverheadMinCalls;
        public CallTreeCPUNode() : base()
        {
        }
        public override long TotalCPUTime
        {
            get
            {
                return this.cPUTotalCPUTime;
            }
            set
            {
                this.cPUTotalCPUTime = value;
            }
        }
        public override long OwnCPUTime
        {
            get
            {
                return this.cPUOwnCPUTime;
            }
            set
            {
                this.cPUOwnCPUTime = value;
            }
        }
        public override long LastCPUTime
        {
            get
            {
                return this.cPULastCPUTime;
            }
            set
            {
                this.cPULastCPUTime = value;
            }
        }
        public override long LastCPUChildEndTime
        {
            get
            {
                return this.cPULastCPUChildTime;
            }
            set
            {
                this.cPULastCPUChildTime = value;
            }
        }
        public long LastEnterPosition
        {
            get
            {
                return this.cPULastEnterPosition;
            }
            set
            {
                this.cPULastEnterPosition = value;
            }
        }
        public uint LastNumberOfFilteredProfilerOverheadMinCalls
        {
            get
            {
                return this.lastNumberOfFilteredProfilerOverheadMinCalls;
            }
            set
            {
                this.lastNumberOfFilteredProfilerOverheadMinCalls = value;
            }
        }
        public uint LastNumberOfCPUProfilerOverheadMinCalls
        {
            get
            {
                return this.lastNumberOfCPUProfilerOverheadMinCalls;
            }
            set
            {
                this.lastNumberOfCPUProfilerOverheadMinCalls = value;
            }
        }
        /// <summary>
        /// Returns an empty node that shares the profile info and gets a new ID from the
        /// incremented CurrentID; no times or counters are copied.
        /// </summary>
        internal override CallTreeNode Clone()
        {
            CallTreeCPUNode CPUNode = new CallTreeCPUNode();
            CPUNode.TraceProfilerInfo = base.TraceProfilerInfo;
            CPUNode.ID = ++base.TraceProfilerInfo.CurrentID;
            return CPUNode;
        }
        protected override bool matchesFilterCheckCPUTime(ProfileFilterEntry f)
        {
            bool res = true;
            if (f.TotalCPUTime.HasMinimum || f.TotalCPUTime.HasMaximum)
            {
                // Ticks divided by the clock speed give seconds, which the filter bounds are
                // compared against. For example, 3,000,000 ticks at 1,000,000,000 gives 0.003. The
                // method returns false at the first failed bound, and true when no bound is set.
                double totalTime = (double)this.TotalCPUTime / (double)base.TraceProfilerInfo.ourClockSpeedLong;
                if (f.TotalCPUTime.HasMinimum)
                {
                    res = res && (totalTime >= f.TotalCPUTime.Minimum);
                    if (!res)
                        return false;
                }
                if (f.TotalCPUTime.HasMaximum)
                {
                    res = res && (totalTime <= f.TotalCPUTime.Maximum);
                    if (!res)
                        return false;
                }
            }
            // CPU own time
            if (f.OwnCPUTime.HasMinimum || f.OwnCPUTime.HasMaximum)
            {
                double ownTime = (double)this.OwnCPUTime / (double)base.TraceProfilerInfo.ourClockSpeedLong;
                if (f.OwnCPUTime.HasMinimum)
                {
                    res = res && (ownTime >= f.OwnCPUTime.Minimum);
                    if (!res)
                        return false;
                }
                if (f.OwnCPUTime.HasMaximum)
                {
                    res = res && (ownTime <= f.OwnCPUTime.Maximum);
                    if (!res)
                        return false;
                }
            }
            return true;
        }
        protected override long LastProfilerCPUOverhead
        {
            get
            {
                ulong cmc = LastNumberOfCPUProfilerOverheadMinCalls;
                ProfilerOverhead pho = base.TraceProfilerInfo.ProfilerOverheadTimes;
                // The overhead is the number of overhead calls times the per-call CPU overhead.
                return (long)cmc * pho.GetCPUTimeOverhead;
            }
        }
        internal override void ReduceProfilerOverheadTime(long time)
        {
            base.ReduceProfilerOverheadTime(time);
            // Converts time into whole overhead calls by integer division, so 250 at 100 per call
            // adds 2 and drops the remainder.
            LastNumberOfCPUProfilerOverheadMinCalls += (uint)(time / base.TraceProfilerInfo.ProfilerOverheadTimes.GetCPUTimeOverhead);
        }
        internal override void IncreaseProfilerOverheadMinCalls()
        {
            this.lastNumberOfCPUProfilerOverheadMinCalls++;
        }

        public override void OpenCall(TraceItem traceItem, Profiling.CPUEventManager cpuEventMgr, Profiling.ClockTimeLineEventManager clockTimeEventMgr)
        {
            base.OpenCall(traceItem, cpuEventMgr, clockTimeEventMgr);
            this.LastNumberOfFilteredProfilerOverheadMinCalls = 0;
            // The counters must be cleared before the new call's entry reading is stored, so
            // counts from an earlier call on this node are not carried over.
            this.LastNumberOfCPUProfilerOverheadMinCalls = 0;
            // reset, because we might not get this info in the future, if we don't know what callstacks are interesting and excluded this callstack
            this.LastCPUTime = traceItem.CPUTime;
            this.LastEnterPosition = traceItem.Position;
            switch (base.TraceProfilerInfo.CpuTraceType)
            {
                case TraceProfileInfo.CPUInfoType.Tracing:
                    {
                        if (traceItem.CPUTime > 0)
                        {
                            // Each counter read is charged as overhead to this node's clock own
                            // time and to its parent's.
                            this.ClockTempOwnTime -= TraceProfilerInfo.GetCpuTimeOverhead;
                            this.LastCPUChildEndTime = traceItem.CPUTime;
                            this.LastChildHasCPUTime = true;
                            if (this.Parent != null)
                            {
                                this.Parent.IncreaseProfilerOverheadMinCalls();
                                this.Parent.ClockTempOwnTime -= TraceProfilerInfo.GetCpuTimeOverhead;
                            }
                            CallTreeNode lastNodeWithCPUTime = this.getParentLastCPUTimeCall();
                            if (lastNodeWithCPUTime != null)
                            {
                                // For example, with an ancestor child end of 1000, a reading of
                                // 1500, an overhead of 20, a half overhead of 10, 100 of suspend
                                // time and 2 black-boxed calls at 5 each, dd is
                                // 1500-1000-20-10-100-10 = 360 added to that ancestor's own time.
                                long dd = (traceItem.CPUTime - lastNodeWithCPUTime.LastCPUChildEndTime);
                                dd -= base.TraceProfilerInfo.GetCpuTimeOverhead;
                                dd -= base.TraceProfilerInfo.HalfOverhead;
                                long suspentTime = TraceItem.SavePointManagerEx.getCPUSuspendTimeEx(lastNodeWithCPUTime.LastCPUChildEndTime, traceItem.CPUTime);
                                // Updated only after the suspend lookup, which spans from the last child's end.
                                lastNodeWithCPUTime.LastCPUChildEndTime = traceItem.CPUTime;
                                if (suspentTime > 0)
                                    dd = dd - suspentTime;
                                if (traceItem.NumberOfBlackBoxedCalls > 0)
                                    dd -= (long)(traceItem.NumberOfBlackBoxedCalls) * base.TraceProfilerInfo.OverheadBlackboxChildren;
                                lastNodeWithCPUTime.OwnCPUTime += dd;

                                CallTreeCPUNode childNode = lastNodeWithCPUTime as CallTreeCPUNode;
                                long lastEnterPosition = 0;
                                if (childNode != null)
                                    lastEnterPosition = childNode.LastEnterPosition;

                                // Passing dd both as cputime and as overheadown makes the two
                                // equal, so the event is charged to the ancestor's method; a dd of
                                // zero emits nothing.
                                addCPURawSample(base.TraceProfilerInfo.CpuTraceType, childNode, traceItem, dd, dd, cpuEventMgr, lastEnterPosition);
                            }
                        }
                        else
                        {
                            // Prof Overhead CallStack was filtered
                            CallTreeNode lastNodeWithCPUTime = this.getParentLastCPUTimeCall();
                            // A zero reading in Tracing is counted against the nearest ancestor
                            // with a reading, and this node is left without a child end.
                            CallTreeCPUNode pn = lastNodeWithCPUTime as CallTreeCPUNode;
                            if (pn != null)
                                pn.LastNumberOfFilteredProfilerOverheadMinCalls += 1;
                            this.LastCPUChildEndTime = 0;
                            this.LastChildHasCPUTime = false;
                        }
                    }
                    break;
                case TraceProfileInfo.CPUInfoType.Sampling:
                    {
                        if (traceItem.CPUTime > 0)
                        {
                            // With both overhead arguments at zero, the reading is attributed
                            // through the parent walk in checkTimeWithParent.
                            this.addCPURawSample(traceItem, 0, 0, cpuEventMgr);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void onCloseCallUpdateCPUTime(TraceItem traceItem, long callTotalOverhead, long callOwnOverhead, long totalTime, long diffOwn, Profiling.CPUEventManager cpuEventMgr)
        {
            long currentCPUTime = traceItem.CPUTime;
            int updateCPUMethod = 0;

            // Both readings nonzero, or any close in Tracing, uses the measured delta. Otherwise
            // the closing reading is taken as a raw sample and LastCPUTime is cleared first.
            if (LastCPUTime != 0 && currentCPUTime != 0)
            {
                // curent and last time != 0 
                updateCPUMethod = 2;
            }
            else
            {
                if (TraceProfilerInfo.CpuTraceType == TraceProfileInfo.CPUInfoType.Tracing)
                {
                    // tracing without LBR
                    updateCPUMethod = 2;
                }
                else
                {
                    updateCPUMethod = 1;
                    // with LBR reset last cpu time, because last call with cpu is closed
                    LastCPUTime = 0;
                }
            }

            if (updateCPUMethod == 2)
            {
                updateCPUTimeWithMeasure(traceItem, callTotalOverhead, callOwnOverhead, totalTime, cpuEventMgr);
            }
            else
            {
                addCPURawSample(traceItem, totalTime, diffOwn, cpuEventMgr);
            }
        }

        /// <summary>
        /// Measures a call as the exit reading minus the entry reading. It first hands this node's
        /// overhead-call count to its parent and updates the nearest ancestor with a reading, and
        /// it does that even when it then returns early.
        /// </summary>
        private void updateCPUTimeWithMeasure(TraceItem traceItem, long callTotalOverhead, long callOwnOverhead, long totalTime, Profiling.CPUEventManager cpuEventMgr)
        {
            TraceProfileInfo.CPUInfoType sampleType = Common.TraceProfileInfo.CPUInfoType.Tracing;
            long currentCPUTime = traceItem.CPUTime;
            CallTreeCPUNode lastNodeWithCPUTime = null;
            CallTreeCPUNode parentNode = null;
            // A zero exit reading adds no time; it only records a filtered overhead call on that
            // ancestor and clears the ancestor's child-has-time flag.
            if (currentCPUTime == 0)
            {
                // cpu counter/profiling overhead increment
                lastNodeWithCPUTime = this.getParentLastCPUTimeCall() as CallTreeCPUNode;
                parentNode = this.Parent as CallTreeCPUNode;
                if (parentNode != null)
                    parentNode.LastNumberOfCPUProfilerOverheadMinCalls += this.LastNumberOfCPUProfilerOverheadMinCalls;
                if (lastNodeWithCPUTime != null)
                {
                    lastNodeWithCPUTime.LastNumberOfFilteredProfilerOverheadMinCalls += 1;
                    lastNodeWithCPUTime.LastChildHasCPUTime = false;
                }
                return;
            }
            // pass the overhead calls on to the parent
            parentNode = this.Parent as CallTreeCPUNode;
            if (parentNode != null)
                parentNode.LastNumberOfCPUProfilerOverheadMinCalls += this.LastNumberOfCPUProfilerOverheadMinCalls;
            lastNodeWithCPUTime = this.getParentLastCPUTimeCall() as CallTreeCPUNode;
            if (lastNodeWithCPUTime != null)
            {
                lastNodeWithCPUTime.LastCPUChildEndTime = currentCPUTime;
                lastNodeWithCPUTime.LastChildHasCPUTime = true;
            }
            long tt = currentCPUTime - this.LastCPUTime;
            long nocpu = this.LastCPUTime;
            // Without an entry reading there is no interval to measure, so totals are left
            // unchanged.
            if (nocpu == 0)
                return;
            // For example, entry 1000, exit 1800 and a total overhead of 50 add 750 to
            // TotalCPUTime.
            tt -= callTotalOverhead;
            // reset last time;
            this.LastCPUTime = 0;
            // add to total time
            this.TotalCPUTime += tt;
            // calculate time from last child to end
            long lastChildEnd = currentCPUTime - this.LastCPUChildEndTime;
            // remove current Node overhead
            lastChildEnd -= callOwnOverhead;
            // remove childs overhead
            long half = base.TraceProfilerInfo.HalfOverhead;
            // Continuing the example, a last child end of 1600, an own overhead of 20 and 2
            // filtered calls at a half overhead of 10 give 1800-1600-20-20 = 160 of own time.
            lastChildEnd -= (long)this.LastNumberOfFilteredProfilerOverheadMinCalls * half;
            this.OwnCPUTime += lastChildEnd;
            // reset last child end time
            this.LastCPUChildEndTime = 0;

            CallTreeCPUNode cc = this as CallTreeCPUNode;
            long lastEnterPosition = 0;
            if (cc != null)
                lastEnterPosition = cc.LastEnterPosition;

            // With the Tracing sample type, checkTimeWithParent returns this node, so the event
            // carries this node's method whichever branch is taken.
            addCPURawSample(sampleType, this, traceItem, lastChildEnd, totalTime, cpuEventMgr, lastEnterPosition);
        }

        /// <summary>
        /// Takes a closing or sampled reading as a whole. A zero reading does nothing. When the
        /// reading exceeds overheadOwn and overhead is zero, the reading and one overhead call go
        /// to the ancestor chosen by the parent walk; with a nonzero overhead they go to this node.
        /// Otherwise this node takes the overhead call and the reading.
        /// </summary>
        private void addCPURawSample(TraceItem traceItem, long overhead, long overheadOwn, Profiling.CPUEventManager cpuEventMgr)
        {
            TraceProfileInfo.CPUInfoType sampleType = Common.TraceProfileInfo.CPUInfoType.Sampling;
            long currentCPUTime = traceItem.CPUTime;
            if (currentCPUTime == 0)
                return;
            // no last, add all to current
            this.LastCPUTime = 0;
            long tcpu = currentCPUTime - overheadOwn;
            if (tcpu > 0)
            {
                // without overhead check with the parent calls
                CallTreeNode cn = this;
                if (overhead == 0)
                {
                    cn = checkTimeWithParent(sampleType, traceItem.timeStamp, currentCPUTime);
                    cn.IncreaseProfilerOverheadMinCalls();
                }
                if (cn != null)
                    cn.OwnCPUTime += currentCPUTime;
            }
            else
            {
                this.IncreaseProfilerOverheadMinCalls();
                if (currentCPUTime > 0)
                    this.OwnCPUTime += currentCPUTime;
            }
            long nodeEnterPosition = 0;
            CallTreeCPUNode cnn = this;
            if (cnn != null)
                nodeEnterPosition = cnn.LastEnterPosition;

            // The event's cycles are the full reading and overhead serves as overheadown, so a
            // zero overhead resolves the method through the same parent walk.
            addCPURawSample(sampleType, this, traceItem, currentCPUTime, overhead, cpuEventMgr, nodeEnterPosition);
        }

        private void addCPURawSample(TraceProfileInfo.CPUInfoType sampleType, CallTreeCPUNode lastNode, TraceItem ti, long cputime, long overheadown, Profiling.CPUEventManager cpuEventMgr, long startPosition)
        {
            // A zero amount or a missing manager emits nothing.
            if (cputime == 0 || cpuEventMgr == null)
                return;
            CPUTimeEvent cte = new CPUTimeEvent();
            cte.threadID = ti.threadId;
            cte.timeStamp = ti.timeStamp;
            // Event timestamps are stored relative to the trace start; the span runs from the
            // given start position to the item's position.
            cte.timeStamp -= this.TraceProfilerInfo.RelativeTraceStartTime;
            cte.endPosition = (long)ti.Position;
            cte.startPosition = startPosition;
            cte.methodID = this.RawData.MethodId;
            // Only when overheadown is zero and smaller than cputime is the method re-resolved;
            // otherwise the method comes from lastNode.
            if (cputime > overheadown)
            {
                if (overheadown == 0)
                {
                    // sampling or overhead only
                    CallTreeNode cn = this.checkTimeWithParent(sampleType, ti.timeStamp, cputime);
                    cte.methodID = cn.RawData.MethodId;
                }
                cte.cycles = cputime;
                cpuEventMgr.Add(cte);
            }
            else
            {
                cte.methodID = lastNode.RawData.MethodId;
                cte.cycles = cputime;
                cpuEventMgr.Add(cte);
            }
        }
        /// <summary>
        /// In Sampling it climbs from the parent upward and returns the first ancestor whose last
        /// start lies more than totalTime before currentTime, or the root. For example, at time
        /// 10,000 with a total of 500, a parent started at 9,800 (200) is passed over and a
        /// grandparent started at 9,000 (1,000) is returned. Other types return this node.
        /// </summary>
        private CallTreeNode checkTimeWithParent(TraceProfileInfo.CPUInfoType traceType, long currentTime, long totalTime)
        {
            if (traceType == TraceProfileInfo.CPUInfoType.Sampling)
            {
                CallTreeNode cn = this;
                while (true)
                {
                    if (cn.Parent == null)
                        return cn;
                    // totaltime is addtion of own time + children time
                    cn = cn.Parent;
                    long diff = currentTime - cn.RawData_LastStartTime;
                    if (diff > totalTime)
                    {
                        return cn;
                    }
                }
            }
            return this;
        }
        private CallTreeNode getParentLastCPUTimeCall()
        {
            // Finds the nearest proper ancestor with a nonzero LastCPUTime, or null when there is
            // none or no parent.
            CallTreeNode n = this.Parent;
            if (n != null)
                while (n.LastCPUTime == 0)
                {
                    n = n.Parent;
                    if (n == null)
                        return null;
                }
            return n;
        }
    }
}
