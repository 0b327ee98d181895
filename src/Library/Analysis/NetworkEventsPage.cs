/*
 * Shows captured network and SSL events in a virtual tree, either as a flat, sortable list of
 * events or as an aggregated call-stack tree. Events are read on a worker thread from a binary
 * event file and an optional companion file, given absolute times and stack sites, and bound to
 * the tree; GetChildren then filters them by time range and filter text as rows are built. In
 * grouped mode, a lazily built OperationNode2 tree supplies the rows; it is cached in
 * _socketInfoStackTree and dropped whenever the filter, time range or data change. Selection
 * changes are processed on the thread pool and marshalled back to the UI thread to highlight times
 * on the chart and to show the hex view and the stack. Gzip payloads spread over consecutive
 * events can be stitched together, stripped of HTTP chunked framing and decompressed for viewing
 * or saving.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

using Pelreza.Common;

#endregion

namespace Analysis
{
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Network events page; through ITimelineView it is told which file to load and when to bind,
  /// reset or clear its data. Its virtual tree, tool strip and columns are created in
  /// InitializeComponent and configured in InitControl.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Generated code.")]
  internal sealed class NetworkEventsPage : TreeResultControl, ITimelineView, IDisposable
  {

    #region Construction and Destruction

    /// <summary>
    /// InitControl must run first because it creates the tree through InitializeComponent. The
    /// selection, double-click and tooltip handlers attached afterwards are not wired anywhere in
    /// InitControl.
    /// </summary>
    internal NetworkEventsPage(IAnalysisContext context) : base(context)
    {
      InitControl();
      virtualTreeExSocketEvents.SelectionChanged += new EventHandler(virtualTreeExSocketEvents_SelectionChanged);
      virtualTreeExSocketEvents.CellDoubleClick += new EventHandler(virtualTreeExSocketEvents_CellDoubleClick);
      virtualTreeExSocketEvents.GetToolTipCellData += new GetCellDataHandler(virtualTreeExSocketEvents_GetCellDataTooltip);
    }

    #endregion

    #region Virtual Tree Event Handlers

    /// <summary>
    /// Alpha is zero, so the yellow passed to the chart highlighting calls in UpdateSelection is
    /// fully transparent.
    /// </summary>
    protected override Color SelectionColor
    {
      get { return Color.FromArgb(0, Color.Yellow); }
    }


    #endregion


    /// <summary>
    /// After the base class takes the new range, the cached stack tree is dropped and the rows are
    /// rebuilt, so GetChildren runs IsSocketInfoMatching again against the current range.
    /// </summary>
    public override void OnTimeRangeChanged(TimeRangeEventArgs e)
    {
      base.OnTimeRangeChanged(e);
      ResetStackTree();
      virtualTreeExSocketEvents.UpdateRows();
    }


    /// <summary>
    /// Only the Data column gets a tooltip: the full DataString, because the cell itself shows a
    /// truncated copy with control characters replaced.
    /// </summary>
    private void virtualTreeExSocketEvents_GetCellDataTooltip(object sender, GetCellDataEventArgs e)
    {
      if (e.Column != columnSocketEvents_Data) return;
      NetworkEvent si = e.Row.Item as NetworkEvent;
      e.CellData.ToolTip = si?.DataString;
    }

    /// <summary>
    /// Selection handling is pushed to the thread pool; UpdateSelection marshals its UI work back
    /// to the UI thread with InvokeSynchronously.
    /// </summary>
    private void virtualTreeExSocketEvents_SelectionChanged(object sender, EventArgs e)
    {
      ThreadPool.QueueUserWorkItem(UpdateSelection);
    }

    /// <summary>
    /// Nothing is shown when no stack is selected. For a flat event, the locator is the first
    /// IPStack entry, or null when that stack is empty. For a grouped node, it is the node's own
    /// LocatorInfo.
    /// </summary>
    private void ShowSelectedStack()
    {
      IStackInfo siteId = GetSelectedSiteId();
      if (siteId == null) return;
      NetworkEvent socketInfo = virtualTreeExSocketEvents.SelectedItem as NetworkEvent;
      OperationNode2 socketInfoStack = virtualTreeExSocketEvents.SelectedItem as OperationNode2;

      LocatorInfo rawCallStackLocator = null;
      if (socketInfo != null)
        rawCallStackLocator = socketInfo.StackSite.IPStack.Count > 0 ? socketInfo.StackSite.IPStack[0] : null;
      else if (socketInfoStack != null)
        rawCallStackLocator = socketInfoStack.LocatorInfo;

      host.JobDispatcher.ShowStackAndSource(siteId, string.Empty, host.Options, "Network - Trigger Stacks", rawCallStackLocator);
    }

    /// <summary>
    /// Also used by SetSiteFilter as the extension of the event file to read.
    /// </summary>
    public override string StatusText
    {
      get { return ".drtss"; }
    }

    public override List<VirtualTreeEx> InnerTreeControls
    {
      get { return new List<VirtualTreeEx> { virtualTreeExSocketEvents }; }
    }

    /// <summary>
    /// Null entries are dropped before zooming; InitControl calls this with 1 as the initial
    /// factor.
    /// </summary>
    public override void SetZoom(double pixelFactor)
    {
      List<VirtualTreeEx> controls = InnerTreeControls.Where(x => x != null).ToList();
      host.CommonTools.SetZoom(controls, pixelFactor);
    }

    /// <summary>
    /// Copies the method name of the first frame of the selected stack; with no selection the
    /// clipboard is left unchanged.
    /// </summary>
    protected override void CopyFunctionName(VirtualTreeEx vte) 
    {
      IStackInfo siteId = GetSelectedSiteId();
      if (siteId == null) return;
      Clipboard.SetText(siteId.Stack[0].MethodNameWithoutArgs);
    }
    /// <summary>
    /// The row item type given to the export helper follows the grouping toggle: NetworkEvent rows
    /// in the flat list, OperationNode2 rows when grouped by stack.
    /// </summary>
    protected override void CopyMultipleRows(VirtualTreeEx virtualTreeEx, List<Column> exportColumns, GetCellDataHandler cellDataHandler) {
      if (!toolStripButtonSocketGroupByStack.Checked) {
        CommonTools.ExportCompleteInfoToAscii<NetworkEvent>(virtualTreeEx, new List<Column>(), cellDataHandler);
      }
      else {
        CommonTools.ExportCompleteInfoToAscii<OperationNode2>(virtualTreeEx, new List<Column>(), cellDataHandler);
      }
    }

    /// <summary>
    /// Makes the same type choice as CopyMultipleRows, applied only to the selected row.
    /// </summary>
    protected override void CopySingleRow(VirtualTreeEx virtualTreeEx, List<Column> selectedColumns, GetCellDataHandler cellDataHandler) {
      if (!toolStripButtonSocketGroupByStack.Checked) {
        CommonTools.CopySingleRow<NetworkEvent>(virtualTreeEx.SelectedRow, new List<Column>(), cellDataHandler);
      }
      else {
        CommonTools.CopySingleRow<OperationNode2>(virtualTreeEx.SelectedRow, new List<Column>(), cellDataHandler);
      }
    }

    /// <summary>
    /// Replaces the extension of fileName with the StatusText string and starts reading that file
    /// in the background. finishedTasks is passed through so the worker can decrement its first
    /// element when done.
    /// </summary>
    void ITimelineView.SetSiteFilter(string fileName, int[] finishedTasks)
    {
      fileName = Path.ChangeExtension(fileName, StatusText);
      ReadNetworkPackageData(fileName, finishedTasks);
    }

    /// <summary>
    /// Binds the current socketInfos list to the tree and reapplies the sort.
    /// </summary>
    void ITimelineView.ClearFilters()
    {
      InitVirtualTree();
    }

    /// <summary>
    /// Only drops the cached stack tree; the next access in grouped mode rebuilds it.
    /// </summary>
    void ITimelineView.ExportData()
    {
      ResetStackTree();
    }

    /// <summary>
    /// Clears the selection, the data source, the cached tree and the parsed event list.
    /// </summary>
    void ITimelineView.RefreshChart()
    {
      ClearData();
    }

    #region Initialization Code

    /// <summary>
    /// InitializeComponent must come first because it creates every control used below. InitGui
    /// then sets the columns for the current grouping state, and the initial zoom is applied last.
    /// </summary>
    private void InitControl()
    {
      InitializeComponent();
      virtualTreeExSocketEvents.MainColumn = columnSocketEvents_Stack;
      virtualTreeExSocketEvents.GetChildren += new GetChildrenHandler(virtualTreeExSocketEvents_GetChildren);
      virtualTreeExSocketEvents.CellDataHandler = new GetCellDataHandler(virtualTreeExSocketEvents_GetCellDataEvent);
      virtualTreeExSocketEvents.AllowAutoScrollMainColumn = true;
      virtualTreeExSocketEvents.ShowRootRow = false;
      virtualTreeExSocketEvents.Dock = DockStyle.Fill;
      virtualTreeExSocketEvents.SortColumn = columnSocketEvents_Time;
      virtualTreeExSocketEvents.Visible = true;
      virtualTreeExSocketEvents.IndentOffset = -20;
      virtualTreeExSocketEvents.SortColumnChanged += new EventHandler(virtualTreeExSocketEvents_SortColumnChanged);
      virtualTreeExSocketEvents.ContextMenuStrip = ResultActivityControlContextMenuStrip;
      toolStripContainerSocketEvents.ContentPanel.Controls.Add(virtualTreeExSocketEvents);
      virtualTreeExSocketEvents.GetBinding += new GetBindingHandler(host.CommonTools.OnGetBinding);
      InitGui(null, null);
      SetZoom(1d);
    }

    /// <summary>
    /// Switches columns between the two views. Grouped mode shows Count and hides the per-event
    /// columns (times, request, error, thread, addresses, data); the flat view does the reverse.
    /// Grouped mode sorts by Length and reads socketInfoStackTree, whose getter builds and caches
    /// the tree if none is cached. UpdateRows at the end rebuilds the rows with the new layout.
    /// </summary>
    private void InitGui(object sender, EventArgs e)
    {
      columnSocketEvents_Count.Active = toolStripButtonSocketGroupByStack.Checked;
      columnSocketEvents_Time.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnSocketEvents_AbsoluteTime.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnRequestId.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnSocketEvents_ErrorCode.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnThreadId.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnSocketEvents_LocalAddress.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnSocketEvents_RemoteAddress.Active = !toolStripButtonSocketGroupByStack.Checked;
      columnSocketEvents_Data.Active = !toolStripButtonSocketGroupByStack.Checked;
      if (toolStripButtonSocketGroupByStack.Checked)
      {
        virtualTreeExSocketEvents.SortColumn = columnSocketEvents_Length;
        virtualTreeExSocketEvents.PrefixColumn = columnSocketPrefix;
        virtualTreeExSocketEvents.MainColumn = columnSocketEvents_Stack;

        // Assigning the property to its own backing field is what forces the lazy build at this
        // point.
        _socketInfoStackTree = socketInfoStackTree;
        columnSocketEvents_Stack.Width = 600;
      }
      else
      {
        virtualTreeExSocketEvents.PrefixColumn = null;
        columnSocketEvents_Stack.Width = 300;
        virtualTreeExSocketEvents.SortColumn = columnSocketEvents_Time;
        virtualTreeExSocketEvents.MainColumn = null;

        virtualTreeExSocketEvents.ToolStripFunctionShift.Enabled = false;
      }
      virtualTreeExSocketEvents.UpdateRows();
    }

    /// <summary>
    /// Builds the grouped tree from the events that pass IsSocketInfoMatching. Each node counts
    /// events in StartTicks, sums Length in TotalTicks and Duration in EndTicks, and ORs in an
    /// operation bit. The root takes every matching event. An event with a stack site adds one path
    /// of child nodes keyed by LocatorInfo; an event without one is pooled in socketInfoEmpty. A
    /// null list returns an empty root. Example: events of length 100 and 50 sharing frames A then
    /// B give root, A and B each StartTicks 2 and TotalTicks 150.
    /// </summary>
    private OperationNode2 CalculateSocketInfoStackTree(ICollection<NetworkEvent> infos)
    {
      // socketInfoEmpty is replaced on every build, so the reference test in the stack-row painter
      // matches only the node of the latest tree.
      socketInfoEmpty = new OperationNode2();
      var socketInfoInvalidStack = new OperationNode2();
      if (infos == null) return socketInfoInvalidStack;
      // Key under which the pooled no-stack node is hung below the root.
      var launchpad = new LocatorInfo(0, null);

      string filter = host.CommonTools.GetFilterString(toolStripTextBoxFilterSocketEvents);
      // Progress is the fraction of events visited, counted before filtering; for example, the
      // 250th of 1,000 events reports 0.25.
      double baseProgress = infos.Count;
      double progress = 0;
      RtaProgressInfo uhProgInfo = host.UpdateProgressStart("Socket processing...");
      foreach (NetworkEvent socEv in infos)
      {
        progress++;
        uhProgInfo.SetProgress(progress / baseProgress);
        if (!IsSocketInfoMatching(socEv, filter)) continue;
        socketInfoInvalidStack.TotalTicks += socEv.Length;
        socketInfoInvalidStack.StartTicks += 1;
        socketInfoInvalidStack.EndTicks += socEv.Duration;
        // Each operation code sets the bit at its value minus 96; for example, operation 97 sets
        // bit 1, value 2.
        socketInfoInvalidStack.Operation |= (uint)(1 << (int)(socEv.Operation - 96));

        var stackSite = socEv.StackSite;
        // add all unknown locations in one child node for better performance
        if (stackSite == null)
        {
          socketInfoEmpty.StartTicks += 1;
          socketInfoEmpty.TotalTicks += socEv.Length;
          socketInfoEmpty.EndTicks += socEv.Duration;
          continue;
        }

        // The walk starts at the root and each accepted frame becomes the parent of the next.
        // Frames skipped by the filters below therefore leave the next frame attached to the last
        // accepted one.
        OperationNode2 childNodes = socketInfoInvalidStack;
        foreach (LocatorInfo locVs in stackSite.IPStack)
        {
          // Ignored functions and frames rejected by the method filter are skipped without
          // breaking the path.
          if (!CommonTools.IsIgnoredFunction(locVs.FunctionInfo?.FunctionName))
          {
            if (!CommonTools.CheckMethodFilterWithAssembyDebugSymbols(null, locVs))
              continue;

            // find existing functions or add new ones to the tree
            OperationNode2 funcInfo;
            // An existing child for this locator is reused, so events sharing a prefix of frames
            // share nodes and their counters add up.
            if (childNodes.LocatorInfo2ChildNodes.ContainsKey(locVs))
            {
              funcInfo = childNodes.LocatorInfo2ChildNodes[locVs] as OperationNode2;
            }
            else
            {
              funcInfo = new OperationNode2();
              childNodes.LocatorInfo2ChildNodes[locVs] = funcInfo;
              funcInfo.Parent = childNodes;
            }
            // A stored child that is not an OperationNode2 is skipped, and the path continues from
            // the current parent.
            if (funcInfo == null) continue;
            funcInfo.LocatorInfo = locVs;
            funcInfo.StartTicks += 1;
            funcInfo.TotalTicks += socEv.Length;
            funcInfo.EndTicks += socEv.Duration;
            funcInfo.Operation |= (uint)(1 << (int)(socEv.Operation - 96));

            childNodes = funcInfo;
          }
        }
      }
      uhProgInfo.ProgressEnd();

      // The no-stack node is attached only if at least one matching event had no stack site.
      if (socketInfoEmpty.StartTicks > 0)
        socketInfoInvalidStack.LocatorInfo2ChildNodes[launchpad] = socketInfoEmpty;
      CommonTools.AggregateChildren(socketInfoInvalidStack, socketInfoInvalidStack, AggregateAddFunction);
      return socketInfoInvalidStack;
    }


    /// <summary>
    /// Merges item2Add into rootNode's children by LocatorInfo. A new locator is added as it is.
    /// For an existing pair of OperationNode2 nodes, the three counters are summed; for example,
    /// counts 2 and 3 give 5. The Operation mask is not combined, and entries that are not
    /// OperationNode2 are left untouched.
    /// </summary>
    void AggregateAddFunction(IParentTreeNode rootNode, IParentTreeNode item2Add)
    {
      if (!rootNode.LocatorInfo2ChildNodes.ContainsKey(item2Add.LocatorInfo))
      {
        rootNode.LocatorInfo2ChildNodes[item2Add.LocatorInfo] = item2Add;
      }
      else
      {
        OperationNode2 storedItem = item2Add as OperationNode2;
        OperationNode2 searchedItem = rootNode.LocatorInfo2ChildNodes[item2Add.LocatorInfo] as OperationNode2;
        if (searchedItem != null && storedItem != null)
        {
          searchedItem.StartTicks += storedItem.StartTicks;
          searchedItem.EndTicks += storedItem.EndTicks;
          searchedItem.TotalTicks += storedItem.TotalTicks;
        }
      }
    }

    /// <summary>
    /// Used only in grouped mode, through GetSelectedSiteId.
    /// </summary>
    private IStackInfo GetSelectedStackInfo()
    {
      return CommonTools.GetStackInfo<OperationNode2>(virtualTreeExSocketEvents, false, true);
    }

    /// <summary>
    /// In the flat view, returns the selected event's stack site (null if nothing is selected or
    /// the item is not an event). In grouped mode, returns the stack of the selected node.
    /// </summary>
    private IStackInfo GetSelectedSiteId()
    {
      var si = virtualTreeExSocketEvents.SelectedItem as NetworkEvent;
      if (!toolStripButtonSocketGroupByStack.Checked)
      {
        return si?.StackSite;
      }
      return GetSelectedStackInfo();
    }

    #endregion

    #region Data Gather methods

    /// <summary>
    /// Rows come from two sources depending on the grouping toggle. In the flat view only the
    /// level-0 root has children: its item is the bound List&lt;NetworkEvent&gt;. The children are
    /// the events that pass IsSocketInfoMatching, in list order, so the sort already applied to the
    /// list carries over. Events themselves get no children.
    /// </summary>
    private void virtualTreeExSocketEvents_GetChildren(object sender, GetChildrenEventArgs e)
    {
      if (toolStripButtonSocketGroupByStack.Checked)
      {
        virtualTreeExSocketEvents_GetChildren_ForStackRows(sender, e);
      }
      else
      {
        // Not grouped by stack.
        if (e.Row.Level == 0)
        {
          var res = new List<NetworkEvent>();
          var familyList = e.Row.Item as List<NetworkEvent>;
          if (familyList == null)
            return;
          string filter = host.CommonTools.GetFilterString(toolStripTextBoxFilterSocketEvents);
          double baseProgress = familyList.Count;
          double progress = 0;
          RtaProgressInfo uhProgInfo = host.UpdateProgressStart("Socket processing...");
          foreach (NetworkEvent socketInfo in familyList) {
            if (IsSocketInfoMatching(socketInfo, filter))
              res.Add(socketInfo);
            progress++;
            uhProgInfo.SetProgress(progress / baseProgress);
          }
          uhProgInfo.ProgressEnd();
          e.Children = res;
        }
      }
    }

    /// <summary>
    /// Grouped view: the hidden root gets a single child, the aggregated tree from
    /// socketInfoStackTree, built on first access. Each deeper node lists its
    /// LocatorInfo2ChildNodes sorted by the current sort column. The level-1 row, the &lt;All&gt;
    /// node, is expanded at once so the first frames are visible.
    /// </summary>
    private void virtualTreeExSocketEvents_GetChildren_ForStackRows(object sender, GetChildrenEventArgs e)
    {
      // Hierarchic selection is switched on whenever grouped rows are requested.
      virtualTreeExSocketEvents.UseHierachicSelection = true;
      List<OperationNode2> children;
      if (e.Row.Level == 0) {
        children = new List<OperationNode2> { socketInfoStackTree };
        e.Children = children;
        return;
      }

      OperationNode2 siStack = e.Row.Item as OperationNode2;
      if (siStack == null) return;

      children = new List<OperationNode2>(siStack.LocatorInfo2ChildNodes.Values.OfType<OperationNode2>());
      SortChildrenForStackRepresentation(children);

      e.Children = children;

      if (e.Row.Level == 1) {
        e.Row.Expand();
      }
    }

    /// <summary>
    /// Sorts child nodes by the tree's current sort column, matched against Column.Name values;
    /// columns not listed keep the stored order. Count, Length and Duration compare StartTicks,
    /// TotalTicks and EndTicks. Stack and StackID compare the formatted function name.
    /// </summary>
    private void SortChildrenForStackRepresentation(List<OperationNode2> children)
    {
      if (children == null) return;

      // 1 for ascending, -1 for descending; multiplying a comparison result by it reverses the
      // order.
      var sortDirection = (int)virtualTreeExSocketEvents.SortColumn.SortDirection == (int)ListSortDirection.Ascending ? 1 : -1;

      string sortColumnName = virtualTreeExSocketEvents.SortColumn.Name;

      if (sortColumnName == "columnSocketEvents_Count")
        children.Sort((x, y) => Math.Sign(x.StartTicks - y.StartTicks) * sortDirection);
      else if (sortColumnName == "columnSocketEvents_Operation")
        children.Sort((x, y) => string.Compare(x.OperationName, y.OperationName) * sortDirection);
      else if (sortColumnName == "columnSocketEvents_Length")
        children.Sort((x, y) => Math.Sign(x.TotalTicks - y.TotalTicks) * sortDirection);
      else if (sortColumnName == "columnSocketEvents_Duration")
        children.Sort((x, y) => Math.Sign(x.EndTicks - y.EndTicks) * sortDirection);
      else if (sortColumnName == "columnSocketEvents_StackID" ||
               sortColumnName == "columnSocketEvents_Stack")
        children.Sort((x, y) =>
        {
          bool suspicious = false;
          string first = CommonTools.FormatFunctionForMethodFilter(ref suspicious, null, x.LocatorInfo, true);
          string second = CommonTools.FormatFunctionForMethodFilter(ref suspicious, null, y.LocatorInfo, true);
          return string.Compare(first, second) * sortDirection;
        });
    }

    /// <summary>
    /// Works in three stages. Events outside timeRange, when one is set, are rejected. With Instant
    /// Search checked, every other event passes and the filter text only drives row highlighting.
    /// An empty filter also passes everything. Otherwise the lower-cased filter, wrapped in
    /// asterisks, is tried against operation, remote address, local address and data, in that
    /// order, and the stack text is checked last.
    /// </summary>
    private bool IsSocketInfoMatching(NetworkEvent socketInfo, string filter)
    {
      // Filter by timeframe.
      if (timeRange != null)
      {
        if (socketInfo.AbsoluteTime < timeRange.StartTime || socketInfo.AbsoluteTime > timeRange.EndTime)
          return false;
      }

      // Instant filter.
      if (toolStripButtonSocketsInstantFilter.Checked)
      {
        return true;
      }

      // Filter text box is empty, show all.
      if (CommonTools.IsFilterTextBoxEmptyGui(filter))
        return true;

      // Find string in all displayed properties.
      bool matching;

      // For example, the filter GET becomes *get*. Each property is lower-cased too, so these
      // comparisons ignore case.
      string pattern = "*" + filter.ToLower() + "*";

      if (socketInfo.OperationString != null && Utility.IsMatch(pattern, socketInfo.OperationString.ToLower()))
        matching = true;
      else if (socketInfo.RemoteAddress != null && Utility.IsMatch(pattern, socketInfo.RemoteAddress.ToLower()))
        matching = true;
      else if (socketInfo.LocalAddress != null && Utility.IsMatch(pattern, socketInfo.LocalAddress.ToLower()))
        matching = true;
      else if (socketInfo.DataString != null && Utility.IsMatch(pattern, socketInfo.DataString.ToLower()))
        matching = true;
      else
      {
        string sStack = host.CommonTools.GetStackText(socketInfo.StackSite, 40, null);
        matching = Utility.IsMatch(filter, sStack);
      }

      return matching;
    }


    #endregion

    #region Sorting

    /// <summary>
    /// Sorts the bound event list in place by the current sort column and rebinds it, so the tree
    /// rebuilds its rows in the new order. Returns early when the data source is not a
    /// List&lt;NetworkEvent&gt;, and swallows any exception. InitVirtualTree calls it with null
    /// arguments to apply the initial sort.
    /// </summary>
    private void virtualTreeExSocketEvents_SortColumnChanged(object sender, EventArgs e)
    {
      try
      {
        List<NetworkEvent> events = virtualTreeExSocketEvents.DataSource as List<NetworkEvent>;
        if (events == null)
          return;

        int direction = virtualTreeExSocketEvents.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;
        switch (virtualTreeExSocketEvents.SortColumn.Name)
        {
          case "columnSocketEvents_AbsoluteTime":
          // Both time columns sort by the relative Time value.
          case "columnSocketEvents_Time":
            events.Sort((x, y) => Math.Sign(x.Time - y.Time) * direction);
            break;
          case "columnThreadId":
            events.Sort((x, y) => CompareThread(x, y, direction));
            break;
          case "columnRequestId":
            events.Sort((x, y) => CompareRequestId(x, y, direction));
            break;
          case "columnSocketEvents_Operation":
            events.Sort((x, y) => string.Compare(x.OperationString, y.OperationString) * direction);
            break;
          case "columnSocketEvents_RemoteAddress":
            events.Sort((x, y) => string.Compare(x.RemoteAddress, y.RemoteAddress) * direction);
            break;
          case "columnSocketEvents_LocalAddress":
            events.Sort((x, y) => string.Compare(x.LocalAddress, y.LocalAddress) * direction);
            break;
          case "columnSocketEvents_Length":
            events.Sort((x, y) => Math.Sign(x.Length - y.Length) * direction);
            break;
          case "columnSocketEvents_ErrorCode":
            events.Sort((x, y) => Math.Sign(x.ErrorCode - y.ErrorCode) * direction);
            break;
          case "columnSocketEvents_Duration":
            events.Sort((x, y) => Math.Sign(x.Duration - y.Duration) * direction);
            break;
          case "columnSocketEvents_Data":
            events.Sort((x, y) => string.Compare(x.DataString, y.DataString) * direction);
            break;
          case "columnSocketEvents_StackID":
            events.Sort((x, y) => CompareStackId(x, y, direction));
            break;
          case "columnSocketEvents_Stack":
            events.Sort((x, y) => CompareStack(x, y, direction));
            break;
        }
        virtualTreeExSocketEvents.DataSource = events;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Orders events by the Rank of each event's thread in host.ThreadList. A thread missing from
    /// that list sorts after listed threads when ascending and before them when descending. Two
    /// missing threads are ordered by ThreadId. The same thread, or an equal rank, falls back to
    /// Time.
    /// </summary>
    private int CompareThread(NetworkEvent x, NetworkEvent y, int direction)
    {
      ThreadInfo first = host.ThreadList.FirstOrDefault(t => t.ThreadId == x.ThreadId);
      ThreadInfo second = host.ThreadList.FirstOrDefault(t => t.ThreadId == y.ThreadId);
      if (first == null && second == null)
      {
        if (x.ThreadId == y.ThreadId)
          return Math.Sign(x.Time - y.Time) * direction;
        return Math.Sign(x.ThreadId - y.ThreadId) * direction;
      }
      if (first == null)
        return direction;
      if (second == null)
        return -direction;
      if (first.Rank == second.Rank)
        return Math.Sign(x.Time - y.Time) * direction;
      return Math.Sign(first.Rank - second.Rank) * direction;
    }

    /// <summary>
    /// Events with the same request id fall back to Time, ordered by the Time column's own
    /// direction rather than this column's. For example, with the Time column descending, each
    /// request lists its latest event first.
    /// </summary>
    private int CompareRequestId(NetworkEvent x, NetworkEvent y, int direction)
    {
      if (x.RequestId == y.RequestId)
      {
        int timeDirection = columnSocketEvents_Time.SortDirection == ListSortDirection.Ascending ? 1 : -1;
        return Math.Sign(x.Time - y.Time) * timeDirection;
      }
      return Math.Sign(x.RequestId - y.RequestId) * direction;
    }

    /// <summary>
    /// Events without a stack site count as site id 0.
    /// </summary>
    private static int CompareStackId(NetworkEvent x, NetworkEvent y, int direction)
    {
      int first = 0;
      int second = 0;
      if (x.StackSite != null)
        first = (int)x.StackSite.SiteId;
      if (y.StackSite != null)
        second = (int)y.StackSite.SiteId;
      return Math.Sign(first - second) * direction;
    }

    /// <summary>
    /// Compares the full method name of the first IPStack frame, using an empty string when it is
    /// missing. Ties are ordered by ascending Time whatever the direction.
    /// </summary>
    private static int CompareStack(NetworkEvent x, NetworkEvent y, int direction)
    {
      string first = string.Empty;
      string second = string.Empty;
      if (x != null && x.StackSite?.IPStack?.Count > 0)
        first = x.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
      if (y != null && y.StackSite?.IPStack?.Count > 0)
        second = y.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
      int result = string.Compare(first, second);
      if (result == 0)
        return Math.Sign(x.Time - y.Time);
      return result * direction;
    }

    #endregion

    #region Paint Methods

    /// <summary>
    /// Fills cells for the flat view and hands grouped rows to the stack-row painter. Any exception
    /// is swallowed, leaving the cell as filled up to that point.
    /// </summary>
    private void virtualTreeExSocketEvents_GetCellDataEvent(object sender, GetCellDataEventArgs e)
    {
      try
      {
        if (toolStripButtonSocketGroupByStack.Checked) {
          virtualTreeExSocketEvents_GetCellDataEvent_ForStackRows(sender, e);
          return;
        }

        e.CellData.OddStyle.CompatibleTextRendering = false;
        e.CellData.EvenStyle.CompatibleTextRendering = false;

        var socketInfo = e.Row.Item as NetworkEvent;
        if (socketInfo == null) return;

        switch (e.Column.Name)
        {
            case "columnSocketEvents_AbsoluteTime":
                e.CellData.Value = socketInfo.AbsoluteTime.ToString("HH:mm:ss.ffffff");
                break;
            case "columnSocketEvents_Time":
            {
                // Converts ticks to milliseconds; for example, Time 3,000,000 at a ClockSpeed of
                // 1,000,000,000 shows as 3.00.
                double value = socketInfo.Time/(double) host.ClockSpeed*1e3;
                e.CellData.Value = value;
                e.CellData.Format = "{0:N2}";
                // A positive error code turns the time cell red. A new Style built from the even
                // style carries the red background, and odd rows point at the same object.
                if (socketInfo.ErrorCode > 0)
                {
                    e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
                    e.CellData.OddStyle = e.CellData.EvenStyle;
                    e.CellData.EvenStyle.BackColor = Color.Red;
                    int errorNr = socketInfo.ErrorCode;
                    // Win32Exception(int) supplies the system message text for the code, followed
                    // here by the number in parentheses.
                    string errorText = new Win32Exception(errorNr).Message + string.Format("({0})", errorNr);
                    e.CellData.ToolTip = "LastError: " + errorText;
                }
                break;
            }
            case "columnRequestId":
            {
                // Zero means no request id and leaves the cell empty. Other ids show as 8 hex
                // digits; for example, 255 shows as 000000ff.
                if (socketInfo.RequestId != 0)
                    e.CellData.Value = socketInfo.RequestId.ToString("x8");
                break;
            }
            case "columnThreadId":
            {
                e.CellData.Value = host.GetFunctionNameById(socketInfo.ThreadId);
                break;
            }
            case "columnSocketEvents_Operation":
                e.CellData.Value = socketInfo.OperationString;
                break;
            case "columnSocketEvents_Length":
                // Length is shown only for transport operations.
                if (socketInfo.IsTransportOperation)
                {
                    e.CellData.Value = socketInfo.Length;
                    e.CellData.Format = "{0:N0}";
                }
                break;
            case "columnSocketEvents_ErrorCode":
                if (socketInfo.ErrorCode != 0)
                {
                    int errorNr = socketInfo.ErrorCode;
                    e.CellData.Value = new Win32Exception(errorNr).Message + string.Format("({0})", errorNr);
                }
                break;
            case "columnSocketEvents_LocalAddress":
                e.CellData.Value = socketInfo.LocalAddress;
                break;
            case "columnSocketEvents_RemoteAddress":
                e.CellData.Value = socketInfo.RemoteAddress;
                break;
            case "columnSocketEvents_Data":
                {
                    // An Error value of Export asks for the full, untruncated DataString instead
                    // of the display copy.
                    if (e.CellData.Error == "Export") {
                        e.CellData.Value = socketInfo.DataString;
                        break;
                    }
                    if (string.IsNullOrEmpty(socketInfo.DataString)) break;
                    int stringLength = columnSocketEvents_Data.Width;
                    float fontSize = virtualTreeExSocketEvents.Font.Size;
                    // Allows about two characters per font point of column width. For example, a
                    // 300-pixel column at 8.25 pt gives 2*300/8.25 = 72.7, cut to 72 characters.
                    int length = Math.Min(socketInfo.DataString.Length, (int)(2 * stringLength / fontSize));
                    // Characters below 0x20 and from 0x7F to 0x9F are shown as dots, so binary
                    // payloads render as single-line text.
                    var s = new string(socketInfo.DataString.Substring(0, length).Select(c => (c < 0x20 || (c > 0x7e && c < 0xa0)) ? '.' : c).ToArray());
                    e.CellData.Value = s;
                    break;
                }
            case "columnSocketEvents_Duration":
            {
                double value = socketInfo.Duration/(double) host.ClockSpeed*1e3;
                e.CellData.Value = value;
                e.CellData.Format = "{0:N2}";
            }
                break;
            // The cell shows the stack text after CommonTools corrects its dollar signs, plus a
            // source-file image from the first frame. The tooltip keeps the uncorrected text.
            case "columnSocketEvents_Stack":
                {
                  string stackText = host.CommonTools.GetStackText(socketInfo.StackSite, 40, null);
                  if (string.IsNullOrEmpty(stackText)) break;
                  e.CellData.Value = CommonTools.CorrectDollarInMethodName(stackText);

                  if (socketInfo.StackSite.Stack.Count > 0)
                    host.CommonTools.SetSourceFileImageForFunctionInfo(e, socketInfo.StackSite.Stack[0]);


                  e.CellData.ToolTip = stackText;
                  break;
                }
            case "columnSocketEvents_StackID":
                {
                    // A missing stack site throws here, and the outer catch leaves the cell empty.
                    uint siteId = socketInfo.StackSite.SiteId;
                    e.CellData.Value = siteId;
                    break;
                }
            default:
                break;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Fills cells for grouped rows. Level 1 is the aggregated root and shows &lt;All&gt;. The
    /// socketInfoEmpty node is identified by reference and shows &lt;not captured&gt;. Other nodes
    /// show their formatted frame. Count, Length and Duration show StartTicks, TotalTicks and
    /// EndTicks, with Duration converted to milliseconds as in the flat view.
    /// </summary>
    private void virtualTreeExSocketEvents_GetCellDataEvent_ForStackRows(object sender, GetCellDataEventArgs e)
    {
      try {
        host.CommonTools.PaintSocketInfoStackColumn(e);

        e.CellData.OddStyle.CompatibleTextRendering = false;
        e.CellData.EvenStyle.CompatibleTextRendering = false;

        var infoStackElement = e.Row.Item as OperationNode2;
        if (infoStackElement == null) return;

        switch (e.Column.Name) {
          case "columnSocketPrefix":
            CommonTools.CreateSocketStackImageList(e, false);
            break;
          case "columnSocketEvents_Operation":
            // The operation names are shown only below the root; the root row shows <All>.
            e.CellData.Value = e.Row.Level > 1 ? infoStackElement.FlagNames : "<All>" ;
            break;
          case "columnSocketEvents_Length":
            // A total length of zero leaves the cell blank.
            if (infoStackElement.TotalTicks > 0)
            {
              e.CellData.Value = infoStackElement.TotalTicks;
              e.CellData.Format = "{0:N0}";
            }
            break;
          case "columnSocketEvents_Duration":
            {
              double value = infoStackElement.EndTicks/(double)host.ClockSpeed*1e3;
              e.CellData.Value = value;
              e.CellData.Format = "{0:N2}";
            }
            break;
          case "columnSocketEvents_Count":
            e.CellData.Value = infoStackElement.StartTicks;
            e.CellData.Format = "{0:N0}";
            break;
          case "columnSocketEvents_Stack":
            {
              try {
                bool suspicious = false;
                if (e.Row.Level == 1) {
                  e.CellData.Value = "<All>";
                }
                else if (infoStackElement == socketInfoEmpty) {
                  e.CellData.Value = "<not captured>";
                }
                else {
                  string functionName = CommonTools.FormatFunctionForMethodFilter(ref suspicious, null, infoStackElement.LocatorInfo, true);
                  e.CellData.Value = functionName;
                  if (infoStackElement.LocatorInfo.FunctionInfo != null)
                    host.CommonTools.SetSourceFileImageForFunctionInfo(e, infoStackElement.LocatorInfo.FunctionInfo);
                }
              }
              catch { }
            }
            break;
        }
      }
      catch
      {
      }
    }
    #endregion

    #region Auto Update Methods

    /// <summary>
    /// Sets the columns and text to highlight at once, then debounces the actual refresh. Each
    /// keystroke disposes the pending timer and starts a new one, 100 ms with Instant Search and
    /// 250 ms without, so only the last keystroke in a burst reaches searchTimer_Tick.
    /// </summary>
    private void textBoxFilterSocketEvents_TextChanged(object sender, EventArgs e)
    {
      virtualTreeExSocketEvents.HighlightColumns.Clear();
      virtualTreeExSocketEvents.HighlightColumns.Add(columnSocketEvents_Operation.Name);
      virtualTreeExSocketEvents.HighlightColumns.Add(columnSocketEvents_LocalAddress.Name);
      virtualTreeExSocketEvents.HighlightColumns.Add(columnSocketEvents_RemoteAddress.Name);
      virtualTreeExSocketEvents.HighlightColumns.Add(columnSocketEvents_Data.Name);
      virtualTreeExSocketEvents.HighlightColumns.Add(columnSocketEvents_Stack.Name);
      virtualTreeExSocketEvents.HighlightColumns.Add(columnThreadId.Name);
      virtualTreeExSocketEvents.HighlightColumns.Add(columnRequestId.Name);
      virtualTreeExSocketEvents.HighlightText = toolStripTextBoxFilterSocketEvents.Text;
      if (_searchTimer != null)
      {
        _searchTimer.Stop();
        _searchTimer.Dispose();
      }

      _searchTimer = new System.Windows.Forms.Timer();
      _searchTimer.Interval = toolStripButtonSocketsInstantFilter.Checked ? 100 : 250;
      _searchTimer.Tick += new EventHandler(searchTimer_Tick);
      _searchTimer.Start();
    }

    /// <summary>
    /// Drops the cached stack tree so the grouped view rebuilds with the new filter, stops the
    /// timer so it fires once, and refreshes with a null sender.
    /// </summary>
    private void searchTimer_Tick(object sender, EventArgs e)
    {
      _socketInfoStackTree = null;
      _searchTimer.Stop();
      virtualTreeExSocketEvents_ExpandOrCollapseAll(null, null);
    }

    /// <summary>
    /// A null sender means the call came from the search timer. With Instant Search on, that call
    /// only refreshes row data, since IsSocketInfoMatching then ignores the text and highlighting
    /// does the rest. Button toggles rebuild the rows with UpdateRows. The wait indicator is ended
    /// in finally, including on the early return.
    /// </summary>
    private void virtualTreeExSocketEvents_ExpandOrCollapseAll(object sender, EventArgs e)
    {
      try
      {
        ProgressIndicatorSupport progressInfo = host?.ProgressIndicator;
        progressInfo?.BeginWait(this);

        if (toolStripButtonSocketsInstantFilter.Checked && sender == null)
        {
          virtualTreeExSocketEvents.UpdateRowData();
          return;
        }
        virtualTreeExSocketEvents.UpdateRows();
      }
      finally
      {
        host?.ProgressIndicator?.EndWait(this);
      }
    }

    private void toolStripButtonSocketsInstantFilter_CheckedChanged(object sender, EventArgs e)
    {
      virtualTreeExSocketEvents_ExpandOrCollapseAll(sender, e);
    }

    /// <summary>
    /// The prefix column follows the grouping toggle before InitGui switches the other columns and
    /// rebuilds the rows.
    /// </summary>
    private void toolStripButtonSocketGroupByStack_CheckedChanged(object sender, EventArgs e)
    {
      columnSocketPrefix.Active = toolStripButtonSocketGroupByStack.Checked;
      InitGui(sender, e);
    }

    #endregion

    /// <summary>
    /// Reuses the double-click handler, which reads the selection itself.
    /// </summary>
    private void toolStripButtonShowHexEditor_Click(object sender, EventArgs e) {
      virtualTreeExSocketEvents_CellDoubleClick(null, null);
    }

    /// <summary>
    /// For a gzip event, the following events of the same stream are decoded and shown read-only;
    /// if the decoded result is empty, nothing is shown. Events that are not compressed, or whose
    /// stream can't be built, show their raw Data instead.
    /// </summary>
    private void virtualTreeExSocketEvents_CellDoubleClick(object sender, EventArgs e) {
      NetworkEvent socketInfo = virtualTreeExSocketEvents.SelectedItem as NetworkEvent;
      MemoryStream ms;
      if (CreateStreamFromSocketInfo(socketInfo, out ms))
      {
        byte[] content = ms.ToArray();
        if (content != null && content.Length > 0) {
          host.JobDispatcher.ShowHexView("Network Data", content, true);
          return;
        }
      }
      else
      {
        ShowHexEditorForSocketInfo(socketInfo, true);
      }
    }

    /// <summary>
    /// Does nothing for a null event or one without Data.
    /// </summary>
    private void ShowHexEditorForSocketInfo(NetworkEvent socketInfo, bool readOnly) {
      if (socketInfo?.Data == null) return;
      host.JobDispatcher.ShowHexView("Network Data", socketInfo.Data, readOnly);
    }

    /// <summary>
    /// Runs on a thread-pool thread and collects the absolute times to highlight. In the flat view
    /// these are the selected events' times. In grouped mode they are the times of every
    /// filter-matching event whose site id belongs to the selected nodes' stacks, as gathered by
    /// CollectSiteStack. UI work then runs synchronously on the UI thread, and any exception is
    /// swallowed.
    /// </summary>
    private void UpdateSelection(object state)
    {
      try
      {
        List<DateTime> selectedTimes;
        if (!toolStripButtonSocketGroupByStack.Checked)
        {
          selectedTimes = virtualTreeExSocketEvents.SelectedItems.OfType<NetworkEvent>().Select(x => x.AbsoluteTime).ToList();
        }
        else
        {
          List<uint> siteIds = virtualTreeExSocketEvents.SelectedItems.OfType<OperationNode2>()
            .SelectMany(x => CollectSiteStack<OperationNode2>(x))
            .Where(x => x != null)
            .Select(x => x.SiteId)
            .ToList();
          string filter = host.CommonTools.GetFilterString(toolStripTextBoxFilterSocketEvents);
          selectedTimes = socketInfos
            .Where(x => IsSocketInfoMatching(x, filter))
            .Where(x => x.StackSite != null && siteIds.Contains(x.StackSite.SiteId))
            .Select(x => x.AbsoluteTime)
            .ToList();
        }

        UiHelper.InvokeSynchronously(this, () =>
        {
          ShowHexEditorForSocketInfo(virtualTreeExSocketEvents.SelectedItem as NetworkEvent, false);
          // Chart highlighting happens under host.ChartSyncObject. The previous times go to
          // HighlightRanges before the new list replaces them and is highlighted.
          lock (host.ChartSyncObject)
          {
            host.HighlightRanges(highlightedTimes, SelectionColor);
            highlightedTimes = selectedTimes;
            host.HighlightTimes(selectedTimes, SelectionColor);
          }
          ShowSelectedStack();
        });
      }
      catch
      {
      }
    }

    #region Init/free component

    /// <summary>
    /// Designer components are disposed only on explicit disposal. The tree field is cleared after
    /// the base class finishes, so the null check in IsGzipSaveEnabled returns false afterwards.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing) 
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
      virtualTreeExSocketEvents = null;
    }

    private System.Windows.Forms.ToolStripContainer toolStripContainerSocketEvents;
    private System.Windows.Forms.ToolStrip toolStripSocketEvents;
    private System.Windows.Forms.ToolStripLabel toolStripLabelSocketEvents;
    private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilterSocketEvents;
    private System.Windows.Forms.ToolStripButton toolStripButtonSocketsInstantFilter;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
    private System.Windows.Forms.ToolStripButton toolStripButtonSocketGroupByStack;
    private Column columnSocketEvents_Time;
    private Column columnSocketEvents_AbsoluteTime;
    private Column columnSocketEvents_ErrorCode;
    private Column columnSocketEvents_Operation;
    private Column columnSocketEvents_Length;
    private Column columnSocketEvents_Duration;
    private Column columnSocketEvents_Count;
    private Column columnSocketEvents_Data;
    private Column columnSocketEvents_LocalAddress;
    private Column columnSocketEvents_RemoteAddress;
    private Column columnSocketEvents_Stack;
    private Column columnSocketEvents_StackID;
    private Column columnSocketPrefix;
    private VirtualTreeEx virtualTreeExSocketEvents;
    private Column columnThreadId;
    private Column columnRequestId;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton toolStripButtonShowHexEditor;
    private System.ComponentModel.IContainer components;

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() 
    {
      this.components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkEventsPage));
      this.toolStripContainerSocketEvents = new System.Windows.Forms.ToolStripContainer();
      this.toolStripSocketEvents = new System.Windows.Forms.ToolStrip();
      this.toolStripLabelSocketEvents = new System.Windows.Forms.ToolStripLabel();
      this.toolStripTextBoxFilterSocketEvents = new System.Windows.Forms.ToolStripTextBox();
      this.toolStripButtonSocketsInstantFilter = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonSocketGroupByStack = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonShowHexEditor = new System.Windows.Forms.ToolStripButton();
      this.virtualTreeExSocketEvents = new VirtualTreeEx();
      this.columnSocketEvents_Time = new Column();
      this.columnSocketEvents_AbsoluteTime = new Column();
      this.columnRequestId = new Column();
      this.columnThreadId = new Column();
      this.columnSocketEvents_ErrorCode = new Column();
      this.columnSocketEvents_Operation = new Column();
      this.columnSocketEvents_Length = new Column();
      this.columnSocketEvents_Duration = new Column();
      this.columnSocketEvents_Count = new Column();
      this.columnSocketEvents_Data = new Column();
      this.columnSocketEvents_LocalAddress = new Column();
      this.columnSocketEvents_RemoteAddress = new Column();
      this.columnSocketEvents_Stack = new Column();
      this.columnSocketEvents_StackID = new Column();
      this.columnSocketPrefix = new Column();
      this.toolStripContainerSocketEvents.TopToolStripPanel.SuspendLayout();
      this.toolStripContainerSocketEvents.SuspendLayout();
      this.toolStripSocketEvents.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExSocketEvents)).BeginInit();
      this.SuspendLayout();
      // 
      // imageList1
      // 
      this.icons.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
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
      // toolStripContainerSocketEvents
      // 
      // 
      // toolStripContainerSocketEvents.ContentPanel
      // 
      this.toolStripContainerSocketEvents.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
      this.toolStripContainerSocketEvents.ContentPanel.Size = new System.Drawing.Size(510, 475);
      this.toolStripContainerSocketEvents.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainerSocketEvents.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainerSocketEvents.Margin = new System.Windows.Forms.Padding(4);
      this.toolStripContainerSocketEvents.Name = "toolStripContainerSocketEvents";
      this.toolStripContainerSocketEvents.Size = new System.Drawing.Size(510, 500);
      this.toolStripContainerSocketEvents.TabIndex = 1;
      // 
      // toolStripContainerSocketEvents.TopToolStripPanel
      // 
      this.toolStripContainerSocketEvents.TopToolStripPanel.Controls.Add(this.toolStripSocketEvents);
      this.toolStripSocketEvents.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripSocketEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripSocketEvents.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabelSocketEvents,
            this.toolStripTextBoxFilterSocketEvents,
            this.toolStripButtonSocketsInstantFilter,
            this.toolStripSeparator15,
            this.toolStripButtonSocketGroupByStack,
            this.toolStripSeparator1,
            this.toolStripButtonShowHexEditor});
      this.toolStripSocketEvents.Location = new System.Drawing.Point(3, 0);
      this.toolStripSocketEvents.Name = "toolStripSocketEvents";
      this.toolStripSocketEvents.Size = new System.Drawing.Size(436, 25);
      this.toolStripSocketEvents.TabIndex = 0;
      // 
      // toolStripLabelSocketEvents
      // 
      this.toolStripLabelSocketEvents.Name = "toolStripLabelSocketEvents";
      this.toolStripLabelSocketEvents.Size = new System.Drawing.Size(36, 22);
      this.toolStripLabelSocketEvents.Text = "Filter:";
      // 
      // toolStripTextBoxFilterSocketEvents
      // 
      this.toolStripTextBoxFilterSocketEvents.Name = "toolStripTextBoxFilterSocketEvents";
      this.toolStripTextBoxFilterSocketEvents.Size = new System.Drawing.Size(200, 25);
      this.toolStripTextBoxFilterSocketEvents.TextChanged += new System.EventHandler(this.textBoxFilterSocketEvents_TextChanged);
      // 
      // toolStripButtonSocketsInstantFilter
      // 
      this.toolStripButtonSocketsInstantFilter.CheckOnClick = true;
      this.toolStripButtonSocketsInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSocketsInstantFilter.Image = ImageResources.Search;
      this.toolStripButtonSocketsInstantFilter.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonSocketsInstantFilter.Name = "toolStripButtonSocketsInstantFilter";
      this.toolStripButtonSocketsInstantFilter.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonSocketsInstantFilter.Text = "Instant Search (Sockets)";
      this.toolStripButtonSocketsInstantFilter.CheckedChanged += new System.EventHandler(this.toolStripButtonSocketsInstantFilter_CheckedChanged);
      // 
      // toolStripSeparator15
      // 
      this.toolStripSeparator15.Name = "toolStripSeparator15";
      this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonSocketGroupByStack
      // 
      this.toolStripButtonSocketGroupByStack.CheckOnClick = true;
      this.toolStripButtonSocketGroupByStack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripButtonSocketGroupByStack.Image = ((Image)(resources.GetObject("toolStripButtonSocketGroupByStack.Image")));
      this.toolStripButtonSocketGroupByStack.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonSocketGroupByStack.Name = "toolStripButtonSocketGroupByStack";
      this.toolStripButtonSocketGroupByStack.Size = new System.Drawing.Size(91, 22);
      this.toolStripButtonSocketGroupByStack.Text = "Group By Stack";
      this.toolStripButtonSocketGroupByStack.CheckedChanged += new System.EventHandler(this.toolStripButtonSocketGroupByStack_CheckedChanged);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonShowHexEditor
      // 
      this.toolStripButtonShowHexEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonShowHexEditor.Image = ((Image)(resources.GetObject("toolStripButtonShowHexEditor.Image")));
      this.toolStripButtonShowHexEditor.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonShowHexEditor.Margin = new System.Windows.Forms.Padding(15, 1, 0, 2);
      this.toolStripButtonShowHexEditor.Name = "toolStripButtonShowHexEditor";
      this.toolStripButtonShowHexEditor.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonShowHexEditor.Text = "Show Hex Editor";
      this.toolStripButtonShowHexEditor.Click += new System.EventHandler(this.toolStripButtonShowHexEditor_Click);
      // 
      // virtualTreeExSocketEvents
      // 
      this.virtualTreeExSocketEvents.AllowAutoScrollMainColumn = false;
      this.virtualTreeExSocketEvents.CellDataHandler = null;
      this.virtualTreeExSocketEvents.ColumnCustomizeFormTitle = "Customize Columns";
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Time);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_AbsoluteTime);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnRequestId);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnThreadId);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_ErrorCode);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Operation);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Length);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Duration);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Count);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Data);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_LocalAddress);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_RemoteAddress);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_Stack);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketEvents_StackID);
      this.virtualTreeExSocketEvents.Columns.Add(this.columnSocketPrefix);
      this.virtualTreeExSocketEvents.ContextMenuResetToDefaultsEnabled = true;
      this.virtualTreeExSocketEvents.DefaultRowStyle = null;
      this.virtualTreeExSocketEvents.EnableIndentIndication = true;
      this.virtualTreeExSocketEvents.ExpandOnDoubleClick = false;
      this.virtualTreeExSocketEvents.HighlightText = null;
      this.virtualTreeExSocketEvents.IsHighlightingActive = true;
      this.virtualTreeExSocketEvents.KeepSelection = true;
      this.virtualTreeExSocketEvents.Location = new System.Drawing.Point(0, 0);
      this.virtualTreeExSocketEvents.MinLevel = 0;
      this.virtualTreeExSocketEvents.Name = "virtualTreeExSocketEvents";
      this.virtualTreeExSocketEvents.RowEvenStyleBackup = null;
      this.virtualTreeExSocketEvents.RowOddStyleBackup = null;
      this.virtualTreeExSocketEvents.RowStyle.BackColor = Color.White;
      this.virtualTreeExSocketEvents.ShowIndentIndication = false;
      this.virtualTreeExSocketEvents.StyleTemplate = StyleTemplate.HighlightRow;
      this.virtualTreeExSocketEvents.TabIndex = 0;
      this.virtualTreeExSocketEvents.TurnOffIndentationIndication = false;
      this.virtualTreeExSocketEvents.UseHierachicSelection = false;
      // 
      // columnSocketEvents_Time
      // 
      this.columnSocketEvents_Time.Caption = "Relative Time [ms]";
      this.columnSocketEvents_Time.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnSocketEvents_Time.Name = "columnSocketEvents_Time";
      this.columnSocketEvents_Time.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnSocketEvents_AbsoluteTime
      // 
      this.columnSocketEvents_AbsoluteTime.Caption = "Time";
      this.columnSocketEvents_AbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
      this.columnSocketEvents_AbsoluteTime.Name = "columnSocketEvents_AbsoluteTime";
      this.columnSocketEvents_AbsoluteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnRequestId
      // 
      this.columnRequestId.Caption = "Request ID";
      this.columnRequestId.Name = "columnRequestId";
      // 
      // columnThreadId
      // 
      this.columnThreadId.Caption = "Thread";
      this.columnThreadId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnThreadId.Name = "columnThreadId";
      // 
      // columnSocketEvents_ErrorCode
      // 
      this.columnSocketEvents_ErrorCode.Caption = "ErrorCode";
      this.columnSocketEvents_ErrorCode.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnSocketEvents_ErrorCode.Name = "columnSocketEvents_ErrorCode";
      this.columnSocketEvents_ErrorCode.Width = 75;
      // 
      // columnSocketEvents_Operation
      // 
      this.columnSocketEvents_Operation.Caption = "Operation";
      this.columnSocketEvents_Operation.Name = "columnSocketEvents_Operation";
      this.columnSocketEvents_Operation.Width = 60;
      // 
      // columnSocketEvents_Length
      // 
      this.columnSocketEvents_Length.Caption = "Length [Bytes]";
      this.columnSocketEvents_Length.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnSocketEvents_Length.Name = "columnSocketEvents_Length";
      this.columnSocketEvents_Length.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.columnSocketEvents_Length.Width = 75;
      // 
      // columnSocketEvents_Duration
      // 
      this.columnSocketEvents_Duration.Caption = "Duration [ms]";
      this.columnSocketEvents_Duration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnSocketEvents_Duration.Name = "columnSocketEvents_Duration";
      this.columnSocketEvents_Duration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnSocketEvents_Count
      // 
      this.columnSocketEvents_Count.Active = false;
      this.columnSocketEvents_Count.Caption = "Count";
      this.columnSocketEvents_Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnSocketEvents_Count.Name = "columnSocketEvents_Count";
      this.columnSocketEvents_Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.columnSocketEvents_Count.Width = 70;
      // 
      // columnSocketEvents_Data
      // 
      this.columnSocketEvents_Data.Caption = "Data";
      this.columnSocketEvents_Data.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
      this.columnSocketEvents_Data.Name = "columnSocketEvents_Data";
      this.columnSocketEvents_Data.Width = 300;
      // 
      // columnSocketEvents_LocalAddress
      // 
      this.columnSocketEvents_LocalAddress.Caption = "Local Address";
      this.columnSocketEvents_LocalAddress.Name = "columnSocketEvents_LocalAddress";
      this.columnSocketEvents_LocalAddress.Width = 150;
      // 
      // columnSocketEvents_RemoteAddress
      // 
      this.columnSocketEvents_RemoteAddress.Caption = "Remote Address";
      this.columnSocketEvents_RemoteAddress.Name = "columnSocketEvents_RemoteAddress";
      this.columnSocketEvents_RemoteAddress.Width = 150;
      // 
      // columnSocketEvents_Stack
      // 
      this.columnSocketEvents_Stack.Caption = "Call Stack";
      this.columnSocketEvents_Stack.Name = "columnSocketEvents_Stack";
      this.columnSocketEvents_Stack.Width = 400;
      // 
      // columnSocketEvents_StackID
      // 
      this.columnSocketEvents_StackID.Active = false;
      this.columnSocketEvents_StackID.Caption = "Stack Id";
      this.columnSocketEvents_StackID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnSocketEvents_StackID.Name = "columnSocketEvents_StackID";
      // 
      // columnSocketPrefix
      // 
      this.columnSocketPrefix.Caption = null;
      this.columnSocketPrefix.MaxAutoSizeWidth = 18;
      this.columnSocketPrefix.Name = "columnSocketPrefix";
      this.columnSocketPrefix.Width = 18;
      // 
      // NetworkEventsControlPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.toolStripContainerSocketEvents);
      this.Name = "NetworkEventsControlPage";
      this.Size = new System.Drawing.Size(510, 500);
      this.toolStripContainerSocketEvents.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainerSocketEvents.TopToolStripPanel.PerformLayout();
      this.toolStripContainerSocketEvents.ResumeLayout(false);
      this.toolStripContainerSocketEvents.PerformLayout();
      this.toolStripSocketEvents.ResumeLayout(false);
      this.toolStripSocketEvents.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.virtualTreeExSocketEvents)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    #endregion

    /// <summary>
    /// socketInfos is set to an empty list at once, so readers see no events until the worker
    /// replaces it with the parsed list. The worker decrements finishedTasks[0] atomically,
    /// including when parsing throws, so the caller's count of pending loads goes down either way.
    /// </summary>
    private void ReadNetworkPackageData(string file, int[] finishedTasks)
    {
      socketInfos = new List<NetworkEvent>();
      ThreadPool.QueueUserWorkItem(state =>
      {
        try
        {
          socketInfos = Parse(file);
          host.ShowStatusMessage(file, true);
          // Status is reported for the event file and for the companion file name that ReadEvents
          // also uses.
          host.ShowStatusMessage(file + "l", true);
        }
        catch { }
        Interlocked.Decrement(ref finishedTasks[0]);
      });
    }

    /// <summary>
    /// Clears the cached stack tree, reads the events, then copies addresses between events of the
    /// same request. An event whose RemoteAddress is &lt;&gt; takes the remote and local address of
    /// the last event with the same RequestId and a known address. Events with RequestId 0 are left
    /// alone. For example, a request-7 event with &lt;&gt; takes both addresses from the last
    /// request-7 event that had them.
    /// </summary>
    private List<NetworkEvent> Parse(string file)
    {
      _socketInfoStackTree = null;
      List<NetworkEvent> events = ReadEvents(file);

      var eventsByRequestId = new Dictionary<long, NetworkEvent>();
      foreach (NetworkEvent socketInfo in events)
      {
        if (socketInfo.RequestId != 0 && socketInfo.RemoteAddress != "<>")
          eventsByRequestId[socketInfo.RequestId] = socketInfo;
      }

      foreach (NetworkEvent socketInfo in events)
      {
        NetworkEvent known;
        if (socketInfo.RequestId != 0 && eventsByRequestId.TryGetValue(socketInfo.RequestId, out known) && socketInfo.RemoteAddress == "<>")
        {
          socketInfo.RemoteAddress = known.RemoteAddress;
          socketInfo.LocalAddress = known.LocalAddress;
        }
      }
      return events;
    }

    /// <summary>
    /// Reads NetworkEvent records until ReadNetworkEvent returns null. It then reads SslEvent
    /// records from the companion file (the name with l appended) if that file exists, keeping only
    /// those with a nonzero operation and SSLBufferType 1. If the main file is missing, an empty
    /// list is returned and the companion file is not read. Shared read-write access lets the files
    /// be opened while another process still writes them.
    /// </summary>
    private List<NetworkEvent> ReadEvents(string file)
    {
      var events = new List<NetworkEvent>();
      if (!File.Exists(file)) return events;
      using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      using (BinaryReader br = new BinaryReader(fs))
        while (true)
        {
          NetworkEvent socketInfo = NetworkEvent.ReadNetworkEvent(br);
          if (socketInfo == null) break;
          events.Add(socketInfo);
          AttachStackSite(socketInfo);
        }

      string sslFile = file + "l";
      if (!File.Exists(sslFile)) return events;
      using (var fs = new FileStream(sslFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      using (BinaryReader br = new BinaryReader(fs))
        while (true)
        {
          SslEvent sslEvent = SslEvent.ReadNetworkEvent(br);
          if (sslEvent == null) break;
          if (sslEvent.Operation != 0 && sslEvent.SSLBufferType == 1)
          {
            events.Add(sslEvent);
            AttachStackSite(sslEvent);
          }
        }

      // Sorting the combined list by Time interleaves the SSL events with the others.
      return events.OrderBy(x => x.Time).ToList();
    }

    /// <summary>
    /// Looks up the stack site by processId in host.StackSiteId2SiteInfo; 0 or an unknown id leaves
    /// StackSite unset. With native capture on, the site's SkipLevel is set to 0. AbsoluteTime must
    /// be computed before LoadTimeOffset is subtracted, because it is derived from the raw Time
    /// value.
    /// </summary>
    private void AttachStackSite(NetworkEvent socketInfo)
    {
      if (socketInfo.processId != 0 && host.StackSiteId2SiteInfo.ContainsKey(socketInfo.processId))
      {
        socketInfo.StackSite = host.StackSiteId2SiteInfo[socketInfo.processId];
        if (host.Options.CaptureNativeFunctions)
          socketInfo.StackSite.SkipLevel = 0;
      }
      socketInfo.AbsoluteTime = host.ToDateTime(socketInfo.Time);
      socketInfo.Time -= host.LoadTimeOffset;
    }

    #region virtual tree

    /// <summary>
    /// Binds socketInfos between BeginInit and EndInit. Stack columns appear only when
    /// CapturePerformance is off, and the prefix column only when the view is also grouped. The
    /// sort handler is called directly to apply the current sort to the bound list, and the focused
    /// row follows the selection. Exceptions during binding are swallowed, so EndInit still runs.
    /// </summary>
    private void InitVirtualTree()
    {
      virtualTreeExSocketEvents.BeginInit();

      bool isCallStacks = !host.Options.CapturePerformance;
      columnSocketEvents_Stack.Active = isCallStacks;
      columnSocketPrefix.Active = isCallStacks && toolStripButtonSocketGroupByStack.Checked;

      try
      {
        FilterSocketList(socketInfos);
        virtualTreeExSocketEvents_SortColumnChanged(null, null);
        virtualTreeExSocketEvents.FocusRow = virtualTreeExSocketEvents.SelectedRow;
      }
      catch { }

      virtualTreeExSocketEvents.EndInit();
    }

    /// <summary>
    /// Binds the list as it is; filtering happens later in GetChildren.
    /// </summary>
    private void FilterSocketList(List<NetworkEvent> socketInfos)
    {
      virtualTreeExSocketEvents.DataSource = socketInfos;
    }

    private void ClearData()
    {
      virtualTreeExSocketEvents.SelectedItem = null;
      virtualTreeExSocketEvents.DataSource = null;
      virtualTreeExSocketEvents.UpdateRows();
      _socketInfoStackTree = null;
      socketInfos = null;
    }

    /// <summary>
    /// Also gives socketInfoEmpty a fresh node, which CalculateSocketInfoStackTree replaces again
    /// on the next build.
    /// </summary>
    private void ResetStackTree()
    {
      _socketInfoStackTree = null;
      socketInfoEmpty = new OperationNode2();
    }

    #endregion

    #region ShowAllCommonInterface
    public override bool CanSaveData
    {
      get { return true; }
    }
    public override bool CanSelectStream
    {
      get { return true; }
    }
    public override bool CanSaveGzip
    {
      get { return true; }
    }
    /// <summary>
    /// Enabled only for exactly one selected event that reports gzip data; returns false once the
    /// tree has been disposed.
    /// </summary>
    public override bool IsGzipSaveEnabled
    {
      get
      {
        if (virtualTreeExSocketEvents == null) return false;
        if (virtualTreeExSocketEvents.SelectedItems.Count != 1) return false;

        var selection = virtualTreeExSocketEvents.SelectedItem as NetworkEvent;
        return selection != null && selection.IsGzipCompressed();
      }
    }
    /// <summary>
    /// Writes the decoded content of the selected gzip stream to the chosen file. The stream from
    /// CreateStreamFromSocketInfo starts at position 0, so CopyTo writes all of it. When no stream
    /// can be built, no file is created; the confirmation is shown in either case.
    /// </summary>
    protected override void OnSaveGzip(object sender, EventArgs e)
    {
      if (virtualTreeExSocketEvents.SelectedItems.Count != 1) return;

      SaveFileDialog saveFileDialog1 = new SaveFileDialog() {
        CheckPathExists = false,
        Filter = @"Data (*.data)|*.data",
        Title = "Save Gzip Stream As"
      };

      if (saveFileDialog1.ShowDialog() != DialogResult.OK)
        return;

      var socketInfo = virtualTreeExSocketEvents.SelectedItem as NetworkEvent;
      MemoryStream sourceStream;
      if (CreateStreamFromSocketInfo(socketInfo, out sourceStream)) {
        using (Stream fileStream = File.Create(saveFileDialog1.FileName)) {
          sourceStream.CopyTo(fileStream);
        }
      }

      MessageBox.Show(this, "File " + saveFileDialog1.FileName + " saved.", "Save Gzip Stream", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    /// <summary>
    /// Concatenates the raw Data of the selected events, ordered by AbsoluteTime, into one file.
    /// The chosen filter only sets the file name; the bytes are written the same way for every
    /// type.
    /// </summary>
    protected override void OnSaveData(object sender, EventArgs e)
    {
      SaveFileDialog saveFileDialog1 = new SaveFileDialog() {
        CheckPathExists = false,
        Filter = @"XML(*.xml) | *.xml | Gzip(*.gz) | *.gz | Text(*.txt) | *.txt | Binary(*.bin) | *.bin",
        Title = "Save Data As"
      };

      if (saveFileDialog1.ShowDialog() != DialogResult.OK)
        return;

      List<byte[]> sockets = virtualTreeExSocketEvents.SelectedItems.OfType<NetworkEvent>().OrderBy(x => x.AbsoluteTime).Select(x => x.Data).ToList();

      using (Stream fileStream = File.Create(saveFileDialog1.FileName)) {
        foreach (byte[] packageContent in sockets) {
          fileStream.Write(packageContent, 0, packageContent.Length);
        }
      }

      MessageBox.Show(this, "File " + saveFileDialog1.FileName + " saved.", "Save Data", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    /// <summary>
    /// With exactly one event selected, extends the selection to that event followed by the events
    /// FindConnectedSockets returns.
    /// </summary>
    protected override void OnSelectStream(object sender, EventArgs e)
    {
      List<NetworkEvent> selectedSocketInfos = virtualTreeExSocketEvents.SelectedItems.OfType<NetworkEvent>().ToList();
      var selectedItem = virtualTreeExSocketEvents.SelectedItem as NetworkEvent;
      if (selectedSocketInfos.Count == 1) {
        IList<NetworkEvent> connected = FindConnectedSockets(selectedItem);
        List<NetworkEvent> selectCount = new List<NetworkEvent> { selectedItem };
        selectCount.AddRange(connected);
        virtualTreeExSocketEvents.SelectedItems = selectCount;
      }
    }

    /// <summary>
    /// Collects the events that continue the selected one's stream: later events on the same
    /// thread, in AbsoluteTime order, with the same operation. It stops at the first different
    /// operation or at a gap of more than 2 seconds since the previously collected event; the first
    /// match is not checked against the selected event. SSL events match only other SSL events, and
    /// the selected event is excluded because Time must be strictly greater. For example, events
    /// 0.5 s, 1.2 s and 4 s after it yield the first two.
    /// </summary>
    private IList<NetworkEvent> FindConnectedSockets(NetworkEvent socketInfo) {
      var connected = new List<NetworkEvent>();

      List<NetworkEvent> all = virtualTreeExSocketEvents.DataSource as List<NetworkEvent>;
      if (socketInfo is SslEvent)
        all = all.Where(x => x is SslEvent).ToList();

      all = all.OrderBy(x => x.AbsoluteTime).ToList();
      NetworkEvent first = null;
      foreach (NetworkEvent info in all.Where(x => x.ThreadId == socketInfo.ThreadId && x.Time > socketInfo.Time)) {
        if (info.Operation != socketInfo.Operation) break;
        if (first != null) {
          if ((info.AbsoluteTime - first.AbsoluteTime).TotalSeconds > 2) break;
        }
        connected.Add(info);
        first = info;
      }

      return connected;
    }

    /// <summary>
    /// Returns false with ms null for a null or uncompressed event, or on any exception, such as a
    /// data source that is not an event list. Otherwise it gathers the same run of events as
    /// FindConnectedSockets, with the gap measured as Time in milliseconds (over 2000 ends the
    /// run), and decodes them with CombineEventData. An empty decoded result still returns true.
    /// </summary>
    private bool CreateStreamFromSocketInfo(NetworkEvent socketInfo, out MemoryStream ms) {
      ms = null;
      if (socketInfo == null || !socketInfo.IsGzipCompressed()) return false;

      // not using UsingStream - because disposal needs to be handled explicitly
      Stream outputStream = new MemoryStream();
      try
      {
        List<NetworkEvent> allSockets = new List<NetworkEvent>();
        List<NetworkEvent> dataSource = virtualTreeExSocketEvents.DataSource as List<NetworkEvent>;

        List<NetworkEvent> all = dataSource.OrderBy(x => x.AbsoluteTime).ToList();
        if (socketInfo is SslEvent)
          all = all.Where(x => x is SslEvent).ToList();

        NetworkEvent last = null;
        foreach (NetworkEvent info in all.Where(x => x.ThreadId == socketInfo.ThreadId && x.Time > socketInfo.Time)) {
          if (info.Operation != socketInfo.Operation) break;
          // 0\r\n\r\n is the terminating zero-length chunk; it is skipped without becoming last.
          if (info.DataString == "0\r\n\r\n") continue;
          if (last != null) {
            double lastTime = last.Time / (double)host.ClockSpeed * 1000d;
            double timeDif = info.Time / (double)host.ClockSpeed * 1000d - lastTime;
            if (timeDif > 2000) {
              break;
            }
          }
          allSockets.Add(info);
          last = info;
        }

        byte[] content = CombineEventData(allSockets);

        ms = new MemoryStream(content);

        return true;
      }
      catch {
        return false;
      }
      finally {
        outputStream.Close();
      }
    }

    /// <summary>
    /// Joins the Data of the events in order, strips the chunked framing with ReadChunkedData, then
    /// gunzips the result. An empty result at either stage returns an empty array, and invalid gzip
    /// data also yields an empty array through ReadGzipStream.
    /// </summary>
    public byte[] CombineEventData(IEnumerable<NetworkEvent> sockets) {

      byte[] chunkMessageContent = sockets.SelectMany(x=>x.Data).ToArray();
      if (chunkMessageContent.Length == 0)
        return new byte[0];

      byte[] gzipMessageContent = ReadChunkedData(chunkMessageContent);
      if (gzipMessageContent.Length == 0)
        return new byte[0];

      return ReadGzipStream(gzipMessageContent);
    }

    private byte[] ReadChunkedData(byte[] messageContent)
    {
      using(var inputStream = new MemoryStream(messageContent, false))
      using (var outputStream = new MemoryStream())
      {
        for (; ; )
        {
          string line = ReadLine(inputStream);
          if (line == null) break;

          int chunkLength;
          if(!int.TryParse(line, NumberStyles.HexNumber, null, out chunkLength) || chunkLength <= 0) break;

          byte[] dataBuffer = new byte[chunkLength];
          int bytesLeftInChunk = chunkLength;
          while (bytesLeftInChunk > 0)
          {
            int bytesRead = inputStream.Read(dataBuffer, chunkLength - bytesLeftInChunk, bytesLeftInChunk);
            if (bytesRead <= 0) break;
            bytesLeftInChunk -= bytesRead;
          }

          outputStream.Write(dataBuffer, 0, chunkLength - bytesLeftInChunk);
          ReadLine(inputStream); // This is the "footer" that follows each chunk
        }

        return outputStream.ToArray();
      }
    }

    /// <summary>
    /// Reads one line as ASCII, ending at \r\n, a lone \n or end of input, without returning the
    /// terminator. A \r followed by another byte keeps both bytes in the line. Returns null only
    /// when the input was already exhausted, so an empty line yields an empty string.
    /// </summary>
    private string ReadLine(Stream inputStream)
    {
      using (var lineBuf = new MemoryStream())
      {
        for (; ; )
        {
          int nextByte = inputStream.ReadByte();
          if (nextByte < 0)
          {
            if (lineBuf.Length == 0)
              return null;
            break;
          }
          else if (nextByte == '\r')
          {
            int followingByte = inputStream.ReadByte();
            if (followingByte == '\n' || followingByte < 0)
              break;
            lineBuf.WriteByte((byte)nextByte);
            lineBuf.WriteByte((byte)followingByte);
          }
          else if (nextByte == '\n')
          {
            break;
          }
          else
          {
            lineBuf.WriteByte((byte)nextByte);
          }
        }
        return System.Text.Encoding.ASCII.GetString(lineBuf.ToArray());
      }
    }


    /// <summary>
    /// Decompresses a whole gzip buffer. Invalid gzip data gives an empty array; other exceptions
    /// reach the caller.
    /// </summary>
    private byte[] ReadGzipStream(byte[] content)
    {
      try
      {
        using (var inputStream = new MemoryStream(content, false))
        using (GZipStream gzipStream = new GZipStream(inputStream, CompressionMode.Decompress))
        using (var outputStream = new MemoryStream())
        {
          gzipStream.CopyTo(outputStream);
          return outputStream.ToArray();
        }
      }
      catch (InvalidDataException)
      {
        return new byte[0];
      }
    }

    #endregion


    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }


    #region SocketStack

    /// <summary>
    /// Cache behind socketInfoStackTree, where null means rebuild on the next read. Parse,
    /// ClearData, ResetStackTree and the search timer clear it.
    /// </summary>
    private OperationNode2 _socketInfoStackTree;
    /// <summary>
    /// Node that pools events without a stack site; compared by reference when grouped rows are
    /// painted.
    /// </summary>
    private OperationNode2 socketInfoEmpty;
    /// <summary>
    /// Debounce timer for the filter text box, replaced on every keystroke.
    /// </summary>
    private System.Windows.Forms.Timer _searchTimer;
    /// <summary>
    /// Full list of parsed events. ReadNetworkPackageData's worker replaces it, and InitVirtualTree
    /// binds it to the tree.
    /// </summary>
    private List<NetworkEvent> socketInfos;
    /// <summary>
    /// Times highlighted by the last selection, handed back to the chart before new ones replace
    /// them.
    /// </summary>
    private List<DateTime> highlightedTimes = new List<DateTime>();

    /// <summary>
    /// Builds the grouped tree from the tree's current data source on first read and caches it;
    /// with no event list bound, the empty root is cached. Setting the property replaces the cache.
    /// </summary>
    private OperationNode2 socketInfoStackTree
    {
      get
      {
        if (_socketInfoStackTree != null) return _socketInfoStackTree;

        List<NetworkEvent> socInf = virtualTreeExSocketEvents.DataSource as List<NetworkEvent>;
        var socInfStackBase = CalculateSocketInfoStackTree(socInf);

        _socketInfoStackTree = socInfStackBase;
        return _socketInfoStackTree;
      }
      set
      {
        _socketInfoStackTree = value;
      }
    }

    #endregion
  }
}
