/*
 * Reads a cache index file of hex node-index and count pairs into a map, and builds and refreshes
 * the type statistics tree from the filtered type list. The tree has two levels: level 0 is a
 * single "<All>" row, and level 1 is the filtered, sorted type list. Typing in the filter box
 * restarts a 100 ms timer. When it fires, it clears baselineInfo and runs RefreshTypesTree on the
 * UI thread. That method clears filteredTypes and waits for a thread-pool GcRunner, so the next
 * OnProcessTreeGetChildren call rebuilds the list through BuildFilteredTypes. Selecting a type
 * runs UpdateDetails, which, under a lock on allocationData, loads root-site stats or root nodes
 * for that type within the filter dialog's time range.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;

using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer.AttachHelper;
using System.Timers;


namespace Analysis
{
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, IDisposable
    {
        /// <summary>
        /// Returns an empty map unless both CacheIndexFilePath and that path plus "x" exist, and
        /// only after those checks records fileName in cacheFilePath. Each non-empty line holds
        /// tab-separated hex fields, the node index first and the count second. A repeated index
        /// overwrites the earlier one, so the last line wins; for example, "1A\t3" stores ret[26] =
        /// 3.
        /// </summary>
        Dictionary<long, long> ReadCacheMap(string fileName)
        {
            if (File.Exists(CacheIndexFilePath) == false)
            {
                return new Dictionary<long, long>();
            }

            if (File.Exists(CacheIndexFilePath + "x") == false)
            {
                return new Dictionary<long, long>();
            }
            cacheFilePath = fileName;

            Dictionary<long, long> ret = new Dictionary<long, long>();


            if (File.Exists(fileName) == false)
            {
                Trace.WriteLine("NO..MOX");
                return ret;
            }

            FileInfo info = new FileInfo(fileName);
            if (info.Length == 0)
            {
                Trace.WriteLine("MOX BUT 0");

                return ret;
            }
            Trace.WriteLine("MOX");


            FileStream fsr = null;
            try
            {
                // Opens the file read-only with a 2097152-byte (2 MB) buffer, and FileShare.Read
                // lets other readers open it at the same time.
                fsr = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 2097152);
                string line = string.Empty;

                while (true)
                {
                    try
                    {
                        // A failing read ends the loop in the same way as when ReadLine returns
                        // null.
                        line = SnapshotLoader.ReadLine(fsr, Encoding.ASCII);
                    }
                    catch
                    {
                        line = null;
                    }

                    if (line == null) break;

                    // Strips a trailing carriage return and then trailing NUL characters, so that
                    // blank or padded lines are skipped.
                    string trimmed = line.TrimEnd('\r').TrimEnd('\0');
                    if (string.IsNullOrEmpty(trimmed) == false)
                    {
                        string[] items = trimmed.Split('\t');

                        // A line with no tab has no items[1], so it throws into the outer catch,
                        // which ends the read but keeps the entries already parsed.
                        long nodeIndex = Pelreza.RuntimeAnalyzer.Controls.CommonTools.ParseHex(items[0]);

                        long count = Pelreza.RuntimeAnalyzer.Controls.CommonTools.ParseHex(items[1]);

                        ret[nodeIndex] = count;
                    }
                }

                // The status message is shown only when the whole file was read without an
                // exception escaping the loop.
                host.ShowStatusMessage(CacheIndexFilePath, true);
            }
            catch (System.OutOfMemoryException)
            {
                GC.Collect();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            finally
            {
                try
                {
                    if (fsr != null) fsr.Close();
                }
                catch
                {
                }
            }
            Trace.WriteLine("/MO");
            // loadedCache is set only on this path; the early returns above leave it unchanged.
            loadedCache = ret;
            return ret;
        }

        /// <summary>
        /// Supplies the tree's rows level by level. If BuildFilteredTypes cannot build
        /// filteredTypes, this returns without setting e.Children.
        /// </summary>
        void OnProcessTreeGetChildren(object sender, GetChildrenEventArgs e)
        {
            ChildrenContext context = new ChildrenContext();
            context.owner = this;

            if (filteredTypes == null)
            {
                if (BuildFilteredTypes() == false)
                {
                    return;
                }
            }

            List<TypeStatistics> allRow = filteredTypes;
            // GC-root data is shown when the view is closing or the capture option is on, and this
            // flag drives the column and panel visibility below.
            bool captureGcRoots = isClosing || host.Options.CaptureGcRoots;
            switch (e.Row.Level)
            {
                case 0:
                    {
                        List<TypeStatistics> forTopLevel = new List<TypeStatistics>();

                        // The baseline row and the column setup are built only while baselineInfo
                        // is null; OnHighlightTimerElapsed clears it so the next level-0 request
                        // rebuilds it from the current filter.
                        if (baselineInfo == null)
                        {
                            rootsCountColumn.Active =
                                rootsColumn.Active =
                                retainedColumn.Active =
                                retainedSizeColumn.Active =
                                stackRefColumn.Active =
                                stackRefSizeColumn.Active = captureGcRoots;

                            collapsiblePanel.IsExpanded = captureGcRoots;
                            detailTabControl.Visible = captureGcRoots;

                            SetSummaryTabVisible(host.Options.CaptureManagedAllocationStacks);

                            Pelreza.Common.ControlUtilities.SetDoubleBuffered(detailsTabs);

                            baselineInfo = new TypeStatistics { TypeName = "<All>" };
                            context.targetStat = new TypeStatistics { TypeName = "<All>" };

                            // CopyNodes runs on each filtered row and accumulates into targetStat,
                            // which becomes the "<All>" row's Baseline; a null list adds nothing.
                            allRow?.ForEach(context.CopyNodes);

                            baselineInfo.Baseline = context.targetStat;
                        }

                        forTopLevel.Add(baselineInfo);
                        e.Children = forTopLevel;

                        return;
                    }
                // For the "<All>" row's children, this expands the row, sorts filteredTypes in
                // place and returns that same list instance.
                case 1:
                    e.Row.Expand();

                    SortTypeStatistics(allRow);
                    e.Children = allRow;

                    return;
            }
        }

        /// <summary>
        /// Returns false, leaving filteredTypes null, when ProcessTree.DataSource is not a
        /// List&lt;TypeStatistics&gt;. Column visibility is updated synchronously on the UI thread
        /// before filtering. Rows are then kept by MatchesSiteFilter and, when required, also by
        /// HasTypeStatProblem.
        /// </summary>
        bool BuildFilteredTypes()
        {
            ColumnVisibilityUpdater updater = new ColumnVisibilityUpdater();
            updater.owner = this;
            updater.typeName = host.CommonTools.GetFilterText(filterTextBox);

            List<TypeStatistics> typeStatistics = ProcessTree.DataSource as List<TypeStatistics>;
            if (typeStatistics == null) return false;

            updater.visible = typeStatistics.Any(FilterPredicates.Instance.HasTypeStatIssue);

            System.Action preActionDelegate = new System.Action(updater.UpdateVisibility);
            UiHelper.InvokeSynchronously(this, preActionDelegate);
            // The matching-only button counts only if some type has an issue; for example, with no
            // issues, visible is false and every site-filter match is kept.
            bool topLevelItemSelected = updater.visible && matchingOnlyButton.Checked;
            filteredTypes = typeStatistics.Where(updater.MatchesSiteFilter).ToList();
            if( topLevelItemSelected)
                filteredTypes = filteredTypes.Where(FilterPredicates.Instance.HasTypeStatProblem).ToList(); 

            return true;

        }

        /// <summary>
        /// Each text change replaces the pending timer, so the tree reloads only once typing has
        /// paused for 100 ms.
        /// </summary>
        void OnSearchTextChanged(object sender, EventArgs e)
        {
            ProcessTree.HighlightText = filterTextBox.Text;

            filterTextBox.Font = new Font(
                filterTextBox.Font,
                string.IsNullOrEmpty(filterTextBox.Text) ? FontStyle.Regular : FontStyle.Bold);

            if (highlightTimer2 != null)
            {
                highlightTimer2.Stop();
                highlightTimer2.Dispose();
            }
            highlightTimer2 = new System.Timers.Timer();
            highlightTimer2.Interval = 100;
            highlightTimer2.Elapsed += new ElapsedEventHandler(OnHighlightTimerElapsed);

            highlightTimer2.Start();
        }
        /// <summary>
        /// Runs on a timer thread; clearing baselineInfo forces the "&lt;All&gt;" row to be rebuilt
        /// from the new filter.
        /// </summary>
        void OnHighlightTimerElapsed(object sender, EventArgs e)
        {
            // The timer auto-resets by default, so it is stopped first to fire only once.
            highlightTimer2.Stop();
            baselineInfo = null;
            UiHelper.InvokeSynchronously(this, new System.Action(() => RefreshTypesTree(null, null)));
        }

        /// <summary>
        /// A null sender marks the highlight-timer path. The method queues RunCollection on the
        /// thread pool and polls runner.done, stopping early if the connector is shutting down or
        /// the host is disposed. EndWait runs in finally even if this throws.
        /// </summary>
        void RefreshTypesTree(Object sender, EventArgs e)
        {
            GcRunner runner = new GcRunner();
            runner.owner = this;
            try
            {
                filteredTypes = null;

                runner.done = false;

                IAnalysisContext context = host;
                if (context != null)
                {
                    var progress = context.ProgressIndicator;

                    if (progress != null)
                    {
                        progress.BeginWait(this);
                    }

                }


                ThreadPool.QueueUserWorkItem(runner.RunCollection);

                // DoEvents is pumped only when InvokeRequired is false, that is, on the control's
                // own thread, so the UI keeps handling messages during the wait.
                bool isGui = this.InvokeRequired;

                while (runner.done == false
                    && Pelreza.RuntimeAnalyzer.RtaConnector.IsShuttingDown == false
                    && host.WasDisposed == false)
                {
                    if (isGui == false)
                    {
                        Application.DoEvents();
                    }

                    System.Threading.Thread.Sleep(UiHelper.UISleepCheckRate);

                }
                // Only the highlight path with fast highlighting on uses UpdateRowData; all other
                // cases call UpdateRows.
                if (fastHighlightButton.Checked && sender == null)
                {
                    ProcessTree.UpdateRowData();
                }
                else
                {
                    ProcessTree.UpdateRows();
                }

                filterTextBox.Focus();
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Returns true for any item when CheckScsFilter accepts the filter. Otherwise it matches
        /// the filter against the lowercased type name, and a null item gives false.
        /// </summary>
        bool IsTypeMatch(TypeStatistics item, string filter)
        {

            if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.CheckScsFilter(filter) == true) return true;

            if (item != null)
            {
                if (Pelreza.Common.Utility.IsMatch(filter, item.TypeName.ToLower()) == true) return true;
            }

            return false;
        }

        /// <summary>
        /// Dereferences refreshTimer2 with no null check, so a timer must already exist; this gives
        /// a 250 ms delay before RefreshNow runs.
        /// </summary>
        void RestartSearchTimer(object sender, EventArgs e)
        {
            refreshTimer2.Dispose();
            refreshTimer2 = new System.Timers.Timer();
            refreshTimer2.Interval = 250;
            refreshTimer2.Elapsed += new ElapsedEventHandler(OnSearchTimerElapsed);

            refreshTimer2.Start();



        }
        void ShowWaitCursor()
        {
            this.Cursor = Cursors.WaitCursor;

        }

        void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Also called directly with null arguments after the filter dialog closes with OK, so that
        /// RefreshNow runs on ProcessTree's thread.
        /// </summary>
        void OnSearchTimerElapsed(object sender, EventArgs e)
        {
            System.Action preActionDelegate = new System.Action(RefreshNow);
            UiHelper.InvokeSynchronously(ProcessTree, preActionDelegate);
        }

        /// <summary>
        /// Uses TryEnter so that an overlapping call returns at once instead of blocking. It also
        /// disposes refreshTimer2, and any exception in the body is swallowed while the lock is
        /// still released in finally.
        /// </summary>
        void UpdateDetails()
        {
            if (Monitor.TryEnter(allocationData) == false)
            {
                return;
            }
            try
            {
                refreshTimer2?.Dispose();

                TypeStatistics selectedTypeStatistics = ProcessTree.SelectedItem as TypeStatistics;

                if (selectedTypeStatistics != null)
                {
                    // Reselecting the same type does nothing. The early return runs inside try, so
                    // it skips the arrow cursor, which has not been changed yet.
                    if (selectedTypeName == selectedTypeStatistics.TypeName) return;
                    selectedTypeName = selectedTypeStatistics.TypeName;
                }
                else
                {
                    // With nothing selected, a null type name is passed on, and unlike a repeated
                    // type selection, a repeated empty selection reloads again.
                    selectedTypeName = null;
                }
                ShowWaitCursor();
                // Root-site stats are used unless instance capture is both enabled in the options
                // and checked on the button; only in that case are root nodes loaded into
                // ThreadTree.
                if (host.Options.CaptureManagedObjectInstances == false || captureInstancesButton.Checked == false)
                {
                    this.ModuleTree.BeginInit();
                    try
                    {
                        List<IRootSiteStat> rootSiteStats = analysisSession?.GetRootSiteStats(selectedTypeName, filterDialog.StartTime, filterDialog.EndTime);

                        this.ModuleTree.SelectedItem = null;
                        ModuleTree.DataSource = rootSiteStats;

                        this.ModuleTree.EndInit();
                    }
                    catch
                    {

                    }
                    // Selects the first root-site row when one exists; otherwise
                    // UpdateTreeSelection handles the empty result.
                    if (this.ModuleTree.RootRow != null && this.ModuleTree.RootRow.NumChildren >= 1)
                    {
                        Row childRow = this.ModuleTree.RootRow.ChildRowByIndex(0);


                        this.ModuleTree.SelectedRow = childRow;
                    }
                    else
                    {
                        UpdateTreeSelection();
                    }

                }
                else
                {
                    List<ISimpleNode> graph = analysisSession?.GetRootNodesByType(selectedTypeName, filterDialog.StartTime, filterDialog.EndTime);

                    this.ThreadTree.SelectedItem = null;
                    OnObjectListChanged(graph, null);

                    if (this.ThreadTree.RootRow != null)
                    {
                        if (this.ThreadTree.RootRow.NumChildren >= 1)
                        {
                            this.ThreadTree.SelectedRow = this.ThreadTree.RootRow.ChildRowByIndex(0);
                        }
                    }
                }
                this.ProcessTree.Focus();
            }
            catch
            {

            }
            finally
            {
                Monitor.Exit(allocationData);
            }
            ShowArrowCursor();
        }

        /// <summary>
        /// The dialog is created once and reused, so the chosen time range persists between
        /// openings. Cancel changes nothing. OK clears selectedTypeName so UpdateDetails does not
        /// skip the same type when it reloads with the new range.
        /// </summary>
        void OnShowFilterDialog(object sender, EventArgs e)
        {
            if (filterDialog == null)
            {
                filterDialog = new AllocationTimeFilterForm(host);
            }

            if (filterDialog.ShowDialog(this) != DialogResult.OK) return;
            selectedTypeName = null;
            OnSearchTimerElapsed(null, null);
        }

        /// <summary>
        /// Hides four columns and then mirrors ProcessTree's sort onto the detail trees. Sorting by
        /// count sets only ModuleTree's column. Sorting by size also sets ThreadTree to
        /// simpleSizeColumn, and any other column leaves both trees' sort columns unchanged.
        /// </summary>
        void ApplyColumnSorting(object sender, EventArgs e)
        {
            gcRootsColumn.Active = false;
            gcRootsSizeColumn.Active = false;
            stackColumn.Active = false;
            stackSizeColumn.Active = false;
            this.ProcessTree.UpdateRows();

            switch (this.ProcessTree.SortColumn.Name)
            {
                case "columnManagedObjectsCount":
                    this.ModuleTree.SortColumn = ModuleMainColumn;
                    break;
                case "columnManagedObjectsSize":
                    this.ModuleTree.SortColumn = ModuleSortColumn;
                    this.ThreadTree.SortColumn = simpleSizeColumn;
                    break;
            }

            // The chained assignment copies ProcessTree's direction to ModuleTree and then to
            // ThreadTree. For example, a descending sort by size makes simpleSizeColumn descending
            // too.
            this.ThreadTree.SortColumn.SortDirection = this.ModuleTree.SortColumn.SortDirection = this.ProcessTree.SortColumn.SortDirection;
        }
    }
}
