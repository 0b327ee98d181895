/*
 * Keeps the allocation view's per-snapshot state and its lists of type statistics, can compare
 * them with a second view used as a baseline, switches the layout to match the capture options,
 * and runs a blocking capture of heap roots. Sorting picks a comparer method from the name of the
 * process tree's current sort column. SetCompareView rebuilds the filtered type lists of both
 * views and then merges them by type name. ResetState and ReleaseCacheFile drop everything tied to
 * a snapshot, including the on-disk cache file. The splitter collapse handler stores the lower
 * panel's share of the height so that expanding the panel can restore it.
 */
namespace Analysis
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Text.RegularExpressions;
  using System.Threading;
  using System.Windows.Forms;
  using Infralution.Controls.VirtualTree;
  using MakarovDev.ExpandCollapsePanel;
  using Pelreza.Common;
  using Pelreza.RuntimeAnalyzer;
  using Pelreza.RuntimeAnalyzer.Controls;
  using Pelreza.SpeedTrace.TraceAnalyzer;

  using Label = System.Windows.Forms.Label;

  internal sealed partial class AllocationStacksView : TreeResultControl,
    ITimelineView,
    IDisposable
  {
    /// <summary>
    /// Sorts the list in place with the comparer method chosen by the sort column's name. Some
    /// columns also set an extra column to Active. A column name with no matching case leaves the
    /// list in its current order.
    /// </summary>
    private void SortTypeStatistics(List<TypeStatistics> statistics)
    {
      var  comparer = new SiteStatComparer();

      // The comparer's direction is 1 when the column's SortDirection has underlying value 0, and
      // -1 for any other value.
      comparer.direction = (int)ProcessTree.SortColumn.SortDirection == 0 ? 1 : -1;

      switch (ProcessTree.SortColumn.Name)
      {
        case "columnManagedObjectsNumberOfBadDictionaryDistribution":
          statistics.Sort(comparer.CompareWarnings);
          return;
        case "columnManagedObjectsNumberOfEventHandlerDirectRooted":
          statistics.Sort(comparer.CompareEventHandlerRoots);
          return;
        case "columnManagedObjectsType":
          statistics.Sort(comparer.CompareTypeNames);
          return;
        case "columnManagedObjectsSize":
          statistics.Sort(comparer.CompareTotalSize);
          // In this case and several below, sorting also sets a related column to Active. The
          // other cases only sort.
          gcRootsColumn.Active = true;
          return;
        case "columnManagedObjectsDeltaSize":
          statistics.Sort(comparer.CompareLiveSize);
          gcRootsColumn.Active = true;
          return;
        case "columnManagedObjectsRetainSize":
          statistics.Sort(comparer.CompareRetainedSize);
          stackColumn.Active = true;
          return;
        case "columnManagedObjectsDeltaRetainSize":
          statistics.Sort(comparer.CompareAllocatedSize);
          stackColumn.Active = true;
          return;
        case "columnManagedObjectsMinSize":
          statistics.Sort(comparer.CompareMinSize);
          return;
        case "columnManagedObjectsMaxSize":
          statistics.Sort(comparer.CompareMaxSize);
          return;
        case "columnManagedObjectsLOHSize":
          statistics.Sort(comparer.CompareLohSize);
          return;
        case "columnManagedObjectsDeltaLOHSize":
          statistics.Sort(comparer.CompareGcSize);
          return;
        case "columnManagedObjectsCount":
          statistics.Sort(comparer.CompareCount);
          gcRootsSizeColumn.Active = true;
          return;
        case "columnManagedObjectsDeltaCount":
          statistics.Sort(comparer.CompareLiveCount);
          gcRootsSizeColumn.Active = true;
          return;
        case "columnManagedObjectsRetainCount":
          statistics.Sort(comparer.CompareRetainedCount);
          stackSizeColumn.Active = true;
          return;
        case "columnManagedObjectsDeltaRetainCount":
          statistics.Sort(comparer.CompareRetainedCountCopy);
          stackSizeColumn.Active = true;
          return;
        case "columnManagedObjectsDisposeCounts":
          statistics.Sort(comparer.CompareDisposeCounts);
          return;
        case "columnManagedObjectsDisposeLeaks":
          statistics.Sort(comparer.CompareDisposesLeaks);
          return;
        case "columnManagedObjectsGen2Size":
          statistics.Sort(comparer.CompareGen2Size);
          stackSizeColumn.Active = true;
          return;
        case "columnManagedObjectsGen1Size":
          statistics.Sort(comparer.CompareGen1Size);
          return;
        case "columnManagedObjectsGen0Size":
          statistics.Sort(comparer.CompareGen0Size);
          return;
        case "columnManagedObjectsLOHCount":
          statistics.Sort(comparer.CompareLohCount);
          return;
        case "columnManagedObjectsDeltaLOHCount":
          statistics.Sort(comparer.CompareGcCount);
          return;
        case "columnManagedObjectsGen2Count":
          statistics.Sort(comparer.CompareGen2Count);
          stackSizeColumn.Active = true;
          return;
        case "columnManagedObjectsGen1Count":
          statistics.Sort(comparer.CompareGen1Count);
          return;
        case "columnManagedObjectsGen0Count":
          statistics.Sort(comparer.CompareGen0Count);
          return;
      }
    }

    /// <summary>
    /// The order of steps matters. Both views rebuild their filtered lists before the merge, and
    /// the other view's tree is reloaded first because that reload clears its filteredTypes. Stack
    /// selection state is cleared after the refresh, before counterpart rows are bound.
    /// </summary>
    internal void SetCompareView(AllocationStacksView view)
    {
      this.parentView = view;
      this.filteredTypes = null;
      this.baselineInfo = null;
      this.BuildFilteredTypes();
      // ReloadProcessTree goes through LoadAllocationData, which sets the other view's
      // filteredTypes to null, so BuildFilteredTypes must run after it.
      this.parentView.ReloadProcessTree();
      this.parentView.BuildFilteredTypes();
      this.MergeBaselineTypes(this.parentView.filteredTypes);
      this.RefreshColumns(true);
      this.ProcessTree.UpdateRows(true, true);
      this.currentRootNode = null;
      this.lastStackNodes = null;
      this.BindCounterpartRows();
      this.stacksTree.UpdateRows(true, true);
    }

    /// <summary>
    /// Attaches each baseline entry to the current entry with the same TypeName. A baseline type
    /// with no match gets a new, otherwise empty TypeStatistics that carries only the Baseline. For
    /// example, current {A, B} and baseline {B, C} give B.Baseline set, plus one new entry for C,
    /// for three entries in all.
    /// </summary>
    private void MergeBaselineTypes(List<TypeStatistics> baseline)
    {
      Dictionary<string, TypeStatistics> statsByTypeName =
        new Dictionary<string, TypeStatistics>();
      foreach (TypeStatistics stats in this.filteredTypes)
      {
        // The indexer assignment, unlike Add, does not throw on a duplicate type name. The last
        // entry with that name is the one that gets matched.
        statsByTypeName[stats.TypeName] = stats;
      }

      List<TypeStatistics> list = new List<TypeStatistics>();
      foreach (TypeStatistics baselineStats in baseline)
      {
        TypeStatistics existing;
        if (statsByTypeName.TryGetValue(baselineStats.TypeName, out existing))
        {
          existing.Baseline = baselineStats;
          continue;
        }

        TypeStatistics added =
          new TypeStatistics();
        added.Baseline = baselineStats;
        list.Add(added);
      }

      // New entries are collected in a separate list and added after the loop, so they never enter
      // the name lookup.
      this.filteredTypes.AddRange(list);
    }

    /// <summary>
    /// The layout and the button state are updated on every call. Panels are swapped only when the
    /// content panel does not already hold the tree that fits the mode: ThreadTree for instance
    /// capture, ModuleTree otherwise. Suspend and Resume bracket the swap.
    /// </summary>
    internal void ApplyOptions(Options options)
    {
      this.UpdateLayoutForOptions(options);
      ToolStripContentPanel contentPanel = this.toolStripContainerManagedObjectTypeContributors.ContentPanel;
      this.captureInstancesButton.Checked = options.CaptureManagedObjectInstances;
      if (options.CaptureManagedObjectInstances && contentPanel.Controls.Contains(this.ThreadTree))
      {
        return;
      }

      if (!options.CaptureManagedObjectInstances && contentPanel.Controls.Contains(this.ModuleTree))
      {
        return;
      }

      ControlUtilities.Suspend(contentPanel);
      if (options.CaptureManagedObjectInstances)
      {
        this.panelReferencedByInstances.BringToFront();
        this.panelReferencedByRoots.SendToBack();
        // UseInstances is static on HeapObjectBase, so it applies to all heap objects and not only
        // to this view.
        HeapAnalysis.HeapObjectBase.UseInstances = true;
        this.selectedTypeName = null;
        // The selected type is cleared first, so the search handler runs with no type selected.
        this.OnSearchTimerElapsed(null, null);
      }
      else
      {
        this.panelReferencedByInstances.SendToBack();
        this.panelReferencedByRoots.BringToFront();
        this.ModuleTree.Dock = DockStyle.Fill;
        HeapAnalysis.HeapObjectBase.UseInstances = false;
        this.selectedTypeName = null;
        this.OnSearchTimerElapsed(null, null);
      }

      ControlUtilities.Resume(contentPanel);
      this.contributorsTabPage.Refresh();
    }

    /// <summary>
    /// BeginInit and EndInit bracket the reload. Exceptions are caught and ignored, so EndInit is
    /// still reached when loading or sorting fails.
    /// </summary>
    private void ReloadProcessTree()
    {
      this.ProcessTree.BeginInit();
      try
      {
        this.LoadAllocationData(this.allocationData);
        this.ApplyColumnSorting(null, null);
        this.ProcessTree.FocusRow = this.ProcessTree.SelectedRow;
      }
      catch
      {
      }

      this.ProcessTree.EndInit();
    }

    private void UpdateLayoutForOptions(Options options)
    {
      // Packs the two options into bits: roots add 2 and stacks add 4. For example, both set gives
      // 6 and only stacks gives 4. An unchanged value skips all layout work.
      int newLayoutFlags = (options.CaptureGcRoots ? 2 : 0) + (options.CaptureManagedAllocationStacks ? 4 : 0);
      if (newLayoutFlags == this.layoutFlags)
      {
        return;
      }

      this.layoutFlags = newLayoutFlags;
      ToolStripContentPanel contentPanel = this.mainContainer.ContentPanel;
      ControlUtilities.Suspend(contentPanel);
      // Recorded once, as half the content panel's height at the first layout change.
      if (this.collapsedHeight == 0)
      {
        this.collapsedHeight = contentPanel.Height / 2;
      }

      // Only CaptureGcRoots decides whether the panel is expanded. The stacks flag affects only
      // the change check above.
      if (options.CaptureGcRoots)
      {
        this.collapsiblePanel.IsExpanded = true;
      }
      else
      {
        this.collapsiblePanel.IsExpanded = false;
      }

      ControlUtilities.Resume(contentPanel);
    }

    /// <summary>
    /// Binds an empty list instead of null, so the summary tree stays bound with no rows.
    /// </summary>
    private void ResetSummaryTree(HeapSnapshot snapshot)
    {
      this.SummaryTree.SelectedItem = null;
      this.SummaryTree.DataSource = new List<AllocationSite>();
    }

    /// <summary>
    /// The derived lists belong to the previous snapshot, so they are cleared before the new
    /// snapshot's classStats are bound.
    /// </summary>
    private void LoadAllocationData(HeapSnapshot snapshot)
    {
      this.baselineInfo = null;
      this.filteredTypes = null;
      this.allocationData = snapshot;
      this.ProcessTree.SelectedItem = null;
      this.ProcessTree.DataSource = snapshot.classStats;
    }

    /// <summary>
    /// Each tree loses its selection before its data source is set to null, then all five trees
    /// refresh. The second details tab is removed only if it is present, after its host controls
    /// are cleared.
    /// </summary>
    private void ClearTrees()
    {
      this.currentRootNode = null;
      this.stacksTree.SelectedItem = null;
      this.stacksTree.DataSource = null;
      this.ProcessTree.SelectedItem = null;
      this.ProcessTree.DataSource = null;
      this.ThreadTree.SelectedItem = null;
      this.ThreadTree.DataSource = null;
      this.ModuleTree.SelectedItem = null;
      this.ModuleTree.DataSource = null;
      this.SummaryTree.SelectedItem = null;
      this.SummaryTree.DataSource = null;
      this.ProcessTree.UpdateRows();
      this.ThreadTree.UpdateRows();
      this.ModuleTree.UpdateRows();
      this.SummaryTree.UpdateRows();
      this.stacksTree.UpdateRows();
      if (this.detailsTabs.Controls.Contains(this.detailsTab2))
      {
        this.detailsHost.Controls.Clear();
        this.detailsTabs.Controls.Remove(this.detailsTab2);
      }
    }

    /// <summary>
    /// allocationData is replaced with a new, empty HeapSnapshot instead of null. The cache file is
    /// released and the filter dialog's time range is reset to 0..0.
    /// </summary>
    internal void ResetState()
    {
      Dictionary<long, long> loadedCache = this.loadedCache;
      if (loadedCache != null)
      {
        loadedCache.Clear();
      }

      this.ReleaseCacheFile();
      if (this.filterDialog != null)
      {
        this.filterDialog.StartTime = 0;
        this.filterDialog.EndTime = 0;
      }

      this.currentRootNode = null;
      this.lastStackNodes = null;
      this.displayedItems = null;
      this.allocationData = new HeapSnapshot();
      this.analysisSession = null;
      this.cachedRoots = null;
      this.selectedTypeName = null;
      this.filteredTypes = null;
      this.baselineInfo = null;
      this.nodesByName.Clear();
      this.analysisSession = null;
    }

    /// <summary>
    /// Closes the reader and deletes its file, ignoring any failure of the delete. displayDepth is
    /// reset to 0 whether or not a reader was open.
    /// </summary>
    internal void ReleaseCacheFile()
    {
      if (this.cacheReader != null)
      {
        this.cacheReader.Close();
        this.cacheReader = null;
        try
        {
          File.Delete(this.cacheFilePath);
        }
        catch
        {
        }
      }

      this.displayDepth = 0;
    }

    /// <summary>
    /// Writes the button state into the shared host options and applies them. Leaving instance mode
    /// also clears the details panel.
    /// </summary>
    private void OnCaptureInstancesCheckedChanged(object sender, EventArgs e)
    {
      if (this.captureInstancesButton.Checked)
      {
        this.contributorsTabPage.Text = "Contributors (Instances)";
      }
      else
      {
        this.contributorsTabPage.Text = "Contributors (Group By Shortest Root Path)";
        this.ClearDetailsPanel();
      }

      this.host.Options.CaptureManagedObjectInstances = this.captureInstancesButton.Checked;
      this.ApplyOptions(this.host.Options);
    }

    internal void ClearSelection()
    {
      this.ProcessTree.SelectedItem = null;
      this.selectedTypeName = null;
      this.OnSearchTimerElapsed(null, null);
    }

    /// <summary>
    /// Derives four sibling paths from the output path by replacing its extension. For example,
    /// snap.dat gives snap.drtmo, snap.drtmor, snap.drtmo2 and snap.drtmts; the .drtmo path becomes
    /// the cache index path. The call blocks until the capture completes, the connector shuts down
    /// or the host is disposed.
    /// </summary>
    internal bool CaptureRoots(string outputPath)
    {
      CaptureClosure closure = new CaptureClosure();
      closure.Owner = this;
      closure.OutputPath = outputPath;
      closure.CaptureProcess = this.host.Process;
      closure.BasePath =
        Path.ChangeExtension(closure.OutputPath, ".drtmo");
      this.CacheIndexFilePath = closure.BasePath;
      closure.ObjectRootsPath =
        Path.ChangeExtension(closure.OutputPath, ".drtmor");
      closure.ManagedObjectsPath =
        Path.ChangeExtension(closure.OutputPath, ".drtmo2");
      closure.ManagedObjectsIndexPath =
        Path.ChangeExtension(closure.OutputPath, ".drtmts");
      this.ReleaseCacheFile();
      closure.RootsCaptured = false;
      closure.Options = this.host.Options;
      if (this.displayDepth > 0)
      {
        return false;
      }

      closure.Completed = false;
      closure.ProgressInfo = null;
      // Without CaptureMemory no work item is queued; the capture is marked complete so the loop
      // below returns at once with no roots captured.
      if (closure.Options.CaptureMemory)
      {
        ThreadPool.QueueUserWorkItem(closure.RunCapture);
      }
      else
      {
        closure.Completed = true;
      }

      // InvokeRequired is false on the control's own thread. Only there does the wait loop pump
      // messages with DoEvents; on other threads it just sleeps.
      bool invalidateRequired = this.InvokeRequired;
      while (!closure.Completed &&
             !RtaConnector.IsShuttingDown && !this.host.WasDisposed)
      {
        Thread.Sleep(UiHelper.UISleepCheckRate);
        if (!invalidateRequired)
        {
          Application.DoEvents();
        }
      }

      // If the wait ended because of shutdown or disposal, this returns whatever RootsCaptured
      // held at that moment.
      return closure.RootsCaptured;
    }

    /// <summary>
    /// Sends "clrheapdetails" with the process id, the short form of the output path, the step
    /// count and the roots limit, in that order, and returns SendCommand's result.
    /// </summary>
    private bool RunHeapDetailsCommand(Process process, int totalSteps, string rootsLimit, string outputPath)
    {
      return host.SendCommand(string.Format(
        "clrheapdetails {0} {1} {2} {3}",
        new object[] { process.Id, CommonTools.GetShortPathName(outputPath), totalSteps, rootsLimit }), process);
    }

    /// <summary>
    /// The worker's fields are set before the check. With a null or empty base path, nothing is
    /// queued.
    /// </summary>
    private void StartManagedObjectsWorker(string basePath, int[] activeWorkers)
    {
      ManagedObjectsWorker worker = new ManagedObjectsWorker();
      worker.BasePath = basePath;
      worker.Owner = this;
      worker.ActiveWorkers = activeWorkers;
      if (string.IsNullOrEmpty(worker.BasePath))
      {
        return;
      }

      worker.ProgressInfo = null;
      ThreadPool.QueueUserWorkItem(worker.ProcessManagedObjects);
    }

    /// <summary>
    /// Returns a stack only when the stacks tree has focus and its selected item is a
    /// CallTreeNode3. In every other case it returns null.
    /// </summary>
    private IStackInfo GetSelectedStack()
    {
      IStackInfo result = null;
      if (this.stacksTree.Focused)
      {
        CallTreeNode3 stackNode = this.stacksTree.SelectedItem as CallTreeNode3;
        if (stackNode == null)
        {
          return null;
        }

        result = stackNode.BuildStack(this.host.FunctionInfoMap);
      }

      return result;
    }

    private void OnRefreshClick(object sender, EventArgs e)
    {
      this.RefreshTypesTree(sender, e);
    }

    private void OnSettingsClick(object sender, EventArgs e)
    {
      this.host.ShowSettings();
    }

    private void OnClearFilterClick(object sender, EventArgs e)
    {
      this.OnFilterTextCleared(sender, e);
    }

    /// <summary>
    /// On collapse, saves the lower panel's share of the height, fixes that panel, moves the
    /// splitter to height minus Panel2MinSize and locks it. A zero height returns early, which
    /// avoids dividing by zero. On expand, the splitter is placed from the saved ratio. For
    /// example, height 600 with Panel2 at 240 gives 0.4, and expanding puts the splitter at 600 ×
    /// 0.6 = 360.
    /// </summary>
    private void OnCollapsiblePanelExpandCollapse(object
        e, ExpandCollapseEventArgs m)
    {
      if (!m.IsExpanded)
      {
        int height = this.mainSplitContainer.Height;
        if (height == 0)
        {
          return;
        }

        this.splitRatio =
          (double)this.mainSplitContainer.Panel2.Height / (double)height;
        this.mainSplitContainer.FixedPanel = FixedPanel.Panel2;
        this.mainSplitContainer.SplitterDistance = height -
          this.mainSplitContainer.Panel2MinSize;
        this.mainSplitContainer.IsSplitterFixed = true;
        return;
      }

      this.mainSplitContainer.IsSplitterFixed = false;
      this.mainSplitContainer.FixedPanel = FixedPanel.None;
      // A ratio of 0 means none was saved, so 0.55 is used.
      if (this.splitRatio == 0.0)
      {
        this.splitRatio = 0.55;
      }

      this.mainSplitContainer.SplitterDistance =
        (int)((double)this.mainSplitContainer.Height * (1.0 - this.splitRatio));
    }
  }
}
