/*
 * Presents GDI objects in three linked trees: a flat list of object types with counts, the records
 * of the selected type that fall in the current time range, and a tree of call stacks built from
 * the records selected there. Control moves downward through selection events. Choosing a type
 * makes that GdiObjectTypeSummary the data source of d_treeControlAllocationStacks, whose
 * GetChildren handler filters and sorts its records. Selecting records highlights their times in
 * the host timeline and passes the selection to d_treeControlInstances, which builds
 * AllocationStackItem nodes from their stacks. A timer-delayed filter box narrows or highlights
 * those nodes by method name, and a time-range change replays the type selection so the lower
 * trees rebuild.
 */
namespace Analysis
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Infralution.Controls.VirtualTree;
  using Pelreza.Common;
  using Pelreza.RuntimeAnalyzer;
  using Pelreza.RuntimeAnalyzer.Controls;
  using Pelreza.SpeedTrace.TraceAnalyzer;

  /// <summary>
  /// Shows the GDI object types, their instances and the allocation stacks of the selected instances.
  /// </summary>
  internal sealed partial class GdiObjectsCoreControlPage : TreeResultControl
  {
    #region Private Variables
    private SplitContainer d_splitContainerOuter;
    private SplitContainer d_splitContainerInner;
    private VirtualTreeEx d_treeControlTypesOverview;
    private VirtualTreeEx d_treeControlAllocationStacks;
    private VirtualTreeEx d_treeControlInstances;
    private Column d_columnTypesOverviewObjectType;
    private Column d_columnTypesOverviewCount;
    private Column d_columnAllocationStacksPrefixColumn;
    private Column d_columnAllocationStacksCount;
    private Column d_columnAllocationStacksStackFrame;
    private System.ComponentModel.BackgroundWorker d_backgroundWorker1;
    private Column d_columnInstancesHandle;
    private Column d_columnInstancesKernelAddress;
    private Column d_columnInstancesUserAddress;
    private Column d_columnInstancesTypeId;
    private Column d_columnInstancesIndex;
    private Column d_columnInstancesThread;
    private Column d_columnInstancesTime;
    private Column d_columnInstancesAbsoluteTime;
    private Column columnInstancesOperation;
    private Column columnInstancesDuration;
    private Column columnInstancesInfo;
    private Column d_columnInstanceRaw;

    private ToolStripContainer d_toolStripContainerAllocationStacks;

    private ToolStrip d_toolStrip1;
    private ToolStripLabel d_toolStripLabel1;
    private ToolStripTextBox d_allocationStackInstantFilter;
    private ToolStripButton d_toolStripButtonAllocationStackInstantFilter;

    /// <summary>
    /// Delay timer for the filter box. It is replaced by a new instance on every keystroke, so only
    /// the last keystroke within the interval triggers a refresh.
    /// </summary>
    private System.Timers.Timer d_delayTimer;
    /// <summary>
    /// Text box whose rendered filter is held in d_lastText. GetLastText reuses that value only
    /// when it is asked for this same box.
    /// </summary>
    private ToolStripTextBox d_lastTextBox;

    /// <summary>
    /// Cached result of RenderFilter for d_lastTextBox, such as "*brush*" for the input "Brush".
    /// </summary>
    private string d_lastText;

    /// <summary>
    /// Selected instances in the instances control.
    /// </summary>
    private List<DateTime> d_selectedInstances = new List<DateTime>();

    /// <summary>
    /// Last time that GetLastText executed successfully.
    /// </summary>
    private DateTime d_lastTime = DateTime.MinValue;
    #endregion

    #region Constructors etc
    /// <summary>
    /// Creates an instance of this class.
    /// <seealso cref="TreeResultControl"/>
    /// </summary>
    /// <param name="ramDiagPopup"></param>
    public GdiObjectsCoreControlPage(IAnalysisContext ramDiagPopup)
      : base(ramDiagPopup)
    {
      // The designer code creates the three trees without placing them in any panel. They are
      // docked and added to the containers below, after the setup calls have attached their row
      // and cell handlers.
      this.InitializeComponent();
      this.HideCopyFunctionName();

      this.d_treeControlTypesOverview.Dock = DockStyle.Fill;
      this.d_treeControlAllocationStacks.Dock = DockStyle.Fill;
      this.d_treeControlInstances.Dock = DockStyle.Fill;

      this.SetupTypeTabControlMenus();
      this.SetupAllocationStackTabControlMenus();
      this.SetupInstancesTabControlMenus();

      this.d_splitContainerInner.Panel1.Controls.Add(this.d_treeControlTypesOverview);
      this.d_splitContainerInner.Panel2.Controls.Add(this.d_treeControlAllocationStacks);
      this.d_toolStripContainerAllocationStacks.ContentPanel.Controls.Add(this.d_treeControlInstances);

      // Starts with empty lists, so UpdateTypeSummary can bind SummaryTypes before any data is
      // loaded.
      this.SummaryTypes = new List<GdiObjectTypeSummary>();
      this.AllInstances = new List<ApiCallRecord>();
      // Selecting a node in the lower stack tree opens its allocation trigger stack; see
      // InstancesSelectionChanged.
      this.d_treeControlInstances.SelectionChanged += this.InstancesSelectionChanged;
    }

    /// <summary>
    /// The inner tree controls to be exported if the Inner Tree Elements sub menu is selected.
    /// <lit>
    /// <item>An empty list, if no export should be possible.</item>
    /// <item>A list with all inner tree controls.</item>
    /// </lit>
    /// </summary>
    public override List<VirtualTreeEx> InnerTreeControls
    {
      get
      {
        // Builds a new list on every get, in this order: types overview, record tree, stack tree.
        return new List<VirtualTreeEx>()
                 {
                   this.d_treeControlTypesOverview,
                   this.d_treeControlAllocationStacks,
                   this.d_treeControlInstances
                 };
      }
    }
    #endregion

    #region Event handling infrastructure
    public override void OnTimeRangeChanged(TimeRangeEventArgs e)
    {
      base.OnTimeRangeChanged(e);

      // Stores the range that FilterByTimeRange reads. It must be set before the replay below,
      // because the record tree's GetChildren applies it when its rows are rebuilt.
      this.timeRange = e;
      // Replays the current type selection with a null sender. The record tree is rebound to the
      // selected type and reloaded under the new range, and the stack tree is cleared until
      // records are selected again.
      this.d_treeControlTypesOverview_SelectionChanged(null, EventArgs.Empty);
    }

    #region Context menu handling
    /// <summary>
    /// Shows the selected method name in the clipboard
    /// </summary>
    /// <param name="sender"></param>
    protected override void CopyFunctionName(VirtualTreeEx sender)
    {
      // Uses the selected node of the stack tree (d_treeControlInstances), not the record tree.
      // Nothing is copied when no AllocationStackItem is selected.
      var stackInfo = this.GetSelectedAllocationStack();
      if (stackInfo == null)
        return;
      // Copies the method name of the first frame of the collected site stack.
      Clipboard.SetText(stackInfo.Stack[0].MethodNameWithoutArgs);
    }

    /// <summary>
    /// Called if one of the Export... context menu items has been clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="columns"></param>
    /// <param name="getCellDataHandler"></param>
    protected override void CopyMultipleRows(VirtualTreeEx sender, List<Column> columns, GetCellDataHandler getCellDataHandler)
    {
      // Picks the row type from the tree that raised the menu: type summaries, ApiCallRecord rows
      // for the record tree, and AllocationStackItem nodes for the stack tree. Any other sender
      // exports nothing.
      if (sender == this.d_treeControlTypesOverview)
        CommonTools.ExportCompleteInfoToAscii<GdiObjectTypeSummary>(sender, new List<Column>(), getCellDataHandler);
      else if (sender == this.d_treeControlAllocationStacks)
        CommonTools.ExportCompleteInfoToAscii<ApiCallRecord>(sender, new List<Column>(), getCellDataHandler);
      else if (sender == this.d_treeControlInstances)
        CommonTools.ExportCompleteInfoToAscii<AllocationStackItem>(sender, new List<Column>(), getCellDataHandler);
    }

    /// <summary>
    /// Called if one of the Export... context menu items has been clicked.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="columns"></param>
    /// <param name="getCellDataHandler"></param>
    protected override void CopySingleRow(VirtualTreeEx sender, List<Column> columns, GetCellDataHandler getCellDataHandler)
    {
      // Uses the same dispatch as CopyMultipleRows, but exports only the selected row of the
      // sending tree.
      if (sender == this.d_treeControlTypesOverview)
        CommonTools.ExportAllColumnsToAsciiClip<GdiObjectTypeSummary>(sender.SelectedRow, new List<Column>(), getCellDataHandler);
      else if (sender == this.d_treeControlAllocationStacks)
        CommonTools.ExportAllColumnsToAsciiClip<ApiCallRecord>(sender.SelectedRow, new List<Column>(), getCellDataHandler);
      else if (sender == this.d_treeControlInstances)
        CommonTools.ExportAllColumnsToAsciiClip<AllocationStackItem>(sender.SelectedRow, new List<Column>(), getCellDataHandler);
    }

    /// <summary>
    /// Opens the source file at the right line if possible.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void InstancesSelectionChanged(object sender, EventArgs e)
    {
      var stackInfo = this.GetSelectedAllocationTriggerStack(this.d_treeControlInstances);
      if (stackInfo == null)
        return;

      // The locator of the selected AllocationStackItem, if there is one, goes along with the
      // stack so the source view can open at the right place. Otherwise null is passed.
      var stackItem = this.d_treeControlInstances.SelectedItem as AllocationStackItem;
      LocatorInfo locatorInfo = null;
      if (stackItem != null)
        locatorInfo = stackItem.LocatorInfo;

      this.host.JobDispatcher.ShowStackAndSource(
        stackInfo,
        string.Empty,
        this.host.Options,
        $"GDI Object - Allocation Trigger Stack",
        locatorInfo);
    }

    /// <summary>
    /// Gets the stack info which holds the selected tree row.
    /// </summary>
    /// <param name="treeControl"></param>
    /// <returns></returns>
    private IStackInfo GetSelectedAllocationTriggerStack(VirtualTree treeControl)
    {
      // Resolves the selected AllocationStackItem of the given tree through the host's
      // FunctionInfoMap. Unlike GetSelectedAllocationStack, it works on whatever tree is passed
      // in.
      return CommonTools.GetSelectedStackCommon<AllocationStackItem>(treeControl, false, true, this.host.FunctionInfoMap);
    }

    /// <summary>
    /// Gets the stack info which holds the selected tree row.
    /// </summary>
    /// <returns></returns>
    private IStackInfo GetSelectedAllocationStack()
    {
      AllocationStackItem allocationStack = this.d_treeControlInstances.SelectedItem as AllocationStackItem;
      if (allocationStack == null)
        return null;
      // Builds the site stack from this node using the host's function map. CopyFunctionName reads
      // its first frame.
      return allocationStack.CollectSiteStack(this.host.FunctionInfoMap);
    }
    #endregion

    #endregion

    #region Public Properties
    /// <summary>
    /// Provides access to the internal d_treeControlInstances member.
    /// </summary>
    internal VirtualTreeEx TreeControlInstances
    {
      get { return this.d_treeControlInstances; }
    }
    /// <summary>
    /// Provides access to the internal d_treeControlAllocationStacks member.
    /// </summary>
    internal VirtualTreeEx TreeControlAllocationStacks
    {
      get { return this.d_treeControlAllocationStacks; }
    }
    /// <summary>
    /// Provides access to the internal d_treeControlTypesOverview member.
    /// </summary>
    internal VirtualTreeEx TreeControlTypesOverview
    {
      get { return this.d_treeControlTypesOverview; }
    }
    /// <summary>
    /// Shows the summary types in the types overview, or clears it once the host has been disposed.
    /// </summary>
    internal void UpdateTypeSummary()
    {
      // Once the host is disposed, its data is no longer shown, so the tree is emptied instead of
      // being rebound to SummaryTypes.
      if (this.host.WasDisposed)
      {
        this.d_treeControlTypesOverview.DataSource = null;
        this.d_treeControlTypesOverview.UpdateRows();
      }
      else
      {
        // Binds the list itself, so the sort in d_treeControlTypesOverview_GetChildren reorders
        // SummaryTypes in place.
        d_treeControlTypesOverview.DataSource = this.SummaryTypes;
        this.d_treeControlTypesOverview.UpdateRows();
      }
    }
    /// <summary>
    /// Clears the types overview, the allocation stack tree and the instances tree.
    /// </summary>
    internal void ClearTrees()
    {
      // Only the data sources are cleared. SummaryTypes, AllInstances and the timeline highlights
      // stay as they are.
      this.d_treeControlTypesOverview.DataSource = null;
      this.d_treeControlAllocationStacks.DataSource = null;
      this.d_treeControlInstances.DataSource = null;
    }
    /// <summary>
    /// A list of all summary types extracted from the dump.
    /// </summary>
    internal List<GdiObjectTypeSummary> SummaryTypes { get; set; }

    /// <summary>
    /// A list of all GDI object instances extracted from the dump.
    /// </summary>
    private List<ApiCallRecord> AllInstances { get; set; }
    #endregion

    #region Private Methods

    /// <summary>
    /// Collapses the lower pane and sorts the instances by kernel address.
    /// </summary>
    internal void SetupAllocationStackTabControlColumns()
    {
      // Setting the splitter distance to the full height pushes it to the bottom. This leaves the
      // lower panel, which holds the filter and the stack tree, at its smallest size.
      this.d_splitContainerOuter.SplitterDistance = this.d_splitContainerOuter.Height;
      // The record tree's GetChildren has no case for the kernel address column. With this sort
      // column the records keep the order in which the time filter returns them.
      this.d_treeControlAllocationStacks.SortColumn = this.d_columnInstancesKernelAddress;
    }

    /// <summary>
    /// Gets the cell data handler of the types overview.
    /// <seealso cref="GetCellDataHandler"/>
    /// </summary>
    internal GetCellDataHandler TypesOverviewCellDataHandler
    {
      get
      {
        // Exposes the same handler the tree uses, so an export renders cells exactly as they are
        // displayed.
        return this.d_treeControlTypesOverview_CellDataHandler;
      }
    }

    /// <summary>
    /// Gets the cell data handler of the allocation stacks.
    /// <seealso cref="GetCellDataHandler"/>
    /// </summary>
    public GetCellDataHandler AllocationStacksCustomCellDataHandler
    {
      get
      {
        // Returns the cell handler of d_treeControlInstances, the tree of AllocationStackItem
        // nodes.
        return this.d_treeControlInstances_CellDataHandler;
      }
    }

    /// <summary>
    /// Gets the function info for the allocation stacks level.
    /// </summary>
    /// <param name="functionId"></param>
    /// <returns></returns>
    private FunctionInfo GetAllocationStackFunctionInfo(long functionId)
    {
      FunctionInfo functionInfo = null;
      // Ids missing from the host's map get a placeholder instead of null. For id 42 its name is
      // "Unknown Id=42///".
      if (!this.host.FunctionInfoMap.TryGetValue(functionId, out functionInfo))
        functionInfo = new FunctionInfo(string.Format("Unknown Id={0}///", functionId));
      return functionInfo;
    }

    /// <summary>
    /// Updates all tables in response to a change of the instant filter.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void d_InstantFilterTextBox_TextChanged(object sender, EventArgs e)
    {
      // Highlighting follows every keystroke at once; only the row refresh is delayed.
      d_treeControlInstances.HighlightText = this.d_allocationStackInstantFilter.Text;

      if (this.d_delayTimer != null)
      {
        // The previous timer is stopped and disposed, so a refresh pending from an earlier
        // keystroke never fires.
        this.d_delayTimer.Stop();
        this.d_delayTimer.Dispose();
      }

      // With the filter button checked, the tree is only re-highlighted, so the shorter 100 ms
      // delay is used; otherwise rows are rebuilt after 250 ms. SynchronizingObject makes Elapsed
      // run on this control's UI thread, where the tree may be touched.
      this.d_delayTimer = new System.Timers.Timer()
      {
        Interval = this.d_toolStripButtonAllocationStackInstantFilter.Checked ? 100 : 250,
        SynchronizingObject = this
      };
      this.d_delayTimer.Elapsed += this.DelayTimer_Elapsed;
      this.d_delayTimer.Start();
    }

    /// <summary>
    /// The method which is executed after the delay period.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DelayTimer_Elapsed(object sender, EventArgs e)
    {
      // Stopping makes the timer fire once per burst of keystrokes instead of repeating.
      this.d_delayTimer.Stop();
      // A null sender tells the click handler that the call came from the timer rather than from
      // the button.
      this.d_toolStripButtonAllocationStackInstantFilter_Click(null, null);
    }

    /// <summary>
    /// Refreshes the allocation stack tree with the current filter.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void d_toolStripButtonAllocationStackInstantFilter_Click(object sender, EventArgs e)
    {
      try
      {
        var tree = d_treeControlInstances;

        // Refreshes the cached rendered filter, so the GetChildren calls triggered below reuse it.
        var initialText = this.GetLastText(d_allocationStackInstantFilter);

        // Null-conditional calls let the refresh run even when no host or progress indicator is
        // set. The EndWait in finally pairs with this BeginWait even if the update throws.
        this.host?.ProgressIndicator?.BeginWait(this);

        // When the button is checked and the timer made the call, rows stay as they are and only
        // cell data is redrawn with the new highlight. A button click, or the unchecked mode,
        // rebuilds the rows, which reruns d_treeControlInstances_GetChildren and its name filter.
        if (this.d_toolStripButtonAllocationStackInstantFilter.Checked && (sender == null))
        {
          tree.UpdateRowData();
        }
        else
        {
          tree.UpdateRows();

          // After a rebuild, the first top-level stack node is expanded so its frames are visible.
          if (tree.RootRow.NumChildren > 0)
            tree.RootRow.ChildRowByIndex(0).Expand();
        }
      }
      finally
      {
        this.host?.ProgressIndicator?.EndWait(this);
      }
    }

    /// <summary>
    /// Gets the text content of the ToolStripTextBox after first rendering the filter non linear.
    /// </summary>
    /// <param name="toolStripTextBox"></param>
    /// <returns></returns>
    private string GetLastText(ToolStripTextBox toolStripTextBox)
    {
      // Repeated calls for the same text box within 0.2 seconds of the last render return the
      // cached string without reading the box. The many GetChildren calls of one rebuild therefore
      // mostly share a single render.
      if (toolStripTextBox == this.d_lastTextBox)
      {
        if ((DateTime.Now - this.d_lastTime).TotalSeconds < 0.2)
          return this.d_lastText;
      }

      // Any other box, or an expired cache, renders the text anew and restarts the 0.2 second
      // window.
      string newText = RenderFilter(toolStripTextBox.Text);

      this.d_lastText = newText;
      this.d_lastTextBox = toolStripTextBox;
      this.d_lastTime = DateTime.Now;
      return newText;
    }

    /// <summary>
    /// Surrounds the filter pattern text with a star prefix and postfix.
    /// </summary>
    /// <param name="newFilter"></param>
    /// <returns></returns>
    private static string RenderFilter(string newFilter)
    {
      // Null and empty text pass through unchanged, and FilterIsNullOrEmpty treats them as no
      // filter.
      if (string.IsNullOrEmpty(newFilter))
        return newFilter;

      // Lowercases the text and wraps it in stars, so "Brush" becomes "*brush*". Matching is then
      // done on lowercase text on both sides.
      return "*" + newFilter.ToLower() + "*";
    }

    /// <summary>
    /// Indicates, whether any instance of the provided allocation stack is available in the instance tree.
    /// </summary>
    /// <param name="methodNames">The method names to check.</param>
    /// <param name="filter">The stack filter.</param>
    /// <returns></returns>
    private bool AreInstancesAvailable(List<long> methodNames, string filter)
    {
      //// No instant filter means each stack is valid.
      if (d_toolStripButtonAllocationStackInstantFilter.Checked)
        return true;

      //// Empty filter is also shown.
      if (FilterIsNullOrEmpty(filter))
        return true;

      //// Check, whether any filter matches.
      string filterPattern = "*" + filter.ToLower() + "*";
      // The filter usually comes from GetLastText already lowercased and starred. "Brush"
      // therefore arrives as "*brush*", and the pattern becomes "**brush**". A stack is kept as
      // soon as any one frame matches, and an empty id list keeps nothing under a non-empty
      // filter.
      foreach (long methodName in methodNames)
      {
        // Unknown ids are checked against the name of their placeholder from
        // GetAllocationStackFunctionInfo.
        string methodNameToCheck = this.GetAllocationStackFunctionInfo(methodName).MethodNameWithoutArgs.ToLower();
        if (Utility.IsMatch(filterPattern, methodNameToCheck))
          return true;
      }

      //// No filter match found.
      return false;
    }

    /// <summary>
    /// Indicates, whether the provided filter text is empty or exists solely as a star pattern.
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    private static bool FilterIsNullOrEmpty(string filter)
    {
      if (string.IsNullOrEmpty(filter))
        return true;
      // Stars alone count as no filter: "*" or "***" trims to an empty string and returns true,
      // just as null or empty input does.
      filter = filter.Trim('*');
      if (string.IsNullOrEmpty(filter))
        return true;
      return false;
    }

    /// <summary>
    /// Gets all instances, which lie inside the current time range.
    /// </summary>
    /// <param name="summaryType"></param>
    /// <returns>The instances.</returns>
    private List<ApiCallRecord> GetInstancesMatchingInstantFilter(GdiObjectTypeSummary summaryType)
    {
      // OfType keeps only ApiCallRecord entries and drops nulls. ToList below yields a new list,
      // so sorting it in GetChildren leaves summaryType.Instances untouched.
      var instances = summaryType.Instances.OfType<ApiCallRecord>();

      //// Only a subset of all instances matching the recent interval..
      if (this.timeRange != null)
        instances = instances.Where(this.FilterByTimeRange);

      return instances.ToList();
    }

    /// <summary>
    /// Indicates, whether the provided instance lies inside the current time range.
    /// </summary>
    /// <param name="currentInstance">The instance to check.</param>
    /// <returns>True, if the instance shall be displayed.</returns>
    private bool FilterByTimeRange(ApiCallRecord currentInstance)
    {
      // Both bounds are inclusive. For a range from 10:00:00 to 10:00:05, records at exactly
      // 10:00:00 or 10:00:05 are kept, and one at 10:00:05.1 is dropped.
      if (currentInstance.AbsoluteTime < this.timeRange.StartTime)
        return false;
      if (currentInstance.AbsoluteTime > this.timeRange.EndTime)
        return false;

      return true;
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed only on an explicit Dispose call, not from a finalizer.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);

      // The tree references are dropped after the base class has disposed the child controls,
      // which include these trees.
      this.d_treeControlInstances = null;
      this.d_treeControlAllocationStacks = null;
      this.d_treeControlTypesOverview = null;
    }

    /// <summary>
    /// Required method for Designer support. Do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.d_splitContainerOuter = new System.Windows.Forms.SplitContainer();
      this.d_splitContainerInner = new System.Windows.Forms.SplitContainer();
      this.d_toolStripContainerAllocationStacks = new System.Windows.Forms.ToolStripContainer();
      this.d_toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.d_toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.d_allocationStackInstantFilter = new System.Windows.Forms.ToolStripTextBox();
      this.d_toolStripButtonAllocationStackInstantFilter = new System.Windows.Forms.ToolStripButton();
      this.d_treeControlTypesOverview = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
      this.d_columnTypesOverviewObjectType = new Infralution.Controls.VirtualTree.Column();
      this.d_columnTypesOverviewCount = new Infralution.Controls.VirtualTree.Column();
      this.d_treeControlAllocationStacks = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
      this.d_columnInstancesHandle = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesKernelAddress = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesUserAddress = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesTypeId = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesIndex = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesThread = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesTime = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstancesAbsoluteTime = new Infralution.Controls.VirtualTree.Column();
      this.columnInstancesOperation = new Infralution.Controls.VirtualTree.Column();
      this.columnInstancesDuration = new Infralution.Controls.VirtualTree.Column();
      this.columnInstancesInfo = new Infralution.Controls.VirtualTree.Column();
      this.d_columnInstanceRaw = new Infralution.Controls.VirtualTree.Column();
      this.d_treeControlInstances = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
      this.d_columnAllocationStacksCount = new Infralution.Controls.VirtualTree.Column();
      this.d_columnAllocationStacksStackFrame = new Infralution.Controls.VirtualTree.Column();
      this.d_columnAllocationStacksPrefixColumn = new Infralution.Controls.VirtualTree.Column();
      this.d_backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
      ((System.ComponentModel.ISupportInitialize)(this.d_splitContainerOuter)).BeginInit();
      this.d_splitContainerOuter.Panel1.SuspendLayout();
      this.d_splitContainerOuter.Panel2.SuspendLayout();
      this.d_splitContainerOuter.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.d_splitContainerInner)).BeginInit();
      this.d_splitContainerInner.SuspendLayout();
      this.d_toolStripContainerAllocationStacks.TopToolStripPanel.SuspendLayout();
      this.d_toolStripContainerAllocationStacks.SuspendLayout();
      this.d_toolStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.d_treeControlTypesOverview)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.d_treeControlAllocationStacks)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.d_treeControlInstances)).BeginInit();
      this.SuspendLayout();
      // 
      // d_splitContainerOuter
      // 
      this.d_splitContainerOuter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.d_splitContainerOuter.Location = new System.Drawing.Point(0, 0);
      this.d_splitContainerOuter.Name = "splitContainerOuter";
      this.d_splitContainerOuter.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // d_splitContainerOuter.Panel1
      // 
      this.d_splitContainerOuter.Panel1.Controls.Add(this.d_splitContainerInner);
      // 
      // d_splitContainerOuter.Panel2
      // 
      this.d_splitContainerOuter.Panel2.Controls.Add(this.d_toolStripContainerAllocationStacks);
      this.d_splitContainerOuter.Size = new System.Drawing.Size(767, 528);
      this.d_splitContainerOuter.SplitterDistance = 222;
      this.d_splitContainerOuter.TabIndex = 0;
      // 
      // d_splitContainerInner
      // 
      this.d_splitContainerInner.Dock = System.Windows.Forms.DockStyle.Fill;
      this.d_splitContainerInner.IsSplitterFixed = true;
      this.d_splitContainerInner.Location = new System.Drawing.Point(0, 0);
      this.d_splitContainerInner.Name = "splitContainerInner";
      this.d_splitContainerInner.Size = new System.Drawing.Size(767, 222);
      this.d_splitContainerInner.SplitterDistance = 250;
      this.d_splitContainerInner.TabIndex = 0;
      // 
      // d_toolStripContainerAllocationStacks
      // 
      // 
      // d_toolStripContainerAllocationStacks.ContentPanel
      // 
      this.d_toolStripContainerAllocationStacks.ContentPanel.Size = new System.Drawing.Size(767, 277);
      this.d_toolStripContainerAllocationStacks.Dock = System.Windows.Forms.DockStyle.Fill;
      this.d_toolStripContainerAllocationStacks.Location = new System.Drawing.Point(0, 0);
      this.d_toolStripContainerAllocationStacks.Name = "toolStripContainerAllocationStacks";
      this.d_toolStripContainerAllocationStacks.Size = new System.Drawing.Size(767, 302);
      this.d_toolStripContainerAllocationStacks.TabIndex = 0;
      this.d_toolStripContainerAllocationStacks.Text = "toolStripContainer1";
      // 
      // d_toolStripContainerAllocationStacks.TopToolStripPanel
      // 
      this.d_toolStripContainerAllocationStacks.TopToolStripPanel.Controls.Add(this.d_toolStrip1);
      // 
      // d_toolStrip1
      // 
      this.d_toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.d_toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.d_toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.d_toolStripLabel1,
            this.d_allocationStackInstantFilter,
            this.d_toolStripButtonAllocationStackInstantFilter});
      this.d_toolStrip1.Location = new System.Drawing.Point(3, 0);
      this.d_toolStrip1.Name = "toolStrip1";
      this.d_toolStrip1.Size = new System.Drawing.Size(264, 25);
      this.d_toolStrip1.TabIndex = 0;
      // 
      // d_toolStripLabel1
      // 
      this.d_toolStripLabel1.Name = "toolStripLabel1";
      this.d_toolStripLabel1.Size = new System.Drawing.Size(36, 22);
      this.d_toolStripLabel1.Text = "Filter:";
      // 
      // d_allocationStackInstantFilter
      // 
      this.d_allocationStackInstantFilter.Name = "allocationStackInstantFilter";
      this.d_allocationStackInstantFilter.Size = new System.Drawing.Size(200, 25);
      // 
      // d_toolStripButtonAllocationStackInstantFilter
      // 
      this.d_toolStripButtonAllocationStackInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.d_toolStripButtonAllocationStackInstantFilter.Image = ((System.Drawing.Image)(ImageResources.Search));
      this.d_toolStripButtonAllocationStackInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.d_toolStripButtonAllocationStackInstantFilter.Name = "toolStripButtonAllocationStackInstantFilter";
      this.d_toolStripButtonAllocationStackInstantFilter.Size = new System.Drawing.Size(23, 22);
      this.d_toolStripButtonAllocationStackInstantFilter.Text = "toolStripButton1";
      // 
      // d_treeControlTypesOverview
      // 
      this.d_treeControlTypesOverview.AllowAutoScrollMainColumn = true;
      this.d_treeControlTypesOverview.CellDataHandler = null;
      this.d_treeControlTypesOverview.ColumnCustomizeFormTitle = "Customize Columns";
      this.d_treeControlTypesOverview.Columns.Add(this.d_columnTypesOverviewObjectType);
      this.d_treeControlTypesOverview.Columns.Add(this.d_columnTypesOverviewCount);
      this.d_treeControlTypesOverview.ContextMenuResetToDefaultsEnabled = true;
      this.d_treeControlTypesOverview.DefaultRowStyle = null;
      this.d_treeControlTypesOverview.EnableIndentIndication = true;
      this.d_treeControlTypesOverview.ExpandOnDoubleClick = false;
      this.d_treeControlTypesOverview.HighlightText = null;
      this.d_treeControlTypesOverview.IsHighlightingActive = true;
      this.d_treeControlTypesOverview.KeepSelection = true;
      this.d_treeControlTypesOverview.Location = new System.Drawing.Point(0, 0);
      this.d_treeControlTypesOverview.MinLevel = 0;
      this.d_treeControlTypesOverview.Name = "virtualTree1";
      this.d_treeControlTypesOverview.RowEvenStyleBackup = null;
      this.d_treeControlTypesOverview.RowOddStyleBackup = null;
      this.d_treeControlTypesOverview.ShowIndentIndication = false;
      this.d_treeControlTypesOverview.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.MultiColumnSorted;
      this.d_treeControlTypesOverview.TabIndex = 0;
      this.d_treeControlTypesOverview.UseHierachicSelection = false;
      // 
      // d_columnTypesOverviewObjectType
      // 
      this.d_columnTypesOverviewObjectType.Caption = "Type";
      this.d_columnTypesOverviewObjectType.Name = "columnTypesOverviewObjectType";
      this.d_columnTypesOverviewObjectType.Width = 150;
      // 
      // d_columnTypesOverviewCount
      // 
      this.d_columnTypesOverviewCount.Caption = "Count";
      this.d_columnTypesOverviewCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnTypesOverviewCount.Name = "columnTypesOverviewCount";
      this.d_columnTypesOverviewCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.d_columnTypesOverviewCount.Width = 80;
      // 
      // d_treeControlAllocationStacks
      // 
      this.d_treeControlAllocationStacks.AllowAutoScrollMainColumn = true;
      this.d_treeControlAllocationStacks.CellDataHandler = null;
      this.d_treeControlAllocationStacks.ColumnCustomizeFormTitle = "Customize Columns";
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesHandle);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesKernelAddress);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesUserAddress);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesTypeId);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesIndex);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesThread);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesTime);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstancesAbsoluteTime);
      this.d_treeControlAllocationStacks.Columns.Add(this.columnInstancesOperation);
      this.d_treeControlAllocationStacks.Columns.Add(this.columnInstancesDuration);
      this.d_treeControlAllocationStacks.Columns.Add(this.columnInstancesInfo);
      this.d_treeControlAllocationStacks.Columns.Add(this.d_columnInstanceRaw);
      this.d_treeControlAllocationStacks.ContextMenuResetToDefaultsEnabled = true;
      this.d_treeControlAllocationStacks.DefaultRowStyle = null;
      this.d_treeControlAllocationStacks.EnableIndentIndication = true;
      this.d_treeControlAllocationStacks.ExpandOnDoubleClick = false;
      this.d_treeControlAllocationStacks.HighlightText = null;
      this.d_treeControlAllocationStacks.IsHighlightingActive = true;
      this.d_treeControlAllocationStacks.KeepSelection = true;
      this.d_treeControlAllocationStacks.Location = new System.Drawing.Point(213, 15);
      this.d_treeControlAllocationStacks.MinLevel = 0;
      this.d_treeControlAllocationStacks.Name = "virtualTree2";
      this.d_treeControlAllocationStacks.RowEvenStyleBackup = null;
      this.d_treeControlAllocationStacks.RowOddStyleBackup = null;
      this.d_treeControlAllocationStacks.ShowIndentIndication = false;
      this.d_treeControlAllocationStacks.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.MultiColumnSorted;
      this.d_treeControlAllocationStacks.TabIndex = 0;
      this.d_treeControlAllocationStacks.UseHierachicSelection = false;
      // 
      // d_columnInstancesHandle
      // 
      this.d_columnInstancesHandle.Caption = "Handle";
      this.d_columnInstancesHandle.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesHandle.Name = "columnInstancesHandle";
      this.d_columnInstancesHandle.Width = 80;
      // 
      // d_columnInstancesKernelAddress
      // 
      this.d_columnInstancesKernelAddress.Caption = "Kernel Address";
      this.d_columnInstancesKernelAddress.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesKernelAddress.Name = "columnInstancesKernelAddress";
      this.d_columnInstancesKernelAddress.Width = 120;
      // 
      // d_columnInstancesUserAddress
      // 
      this.d_columnInstancesUserAddress.Caption = "User Address";
      this.d_columnInstancesUserAddress.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesUserAddress.Name = "columnInstancesUserAddress";
      // 
      // d_columnInstancesTypeId
      // 
      this.d_columnInstancesTypeId.Active = false;
      this.d_columnInstancesTypeId.Caption = "Type Id";
      this.d_columnInstancesTypeId.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesTypeId.Name = "columnInstancesTypeId";
      this.d_columnInstancesTypeId.Width = 60;
      // 
      // d_columnInstancesIndex
      // 
      this.d_columnInstancesIndex.Caption = "Index";
      this.d_columnInstancesIndex.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesIndex.Name = "columnInstancesIndex";
      this.d_columnInstancesIndex.Width = 60;
      // 
      // d_columnInstancesThread
      // 
      this.d_columnInstancesThread.Caption = "Thread";
      this.d_columnInstancesThread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesThread.Name = "columnInstancesThread";
      this.d_columnInstancesThread.Width = 60;
      // 
      // d_columnInstancesTime
      // 
      this.d_columnInstancesTime.Caption = "Relative Time [ms]";
      this.d_columnInstancesTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesTime.Name = "columnInstancesTime";
      // 
      // d_columnInstancesAbsoluteTime
      // 
      this.d_columnInstancesAbsoluteTime.Caption = "Time";
      this.d_columnInstancesAbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnInstancesAbsoluteTime.Name = "columnInstancesAbsoluteTime";
      // 
      // columnInstancesOperation
      // 
      this.columnInstancesOperation.Caption = "Operation";
      this.columnInstancesOperation.Name = "columnInstancesOperation";
      this.columnInstancesOperation.Width = 120;
      // 
      // columnInstancesDuration
      // 
      this.columnInstancesDuration.Active = false;
      this.columnInstancesDuration.Caption = "Duration [ms]";
      this.columnInstancesDuration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.columnInstancesDuration.Name = "columnInstancesDuration";
      this.columnInstancesDuration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      // 
      // columnInstancesInfo
      // 
      this.columnInstancesInfo.Active = false;
      this.columnInstancesInfo.Caption = "Info";
      this.columnInstancesInfo.Name = "columnInstancesInfo";
      this.columnInstancesInfo.Width = 300;
      // 
      // d_columnInstanceRaw
      // 
      this.d_columnInstanceRaw.Active = false;
      this.d_columnInstanceRaw.Caption = "Raw Value";
      this.d_columnInstanceRaw.Name = "columnInstanceRaw";
      this.d_columnInstanceRaw.Sortable = false;
      this.d_columnInstanceRaw.Width = 200;
      // 
      // d_treeControlInstances
      // 
      this.d_treeControlInstances.AllowAutoScrollMainColumn = true;
      this.d_treeControlInstances.CellDataHandler = null;
      this.d_treeControlInstances.ColumnCustomizeFormTitle = "Customize Columns";
      this.d_treeControlInstances.Columns.Add(this.d_columnAllocationStacksCount);
      this.d_treeControlInstances.Columns.Add(this.d_columnAllocationStacksStackFrame);
      this.d_treeControlInstances.Columns.Add(this.d_columnAllocationStacksPrefixColumn);
      this.d_treeControlInstances.ContextMenuResetToDefaultsEnabled = true;
      this.d_treeControlInstances.DefaultRowStyle = null;
      this.d_treeControlInstances.EnableIndentIndication = true;
      this.d_treeControlInstances.ExpandOnDoubleClick = false;
      this.d_treeControlInstances.HighlightText = null;
      this.d_treeControlInstances.IsHighlightingActive = true;
      this.d_treeControlInstances.KeepSelection = true;
      this.d_treeControlInstances.Location = new System.Drawing.Point(0, 0);
      this.d_treeControlInstances.MinLevel = 0;
      this.d_treeControlInstances.Name = "virtualTree3";
      this.d_treeControlInstances.PrefixColumn = this.d_columnAllocationStacksPrefixColumn;
      this.d_treeControlInstances.RowEvenStyleBackup = null;
      this.d_treeControlInstances.RowOddStyleBackup = null;
      this.d_treeControlInstances.ShowIndentIndication = false;
      this.d_treeControlInstances.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.MultiColumnSorted;
      this.d_treeControlInstances.TabIndex = 0;
      this.d_treeControlInstances.UseHierachicSelection = false;
      // 
      // d_columnAllocationStacksCount
      // 
      this.d_columnAllocationStacksCount.Caption = "Count";
      this.d_columnAllocationStacksCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this.d_columnAllocationStacksCount.Name = "columnAllocationStacksCount";
      this.d_columnAllocationStacksCount.SortDirection = System.ComponentModel.ListSortDirection.Descending;
      this.d_columnAllocationStacksCount.Width = 60;
      // 
      // d_columnAllocationStacksStackFrame
      // 
      this.d_columnAllocationStacksStackFrame.Caption = "Object Creation Stack";
      this.d_columnAllocationStacksStackFrame.Name = "columnAllocationStacksStackFrame";
      this.d_columnAllocationStacksStackFrame.Width = 1000;
      // 
      // d_columnAllocationStacksPrefixColumn
      // 
      this.d_columnAllocationStacksPrefixColumn.Caption = null;
      this.d_columnAllocationStacksPrefixColumn.MinWidth = 20;
      this.d_columnAllocationStacksPrefixColumn.Name = "columnAllocationStacksPrefixColumn";
      this.d_columnAllocationStacksPrefixColumn.Width = 20;
      // 
      // GdiObjectsCoreControlPage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.d_splitContainerOuter);
      this.Name = "GdiObjectsCoreControlPage";
      this.Size = new System.Drawing.Size(767, 528);
      this.d_splitContainerOuter.Panel1.ResumeLayout(false);
      this.d_splitContainerOuter.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.d_splitContainerOuter)).EndInit();
      this.d_splitContainerOuter.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.d_splitContainerInner)).EndInit();
      this.d_splitContainerInner.ResumeLayout(false);
      this.d_toolStripContainerAllocationStacks.TopToolStripPanel.ResumeLayout(false);
      this.d_toolStripContainerAllocationStacks.TopToolStripPanel.PerformLayout();
      this.d_toolStripContainerAllocationStacks.ResumeLayout(false);
      this.d_toolStripContainerAllocationStacks.PerformLayout();
      this.d_toolStrip1.ResumeLayout(false);
      this.d_toolStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.d_treeControlTypesOverview)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.d_treeControlAllocationStacks)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.d_treeControlInstances)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Sets up the type tabcontrol context menus.
    /// </summary>
    private void SetupTypeTabControlMenus()
    {
      // All three trees reuse the page's shared context menu.
      this.d_treeControlTypesOverview.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
      this.d_treeControlTypesOverview.GetChildren += this.d_treeControlTypesOverview_GetChildren;
      this.d_treeControlTypesOverview.CellDataHandler = this.d_treeControlTypesOverview_CellDataHandler;
      // No root row is drawn, so the summaries appear as top-level rows.
      this.d_treeControlTypesOverview.ShowRootRow = false;
      this.d_treeControlTypesOverview.AllowMultiSelect = false;
      // Count is the initial sort column, and the designer sets its direction to descending, so
      // the most frequent types come first.
      this.d_treeControlTypesOverview.SortColumn = this.d_columnTypesOverviewCount;
      this.d_treeControlTypesOverview.SelectionChanged += new System.EventHandler(this.d_treeControlTypesOverview_SelectionChanged);
    }

    private void d_treeControlTypesOverview_SelectionChanged(object sender, EventArgs e)
    {
      // SelectedItem is the GdiObjectTypeSummary of the chosen row, or null. Null leaves the
      // record tree with no rows.
      var selectedType = this.d_treeControlTypesOverview.SelectedItem;
      // The stack tree is emptied because its data came from records of the previous selection.
      // BeginInit and EndInit bracket both trees while their data sources change.
      this.d_treeControlInstances.BeginInit();
      this.d_treeControlInstances.DataSource = null;
      this.d_treeControlAllocationStacks.BeginInit();
      this.d_treeControlAllocationStacks.DataSource = selectedType;
      // UpdateRows rebuilds the record list through d_treeControlAllocationStacks_GetChildren
      // under the current time range.
      this.d_treeControlAllocationStacks.UpdateRows();
      this.d_treeControlInstances.EndInit();
      this.d_treeControlAllocationStacks.EndInit();
    }

    private void d_treeControlTypesOverview_GetChildren(object sender, GetChildrenEventArgs e)
    {
      // Only the hidden root gets children, so the list stays flat.
      if (e.Row.Level >= 1)
        return;

      // This is the SummaryTypes list bound in UpdateTypeSummary, so the sort below reorders it in
      // place.
      var allocationStacks = d_treeControlTypesOverview.DataSource as List<GdiObjectTypeSummary>;
      // A factor of 1 keeps the comparer's order and -1 reverses it. For counts 5 and 9 sorted
      // descending, Math.Sign(5 - 9) * -1 is 1, so 9 comes first.
      int sortDirection = d_treeControlTypesOverview.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

      switch (d_treeControlTypesOverview.SortColumn.Name) {
        case "columnTypesOverviewObjectType":
          allocationStacks.Sort((e1, e2) => string.Compare(e1.TypeName, e2.TypeName) * sortDirection);
          break;
        case "columnTypesOverviewCount":
          allocationStacks.Sort((e1, e2) => Math.Sign(e1.Count - e2.Count) * sortDirection);
          break;
        // Any other sort column leaves the list in its previous order.
        default:
          break;
      }

      e.Children = allocationStacks;
    }

    private void d_treeControlTypesOverview_CellDataHandler(object sender, GetCellDataEventArgs e)
    {
      var summaryType = e.Row.Item as GdiObjectTypeSummary;
      if (summaryType == null)
        return;

      switch (e.Column.Name) {
        case "columnTypesOverviewObjectType":
          e.CellData.Value = summaryType.TypeName;
          break;
        case "columnTypesOverviewCount":
          // N0 adds group separators and no decimals; for example, 12345 shows as 12,345 under an
          // English culture.
          e.CellData.Value = summaryType.Count.ToString("N0");
          break;
      }
    }

    /// <summary>
    /// Sets up the allocation stack tabcontrol context menus.
    /// </summary>
    private void SetupAllocationStackTabControlMenus()
    {
      this.d_treeControlAllocationStacks.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
      this.d_treeControlAllocationStacks.GetChildren += this.d_treeControlAllocationStacks_GetChildren;
      this.d_treeControlAllocationStacks.CellDataHandler = this.d_treeControlAllocationStacks_CellDataHandler;
      // Records start sorted by relative time.
      this.d_treeControlAllocationStacks.SortColumn = this.d_columnInstancesTime;
      this.d_treeControlAllocationStacks.ShowRootRow = false;
      // Ctrl+A selects every record; see d_treeControlAllocationStacks_KeyDown.
      this.d_treeControlAllocationStacks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.d_treeControlAllocationStacks_KeyDown);
      this.d_treeControlAllocationStacks.SelectionChanged += new System.EventHandler(this.d_treeControlAllocationStacks_SelectionChanged);
    }

    /// <summary>
    /// Gets the selection color.
    /// </summary>
    protected override Color SelectionColor
    {
      // Alpha 0 makes this a fully transparent color that carries the DeepPink RGB values. It is
      // the color passed to both HighlightRanges and AddTimeZones.
      get { return Color.FromArgb(0, Color.DeepPink); }
    }

    #region Keyboard input
    private void d_treeControlAllocationStacks_KeyDown(object sender, KeyEventArgs e)
    {
      // Only Ctrl+A is handled here. The event is not marked handled, so the tree still receives
      // the key.
      if (e.KeyCode == Keys.A) {
        if (e.Control)
          this.d_treeControlAllocationStacks.SelectAllRows();
      }
    }
    #endregion

    private void d_treeControlAllocationStacks_GetChildren(object sender, GetChildrenEventArgs e)
    {
      // Records form a flat list under the hidden root, and deeper rows get no children.
      if (e.Row.Level >= 1)
        return;

      // The data source is the GdiObjectTypeSummary set on type selection. Null, or any other
      // object, leaves the tree empty.
      var summaryType = d_treeControlAllocationStacks.DataSource as GdiObjectTypeSummary;
      if (summaryType == null)
        return;
      // Applies the time range and returns a new list, so the sort below does not change the
      // summary's own collection.
      var allocationStacks = this.GetInstancesMatchingInstantFilter(summaryType);
      if ((allocationStacks == null) || (!allocationStacks.Any()))
        return;

      // Uses the same ±1 direction factor as the types overview.
      int sortDirection = d_treeControlAllocationStacks.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

      switch (d_treeControlAllocationStacks.SortColumn.Name) {
        case "columnInstancesThread":
          allocationStacks.Sort((e1, e2) => Math.Sign(e1.ThreadId - e2.ThreadId) * sortDirection);
          break;
        case "columnInstancesTime":
        // Both time columns sort by RelativeTime.
        case "columnInstancesAbsoluteTime":
          allocationStacks.Sort((e1, e2) => Math.Sign(e1.RelativeTime - e2.RelativeTime) * sortDirection);
          break;
        case "columnInstancesHandle":
          allocationStacks.Sort((e1, e2) => Math.Sign((long)(e1.Handle - e2.Handle)) * sortDirection);
          break;
        case "columnInstancesTypeId":
          allocationStacks.Sort((e1, e2) => Math.Sign((long)e1.TypeId - (long)e2.TypeId) * sortDirection);
          break;
        case "columnInstancesDuration":
          allocationStacks.Sort((e1, e2) => Math.Sign((long)e1.Duration - (long)e2.Duration) * sortDirection);
          break;
        case "columnInstancesOperation":
          // string.Compare is culture-sensitive and places null before any text, so records
          // without an operation sort first when ascending.
          allocationStacks.Sort((e1, e2) => string.Compare(e1.Operation, e2.Operation) * sortDirection);
          break;
        case "columnInstancesInfo":
          allocationStacks.Sort((e1, e2) => string.Compare(e1.InfoText, e2.InfoText) * sortDirection);
          break;
        // Columns without a case, such as Kernel Address, User Address, Index and Raw Value, keep
        // the order the time filter returned.
        default:
          break;
      }

      e.Children = allocationStacks;
    }

    private void d_treeControlAllocationStacks_CellDataHandler(object sender, GetCellDataEventArgs e)
    {
      var instance = e.Row.Item as ApiCallRecord;
      if (instance == null)
        return;

      switch (e.Column.Name) {
        case "columnInstanceRaw":
          e.CellData.Value = instance.RawValue;
          break;
        case "columnInstancesHandle":
          // X8 writes at least eight uppercase hex digits, so a handle of 0x1A reads 0000001A.
          e.CellData.Value = instance.Handle.ToString("X8");
          break;
        case "columnInstancesIndex":
          e.CellData.Value = instance.Index;
          break;
        case "columnInstancesTypeId":
          // X uses only as many hex digits as the value needs, with no padding.
          e.CellData.Value = instance.TypeId.ToString("X");
          break;
        case "columnInstancesKernelAddress":
          e.CellData.Value = instance.KernelAddress.ToString("X8");
          break;
        case "columnInstancesUserAddress":
          e.CellData.Value = instance.UserAddress.ToString("X8");
          break;
        case "columnInstancesThread":
          // A thread id of 0 leaves the thread, time and duration cells blank.
          if (instance.ThreadId == 0)
            break;
          e.CellData.Value = instance.ThreadId;
          break;
        case "columnInstancesAbsoluteTime":
          if (instance.ThreadId == 0)
            break;
          // The format shows the clock time to the microsecond, without the date.
          e.CellData.Value = instance.AbsoluteTime.ToString("HH:mm:ss.ffffff");
          break;
        case "columnInstancesTime":
          if (instance.ThreadId == 0)
            break;
          // Dividing by ClockSpeed / 1000 gives the [ms] value named in the caption. With
          // ClockSpeed 2,000,000 the divisor is 2,000, and a RelativeTime of 5,000,000 shows as
          // 2,500.00.
          e.CellData.Value = (instance.RelativeTime / (this.host.ClockSpeed / 1000d)).ToString("N2");
          break;
        case "columnInstancesOperation":
          e.CellData.Value = instance.Operation;
          break;
        case "columnInstancesInfo":
          e.CellData.Value = instance.InfoText;
          break;
        case "columnInstancesDuration":
          // Duration uses the same millisecond conversion as the relative time.
          if (instance.ThreadId != 0)
            e.CellData.Value = (instance.Duration / (this.host.ClockSpeed / 1000d)).ToString("N2");
          break;
      }
    }

    private void d_treeControlAllocationStacks_SelectionChanged(object sender, EventArgs e)
    {
      // Several records may be selected, and only ApiCallRecord entries contribute time stamps.
      var selectedInstancesInTimeLine = this.d_treeControlAllocationStacks.SelectedItems.OfType<ApiCallRecord>();
      var regionColor = this.SelectionColor;

      var timeStamps = selectedInstancesInTimeLine.Select(d => d.AbsoluteTime);
      // The time stamps are turned into a list once, so the same list is drawn now and stored for
      // the next unhighlight.
      var selectedInstances = timeStamps.ToList();

      //// Acquire lock and update the highlighted items in the timeline
      lock (this.host.ChartSyncObject)
      {
        //// Unselect previous items
        this.host.HighlightRanges(
          d_selectedInstances,
          this.SelectionColor);

        //// Show selected items in timeline
        this.host.TimelineControl.AddTimeZones(
          selectedInstances,
          regionColor);

        // The list is stored inside the lock, so the next selection change unhighlights exactly
        // these time stamps.
        this.d_selectedInstances = selectedInstances;
      }

      //// Update instance table as well
      this.d_treeControlInstances.DataSource = this.d_treeControlAllocationStacks.SelectedItems;
      // After the stack tree is rebound to the selection, its first top-level node is expanded.
      // The null-conditional calls cover a null root row or a null child.
      this.d_treeControlInstances.RootRow?.ChildRowByIndex(0)?.Expand();
    }

    /// <summary>
    /// Sets up the allocation stack tree of the instances pane, its context menu and the instant filter.
    /// </summary>
    private void SetupInstancesTabControlMenus()
    {
      this.d_treeControlInstances.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
      this.d_treeControlInstances.GetChildren += this.d_treeControlInstances_GetChildren;
      this.d_treeControlInstances.CellDataHandler = this.d_treeControlInstances_CellDataHandler;
      this.d_treeControlInstances.ShowRootRow = false;
      // The stack frame column holds the tree lines and expansion. It is also the only column
      // searched for the highlight text, as set at the end of this method.
      this.d_treeControlInstances.MainColumn = this.d_columnAllocationStacksStackFrame;
      this.d_treeControlInstances.ShowIndentIndication = false;
      // Nodes start sorted by count, descending per the designer, so the most common stacks come
      // first.
      this.d_treeControlInstances.SortColumn = this.d_columnAllocationStacksCount;
      this.d_treeControlInstances.PrefixColumn = this.d_columnAllocationStacksPrefixColumn;
      this.d_toolStripButtonAllocationStackInstantFilter.Click += this.d_toolStripButtonAllocationStackInstantFilter_Click;
      // CheckOnClick turns the button into a toggle. When checked, the filter only highlights;
      // when unchecked, it removes non-matching stacks (see AreInstancesAvailable).
      this.d_toolStripButtonAllocationStackInstantFilter.CheckOnClick = true;
      this.d_allocationStackInstantFilter.TextChanged += this.d_InstantFilterTextBox_TextChanged;
      this.d_treeControlInstances.HighlightColumns.Clear();
      this.d_treeControlInstances.HighlightColumns.Add(this.d_columnAllocationStacksStackFrame.Name);
    }

    private void d_treeControlInstances_GetChildren(object sender, GetChildrenEventArgs e)
    {
      List<AllocationStackItem> allocationStacks;
      string filter = this.GetLastText(this.d_allocationStackInstantFilter);
      // The hidden root rebuilds the whole stack tree from the selected records on every call.
      // Deeper rows only list the children already stored in their node.
      if (e.Row.Level == 0)
      {
        var rootItem = new AllocationStackItem();
        // The data source is the record tree's SelectedItems, used here as an ArrayList. Each
        // record's stack is resolved to function ids and, if it passes the filter, added to
        // rootItem, whose Children become the top-level nodes.
        foreach (var instance in (this.d_treeControlInstances.DataSource as ArrayList).OfType<ApiCallRecord>())
        {
          var methodNames = this.GetMethodNames(instance.StackSite);
          if (this.AreInstancesAvailable(methodNames, filter))
            rootItem.AddStack(methodNames);
        }
        allocationStacks = rootItem.Children.Values.OfType<AllocationStackItem>().ToList();
      }
      else
      {
        allocationStacks = (e.Row.Item as AllocationStackItem).Children.Values.OfType<AllocationStackItem>().ToList();
      }

      int sortDirection = this.d_treeControlInstances.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

      switch (this.d_treeControlInstances.SortColumn.Name)
      {
        case "columnAllocationStacksCount":
          allocationStacks.Sort((e1, e2) => Math.Sign(e1.Count - e2.Count) * sortDirection);
          break;
        case "columnAllocationStacksStackFrame":
          // Function ids are compared as text, so the order is lexicographic: 100 sorts before 20.
          allocationStacks.Sort((e1, e2) => string.Compare(e1.FunctionId.ToString(), e2.FunctionId.ToString()) * sortDirection);
          break;
        default:
          break;
      }

      e.Children = allocationStacks;
    }

    /// <summary>
    /// Gets the function ids of the stack which belongs to the provided site id.
    /// </summary>
    /// <param name="siteId"></param>
    /// <returns></returns>
    private List<long> GetMethodNames(int siteId)
    {
      var methodNames = new List<long>();
      Pelreza.RuntimeAnalyzer.Forms.SiteInfo siteInfo = null;
      // The site id is looked up as a uint, and an unknown site yields an empty list. Frames with
      // a FunctionID of 0 fall back to parsing their FunctionName as hexadecimal. A null
      // FunctionInfo or name gives 0, and a name that is not hex makes Convert.ToInt64 throw.
      if (this.host.StackSiteId2SiteInfo.TryGetValue((uint)siteId, out siteInfo))
        methodNames = siteInfo.IPStack.Select(a => a.FunctionID != 0 ? a.FunctionID : Convert.ToInt64(a.FunctionInfo?.FunctionName, 16)).ToList();

      return methodNames;
    }

    private void d_treeControlInstances_CellDataHandler(object sender, GetCellDataEventArgs e)
    {
      var stackItem = e.Row.Item as AllocationStackItem;
      if (stackItem == null)
        return;

      switch (e.Column.Name)
      {
        case "columnAllocationStacksPrefixColumn":
          CommonTools.AlterNodeIndicesIfMultiChild(e, false);
          break;
        case "columnAllocationStacksCount":
          e.CellData.Value = stackItem.Count.ToString("N0");
          break;
        case "columnAllocationStacksStackFrame":
          // Unknown function ids show the placeholder name from GetAllocationStackFunctionInfo,
          // and the tooltip is built from the same FunctionInfo.
          var functionInfo = this.GetAllocationStackFunctionInfo(stackItem.FunctionId);
          e.CellData.Value = functionInfo.MethodNameWithoutArgs;
          this.host.CommonTools.SetTooltipForStackColumn(e, functionInfo);
          break;
      }
    }
  }
}
