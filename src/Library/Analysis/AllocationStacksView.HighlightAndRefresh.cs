/*
 * Highlights the typed text in the summary tree's two main columns, then schedules a delayed
 * refresh through a timer that stops itself on its first tick, clears the cached roots and updates
 * the rows on the view's own thread. RefreshRows chooses between a data-only update and a full row
 * update, and wraps either one in a progress wait on the host. The module tree's child handler
 * filters the root-site statistics shown under its top two levels and sorts them by the active
 * column. For the path column, missing paths are filled on a pool thread while the calling thread
 * polls until the work finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.AttachHelper;

namespace Analysis
{
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// Replacing any pending timer makes rapid edits act as a debounce, so only the last change
        /// refreshes. With fast refresh checked the delay is 100 ms, otherwise 250 ms.
        /// </summary>
        private void ApplyHighlight(object sender, EventArgs e)
        {
            SummaryTree.HighlightColumns.Clear();
            SummaryTree.HighlightColumns.Add(PrimaryColumn.Name);
            SummaryTree.HighlightColumns.Add(SecondaryColumn.Name);
            SummaryTree.HighlightText = highlightTextBox.Text;
            // The old timer is stopped and disposed before a new one is made, so an earlier timer
            // cannot fire a second refresh.
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
                refreshTimer.Dispose();
            }

            refreshTimer = new System.Timers.Timer
            {
                Interval = fastRefreshButton.Checked ? 100 : 250
            };

            // The cast picks this file's handler, not the module tree's ElapsedEventArgs overload.
            refreshTimer.Elapsed += (timer, args) => OnRefreshTimerElapsed(timer, (EventArgs)args);

            refreshTimer.Start();
        }

        /// <summary>
        /// This runs on a timer thread. Clearing cachedRoots forces the roots to be rebuilt on the
        /// next read, and stopping the timer keeps it from ticking again.
        /// </summary>
        private void OnRefreshTimerElapsed(object sender, EventArgs e)
        {
            cachedRoots = null;
            refreshTimer.Stop();
            // A null sender marks this as a timer-driven refresh, which RefreshRows uses to choose
            // the lighter update. The rows are refreshed on the thread that owns the view.
            UiHelper.InvokeSynchronously(this, new System.Action(() => RefreshRows(null, null)));
        }

        /// <summary>
        /// The data-only UpdateRowData is used only when the include filter is checked and the call
        /// came from the timer. Every other case rebuilds the rows with UpdateRows.
        /// </summary>
        private void RefreshRows(object sender, EventArgs e)
        {
            var tree = SummaryTree;
            var session = host;
            if (session != null)
            {
                session.ProgressIndicator?.BeginWait(this);
            }
            try
            {
                if (includeFilterButton.Checked && sender == null)
                {
                    tree.UpdateRowData();
                }
                else
                {
                    tree.UpdateRows();
                }
            }
            catch (Exception)
            {
            }
            // Because the catch absorbs any failure from the update, this EndWait is still reached
            // and pairs with the BeginWait above.
            host?.ProgressIndicator?.EndWait(this);
        }

        /// <summary>
        /// An alpha of 0 makes the selection colour fully transparent.
        /// </summary>
        protected override Color SelectionColor => Color.FromArgb(0, Color.Green);

        private void OnModuleTreeGetChildren(object sender, GetChildrenEventArgs e)
        {
            var me = this;

            // Rows deeper than level 1 get no children from this handler, and their Children stay
            // unset.
            if (e.Row.Level > 1)
            {
                return;
            }
            if (!(e.Row.Item is List<IRootSiteStat> list))
            {
                return;
            }
            // The filter button is shown only when some site's Count exceeds the configured
            // minimum. Once hidden, it is also unchecked, so no filter can stay active while its
            // button is invisible.
            var sites = list.Where(s => s.Count > RtaConfig.ManagementMinRootCount).ToList();
            hasRootsFilterButton.Visible = sites.Any();
            if (!hasRootsFilterButton.Visible)
            {
                hasRootsFilterButton.Checked = false;
            }

            if (hasRootsFilterButton.Checked)
            {
                list = sites;
            }

            // Apply the sort...
            int sortDirection = ModuleTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

            switch (ModuleTree.SortColumn.Name ?? "")
            {
                case "columnManagedObjectsRootMinAbsStartTime":
                case "columnManagedObjectsRootMinRelStartTime":
                    list.Sort((a, b) => a.MinAge.CompareTo(b.MinAge));
                    break;

                case "columnManagedObjectsRootAvgAbsStartTime":
                case "columnManagedObjectsRootAvgRelStartTime":
                    // The average age is SumAge divided by Count. For example, SumAge 30 with
                    // Count 3 gives 10.
                    list.Sort((a, b) => (a.SumAge / a.Count).CompareTo(b.SumAge / b.Count));
                    break;

                case "columnManagedObjectsRootMaxAbsStartTime":
                case "columnManagedObjectsRootMaxRelStartTime":
                    list.Sort((a, b) => a.MaxAge.CompareTo(b.MaxAge));
                    break;

                case "columnManagedObjectsRootMinAge":
                    list.Sort((a, b) => a.MinAge.CompareTo(b.MinAge));
                    break;

                case "columnManagedObjectsRootAvgAge":
                    list.Sort((a, b) => (a.SumAge / a.Count).CompareTo(b.SumAge / b.Count));
                    break;

                case "columnManagedObjectsRootMaxAge":
                    list.Sort((a, b) => a.MaxAge.CompareTo(b.MaxAge));
                    break;

                case "columnManagedObjectRootsCount":
                    list = sortDirection == 1
                            ? list.OrderBy(s => 1 + s.Count).ToList()
                            : list.OrderByDescending(s => 1 + s.Count).ToList();
                    break;
                case "columnManagedObjectsRootNumberOfPerformanceWarnings":
                    // Ties on the warning count are broken by larger Size first, in both
                    // directions.
                    list = sortDirection == 1
                            ? list.OrderBy(s => 1 + s.PerformanceWarningCount).ThenByDescending(s => s.Size).ToList()
                            : list.OrderByDescending(s => 1 + s.PerformanceWarningCount).ThenByDescending(s => s.Size).ToList();
                    break;
                case "columnManagedObjectRootsSize":
                    list = sortDirection == 1
                            ? list.OrderBy(s => 1 + s.Size).ToList()
                            : list.OrderByDescending(s => 1 + s.Size).ToList();
                    break;
                case "columnManagedObjectRootDisposeCount":
                    list = sortDirection == 1
                            ? list.OrderBy(s => 1 + s.DisposeCount).ToList()
                            : list.OrderByDescending(s => 1 + s.DisposeCount).ToList();
                    break;
                case "columnManagedObjectRootEventHandlerRootedCount":
                    list = sortDirection == 1
                            ? list.OrderBy(s => 1 + s.EventHandlerRootedCount).ThenByDescending(s => s.Size).ToList()
                            : list.OrderByDescending(s => 1 + s.EventHandlerRootedCount).ThenByDescending(s => s.Size).ToList();
                    break;
                case "columnManagedObjectRootDisposedObjectsCount":
                    list = sortDirection == 1
                            ? list.OrderBy(s => 1 + s.DisposedObjectsCount).ToList()
                            : list.OrderByDescending(s => 1 + s.DisposedObjectsCount).ToList();
                    break;
                case "columnManagedObjectsRootPath":
                    var sortDone = false;
                    ShowWaitCursor();
                    // The pool thread asks for paths only for the ids of sites whose RootPath is
                    // blank. It then reads each path back with GetSitePath and sorts the list in
                    // place, ignoring case.
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        RtaConnector
                            .FillPaths(list
                                .Where(l => string.IsNullOrWhiteSpace(l.RootPath))
                                .Select(l => (long)l.SiteId)
                                .ToArray(), false, me);
                        foreach (var r in list.Where(l => string.IsNullOrWhiteSpace(l.RootPath)))
                        {
                            r.RootPath = RtaConnector.GetSitePath(r.SiteId);
                        }
                        list.Sort((a, b) => string.Compare(a.RootPath, b.RootPath, StringComparison.OrdinalIgnoreCase) * sortDirection);
                        sortDone = true;
                    });
                    var invokeRequired = InvokeRequired;
                    // The loop sleeps in short steps until the sort is done. It pumps messages
                    // only when it is already on the UI thread, and it also stops on shutdown or
                    // host disposal, in which case the list may be handed over unsorted.
                    while (!sortDone && !RtaConnector.IsShuttingDown && !host.WasDisposed)
                    {
                        Thread.Sleep(UiHelper.UISleepCheckRate);
                        if (!invokeRequired)
                        {
                            Application.DoEvents();
                        }
                    }
                    ShowArrowCursor();
                    break;
                default:
                    break;
            }
            // Children gets either the original list sorted in place or a new list built by the
            // filter or a LINQ ordering.
            e.Children = list;
        }

    }
}
