/*
 * Turns raw trace entries into CPU-time totals for one node of a call tree and emits per-slice
 * samples to a CpuTimeEventManager. OnEnter runs when a call starts: it resets the per-call
 * counters and, for instrumented traces, charges the time since the previous child ended to the
 * nearest ancestor that still has an open CPU timestamp (LastCPUTimeItem). OnExit then picks
 * ClockFull or ClockPartial, which close the interval, add to TotalCPUTime and OwnCPUTime, and
 * roll overhead counters into the parent. All ID allocation, clock frequency and overhead
 * constants come from the shared Summary.
 */
namespace Metadata {
  using System.Runtime.InteropServices;
  using Pelreza.SpeedTrace.TraceProcessing;

  /// <summary>
  /// Pack = 1 lays the fields out in declaration order with no alignment padding when the type is
  /// marshalled.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public class ProfileNode : FunctionInfo {
    private long iLastCPUTime;
    private long iLastCPUChildEndTime;
    private long iTotalCPUTime;
    private long iOwnCPUTime;
    /// <summary>
    /// Trace position recorded at entry; it becomes StartPosition of the samples this node emits.
    /// </summary>
    private long iLastEnterPosition;
    /// <summary>
    /// Count of children skipped under the minimum-time rule; ClockFull subtracts this many
    /// HalfExclusiveTime units from own time.
    /// </summary>
    private uint iLastNumberOfFilteredProfilerOverheadMinCalls;
    /// <summary>
    /// Count of overhead units for this call; CPUProfilerOverheadTime multiplies it by
    /// GetCPUTimeOverhead, and ClockFull adds it into the parent's count on exit.
    /// </summary>
    private uint iLastNumberOfCPUProfilerOverheadMinCalls;
    public override long TotalCPUTime {
      get { return this.iTotalCPUTime; }
      set { this.iTotalCPUTime = value; }
    }
    public override long OwnCPUTime {
      get { return this.iOwnCPUTime; }
      set { this.iOwnCPUTime = value; }
    }
    public override long LastCPUTime {
      get { return this.iLastCPUTime; }
      set { this.iLastCPUTime = value; }
    }
    public override long LastCPUChildEndTime {
      get { return this.iLastCPUChildEndTime; }
      set { this.iLastCPUChildEndTime = value; }
    }
    public long LastEnterPosition {
      get { return this.iLastEnterPosition; }
      set { this.iLastEnterPosition = value; }
    }
    public uint LastNumberOfFilteredProfilerOverheadMinCalls { get { return iLastNumberOfFilteredProfilerOverheadMinCalls; } set { iLastNumberOfFilteredProfilerOverheadMinCalls = value; } }
    public uint LastNumberOfCPUProfilerOverheadMinCalls { get { return iLastNumberOfCPUProfilerOverheadMinCalls; } set { iLastNumberOfCPUProfilerOverheadMinCalls = value; } }

    /// <summary>
    /// Each new node shares this node's Summary, so IDs come from one counter per summary.
    /// </summary>
    internal override FunctionInfo CreateNode() {
      ProfileNode retval = new ProfileNode();
      retval.Summary = this.Summary;
      // Incrementing before assigning means the first created node gets an ID one above the
      // starting CurrentID.
      this.Summary.CurrentID = this.Summary.CurrentID + 1; // Ensures that each node gets a unique id
      retval.ID = this.Summary.CurrentID;
      return retval;
    }

    /// <summary>
    /// Each range is checked only when it has a bound, and the first failed bound returns false at
    /// once, so ret never reaches the final return as false. Example: with OwnCPUTime 6000,
    /// ClockFrequency 1000 and an own-time minimum of 10, 6.0 &lt; 10 and the node is rejected.
    /// </summary>
    protected override bool MatchesFilter(ProfileFilterEntry inProfileFilter) {
      bool ret = true;

      if (inProfileFilter.TotalCPUTime.HasMinimum || inProfileFilter.TotalCPUTime.HasMaximum) {
        // Raw CPU time is divided by the summary's ClockFrequency before the comparison, so filter
        // bounds are in that converted unit.
        double totalCpuMs = ((double)this.TotalCPUTime) / (double)this.Summary.ClockFrequency;

        if (inProfileFilter.TotalCPUTime.HasMinimum) {
          ret &= ((totalCpuMs >= inProfileFilter.TotalCPUTime.Minimum));
          if (!ret) {
            return false;
          }
        }
        if (inProfileFilter.TotalCPUTime.HasMaximum) {
          ret &= ((totalCpuMs <= inProfileFilter.TotalCPUTime.Maximum));
          if (!ret) {
            return false;
          }
        }
      }

      if (inProfileFilter.OwnCPUTime.HasMinimum || inProfileFilter.OwnCPUTime.HasMaximum) {
        double ownCpuMs = ((double)this.OwnCPUTime) / (double)this.Summary.ClockFrequency;

        if (inProfileFilter.OwnCPUTime.HasMinimum) {
          ret &= ((ownCpuMs >= inProfileFilter.OwnCPUTime.Minimum));
          if (!ret) {
            return false;
          }
        }
        if (inProfileFilter.OwnCPUTime.HasMaximum) {
          ret &= ((ownCpuMs <= inProfileFilter.OwnCPUTime.Maximum));
          if (!ret) {
            return false;
          }
        }
      }
      return true;
    }

    protected override long CPUProfilerOverheadTime {
      get {
        ulong countMinCalls = this.LastNumberOfCPUProfilerOverheadMinCalls; 
        ProfilerOverhead overhead = this.Summary.Overhead;

        var retval = ((long)countMinCalls) * overhead.GetCPUTimeOverhead;

        return retval;
      }
    }

    internal override void AddCPUTimeOverhead(long cpuTime) {
      base.AddCPUTimeOverhead(cpuTime);

      // Converts a block of CPU time into whole overhead units. Example: cpuTime 1000 with
      // GetCPUTimeOverhead 250 adds 4. GetCPUTimeOverhead must be non-zero for this division.
      this.LastNumberOfCPUProfilerOverheadMinCalls += ((uint)(cpuTime / Summary.Overhead.GetCPUTimeOverhead));
    }
    /// <summary>
    /// Adds one overhead unit to this node's counter, which later feeds CPUProfilerOverheadTime and
    /// the parent's roll-up.
    /// </summary>
    internal override void IncrementCallCount() {
      {
        uint _expression = this.LastNumberOfCPUProfilerOverheadMinCalls;
        this.LastNumberOfCPUProfilerOverheadMinCalls = _expression + 1;
      }
    }

    public override void OnEnter(TraceEntry aResult, CpuTimeEventManager aEventManager, ClockTimeLineEventWriter aWriter) {
      base.OnEnter(aResult, aEventManager, aWriter);

      // The counters are per call and are cleared before any ancestor is charged below.
      this.LastNumberOfFilteredProfilerOverheadMinCalls = 0;
      this.LastNumberOfCPUProfilerOverheadMinCalls = 0;
      this.LastCPUTime = aResult.RawData_CPUTime;
      this.LastEnterPosition = aResult.RawData_EnterPosition;

      ProfileTrace.TraceType traceType = this.Summary.CpuTraceType;
      switch (traceType) {
        case ProfileTrace.TraceType.Instrumented:
          if (aResult.RawData_CPUTime > 0) {
            // One clock reading of overhead is taken from both this node's and the parent's
            // temporary own time.
            this.ClockTempOwnTime -= this.Summary.TheCPUClockOverhead;
            // Some items require the last child end time so we can compensate for it in the total
            this.LastCPUChildEndTime = aResult.RawData_CPUTime;
            this.HasCPUChildTime = true;

            FunctionInfo parent = this.Parent;
            if (parent != null) {
              parent.IncrementCallCount();
              parent.ClockTempOwnTime -= this.Summary.TheCPUClockOverhead;
            }

            {
              FunctionInfo lastItem = this.LastCPUTimeItem;
              if (lastItem != null) {
                // Time since the ancestor's last child ended is charged to that ancestor as its
                // own time. Example: end 1000, now 1500, TheCPUClockOverhead 20, HalfExclusiveTime
                // 5 gives 475 before the overlap and blackbox deductions.
                long addedTime = (aResult.RawData_CPUTime - lastItem.LastCPUChildEndTime);
                addedTime -= this.Summary.TheCPUClockOverhead;
                addedTime -= this.Summary.HalfExclusiveTime;

                long adjustOverheadForCPUInside = TraceEntry.Reader.SumOverlap2(lastItem.LastCPUChildEndTime, aResult.RawData_CPUTime);
                // The overlap is measured against the old end time first. The end time is then
                // moved forward, so the next child charges the ancestor only from this point.
                lastItem.LastCPUChildEndTime = aResult.RawData_CPUTime;
                if (adjustOverheadForCPUInside > 0) {
                  addedTime -= adjustOverheadForCPUInside;
                }

                if (aResult.RawData_ProfilerOverHead > 0) {
                  addedTime -= (((long)aResult.RawData_ProfilerOverHead) *
                      this.Summary.BlackboxChildTime);
                }

                lastItem.OwnCPUTime += addedTime;
                ProfileNode lastProfileNode = lastItem as ProfileNode;
                long lastEnterPosition = 0;
                if (lastProfileNode != null) {
                  lastEnterPosition = lastProfileNode.LastEnterPosition;
                }
                this.UpdateCPU_AddLinegraphEntry(traceType, lastProfileNode, aResult, addedTime, addedTime, aEventManager, lastEnterPosition);
              }
            }
          } else {
            // The last entry was skipped because of the minimum time, count it there
            ProfileNode lastProfileNode2 = this.LastCPUTimeItem as ProfileNode;
            if (lastProfileNode2 != null) {
              lastProfileNode2.LastNumberOfFilteredProfilerOverheadMinCalls++;
            }
            this.LastCPUChildEndTime = 0;
            this.HasCPUChildTime = false;
          }
          break;
        case ProfileTrace.TraceType.Sampled:
          if (aResult.RawData_CPUTime > 0) {
            this.ClockPartial(aResult, 0, 0, aEventManager);
          }
          break;
      }
    }


    protected override void OnExit(TraceEntry aResult, long aClockOverhead, long aCPUChildEndTime, long aTotalCPU, long aParentEndTime, CpuTimeEventManager aEventManager) {
      long aTimeStamp = aResult.RawData_CPUTime;
      int switchstate = 0;
      // The full path runs when both timestamps are present or the trace is instrumented. A
      // sampled trace with a missing timestamp clears LastCPUTime and takes the partial path.
      if (this.LastCPUTime != 0 && aTimeStamp != 0) {
        switchstate = 2;
      } else if (this.Summary.CpuTraceType == ProfileTrace.TraceType.Instrumented) {
        switchstate = 2;
      } else {
        switchstate = 1;
        this.LastCPUTime = 0;
      }

      if (switchstate == 2) {
        this.ClockFull(aResult, aClockOverhead, aCPUChildEndTime, aTotalCPU, aEventManager);
      } else {
        this.ClockPartial(aResult, aTotalCPU, aParentEndTime, aEventManager);
      }
    }

    /// <summary>
    /// Closes an instrumented interval. In both branches this node's overhead count is added to the
    /// parent, and the open ancestor's child state is updated. Totals change only when both the
    /// entry and exit timestamps exist.
    /// </summary>
    void ClockFull(TraceEntry aResult, long aClockOverhead, long aCPUChildEndTime, long aTotalCPU, CpuTimeEventManager aEventManager) {
      ProfileTrace.TraceType traceType = ProfileTrace.TraceType.Instrumented;
      if (aResult.RawData_CPUTime == 0) {
        ProfileNode lastCPUTimeItem = this.LastCPUTimeItem as ProfileNode;
        ProfileNode parentItem = this.Parent as ProfileNode;
        if (parentItem != null) {
          parentItem.LastNumberOfCPUProfilerOverheadMinCalls += LastNumberOfCPUProfilerOverheadMinCalls;
        }

        if (lastCPUTimeItem != null) {
          lastCPUTimeItem.LastNumberOfFilteredProfilerOverheadMinCalls++;
          lastCPUTimeItem.HasCPUChildTime = false;
        }
      } else {
        ProfileNode parentItem = this.Parent as ProfileNode;
        if (parentItem != null) {
          parentItem.LastNumberOfCPUProfilerOverheadMinCalls += LastNumberOfCPUProfilerOverheadMinCalls;
        }


        ProfileNode lastCPUTimeItem = this.LastCPUTimeItem as ProfileNode;
        if (lastCPUTimeItem != null) {
          // Advancing the ancestor's child end to now stops the ancestor's own time from also
          // counting this child's span.
          lastCPUTimeItem.LastCPUChildEndTime = aResult.RawData_CPUTime;
          lastCPUTimeItem.HasCPUChildTime = true;
        }

        {
          long addedTime_CPU = aResult.RawData_CPUTime - this.LastCPUTime;

          // This check comes after the parent roll-up and the ancestor update, so those still
          // happen when there was no entry timestamp.
          if (this.LastCPUTime == 0) {
            return;
          }
          // Example: LastCPUTime 100, now 600, aClockOverhead 10 adds 490 to TotalCPUTime.
          addedTime_CPU -= aClockOverhead;

          // Clearing LastCPUTime makes LastCPUTimeItem on later nodes skip this node.
          this.LastCPUTime = 0;

          this.TotalCPUTime += addedTime_CPU;

          // Own time is measured from the last child's end, less the caller-supplied child end
          // time and the filtered-children allowance.
          long addedTime_OWN = aResult.RawData_CPUTime - this.LastCPUChildEndTime;

          addedTime_OWN -= aCPUChildEndTime;

          addedTime_OWN -= (long)(LastNumberOfFilteredProfilerOverheadMinCalls) *
            this.Summary.HalfExclusiveTime;

          this.OwnCPUTime += addedTime_OWN;
          this.LastCPUChildEndTime = 0;

          {
            ProfileNode parentItem2 = this;
            long lastEnterPosition = 0;
            if (parentItem2 != null) {
              lastEnterPosition = parentItem2.LastEnterPosition;
            }
            this.UpdateCPU_AddLinegraphEntry(traceType, parentItem2, aResult, addedTime_OWN, aTotalCPU, aEventManager, lastEnterPosition);
          }
        }
      }
    }

    /// <summary>
    /// Handles sampled CPU time. A zero reading does nothing. When the reading is past the parent's
    /// end and aTotalCPU is 0, the whole reading goes to an ancestor chosen by
    /// FindDeepestMostInterestingValue; otherwise it goes to this node.
    /// </summary>
    void ClockPartial(TraceEntry aResult, long aTotalCPU, long aParentEndTime, CpuTimeEventManager aEventManager) {

      ProfileTrace.TraceType traceType = ProfileTrace.TraceType.Sampled;
      if (aResult.RawData_CPUTime == 0) {
        return;
      }

      this.LastCPUTime = 0;

      long addedTime_CPU = aResult.RawData_CPUTime - aParentEndTime;

      if (addedTime_CPU > 0) {
        FunctionInfo tt = this;
        if (aTotalCPU == 0) {
          tt = this.FindDeepestMostInterestingValue(traceType, aResult.StartTicks, aResult.RawData_CPUTime);
          tt.IncrementCallCount();
        }
        if (tt != null) {
          // The whole raw reading is added, not the difference computed above.
          tt.OwnCPUTime += aResult.RawData_CPUTime;
        }
      } else {
        IncrementCallCount();
        if (aResult.RawData_CPUTime > 0) {
          this.OwnCPUTime += aResult.RawData_CPUTime;
        }
      }

      {
        ProfileNode parentItem = this;
        long lastEnterPosition = 0;
        if (parentItem != null) {
          lastEnterPosition = parentItem.LastEnterPosition;
        }
        this.UpdateCPU_AddLinegraphEntry(traceType, this, aResult, aResult.RawData_CPUTime, aTotalCPU, aEventManager, lastEnterPosition);
      }

    }

    void UpdateCPU_AddLinegraphEntry(ProfileTrace.TraceType aTraceType, ProfileNode resultTallyProfileItem, TraceEntry aResult, long aOwnCPU, long aTotalCPU, CpuTimeEventManager aEventManager, long aEnterPosition) {
      // Zero-length slices and a missing event manager produce no sample.
      if (aOwnCPU == 0 || aEventManager == null) {
        return;
      }

      {
        var rule = new ProfileSample();
        rule.ThreadId = aResult.ThreadId;
        rule.StartTicks = aResult.StartTicks;
        // Sample start is made relative to the summary's start ticks.
        rule.StartTicks -= Summary.StartTicks;
        rule.EndPosition = aResult.RawData_EnterPosition;
        rule.StartPosition = aEnterPosition;
        rule.MarkerId = ProfileMarker.Id;
        // If own time exceeds total and total is 0, the marker comes from the chosen ancestor. If
        // total is non-zero, it stays this node's marker. Otherwise the tally item's marker is
        // used, e.g. own 475 with total 475.
        if (aOwnCPU > aTotalCPU) {
          if (aTotalCPU == 0) {
            rule.MarkerId = FindDeepestMostInterestingValue(aTraceType, aResult.StartTicks, aOwnCPU).ProfileMarker.Id;
          }
          rule.Duration = aOwnCPU;
          aEventManager.AddSample(rule);
        } else {
          rule.MarkerId = resultTallyProfileItem.ProfileMarker.Id;
          rule.Duration = aOwnCPU;
          aEventManager.AddSample(rule);
        }
      }
    }

    /// <summary>
    /// Non-sampled traces stay on this node. Sampled traces climb at least one level and keep
    /// climbing while the ancestor's last start lies within aNextTimeDiff of aCurrentLogging.
    /// Example: current 10000, diff 300, parent started 9800 (continue), grandparent 9000 (stop)
    /// returns the grandparent. The root is returned if reached, and so is this node when it has no
    /// parent.
    /// </summary>
    FunctionInfo FindDeepestMostInterestingValue(ProfileTrace.TraceType aTraceType, long aCurrentLogging, long aNextTimeDiff) {
      if (aTraceType != ProfileTrace.TraceType.Sampled) {
        return this;
      } else {
        FunctionInfo item = this;
        do {
          if (item.Parent == null) {
            return item;
          }
          item = item.Parent;
        }
        while ((aCurrentLogging - item.RawData_LastStartTime) <= aNextTimeDiff);
        return item;
      }
    }

    /// <summary>
    /// The nearest ancestor whose LastCPUTime is non-zero, meaning it still has an open CPU
    /// interval. Returns null when there is no parent or no ancestor qualifies.
    /// </summary>
    FunctionInfo LastCPUTimeItem {
      get {
        FunctionInfo parent = this.Parent;
        if (parent != null) {
          while (parent.LastCPUTime == 0) {
            parent = parent.Parent;
            if (parent == null) {
              return null;
            }
          }
        }
        return parent;
      }
    }


  } // ProfileNode

}
