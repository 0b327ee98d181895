/*
 * Shows trace data as a dockable tree grouped by up to three keys, which the user picks in toolbar
 * combo boxes: layer, thread, time segment, namespace, method, class or none. GetGroupByColumns
 * exposes the chosen keys in level order, and grouped GroupNode3 lists arrive through
 * SetRootItems. The virtual tree asks for rows lazily: _TreeView_GetChildren sorts each level in
 * place with the shared _columnCmp and passes it through the search filter, while
 * _TreeView_GetCellData formats each cell differently for group rows and function rows. Time cells
 * depend on _MultiplicatorInSec from ProcessUnitChange, and thread icons depend on the TraceData
 * from SetOutputData. Search typing is debounced by a 100 ms timer before rows are rebuilt, and
 * the context menu turns the selected rows into filters or clipboard text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using ColumnType = TraceViewer.ColumnDefinitions.ColumnType;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown
{
    /// <summary>
    /// Dock content window holding a single virtual tree plus a search and grouping toolbar; it
    /// does not build groups itself, it only displays, sorts, filters and formats the GroupNode3
    /// and FunctionNode objects it is given.
    /// </summary>
    public class LayerBreakDownDetailsView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView
    {
        /// <summary>
        /// Debounce timer for the search box; every keystroke disposes the pending one and starts a
        /// new one, so only a pause of 100 ms triggers a row rebuild.
        /// </summary>
        System.Windows.Forms.Timer _timer;

        /// <summary>
        /// One comparer shared by every tree level in _TreeView_GetChildren; SortOrder -1 matches
        /// the Descending direction the designer gives TimeColumn, and _TreeView_SortColumnChanged
        /// rewrites both SortOrder and ColumnName.
        /// </summary>
        readonly SortState _columnCmp = new SortState { SortOrder = -1 };

        #region private members

        /// <summary>
        /// Trace-unit-to-seconds factor passed to MainForm.FormatTimeRatio and used as a divisor in
        /// GetTimeRangeText; it stays 0 until ProcessUnitChange receives a non-empty unit name, and
        /// drops back to 0 when the name is empty.
        /// </summary>
        private double _MultiplicatorInSec = 0;
        /// <summary>
        /// Segment being shown; it supplies SampleCount and Position for time math and Source for
        /// name lookups, and it is activated or deactivated around filter building and the
        /// set-column refresh.
        /// </summary>
        private readonly ISegmentInfo _segmentInfo;
        /// <summary>
        /// Set only by SetOutputData; its TriggerThreadId picks the thread-group icon, and
        /// UpdateVisibleSwitchContextEvent skips the source view sync while it is null.
        /// </summary>
        private TraceData _TraceOutput2TPI;

        #endregion private members
        /// <summary>
        /// Handed as a delegate to the clipboard copy routine in
        /// copyToClipboardToolStripMenuItem_Click, together with WasCanceled.
        /// </summary>
        public event LoadProgressHandler LoadProgress;

        public event WasCanceledHandler WasCanceled;

        /// <summary>
        /// The designer only creates the controls. This constructor adds the columns and row
        /// bindings to the tree in display order, fills the three grouping combos, hooks the tree
        /// events and then assigns an empty ArrayList as DataSource. _TreeView_GetChildren cannot
        /// cast that ArrayList to List&lt;GroupNode3&gt;, so the tree stays empty until
        /// SetRootItems runs.
        /// </summary>
        public LayerBreakDownDetailsView(ISegmentInfo segmentInfo)
        {
            this._segmentInfo = segmentInfo;

            InitializeComponent();

            this._TreeView.ContextMenuStrip = this.contextMenuStrip1;
            this._TreeView.Columns.Add(this.MethodColumn);
            this._TreeView.Columns.Add(this.NameColumn);
            this._TreeView.Columns.Add(this.CallsColumn);
            this._TreeView.Columns.Add(this.TimeColumn);
            this._TreeView.Columns.Add(this.ModuleColumn);
            this._TreeView.Columns.Add(this.PercentageColumn);
            this._TreeView.Columns.Add(this.AddresColumn);
            this._TreeView.Columns.Add(this.ClassColumn);
            this._TreeView.Columns.Add(this.methodColumn);
            this._TreeView.RowBindings.Add(this.rowBindingSourceLine);
            this._TreeView.RowBindings.Add(this.rowBindingDefault);
            this._TreeView.RowBindings.Add(this.rowBindingExpensive);
            this._TreeView.RowBindings.Add(this.rowBindingCheap);
            this._TreeView.HighlightColumns.Add(this.NameColumn.Name);
            this._TreeView.HighlightColumns.Add(this.methodColumn.Name);

            // Each combo gets the full option list. The first combo then loses the entry that
            // GetGroupEntryFromComboBoxEntry maps to None, so the top level cannot be set to no
            // grouping from its list.
            RefreshGroupingCmb(this.tscmbPercentage);
            RefreshGroupingCmb(this.tscmbTime);
            RefreshGroupingCmb(this.tscmbMethod);
            this.tscmbPercentage.Items.Remove(StringTable.ReadString(31507));
            // The defaults map to Layer, Namespace and Class through
            // GetGroupEntryFromComboBoxEntry.
            this.tscmbPercentage.SelectedItem = StringTable.ReadString(31516);
            this.tscmbTime.SelectedItem = StringTable.ReadString(18288);
            this.tscmbMethod.SelectedItem = StringTable.ReadString(31569);

            // These handlers drive everything the tree shows: row styling, the source view sync,
            // the comparer state, lazy child loading and cell formatting.
            this._TreeView.GetBinding += this._TreeView_GetBinding;
            this._TreeView.SelectionChanged += this._TreeView_SelectionChanged;
            this._TreeView.ExpandOnDoubleClick = false;
            this._TreeView.SortColumnChanged += this._TreeView_SortColumnChanged;
            this._TreeView.GetChildren += this._TreeView_GetChildren;
            this._TreeView.GetCellData += this._TreeView_GetCellData;
            // This overrides the value the designer set, and so does EnableIndentIndication below.
            this._TreeView.ContextMenuResetToDefaultsEnabled = false;
            this._TreeView.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.FullRow;
            // The SortColumnChanged handler hooked above keeps _columnCmp in step with the sort
            // column whenever the control reports a change.
            this._TreeView.SortColumn = this.TimeColumn;
            this._TreeView.DataSource = new ArrayList();
            this._TreeView.ShowRootRow = false;
            this._TreeView.EnableIndentIndication = false;
            this._TreeView.MainColumn = this.NameColumn;

            // The combo handlers are attached only after the default selections are made, so those
            // initial assignments do not run the de-duplication logic in the handlers.
            this.tscmbPercentage.SelectedIndexChanged += this.tscmbPercentage_SelectedIndexChanged;
            this.tscmbTime.SelectedIndexChanged += this.tscmbTime_SelectedIndexChanged;
            this.toolStripTextSearch.TextChanged += this.filterText_TextChanged;

            // Closing the dock window hides it instead of disposing it, so the instance and its
            // tree state stay available.
            this.HideOnClose = true;
            this.SizeChanged += this.toolStripContainer1_SizeChanged;
            this.DockStateChanged += this.LayerBreakDownDetailsView_DockStateChanged;
        }

        public void RefreshRows()
        {
            this._TreeView.UpdateRows();
        }

        /// <summary>
        /// The sort column is switched to AddresColumn and back to TimeColumn, with a rebuild after
        /// each switch. The new data therefore ends up displayed in inclusive-time order, and any
        /// sort column the user chose earlier is replaced.
        /// </summary>
        public void SetRootItems(List<GroupNode3> groups)
        {
            this._TreeView.DataSource = groups;
            this._TreeView.SortColumn = this.AddresColumn;
            this._TreeView.UpdateRows();
            this._TreeView.SortColumn = this.TimeColumn;
            this._TreeView.UpdateRows();
        }

        /// <summary>
        /// Called whenever the tree needs the children of a row. Path.Count 0 is the hidden root
        /// (ShowRootRow is false), and its children are the top-level groups. A group whose
        /// SubGroups is null is on the last grouping level and lists its FunctionNodes. Each level
        /// is sorted in place with _columnCmp before filtering, so the stored lists keep the latest
        /// sort. Function rows never get children here.
        /// </summary>
        private void _TreeView_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (this._TreeView.DataSource == null)
            {
                return;
            }

            List<GroupNode3> groups = this._TreeView.DataSource as List<GroupNode3>;
            if (groups == null)
            {
                return;
            }

            if (e.Row.Path.Count == 0)
            {
                groups.Sort(this._columnCmp);
                e.Children = FilterGroups(groups);
            }
            else
            {
                GroupNode3 group = e.Row.Item as GroupNode3;
                if (group != null)
                {
                    // A null SubGroups marks the innermost grouping level; the Functions list is
                    // then used instead.
                    if (group.SubGroups == null)
                    {
                        group.Functions.Sort(this._columnCmp);
                        e.Children = FilterFunctions(group.Functions);
                    }
                    else
                    {
                        group.SubGroups.Sort(this._columnCmp);
                        e.Children = FilterGroups(group.SubGroups);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a group if its own text matches, or if anything beneath it survives filtering at
        /// any depth. The search text is lowercased and wrapped in the same string-table value on
        /// both ends, and GetSearchText lowercases the candidate, so the match ignores case.
        /// Example: a layer group whose name does not match but which holds a matching function is
        /// kept, and its children are filtered again when it is expanded.
        /// </summary>
        private IList FilterGroups(List<GroupNode3> groups)
        {
            string pattern = StringTable.ReadString(19328) + this.toolStripTextSearch.Text.ToLower() + StringTable.ReadString(19328);
            // The input list itself is returned, not a copy, when trimming '*' from the pattern
            // leaves nothing or when the find toggle is on. In find mode matches are only
            // highlighted, through HighlightText.
            if (string.IsNullOrEmpty(pattern.Trim('*')) || this.toolStripButtonFind.Checked)
            {
                return groups;
            }

            List<GroupNode3> result = new List<GroupNode3>();
            foreach (GroupNode3 group in groups)
            {
                string text = GetSearchText(group);
                if (TextMatcher.IsMatch(pattern, text))
                {
                    result.Add(group);
                }
                else
                {
                    // Recurses down to the function level just to count survivors. The filtered
                    // list is thrown away here and rebuilt when this group is expanded.
                    IList children = group.SubGroups != null ? FilterGroups(group.SubGroups) : FilterFunctions(group.Functions);
                    if (children.Count > 0)
                    {
                        result.Add(group);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Leaf-level counterpart of FilterGroups: a function is kept only if its lowercased
        /// FullName matches the pattern, and there are no descendants to check.
        /// </summary>
        private IList FilterFunctions(List<FunctionNode> functions)
        {
            string pattern = StringTable.ReadString(19328) + this.toolStripTextSearch.Text.ToLower() + StringTable.ReadString(19328);
            // Like FilterGroups, no rows are filtered out when the find button is checked, since
            // find mode only highlights.
            if (string.IsNullOrEmpty(pattern.Trim('*')) || this.toolStripButtonFind.Checked)
            {
                return functions;
            }

            List<FunctionNode> result = new List<FunctionNode>();
            foreach (FunctionNode function in functions)
            {
                string text = GetSearchText(function);
                if (TextMatcher.IsMatch(pattern, text))
                {
                    result.Add(function);
                }
            }
            return result;
        }

        /// <summary>
        /// Null or empty names are returned unchanged, so ToLower is never called on null;
        /// TextMatcher.IsMatch receives the value as it is.
        /// </summary>
        private string GetSearchText(FunctionNode function)
        {
            string text = function.FunctionInfo.FullName;
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return text.ToLower();
        }

        /// <summary>
        /// Uses the same text as the Name column (GetGroupText), so filtering works on what the
        /// user sees, lowercased so the match ignores case.
        /// </summary>
        private string GetSearchText(GroupNode3 group)
        {
            string text = GetGroupText(group);
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return text.ToLower();
        }

        /// <summary>
        /// Single entry point for cell data. Group rows get group formatting plus the bold font and
        /// gray background from UpdateRowBackColor, and all other rows go to GetFunctionCellData.
        /// The clipboard copy uses this same handler, so copied text matches the grid.
        /// </summary>
        private void _TreeView_GetCellData(object sender, GetCellDataEventArgs e)
        {
            GroupNode3 group = e.Row.Item as GroupNode3;
            if (group != null)
            {
                GetGroupCellData(sender, e);
                UpdateRowBackColor(e);
            }
            else
            {
                GetFunctionCellData(sender, e);
            }
        }

        /// <summary>
        /// Fills one cell of a group row. The icon column follows only the group's own GroupBy.
        /// Layer names, thread ids, window titles and time ranges appear whenever the matching
        /// grouping is at this level or any level above it.
        /// </summary>
        private void GetGroupCellData(object sender, GetCellDataEventArgs e)
        {
            GroupNode3 group = e.Row.Item as GroupNode3;
            if (group == null)
            {
                return;
            }

            // The lowercased layer is kept only when this group or an ancestor groups by layer. It
            // is compared with a single string-table value to gray out that layer's cells, so
            // graying only happens inside a layer branch.
            string layer = group.Layer;
            if (layer != null)
            {
                layer = layer.ToLower();
                if (!IsLayerGroup(group, true))
                {
                    layer = null;
                }
            }

            // The narrow prefix column shows only an icon, chosen from this group's own GroupBy
            // (includeParents false): a layer icon, a thread icon (with a separate one for the
            // trigger thread), a namespace icon or a class icon. Time-segment groups and any other
            // group show nothing.
            if (e.Column == this.MethodColumn)
            {
                if (IsLayerGroup(group, false))
                {
                    e.CellData.Value = Icons.layerbreakdown;
                    e.CellData.ShowPreview = true;
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                    // The text color is also made transparent on both the even and odd styles, so
                    // only the preview image is visible.
                    StyleDelta transparentStyleDelta = new StyleDelta { ForeColor = Color.Transparent };
                    e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, transparentStyleDelta);
                    e.CellData.OddStyle = new Style(e.CellData.OddStyle, transparentStyleDelta);
                    // Groups for the layer that matches this entry get no icon at all; their Name,
                    // Time, Module, thread and time-range cells are grayed instead.
                    if (layer == StringTable.ReadString(31475))
                    {
                        e.CellData.Value = null;
                        e.CellData.ShowPreview = false;
                    }
                }
                else if (IsThreadGroup(group, false))
                {
                    // SetOutputData must have run before thread groups are drawn, because
                    // TriggerThreadId is read from _TraceOutput2TPI here.
                    if (group.ThreadId == this._TraceOutput2TPI.TriggerThreadId)
                    {
                        e.CellData.Value = Icons.TriggerThread;
                    }
                    else
                    {
                        e.CellData.Value = Icons.Thread;
                    }
                    e.CellData.ShowPreview = true;
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                }
                else if (IsNamespaceGroup(group, false))
                {
                    e.CellData.Value = Icons.Namespace;
                    e.CellData.ShowPreview = true;
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                }
                else if (IsClassGroup(group, false))
                {
                    e.CellData.Value = Icons.Class;
                    e.CellData.ShowPreview = true;
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                }
                else if (IsTimeGroup(group, false))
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
            else if (e.Column == this.NameColumn)
            {
                // The text is computed on first display and cached on the node. Later refreshes
                // reuse it, and sourceToolStripMenuItem_Click copies this cached value.
                if (group.Text == null)
                {
                    group.Text = GetGroupText(group);
                }
                e.CellData.Value = group.Text;
                if (layer == StringTable.ReadString(31475))
                {
                    SetGrayForeColor(e);
                }
            }
            else if (e.Column == this.TimeColumn)
            {
                long time = group.InclusiveTime;
                // Inclusive time is formatted against the segment's SampleCount with the current
                // unit factor, the same way function rows format it.
                string timeText = MainForm.FormatTimeRatio(time, this._segmentInfo.SampleCount, this._MultiplicatorInSec);
                e.CellData.Value = timeText;
                if (layer == StringTable.ReadString(31475))
                {
                    SetGrayForeColor(e);
                }
            }
            else if (e.Column == this.CallsColumn)
            {
                CellData cellData = e.CellData;
                uint calls = group.NumberOfCalls;
                cellData.Value = calls.ToString(StringTable.ReadString(6952));
            }
            else if (e.Column == this.ModuleColumn && IsLayerGroup(group, true))
            {
                e.CellData.Value = group.Layer;
                if (layer == StringTable.ReadString(31475))
                {
                    SetGrayForeColor(e);
                }
            }
            else if (e.Column == this.PercentageColumn && IsThreadGroup(group, true))
            {
                e.CellData.Value = group.ThreadId;
                if (layer == StringTable.ReadString(31475))
                {
                    SetGrayForeColor(e);
                }
            }
            else if (e.Column == this.classColumn && IsThreadGroup(group, true))
            {
                string title = MainForm.GetWindowTitle(group.ThreadId);
                e.CellData.Value = title;
                MainForm.ApplySortColumnStyle(e);
            }
            else if (e.Column == this.AddresColumn && IsTimeGroup(group, true))
            {
                e.CellData.Value = GetTimeRangeText(group);
                if (layer == StringTable.ReadString(31475))
                {
                    SetGrayForeColor(e);
                }
            }
        }

        /// <summary>
        /// Lays a gray text color over both the even and odd styles, so alternating rows match. The
        /// current styles are the base, so their other settings stay in effect.
        /// </summary>
        private static void SetGrayForeColor(GetCellDataEventArgs e)
        {
            StyleDelta grayStyleDelta = new StyleDelta();
            grayStyleDelta.ForeColor = Color.Gray;
            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, grayStyleDelta);
            e.CellData.OddStyle = new Style(e.CellData.OddStyle, grayStyleDelta);
        }

        /// <summary>
        /// Walks from the group up through Parent. With includeParents false, only the group's own
        /// GroupBy counts. With true, any ancestor grouped by time segment makes the result true.
        /// Example: a class group inside a time-segment group gives false and true respectively.
        /// The four checks below follow the same pattern for other grouping types.
        /// </summary>
        private bool IsTimeGroup(GroupNode3 group, bool includeParents)
        {
            for (; group != null; group = group.Parent)
            {
                if (group.GroupBy == ColumnType.TimeSegment)
                {
                    return true;
                }
                if (!includeParents)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk as IsTimeGroup, matching ColumnType.Class.
        /// </summary>
        private bool IsClassGroup(GroupNode3 group, bool includeParents)
        {
            for (; group != null; group = group.Parent)
            {
                if (group.GroupBy == ColumnType.Class)
                {
                    return true;
                }
                if (!includeParents)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk as IsTimeGroup, matching ColumnType.Namespace.
        /// </summary>
        private bool IsNamespaceGroup(GroupNode3 group, bool includeParents)
        {
            for (; group != null; group = group.Parent)
            {
                if (group.GroupBy == ColumnType.Namespace)
                {
                    return true;
                }
                if (!includeParents)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk as IsTimeGroup, matching ColumnType.Thread; the thread id, window title and
        /// icon columns rely on it.
        /// </summary>
        private bool IsThreadGroup(GroupNode3 group, bool includeParents)
        {
            for (; group != null; group = group.Parent)
            {
                if (group.GroupBy == ColumnType.Thread)
                {
                    return true;
                }
                if (!includeParents)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk as IsTimeGroup, matching ColumnType.Layer; it decides both the layer icon and
        /// whether the gray-layer comparison applies.
        /// </summary>
        private bool IsLayerGroup(GroupNode3 group, bool includeParents)
        {
            for (; group != null; group = group.Parent)
            {
                if (group.GroupBy == ColumnType.Layer)
                {
                    return true;
                }
                if (!includeParents)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts from a default string-table text. That text is kept for grouping types with no
        /// case below, and for namespace, method or class groups that have no FunctionInfo. Layer
        /// groups use the layer name, thread groups format ThreadId into a template, and time
        /// groups use GetTimeRangeText.
        /// </summary>
        private string GetGroupText(GroupNode3 group)
        {
            string text = StringTable.ReadString(6664);
            FunctionDescriptor function = group.FunctionInfo;
            switch (group.GroupBy)
            {
                case ColumnType.Layer:
                    text = group.Layer;
                    break;
                case ColumnType.Thread:
                    text = string.Format(StringTable.ReadString(15855), group.ThreadId);
                    break;
                case ColumnType.TimeSegment:
                    text = GetTimeRangeText(group);
                    break;
                case ColumnType.Namespace:
                    if (function != null)
                    {
                        text = function.Namespace;
                    }
                    break;
                case ColumnType.Method:
                    if (function != null)
                    {
                        text = function.MethodName;
                    }
                    break;
                case ColumnType.Class:
                    if (function != null)
                    {
                        text = function.ClassName;
                    }
                    break;
            }
            return text;
        }

        /// <summary>
        /// Centers a window of width Position (the segment's setting) on the block timestamp, then
        /// converts the bounds to display units. Example: Timestamp 5000 and SampleCount 2000 give
        /// center 5000/2 = 2500. Position 1000 gives start 2000 and end 3000. Dividing by 1000 and
        /// by a multiplier of 1 gives 2 and 3 for the format string.
        /// </summary>
        private string GetTimeRangeText(GroupNode3 group)
        {
            double center = group.BlockInfo.Timestamp / (this._segmentInfo.SampleCount / 1000d);
            double width = this._segmentInfo.Position;
            double start = center - width / 2d;
            double end = center + width / 2d;
            double startTime = start / 1000d / this._MultiplicatorInSec;
            double endTime = end / 1000d / this._MultiplicatorInSec;
            return string.Format(StringTable.ReadString(31488), startTime, endTime);
        }

        /// <summary>
        /// Fills one cell of a function leaf row. PercentageColumn holds the thread id,
        /// AddresColumn the block timestamp, ClassColumn the raw address, and ModuleColumn the
        /// layer. Any exception is logged, and the cell keeps whatever had been set before the
        /// failure.
        /// </summary>
        private void GetFunctionCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                FunctionNode function = e.Row.Item as FunctionNode;
                if (function == null)
                {
                    return;
                }

                // The same row item seen as a RowItem; the Calls cell reads the count through it.
                RowItem rowItem = e.Row.Item as RowItem;
                if (e.Column == this.PercentageColumn)
                {
                    e.CellData.Value = function.ThreadId;
                }
                else if (e.Column == this.classColumn)
                {
                    string title = MainForm.GetWindowTitle(function.ThreadId);
                    e.CellData.Value = title;
                    MainForm.ApplySortColumnStyle(e);
                }
                else if (e.Column == this.MethodColumn)
                {
                    e.CellData.Value = function.FunctionInfo.IsPublic ? Icons.Method : Icons.ProtectedMethod;
                    e.CellData.ShowPreview = true;
                    e.CellData.ShowText = false;
                    e.CellData.DrawPreviewBorder = false;
                }
                else if (e.Column == this.AddresColumn)
                {
                    long timestamp = function.BlockInfo.Timestamp;
                    e.CellData.Value = MainForm.FormatTimeRatio(timestamp, this._segmentInfo.SampleCount, this._MultiplicatorInSec);
                }
                else if (e.Column == this.NameColumn)
                {
                    // FormatCellData styles the cell from the function and source before the name
                    // is assigned as the value.
                    MainForm.FormatCellData(e, function, this._segmentInfo.Source);
                    e.CellData.Value = function.GetName(this._segmentInfo.Source);
                }
                else if (e.Column == this.methodColumn)
                {
                    e.CellData.Value = function.GetMethod(this._segmentInfo.Source);
                }
                else if (e.Column == this.ModuleColumn)
                {
                    e.CellData.Value = function.Layer;
                }
                else if (e.Column == this.TimeColumn)
                {
                    long time = function.InclusiveTime;
                    string timeText = MainForm.FormatTimeRatio(time, this._segmentInfo.SampleCount, this._MultiplicatorInSec);
                    e.CellData.Value = timeText;
                }
                else if (e.Column == this.CallsColumn)
                {
                    if (rowItem != null)
                    {
                        e.CellData.Value = ((FunctionNode)rowItem).NumberOfCalls.ToString(StringTable.ReadString(6952));
                    }
                }
                else if (e.Column == this.ClassColumn)
                {
                    e.CellData.Value = function.BlockInfo.Address;
                }
                // Applies no change to function rows, because UpdateRowBackColor only restyles
                // GroupNode3 items.
                UpdateRowBackColor(e);
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
            }
        }

        /// <summary>
        /// Only the name column's auto-size policy changes.
        /// </summary>
        public void ChangeColumnPolicy (Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy)
        {
            this.NameColumn.AutoSizePolicy = policy;
        }

        /// <summary>
        /// Does nothing when no data is bound. With all true, it also clears
        /// Program.TraceOutput2TPI. In every other case the tree is unbound and refreshed, so no
        /// stale rows remain.
        /// </summary>
        public void CleanUp(bool all)
        {
            if (this._TreeView.DataSource != null)
            {
                if (all)
                {
                    Program.TraceOutput2TPI.Clear();
                }
                this._TreeView.DataSource = null;
                this._TreeView.UpdateRows();
            }
        }


        /// <summary>
        /// Restores the tree's layout from an XML file in appDir whose name comes from the string
        /// table. A missing file returns false without logging. On an exception, the error is
        /// logged and, unless appDir already is MainForm.DefaultConfigDir, loading is attempted
        /// from that default directory before false is returned.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try       
            {
                string filePath = Path.Combine(appDir, StringTable.ReadString(31593));
                if (!File.Exists(filePath))
                {
                    return false;
                }

                XmlTextReader r = new XmlTextReader(filePath);
                // A null XmlResolver stops the reader from fetching external resources such as
                // DTDs while it reads the file.
                r.XmlResolver = null;
                this._TreeView.ReadXml(r);
                r.Close();
                return true;
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
                if (appDir != MainForm.DefaultConfigDir)
                {
                    bool result = this.LoadUiSettings(MainForm.DefaultConfigDir);
                }
                return false;
            }
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cuts text at the first '&lt;' when that character is not at position 0, then trims
        /// trailing spaces. Example: "Inc. Time &lt;ms&gt;" becomes "Inc. Time". A caption that
        /// starts with '&lt;' is only trimmed.
        /// </summary>
        private string RemoveBrackets (string text)
        {
            int p = text.IndexOf("<", StringComparison.Ordinal);
            if (p > 0)
            {
                text = text.Substring(0, p);
            }
            return text.TrimEnd();
        }

        /// <summary>
        /// Stores the factor only when a unit name is given; otherwise the factor becomes 0.
        /// Example: unitName "s" turns the caption into "Inc. Time &lt;s&gt;". With no unit,
        /// string_seconds stays null, which concatenates as empty, so the caption loses its suffix.
        /// UpdateRowData redraws the cells so time values use the new factor.
        /// </summary>
        public void ProcessUnitChange (double multiplicator, string unitName)
        {
            string string_seconds = null;
            if (!string.IsNullOrEmpty(unitName))
            {
                string_seconds = " <" + unitName + ">";
                this._MultiplicatorInSec = multiplicator;
            }
            else
            {
                this._MultiplicatorInSec = 0;
            }

            this._TreeView.UpdateRowData();

            this.TimeColumn.Caption = RemoveBrackets(this.TimeColumn.Caption) + string_seconds;
        }

        /// <summary>
        /// The zoom is set to 1.0 before the layout is written, and ApplyZoom is the only way shown
        /// to change it again. Encoding.Default is the system's ANSI code page. Any failure is
        /// logged and not rethrown.
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                this._TreeView.SetZoomFactor (1.0f);
                string filePath = Path.Combine(appDir, StringTable.ReadString(31593));

                XmlTextWriter w = new XmlTextWriter(filePath, System.Text.Encoding.Default);
                this._TreeView.WriteXml(w, StringTable.ReadString(31657));
                w.Close();
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
            }
        }


        /// <summary>
        /// Only stores the reference and redraws nothing. Thread-group icons reflect the new data
        /// after the next refresh, for example through SetRootItems or RefreshRows.
        /// </summary>
        public void SetOutputData(TraceData data, bool doEverything)
        {
            this._TraceOutput2TPI = data;

        }

        #region private methods


        /// <summary>
        /// Click handler of the set-column toolbar button: it rebuilds the rows, then deactivates
        /// the segment info.
        /// </summary>
        private void UpdateStackTree(object sender, EventArgs e)
        {
            this._TreeView.UpdateRows();
            this._segmentInfo.Deactivate();
        }

        #region Dispose
        /// <summary>
        /// Owns the components the designer creates with a container (the context menu); Dispose
        /// releases them.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose (bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region designer code
        /// <summary>
        /// Designer layout for the columns, context menu, row bindings and toolbar. The constructor
        /// adds the columns and row bindings to the tree afterwards and overrides some of these
        /// settings. Field names and captions differ: AddresColumn is captioned Module,
        /// ModuleColumn shows the layer caption, and PercentageColumn shows thread ids.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding2 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding4 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding5 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding6 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding7 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding8 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding9 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding10 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding11 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding12 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding13 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding14 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding15 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding16 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding17 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding18 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding19 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding20 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding21 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding22 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            Infralution.Controls.VirtualTree.ObjectCellBinding objectCellBinding23 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerBreakDownDetailsView));
            this.PercentageColumn = new Infralution.Controls.VirtualTree.Column();
            this.TimeColumn = new Infralution.Controls.VirtualTree.Column();
            this.MethodColumn = new Infralution.Controls.VirtualTree.Column();
            this.NameColumn = new Infralution.Controls.VirtualTree.Column();
            this.CallsColumn = new Infralution.Controls.VirtualTree.Column();
            this.ModuleColumn = new Infralution.Controls.VirtualTree.Column();
            this.AddresColumn = new Infralution.Controls.VirtualTree.Column();
            this.ClassColumn = new Infralution.Controls.VirtualTree.Column();
            this.methodColumn = new Infralution.Controls.VirtualTree.Column();
            this.classColumn = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rowBindingSourceLine = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowBindingDefault = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowBindingExpensive = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.rowBindingCheap = new Infralution.Controls.VirtualTree.ObjectRowBinding();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this._TreeView = new global::TraceViewer.ErrorCellFactory();
            this.findToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelColumns = new System.Windows.Forms.ToolStripLabel();
            this.tscmbPercentage = new System.Windows.Forms.ToolStripComboBox();
            this.tscmbTime = new System.Windows.Forms.ToolStripComboBox();
            this.tscmbMethod = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSetColumn = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._TreeView)).BeginInit();
            this.findToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // PercentageColumn
            // 
            this.PercentageColumn.Caption = StringTable.ReadString(1320);
            this.PercentageColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.PercentageColumn.Name = StringTable.ReadString(31696);
            this.PercentageColumn.Width = 50;
            // 
            // TimeColumn
            // 
            this.TimeColumn.Caption = "Inc. Time <ms>";
            this.TimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.TimeColumn.Name = "_Inc__Time";
            this.TimeColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.TimeColumn.Width = 90;
            // 
            // MethodColumn
            // 
            this.MethodColumn.Caption = null;
            this.MethodColumn.Name = "Method";
            this.MethodColumn.Width = 18;
            // 
            // NameColumn
            // 
            this.NameColumn.Caption = "";
            this.NameColumn.Name = "_method";
            this.NameColumn.Width = 400;
            // 
            // CallsColumn
            // 
            this.CallsColumn.Caption = "Samples";
            this.CallsColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.CallsColumn.Name = "Calls";
            this.CallsColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // ModuleColumn
            // 
            this.ModuleColumn.Caption = StringTable.ReadString(31516);
            this.ModuleColumn.Name = "Thread";
            this.ModuleColumn.Width = 120;
            // 
            // AddresColumn
            // 
            this.AddresColumn.Caption = "Module";
            this.AddresColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.AddresColumn.Name = StringTable.ReadString(31993);
            // 
            // ClassColumn
            // 
            this.ClassColumn.Active = false;
            this.ClassColumn.Caption = "Address";
            this.ClassColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.ClassColumn.Name = "Address";
            // 
            // methodColumn
            // 
            this.methodColumn.Active = false;
            this.methodColumn.Caption = "Method";
            this.methodColumn.Name = "Method1";
            // 
            // classColumn
            // 
            this.classColumn.Active = false;
            this.classColumn.Caption = "Class";
            this.classColumn.Name = "Class";
            this.classColumn.Sortable = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(16, 16);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterToolStripMenuItem,
            this.toolStripSeparator4,
            this.copyToClipboardToolStripMenuItem,
            this.sourceToolStripMenuItem});
            this.contextMenuStrip1.Name = "Layer Breakdown - Contextmenu";
            this.contextMenuStrip1.Size = new System.Drawing.Size(290, 88);
            // 
            // filterToolStripMenuItem
            // 
            this.filterToolStripMenuItem.Image = global::TraceViewer.Icons.AddFilter;
            this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
            this.filterToolStripMenuItem.Size = new System.Drawing.Size(289, 26);
            this.filterToolStripMenuItem.Text = "&Filter...";
            this.filterToolStripMenuItem.Click += new System.EventHandler(this.contextCreateFilter);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(286, 6);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(289, 26);
            this.copyToClipboardToolStripMenuItem.Text = "&Copy to clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // sourceToolStripMenuItem
            // 
            this.sourceToolStripMenuItem.Name = "sourceToolStripMenuItem";
            this.sourceToolStripMenuItem.Size = new System.Drawing.Size(289, 26);
            this.sourceToolStripMenuItem.Text = "Source";
            this.sourceToolStripMenuItem.Click += new System.EventHandler(this.sourceToolStripMenuItem_Click);
            // 
            // rowBindingSourceLine
            // 
            this.rowBindingSourceLine.Name = "rowBindingSourceLine";
            this.rowBindingSourceLine.Style.BackColor = System.Drawing.Color.LightGray;
            objectCellBinding1.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding1.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding2.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding2.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding3.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding3.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding4.Column = this.PercentageColumn;
            objectCellBinding4.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding4.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding5.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding5.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding6.Column = this.TimeColumn;
            objectCellBinding6.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding6.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding7.Style.BackColor = System.Drawing.Color.Yellow;
            objectCellBinding7.Style.ForeColor = System.Drawing.Color.Blue;
            // 
            // rowBindingDefault
            // 
            this.rowBindingDefault.CellBindings.Add(objectCellBinding1);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding2);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding3);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding4);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding5);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding6);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding7);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding1);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding2);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding3);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding4);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding5);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding6);
            this.rowBindingDefault.CellBindings.Add(objectCellBinding7);
            this.rowBindingDefault.Name = "rowBindingDefault";
            this.rowBindingDefault.Style.BackColor = System.Drawing.Color.Yellow;
            this.rowBindingDefault.Style.ForeColor = System.Drawing.Color.Blue;
            objectCellBinding8.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding9.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding10.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding11.Column = this.PercentageColumn;
            objectCellBinding11.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding12.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding13.Column = this.TimeColumn;
            objectCellBinding13.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding14.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            objectCellBinding15.Style.ForeColor = System.Drawing.SystemColors.ControlDark;
            // 
            // rowBindingExpensive
            // 
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding8);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding9);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding10);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding11);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding12);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding13);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding14);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding15);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding8);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding9);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding10);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding11);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding12);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding13);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding14);
            this.rowBindingExpensive.CellBindings.Add(objectCellBinding15);
            this.rowBindingExpensive.Name = "rowBindingExpensive";
            objectCellBinding19.Column = this.PercentageColumn;
            objectCellBinding21.Column = this.TimeColumn;
            objectCellBinding21.Style.ForeColor = System.Drawing.Color.Gray;
            // 
            // rowBindingCheap
            // 
            this.rowBindingCheap.CellBindings.Add(objectCellBinding16);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding17);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding18);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding19);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding20);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding21);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding22);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding23);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding16);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding17);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding18);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding19);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding20);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding21);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding22);
            this.rowBindingCheap.CellBindings.Add(objectCellBinding23);
            this.rowBindingCheap.Name = "rowBindingCheap";
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this._TreeView);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(975, 459);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(975, 487);
            this.toolStripContainer1.TabIndex = 6;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.findToolStrip);
            // 
            // _TreeView
            // 
            this._TreeView.AllowAutoScrollMainColumn = false;
            this._TreeView.CellDataHandler = null;
            this._TreeView.ColumnCustomizeFormTitle = "Layer Breakdown - Column Settings";
            this._TreeView.ConnectionOffset = 10;
            this._TreeView.ContextMenuResetToDefaultsEnabled = true;
            this._TreeView.ContextMenuStrip = this.contextMenuStrip1;
            this._TreeView.HighlightStyle = null;
            this._TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TreeView.EnableIndentIndication = true;
            this._TreeView.ExpandOnDoubleClick = false;
            this._TreeView.HeaderHeight = 22;
            this._TreeView.HighlightText = null;
            this._TreeView.IndentWidth = 26;
            this._TreeView.IsHighlightingActive = true;
            this._TreeView.KeepSelection = true;
            this._TreeView.Location = new System.Drawing.Point(6, 6);
            this._TreeView.Margin = new System.Windows.Forms.Padding(4);
            this._TreeView.MaxRowHeight = 147;
            this._TreeView.FrozenColumnCount = 0;
            this._TreeView.MinRowHeight = 17;
            this._TreeView.Name = "_TreeView";
            this._TreeView.PrefixColumn = this.MethodColumn;
            this._TreeView.RowEvenStyleBackup = null;
            this._TreeView.RowHeaderWidth = 40;
            this._TreeView.RowHeight = 22;
            this._TreeView.RowOddStyleBackup = null;
            this._TreeView.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this._TreeView.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this._TreeView.RowStyle.BackColor = System.Drawing.Color.White;
            this._TreeView.ScalingFactor = 1.230769F;
            this._TreeView.ShowRowNumbers = false;
            this._TreeView.ShowRootRow = false;
            this._TreeView.Size = new System.Drawing.Size(963, 447);
            this._TreeView.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.System;
            this._TreeView.TabIndex = 1;
            this._TreeView.SortOnHeaderClick = false;
            this._TreeView.UseHierachicSelection = false;
            // 
            // findToolStrip
            // 
            this.findToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.findToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.findToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.findToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripTextSearch,
            this.toolStripButtonFind,
            this.toolStripSeparator5,
            this.toolStripLabelColumns,
            this.tscmbPercentage,
            this.tscmbTime,
            this.tscmbMethod,
            this.toolStripSeparator1,
            this.toolStripButtonSetColumn});
            this.findToolStrip.Location = new System.Drawing.Point(4, 0);
            this.findToolStrip.Name = "findToolStrip";
            this.findToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.findToolStrip.Size = new System.Drawing.Size(851, 28);
            this.findToolStrip.TabIndex = 4;
            this.findToolStrip.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(45, 25);
            this.toolStripLabel1.Text = "Search";
            this.toolStripLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripTextSearch
            // 
            this.toolStripTextSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextSearch.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.toolStripTextSearch.Name = StringTable.ReadString(32867);
            this.toolStripTextSearch.Size = new System.Drawing.Size(250, 28);
            // 
            // toolStripButtonFind
            // 
            this.toolStripButtonFind.CheckOnClick = true;
            this.toolStripButtonFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFind.Image = global::TraceViewer.Icons.Search;
            this.toolStripButtonFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFind.Name = "toolStripButtonFind";
            this.toolStripButtonFind.Size = new System.Drawing.Size(29, 25);
            this.toolStripButtonFind.Text = "toolStripButton1";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripLabelColumns
            // 
            this.toolStripLabelColumns.Margin = new System.Windows.Forms.Padding(4, 1, 0, 2);
            this.toolStripLabelColumns.Name = "toolStripLabelColumns";
            this.toolStripLabelColumns.Size = new System.Drawing.Size(73, 25);
            this.toolStripLabelColumns.Text = "Columns";
            // 
            // tscmbPercentage
            // 
            this.tscmbPercentage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbPercentage.Name = "tscmbPercentage";
            this.tscmbPercentage.Size = new System.Drawing.Size(120, 28);
            // 
            // tscmbTime
            // 
            this.tscmbTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbTime.Name = "tscmbTime";
            this.tscmbTime.Size = new System.Drawing.Size(120, 28);
            // 
            // tscmbMethod
            // 
            this.tscmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscmbMethod.Name = "tscmbMethod";
            this.tscmbMethod.Size = new System.Drawing.Size(120, 28);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripButtonSetColumn
            // 
            this.toolStripButtonSetColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSetColumn.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSetColumn.Image")));
            this.toolStripButtonSetColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSetColumn.Name = "toolStripButtonSetColumn";
            this.toolStripButtonSetColumn.Size = new System.Drawing.Size(29, 25);
            this.toolStripButtonSetColumn.Text = "toolStripButton2";
            this.toolStripButtonSetColumn.Click += new System.EventHandler(this.UpdateStackTree);
            // 
            // LayerBreakDownDetailsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(975, 487);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "LayerBreakDownDetailsView";
            this.Text = "Layer Breakdown";
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._TreeView)).EndInit();
            this.findToolStrip.ResumeLayout(false);
            this.findToolStrip.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion designer code

        #region Two column design

        private bool IsTwoColumnDesign()
        {
            return false;
        }

        /// <summary>
        /// The zoom that m_TextFontCached was built for; a change to it triggers a rebuild of the
        /// font.
        /// </summary>
        private float m_zoom;
        private Font m_TextFontCached;
        /// <summary>
        /// Bold group-row font at 9 points times MainForm.Instance.PercentageZoom. It is cached, so
        /// repeated cell painting reuses one Font, and a new one is created only when the zoom
        /// changes. Example: a zoom of 1.5 gives 13.5 points.
        /// </summary>
        private Font m_TextFont
        {
            get
            {
                float defaultZoom = (float)MainForm.Instance.PercentageZoom;

                if (m_TextFontCached != null && m_zoom == defaultZoom)
                {
                    return m_TextFontCached;
                }

                m_TextFontCached = new Font("Segoa UI", 9.0f * defaultZoom, System.Drawing.FontStyle.Bold);
                m_zoom = defaultZoom;

                return m_TextFontCached;
            }
        }

        /// <summary>
        /// Gives every cell of a group row the bold font, and a light gray background in every
        /// column except the current sort column, which keeps its normal background. Rows that are
        /// not groups are left unchanged.
        /// </summary>
        private void UpdateRowBackColor (GetCellDataEventArgs e)
        {
            GroupNode3 group = e.Row.Item as GroupNode3;
            if (group != null)
            {
                StyleDelta textStyleDelta = new StyleDelta {Font = m_TextFont};

                if (e.Column != e.Row.Tree.SortColumn)
                {
                    textStyleDelta.BackColor = Color.LightGray;
                }

                e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, textStyleDelta);
                e.CellData.OddStyle  = new Style(e.CellData.OddStyle, textStyleDelta);
            }
        }

        #endregion Two column design


        private void toolStripMenuItemColumnSettings_Click(object sender, EventArgs e)
        {
            this._TreeView.ShowColumnCustomizeForm();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void chooseColumnsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the selected rows as text through the same cell-data handler the grid uses, with
        /// no prefix columns. The progress and cancel events are passed through.
        /// </summary>
        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Infralution.Controls.VirtualTree.VirtualTree vt = this._TreeView;

            var prefixColumns = new List<Infralution.Controls.VirtualTree.Column>();

            global::Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<FunctionNode>(vt, prefixColumns, this.LoadProgress, this.WasCanceled, this._TreeView_GetCellData);
        }

        /// <summary>
        /// Puts the selected group's cached display text, or the selected function's name, on the
        /// clipboard. The group test runs first, and group.Text is filled when its Name cell is
        /// drawn. The clipboard is left untouched when neither applies.
        /// </summary>
        private void sourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GroupNode3 group = _TreeView.SelectedItem as GroupNode3;
            string stringForClipBoard = null;
            if (group != null)
            {
                stringForClipBoard = group.Text.ToString();
            }
            else
            {
                FunctionNode function = _TreeView.SelectedItem as FunctionNode;
                if (function != null)
                {
                    stringForClipBoard = function.GetName(this._segmentInfo.Source);
                }
            }
            if (stringForClipBoard != null) Clipboard.SetText(stringForClipBoard);

        }

        /// <summary>
        /// Returns the grouping keys in level order, first combo first, and skips any combo set to
        /// none. Example: Layer, none, Class gives [Layer, Class]. Once the window is disposed, the
        /// list is empty.
        /// </summary>
        public List<ColumnType> GetGroupByColumns()
        {
            List<ColumnType> result = new List<ColumnType >();

            if (this.IsDisposed)
            {
                return result;
            }

            ColumnType c1 = GetGroupEntryFromComboBoxEntry(this.tscmbPercentage.SelectedItem);
            if (c1 != ColumnType.None)
            {
                result.Add(c1);
            }

            ColumnType c2 = GetGroupEntryFromComboBoxEntry(this.tscmbTime.SelectedItem);
            if (c2 != ColumnType.None)
            {
                result.Add(c2);
            }

            ColumnType c3 = GetGroupEntryFromComboBoxEntry(this.tscmbMethod.SelectedItem);
            if (c3 != ColumnType.None)
            {
                result.Add(c3);
            }

            return result;
        }

        /// <summary>
        /// Turns a combo entry back into its ColumnType by comparing it with the same string-table
        /// entries used to fill the combos. A null selection is treated as the none entry, and
        /// unmatched text also gives None.
        /// </summary>
        private static ColumnType GetGroupEntryFromComboBoxEntry(object o)
        {
            if (o == null)
            {
                o = StringTable.ReadString(31507);
            }
            string s = o.ToString();

            if (s == StringTable.ReadString(31516))
            {
                return ColumnType.Layer;
            }
            if (s == StringTable.ReadString(1320))
            {
                return ColumnType.Thread;
            }
            if (s == StringTable.ReadString(31527))
            {
                return ColumnType.TimeSegment;
            }
            if (s == StringTable.ReadString(18288))
            {
                return ColumnType.Namespace;
            }
            if (s == StringTable.ReadString(31552))
            {
                return ColumnType.Method;
            }
            if (s == StringTable.ReadString(31569))
            {
                return ColumnType.Class;
            }
            return ColumnType.None;
        }

        /// <summary>
        /// Keeps the three levels distinct. When the first combo changes, the other two are
        /// refilled. A combo that shows the same choice is reset to the none entry, and that choice
        /// is removed from both lists. Setting tscmbTime's SelectedItem here can fire
        /// tscmbTime_SelectedIndexChanged, which refills tscmbMethod again. The none entry itself
        /// is never removed.
        /// </summary>
        private void tscmbPercentage_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedCmbPercentage = this.tscmbPercentage.Text;

            RefreshGroupingCmb (this.tscmbTime);
            RefreshGroupingCmb (this.tscmbMethod);

            if (selectedCmbPercentage != null && selectedCmbPercentage != StringTable.ReadString(31507))
            {
                if (this.tscmbTime.Text == selectedCmbPercentage)
                {
                    this.tscmbTime.SelectedItem = StringTable.ReadString(31507);
                }
                if (this.tscmbMethod.Text == selectedCmbPercentage)
                {
                    this.tscmbMethod.SelectedItem = StringTable.ReadString(31507);
                }
                this.tscmbTime.Items.Remove(selectedCmbPercentage);
                this.tscmbMethod.Items.Remove(selectedCmbPercentage);
            }
        }

        /// <summary>
        /// Same rule one level down: only the third combo is refilled. Both this combo's choice and
        /// the first combo's choice are then removed from it, because refilling brought the first
        /// combo's choice back.
        /// </summary>
        private void tscmbTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedCmbTime = this.tscmbTime.Text;

            RefreshGroupingCmb (this.tscmbMethod);

            if (selectedCmbTime != null && selectedCmbTime != StringTable.ReadString(31507))
            {
                if (this.tscmbMethod.Text == selectedCmbTime)
                {
                    this.tscmbMethod.SelectedItem = StringTable.ReadString(31507);
                }
                this.tscmbMethod.Items.Remove(selectedCmbTime);
            }
            string selectedCmbPercentage = this.tscmbPercentage.Text;
            if (selectedCmbPercentage != null && selectedCmbPercentage != StringTable.ReadString(31507))
            {
                this.tscmbMethod.Items.Remove(selectedCmbPercentage);
            }
        }

        /// <summary>
        /// Clears the combo and adds the full option list again, which undoes any earlier removals.
        /// </summary>
        static void RefreshGroupingCmb (ToolStripComboBox cmb)
        {
            cmb.Items.Clear();
            cmb.Items.AddRange(GetGroupingComboBoxEntries());
        }

        /// <summary>
        /// The seven grouping options in display order; the last one is the none entry.
        /// </summary>
        private static object[] GetGroupingComboBoxEntries()
        {
            return new object[]
            {
                StringTable.ReadString(31516),
                StringTable.ReadString(1320),
                StringTable.ReadString(31527),
                StringTable.ReadString(18288),
                StringTable.ReadString(31552),
                StringTable.ReadString(31569),
                StringTable.ReadString(31507)
            };
        }

        /// <summary>
        /// A resize asks the tree for a deferred redraw of the visible rows.
        /// </summary>
        private void toolStripContainer1_SizeChanged(object sender, EventArgs e)
        {
            _TreeView.UpdateVisibleLater();
        }

        private void LayerBreakDownDetailsView_DockStateChanged(object sender, EventArgs e)
        {
            _TreeView.UpdateVisibleLater();
        }

        /// <summary>
        /// Rows whose item is a GroupNode2 get the source-line binding, which has a light gray
        /// background. For all other rows, e.RowBinding is left as the control set it.
        /// </summary>
        private void _TreeView_GetBinding (object sender, GetBindingEventArgs e)
        {
            var row = e.Row;

            if (row != null && row.Item is GroupNode2)
            {
                e.RowBinding = this.rowBindingSourceLine;
            }
        }

        /// <summary>
        /// Copies the new sort column into _columnCmp. Descending gives SortOrder -1, and any other
        /// direction gives 1. ColumnName is the column Name without leading underscores, for
        /// example "_Inc__Time" becomes "Inc__Time". The new order applies the next time
        /// GetChildren sorts a level. Errors are logged.
        /// </summary>
        private void _TreeView_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                Column column = this._TreeView.SortColumn;
                if (this._TreeView.SortColumn.SortDirection != ListSortDirection.Descending)
                {
                    this._columnCmp.SortOrder = 1;
                }
                else
                {
                    this._columnCmp.SortOrder = -1;
                }
                this._columnCmp.ColumnName = column.Name.TrimStart('_');
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
            }
        }

        /// <summary>
        /// The highlight updates immediately; the row rebuild waits for the debounce timer.
        /// </summary>
        private void filterText_TextChanged(object sender, EventArgs e)
        {
            _TreeView.HighlightText = this.toolStripTextSearch.Text;

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            _timer = new Timer();
            _timer.Interval = 100;
            _timer.Tick += timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Stopping first makes the timer a one-shot. The null sender tells InitialUpdate that this
        /// call came from typing.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();

            InitialUpdate(null, null);
        }

        /// <summary>
        /// Drawing is suspended around the update, and the finally block resumes it even if the
        /// update throws. On the typing path in find mode, only the cell data is refreshed so
        /// matches are highlighted. Otherwise the rows are rebuilt so FilterGroups and
        /// FilterFunctions apply the new text.
        /// </summary>
        void InitialUpdate(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.SuspendDrawing(this);

                if (sender == null && this.toolStripButtonFind.Checked)
                {
                    this._TreeView.UpdateRowData();
                }
                else
                {
                    this._TreeView.UpdateRows();
                }
            }
            finally
            {
                TextMatcher.ResumeDrawing(this);
            }
        }

        /// <summary>
        /// Any exception from the source view sync is swallowed, so a selection change never throws
        /// from here.
        /// </summary>
        private void _TreeView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                this.UpdateVisibleSwitchContextEvent();
            }
            catch
            { }
        }

        /// <summary>
        /// Syncs only when exactly one row is selected, that row is a function leaf
        /// (SelectedSwitchContexts is not null), and trace data has been set.
        /// </summary>
        private void UpdateVisibleSwitchContextEvent()
        {
            bool isVisible = this.SelectedSwitchContexts != null;

            if (this._TreeView.SelectedItem == null || this._TreeView.SelectedItems.Count != 1)
            {
                isVisible = false;
            }

            if (this._TraceOutput2TPI == null)
            {
                return;
            }
            else if (isVisible)
            {
                this.UpdateSwitchContextEvents(null);
            }
        }

        /// <summary>
        /// BeginInvoke queues the update on the window's message loop, so it runs after the current
        /// selection event has finished.
        /// </summary>
        private void UpdateSwitchContextEvents(object dummy)
        {
            this.BeginInvoke((EventHandler)this.UpdateSwitchContextData);
        }

        /// <summary>
        /// Looks up the selected function's block in the segment's trace by BlockId and makes it
        /// the source view's selected block. Lookup failures are logged.
        /// </summary>
        private void UpdateSwitchContextData(object sender, EventArgs e)
        {
            try
            {
                FunctionNode function = this._TreeView.SelectedItem as FunctionNode;
                if (function != null)
                {
                    Settings.FormMain.SourceView.SelectedBlock = this._segmentInfo.Source.Trace.GetBlockById(function.BlockId);
                }
            }
            catch (Exception exc)
            {
                MainForm.LogException(exc);
            }
        }

        /// <summary>
        /// Builds a CallNode2 from the selected function's block and thread. It returns null for
        /// group rows or when nothing suitable is selected; here only its null check is used.
        /// </summary>
        private CallNode2 SelectedSwitchContexts
        {
            get
            {
                FunctionNode function = this._TreeView.SelectedItem as FunctionNode;
                if (function is GroupNode3)
                    return null;
                if (function == null)
                    return null;

                CallNode2 selected = new CallNode2
                                     {
                                         Source = this._segmentInfo.Source,
                                         ClockData =
                                         {
                                             BlockId = function.BlockId,
                                             ThreadId = function.ThreadId
                                         }
                                     };
                return selected;
            }
        }

        /// <summary>
        /// Activates the segment and opens a filter batch, adds one source-line entry for each
        /// selected FunctionNode, and closes the batch in finally even if an entry throws. Group
        /// rows narrow or widen the entry by grouping type. Method groups use the method name with
        /// a fixed line string, while namespace and class groups pass a namespace or
        /// namespace-plus-class pattern with no method. Other group types keep the GetName and
        /// GetMethod values.
        /// </summary>
        private void contextCreateFilter(object sender, EventArgs e)
        {
            this._segmentInfo.Activate();
            this._segmentInfo.Metadata.BuildFilterAll();

            try
            {
                foreach (var item in this._TreeView.SelectedItems)
                {
                    FunctionNode function = item as FunctionNode;
                    if (function == null)
                    {
                        continue;
                    }
                    else
                    {
                        string sourceLine = function.GetName(this._segmentInfo.Source);
                        string methodName = function.GetMethod(this._segmentInfo.Source);

                        GroupNode3 group = item as GroupNode3;
                        if (group != null)
                        {
                            switch (group.GroupBy)
                            {
                                case ColumnType.Method:
                                    methodName = function.FunctionInfo.MethodName;
                                    sourceLine = StringTable.ReadString(19328);
                                    break;
                                case ColumnType.Namespace:
                                    methodName = null;
                                    sourceLine = function.FunctionInfo.Namespace + StringTable.ReadString(31588);
                                    break;
                                case ColumnType.Class:
                                    methodName = null;
                                    sourceLine = function.FunctionInfo.Namespace + StringTable.ReadString(15852) + function.FunctionInfo.ClassName + StringTable.ReadString(31588);
                                    break;
                            }
                        }

                        this._segmentInfo.Metadata.AddSourceLine(sourceLine, methodName, true);
                    }
                }
            }
            finally
            {
                this._segmentInfo.Metadata.BuildFiltersEnd();
            }
        }

        /// <summary>
        /// Changes the tree's zoom; SaveUiSettings sets it back to 1.0 before writing the layout.
        /// </summary>
        internal void ApplyZoom(double multiplicator)
        {
            this._TreeView.SetZoomFactor((float)multiplicator);
        }

        #endregion private methods

        /// <summary>
        /// Designer-created controls. Several captions differ from the field names; see
        /// InitializeComponent before relying on a column's name.
        /// </summary>
        private Column NameColumn;
        private Column CallsColumn;
        private Column ModuleColumn;
        private Column ClassColumn;
        private Column methodColumn;
        private Column classColumn;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem filterToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private ToolStripMenuItem sourceToolStripMenuItem;
        private ObjectRowBinding rowBindingSourceLine;
        private ObjectRowBinding rowBindingDefault;
        private ObjectRowBinding rowBindingExpensive;
        private ObjectRowBinding rowBindingCheap;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripContainer toolStripContainer1;
        private ErrorCellFactory _TreeView;
        private ToolStrip findToolStrip;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox toolStripTextSearch;
        private ToolStripButton toolStripButtonFind;
        private ToolStripLabel toolStripLabelColumns;
        private ToolStripComboBox tscmbPercentage;
        private ToolStripComboBox tscmbTime;
        private ToolStripComboBox tscmbMethod;
        private ToolStripButton toolStripButtonSetColumn;
        private Column PercentageColumn;
        private Column TimeColumn;
        private Column MethodColumn;
        private Column AddresColumn;
    }
}
