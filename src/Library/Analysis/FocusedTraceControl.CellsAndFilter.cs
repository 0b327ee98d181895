/*
 * Fills the cells of a virtual call tree from CallTreeNode profile data, sorts node lists by the
 * active sort column, delays filter-text changes into a single row refresh, and rebuilds
 * per-function record caches when the data source is replaced. OnGetCellData uses the first child
 * of the tree's root row as the reference node for most percentage columns. A filter edit restarts
 * a timer, and its tick calls RefreshRows. RefreshRows refreshes every inner ProfileTreeBase and,
 * unless the instant-filter path is taken, recomputes matchingFunctionIds through
 * UpdateMatchingFunctions and MatchesFilter. Assigning DataSource rebuilds Records and
 * RecordsByKey and may offer an optimization hint that switches on instant filtering and refreshes
 * the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer;
using Pelreza.Common;
using Infralution.Controls.VirtualTree;
using System.Threading;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;

namespace Analysis
{
    internal sealed partial class FocusedTraceControl
    {
        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            // Both the odd and the even row style are set, because either one may be used for this
            // row.
            e.CellData.OddStyle.CompatibleTextRendering = false;
            e.CellData.EvenStyle.CompatibleTextRendering = false;

            // Rows whose item is not a CallTreeNode get no value and skip ApplyCellStyle.
            CallTreeNode data = e.Row.Item as CallTreeNode;
            if (data == null)
                return;

            // Reference node for the call, own-delta, total and total-delta percentage columns;
            // each of them divides the row's counter by this node's counter.
            CallTreeNode rootData = e.Row.Tree.RootRow.ChildItems[0] as CallTreeNode;

            // handled is set for level-1 rows in the by-thread view and for ThreadProfileNode
            // items. Those rows get the default style, and the total, total-delta,
            // total-delta-percentage and average time cells are left blank for them, while the
            // call and own-time columns are still filled.
            bool handled = false;
            if (e.Row.Level == 1 && showByThread)
            {
                host.CommonTools.SetDefaultCellStyle(e);
                handled = true;
            }
            if (data is ThreadProfileNode)
            {
                host.CommonTools.SetDefaultCellStyle(e);
                handled = true;
            }

            switch (e.Column.Name)
            {
                case "columnFunction":
                    // Level-1 rows and parallel-path rows return right after setting their label,
                    // so ApplyCellStyle at the end of the method is not reached for them.
                    if (e.Row.Level == 1)
                    {
                        e.CellData.Value = "<All>";
                        return;
                    }
                    if (data is ParallelPathNode)
                    {
                        // The thread label is looked up by passing the thread id to
                        // GetFunctionNameById.
                        e.CellData.Value = "<Thread " + host.GetFunctionNameById(data.ThreadId) + ">";
                        return;
                    }
                    var functionInfo = data.LocatorInfo.FunctionInfo;
                    // Function info is resolved from host.FunctionInfoMap on first paint and
                    // stored back on LocatorInfo, so later paints skip the lookup; if the id is
                    // not in the map the cell stays empty and the lookup is tried again next time.
                    if (functionInfo == null)
                    {
                        host.FunctionInfoMap.TryGetValue(data.FunctionId, out functionInfo);
                        data.LocatorInfo.FunctionInfo = functionInfo;
                    }
                    if (functionInfo != null)
                    {
                        e.CellData.Value = functionInfo.MethodNameWithArgs;
                        host.CommonTools.AssignSourceLineColorToCellData(e, functionInfo);
                    }
                    break;
                case "columnPerformancePrefix":
                    CommonTools.AssignPerformancePrefixColorToCellData(e);
                    break;
                case "columnThread":
                    // Thread id 0 is shown as "<All>" instead of being looked up by name.
                    if (data.ThreadId == 0)
                        e.CellData.Value = "<All>";
                    else
                        e.CellData.Value = host.GetFunctionNameById(data.ThreadId);
                    break;
                case "columnNumberOfCalls":
                    // The "N0" format adds group separators and no decimals, so 1234567 calls show
                    // as 1,234,567 in an en-US culture.
                    e.CellData.Value = data.NumberOfCalls.ToString("N0");
                    break;
                case "columnDeltaNumberOfCalls":
                    long deltaCalls = data.NumberOfCallsDelta;
                    e.CellData.Value = deltaCalls.ToString("N0");
                    // The signed delta is passed along with the text so ApplyValueStyle can style
                    // the cell from the number itself.
                    ApplyValueStyle(e.CellData, deltaCalls);
                    break;
                case "columnDeltaNumberOfCallsPercentage":
                    double deltaCallsPercentage = data.NumberOfCallsDeltaPercent;
                    e.CellData.Value = deltaCallsPercentage.ToString("N2");
                    ApplyValueStyle(e.CellData, deltaCallsPercentage);
                    break;
                case "columnNumberOfCalls2TotalCalls":
                    long anotherRootCalls = rootData.NumberOfCalls;
                    double callsDBL = data.NumberOfCalls;
                    // Example: a node with 250 calls under a reference node with 1,000 calls gives
                    // Math.Round(25.0) = 25; the integer is kept as the cell value and its text is
                    // hidden.
                    double call2totalCalls = Math.Round((100 * callsDBL) / anotherRootCalls, 0);
                    e.CellData.Value = (int)call2totalCalls;
                    e.CellData.ShowText = false;
                    break;
                case "columnDeltaNumberOfCalls2TotalCalls":
                    long anotherRootMaxCalls = rootData.NumberOfCallsDelta;
                    double callsMaxDBL = data.NumberOfCallsDelta;
                    double call2maxCalls = Math.Round((100 * callsMaxDBL) / anotherRootMaxCalls, 0);
                    e.CellData.Value = (int)call2maxCalls;
                    e.CellData.ShowText = false;
                    break;
                case "columnRecursiveCalls":
                    e.CellData.Value = data.RecursiveCalls.ToString("N0");
                    break;
                case "columnClockOwnTime":
                    // Ticks are divided by ClockSpeed / 1000.0, which also forces floating-point
                    // division; with a ClockSpeed of 2,000,000 and 6,000 own ticks the cell reads
                    // 3.00.
                    double ownClockTime = data.ClockTimeOwn / (host.ClockSpeed / 1000.0);
                    e.CellData.Value = ownClockTime.ToString("N2");
                    break;
                case "columnClockOwnTime2Runtime":
                    // This column measures own time against the span from host.LastClearTime to
                    // host.NowTime rather than against the reference node: 500 own ticks over a
                    // 2,000-tick span gives 25.
                    long runTime = host.NowTime - host.LastClearTime;
                    double local = data.ClockTimeOwn;
                    double clockOwnTime2RunTime = Math.Round((100 * local) / runTime, 0);
                    e.CellData.Value = (int)clockOwnTime2RunTime;
                    e.CellData.ShowText = false;
                    break;
                case "columnDeltaClockOwnTime":
                    double deltaOwnClockTime = data.ClockTimeOwnDelta / (host.ClockSpeed / 1000.0);

                    e.CellData.Value = deltaOwnClockTime.ToString("N2");
                    ApplyValueStyle(e.CellData, deltaOwnClockTime);
                    break;
                case "columnDeltaClockOwnTimePercentage":
                    double deltaOwnClockTimePercentage = data.ClockTimeOwnDeltaPercent;

                    e.CellData.Value = deltaOwnClockTimePercentage.ToString("N2");
                    ApplyValueStyle(e.CellData, deltaOwnClockTimePercentage);
                    break;
                case "columnDeltaClockOwnTime2DeltaRuntime":
                    long anotherDeltaRoot = rootData.ClockTimeOwnDelta;
                    double deltaLocal = data.ClockTimeOwnDelta;
                    double clockDeltaOwn2DeltaRunTime = Math.Round((100 * deltaLocal) / anotherDeltaRoot, 0);
                    e.CellData.Value = (int)clockDeltaOwn2DeltaRunTime;
                    e.CellData.ShowText = false;
                    break;
                case "columnClockTotalTime":
                    if (!handled)
                    {
                        double totalClockTime = data.ClockTimeTotal / (host.ClockSpeed / 1000.0);
                        e.CellData.Value = totalClockTime.ToString("N2");
                    }
                    break;
                case "columnClockTotalTime2Runtime":
                    // The total-time percentage divides by the root's total time.
                    long totalTimeRuntime = rootData.ClockTimeTotal;
                    // Casting to double before multiplying by 100 keeps the fraction and keeps the
                    // product out of long arithmetic.
                    double clockTotalTime2RunTime = Math.Round((100 * (double)data.ClockTimeTotal) / totalTimeRuntime, 0);
                    e.CellData.Value = (int)clockTotalTime2RunTime;
                    e.CellData.ShowText = false;
                    break;
                case "columnDeltaClockTotalTime":
                    if (!handled)
                    {
                        double deltaClockTotalTime = data.ClockTimeTotalDelta / (host.ClockSpeed / 1000.0);
                        e.CellData.Value = deltaClockTotalTime.ToString("N2");
                        ApplyValueStyle(e.CellData, deltaClockTotalTime);
                    }
                    break;
                case "columnDeltaClockTotalTimePercentage":
                    if (!handled)
                    {
                        double deltaClockTotalTimePercentage = data.ClockTimeTotalDeltaPercent;
                        e.CellData.Value = deltaClockTotalTimePercentage.ToString("N2");
                        ApplyValueStyle(e.CellData, deltaClockTotalTimePercentage);
                    }
                    break;
                case "columnDeltaClockTotalTime2DeltaRuntime":
                    // Measured against the reference node's total-time delta, not against a
                    // wall-clock span.
                    long anotherDeltaTotalClockRoot = rootData.ClockTimeTotalDelta;
                    double deltaTotalLocal = data.ClockTimeTotalDelta;
                    double clockDeltaTotal2DeltaRunTime = Math.Round((100 * deltaTotalLocal) / anotherDeltaTotalClockRoot, 0);
                    e.CellData.Value = (int)clockDeltaTotal2DeltaRunTime;
                    e.CellData.ShowText = false;
                    break;
                case "columnClockAvgTimeTotal":
                    if (!handled)
                    {
                        double avgClockTimeTotal = data.AverageClockTime / (host.ClockSpeed / 1000.0);

                        e.CellData.Value = avgClockTimeTotal.ToString("N2");
                    }
                    break;
            }

            // Style is applied only when a parent view is attached.
            if (this.parentView != null)
                ApplyCellStyle(e, data);

        }

        /// <summary>
        /// Sorts the list in place by the named column; any column not listed leaves the order
        /// unchanged, and a null list is ignored.
        /// </summary>
        protected void SortRecords(List<CallTreeNode> firstList, string column)
        {
            if (firstList == null)
                return; // nothing to sort...

            // ds is 1 for an ascending sort column and -1 otherwise, and every comparer multiplies
            // its result by it.
            int ds = callTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

            switch (column)
            {
                case "columnNumberOfCalls":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        // The numeric comparers return -1 when the first value is larger, so with
                        // ds = 1 larger values come first: comparing 5 with 9 yields 1, placing 9
                        // before 5; with ds = -1 the order flips to smallest first.
                        return data.NumberOfCalls == data1.NumberOfCalls ? 0
                            : ((data.NumberOfCalls > data1.NumberOfCalls) ? -1 : 1) * ds;
                    });
                    break;
                case "columnDeltaNumberOfCalls":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.NumberOfCallsDelta == data1.NumberOfCallsDelta ? 0
                            : ((data.NumberOfCallsDelta > data1.NumberOfCallsDelta) ? -1 : 1) * ds;
                    });
                    break;
                case "columnRecursiveCalls":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.RecursiveCalls == data1.RecursiveCalls ? 0
                            : ((data.RecursiveCalls > data1.RecursiveCalls) ? -1 : 1) * ds;
                    });
                    break;
                case "columnThread":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.ThreadId == data1.ThreadId ? 0
                            : ((data.ThreadId > data1.ThreadId) ? -1 : 1) * ds;
                    });
                    break;
                case "columnClockOwnTime":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.ClockTimeOwn == data1.ClockTimeOwn ? 0
                            : ((data.ClockTimeOwn > data1.ClockTimeOwn) ? -1 : 1) * ds;

                    });
                    break;
                case "columnDeltaClockOwnTime":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.ClockTimeOwnDelta == data1.ClockTimeOwnDelta ? 0
                            : ((data.ClockTimeOwnDelta > data1.ClockTimeOwnDelta) ? -1 : 1) * ds;
                    });
                    break;
                case "columnClockAvgTimeTotal":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.AverageClockTime == data1.AverageClockTime ? 0
                             : ((data.AverageClockTime > data1.AverageClockTime) ? -1 : 1) * ds;
                    });
                    break;
                case "columnClockTotalTime":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.ClockTimeTotal == data1.ClockTimeTotal ? 0
                             : ((data.ClockTimeTotal > data1.ClockTimeTotal) ? -1 : 1) * ds;
                    });
                    break;
                case "columnDeltaClockTotalTime":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        return data.ClockTimeTotalDelta == data1.ClockTimeTotalDelta ? 0
                             : ((data.ClockTimeTotalDelta > data1.ClockTimeTotalDelta) ? -1 : 1) * ds;
                    });
                    break;
                case "columnFunction":
                    firstList.Sort(delegate(CallTreeNode data, CallTreeNode data1)
                    {
                        // Names are compared with string.Compare in the current culture, where a
                        // null name (no LocatorInfo or FunctionInfo yet) sorts before any text;
                        // unlike the numeric cases, ds = 1 gives A-to-Z order here.
                        return string.Compare(data.LocatorInfo?.FunctionInfo?.MethodNameWithArgs, data1.LocatorInfo?.FunctionInfo?.MethodNameWithArgs, StringComparison.CurrentCulture) * ds;
                    });
                    break;
            }
        }

        /// <summary>
        /// Instant-filter mode is read directly from the toolbar button's Checked state.
        /// </summary>
        public bool IsInstantFilterEnabled { get { return instantFilterButton.Checked; } }

        /// <summary>
        /// Returns true in instant-filter mode and for a filter string that matches everything;
        /// otherwise it lowercases both the filter and the method name without arguments and hands
        /// them to Utility.IsMatch. A null functionInfo never matches.
        /// </summary>
        protected bool MatchesFilter(FunctionInfo functionInfo, string filterString, bool exactmatch = false)
        {
            if (IsInstantFilterEnabled)
                return true;

            if (CommonTools.CheckIfFilterStringMatchesAll(filterString))
                return true;

            filterString = filterString?.ToLower();

            return functionInfo != null ? Utility.IsMatch(filterString, functionInfo.MethodNameWithoutArgs.ToLower()) : false;
        }

        protected void OnFilterTextChanged(object sender, EventArgs e)
        {
            // Highlighting follows each keystroke at once, while the row refresh waits for the
            // timer.
            HighlightText = PerformanceEventsFilter.Text;
            callTree.HighlightText = HighlightText;

            // Each change stops and disposes the previous timer, so only the last edit within the
            // interval reaches OnFilterTimerTick.
            if (filterTimer != null)
            {
                filterTimer.Stop();
                filterTimer.Dispose();
            }

            // 100 ms in instant-filter mode, 500 ms otherwise.
            filterTimer = new System.Windows.Forms.Timer()
            {
                Interval = this.IsInstantFilterEnabled ? 100 : 500
            };

            filterTimer.Tick += new EventHandler(OnFilterTimerTick);
            filterTimer.Start();
        }

        protected void OnFilterTimerTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per edit burst.
            filterTimer.Stop();
            // A null sender sends RefreshRows down the view-only branch when instant filtering is
            // on.
            RefreshRows(null, null);
        }

        private void RefreshRows(object sender, EventArgs e)
        {
            try
            {
                host?.ProgressIndicator?.BeginWait(this);
                // Only instant mode with a null sender refreshes the views alone; every other call
                // reloads the filtered data of each inner tree and then rebuilds
                // matchingFunctionIds.
                if (this.IsInstantFilterEnabled && sender == null)
                {
                    InnerControls.OfType<ProfileTreeBase>().ToList().ForEach(x => x.RefreshDataViewAfterFilteringDataSource());
                }
                else
                {
                    InnerControls.OfType<ProfileTreeBase>().ToList().ForEach(x => x.RefreshDataAfterFilteringDataSource());

                    UpdateMatchingFunctions();
                }
            }
            finally
            {
                // EndWait sits in finally so the wait indicator is released even if a refresh
                // throws.
                host?.ProgressIndicator?.EndWait(this);
            }

            // Rows are updated after the wait indicator ends, in both branches.
            callTree.UpdateRows();

        }

        protected void UpdateMatchingFunctions()
        {
            // Queues a work item that only decrements the counter, then polls until it has run,
            // sleeping UiHelper.UISleepCheckRate per pass and pumping messages with DoEvents when
            // already on the UI thread.
            int numberOfTasks = 1;
            var res = ThreadPool.QueueUserWorkItem(x =>
            {
                numberOfTasks--;
            });

            bool invoked = this.InvokeRequired;
            while (numberOfTasks > 0)
            {
                // The wait also ends early on connector shutdown or when the host is disposed; the
                // filter set below is computed either way.
                if (RtaConnector.IsShuttingDown)
                    break;

                if (host.WasDisposed)
                    break;

                if (!invoked)
                    Application.DoEvents();

                Thread.Sleep(UiHelper.UISleepCheckRate);
            }

            // The filter text is taken from the PerformanceEventsFilter control after
            // CleanupFilterString processes it.
            var filterString = host.CommonTools.CleanupFilterString(PerformanceEventsFilter);

            // matchingFunctionIds is null when nothing is to be excluded: in instant-filter mode
            // and for a filter that matches everything. Otherwise it holds the key of each
            // FunctionInfoMap entry that MatchesFilter accepts.
            if (!IsInstantFilterEnabled)
            {
                filterString = filterString?.ToLower();

                if (!CommonTools.CheckIfFilterStringMatchesAll(filterString))
                {
                    matchingFunctionIds = new HashSet<long>();
                    foreach (var kvp in host.FunctionInfoMap)
                    {
                        if (MatchesFilter(kvp.Value, filterString))
                            matchingFunctionIds.Add(kvp.Key);
                    }
                }
                else
                    matchingFunctionIds = null;
            }
            else
                matchingFunctionIds = null;
        }

        /// <summary>
        /// Setting null clears the records but keeps base.DataSource. Assigning the same list again
        /// is a no-op while records are present, so caches are not rebuilt.
        /// </summary>
        public override List<PerformanceData> DataSource
        {
            get { return base.DataSource; }
            internal set
            {
                if (value == null)
                {
                    Records = null;
                    RecordsByKey = null;
                    return;
                }

                if (base.DataSource == value && Records != null)
                    return;

                base.DataSource = value;
                // The by-thread root cache is built from the previous data, so it is cleared
                // whenever a new list is taken.
                byThreadRootCache = null;

                // For records with FunctionIDs 7, 7 and 9, Records keeps two entries (the first 7
                // and the 9) and RecordsByKey maps 7 to both 7-records and 9 to one.
                Records = DistinctRecordsByKey(value);
                RecordsByKey = BuildRecordsByKey(value);

                var dockContent = this.FindForm() as WeifenLuo.WinFormsUI.Docking.DockContent;
                // The caches are rebuilt whatever the form state, but the optimization hint is
                // considered only when the hosting DockContent is activated or is its panel's
                // active document.
                if (dockContent == null || (!dockContent.IsActivated && dockContent.DockPanel.ActiveDocument != dockContent))
                    return;

                // The threshold option is a percent, so a setting of 20 becomes 0.2 and a ratio of
                // 0.35 shows the hint.
                var dof = BuildOptimizedFilter(true);
                if (host.Options.PerformanceShowRecordingOptimizationWarning)
                {
                    if (dof.OptimizationRatio > host.Options.PerformanceThresholdOptimizationWarningPercent / 100.0)
                    {
                        var replayDataReady = dof;

                        // The first delegate starts a progress cycle, turns on instant filtering,
                        // stops the host cycle and refreshes rows; the second activates this
                        // control's dock content.
                        host.JobDispatcher.ShowOptimizationHint(replayDataReady,
                            delegate
                            {
                                if (host.ProgressIndicator != null)
                                    host.ProgressIndicator.StartCycle("Collecting missed performance data...");

                                // Instant filtering is switched on before the cycle is stopped and
                                // the rows are refreshed, so RefreshRows runs in instant
                                // mode.
                                instantFilterButton.Checked = true;

                                host.StopCycle();
                                this.RefreshRows(null, EventArgs.Empty);

                            },
                            delegate
                            {
                                dockContent.Activate();
                            });
                    }
                }
            }
        }

        /// <summary>
        /// GroupBy keeps keys in first-appearance order and First takes the earliest record of each
        /// group, so the result keeps input order.
        /// </summary>
        private List<PerformanceData> DistinctRecordsByKey(List<PerformanceData> entries)
        {
            return entries.GroupBy(x => x.FunctionID).Select(x => x.Select(y => y).First()).ToList();
        }

        private Dictionary<long, List<PerformanceData>> BuildRecordsByKey(List<PerformanceData> entries)
        {
            // A null list yields null here, but the DataSource setter returns before calling this
            // with null.
            if (entries == null)
                return null;

            return entries.GroupBy(x => x.FunctionID).ToDictionary(x => x.Key, x => x.Select(y => y).ToList());
        }

        /// <summary>
        /// Any recording change exports the recording filter, passing true.
        /// </summary>
        private void OnRecordingChanged(object sender, EventArgs e)
        {
            ExportRecordingFilter(true);
        }
    }
}
