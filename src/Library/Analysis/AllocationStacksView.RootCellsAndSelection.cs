/*
 * Fills the cells of the root-site tree with per-root counts, warning icons and allocation times,
 * and keeps the summary and allocation-stack trees in step with the selection. GetRootCellData
 * runs once per cell. It turns the stat's ages into attach-relative millisecond offsets and adds
 * them to the timestamp of the last "Attach" user mark. The GC-root cell is filled on a
 * thread-pool worker while the calling thread waits for it. UpdateTreeSelection and
 * RebuildAllocationStacks share currentRootNode, lastStackNodes, markedTimes and the detailsTab
 * placement, and both reset stacksTree before repopulating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// Cell-data callback for root rows; rows whose item is not an IRootSiteStat are left
        /// untouched.
        /// </summary>
        private void GetRootCellData(object sender, GetCellDataEventArgs args)
        {
            IRootSiteStat stat = args.Row.Item as IRootSiteStat;
            if (stat == null)
            {
                return;
            }

            // Each age goes first through GetRelativeTimeToLastSnapshot and then through
            // GetRelativeTimeToAttachTime, giving an offset in milliseconds from attach.
            int minAgeOffset = host.UserEventMarksProvider.GetRelativeTimeToAttachTime(
                host.UserEventMarksProvider.GetRelativeTimeToLastSnapshot(stat.MinAge));
            int maxAgeOffset = host.UserEventMarksProvider.GetRelativeTimeToAttachTime(
                host.UserEventMarksProvider.GetRelativeTimeToLastSnapshot(stat.MaxAge));
            // The average is the integer quotient SumAge / Count, taken in long arithmetic and
            // then cast to int; for example SumAge 3000 and Count 4 give 750.
            int avgAgeOffset = host.UserEventMarksProvider.GetRelativeTimeToAttachTime(
                host.UserEventMarksProvider.GetRelativeTimeToLastSnapshot((int)(
                    stat.SumAge / (long)stat.Count)));
            UserMarkInfo attachMark =
                host.UserEventMarksProvider.GetLastByType("Attach");
            // If no "Attach" mark exists, the absolute times stay DateTime.MinValue, so the
            // absolute-time columns show midnight instead of a real clock time.
            DateTime maxAgeTime = DateTime.MinValue;
            DateTime minAgeTime = DateTime.MinValue;
            DateTime avgAgeTime = DateTime.MinValue;
            if (attachMark != null)
            {
                maxAgeTime = attachMark.TimeStamp.AddMilliseconds(maxAgeOffset);
                minAgeTime = attachMark.TimeStamp.AddMilliseconds(minAgeOffset);
                avgAgeTime = attachMark.TimeStamp.AddMilliseconds(avgAgeOffset);
            }

            switch (args.Column.Name)
            {
                case "columnManagedObjectRootPrefix":
                {
                    // The warning icon is shown only when at least one of the three counters is
                    // positive; otherwise the cell stays empty.
                    if (stat.DisposeCount <= 0 && stat.EventHandlerRootedCount <= 0 && stat.PerformanceWarningCount <= 0)
                    {
                        break;
                    }

                    args.CellData.Value = ImageResources.warning;
                    args.CellData.DrawPreviewBorder = false;
                    args.CellData.PreviewSize = new Size(16, 16);
                    args.CellData.ShowPreview = true;
                    args.CellData.ShowText = false;
                    // isFirstLine makes sure a newline is inserted only between tooltip messages,
                    // so DisposeCount 2 and PerformanceWarningCount 1 give two lines and no
                    // leading or trailing break.
                    bool isFirstLine = true;
                    if (stat.DisposeCount > 0)
                    {
                        args.CellData.ToolTip =
                            $"{stat.DisposedObjectsCount} object(s) were disposed and they are still alive (check instances for details).";
                        isFirstLine = false;
                    }

                    if (stat.EventHandlerRootedCount > 0)
                    {
                        if (!isFirstLine)
                        {
                            args.CellData.ToolTip += Environment.NewLine;
                        }

                        args.CellData.ToolTip +=
                            $"{stat.EventHandlerRootedCount} object(s) are only rooted by an EventHandler (check root path).";
                        isFirstLine = false;
                    }

                    if (stat.PerformanceWarningCount > 0)
                    {
                        if (!isFirstLine)
                        {
                            args.CellData.ToolTip += Environment.NewLine;
                        }

                        args.CellData.ToolTip +=
                            $"{stat.PerformanceWarningCount} object(s) with performance warnings (check instances for details).";
                        isFirstLine = false;
                    }

                    // Forces the tooltip to show even though the cell shows only an image and no
                    // text.
                    args.CellData.AlwaysDisplayToolTip = true;
                    break;
                }
                // The GC-root text is produced by RootSiteCellFiller on a thread-pool thread,
                // which writes into the same args that this method received.
                case "columnManagedObjectsGcRoot":
                    RootSiteCellFiller filler = new RootSiteCellFiller
                    {
                        Owner = this,
                        CellArgs = args,
                        Stat = stat
                    };
                    // Done must be false before the work item is queued, or the wait loop below
                    // could exit before the worker has filled the cell.
                    filler.Done = false;
                    ThreadPool.QueueUserWorkItem(filler.FillCell);
                    // Captured once so the loop does not query the handle state on every pass.
                    bool invokeRequired = InvokeRequired;
                    // Blocks until the worker finishes, the connector shuts down or the host is
                    // disposed; in the last two cases the loop returns and the cell may be left
                    // without a value.
                    while (!filler.Done && !RtaConnector.IsShuttingDown &&
                           !host.WasDisposed)
                    {
                        Thread.Sleep(UiHelper.UISleepCheckRate);
                        if (!invokeRequired)
                        {
                            // Pumps the message queue only on the UI thread, so the window keeps
                            // repainting while the worker runs.
                            Application.DoEvents();
                        }
                    }

                    break;
                case "columnManagedObjectRootsSize":
                    args.CellData.Value = stat.Size.ToString("N0");
                    break;
                case "columnManagedObjectRootsCount":
                    args.CellData.Value = stat.Count.ToString("N0");
                    break;
                case "columnManagedObjectRootDisposeCount":
                    args.CellData.Value = stat.DisposeCount.ToString("N0");
                    break;
                case "columnManagedObjectRootDisposedObjectsCount":
                    args.CellData.Value = stat.DisposedObjectsCount.ToString("N0");
                    break;
                case "columnManagedObjectRootEventHandlerRootedCount":
                    args.CellData.Value = stat.EventHandlerRootedCount.ToString("N0");
                    break;
                case "columnManagedObjectsRootNumberOfPerformanceWarnings":
                    args.CellData.Value = stat.PerformanceWarningCount.ToString("N0");
                    break;
                case "columnManagedObjectsRootMinAbsStartTime":
                    // int.MaxValue in MinAge marks a stat without age data, and every time and age
                    // column below is gated on MinAge alone.
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = maxAgeTime.ToString("HH:mm:ss.fff");
                    }

                    break;
                case "columnManagedObjectsRootMaxAbsStartTime":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = minAgeTime.ToString("HH:mm:ss.fff");
                    }

                    break;
                case "columnManagedObjectsRootAvgAbsStartTime":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = avgAgeTime.ToString("HH:mm:ss.fff");
                    }

                    break;
                case "columnManagedObjectsRootMinRelStartTime":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = maxAgeOffset.ToString("N0");
                    }

                    break;
                case "columnManagedObjectsRootMaxRelStartTime":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = minAgeOffset.ToString("N0");
                    }

                    break;
                case "columnManagedObjectsRootAvgRelStartTime":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = avgAgeOffset.ToString("N0");
                    }

                    break;
                case "columnManagedObjectsRootMinAge":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = $"{stat.MinAge:N0}";
                    }

                    break;
                case "columnManagedObjectsRootMaxAge":
                    if (stat.MinAge != int.MaxValue)
                    {
                        args.CellData.Value = $"{stat.MaxAge:N0}";
                    }

                    break;
                case "columnManagedObjectsRootAvgAge":
                    if (stat.MinAge != int.MaxValue)
                    {
                        // Same integer division as avgAgeOffset above, but applied to the raw age,
                        // without the snapshot and attach conversions.
                        args.CellData.Value = (stat.SumAge / stat.Count).ToString("N0");
                    }

                    break;
            }
        }

        /// <summary>
        /// Swaps in a new 250 ms System.Timers.Timer; with the default AutoReset it repeats, and
        /// Elapsed runs on a thread-pool thread rather than the UI thread.
        /// </summary>
        private void RestartModuleRefreshTimer(object sender, EventArgs args)
        {
            refreshTimer2.Dispose();
            refreshTimer2 = new System.Timers.Timer
            {
                Interval = 250.0
            };
            refreshTimer2.Elapsed += OnRefreshTimerElapsed;
            refreshTimer2.Start();
        }

        private void UpdateTreeSelection()
        {
            // With no IRootSiteStat selected, the summary is cleared, and the stacks tree is
            // cleared only while the expand-all button is checked.
            if (!(ModuleTree.SelectedItem is IRootSiteStat))
            {
                SummaryTree.BeginInit();
                SummaryTree.DataSource = null;
                SummaryTree.EndInit();
                if (expandAllButton.Checked)
                {
                    stacksTree.BeginInit();
                    stacksTree.DataSource = null;
                    stacksTree.EndInit();
                }

                return;
            }

            // A missing detailsTab means RebuildAllocationStacks removed it for captured stacks,
            // so the stack view is reset here before the new selection is applied.
            if (host.Options.CaptureManagedAllocationStacks &&
                (allocationData.rootSummary?.Count ?? 0) > 0 &&
                !detailsTabs.Controls.Contains(detailsTab))
            {
                currentRootNode = null;
                stacksTree.BeginInit();
                stacksTree.DataSource = null;
                stacksTree.EndInit();
            }

            // Discards the cached roots so they are not reused for the new selection.
            cachedRoots = null;
            SummaryTree.BeginInit();
            // Every selected item that is an IRootSiteStat goes into the summary, so in a mixed
            // multi-selection all other items are dropped.
            SummaryTree.DataSource = ModuleTree.SelectedItems
                .OfType<IRootSiteStat>().ToList();
            SummaryTree.EndInit();
            RefreshDetails();
        }

        /// <summary>
        /// Rebuilds the allocation-stack tree from the resolver's root buckets, filtered by the
        /// root summary, and marks the matching timestamps on the timeline.
        /// </summary>
        private void RebuildAllocationStacks()
        {
            NodeMergeContext mergeContext = new NodeMergeContext
            {
                Owner = this
            };
            try
            {
                currentRootNode = null;
                lastStackNodes = null;
                currentRootNode = null;
                stacksTree.BeginInit();
                stacksTree.DataSource = null;
                stacksTree.EndInit();
                if (host.Options.CaptureManagedAllocationStacks &&
                    allocationData.rootSummary != null)
                {
                    // The details tab is removed only when stacks are captured and the root
                    // summary has entries.
                    if (allocationData.rootSummary.Count > 0)
                    {
                        detailsTabs.Controls.Remove(detailsTab);
                    }
                }

                mergeContext.nodes = new List<ISimpleNode>();
                // Without resolver roots or a root summary, an empty tree is populated so the view
                // still reaches a consistent state.
                if (analysisSession?.Resolver
                        ?.RootsByType == null ||
                    allocationData?.rootSummary == null)
                {
                    PopulateObjectTree(mergeContext.nodes?.ToList());
                    lastStackNodes = currentRootNode;
                    return;
                }

                // Each bucket from RootsByType is merged into mergeContext.nodes, and the list is
                // copied before enumeration.
                analysisSession.Resolver
                    .RootsByType.ToList().ForEach(mergeContext.AddNodesFromBucket);
                mergeContext.timestamps = new List<DateTime>();
                mergeContext.progress =
                       host.UpdateProgressStart("Calculating allocation stacks...");
                // The finally block closes the progress indicator on every path out of this block,
                // including the early return.
                try
                {
                    FilterContext filter = new FilterContext
                    {
                        context = mergeContext, processed = 0,
                        total = allocationData.rootSummary.Count
                    };
                    if (allocationData.rootSummary == null)
                    {
                        return;
                    }

                    // FilterSnapshotEntry is called once for each summary entry and fills the
                    // excluded set of ulong keys, which IsNotExcluded later checks.
                    filter.excluded = new HashSet<ulong>();
                    allocationData.rootSummary.ToList().ForEach(filter.FilterSnapshotEntry);
                    // Where is deferred, so the exclusion filter is applied only when ToList runs
                    // in the PopulateObjectTree call.
                    IEnumerable<ISimpleNode> filteredNodes = mergeContext.nodes?.Where(filter.IsNotExcluded);
                    // Chart updates are made under ChartSyncObject. HighlightRanges gets the
                    // previous markedTimes before this rebuild's timestamps replace them.
                    lock (host.ChartSyncObject)
                    {
                        host.HighlightRanges(markedTimes, SelectionColor);
                        host.TimelineControl?.AddTimeZones(mergeContext.timestamps, SelectionColor);
                        markedTimes = mergeContext.timestamps;
                    }

                    PopulateObjectTree(filteredNodes?.ToList());
                }
                finally
                {
                    mergeContext.progress.End();
                }

                // Records the node that PopulateObjectTree left in currentRootNode as the last
                // built stack root.
                lastStackNodes = currentRootNode;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing; it can stand wherever an EventHandler is needed but no reaction is wanted.
        /// </summary>
        private void NoOpHandler(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Returns null without a session, the stack id as text when no root site or path exists,
        /// and otherwise the TypeName of the last path entry, or an empty string when that TypeName
        /// is null.
        /// </summary>
        private string GetTypeNameForStack(int stackId)
        {
            if (analysisSession == null)
            {
                return null;
            }

            RootSiteTree rootSite = analysisSession.GetRootSite(stackId);
            if (rootSite == null ||
                rootSite.TypeRefPath.Count == 0)
            {
                return stackId.ToString();
            }

            if (rootSite.TypeRefPath.Count > 1)
            {
                // For a path of three entries, this reads index 2.
                int count = rootSite.TypeRefPath.Count;
                return rootSite.TypeRefPath[count - 1].TypeName ?? "";
            }

            // With exactly one entry, the first entry is also the last, so this gives the same
            // result as the branch above.
            return rootSite.TypeRefPath[0].TypeName ?? "";
        }
    }
}
