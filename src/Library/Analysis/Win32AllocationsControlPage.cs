/*
 * Shows recorded native memory allocation events in one virtual tree, either as a flat or
 * per-stack grouped list of blocks or as a merged call-stack tree with summed counts and sizes.
 * Loading runs on a thread pool thread: it reads a binary event file, replays allocations and
 * frees against address-keyed maps to get running in-use totals, and writes a per-stack summary
 * cache beside it; when only that cache exists, the cache is read back instead. The tree pulls
 * rows lazily through the GetChildren and GetCellData handlers, which branch on the Merge Call
 * Stacks button. Filter text and minimum size edits restart a one-shot timer whose elapse clears
 * the cached merged root and refreshes the rows. The cached root, the not-captured row and the
 * loaded list are shared by these paths.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;

using Pelreza.RuntimeAnalyzer;
using Infralution.Controls.VirtualTree;
using System.Threading;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;


namespace Analysis
{
  /// <summary>
  /// Hosts one VirtualTreeEx whose row items are MemoryBlock objects in list mode and LocatorNode3
  /// nodes in merged mode, chosen by the Merge Call Stacks button; every handler that reads, copies
  /// or sorts rows checks that button to know which type it holds.
  /// </summary>
  internal sealed class Win32AllocationsControlPage : TreeResultControl, ITimelineView, IDisposable
  {
    /// <summary>
    /// Cached merged-stack summary root. It is set to null whenever the filter, the data or the
    /// tree is cleared so the root property rebuilds it, and it is reused only while its RangeStart
    /// (summed count) is above zero.
    /// </summary>
    private LocatorNode3 _rootRow;
    /// <summary>
    /// Child of the merged root that collects blocks without a stack site; it is recreated on every
    /// summary rebuild and compared by reference when the Stack cell shows "&lt;not captured&gt;".
    /// </summary>
    private LocatorNode3 m_NullRow;
    /// <summary>
    /// Debounce timer for filter and min-size edits; each edit replaces it with a fresh instance,
    /// so only the last edit within the interval leads to a refresh.
    /// </summary>
    private System.Timers.Timer m_TimerSearchText;
    /// <summary>
    /// Blocks from the last load; filled on a thread pool thread by UpdateEventsHashset and bound
    /// to the tree by ShowLoadedData.
    /// </summary>
    private List<MemoryBlock> m_InfoList;
    private ToolStripContainer toolStripContainerNativeMemory;
    private ToolStrip toolStripNativeMemory;
    private ToolStripLabel toolStripLabelNativeMemory;
    private ToolStripTextBox toolStripTextBoxNativeMemory;
    private ToolStripButton toolStripButtonNativeMemoryInstantFilter;
    private VirtualTreeEx virtualTreeExIOEvents;
    private ToolStripButton toolStripButtonNativeMemoryGroupByStack;
    private ToolStripButton toolStripButtonNativeMemoryFilterShowOnlyInUse;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSeparator toolStripSeparator9;
    private ToolStripButton toolStripButtonForceGC;
    private ToolStripLabel toolStripLabelNativeMemoryMinSize;
    private ToolStripComboBox toolStripComboBoxNativeMemoryMinSize;
    private ToolStripButton toolStripButtonShowAsMergedBackTraces;
    private Column columnNativeMemoryEvents_Time;
    private Column columnNativeMemoryEvents_Operation;
    private Column columnNativeMemoryEvents_Address;
    private Column columnNativeMemoryEvents_Size2Runtime;
    private Column columnNativeMemoryEvents_Size;
    private Column columnNativeMemoryEvents_Count;
    private Column columnNativeMemoryEvents_Stack;
    private Column columnNativeMemoryEvents_StackID;
    private Column columnNativeMemoryEvents_TotalInUse;
    private Column columnNativeMemoryEvents_IsInUse;
    private Column columnNativePrefix;
    /// <summary>
    /// Blocks with a nonzero Size below this value fail CommonMatch. It starts at 512, matching the
    /// combo box's initial text; an empty combo sets int.MinValue, which lets every size through,
    /// and ResetData sets 0.
    /// </summary>
    private int m_InfoMinSize = 512;
    System.ComponentModel.IContainer components;

    internal Win32AllocationsControlPage(IAnalysisContext analyzer)
      : base(analyzer)
    {
      // InitializeComponent has to run first: it creates every control and column configured below
      // and hooks the toolbar's TextChanged and CheckedChanged handlers.
      InitializeComponent();
      columnNativeMemoryEvents_StackID.Active = false;

      this.virtualTreeExIOEvents.MainColumn = columnNativeMemoryEvents_Stack;
      virtualTreeExIOEvents.AllowAutoScrollMainColumn = true;
      this.virtualTreeExIOEvents.GetChildren += new GetChildrenHandler(virtualTreeExIOEvents_GetChildren);
      this.virtualTreeExIOEvents.CellDataHandler = new GetCellDataHandler(virtualTreeExIOEvents_GetCellData);
      virtualTreeExIOEvents.AllowAutoScrollMainColumn = true;
      this.virtualTreeExIOEvents.ShowRootRow = false;
      this.virtualTreeExIOEvents.Dock = System.Windows.Forms.DockStyle.Fill;
      this.virtualTreeExIOEvents.SortColumn = columnNativeMemoryEvents_Size;
      this.virtualTreeExIOEvents.Visible = (true);
      virtualTreeExIOEvents.SortColumnChanged += new EventHandler(onFilterListChanged);
      this.virtualTreeExIOEvents.ContextMenuStrip = ResultActivityControlContextMenuStrip;
      virtualTreeExIOEvents.CellDoubleClick += new EventHandler(virtualTreeExIOEvents_CellDoubleClick);
      toolStripContainerNativeMemory.ContentPanel.Controls.Add(this.virtualTreeExIOEvents);

      // The combo text starts as "512" with TextChanged already hooked, so clearing it here runs
      // the min-size handler: m_InfoMinSize becomes int.MinValue (no size filter) and the debounce
      // timer starts.
      toolStripComboBoxNativeMemoryMinSize.Text = "";
      // These three handler calls apply the initial checked states of the toolbar buttons to
      // column visibility, indent, sort column and the Merge button's Enabled flag before any data
      // is bound.
      toolStripButtonNativeMemoryFilterShowOnlyInUse_CheckedChanged(null, null);
      ApplyGroupByStack(null, null);
      toolStripButtonShowAsMergedBackTraces_CheckedChanged(null, null);
      virtualTreeExIOEvents.EnableIndentIndication = false;
      // The row bindings come from the host's common tools, so they are attached only when an
      // analysis context was passed in.
      if (analyzer != null)
      {
        this.virtualTreeExIOEvents.RowBindings.Add(host.CommonTools.LightGrayBinding);
        this.virtualTreeExIOEvents.GetBinding += host.CommonTools.virtualTreeExStacks_GetBinding;
      }

      this.virtualTreeExIOEvents.SelectionChanged += new EventHandler(virtualTreeExIOEvents_SelectionChanged);
      // Only the Operation, Address and Stack columns take the search highlight that the filter
      // text box sets.
      this.virtualTreeExIOEvents.HighlightColumns.Clear();
      this.virtualTreeExIOEvents.HighlightColumns.Add(columnNativeMemoryEvents_Operation.Name);
      this.virtualTreeExIOEvents.HighlightColumns.Add(columnNativeMemoryEvents_Address.Name);
      this.virtualTreeExIOEvents.HighlightColumns.Add(columnNativeMemoryEvents_Stack.Name);
    }

    void virtualTreeExIOEvents_SelectionChanged(object sender, EventArgs e)
    {
      // When GetSelectedStackInfo finds no stack for the selection, nothing is shown.
      var stackinfo = GetSelectedStackInfo();
      if (stackinfo == null)
      {
        return;
      }
      host.JobDispatcher.ShowStackAndSource(stackinfo, string.Empty, host.Options, "Win32 Allocations - Trigger Stacks", null);
    }

    public override string StatusText
    {
      get
      {
        // This text also serves as the extension that SetSiteFilter puts on the event file name
        // before loading it.
        return ".drtma";
      }
    }

    public override List<VirtualTreeEx> InnerTreeControls
    {
      get
      {
        // A new single-element list is built on each call; after Dispose it holds null, which
        // SetZoom filters out.
        return new List<VirtualTreeEx>(new VirtualTreeEx[] { virtualTreeExIOEvents });
      }
    }
    public override void SetZoom(double totalRuntime)
    {
      // Null tree controls are dropped first, and the host's search depth update runs only when
      // the host and its tools exist.
      var treeControls = InnerTreeControls.Where(x => x != null).ToList();
      if (host?.CommonTools != null)
      {
        host.CommonTools.UpdateSearchDepth(treeControls, totalRuntime);
      }
    }

    protected override void CopyFunctionName(VirtualTreeEx virtualTreeEx)
    {
      var stackinfo = GetSelectedStackInfo();
      // Copies the method name of frame 0 of the selected stack, whether that stack came from a
      // block or a merged node; nothing is copied when there is no stack or it has no frames.
      if (stackinfo == null || !stackinfo.Stack.Any())
        return;
      Clipboard.SetText(stackinfo.Stack[0].MethodNameWithoutArgs);
    }

    protected override void CopyMultipleRows(VirtualTreeEx virtualTreeEx, List<Column> exportColumns, GetCellDataHandler getCellData)
    {
      // The export's type argument follows the Merge button because row items are MemoryBlock in
      // list mode and LocatorNode3 in merged mode; an empty column list is passed rather than
      // exportColumns.
      if (!toolStripButtonShowAsMergedBackTraces.Checked)
        CommonTools.ExportCompleteInfoToAscii<MemoryBlock>(virtualTreeEx, new List<Column> { }, getCellData);
      else
        CommonTools.ExportCompleteInfoToAscii<LocatorNode3>(virtualTreeEx, new List<Column> { }, getCellData);
    }
    protected override void CopySingleRow(VirtualTreeEx virtualTreeEx, List<Column> exportColumns, GetCellDataHandler getCellData)
    {
      // Same type choice as the multi-row copy, applied to the selected row only.
      if (!toolStripButtonShowAsMergedBackTraces.Checked)
        CommonTools.CopyCompleteLineToClipboard<MemoryBlock>(virtualTreeEx.SelectedRow, new List<Column> { }, getCellData);
      else
        CommonTools.CopyCompleteLineToClipboard<LocatorNode3>(virtualTreeEx.SelectedRow, new List<Column> { }, getCellData);
    }

    internal void SetLiveButtonsEnabled(bool enable)
    {
      // Turns the three buttons that act on live data on or off together.
      toolStripButtonNativeMemoryGroupByStack.Enabled = enable;
      toolStripButtonShowAsMergedBackTraces.Enabled = enable;
      toolStripButtonForceGC.Enabled = enable;
    }

    void ITimelineView.SetSiteFilter(string fileName, int[] refCount)
    {
      // The file's extension is replaced by StatusText's value, then a background load of that
      // file is queued; refCount[0] drops by one when the load ends.
      fileName = Path.ChangeExtension(fileName, StatusText);
      UpdateEventsHashset(fileName, refCount);
    }

    void ITimelineView.ClearFilters()
    {
      // Binds the last loaded list to the tree and sorts it by the current column.
      ShowLoadedData();
    }

    void ITimelineView.ExportData()
    {
      // Drops the loaded blocks and resets the summary rows and the minimum size through
      // ResetData.
      ResetData();
    }

    void ITimelineView.RefreshChart()
    {
      // Unbinds the tree and forgets the merged root.
      ClearTree();
    }
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }

    /// <summary>
    /// Merged-stack root built lazily from the tree's current DataSource. A cached root is reused
    /// only while its RangeStart is above zero, so a summary that matched no block is rebuilt on
    /// every access, for example for each Size Share cell.
    /// </summary>
    LocatorNode3 virtualTreeExAllCallStacks_Root
    {
      get
      {
        if (_rootRow != null && _rootRow.RangeStart > 0)
        {
          return _rootRow;
        }
        // DataSource is a List<MemoryBlock> after SetDataSource; a null or other source makes
        // GetCountSummaryForAllocations return an empty root.
        var allExceptions = (virtualTreeExIOEvents.DataSource as List<MemoryBlock>);
        LocatorNode3 result = GetCountSummaryForAllocations(allExceptions);
        _rootRow = result;
        return _rootRow;
      }
      set
      {
        _rootRow = value;
      }
    }

    private void toolStripButtonForceGC_Click(object sender, EventArgs e)
    {
      // Asks the host to rebuild its caches.
      host.RebuildCaches();
    }


    private void toolStripComboBoxNativeMemoryMinSize_TextChanged(object sender, EventArgs e)
    {
      try
      {
        // The combo text is parsed as a decimal int; text that fails to parse throws into the
        // empty catch, so typing "12a" leaves m_InfoMinSize and any running timer as they were.
        m_InfoMinSize = !string.IsNullOrEmpty(toolStripComboBoxNativeMemoryMinSize.Text) ? int.Parse(toolStripComboBoxNativeMemoryMinSize.Text) : int.MinValue;
        if (m_TimerSearchText != null)
        {
          // The old timer is stopped and disposed first, so edits coming faster than 500 ms keep
          // restarting the wait and only one refresh follows the last edit.
          m_TimerSearchText.Stop();
          m_TimerSearchText.Dispose();
        }
        m_TimerSearchText = new System.Timers.Timer();
        m_TimerSearchText.Interval = 500;
        m_TimerSearchText.Elapsed += m_Timer_Elapsed;
        m_TimerSearchText.Start();
      }
      catch { }
    }

    private void toolStripTextBoxNativeMemory_TextChanged(object sender, EventArgs e)
    {
      // The highlight updates on every keystroke, while filtering the rows waits for the timer.
      virtualTreeExIOEvents.HighlightText = toolStripTextBoxNativeMemory.Text;
      if (m_TimerSearchText != null)
      {
        m_TimerSearchText.Stop();
        m_TimerSearchText.Dispose();
      }
      m_TimerSearchText = new System.Timers.Timer();
      // With Instant Search on the wait is 100 ms; CommonMatch then accepts every block, so the
      // text only highlights and the timer's refresh only redraws cells.
      m_TimerSearchText.Interval = toolStripButtonNativeMemoryInstantFilter.Checked ? 100 : 500;
      m_TimerSearchText.Elapsed += m_Timer_Elapsed;
      m_TimerSearchText.Start();
    }

    void m_Timer_Elapsed(object sender, EventArgs e)
    {
      // Runs on a thread pool thread when the timer fires. Clearing _rootRow makes the merged
      // summary recompute under the new filter, and stopping the timer makes each instance fire
      // once.
      _rootRow = null;
      m_TimerSearchText.Stop();
      RefreshRows(null, null);
    }

    void RefreshRows(object sender, EventArgs e)
    {
      // The update runs through UiHelper.InvokeSynchronously on the tree, with the host's wait
      // indicator begun before it and ended in finally even when the update throws.
      UiHelper.InvokeSynchronously(virtualTreeExIOEvents, () =>
      {
        try
        {
          host?.ProgressIndicator?.BeginWait(this);
          // A null sender, as from the timer, with Instant Search on only refreshes cell data;
          // every other call rebuilds the rows, which reruns GetChildren and its filtering.
          if (this.toolStripButtonNativeMemoryInstantFilter.Checked && sender == null)
          {
            virtualTreeExIOEvents.UpdateRowData();
            return;
          }
          virtualTreeExIOEvents.UpdateRows();
        }
        finally
        {
          this.host?.ProgressIndicator?.EndWait(this);
        }
      });
    }

    /// <summary>
    /// Builds the merged call-stack tree: each block passing CommonMatch adds its Count to
    /// RangeStart and its Size to RangeEnd of the root and of every node on its path. The path
    /// follows the site's IPStack in order, skipping managed frames and frames rejected by
    /// LocationInfoFilter, and reuses a child when its LocatorInfo key exists. Example: blocks with
    /// frames A,B (count 1, size 100) and A,C (count 2, size 50) give root 3/150, A 3/150, B 1/100
    /// and C 2/50.
    /// </summary>
    LocatorNode3 GetCountSummaryForAllocations(ICollection<MemoryBlock> data)
    {
      m_NullRow = new LocatorNode3();
      LocatorNode3 result = new LocatorNode3();

      if (data == null)
      {
        return result;
      }
      LocatorInfo prefixLocationInfo = new LocatorInfo(0L, null);
      // The not-captured row sits under the root, keyed by a LocatorInfo built from 0L and null,
      // so it lists beside the real top frames.
      result.LocatorInfo2ChildNodes[prefixLocationInfo] = (IParentTreeNode)m_NullRow;

      string filterString = host.CommonTools.GetMemoryFilterText(toolStripTextBoxNativeMemory);
      double totalCount = data.Count;
      double currentIndex = 0;
      // Progress is a fraction of the whole input list, counting blocks that fail the filter as
      // well.
      var uiUpdater = host.UpdateProgressStart("Memory processing...");
      foreach (var filteredEvent in data)
      {
        currentIndex = currentIndex + 1;
        uiUpdater.UpdateProgress(currentIndex / totalCount);
        if (CommonMatch(filteredEvent, filterString))
        {
          result.RangeStart += filteredEvent.Count;
          result.RangeEnd += filteredEvent.Size;
          // The root takes the opType of the last matching block, and a new child copies the
          // OpType its parent has at the moment it is created; that value decides whether the
          // node's Size cells stay blank.
          result.OpType = filteredEvent.opType;
          var stackInfo = filteredEvent.StackSite;
          if (stackInfo == null)
          {
            m_NullRow.RangeStart += filteredEvent.Count;
            m_NullRow.RangeEnd += filteredEvent.Size;
          }
          else
          {
            LocatorNode3 node = result;
            foreach (var locationInfo in stackInfo.IPStack)
            {
              if (!CommonTools.IsManagedCode(locationInfo.FunctionInfo?.FunctionName) && CommonTools.LocationInfoFilter(null, locationInfo))
              {
                LocatorNode3 childNode = null;
                if (node.LocatorInfo2ChildNodes.ContainsKey(locationInfo))
                {
                  childNode = node.LocatorInfo2ChildNodes[locationInfo] as LocatorNode3;
                }
                else
                {
                  childNode = new LocatorNode3();
                  node.LocatorInfo2ChildNodes[locationInfo] = (IParentTreeNode)childNode;
                  childNode.OpType = node.OpType;
                }
                if (childNode != null)
                {
                  childNode.LocatorInfo = locationInfo;
                  childNode.RangeStart += filteredEvent.Count;
                  childNode.RangeEnd += filteredEvent.Size;
                  node = childNode;
                }
              }
            }
          }
        }
      }

      uiUpdater.EndUpdate();

      return result;
    }

    private void toolStripButtonNativeMemoryInstantFilter_CheckedChanged(object sender, EventArgs e)
    {
      // Passes its non-null sender, so RefreshRows rebuilds the rows here instead of only
      // redrawing cells.
      RefreshRows(sender, e);
    }

    void onFilterListChanged(object sender, EventArgs e)
    {
      try
      {
        // Sorts the bound block list in place by the current sort column and binds it again; any
        // error is swallowed. Runs on SortColumnChanged and from ShowLoadedData.
        var data = virtualTreeExIOEvents.DataSource as List<MemoryBlock>;
        SortData(data);
        virtualTreeExIOEvents.DataSource = data;
      }
      catch { }
    }

    void SortData(List<MemoryBlock> data)
    {
      if (data == null)
      {
        return;
      }
      // Each comparison is multiplied by +1 for ascending or -1 for descending; columns without a
      // case, such as Size Share and Is In Use, leave the order unchanged.
      int sortDirection = virtualTreeExIOEvents.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

      var sortColumnName = virtualTreeExIOEvents.SortColumn.Name;

      switch (sortColumnName)
      {
        case "columnNativeMemoryEvents_Count":
          // Equal counts fall back to Size in the same direction, so two groups with Count 5 are
          // ordered by their summed sizes.
          data.Sort((e1, e2) => { int result = Math.Sign(e1.Count - e2.Count) * sortDirection; if (result == 0) { result = Math.Sign(e1.Size - e2.Size) * sortDirection; } return result; });
          break;
        case "columnNativeMemoryEvents_Time":
          // The Time column shows regionOffset, the record number given during loading, so this
          // sorts by load order.
          data.Sort((e1, e2) => Math.Sign(e1.regionOffset - e2.regionOffset) * sortDirection);
          break;
        case "columnNativeMemoryEvents_Size":
          data.Sort((e1, e2) => Math.Sign((long)(e1.Size - e2.Size)) * sortDirection);
          break;
        case "columnNativeMemoryEvents_TotalInUse":
          data.Sort((e1, e2) => Math.Sign((long)(e1.TotalInUse - e2.TotalInUse)) * sortDirection);
          break;
        case "columnNativeMemoryEvents_Operation":
          data.Sort((e1, e2) => string.Compare(e1.OperationName, e2.OperationName) * sortDirection);
          break;
        case "columnNativeMemoryEvents_Address":
          data.Sort((e1, e2) => Math.Sign((long)(e1.MemPointerAddress - e2.MemPointerAddress)) * sortDirection);
          break;
        case "columnNativeMemoryEvents_Stack":
        case "columnNativeMemoryEvents_StackID":
          // Blocks without a stack site compare greater than those with one, so they come last
          // when ascending and first when descending; two missing sites compare equal.
          data.Sort((e1, e2) => { if (e1.StackSite == null && e2.StackSite == null) { return 0; } if (e1.StackSite == null) { return sortDirection; } if (e2.StackSite == null) { return -1 * sortDirection; } return Math.Sign((int)(e1.StackSite.SiteId - e2.StackSite.SiteId)) * sortDirection; });
          break;
      }
    }

    void SortData(List<LocatorNode3> data)
    {
      if (data == null)
      {
        return;
      }
      // Same direction scheme for merged nodes, with RangeStart as the count and RangeEnd as the
      // size; Operation sorts by Name and Stack by the node's locator display text.
      int sortDirection = virtualTreeExIOEvents.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;

      var sortColumnName = virtualTreeExIOEvents.SortColumn.Name;

      switch (sortColumnName)
      {
        case "columnNativeMemoryEvents_Count":
          data.Sort((e1, e2) => { int result = Math.Sign(e1.RangeStart - e2.RangeStart) * sortDirection; if (result == 0) { result = Math.Sign(e1.RangeEnd - e2.RangeEnd) * sortDirection; } return result; });
          break;
        case "columnNativeMemoryEvents_Size":
          data.Sort((e1, e2) => Math.Sign((long)(e1.RangeEnd - e2.RangeEnd)) * sortDirection);
          break;
        case "columnNativeMemoryEvents_Operation":
          data.Sort((e1, e2) => string.Compare(e1.Name, e2.Name) * sortDirection);
          break;
        case "columnNativeMemoryEvents_Stack":
        case "columnNativeMemoryEvents_StackID":
          data.Sort((e1, e2) => { bool foundcontinueFullName = false; return string.Compare(CommonTools.GetLocatorInfoText(ref foundcontinueFullName, null, e1.LocatorInfo, true), CommonTools.GetLocatorInfoText(ref foundcontinueFullName, null, e2.LocatorInfo, true)) * sortDirection; });
          break;
      }
    }

    private IStackInfo GetSelectedStackInfo()
    {
      var selectedWin32Info = virtualTreeExIOEvents.SelectedItem;
      IStackInfo stackInfo = null;
      // In merged mode the stack comes from the selected LocatorNode3 through CommonTools;
      // otherwise it is the selected block's StackSite, and a selected item that is not a block
      // gives null.
      if (toolStripButtonShowAsMergedBackTraces.Checked)
      {
        stackInfo = GetSelectedMergedStackInfo();
      }
      else
      {
        stackInfo = (selectedWin32Info as MemoryBlock)?.StackSite;
      }
      if (stackInfo == null)
      {
        return null;
      }
      return stackInfo;
    }

    private IStackInfo GetSelectedMergedStackInfo()
    {
      return CommonTools.GetSelectedStackInfo<LocatorNode3>(virtualTreeExIOEvents, false, true);
    }

    private void toolStripButtonShowAsMergedBackTraces_CheckedChanged(object sender, EventArgs e)
    {
      // Rebuilds the rows for the new item type, hides Address in merged mode, and widens the
      // Stack column from 400 to 600 when merged.
      virtualTreeExIOEvents.UpdateRows();
      columnNativeMemoryEvents_Address.Active = !toolStripButtonShowAsMergedBackTraces.Checked;
      if (!toolStripButtonShowAsMergedBackTraces.Checked)
      {
        columnNativeMemoryEvents_Stack.Width = 400;
      }
      else
      {
        columnNativeMemoryEvents_Stack.Width = 600;
      }
    }

    private void toolStripButtonNativeMemoryFilterShowOnlyInUse_CheckedChanged(object sender, EventArgs e)
    {
      virtualTreeExIOEvents.UpdateRows();
      // Is In Use is hidden while In-Use Only is checked, because AddFilteredAllocations then
      // keeps only blocks whose isShared is true.
      columnNativeMemoryEvents_IsInUse.Active = !toolStripButtonNativeMemoryFilterShowOnlyInUse.Checked;
    }

    void virtualTreeExIOEvents_CellDoubleClick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// List mode: the level-0 row's item is the bound List&lt;MemoryBlock&gt; and yields the
    /// filtered blocks or stack groups; a level-1 group yields its blocks when grouping. A group
    /// made from a single block has null blocks, so it gets null children, and deeper rows get an
    /// empty list.
    /// </summary>
    void virtualTreeExIOEvents_GetChildren(object sender, GetChildrenEventArgs e)
    {
      if (toolStripButtonShowAsMergedBackTraces.Checked)
      {
        virtualTreeExCallStacks_GetChildren(sender, e);
        return;
      }
      List<MemoryBlock> children = new List<MemoryBlock>();
      bool groupByStack = toolStripButtonNativeMemoryGroupByStack.Checked;
      if (e.Row.Level == 0)
      {
        AddFilteredAllocations(e, children, groupByStack);
      }
      else if (e.Row.Level == 1)
      {
        if (groupByStack)
        {
          MemoryBlockGroup group = e.Row.Item as MemoryBlockGroup;
          if (group != null)
          {
            children = group.blocks;
          }
        }
      }
      SortData(children);
      e.Children = children;
    }

    /// <summary>
    /// Filters the level-0 list into children or, when grouping, into one MemoryBlockGroup per
    /// stack SiteId (0 when the block has no site). The first block creates its group with Count 1;
    /// the second first adds a copy of the group with Count 1 as the first member and then itself,
    /// so blocks lists every member. Example: three blocks on site 7 give Count 1, 2, 3 and blocks
    /// holding the copy plus the second and third block.
    /// </summary>
    void AddFilteredAllocations(GetChildrenEventArgs e, List<MemoryBlock> children, bool groupByStack)
    {
      Dictionary<long, MemoryBlockGroup> groups = new Dictionary<long, MemoryBlockGroup>();
      List<MemoryBlock> allAllocations = e.Row.Item as List<MemoryBlock>;
      if (allAllocations == null)
      {
        return;
      }
      bool showOnlyInUse = toolStripButtonNativeMemoryFilterShowOnlyInUse.Checked;
      string filterString = host.CommonTools.GetMemoryFilterText(toolStripTextBoxNativeMemory);
      double totalCount = allAllocations.Count;
      double currentIndex = 0;
      var uiUpdater = host.UpdateProgressStart("Memory processing...");
      foreach (var memInfo in allAllocations)
      {
        currentIndex = currentIndex + 1;
        uiUpdater.UpdateProgress(currentIndex / totalCount);
        // With In-Use Only on, blocks whose isShared is false are dropped; the loader sets
        // isShared only on blocks still in its address maps at the end of the file, and on every
        // entry read from the cache.
        if (!(!memInfo.isShared & showOnlyInUse) && CommonMatch(memInfo, filterString))
        {
          if (!groupByStack)
          {
            children.Add(memInfo);
          }
          if (groupByStack)
          {
            MemoryBlockGroup currentStack;
            UInt32 siteKey = 0;
            if (memInfo.StackSite != null)
            {
              siteKey = memInfo.StackSite.SiteId;
            }
            if (!groups.ContainsKey(siteKey))
            {
              currentStack = new MemoryBlockGroup(memInfo);
              groups[siteKey] = currentStack;
              currentStack.Count = 1;
            }
            else
            {
              currentStack = groups[siteKey];
              if (currentStack.blocks == null)
              {
                MemoryBlock firstCopyInfo = new MemoryBlock(currentStack) { Count = 1 };
                currentStack.blocks = new List<MemoryBlock>() { firstCopyInfo };
              }
              currentStack.blocks.Add(memInfo);
              currentStack.Size += memInfo.Size;
              currentStack.Count++;
            }
            // Group fields merge across members: opType becomes 0 once members differ,
            // regionOffset keeps the highest member value, and MemPointerAddress becomes 0 when
            // any member differs, which leaves the group's Address cell blank.
            if (currentStack.opType != memInfo.opType)
            {
              currentStack.opType = 0;
            }
            if (memInfo.regionOffset > currentStack.regionOffset)
            {
              currentStack.regionOffset = memInfo.regionOffset;
            }
            if (currentStack.MemPointerAddress != memInfo.MemPointerAddress)
            {
              currentStack.MemPointerAddress = 0;
            }
          }
        }
      }
      // Grouping puts the groups in place of the list contents in dictionary enumeration order;
      // GetChildren sorts them afterwards.
      if (groupByStack)
      {
        children.Clear();
        children.AddRange(groups.Values.Cast<MemoryBlock>());
      }
      uiUpdater.EndUpdate();
    }

    void virtualTreeExCallStacks_GetChildren(object sender, GetChildrenEventArgs e)
    {
      // Merged mode: level 0 yields the single summary root, which makes the summary build; the
      // level-1 root row expands itself so its top frames show at once; deeper rows yield their
      // LocatorNode3 children, sorted.
      virtualTreeExIOEvents.UseHierachicSelection = true;
      if (e.Row.Level == 0)
      {
        e.Children = new List<LocatorNode3>() { virtualTreeExAllCallStacks_Root };
        return;
      }
      if (e.Row.Level == 1)
      {
        e.Row.Expand();
      }
      LocatorNode3 node = e.Row.Item as LocatorNode3;
      if (node == null)
      {
        return;
      }
      List<LocatorNode3> children = new List<LocatorNode3>(node.LocatorInfo2ChildNodes.Values.OfType<LocatorNode3>());
      SortData(children);
      e.Children = children;
    }

    /// <summary>
    /// Decides whether a block passes, in this order: Instant Search accepts everything; a nonzero
    /// Size below m_InfoMinSize fails; an empty filter passes; then the text, lowercased and
    /// wrapped as "*text*", is matched against the operation name, the address text and the
    /// lowercased stack text. Example: filter "Heap" becomes "*heap*"; with min size 512 a 100-byte
    /// block fails before any text is looked at, while a 0-byte block goes on to the text test.
    /// </summary>
    bool CommonMatch(MemoryBlock memInfo, string filterText)
    {
      if (toolStripButtonNativeMemoryInstantFilter.Checked)
      {
        return true;
      }
      if (memInfo.Size != 0 && memInfo.Size < m_InfoMinSize)
      {
        return false;
      }
      if (CommonTools.IsEmptyFilter(filterText))
      {
        return true;
      }
      bool matched;
      string pattern = "*" + filterText.ToLower() + "*";
      if (Pelreza.Common.Utility.IsMatch(pattern, memInfo.OperationNameLower))
      {
        matched = true;
      }
      else if (Pelreza.Common.Utility.IsMatch(pattern, memInfo.AddressText))
      {
        matched = true;
      }
      else
      {
        string stackText = host.CommonTools.GetStackText(memInfo.StackSite, 40, null);
        // Matching against the stack text uses the lowercase pattern wrapped in "*" on the
        // lowercased stack text.
        matched = Pelreza.Common.Utility.IsMatch(pattern, stackText?.ToLower());
      }
      if (matched)
      {
        return true;
      }
      // A filter containing "self" also matches blocks whose SiteId is uint.MaxValue, the same
      // value the Stack cell shows as "Self".
      if (!pattern.Contains("self"))
      {
        return false;
      }
      if (memInfo.StackSite != null && memInfo.StackSite.SiteId == uint.MaxValue)
      {
        matched = true;
      }
      return matched;
    }

    /// <summary>
    /// Picks the line to show from a stack text: with more than two lines, the first line that is
    /// not managed code and does not start with one of the listed allocator names; otherwise, or
    /// when every line is skipped, the first line. Example: "EEHeapAlloc\nFoo\nBar" yields "Foo",
    /// while a two-line text always yields its first line.
    /// </summary>
    static string ChopMemoriAllocationStackTo(string stackText)
    {
      string chopped = null;
      var lines = stackText.Split('\n');
      if (lines.Length > 2)
      {
        for (int i = 0; i < lines.Length; i++)
        {
          var current = lines[i];
          if (CommonTools.IsManagedCode(current))
          {
            continue;
          }
          if (current.StartsWith("EEHeapAlloc"))
          {
            continue;
          }
          if (current.StartsWith("EEVirtualAlloc"))
          {
            continue;
          }
          if (current.StartsWith("CExecutionEngine::ClrVirtualAlloc"))
          {
            continue;
          }
          if (current.StartsWith("ClrVirtualAlloc"))
          {
            continue;
          }
          chopped = current;
          break;
        }
      }
      return chopped ?? lines[0];
    }

    void virtualTreeExIOEvents_GetCellData(object sender, GetCellDataEventArgs e)
    {
      try
      {
        // Fills one cell of a block row in list mode and hands merged mode to
        // virtualTreeExCallStacks_GetCellData; every exception is swallowed, so a cell that fails
        // stays empty.
        if (toolStripButtonShowAsMergedBackTraces.Checked)
        {
          virtualTreeExCallStacks_GetCellData(sender, e);
          return;
        }
        e.CellData.OddStyle.CompatibleTextRendering = false;
        e.CellData.EvenStyle.CompatibleTextRendering = false;
        MemoryBlock win32AllocationInfo = e.Row.Item as MemoryBlock;
        if (win32AllocationInfo == null) { return; }
        switch (e.Column.Name)
        {
          case "columnNativeMemoryEvents_Time":
            e.CellData.Value = win32AllocationInfo.regionOffset;
            e.CellData.Format = "{0:N0}";
            break;
          case "columnNativeMemoryEvents_Size":
            // Blocks with opType 1 or 6 leave Size empty; the same test blanks Size Share below.
            if (win32AllocationInfo.opType == 1 || win32AllocationInfo.opType == 6)
            {
              break;
            }
            e.CellData.Value = win32AllocationInfo.Size;
            e.CellData.Format = "{0:N0}";
            break;
          case "columnNativeMemoryEvents_Operation":
            e.CellData.Value = win32AllocationInfo.OperationName;
            break;
          case "columnNativeMemoryEvents_Address":
            {
              // The address prints as hex with at least eight digits; 0, as on groups with mixed
              // addresses, prints nothing.
              if (win32AllocationInfo.MemPointerAddress == 0)
              {
                break;
              }
              e.CellData.Value = win32AllocationInfo.MemPointerAddress.ToString("X8");
            }
            break;
          case "columnNativeMemoryEvents_Size2Runtime":
            {
              if (win32AllocationInfo.opType == 1 || win32AllocationInfo.opType == 6)
              {
                break;
              }
              // Share of the merged root's total size, rounded to a whole percent: 256 bytes of a
              // 1024-byte total gives 25. Reading the root property may build the summary first.
              double percent = Math.Round((100d * win32AllocationInfo.Size) / virtualTreeExAllCallStacks_Root.RangeEnd, 0);
              e.CellData.Value = (int)percent;
              e.CellData.ShowText = false;
            }
            break;
          case "columnNativeMemoryEvents_TotalInUse":
            e.CellData.Value = win32AllocationInfo.TotalInUse;
            e.CellData.Format = "{0:N0}";
            break;
          case "columnNativeMemoryEvents_IsInUse":
            e.CellData.Value = win32AllocationInfo.isShared;
            break;
          case "columnNativeMemoryEvents_Stack":
            {
              // A SiteId of uint.MaxValue shows "Self"; another site shows "StackSite_<id>" until
              // stack text is found, then the chopped line, with the full text as tooltip and a
              // code link to frame 0.
              if (win32AllocationInfo.StackSite != null && win32AllocationInfo.StackSite.SiteId == uint.MaxValue)
              {
                e.CellData.Value = "Self";
              }
              else if (win32AllocationInfo.StackSite != null)
              {
                try
                {
                  e.CellData.Value = "StackSite_" + win32AllocationInfo.StackSite.SiteId;
                  string stacktext = host.CommonTools.GetStackText(win32AllocationInfo.StackSite, 40, null);
                  if (!string.IsNullOrEmpty(stacktext))
                  {
                    e.CellData.Value = ChopMemoriAllocationStackTo(stacktext);
                    if (win32AllocationInfo.StackSite.Stack.Count > 0)
                    {
                      host.CommonTools.SetCodeHandlerData(e, win32AllocationInfo.StackSite.Stack[0]);
                    }
                    e.CellData.ToolTip = stacktext;
                  }
                }
                catch { }
              }
              else
              {
                e.CellData.Value = "<not captured>";
              }
            }
            break;
          case "columnNativeMemoryEvents_StackID":
            if (win32AllocationInfo.StackSite == null)
            {
              break;
            }
            e.CellData.Value = win32AllocationInfo.StackSite.SiteId;
            break;
          case "columnNativeMemoryEvents_Count":
            e.CellData.Value = win32AllocationInfo.Count;
            break;
        }
      }
      catch { }
    }

    /// <summary>
    /// Fills cells for merged nodes: Count is RangeStart and Size is RangeEnd, both summed by
    /// GetCountSummaryForAllocations. The level-1 row is the summary root and reads "&lt;All&gt;"
    /// in Operation and Stack, and the m_NullRow node reads "&lt;not captured&gt;".
    /// </summary>
    private void virtualTreeExCallStacks_GetCellData(object sender, GetCellDataEventArgs e)
    {
      try
      {
        host.CommonTools.CommonCellDataSetup(e);
        e.CellData.OddStyle.CompatibleTextRendering = false;
        e.CellData.EvenStyle.CompatibleTextRendering = false;
        LocatorNode3 stackData = e.Row.Item as LocatorNode3;
        if (stackData == null) { return; }
        switch (e.Column.Name)
        {
          case "columnNativePrefix":
            CommonTools.SetPrefixCellData(e, false);
            break;
          case "columnNativeMemoryEvents_Size":
            if (stackData.OpType == 1 || stackData.OpType == 6)
            {
              break;
            }
            e.CellData.Value = stackData.RangeEnd;
            e.CellData.Format = "{0:N0}";
            break;
          case "columnNativeMemoryEvents_Operation":
            e.CellData.Value = stackData.Name;
            if (e.Row.Level == 1)
            {
              e.CellData.Value = "<All>";
            }

            break;
          case "columnNativeMemoryEvents_Size2Runtime":
            {
              if (stackData.OpType == 1 || stackData.OpType == 6)
              {
                break;
              }
              // Same rounding as in list mode against the root's RangeEnd, so the root itself
              // shows 100 whenever its total is nonzero.
              double percent = Math.Round((100d * stackData.RangeEnd) / virtualTreeExAllCallStacks_Root.RangeEnd, 0);
              e.CellData.Value = (int)percent;
              e.CellData.ShowText = false;
            }
            break;
          case "columnNativeMemoryEvents_Count":
            e.CellData.Value = stackData.RangeStart;
            break;
          case "columnNativeMemoryEvents_Stack":
            try
            {
              bool foundContinueInImage = false;

              if (e.Row.Level == 1)
              {
                e.CellData.Value = "<All>";
              }
              else if (stackData == m_NullRow)
              {
                e.CellData.Value = "<not captured>";
              }
              else
              {
                string funcstring = CommonTools.GetLocatorInfoText(ref foundContinueInImage, null, stackData.LocatorInfo, true);
                e.CellData.Value = funcstring;
                if (stackData.LocatorInfo?.FunctionInfo != null)
                {
                  host.CommonTools.SetCodeHandlerData(e, stackData.LocatorInfo.FunctionInfo);
                }
              }
            }
            catch { }
            break;
        }
      }
      catch { }
    }

    void UpdateEventsHashset(string filename, int[] refCounter)
    {

      // m_InfoList is set to an empty list before the load is queued, so a ShowLoadedData call
      // during loading binds that empty list instead of the previous one; it is replaced when the
      // load returns.
      m_InfoList = new List<MemoryBlock>();
      ThreadPool.QueueUserWorkItem(new WaitCallback(
       delegate (object state)
       {
         try
         {
           m_InfoList = GetWin32AllocationListFromEvents(filename);

           // The file is added to the host's FilesToDelete under a Monitor lock on that list;
           // lockTaken makes Exit follow only a successful Enter.
           var fileList = host.FilesToDelete;
           bool lockTaken = false;
           try
           {
             Monitor.Enter(fileList, ref lockTaken);
             host.FilesToDelete.Add(filename);
           }
           finally
           {
             if (lockTaken) Monitor.Exit(fileList);
           }
         }
         catch { }

         // The decrement comes after the catch, so refCounter[0] drops by one whether the load
         // succeeded or threw.
         Interlocked.Decrement(ref refCounter[0]);
       }));
    }

    /// <summary>
    /// Replays the binary event file. Each record starts with a UInt32 opType, a UInt64 address and
    /// an Int64 length; a non-free record of length 0 is followed by one skipped UInt32 and records
    /// nothing, and every other record by a UInt32 stack id. Allocations are stored in one of two
    /// address-keyed maps and frees take bytes out of them, so what remains at the end was still
    /// outstanding. Without the event file, a .profile cache beside it is loaded if present, else
    /// an empty list is returned.
    /// </summary>
    List<MemoryBlock> GetWin32AllocationListFromEvents(string filename)
    {
      string profilefileName = filename + ".profile";
      int memoryPageSize = 4096; // 4 KB page size
      // Clearing the cached root makes the merged view rebuild from the new data.
      _rootRow = null;
      List<MemoryBlock> result = new List<MemoryBlock>();

      if (!File.Exists(filename))
      {
        if (File.Exists(profilefileName))
        {
          return LoadEventInfos(profilefileName);
        }
        return result;
      }

      SortedDictionary<UInt64, MemoryBlock> vidDictionary = new SortedDictionary<UInt64, MemoryBlock>();
      SortedDictionary<UInt64, MemoryBlock> vid_VirtualAllocs = new SortedDictionary<UInt64, MemoryBlock>();
      SortedDictionary<UInt64, MemoryBlock> vid_VirtualAllocs2 = new SortedDictionary<UInt64, MemoryBlock>();
      // 1 MiB read buffer for the file stream.
      int step = 1 << 20;
      using (Stream file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, step))
      {
        using (BinaryReader reader = new BinaryReader(file))
        {
          int idx = 0;
          // In-Use Only is read once for the whole load: when checked, the result holds only
          // blocks left in the maps, and the button is disabled.
          bool bCheckCount = toolStripButtonNativeMemoryFilterShowOnlyInUse.Checked;
          toolStripButtonNativeMemoryFilterShowOnlyInUse.Enabled = !bCheckCount;
          List<UInt64> readPositions = new List<ulong>();

          long read_length = 0;

          while (reader.BaseStream.CanRead)
          {
            try
            {

              UInt32 opType = reader.ReadUInt32();
              long pos = reader.BaseStream.Position;
              UInt64 baseAddress = reader.ReadUInt64();


              // Position is the stream offset just after opType, where the address begins;
              // regionOffset is a running record number that also advances for skipped zero-length
              // records.
              MemoryBlock alloc_def = new MemoryBlock() { MemPointerAddress = baseAddress, opType = opType, regionOffset = idx++, Position = pos };
              Int64 length = reader.ReadInt64();

              // Virtual alloc and free records use their own map, so their addresses are matched
              // only against each other.
              if (alloc_def.IsVirtualAlloc || alloc_def.IsVirtualFree)
              {
                vidDictionary = vid_VirtualAllocs2;
              }
              else
              {
                vidDictionary = vid_VirtualAllocs;
              }

              // A free subtracts the bytes actually found in the map rather than its stated
              // length, so a free with no matching block leaves the total unchanged.
              if (alloc_def.IsFree)
              {
                long foundLength = FindLoadedProcessesAllocationLength(baseAddress, length, vidDictionary, alloc_def.IsVirtualFree);
                read_length -= foundLength;
              }
              else
              {
                if (length == 0)
                {
                  UInt32 invisible = reader.ReadUInt32();
                  continue;
                }
                else
                {
                  // opType 10 records shorter than 4096 bytes count as a full 4096-byte page: a
                  // 100-byte one adds 4096 to the total and is stored with Size 4096.
                  if (opType == 10 && length < memoryPageSize)
                  {
                    length = memoryPageSize;
                  }
                  read_length += length;

                  // A later allocation at the same address replaces the earlier entry in the map.
                  vidDictionary[baseAddress] = alloc_def;
                }
              }

              // TotalInUse is the running balance after this record. Example: allocate 100 bytes,
              // then a 100-byte opType 10 block, then free the first: totals 100, 4196, 4096.
              alloc_def.TotalInUse = read_length;

              UInt32 stackid = reader.ReadUInt32();
              SiteInfo site = null;
              // Known ids reuse the host's SiteInfo; an unknown nonzero id gets a bare SiteInfo
              // holding only the id; id 0 means no stack.
              if (host.StackSiteId2SiteInfo.ContainsKey(stackid))
              {
                site = host.StackSiteId2SiteInfo[stackid];
              }
              else
              {
                if (stackid != 0)
                {
                  site = new SiteInfo() { SiteId = stackid };
                }
              }

              alloc_def.Size = length;
              alloc_def.StackSite = site;

              if (site != null && host.Options.CaptureNativeFunctions)
              {
                site.SkipLevel = 0;
              }

              if (!bCheckCount)
              {
                result.Add(alloc_def);
              }
            }
            catch (EndOfStreamException)
            {
              // Reading past the end, even inside a partial last record, ends the loop; CanRead
              // stays true while the stream is open.
              break;
            }
          }

          if (bCheckCount)
          {
            result.AddRange(vid_VirtualAllocs.Values);
            result.AddRange(vid_VirtualAllocs2.Values);
          }

          // Every result block is first marked false, then blocks still in either map are marked
          // true, so isShared tells whether a block was outstanding at the end of the file.
          readPositions.Sort();
          foreach (var x in result)
          {
            x.isShared = false;
          }

          foreach (var x in vid_VirtualAllocs2.Values)
          {
            x.isShared = true;
          }
          foreach (var x in vid_VirtualAllocs.Values)
          {
            x.isShared = true;
          }
        }
      }


      // The per-stack summary is written as the .profile cache that LoadEventInfos reads back when
      // the event file is gone.
      var aggregatedResult = GetWin32CallstacksFromEvents(result);
      SaveEventInfos(aggregatedResult, profilefileName);

      int kernel32allocs = 0;
      long foundUnfreedSizeFromEvents = 0;
      long unfreedSize = FindVad(vidDictionary, ref kernel32allocs, ref foundUnfreedSizeFromEvents).Sum(x => (long)x.Size);
      return result;
    }

    /// <summary>
    /// Reads the cache written by SaveEventInfos. The first line holds the entry count and each
    /// later line holds stack id, size, opType and count separated by tabs. Every value is parsed
    /// as hex.
    /// </summary>
    private List<MemoryBlock> LoadEventInfos(string fileName)
    {
      List<MemoryBlock> result = new List<MemoryBlock>();
      FileStream fs = null;
      try
      {
        fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, (1 << 20));
        StreamReader stream = new StreamReader(fs);
        Int32 dictionaryEntries = (Int32)Convert.ToInt64(stream.ReadLine(), 16);
        // SaveEventInfos writes an extra "\n" inside each WriteLine, leaving a blank line after
        // every entry; reading twice the count covers them, and blank lines fail the four-field
        // check and are skipped.
        for (int i = 0; i < 2 * dictionaryEntries; i++)
        {
          string line = stream.ReadLine();
          if (line == null)
          {
            break;
          }
          var entries = line.Split('\t');
          if (entries.Length < 4)
            continue;

          var stackId = (uint)Convert.ToInt64(entries[0], 16);
          var allocsize = (long)Convert.ToInt64(entries[1], 16);
          var allocOp = (uint)Convert.ToInt64(entries[2], 16);
          var count = (int)Convert.ToInt64(entries[3], 16);

          var entry = new MemoryBlock();
          try
          {
            if (stackId != 0)
            {
              // An id missing from the host map throws and is caught, leaving StackSite null.
              entry.StackSite = host.StackSiteId2SiteInfo[stackId];
            }
          }
          catch
          {
          }
          entry.Size = allocsize;
          entry.opType = allocOp;
          entry.Count = count;
          // Cache entries are all marked isShared so In-Use Only keeps them; they carry no address
          // and no order number.
          entry.isShared = true;
          result.Add(entry);
        }
        fs.Close();
        stream.Close();
      }
      catch
      {
        try
        {
          if (fs != null)
          {
            fs.Close();
          }
        }
        catch { }
      }
      // The cache holds only per-stack totals, so the view switches to grouped, merged mode on the
      // UI thread and the host's live buttons are turned off.
      Action a = delegate
      {
        toolStripButtonNativeMemoryGroupByStack.Checked = true;
        toolStripButtonShowAsMergedBackTraces.Checked = true;
        host.EnableLiveButtons(false);
      };

      UiHelper.InvokeAsync(this, a);
      return result;
    }

    /// <summary>
    /// Writes the per-stack summary as hex text: a count line, then stack id, size, opType and
    /// count on each line. An existing file is left as it is, the status message is shown both in
    /// that case and after a write, and write errors are swallowed after closing the writer.
    /// </summary>
    void SaveEventInfos(Dictionary<long, MemoryBlockGroup> size2stack, string fileName)
    {
      if (File.Exists(fileName))
      {
        host.ShowStatusMessage(fileName, true);
        return;
      }
      StreamWriter sw = null;
      try
      {
        sw = new StreamWriter(fileName);
        sw.WriteLine(size2stack.Count.ToString("x"));
        foreach (long stackId in size2stack.Keys)
        {
          long tmp = stackId;
          MemoryBlockGroup alloc = size2stack[tmp];
          string line = string.Format("{0:x}\t{1:x}\t{2:x}\t{3:x}\n", tmp, alloc.Size, alloc.opType, alloc.Count);
          sw.WriteLine(line);
        }
        sw.Close();
        host.ShowStatusMessage(fileName, true);
      }
      catch
      {
        try
        {
          if (sw != null)
          {
            sw.Close();
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// Groups every block by stack SiteId, 0 for none, like AddFilteredAllocations but with no
    /// filter and no merging of opType, order or address. Each group's Count is its number of
    /// blocks, and its Size grows by each later member's Size.
    /// </summary>
    static Dictionary<long, MemoryBlockGroup> GetWin32CallstacksFromEvents(List<MemoryBlock> memoryEvents)
    {
      Dictionary<long, MemoryBlockGroup> data = new Dictionary<long, MemoryBlockGroup>();
      foreach (var memInfo in memoryEvents)
      {
        MemoryBlockGroup currentStack;
        UInt32 siteKey = 0;
        if (memInfo.StackSite != null)
        {
          siteKey = memInfo.StackSite.SiteId;
        }
        if (!data.ContainsKey(siteKey))
        {
          currentStack = new MemoryBlockGroup(memInfo);
          data[siteKey] = currentStack;
          currentStack.Count = 1;
        }
        else
        {
          currentStack = data[siteKey];

          if (currentStack.blocks == null)
          {
            MemoryBlock firstCopyInfo = new MemoryBlock(currentStack) { Count = 1 };
            currentStack.blocks = new List<MemoryBlock>() { firstCopyInfo };
          }
          currentStack.blocks.Add(memInfo);

          currentStack.Size += memInfo.Size;
          currentStack.Count++;
        }
      }
      return data;
    }

    /// <summary>
    /// Walks blocks in address order and merges address-contiguous opType 10 entries into
    /// MemoryRegion runs. An entry that starts inside the current run is not added; its size goes
    /// to foundSizeMemoryEvents and successCount rises. Example: 0x1000 size 0x1000, 0x1800 size
    /// 0x100 and 0x2000 size 0x1000 give one region at 0x1000 of 0x2000 bytes, with 0x100 counted.
    /// </summary>
    static List<MemoryRegion> FindVad(SortedDictionary<UInt64, MemoryBlock> vid_VirtualAllocs, ref int successCount, ref long foundSizeMemoryEvents)
    {
      List<MemoryRegion> result = new List<MemoryRegion>();
      MemoryRegion current = new MemoryRegion();

      foreach (var x in vid_VirtualAllocs.Keys)
      {
        var alloc = vid_VirtualAllocs[x];
        if (alloc.opType == 10)
        {
          if (alloc.MemPointerAddress != current.From + current.Size)
          {
            if (alloc.MemPointerAddress < current.From + current.Size)
            {
              foundSizeMemoryEvents += alloc.Size;
              successCount++;
              continue;
            }
            current = new MemoryRegion() { From = alloc.MemPointerAddress, Size = (ulong)alloc.Size };
            result.Add(current);
          }
          else
          {
            current.Size += (ulong)alloc.Size;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Remove allocation entry and return the removed size. For splits the new memory is readded.
    /// </summary>
    long FindLoadedProcessesAllocationLength(UInt64 memoryPointer, Int64 length, SortedDictionary<UInt64, MemoryBlock> virtualDict, bool isWorkingSet)
    {
      long result = 0;
      MemoryBlock entryToDelete_or_split = null;
      // Consumes the block keyed exactly at the pointer, then the block right after what was
      // consumed, until the length is used up; a length of 0 or less takes the whole block.
      // Example: blocks at 0x1000 and 0x2000 of 0x1000 each; freeing 0x2000 bytes at 0x1000
      // removes both and returns 0x2000, while freeing 0x800 at 0x1000 leaves the first block
      // keyed at 0x1000 with Size 0x800.
      do
      {
        if (!virtualDict.ContainsKey(memoryPointer))
        {
          break;
        }
        entryToDelete_or_split = virtualDict[memoryPointer];
        long stackEntryLength = entryToDelete_or_split.Size;

        if (length > 0 && length < stackEntryLength)
        {
          stackEntryLength = length;
        }

        length -= stackEntryLength;
        entryToDelete_or_split.Size -= stackEntryLength;
        result += stackEntryLength;

        if (entryToDelete_or_split.Size == 0)
        {
          bool hasRemoved = virtualDict.Remove(memoryPointer);
        }

        if (length <= 0 && stackEntryLength != 0)
        {
          break;
        }
        memoryPointer += (ulong)stackEntryLength;
      }
      while (length > 0);

      if (length <= 0)
      {
        return result;
      }

      // Only working-set frees may hit the middle of a block. For other frees an unmatched
      // remainder is dropped and only the bytes already removed above are returned.
      if (!isWorkingSet)
      {
        return result;
      }

      // The pointer lies inside a block rather than at its start, so FindAVad looks for the block
      // whose range contains it.
      MemoryBlock stackEntry = FindAVad(memoryPointer, virtualDict, ref entryToDelete_or_split);
      if (stackEntry == null)
      {
        return result;
      }


      // baseDelta is the offset of the freed pointer inside the found block and freedLength is how much
      // of the block can be freed from there. For a block at 0x1000 of 0x3000 bytes, freeing
      // 0x1000 bytes at 0x2000 gives baseDelta 0x1000 and freedLength 0x1000.
      long baseDelta = (long)(memoryPointer - entryToDelete_or_split.MemPointerAddress);
      long freedLength = Math.Min(length, entryToDelete_or_split.Size - baseDelta);
      // Freeing from inside a block turns the bytes after the freed range into a new block with
      // the original's stack and order data, and the original keeps only the part before. In the
      // example above, newLength is 0x3000 - 0x1000 - 0x1000 = 0x1000, so a 0x1000-byte block is
      // keyed at 0x3000 and the original shrinks to 0x1000.
      if (baseDelta > 0)
      {
        long newLength = entryToDelete_or_split.Size - baseDelta - length;
        if (newLength > 0)
        {
          MemoryBlock next = new MemoryBlock
          {
            Size = newLength,
            MemPointerAddress = memoryPointer + (ulong)freedLength,
            opType = stackEntry.opType,
            StackSite = stackEntry.StackSite,
            Position = stackEntry.Position,
            regionOffset = stackEntry.regionOffset,
            TotalInUse = stackEntry.TotalInUse
          };
          virtualDict[next.MemPointerAddress] = next;
        }
        entryToDelete_or_split.Size = baseDelta;
      }
      else
      {
        entryToDelete_or_split.Size -= freedLength;
      }
      length -= freedLength;
      result += freedLength;

      if (entryToDelete_or_split.Size == 0)
      {
        bool hasRemoved = virtualDict.Remove(entryToDelete_or_split.MemPointerAddress);
      }

      // Bytes past the end of the containing block are freed by a second call that matches only
      // exact block starts.
      if (length > 0)
      {
        memoryPointer += (ulong)freedLength;
        long remainingFreed = FindLoadedProcessesAllocationLength(memoryPointer, length, virtualDict, false);
        result += remainingFreed;
      }

      return result;
    }


    /// <summary>
    /// Finds the block whose range contains the pointer by binary-searching a sorted copy of the
    /// keys. On a miss, ~idx is the insertion point, and one step back gives the largest key below
    /// the pointer, accepted only if the pointer lies before that block's end. Example: keys 0x1000
    /// (size 0x3000) and 0x5000 with pointer 0x2000 give insertion point 1 and candidate 0x1000,
    /// which contains it; a pointer below every key stays at index 0 and fails the range test.
    /// </summary>
    MemoryBlock FindAVad(UInt64 memoryPointer, SortedDictionary<UInt64, MemoryBlock> virtualDict, ref MemoryBlock stackEntry)
    {
      stackEntry = null;
      UInt64 allocationBase = memoryPointer & 0UL;
      if (virtualDict.ContainsKey(allocationBase))
      {
        stackEntry = virtualDict[allocationBase];
        return stackEntry;
      }
      List<KeyValuePair<UInt64, MemoryBlock>> vidList = virtualDict.ToList();
      int idx = vidList.Select(x => x.Key).ToList().BinarySearch(memoryPointer);
      if (idx < 0)
      {
        idx = ~idx; // Search for next smaller value
        if (idx > 0)
        {
          idx = idx - 1; // Index of value, or one index to high
        }
        if (idx < vidList.Count)
        {
          MemoryBlock candidate = vidList[idx].Value;

          if (memoryPointer >= candidate.MemPointerAddress)
          {
            if (memoryPointer < (candidate.MemPointerAddress + (ulong)candidate.Size))
            {
              stackEntry = candidate;
              return candidate;
            }
          }
        }

        return null;

      }
      else
      {
        return vidList[idx].Value;
      }
    }

    private void ApplyGroupByStack(object sender, EventArgs e)
    {
      // Merge Call Stacks can be on only while grouping; ungrouping unchecks it, which runs its
      // own handler. Grouped mode shows Count, sorts by Size and uses the prefix and Stack main
      // columns; the flat list shows Total In Use, sorts by order number and drops both.
      toolStripButtonShowAsMergedBackTraces.Enabled = toolStripButtonNativeMemoryGroupByStack.Checked;
      if (toolStripButtonNativeMemoryGroupByStack.Checked)
      {
        virtualTreeExIOEvents.IndentOffset = 0;
        columnNativeMemoryEvents_Count.Active = true;
        columnNativeMemoryEvents_TotalInUse.Active = false;
        virtualTreeExIOEvents.SortColumn = columnNativeMemoryEvents_Size;
        virtualTreeExIOEvents.PrefixColumn = columnNativePrefix;
        virtualTreeExIOEvents.MainColumn = columnNativeMemoryEvents_Stack;
      }
      else
      {
        toolStripButtonShowAsMergedBackTraces.Checked = false;
        virtualTreeExIOEvents.IndentOffset = -20;
        columnNativeMemoryEvents_Count.Active = false;
        columnNativeMemoryEvents_TotalInUse.Active = true;
        virtualTreeExIOEvents.SortColumn = columnNativeMemoryEvents_Time;

        // reset main back to indented
        virtualTreeExIOEvents.PrefixColumn = null;
        virtualTreeExIOEvents.MainColumn = null;
      }
      virtualTreeExIOEvents.UpdateRows();
    }

    private void toolStripButtonNativeMemoryGroupByStack_CheckedChanged(object sender, EventArgs e)
    {
      ApplyGroupByStack(sender, e);
    }

    private void ShowLoadedData()
    {
      // Binds m_InfoList between BeginInit and EndInit, sorts it by the current column and moves
      // focus to the selected row; errors are swallowed, but EndInit still runs.
      virtualTreeExIOEvents.BeginInit();
      try
      {
        SetDataSource(m_InfoList);
        onFilterListChanged(null, null);
        virtualTreeExIOEvents.FocusRow = virtualTreeExIOEvents.SelectedRow;
      }
      catch { }
      virtualTreeExIOEvents.EndInit();
    }

    private void SetDataSource(List<MemoryBlock> data)
    {
      virtualTreeExIOEvents.DataSource = data;
    }

    private void ClearTree()
    {
      // Clears the selection and the binding, rebuilds the now empty rows and forgets the merged
      // root.
      virtualTreeExIOEvents.SelectedItem = null;
      virtualTreeExIOEvents.DataSource = null;
      virtualTreeExIOEvents.UpdateRows();
      _rootRow = null;
    }

    private void ResetData()
    {
      // Drops the loaded blocks, starts a fresh summary root and not-captured row, and sets the
      // minimum size to 0, so no block with a positive size fails the size test.
      m_InfoList = null;
      _rootRow = null;
      _rootRow = new LocatorNode3();
      m_InfoMinSize = 0;
      m_NullRow = new LocatorNode3();
    }

    protected override void Dispose(bool disposing)
    {
      // The tree field is set to null after base disposal; InnerTreeControls then returns a list
      // holding null, which SetZoom filters out.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
      virtualTreeExIOEvents = null;
    }

    /// <summary>
    /// Builds the layout: the toolbar holds the filter box, Instant Search, Force GC, a min-size
    /// combo starting at "512", a hidden In-Use Only button, and Group By Stack and Merge Call
    /// Stacks, with those last three checked at start. The tree's columns are created here, and the
    /// constructor later overrides tree settings such as AllowAutoScrollMainColumn,
    /// EnableIndentIndication and the cell data handler.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Win32AllocationsControlPage));
      this.toolStripContainerNativeMemory = new System.Windows.Forms.ToolStripContainer();
      this.toolStripNativeMemory = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelNativeMemory = new System.Windows.Forms.ToolStripLabel();
      this.toolStripTextBoxNativeMemory = new System.Windows.Forms.ToolStripTextBox();
      this.toolStripButtonNativeMemoryInstantFilter = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonForceGC = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabelNativeMemoryMinSize = new System.Windows.Forms.ToolStripLabel();
      this.toolStripComboBoxNativeMemoryMinSize = new System.Windows.Forms.ToolStripComboBox();
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonNativeMemoryGroupByStack = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonShowAsMergedBackTraces = new System.Windows.Forms.ToolStripButton();
      this.virtualTreeExIOEvents = new VirtualTreeEx();
      this.columnNativeMemoryEvents_Time = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_Operation = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_Size2Runtime = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_Size = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_Count = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_Stack = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_StackID = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_TotalInUse = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_IsInUse = new Infralution.Controls.VirtualTree.Column();
      this.columnNativeMemoryEvents_Address = new Infralution.Controls.VirtualTree.Column();
      this.columnNativePrefix = new Infralution.Controls.VirtualTree.Column();
      this.toolStripContainerNativeMemory.TopToolStripPanel.SuspendLayout();
      this.toolStripContainerNativeMemory.SuspendLayout();
      this.toolStripNativeMemory.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExIOEvents)).BeginInit();
      this.SuspendLayout();
      // 
      // icons
      // 
      this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.icons.Images.SetKeyName(0, "");
      this.icons.Images.SetKeyName(1, "");
      this.icons.Images.SetKeyName(2, "");
      this.icons.Images.SetKeyName(3, "");
      this.icons.Images.SetKeyName(4, "");
      this.icons.Images.SetKeyName(5, "");
      this.icons.Images.SetKeyName(6, "");
      this.icons.Images.SetKeyName(7, "");
      this.icons.Images.SetKeyName(8, "");
      this.icons.Images.SetKeyName(9, "");
      this.icons.Images.SetKeyName(10, "");
      this.icons.Images.SetKeyName(11, "");
      this.icons.Images.SetKeyName(12, "");
      this.icons.Images.SetKeyName(13, "");
      this.icons.Images.SetKeyName(14, "");
      this.icons.Images.SetKeyName(15, "");
      this.icons.Images.SetKeyName(16, "");
      this.icons.Images.SetKeyName(17, "");
      this.icons.Images.SetKeyName(18, "");
      // 
      // toolStripContainerNativeMemory
      // 
      this.toolStripContainerNativeMemory.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
      this.toolStripContainerNativeMemory.ContentPanel.Size = new System.Drawing.Size(800, 775);
      this.toolStripContainerNativeMemory.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainerNativeMemory.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainerNativeMemory.Margin = new System.Windows.Forms.Padding(4);
      this.toolStripContainerNativeMemory.Name = "toolStripContainerNativeMemory";
      this.toolStripContainerNativeMemory.Size = new System.Drawing.Size(800, 800);
      this.toolStripContainerNativeMemory.TabIndex = 1;
      this.toolStripContainerNativeMemory.Text = "toolStripContainer1";
      this.toolStripContainerNativeMemory.TopToolStripPanel.Controls.Add(this.toolStripNativeMemory);
      // 
      // toolStripNativeMemory
      // 
      this.toolStripNativeMemory.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripNativeMemory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripLabelNativeMemory,
        this.toolStripTextBoxNativeMemory,
        this.toolStripButtonNativeMemoryInstantFilter,
        this.toolStripSeparator2,
        this.toolStripButtonForceGC,
        this.toolStripSeparator9,
        this.toolStripLabelNativeMemoryMinSize,
        this.toolStripComboBoxNativeMemoryMinSize,
        this.toolStripButtonNativeMemoryFilterShowOnlyInUse,
        this.toolStripButtonNativeMemoryGroupByStack,
        this.toolStripButtonShowAsMergedBackTraces});
      this.toolStripNativeMemory.Location = new System.Drawing.Point(3, 0);
      this.toolStripNativeMemory.Name = "toolStripNativeMemory";
      this.toolStripNativeMemory.Size = new System.Drawing.Size(784, 25);
      this.toolStripNativeMemory.TabIndex = 0;
      // 
      // toolStripLabelNativeMemory
      // 
      this.toolStripLabelNativeMemory.Name = "toolStripLabel7";
      this.toolStripLabelNativeMemory.Size = new System.Drawing.Size(36, 22);
      this.toolStripLabelNativeMemory.Text = "Filter:";
      // 
      // toolStripTextBoxNativeMemory
      // 
      this.toolStripTextBoxNativeMemory.Name = "toolStripTextBoxNativeMemory";
      this.toolStripTextBoxNativeMemory.Size = new System.Drawing.Size(200, 25);
      this.toolStripTextBoxNativeMemory.TextChanged += new System.EventHandler(this.toolStripTextBoxNativeMemory_TextChanged);
      // 
      // toolStripButtonNativeMemoryInstantFilter
      // 
      this.toolStripButtonNativeMemoryInstantFilter.CheckOnClick = true;
      this.toolStripButtonNativeMemoryInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonNativeMemoryInstantFilter.Image = ImageResources.Search;
      this.toolStripButtonNativeMemoryInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonNativeMemoryInstantFilter.Name = "toolStripButtonNativeMemoryInstantFilter";
      this.toolStripButtonNativeMemoryInstantFilter.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonNativeMemoryInstantFilter.Text = "Instant Search (Memory Allocations)";
      this.toolStripButtonNativeMemoryInstantFilter.CheckedChanged += new System.EventHandler(this.toolStripButtonNativeMemoryInstantFilter_CheckedChanged);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator13";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonForceGC
      // 
      this.toolStripButtonForceGC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonForceGC.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonForceGC.Name = "toolStripButtonForceGC";
      this.toolStripButtonForceGC.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this.toolStripButtonForceGC.Size = new System.Drawing.Size(69, 22);
      this.toolStripButtonForceGC.Text = "Force GC";
      this.toolStripButtonForceGC.Click += new System.EventHandler(this.toolStripButtonForceGC_Click);
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripLabelNativeMemoryMinSize
      // 
      this.toolStripLabelNativeMemoryMinSize.Name = "toolStripLabel8";
      this.toolStripLabelNativeMemoryMinSize.Size = new System.Drawing.Size(54, 22);
      this.toolStripLabelNativeMemoryMinSize.Text = "Min Size:";
      // 
      // toolStripComboBoxNativeMemoryMinSize
      // 
      this.toolStripComboBoxNativeMemoryMinSize.Items.AddRange(new object[] {
        "",
        "16",
        "32",
        "64",
        "128",
        "256",
        "512",
        "1024",
        "2048",
        "4096",
        "8192",
        "16384",
        "32768",
        "65536"});
      this.toolStripComboBoxNativeMemoryMinSize.Name = "toolStripComboBoxNativeMemoryMinSize";
      this.toolStripComboBoxNativeMemoryMinSize.Size = new System.Drawing.Size(75, 25);
      this.toolStripComboBoxNativeMemoryMinSize.Text = "512";
      this.toolStripComboBoxNativeMemoryMinSize.TextChanged += new System.EventHandler(this.toolStripComboBoxNativeMemoryMinSize_TextChanged);
      // 
      // toolStripButtonNativeMemoryFilterShowOnlyInUse
      // 
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.Checked = true;
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.CheckOnClick = true;
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.Name = "toolStripButtonNativeMemoryFilterShowOnlyInUse";
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.Size = new System.Drawing.Size(73, 22);
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.Text = "In-Use Only";
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.Visible = false;
      this.toolStripButtonNativeMemoryFilterShowOnlyInUse.CheckedChanged += new System.EventHandler(this.toolStripButtonNativeMemoryFilterShowOnlyInUse_CheckedChanged);
      // 
      // toolStripButtonNativeMemoryGroupByStack
      // 
      this.toolStripButtonNativeMemoryGroupByStack.Checked = true;
      this.toolStripButtonNativeMemoryGroupByStack.CheckOnClick = true;
      this.toolStripButtonNativeMemoryGroupByStack.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolStripButtonNativeMemoryGroupByStack.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonNativeMemoryGroupByStack.Name = "toolStripButtonNativeMemoryGroupByStack";
      this.toolStripButtonNativeMemoryGroupByStack.Size = new System.Drawing.Size(91, 22);
      this.toolStripButtonNativeMemoryGroupByStack.Text = "Group By Stack";
      this.toolStripButtonNativeMemoryGroupByStack.CheckedChanged += new System.EventHandler(this.toolStripButtonNativeMemoryGroupByStack_CheckedChanged);
      // 
      // toolStripButtonShowAsMergedBackTraces
      // 
      this.toolStripButtonShowAsMergedBackTraces.Checked = true;
      this.toolStripButtonShowAsMergedBackTraces.CheckOnClick = true;
      this.toolStripButtonShowAsMergedBackTraces.CheckState = System.Windows.Forms.CheckState.Checked;
      this.toolStripButtonShowAsMergedBackTraces.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonShowAsMergedBackTraces.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonShowAsMergedBackTraces.Name = "toolStripButtonShowAsMergedBackTraces";
      this.toolStripButtonShowAsMergedBackTraces.Size = new System.Drawing.Size(104, 22);
      this.toolStripButtonShowAsMergedBackTraces.Text = "Merge Call Stacks";
      this.toolStripButtonShowAsMergedBackTraces.CheckedChanged += new System.EventHandler(this.toolStripButtonShowAsMergedBackTraces_CheckedChanged);
      // 
      // virtualTreeExIOEvents
      // 
      this.virtualTreeExIOEvents.AllowAutoScrollMainColumn = false;
      this.virtualTreeExIOEvents.CellDataHandler = null;
      this.virtualTreeExIOEvents.ColumnCustomizeFormTitle = "Customize Columns";
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Time);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Operation);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Size2Runtime);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Size);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Count);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Stack);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_StackID);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_TotalInUse);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_IsInUse);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativeMemoryEvents_Address);
      this.virtualTreeExIOEvents.Columns.Add(this.columnNativePrefix);
      this.virtualTreeExIOEvents.ContextMenuResetToDefaultsEnabled = true;
      this.virtualTreeExIOEvents.DefaultRowStyle = null;
      this.virtualTreeExIOEvents.Dock = System.Windows.Forms.DockStyle.Fill;
      this.virtualTreeExIOEvents.EnableIndentIndication = true;
      this.virtualTreeExIOEvents.ExpandOnDoubleClick = false;
      this.virtualTreeExIOEvents.HighlightText = null;
      this.virtualTreeExIOEvents.IsHighlightingActive = true;
      this.virtualTreeExIOEvents.KeepSelection = true;
      this.virtualTreeExIOEvents.Location = new System.Drawing.Point(0, 0);
      this.virtualTreeExIOEvents.MinLevel = 0;
      this.virtualTreeExIOEvents.Name = "virtualTreeExIOEvents";
      this.virtualTreeExIOEvents.PrefixColumn = this.columnNativePrefix;
      this.virtualTreeExIOEvents.RowEvenStyleBackup = null;
      this.virtualTreeExIOEvents.RowOddStyleBackup = null;
      this.virtualTreeExIOEvents.RowStyle.BackColor = System.Drawing.Color.White;
      this.virtualTreeExIOEvents.ShowIndentIndication = false;
      this.virtualTreeExIOEvents.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
      this.virtualTreeExIOEvents.TabIndex = 0;
      this.virtualTreeExIOEvents.UseHierachicSelection = false;
      // 
      // columnNativeMemoryEvents_Time
      // 
      this.columnNativeMemoryEvents_Time.Caption = "Order Number";
      this.columnNativeMemoryEvents_Time.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnNativeMemoryEvents_Time.Name = "columnNativeMemoryEvents_Time";
      this.columnNativeMemoryEvents_Time.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnNativeMemoryEvents_Operation
      // 
      this.columnNativeMemoryEvents_Operation.Caption = "Operation";
      this.columnNativeMemoryEvents_Operation.Name = "columnNativeMemoryEvents_Operation";
      // 
      // columnNativeMemoryEvents_Size2Runtime
      // 
      this.columnNativeMemoryEvents_Size2Runtime.Caption = "Size Share";
      this.columnNativeMemoryEvents_Size2Runtime.Name = "columnNativeMemoryEvents_Size2Runtime";
      this.columnNativeMemoryEvents_Size2Runtime.Sortable = false;
      this.columnNativeMemoryEvents_Size2Runtime.Width = 90;
      // 
      // columnNativeMemoryEvents_Size
      // 
      this.columnNativeMemoryEvents_Size.Caption = "Size [Bytes]";
      this.columnNativeMemoryEvents_Size.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnNativeMemoryEvents_Size.Name = "columnNativeMemoryEvents_Size";
      this.columnNativeMemoryEvents_Size.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnNativeMemoryEvents_Count
      // 
      this.columnNativeMemoryEvents_Count.Caption = "Count";
      this.columnNativeMemoryEvents_Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnNativeMemoryEvents_Count.Name = "columnNativeMemoryEvents_Count";
      this.columnNativeMemoryEvents_Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.columnNativeMemoryEvents_Count.Width = 60;
      // 
      // columnNativeMemoryEvents_Stack
      // 
      this.columnNativeMemoryEvents_Stack.Caption = "Call Stack";
      this.columnNativeMemoryEvents_Stack.Name = "columnNativeMemoryEvents_Stack";
      this.columnNativeMemoryEvents_Stack.Width = 400;
      // 
      // columnNativeMemoryEvents_StackID
      // 
      this.columnNativeMemoryEvents_StackID.Caption = "Stack Id";
      this.columnNativeMemoryEvents_StackID.Name = "columnNativeMemoryEvents_StackID";
      this.columnNativeMemoryEvents_StackID.Width = 80;
      // 
      // columnNativeMemoryEvents_TotalInUse
      // 
      this.columnNativeMemoryEvents_TotalInUse.Caption = "Total In Use [Bytes]";
      this.columnNativeMemoryEvents_TotalInUse.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnNativeMemoryEvents_TotalInUse.Name = "columnNativeMemoryEvents_TotalInUse";
      // 
      // columnNativeMemoryEvents_IsInUse
      // 
      this.columnNativeMemoryEvents_IsInUse.Caption = "Is In Use?";
      this.columnNativeMemoryEvents_IsInUse.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnNativeMemoryEvents_IsInUse.Name = "columnNativeMemoryEvents_IsInUse";
      // 
      // columnNativeMemoryEvents_Address
      // 
      this.columnNativeMemoryEvents_Address.Caption = "Address";
      this.columnNativeMemoryEvents_Address.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnNativeMemoryEvents_Address.Name = "columnNativeMemoryEvents_Address";
      // 
      // columnNativePrefix
      // 
      this.columnNativePrefix.Caption = null;
      this.columnNativePrefix.MaxAutoSizeWidth = 18;
      this.columnNativePrefix.Name = "columnNativePrefix";
      this.columnNativePrefix.Width = 18;
      // 
      // Win32AllocationsControlPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.toolStripContainerNativeMemory);
      this.Name = "Win32AllocationsControlPage";
      this.Size = new System.Drawing.Size(800, 800);
      this.toolStripContainerNativeMemory.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainerNativeMemory.TopToolStripPanel.PerformLayout();
      this.toolStripContainerNativeMemory.ResumeLayout(false);
      this.toolStripContainerNativeMemory.PerformLayout();
      this.toolStripNativeMemory.ResumeLayout(false);
      this.toolStripNativeMemory.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExIOEvents)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
