/*
 * Shows measured own time from raw clock entries in a virtual tree that groups it into up to three
 * levels. The tree holds no rows of its own and pulls them through OnGetChildren, OnGetBinding and
 * OnGetCellData. A caller binds a List<AggregationValue> through UpdateDataSource. OnGetChildren
 * then sorts each list in place with the shared eventComparer, which OnSortColumnChanged keeps in
 * step with the tree's sort column, and passes the result through the text filter. The group-by
 * boxes only yield a level list through GetGrouping, and the refresh button asks the context to
 * regroup. SetOutputData must supply analyzedData before thread groups are drawn or a source
 * method is shown.
 */
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.Common;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

#nullable disable
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;

/// <summary>
/// Dockable view that groups measured own time into up to three levels, chosen by the group-by
/// boxes, over raw clock entries. The rows come from a virtual tree fed through its event
/// callbacks.
/// </summary>
public class LayerBreakDownDetailsView : DockContent, IAnalysisView
{
  /// <summary>
  /// Debounce timer for the filter box. It is null until the first text change, and each keystroke
  /// disposes it and creates a new one.
  /// </summary>
  private Timer filterTimer;
  /// <summary>
  /// Starts at -1 to match ownTimeColumn, which is the initial sort column and sorts descending.
  /// </summary>
  private readonly ClockTimeEventComparer eventComparer = new ClockTimeEventComparer()
  {
    SortDirection = -1
  };
  /// <summary>
  /// Also assigned to the tree in the constructor, after InitializeComponent has built it.
  /// </summary>
  private ContextMenuStrip contextMenu;
  /// <summary>
  /// Unit factor handed to FormMain.GetTimeSpanValueByTicks and GetTimeRangeText. ProcessUnitChange
  /// sets it to 0 when no unit name is given, and GetTimeRangeText reads 0 as 1.
  /// </summary>
  private double unitMultiplicator;
  /// <summary>
  /// Supplies ClockSpeed, Civ, TraceProfilerInfo and the layer definition control, and regroups on
  /// refresh.
  /// </summary>
  private readonly ILBDContext context;
  /// <summary>
  /// Zoom at which boldFont was built. BoldFont compares it with the current PercentageZoom to
  /// decide whether to rebuild.
  /// </summary>
  private float boldFontZoom;
  private Font boldFont;
  /// <summary>
  /// Null until SetOutputData runs. Both thread-group icon drawing and UpdateSourceView read it.
  /// </summary>
  private AnalyzedData analyzedData;
  /// <summary>
  /// Container for the context menu. Dispose releases it.
  /// </summary>
  private IContainer components;
  private ToolStripContainer toolStripContainer;
  private HistoryVirtualTree tree;
  private ToolStrip toolStrip;
  private ToolStripLabel filterLabel;
  private ToolStripTextBox filterTextBox;
  private ToolStripButton highlightOnlyButton;
  private ToolStripSeparator toolStripSeparator1;
  private ToolStripLabel groupByLabel;
  private ToolStripComboBox groupBy1ComboBox;
  private ToolStripComboBox groupBy2ComboBox;
  private ToolStripComboBox groupBy3ComboBox;
  private ToolStripSeparator toolStripSeparator2;
  private ToolStripButton refreshButton;
  private Column threadColumn;
  private Column ownTimeColumn;
  private Column positionColumn;
  private Column nameColumn;
  private Column layerColumn;
  private Column startTimeColumn;
  private Column modulePathColumn;
  private Column callsColumn;
  private Column iconColumn;
  private Column traceInfoColumn;
  private ToolStripMenuItem copyMenuItem;
  private ToolStripMenuItem copyNameMenuItem;
  private ToolStripMenuItem addFilterMenuItem;
  private ToolStripSeparator contextMenuSeparator;
  /// <summary>
  /// The four row bindings are chosen per row by OnGetBinding. Their styles come from
  /// InitializeComponent, and OnGetCellData later layers more styling on top.
  /// </summary>
  private ObjectRowBinding summaryRowBinding;
  private ObjectRowBinding aggregationRowBinding;
  private ObjectRowBinding entryRowBinding;
  private ObjectRowBinding defaultRowBinding;

  /// <summary>
  /// Columns, bindings and handlers are wired only after InitializeComponent has created the
  /// controls. The group-by handlers are attached last of all.
  /// </summary>
  public LayerBreakDownDetailsView(ILBDContext context)
  {
    this.context = context;
    this.tree = new HistoryVirtualTree();
    this.InitializeComponent();
    this.tree.ContextMenuStrip = this.contextMenu;
    // The order of these Add calls sets the initial column order: icon, name, calls, own time,
    // layer, thread, start time, position, module path.
    this.tree.Columns.Add(this.iconColumn);
    this.tree.Columns.Add(this.nameColumn);
    this.tree.Columns.Add(this.callsColumn);
    this.tree.Columns.Add(this.ownTimeColumn);
    this.tree.Columns.Add(this.layerColumn);
    this.tree.Columns.Add(this.threadColumn);
    this.tree.Columns.Add(this.startTimeColumn);
    this.tree.Columns.Add(this.positionColumn);
    this.tree.Columns.Add(this.modulePathColumn);
    this.tree.RowBindings.Add(this.summaryRowBinding);
    this.tree.RowBindings.Add(this.aggregationRowBinding);
    this.tree.RowBindings.Add(this.entryRowBinding);
    this.tree.RowBindings.Add(this.defaultRowBinding);
    // Only the name and module path columns show highlighting of the HighlightText that
    // OnFilterTextChanged sets.
    this.tree.HighlightColumns.Add(this.nameColumn.Name);
    this.tree.HighlightColumns.Add(this.modulePathColumn.Name);
    // Each box starts with all seven items from GetGroupByItems, the NONE item included.
    LayerBreakDownDetailsView.FillGroupByItems(this.groupBy1ComboBox);
    LayerBreakDownDetailsView.FillGroupByItems(this.groupBy2ComboBox);
    LayerBreakDownDetailsView.FillGroupByItems(this.groupBy3ComboBox);
    // The first level always groups by something: the item that ToColumnType maps to NONE is
    // removed here. OnGroupBy1Changed never refills this box.
    this.groupBy1ComboBox.Items.Remove(StringPool.GetString(31418));
    // The defaults (layer, namespace, class) are set before the SelectedIndexChanged handlers are
    // attached, so the de-duplication in OnGroupBy1Changed and OnGroupBy2Changed does not run for
    // them.
    this.groupBy1ComboBox.SelectedItem = StringPool.GetString(31427);
    this.groupBy2ComboBox.SelectedItem = StringPool.GetString(18286);
    this.groupBy3ComboBox.SelectedItem = StringPool.GetString(31480);
    // These tree callbacks supply bindings, children and cell values on demand. The tree calls
    // them whenever rows are rebuilt or repainted.
    this.tree.GetBinding += new GetBindingHandler(this.OnGetBinding);
    this.tree.SelectionChanged += new EventHandler(this.OnSelectionChanged);
    this.tree.ExpandOnDoubleClick = false;
    // Attached before SortColumn is assigned below, so that assignment can configure eventComparer
    // through OnSortColumnChanged.
    this.tree.SortColumnChanged += new EventHandler(this.OnSortColumnChanged);
    this.tree.GetChildren += new GetChildrenHandler(this.OnGetChildren);
    this.tree.GetCellData += new GetCellDataHandler(this.OnGetCellData);
    this.tree.ContextMenuResetToDefaultsEnabled = false;
    this.tree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.Single;
    this.tree.SortColumn = this.ownTimeColumn;
    // OnGetChildren only handles List<AggregationValue>, so this empty ArrayList shows no rows
    // until UpdateDataSource binds real data.
    this.tree.DataSource = new ArrayList();
    // The root row is hidden. Its children, requested with Path.Count 0, become the visible
    // top-level groups.
    this.tree.ShowRootRow = false;
    this.tree.EnableIndentIndication = false;
    this.tree.MainColumn = this.nameColumn;
    // Attached only after the defaults are set, so selecting them above does not refill or prune
    // any box.
    this.groupBy1ComboBox.SelectedIndexChanged += new EventHandler(this.OnGroupBy1Changed);
    this.groupBy2ComboBox.SelectedIndexChanged += new EventHandler(this.OnGroupBy2Changed);
    this.filterTextBox.TextChanged += new EventHandler(this.OnFilterTextChanged);
    // Closing the dock window hides it instead of disposing it. The view therefore keeps its state
    // across close and reopen.
    this.HideOnClose = true;
    // Size and dock state changes both refresh the tree's column customize form.
    this.SizeChanged += new EventHandler(this.OnSizeChanged);
    this.DockStateChanged += new EventHandler(this.OnDockStateChanged);
  }

  /// <summary>
  /// Rebuilds every row, so OnGetChildren sorts and filters the current data again.
  /// </summary>
  public void UpdateDataTable() => this.tree.UpdateRows();

  /// <summary>
  /// Setting SortColumn raises OnSortColumnChanged, which reconfigures eventComparer, and each
  /// UpdateRows sorts the bound lists in place through OnGetChildren. Two passes therefore re-sort
  /// the new data first by start time and then by own time, which is the order the view ends in.
  /// </summary>
  public void UpdateDataSource(List<AggregationValue> source)
  {
    // Replacing the data source drops the previous list. The two UpdateRows calls below run
    // OnGetChildren on the new one.
    this.tree.DataSource = source;
    this.tree.SortColumn = this.startTimeColumn;
    this.tree.UpdateRows();
    this.tree.SortColumn = this.ownTimeColumn;
    this.tree.UpdateRows();
  }

  /// <summary>
  /// Sorts the source lists in place, so the sort order persists in the data model between
  /// refreshes. Path.Count 0 is the hidden root, which returns the top-level aggregations. An
  /// aggregation with null Children is a leaf group whose children are its raw events.
  /// </summary>
  private void OnGetChildren(object sender, GetChildrenEventArgs e)
  {
    // Any other source, such as the initial ArrayList or the null that CleanUp sets, leaves
    // e.Children unset, so no rows are shown.
    if (this.tree.DataSource == null || !(this.tree.DataSource is List<AggregationValue>))
      return;
    List<AggregationValue> values = this.tree.DataSource as List<AggregationValue>;
    // Path.Count 0 is the hidden root. Its children are the top-level list of the data source.
    if (e.Row.Path.Count == 0)
    {
      values.Sort((IComparer<AggregationValue>) this.eventComparer);
      e.Children = this.FilterAggregations(values);
    }
    else
    {
      if (e.Row.Path.Count < 1 || !(e.Row.Item is AggregationValue))
        return;
      AggregationValue aggregationValue = e.Row.Item as AggregationValue;
      // Null Children marks the deepest grouping level. Its rows are the raw entries in _events,
      // which get the same comparer and filter.
      if (aggregationValue.Children == null)
      {
        aggregationValue._events.Sort((IComparer<BlockInfoClockInfoEntry>) this.eventComparer);
        e.Children = this.FilterEntries(aggregationValue._events);
      }
      else
      {
        aggregationValue.Children.Sort((IComparer<AggregationValue>) this.eventComparer);
        e.Children = this.FilterAggregations(aggregationValue.Children);
      }
    }
  }

  /// <summary>
  /// A group is kept when its own text matches, or when any descendant group or event matches
  /// through the recursive call. With an empty pattern or highlight-only checked, the list is
  /// returned unchanged and the tree only highlights.
  /// </summary>
  private IList FilterAggregations(List<AggregationValue> values)
  {
    // Both sides are lowercased before Utility.IsMatch, so matching ignores case: the pattern here
    // and the text in GetFilterText.
    string pattern = StringPool.GetString(19326) + this.filterTextBox.Text.ToLower() + StringPool.GetString(19326);
    // The filter text is lowercased and wrapped in StringPool 19326 on both sides. If nothing is
    // left after trimming '*', there is no filter.
    if (string.IsNullOrEmpty(pattern.Trim(new char[1]{ '*' })) || this.highlightOnlyButton.Checked)
      return values;
    List<AggregationValue> filtered = new List<AggregationValue>();
    foreach (AggregationValue value in values)
    {
      // A group is tested against GetGroupText, the same text its name cell shows, and not against
      // the names of its members.
      if (Utility.IsMatch(pattern, this.GetFilterText(value)))
      {
        filtered.Add(value);
      }
      else
      {
        // Recursion reaches every deeper level. A group is kept as soon as one descendant matches,
        // but the child list itself is filtered again when OnGetChildren expands the group.
        IList list = value.Children != null ? this.FilterAggregations(value.Children) : this.FilterEntries(value._events);
        if (list.Count > 0)
          filtered.Add(value);
      }
    }
    // The result is a new list that keeps the sorted order. The source list is not modified.
    return filtered;
  }

  /// <summary>
  /// Same filter test as FilterAggregations, but for the leaf level: each raw entry is matched on
  /// its function's short display text.
  /// </summary>
  private IList FilterEntries(
    List<BlockInfoClockInfoEntry> entries)
  {
    string pattern = StringPool.GetString(19326) + this.filterTextBox.Text.ToLower() + StringPool.GetString(19326);
    if (string.IsNullOrEmpty(pattern.Trim(new char[1]{ '*' })) || this.highlightOnlyButton.Checked)
      return entries;
    List<BlockInfoClockInfoEntry> blockInfoClockInfoEntryList = new List<BlockInfoClockInfoEntry>();
    foreach (BlockInfoClockInfoEntry entry in entries)
    {
      if (Utility.IsMatch(pattern, this.GetFilterText(entry)))
        blockInfoClockInfoEntryList.Add(entry);
    }
    return blockInfoClockInfoEntryList;
  }

  /// <summary>
  /// Null or empty display text is returned as is. Other text is lowercased to match the lowercased
  /// pattern.
  /// </summary>
  private string GetFilterText(BlockInfoClockInfoEntry entry)
  {
    string asShortDisplayText = entry.FunctionInfo.AsShortDisplayText;
    return string.IsNullOrEmpty(asShortDisplayText) ? asShortDisplayText : asShortDisplayText.ToLower();
  }

  /// <summary>
  /// Uses the group's display text, so typing e.g. a layer name filters groups of that layer.
  /// </summary>
  private string GetFilterText(AggregationValue value)
  {
    string str = this.GetGroupText(value);
    return string.IsNullOrEmpty(str) ? str : str.ToLower();
  }

  /// <summary>
  /// Single cell callback for every row type. OnCopyClick passes the same handler, so copied text
  /// matches what is shown.
  /// </summary>
  private void OnGetCellData(object sender, GetCellDataEventArgs e)
  {
    if (e.Row.Item is AggregationValue)
    {
      // Styling runs after the value is set, so the bold font and gray background apply to the
      // cells these branches fill.
      this.GetAggregationCellData(sender, e);
      this.ApplyAggregationStyle(e);
    }
    else
      this.GetEntryCellData(sender, e);
  }

  /// <summary>
  /// Columns without a branch here, such as position and module path, stay empty on group rows.
  /// </summary>
  private void GetAggregationCellData(object sender, GetCellDataEventArgs e)
  {
    AggregationValue aggregationValue = e.Row.Item as AggregationValue;
    if (aggregationValue == null)
      return;
    // The layer is lowercased and kept only when this row or an ancestor groups by layer. Rows
    // under the layer equal to StringPool 31386 are then grayed in several columns, so that pool
    // string is compared in lowercase form.
    string layer = ((BlockInfoClockInfoEntry) aggregationValue).Layer;
    if (layer != null)
    {
      layer = layer.ToLower();
      // A layer inherited from an ancestor counts. A row with no layer grouping on its path keeps
      // null and is never grayed.
      if (!this.IsLayerGroup(aggregationValue, true))
        layer = null;
    }
    // The icon depends only on this row's own GroupBy, tested in the order layer, thread,
    // namespace, class. Time and other groups get no icon.
    if (e.Column == this.iconColumn)
    {
      if (this.IsLayerGroup(aggregationValue, false))
      {
        e.CellData.Value = Resources.layerbreakdown;
        e.CellData.ShowPreview = true;
        e.CellData.ShowText = false;
        e.CellData.DrawPreviewBorder = false;
        // A transparent foreground keeps any text in the icon cell invisible.
        StyleDelta deltaStyle = new StyleDelta()
        {
          ForeColor = Color.Transparent
        };
        e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, deltaStyle);
        e.CellData.OddStyle = new Style(e.CellData.OddStyle, deltaStyle);
        // Rows whose own layer equals the lowercased StringPool 31386 lose their icon entirely.
        if (layer == StringPool.GetString(31386))
        {
          e.CellData.Value = null;
          e.CellData.ShowPreview = false;
        }
      }
      else if (this.IsThreadGroup(aggregationValue, false))
      {
        // Reads analyzedData, so thread groups must not be drawn before SetOutputData has been
        // called. The start thread gets its own icon.
        if (((BlockInfoClockInfoEntry) aggregationValue).ThreadID == this.analyzedData.StartThread)
          e.CellData.Value = Resources.TriggerThread;
        else
          e.CellData.Value = Resources.Thread;
        e.CellData.ShowPreview = true;
        e.CellData.ShowText = false;
        e.CellData.DrawPreviewBorder = false;
      }
      else if (this.IsNamespaceGroup(aggregationValue, false))
      {
        e.CellData.Value = Resources.Namespace;
        e.CellData.ShowPreview = true;
        e.CellData.ShowText = false;
        e.CellData.DrawPreviewBorder = false;
      }
      else if (this.IsClassGroup(aggregationValue, false))
      {
        e.CellData.Value = Resources.Class;
        e.CellData.ShowPreview = true;
        e.CellData.ShowText = false;
        e.CellData.DrawPreviewBorder = false;
      }
      else if (this.IsTimeGroup(aggregationValue, false))
      {
        e.CellData.Value = null;
        e.CellData.ShowPreview = false;
      }
      else
      {
        e.CellData.Value = null;
        e.CellData.ShowPreview = false;
      }
      e.CellData.DrawPreviewBorder = false;
    }
    else if (e.Column == this.nameColumn)
    {
      // The group text is computed once and cached on the value. OnCopyNameClick copies this
      // cached text.
      if (aggregationValue.Text == null)
        aggregationValue.Text = this.GetGroupText(aggregationValue);
      e.CellData.Value = aggregationValue.Text;
      // Only rows under the StringPool 31386 layer are grayed. Any other layer returns with the
      // default style.
      if (!(layer == StringPool.GetString(31386)))
        return;
      LayerBreakDownDetailsView.SetGrayStyle(e);
    }
    else if (e.Column == this.ownTimeColumn)
    {
      // Aggregated own ticks are converted with the context's clock speed and the current unit
      // factor.
      string timeSpanValueByTicks = FormMain.GetTimeSpanValueByTicks(((BlockInfoClockInfoEntry) aggregationValue).OwnTime, this.context.ClockSpeed, this.unitMultiplicator);
      e.CellData.Value = timeSpanValueByTicks;
      if (!(layer == StringPool.GetString(31386)))
        return;
      LayerBreakDownDetailsView.SetGrayStyle(e);
    }
    else if (e.Column == this.callsColumn)
      e.CellData.Value = ((BlockInfoClockInfoEntry) aggregationValue).NumberOfCalls.ToString(StringPool.GetString(7889));
    else if (e.Column == this.layerColumn)
    {
      // Filled only when this row or an ancestor groups by layer. Otherwise the layer of an
      // arbitrary member would be misleading, so the cell stays empty.
      if (this.IsLayerGroup(aggregationValue, true))
      {
        e.CellData.Value = ((BlockInfoClockInfoEntry) aggregationValue).Layer;
        if (!(layer == StringPool.GetString(31386)))
          return;
        LayerBreakDownDetailsView.SetGrayStyle(e);
      }
    }
    else if (e.Column == this.threadColumn)
    {
      // Same rule as the layer column: a thread id is shown only when some level on the path
      // groups by thread.
      if (this.IsThreadGroup(aggregationValue, true))
      {
        e.CellData.Value = ((BlockInfoClockInfoEntry) aggregationValue).ThreadID;
        if (!(layer == StringPool.GetString(31386)))
          return;
        LayerBreakDownDetailsView.SetGrayStyle(e);
      }
    }
    else if (e.Column == this.traceInfoColumn)
    {
      // Trace info is looked up per thread, so it is shown only under thread grouping.
      if (this.IsThreadGroup(aggregationValue, true))
      {
        string traceInfo = FormMain.GetTraceInfo(((BlockInfoClockInfoEntry) aggregationValue).ThreadID);
        e.CellData.Value = traceInfo;
        FormMain.SetTraceInfoStyle(e);
      }
    }
    else if (e.Column == this.startTimeColumn && this.IsTimeGroup(aggregationValue, true))
    {
      // A time group shows a window around its block start instead of a single timestamp.
      e.CellData.Value = this.GetTimeRangeText(aggregationValue);
      if (!(layer == StringPool.GetString(31386)))
        return;
      LayerBreakDownDetailsView.SetGrayStyle(e);
    }
  }

  /// <summary>
  /// Both even and odd styles are wrapped with the same gray delta, so alternating rows stay
  /// consistent.
  /// </summary>
  private static void SetGrayStyle(GetCellDataEventArgs e)
  {
    StyleDelta deltaStyle = new StyleDelta();
    deltaStyle.ForeColor = Color.Gray;
    e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, deltaStyle);
    e.CellData.OddStyle = new Style(e.CellData.OddStyle, deltaStyle);
  }

  /// <summary>
  /// With searchParents false, only this node's own GroupBy counts. With true, the Parent chain is
  /// walked, so a column can show a value that an ancestor group defines.
  /// </summary>
  private bool IsTimeGroup(AggregationValue value, bool searchParents)
  {
    while (value != null)
    {
      if (value.GroupBy == ClockTimeInfoAggregator.ColumnType.TIME)
        return true;
      if (!searchParents)
        return false;
      value = ((BlockInfoClockInfoEntry) value).Parent;
    }
    return false;
  }

  /// <summary>
  /// Same Parent walk as IsTimeGroup, written as a for loop, checking for CLASS.
  /// </summary>
  private bool IsClassGroup(AggregationValue value, bool searchParents)
  {
    for (; value != null; value = ((BlockInfoClockInfoEntry) value).Parent)
    {
      if (value.GroupBy == ClockTimeInfoAggregator.ColumnType.CLASS)
        return true;
      if (!searchParents)
        return false;
    }
    return false;
  }

  /// <summary>
  /// Same walk, checking for NAMESPACE.
  /// </summary>
  private bool IsNamespaceGroup(AggregationValue value, bool searchParents)
  {
    while (value != null)
    {
      if (value.GroupBy == ClockTimeInfoAggregator.ColumnType.NAMESPACE)
        return true;
      if (!searchParents)
        return false;
      value = ((BlockInfoClockInfoEntry) value).Parent;
    }
    return false;
  }

  /// <summary>
  /// Same walk, checking for THREAD.
  /// </summary>
  private bool IsThreadGroup(AggregationValue value, bool searchParents)
  {
    while (value != null)
    {
      if (value.GroupBy == ClockTimeInfoAggregator.ColumnType.THREAD)
        return true;
      if (!searchParents)
        return false;
      value = ((BlockInfoClockInfoEntry) value).Parent;
    }
    return false;
  }

  /// <summary>
  /// Same walk, checking for LAYER. GetAggregationCellData calls it with both settings of
  /// searchParents.
  /// </summary>
  private bool IsLayerGroup(AggregationValue value, bool searchParents)
  {
    while (value != null)
    {
      if (value.GroupBy == ClockTimeInfoAggregator.ColumnType.LAYER)
        return true;
      if (!searchParents)
        return false;
      value = ((BlockInfoClockInfoEntry) value).Parent;
    }
    return false;
  }

  /// <summary>
  /// Feeds both the name column and the filter. The text therefore depends on how this row groups,
  /// and it may be null when Layer is null.
  /// </summary>
  private string GetGroupText(AggregationValue value)
  {
    // StringPool 6616 is used when the GroupBy has no case here, or when FunctionInfo is null for
    // namespace, module or class groups.
    string str = StringPool.GetString(6616);
    MemberFunctionInfo functionInfo = ((BlockInfoClockInfoEntry) value).FunctionInfo;
    switch (value.GroupBy)
    {
      case ClockTimeInfoAggregator.ColumnType.LAYER:
        str = ((BlockInfoClockInfoEntry) value).Layer;
        break;
      case ClockTimeInfoAggregator.ColumnType.THREAD:
        // The thread id is inserted into the StringPool 6859 format string.
        str = string.Format(StringPool.GetString(6859), ((BlockInfoClockInfoEntry) value).ThreadID);
        break;
      case ClockTimeInfoAggregator.ColumnType.TIME:
        str = this.GetTimeRangeText(value);
        break;
      case ClockTimeInfoAggregator.ColumnType.NAMESPACE:
        if (functionInfo != null)
          str = functionInfo.Namespace;
        break;
      case ClockTimeInfoAggregator.ColumnType.MODULE:
        if (functionInfo != null)
          str = functionInfo.ModulePath;
        break;
      case ClockTimeInfoAggregator.ColumnType.CLASS:
        if (functionInfo != null)
          str = functionInfo.ClassName;
        break;
    }
    return str;
  }

  private string GetTimeRangeText(AggregationValue value)
  {
    // Converts the block's tick stamp to milliseconds and centres a window of Civ milliseconds on
    // it. With ClockSpeed 2,000,000, a stamp of 5,000,000 and Civ 100, the position is 2500 ms,
    // the range is 2450 to 2550 ms, and with unitMultiplicator 1 the text shows 2.45 and 2.55;
    // 0 (no unit chosen yet) counts as 1.
    double startPositionInMs = (double) ((BlockInfoClockInfoEntry) value).BlockInfo.EndTimeStampForBlockStart / (this.context.ClockSpeed / 1000.0);
    // Civ is the width of the window in milliseconds, split evenly around the block start.
    double civ = (double) this.context.Civ;
    double rangeStart = startPositionInMs - civ / 2.0;
    double rangeEnd = startPositionInMs + civ / 2.0;
    double multiplicator = this.unitMultiplicator == 0.0 ? 1.0 : this.unitMultiplicator;
    return string.Format(StringPool.GetString(31399), rangeStart / 1000.0 / multiplicator, rangeEnd / 1000.0 / multiplicator);
  }

  /// <summary>
  /// Any exception is passed to FormMain.HandleException instead of escaping the tree's cell
  /// callback. The call count is only shown for BlockInfoClockInfoEntry2 rows.
  /// </summary>
  private void GetEntryCellData(object sender, GetCellDataEventArgs e)
  {
    try
    {
      // Items that are not entries, such as summary nodes, get no cell values here.
      if (!(e.Row.Item is BlockInfoClockInfoEntry entry))
        return;
      // Null unless the row is a BlockInfoClockInfoEntry2. Only those rows carry a call count.
      BlockInfoClockInfoEntry2 entry2 = e.Row.Item as BlockInfoClockInfoEntry2;
      if (e.Column == this.threadColumn)
      {
        e.CellData.Value = entry.ThreadID;
      }
      else if (e.Column == this.traceInfoColumn)
      {
        string traceInfo = FormMain.GetTraceInfo(entry.ThreadID);
        e.CellData.Value = traceInfo;
        FormMain.SetTraceInfoStyle(e);
      }
      else if (e.Column == this.iconColumn)
      {
        // The public flag of the function picks between the method and protected method icons.
        e.CellData.Value = entry.FunctionInfo.IsPublic ? Resources.Method : Resources.ProtectedMethod;
        e.CellData.ShowPreview = true;
        e.CellData.ShowText = false;
        e.CellData.DrawPreviewBorder = false;
      }
      else if (e.Column == this.startTimeColumn)
      {
        // Raw entries show their own block-start stamp formatted like a duration. Group rows show
        // a range instead.
        long endTimeStampForBlockStart = entry.BlockInfo.EndTimeStampForBlockStart;
        e.CellData.Value = FormMain.GetTimeSpanValueByTicks(endTimeStampForBlockStart, this.context.ClockSpeed, this.unitMultiplicator);
      }
      else if (e.Column == this.nameColumn)
      {
        // The name style is applied before the value is set, and both depend on TraceProfilerInfo.
        FormMain.SetMethodNameStyle(e, entry, this.context.TraceProfilerInfo);
        e.CellData.Value = entry.GetName(this.context.TraceProfilerInfo);
      }
      else if (e.Column == this.modulePathColumn)
      {
        e.CellData.Value = entry.GetModulePath(this.context.TraceProfilerInfo);
      }
      else if (e.Column == this.layerColumn)
      {
        e.CellData.Value = entry.Layer;
      }
      else if (e.Column == this.ownTimeColumn)
      {
        string timeSpanValueByTicks = FormMain.GetTimeSpanValueByTicks(entry.OwnTime, this.context.ClockSpeed, this.unitMultiplicator);
        e.CellData.Value = timeSpanValueByTicks;
      }
      else if (e.Column == this.callsColumn)
      {
        if (entry2 != null)
          e.CellData.Value = ((BlockInfoClockInfoEntry) entry2).NumberOfCalls.ToString(StringPool.GetString(7889));
      }
      else if (e.Column == this.positionColumn)
      {
        e.CellData.Value = entry.BlockInfo.Position;
      }
      this.ApplyAggregationStyle(e);
    }
    catch (Exception ex)
    {
      // Reported instead of rethrown, so one bad entry cannot break painting of the whole tree.
      FormMain.HandleException(ex);
    }
  }

  /// <summary>
  /// Cached per zoom level and rebuilt when PercentageZoom changes. At zoom 1.25 the font is 11.25
  /// pt.
  /// </summary>
  private Font BoldFont
  {
    get
    {
      // The zoom is compared as a float against the cached value, so any change in PercentageZoom
      // builds a new font.
      float percentageZoom = (float) FormMain.Instance.PercentageZoom;
      if (this.boldFont != null && this.boldFontZoom == percentageZoom)
        return this.boldFont;
      // The font family comes from StringPool 148, and 9 pt is the base size before zoom.
      this.boldFont = new Font(StringPool.GetString(148), 9f * percentageZoom, FontStyle.Bold);
      this.boldFontZoom = percentageZoom;
      return this.boldFont;
    }
  }

  /// <summary>
  /// Aggregation rows are bold. Every column except the sort column also gets a light gray
  /// background, so the sort column stands out.
  /// </summary>
  private void ApplyAggregationStyle(GetCellDataEventArgs e)
  {
    // Raw entry rows keep the styles from their row binding. Only group rows are changed here.
    if (!(e.Row.Item is AggregationValue))
      return;
    StyleDelta deltaStyle = new StyleDelta();
    deltaStyle.Font = this.BoldFont;
    // The sort column is compared by reference with the row's tree, which is this view's tree.
    if (e.Column != e.Row.Tree.SortColumn)
      deltaStyle.BackColor = Color.LightGray;
    e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, deltaStyle);
    e.CellData.OddStyle = new Style(e.CellData.OddStyle, deltaStyle);
  }

  /// <summary>
  /// LoadProgress and WasCanceled are forwarded so the copy can report progress and be cancelled.
  /// </summary>
  private void OnCopyClick(object sender, EventArgs e)
  {
    // Uses OnGetCellData so copied text has the same formatting as the cells.
    TraceView.CopyRowsAsText<BlockInfoClockInfoEntry>(this.tree, new List<Column>(), this.LoadProgress, this.WasCanceled, new GetCellDataHandler(this.OnGetCellData));
  }

  /// <summary>
  /// Copies only the name text of the single selected row, without the other columns.
  /// </summary>
  private void OnCopyNameClick(object sender, EventArgs e)
  {
    AggregationValue aggregationValue = this.tree.SelectedItem as AggregationValue;
    string str = null;
    // Group rows use the Text cached when their name cell was painted. Raw entries resolve their
    // name through TraceProfilerInfo.
    if (aggregationValue != null)
      str = aggregationValue.Text.ToString();
    else if (this.tree.SelectedItem is BlockInfoClockInfoEntry selectedItem)
      str = selectedItem.GetName(this.context.TraceProfilerInfo);
    // With no usable selection the clipboard keeps its previous contents.
    if (str == null)
      return;
    Clipboard.SetText(str);
  }

  /// <summary>
  /// Levels set to NONE are skipped, so the list can be shorter than three. For example, layer,
  /// NONE, class gives [LAYER, CLASS]. A disposed view yields an empty list.
  /// </summary>
  public List<ClockTimeInfoAggregator.ColumnType> GetGrouping()
  {
    List<ClockTimeInfoAggregator.ColumnType> grouping = new List<ClockTimeInfoAggregator.ColumnType>();
    // A disposed view no longer has usable combo boxes. The caller still gets a valid, empty list.
    if (this.IsDisposed)
      return grouping;
    ClockTimeInfoAggregator.ColumnType first = LayerBreakDownDetailsView.ToColumnType(this.groupBy1ComboBox.SelectedItem);
    if (first != ClockTimeInfoAggregator.ColumnType.NONE)
      grouping.Add(first);
    ClockTimeInfoAggregator.ColumnType second = LayerBreakDownDetailsView.ToColumnType(this.groupBy2ComboBox.SelectedItem);
    if (second != ClockTimeInfoAggregator.ColumnType.NONE)
      grouping.Add(second);
    ClockTimeInfoAggregator.ColumnType third = LayerBreakDownDetailsView.ToColumnType(this.groupBy3ComboBox.SelectedItem);
    if (third != ClockTimeInfoAggregator.ColumnType.NONE)
      grouping.Add(third);
    return grouping;
  }

  /// <summary>
  /// A null selection is treated like the NONE item. These strings must stay identical to those in
  /// GetGroupByItems, or a choice maps to NONE.
  /// </summary>
  private static ClockTimeInfoAggregator.ColumnType ToColumnType(
    object item)
  {
    // Substituting the NONE item string lets an empty box fall through to NONE at the end.
    if (item == null)
      item = StringPool.GetString(31418);
    string str = item.ToString();
    // Matching uses exact string equality against the localized item strings.
    if (str == StringPool.GetString(31427))
      return ClockTimeInfoAggregator.ColumnType.LAYER;
    if (str == StringPool.GetString(1272))
      return ClockTimeInfoAggregator.ColumnType.THREAD;
    if (str == StringPool.GetString(31438))
      return ClockTimeInfoAggregator.ColumnType.TIME;
    if (str == StringPool.GetString(18286))
      return ClockTimeInfoAggregator.ColumnType.NAMESPACE;
    if (str == StringPool.GetString(31463))
      return ClockTimeInfoAggregator.ColumnType.MODULE;
    if (str == StringPool.GetString(31480))
      return ClockTimeInfoAggregator.ColumnType.CLASS;
    return ClockTimeInfoAggregator.ColumnType.NONE;
  }

  /// <summary>
  /// Refills levels 2 and 3, then removes the level-1 choice from both so a type cannot be used
  /// twice. A lower level that held the same choice is reset to the NONE item first.
  /// </summary>
  private void OnGroupBy1Changed(object sender, EventArgs e)
  {
    // The level-1 text is read once and then compared against the refilled lower boxes.
    string text = this.groupBy1ComboBox.Text;
    LayerBreakDownDetailsView.FillGroupByItems(this.groupBy2ComboBox);
    LayerBreakDownDetailsView.FillGroupByItems(this.groupBy3ComboBox);
    // A null level-1 choice leaves levels 2 and 3 with the full item list.
    if (text == null || text == StringPool.GetString(31418))
      return;
    if (this.groupBy2ComboBox.Text == text)
      this.groupBy2ComboBox.SelectedItem = StringPool.GetString(31418);
    if (this.groupBy3ComboBox.Text == text)
      this.groupBy3ComboBox.SelectedItem = StringPool.GetString(31418);
    // Removing an item that is not in the list leaves that box unchanged.
    this.groupBy2ComboBox.Items.Remove(text);
    this.groupBy3ComboBox.Items.Remove(text);
  }

  /// <summary>
  /// Level 3 is refilled and loses both the level-2 and the level-1 choice.
  /// </summary>
  private void OnGroupBy2Changed(object sender, EventArgs e)
  {
    // Only level 3 is rebuilt. Level 1 is not affected by a level-2 change.
    string level2Choice = this.groupBy2ComboBox.Text;
    LayerBreakDownDetailsView.FillGroupByItems(this.groupBy3ComboBox);
    if (level2Choice != null && level2Choice != StringPool.GetString(31418))
    {
      if (this.groupBy3ComboBox.Text == level2Choice)
        this.groupBy3ComboBox.SelectedItem = StringPool.GetString(31418);
      this.groupBy3ComboBox.Items.Remove(level2Choice);
    }
    string level1Choice = this.groupBy1ComboBox.Text;
    if (level1Choice == null)
      return;
    if (level1Choice == StringPool.GetString(31418))
      return;
    // Level 3 must also exclude the level-1 choice, because refilling it above restored that item.
    this.groupBy3ComboBox.Items.Remove(level1Choice);
  }

  /// <summary>
  /// Clearing first means repeated calls never duplicate items.
  /// </summary>
  private static void FillGroupByItems(ToolStripComboBox comboBox)
  {
    comboBox.Items.Clear();
    comboBox.Items.AddRange(LayerBreakDownDetailsView.GetGroupByItems());
  }

  /// <summary>
  /// The order follows ToColumnType: layer, thread, time, namespace, module, class, and last the
  /// NONE item.
  /// </summary>
  private static object[] GetGroupByItems()
  {
    return new object[7]
    {
      StringPool.GetString(31427),
      StringPool.GetString(1272),
      StringPool.GetString(31438),
      StringPool.GetString(18286),
      StringPool.GetString(31463),
      StringPool.GetString(31480),
      StringPool.GetString(31418)
    };
  }

  private void OnSizeChanged(object sender, EventArgs e)
  {
    this.tree.UpdateColumnCustomizeForm();
  }

  private void OnDockStateChanged(object sender, EventArgs e)
  {
    this.tree.UpdateColumnCustomizeForm();
  }

  /// <summary>
  /// Picks the row binding by item type. AggregationValue is tested before BlockInfoClockInfoEntry
  /// because it derives from it.
  /// </summary>
  private void OnGetBinding(object sender, GetBindingEventArgs e)
  {
    // A null row maps to the default binding.
    object rowItem = e.Row?.Item;
    switch (rowItem)
    {
      // Summary nodes are tested first and get the gray summary binding.
      case CPUTimeSummaryNode _:
        e.RowBinding = this.summaryRowBinding;
        break;
      case AggregationValue _:
        e.RowBinding = this.aggregationRowBinding;
        break;
      case BlockInfoClockInfoEntry _:
        e.RowBinding = this.entryRowBinding;
        break;
      default:
        e.RowBinding = this.defaultRowBinding;
        break;
    }
  }

  private void OnSortColumnChanged(object sender, EventArgs e)
  {
    try
    {
      // A null SortColumn makes the next line throw inside the try, and FormMain.HandleException
      // reports it.
      Column sortColumn = this.tree.SortColumn;
      // Column Names, after leading '_' are trimmed, are passed to the comparer as the sort key.
      // Renaming a column changes what it sorts by.
      this.eventComparer.SortDirection = this.tree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
      this.eventComparer.SortColumn = sortColumn.Name.TrimStart(new char[1]{ '_' });
    }
    catch (Exception ex)
    {
      FormMain.HandleException(ex);
    }
  }

  /// <summary>
  /// Highlighting follows every keystroke, but filtering waits. Each change replaces the timer, so
  /// typing five characters 50 ms apart triggers one filter pass 100 ms after the last one.
  /// </summary>
  private void OnFilterTextChanged(object sender, EventArgs e)
  {
    // Highlighting updates on every keystroke, while row filtering waits for the timer.
    this.tree.HighlightText = this.filterTextBox.Text;
    if (this.filterTimer != null)
    {
      this.filterTimer.Stop();
      this.filterTimer.Dispose();
    }
    // A Windows Forms timer ticks on the UI thread, so the tick handler may touch the tree
    // directly.
    this.filterTimer = new Timer();
    this.filterTimer.Interval = 100;
    this.filterTimer.Tick += new EventHandler(this.OnFilterTimerTick);
    this.filterTimer.Start();
  }

  private void OnFilterTimerTick(object sender, EventArgs e)
  {
    // Stopped at once, so each timer applies the filter only a single time.
    this.filterTimer.Stop();
    this.ApplyFilter(null, null);
  }

  private void ApplyFilter(object sender, EventArgs e)
  {
    try
    {
      // BeginWait is paired with EndWait in finally, so the wait state ends even if the tree
      // update throws.
      Utility.BeginWait(this);
      // The timer passes a null sender. In highlight-only mode it then only repaints the cell
      // data, because the rows themselves do not change.
      if (sender == null && this.highlightOnlyButton.Checked)
        this.tree.UpdateRowData();
      else
        this.tree.UpdateRows();
    }
    finally
    {
      Utility.EndWait(this);
    }
  }

  private void OnSelectionChanged(object sender, EventArgs e)
  {
    // Every exception from the source view update is swallowed, so a selection change never
    // surfaces an error.
    try
    {
      this.UpdateSourceView();
    }
    catch
    {
    }
  }

  private void UpdateSourceView()
  {
    // The source view is only updated for a single selected raw entry. Aggregation rows give no
    // call tree node. Nothing happens until SetOutputData has supplied analyzedData.
    bool canShowSource = this.SelectedCallTreeNode != null;
    if (this.tree.SelectedItem == null || this.tree.SelectedItems.Count != 1)
      canShowSource = false;
    if (this.analyzedData == null)
      return;
    if (!canShowSource)
      return;
    this.BeginShowSource(null);
  }

  /// <summary>
  /// The state parameter is ignored. ShowSource is queued through BeginInvoke and is not awaited.
  /// </summary>
  private void BeginShowSource(object state)
  {
    // BeginInvoke runs ShowSource later on the UI thread, after the selection event has finished.
    IAsyncResult asyncResult = this.BeginInvoke(new EventHandler(this.ShowSource));
  }

  private void ShowSource(object sender, EventArgs e)
  {
    try
    {
      // The selected entry's MethodID is looked up in the method table, and the source view is
      // pointed at that method.
      if (this.tree.SelectedItem is BlockInfoClockInfoEntry selectedItem)
        FormMainInstance.FormMain.SourceView.Method = this.context.TraceProfilerInfo.MethodTable.GetInfo(selectedItem.MethodID);
    }
    catch (Exception ex)
    {
      FormMain.HandleException(ex);
    }
  }

  /// <summary>
  /// Builds a fresh node from the selected entry's method and thread ids each time it is read. It
  /// is null for groups and when nothing is selected.
  /// </summary>
  private CallTreeNode SelectedCallTreeNode
  {
    get
    {
      BlockInfoClockInfoEntry entry = this.tree.SelectedItem as BlockInfoClockInfoEntry;
      // AggregationValue derives from BlockInfoClockInfoEntry, so it must be excluded before the
      // entry test.
      if (entry is AggregationValue)
        return null;
      if (entry != null)
        return new CallTreeNode()
        {
          TraceProfilerInfo = this.context.TraceProfilerInfo,
          RawData = { MethodId = entry.MethodID, ThreadID = entry.ThreadID }
        };
      return null;
    }
  }

  /// <summary>
  /// Each selected row becomes a layer filter. Module groups match every name in their module.
  /// Namespace and class groups match by name prefix with no module. Other rows use their own name
  /// and module path. EndAdd runs in finally so BeginAdd is always closed.
  /// </summary>
  private void OnAddFilterClick(object sender, EventArgs e)
  {
    // The layer definition is shown before any filters are added to it.
    this.context.ShowLayerDefinition();
    this.context.LayerDefintionControl.BeginAdd();
    try
    {
      foreach (object item in this.tree.SelectedItems)
      {
        // Selected items that are not entries, such as summary nodes, are skipped.
        if (!(item is BlockInfoClockInfoEntry entry))
          continue;
        // These defaults stay in effect for raw entries and for group types with no branch below.
        string name = entry.GetName(this.context.TraceProfilerInfo);
        string modulePath = entry.GetModulePath(this.context.TraceProfilerInfo);
        if (item is AggregationValue aggregationValue)
        {
          if (aggregationValue.GroupBy == ClockTimeInfoAggregator.ColumnType.MODULE)
          {
            modulePath = entry.FunctionInfo.ModulePath;
            // StringPool 19326 is used as the name, the same string FilterAggregations puts around
            // filter text.
            name = StringPool.GetString(19326);
          }
          else if (aggregationValue.GroupBy == ClockTimeInfoAggregator.ColumnType.NAMESPACE)
          {
            modulePath = null;
            // The namespace followed by StringPool 31499. The module path is null, so the filter
            // does not depend on a module.
            name = entry.FunctionInfo.Namespace + StringPool.GetString(31499);
          }
          else if (aggregationValue.GroupBy == ClockTimeInfoAggregator.ColumnType.CLASS)
          {
            modulePath = null;
            // The namespace, StringPool 6856, the class name and StringPool 31499 are joined into
            // one name.
            name = entry.FunctionInfo.Namespace + StringPool.GetString(6856) + entry.FunctionInfo.ClassName + StringPool.GetString(31499);
          }
        }
        // The third argument is passed as true for every selected row.
        this.context.LayerDefintionControl.AddNewFilter(name, modulePath, true);
      }
    }
    finally
    {
      this.context.LayerDefintionControl.EndAdd();
    }
  }

  /// <summary>
  /// The double zoom is narrowed to float for ScaleTree.
  /// </summary>
  internal void ApplyZoom(double zoom)
  {
    this.tree.ScaleTree((float) zoom);
  }

  /// <summary>
  /// Raised only through OnCopyClick here, which hands both events to TraceView.CopyRowsAsText.
  /// </summary>
  public event ProgressDelegate LoadProgress;

  public event WasCanceledDelegate WasCanceled;

  /// <summary>
  /// Only the name column follows the given auto-size policy.
  /// </summary>
  public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
  {
    this.nameColumn.AutoSizePolicy = policy;
  }

  /// <summary>
  /// Returns without touching TraceOutput2TPI when no data source is bound, even when all is true.
  /// </summary>
  public void CleanUp(bool all)
  {
    if (this.tree.DataSource == null)
      return;
    if (all)
      MainClass.TraceOutput2TPI.Clear();
    // Unbinding makes OnGetChildren return nothing, so UpdateRows leaves the tree empty.
    this.tree.DataSource = null;
    this.tree.UpdateRows();
  }

  /// <summary>
  /// If loading fails, one retry is made from DefaultConfigDir. The recursion stops there because
  /// appDir then equals DefaultConfigDir. After a failure the result is false whatever the retry
  /// did.
  /// </summary>
  public bool LoadUiSettings(string appDir)
  {
    try
    {
      // The same file name, StringPool 31504, that SaveUiSettings writes.
      string path = Path.Combine(appDir, StringPool.GetString(31504));
      // A missing file returns false without an error and without falling back to
      // DefaultConfigDir.
      if (!File.Exists(path))
        return false;
      XmlTextReader xmlTextReader = new XmlTextReader(path);
      // Prohibiting DTDs makes the reader reject a layout file that declares one.
      xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
      this.tree.ReadXml(xmlTextReader);
      xmlTextReader.Close();
      return true;
    }
    catch (Exception ex)
    {
      FormMain.HandleException(ex);
      // The retry uses the same logic and can itself report a second error.
      if (appDir != FormMain.DefaultConfigDir)
        this.LoadUiSettings(FormMain.DefaultConfigDir);
      return false;
    }
  }

  public void LoadUiUpdate(object sender, EventArgs e)
  {
  }

  /// <summary>
  /// Cuts the caption at the first StringPool 31557 (not at index 0) and trims it, so repeated unit
  /// changes replace the suffix instead of adding to it.
  /// </summary>
  private string StripUnit(string caption)
  {
    // Ordinal search, so the match does not depend on culture.
    int unitIndex = caption.IndexOf(StringPool.GetString(31557), StringComparison.Ordinal);
    if (unitIndex > 0)
      caption = caption.Substring(0, unitIndex);
    return caption.TrimEnd();
  }

  /// <summary>
  /// An empty unit name removes the header suffix and sets the multiplier to 0.
  /// </summary>
  public void ProcessUnitChange(double multiplicator, string unitName)
  {
    // A null header adds nothing when concatenated to the caption below.
    string header = null;
    if (!string.IsNullOrEmpty(unitName))
    {
      // The unit name is placed between StringPool 31560 and StringPool 31565.
      header = StringPool.GetString(31560) + unitName + StringPool.GetString(31565);
      this.unitMultiplicator = multiplicator;
    }
    else
      this.unitMultiplicator = 0.0;
    // UpdateRowData repaints the values with the new factor without rebuilding or re-sorting the
    // rows.
    this.tree.UpdateRowData();
    // Stripping first keeps exactly one unit suffix. For example, a caption with the suffix
    // starting at index 8 is cut to its first 8 characters, trimmed, and the new header is
    // appended.
    this.ownTimeColumn.Caption = this.StripUnit(this.ownTimeColumn.Caption) + header;
  }

  public void SaveUiSettings(string appDir)
  {
    try
    {
      // Resetting the scale to 1 first means saved column sizes do not depend on the current zoom.
      this.tree.ScaleTree(1f);
      // The file is written with Encoding.Default. Saving into a directory overwrites the layout
      // file that LoadUiSettings reads.
      XmlTextWriter xmlTextWriter = new XmlTextWriter(Path.Combine(appDir, StringPool.GetString(31504)), Encoding.Default);
      // The tree writes its layout under the element name from StringPool 31568.
      this.tree.WriteXml(xmlTextWriter, StringPool.GetString(31568));
      xmlTextWriter.Close();
    }
    catch (Exception ex)
    {
      FormMain.HandleException(ex);
    }
  }

  /// <summary>
  /// Only keeps a reference to the data. Nothing is redrawn here, and doEverything is not read.
  /// </summary>
  public void SetOutputData(AnalyzedData data, bool doEverything)
  {
    this.analyzedData = data;
  }

  /// <summary>
  /// Rows are rebuilt before the context regroups.
  /// </summary>
  private void OnRefreshClick(object sender, EventArgs e)
  {
    // The current rows are rebuilt first, and then UpdateGrouping lets the context regroup with
    // the current GetGrouping levels.
    this.tree.UpdateRows();
    this.context.UpdateGrouping();
  }

  protected override void Dispose(bool disposing)
  {
    // components holds the context menu, so disposing it also releases the menu.
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Several settings here are overridden later in the constructor, for example
  /// ContextMenuResetToDefaultsEnabled and EnableIndentIndication.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new Container();
    ObjectCellBinding aggregationCell1 = new ObjectCellBinding();
    ObjectCellBinding aggregationCell2 = new ObjectCellBinding();
    ObjectCellBinding aggregationCell3 = new ObjectCellBinding();
    ObjectCellBinding aggregationCell4 = new ObjectCellBinding();
    ObjectCellBinding aggregationCell5 = new ObjectCellBinding();
    ObjectCellBinding aggregationCell6 = new ObjectCellBinding();
    ObjectCellBinding aggregationCell7 = new ObjectCellBinding();
    ObjectCellBinding entryCell1 = new ObjectCellBinding();
    ObjectCellBinding entryCell2 = new ObjectCellBinding();
    ObjectCellBinding entryCell3 = new ObjectCellBinding();
    ObjectCellBinding entryCell4 = new ObjectCellBinding();
    ObjectCellBinding entryCell5 = new ObjectCellBinding();
    ObjectCellBinding entryCell6 = new ObjectCellBinding();
    ObjectCellBinding entryCell7 = new ObjectCellBinding();
    ObjectCellBinding entryCell8 = new ObjectCellBinding();
    ObjectCellBinding defaultCell1 = new ObjectCellBinding();
    ObjectCellBinding defaultCell2 = new ObjectCellBinding();
    ObjectCellBinding defaultCell3 = new ObjectCellBinding();
    ObjectCellBinding defaultCell4 = new ObjectCellBinding();
    ObjectCellBinding defaultCell5 = new ObjectCellBinding();
    ObjectCellBinding defaultCell6 = new ObjectCellBinding();
    ObjectCellBinding defaultCell7 = new ObjectCellBinding();
    ObjectCellBinding defaultCell8 = new ObjectCellBinding();
    ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (LayerBreakDownDetailsView));
    this.threadColumn = new Column();
    this.ownTimeColumn = new Column();
    this.iconColumn = new Column();
    this.nameColumn = new Column();
    this.callsColumn = new Column();
    this.layerColumn = new Column();
    this.startTimeColumn = new Column();
    this.positionColumn = new Column();
    this.modulePathColumn = new Column();
    this.traceInfoColumn = new Column();
    this.contextMenu = new ContextMenuStrip(this.components);
    this.addFilterMenuItem = new ToolStripMenuItem();
    this.contextMenuSeparator = new ToolStripSeparator();
    this.copyMenuItem = new ToolStripMenuItem();
    this.copyNameMenuItem = new ToolStripMenuItem();
    this.summaryRowBinding = new ObjectRowBinding();
    this.aggregationRowBinding = new ObjectRowBinding();
    this.entryRowBinding = new ObjectRowBinding();
    this.defaultRowBinding = new ObjectRowBinding();
    this.toolStripContainer = new ToolStripContainer();
    this.tree = new HistoryVirtualTree();
    this.toolStrip = new ToolStrip();
    this.filterLabel = new ToolStripLabel();
    this.filterTextBox = new ToolStripTextBox();
    this.highlightOnlyButton = new ToolStripButton();
    this.toolStripSeparator1 = new ToolStripSeparator();
    this.groupByLabel = new ToolStripLabel();
    this.groupBy1ComboBox = new ToolStripComboBox();
    this.groupBy2ComboBox = new ToolStripComboBox();
    this.groupBy3ComboBox = new ToolStripComboBox();
    this.toolStripSeparator2 = new ToolStripSeparator();
    this.refreshButton = new ToolStripButton();
    this.contextMenu.SuspendLayout();
    this.toolStripContainer.ContentPanel.SuspendLayout();
    this.toolStripContainer.TopToolStripPanel.SuspendLayout();
    this.toolStripContainer.SuspendLayout();
    this.tree.BeginInit();
    this.toolStrip.SuspendLayout();
    this.SuspendLayout();
    this.threadColumn.Caption = StringPool.GetString(1272);
    this.threadColumn.CellStyle.HorzAlignment = StringAlignment.Center;
    this.threadColumn.Name = StringPool.GetString(31607);
    this.threadColumn.Width = 50;
    this.ownTimeColumn.Caption = StringPool.GetString(31634);
    this.ownTimeColumn.CellStyle.HorzAlignment = StringAlignment.Far;
    this.ownTimeColumn.Name = StringPool.GetString(31677);
    this.ownTimeColumn.SortDirection = ListSortDirection.Descending;
    this.ownTimeColumn.Width = 90;
    this.iconColumn.Caption = null;
    this.iconColumn.Name = StringPool.GetString(31722);
    this.iconColumn.Width = 18;
    this.nameColumn.Caption = "";
    this.nameColumn.Name = StringPool.GetString(31751);
    this.nameColumn.Width = 400;
    this.callsColumn.Caption = StringPool.GetString(31782);
    this.callsColumn.CellStyle.HorzAlignment = StringAlignment.Far;
    this.callsColumn.Name = StringPool.GetString(31803);
    this.callsColumn.SortDirection = ListSortDirection.Descending;
    this.layerColumn.Caption = StringPool.GetString(31427);
    this.layerColumn.Name = StringPool.GetString(31844);
    this.layerColumn.Width = 120;
    this.startTimeColumn.Caption = StringPool.GetString(31869);
    this.startTimeColumn.CellStyle.HorzAlignment = StringAlignment.Far;
    this.startTimeColumn.Name = StringPool.GetString(31904);
    this.positionColumn.Active = false;
    this.positionColumn.Caption = StringPool.GetString(30865);
    this.positionColumn.CellStyle.HorzAlignment = StringAlignment.Center;
    this.positionColumn.Name = StringPool.GetString(31943);
    this.modulePathColumn.Active = false;
    this.modulePathColumn.Caption = StringPool.GetString(31984);
    this.modulePathColumn.Name = StringPool.GetString(32005);
    this.traceInfoColumn.Active = false;
    this.traceInfoColumn.Caption = StringPool.GetString(32032);
    this.traceInfoColumn.Name = StringPool.GetString(32053);
    this.traceInfoColumn.Sortable = false;
    this.contextMenu.ImageScalingSize = new Size(16, 16);
    this.contextMenu.Items.AddRange(new ToolStripItem[4]
    {
      this.addFilterMenuItem,
      this.contextMenuSeparator,
      this.copyMenuItem,
      this.copyNameMenuItem
    });
    this.contextMenu.Name = StringPool.GetString(32086);
    this.contextMenu.Size = new Size(290, 88);
    this.addFilterMenuItem.Image = Resources.AddFilter;
    this.addFilterMenuItem.Name = StringPool.GetString(32127);
    this.addFilterMenuItem.Size = new Size(289, 26);
    this.addFilterMenuItem.Text = StringPool.GetString(32202);
    this.addFilterMenuItem.Click += new EventHandler(this.OnAddFilterClick);
    this.contextMenuSeparator.Name = StringPool.GetString(32249);
    this.contextMenuSeparator.Size = new Size(286, 6);
    this.copyMenuItem.Name = StringPool.GetString(32288);
    this.copyMenuItem.ShortcutKeys = Keys.C | Keys.Control;
    this.copyMenuItem.Size = new Size(289, 26);
    this.copyMenuItem.Text = StringPool.GetString(32371);
    this.copyMenuItem.Click += new EventHandler(this.OnCopyClick);
    this.copyNameMenuItem.Name = StringPool.GetString(32420);
    this.copyNameMenuItem.Size = new Size(289, 26);
    this.copyNameMenuItem.Text = StringPool.GetString(32489);
    this.copyNameMenuItem.Click += new EventHandler(this.OnCopyNameClick);
    this.summaryRowBinding.Name = StringPool.GetString(32526);
    this.summaryRowBinding.Style.BackColor = Color.LightGray;
    aggregationCell1.Style.BackColor = Color.Yellow;
    aggregationCell1.Style.ForeColor = Color.Blue;
    aggregationCell2.Style.BackColor = Color.Yellow;
    aggregationCell2.Style.ForeColor = Color.Blue;
    aggregationCell3.Style.BackColor = Color.Yellow;
    aggregationCell3.Style.ForeColor = Color.Blue;
    aggregationCell4.Column = this.threadColumn;
    aggregationCell4.Style.BackColor = Color.Yellow;
    aggregationCell4.Style.ForeColor = Color.Blue;
    aggregationCell5.Style.BackColor = Color.Yellow;
    aggregationCell5.Style.ForeColor = Color.Blue;
    aggregationCell6.Column = this.ownTimeColumn;
    aggregationCell6.Style.BackColor = Color.Yellow;
    aggregationCell6.Style.ForeColor = Color.Blue;
    aggregationCell7.Style.BackColor = Color.Yellow;
    aggregationCell7.Style.ForeColor = Color.Blue;
    this.aggregationRowBinding.CellBindings.Add(aggregationCell1);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell2);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell3);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell4);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell5);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell6);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell7);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell1);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell2);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell3);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell4);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell5);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell6);
    this.aggregationRowBinding.CellBindings.Add(aggregationCell7);
    this.aggregationRowBinding.Name = StringPool.GetString(32579);
    this.aggregationRowBinding.Style.BackColor = Color.Yellow;
    this.aggregationRowBinding.Style.ForeColor = Color.Blue;
    entryCell1.Style.ForeColor = SystemColors.ControlDark;
    entryCell2.Style.ForeColor = SystemColors.ControlDark;
    entryCell3.Style.ForeColor = SystemColors.ControlDark;
    entryCell4.Column = this.threadColumn;
    entryCell4.Style.ForeColor = SystemColors.ControlDark;
    entryCell5.Style.ForeColor = SystemColors.ControlDark;
    entryCell6.Column = this.ownTimeColumn;
    entryCell6.Style.ForeColor = SystemColors.ControlDark;
    entryCell7.Style.ForeColor = SystemColors.ControlDark;
    entryCell8.Style.ForeColor = SystemColors.ControlDark;
    this.entryRowBinding.CellBindings.Add(entryCell1);
    this.entryRowBinding.CellBindings.Add(entryCell2);
    this.entryRowBinding.CellBindings.Add(entryCell3);
    this.entryRowBinding.CellBindings.Add(entryCell4);
    this.entryRowBinding.CellBindings.Add(entryCell5);
    this.entryRowBinding.CellBindings.Add(entryCell6);
    this.entryRowBinding.CellBindings.Add(entryCell7);
    this.entryRowBinding.CellBindings.Add(entryCell8);
    this.entryRowBinding.CellBindings.Add(entryCell1);
    this.entryRowBinding.CellBindings.Add(entryCell2);
    this.entryRowBinding.CellBindings.Add(entryCell3);
    this.entryRowBinding.CellBindings.Add(entryCell4);
    this.entryRowBinding.CellBindings.Add(entryCell5);
    this.entryRowBinding.CellBindings.Add(entryCell6);
    this.entryRowBinding.CellBindings.Add(entryCell7);
    this.entryRowBinding.CellBindings.Add(entryCell8);
    this.entryRowBinding.Name = StringPool.GetString(32616);
    defaultCell4.Column = this.threadColumn;
    defaultCell6.Column = this.ownTimeColumn;
    defaultCell6.Style.ForeColor = Color.Gray;
    this.defaultRowBinding.CellBindings.Add(defaultCell1);
    this.defaultRowBinding.CellBindings.Add(defaultCell2);
    this.defaultRowBinding.CellBindings.Add(defaultCell3);
    this.defaultRowBinding.CellBindings.Add(defaultCell4);
    this.defaultRowBinding.CellBindings.Add(defaultCell5);
    this.defaultRowBinding.CellBindings.Add(defaultCell6);
    this.defaultRowBinding.CellBindings.Add(defaultCell7);
    this.defaultRowBinding.CellBindings.Add(defaultCell8);
    this.defaultRowBinding.CellBindings.Add(defaultCell1);
    this.defaultRowBinding.CellBindings.Add(defaultCell2);
    this.defaultRowBinding.CellBindings.Add(defaultCell3);
    this.defaultRowBinding.CellBindings.Add(defaultCell4);
    this.defaultRowBinding.CellBindings.Add(defaultCell5);
    this.defaultRowBinding.CellBindings.Add(defaultCell6);
    this.defaultRowBinding.CellBindings.Add(defaultCell7);
    this.defaultRowBinding.CellBindings.Add(defaultCell8);
    this.defaultRowBinding.Name = StringPool.GetString(32673);
    this.toolStripContainer.ContentPanel.Controls.Add(this.tree);
    this.toolStripContainer.ContentPanel.Margin = new Padding(4, 4, 4, 4);
    this.toolStripContainer.ContentPanel.Padding = new Padding(6);
    this.toolStripContainer.ContentPanel.Size = new Size(975, 459);
    this.toolStripContainer.Dock = DockStyle.Fill;
    this.toolStripContainer.Location = new Point(0, 0);
    this.toolStripContainer.Margin = new Padding(4, 4, 4, 4);
    this.toolStripContainer.Name = StringPool.GetString(3340);
    this.toolStripContainer.Size = new Size(975, 487);
    this.toolStripContainer.TabIndex = 6;
    this.toolStripContainer.Text = StringPool.GetString(3340);
    this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
    this.tree.AllowAutoScrollMainColumn = false;
    this.tree.CellDataHandler = null;
    this.tree.ColumnCustomizeFormTitle = StringPool.GetString(16669);
    this.tree.ConnectionOffset = 10;
    this.tree.ContextMenuResetToDefaultsEnabled = true;
    this.tree.ContextMenuStrip = this.contextMenu;
    this.tree.DefaultRowStyle = null;
    this.tree.Dock = DockStyle.Fill;
    this.tree.EnableIndentIndication = true;
    this.tree.ExpandOnDoubleClick = false;
    this.tree.HeaderHeight = 22;
    this.tree.HighlightText = null;
    this.tree.IndentWidth = 26;
    this.tree.IsHighlightingActive = true;
    this.tree.KeepSelection = true;
    this.tree.Location = new Point(6, 6);
    this.tree.Margin = new Padding(4, 4, 4, 4);
    this.tree.MaxRowHeight = 147;
    this.tree.MinLevel = 0;
    this.tree.MinRowHeight = 17;
    this.tree.Name = StringPool.GetString(32710);
    this.tree.PrefixColumn = this.iconColumn;
    this.tree.RowEvenStyleBackup = null;
    this.tree.RowHeaderWidth = 40;
    this.tree.RowHeight = 22;
    this.tree.RowOddStyleBackup = null;
    this.tree.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
    this.tree.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
    this.tree.RowStyle.BackColor = Color.White;
    this.tree.ScalingFactor = 1.230769f;
    this.tree.ShowIndentIndication = false;
    this.tree.ShowRootRow = false;
    this.tree.Size = new Size(963, 447);
    this.tree.StyleTemplate = StyleTemplate.VistaDark;
    this.tree.TabIndex = 1;
    this.tree.TurnOffIndentationIndication = false;
    this.tree.UseHierachicSelection = false;
    this.toolStrip.Dock = DockStyle.None;
    this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
    this.toolStrip.ImageScalingSize = new Size(20, 20);
    this.toolStrip.Items.AddRange(new ToolStripItem[10]
    {
      this.filterLabel,
      this.filterTextBox,
      this.highlightOnlyButton,
      this.toolStripSeparator1,
      this.groupByLabel,
      this.groupBy1ComboBox,
      this.groupBy2ComboBox,
      this.groupBy3ComboBox,
      this.toolStripSeparator2,
      this.refreshButton
    });
    this.toolStrip.Location = new Point(4, 0);
    this.toolStrip.Name = StringPool.GetString(32719);
    this.toolStrip.RenderMode = ToolStripRenderMode.System;
    this.toolStrip.Size = new Size(851, 28);
    this.toolStrip.TabIndex = 4;
    this.toolStrip.Text = StringPool.GetString(32742);
    this.filterLabel.Name = StringPool.GetString(4185);
    this.filterLabel.Size = new Size(45, 25);
    this.filterLabel.Text = StringPool.GetString(32763);
    this.filterLabel.TextAlign = ContentAlignment.MiddleLeft;
    this.filterTextBox.BorderStyle = BorderStyle.FixedSingle;
    this.filterTextBox.Margin = new Padding(0, 0, 1, 0);
    this.filterTextBox.Name = StringPool.GetString(32778);
    this.filterTextBox.Size = new Size(250, 28);
    this.highlightOnlyButton.CheckOnClick = true;
    this.highlightOnlyButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
    this.highlightOnlyButton.Image = Resources.Search;
    this.highlightOnlyButton.ImageTransparentColor = Color.Magenta;
    this.highlightOnlyButton.Name = StringPool.GetString(32839);
    this.highlightOnlyButton.Size = new Size(29, 25);
    this.highlightOnlyButton.Text = StringPool.GetString(32898);
    this.toolStripSeparator1.Name = StringPool.GetString(3956);
    this.toolStripSeparator1.Size = new Size(6, 28);
    this.groupByLabel.Margin = new Padding(4, 1, 0, 2);
    this.groupByLabel.Name = StringPool.GetString(32927);
    this.groupByLabel.Size = new Size(73, 25);
    this.groupByLabel.Text = StringPool.GetString(32960);
    this.groupBy1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
    this.groupBy1ComboBox.Name = StringPool.GetString(32979);
    this.groupBy1ComboBox.Size = new Size(120, 28);
    this.groupBy2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
    this.groupBy2ComboBox.Name = StringPool.GetString(33030);
    this.groupBy2ComboBox.Size = new Size(120, 28);
    this.groupBy3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
    this.groupBy3ComboBox.Name = StringPool.GetString(33081);
    this.groupBy3ComboBox.Size = new Size(120, 28);
    this.toolStripSeparator2.Name = StringPool.GetString(33132);
    this.toolStripSeparator2.Size = new Size(6, 28);
    this.refreshButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
    this.refreshButton.Image = (Image) componentResourceManager.GetObject(StringPool.GetString(33173));
    this.refreshButton.ImageTransparentColor = Color.Magenta;
    this.refreshButton.Name = StringPool.GetString(33220);
    this.refreshButton.Size = new Size(29, 25);
    this.refreshButton.Text = StringPool.GetString(33255);
    this.refreshButton.Click += new EventHandler(this.OnRefreshClick);
    this.AutoScaleDimensions = new SizeF(8f, 16f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(975, 487);
    this.Controls.Add(this.toolStripContainer);
    this.Icon = (Icon) componentResourceManager.GetObject(StringPool.GetString(533));
    this.Margin = new Padding(4, 4, 4, 4);
    this.Name = StringPool.GetString(33280);
    this.Text = StringPool.GetString(33331);
    this.contextMenu.ResumeLayout(false);
    this.toolStripContainer.ContentPanel.ResumeLayout(false);
    this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
    this.toolStripContainer.TopToolStripPanel.PerformLayout();
    this.toolStripContainer.ResumeLayout(false);
    this.toolStripContainer.PerformLayout();
    this.tree.EndInit();
    this.toolStrip.ResumeLayout(false);
    this.toolStrip.PerformLayout();
    this.ResumeLayout(false);
  }
}
