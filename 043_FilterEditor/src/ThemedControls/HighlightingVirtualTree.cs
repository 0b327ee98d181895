/*
 * Extends the base virtual tree with three features: highlighting of a search phrase inside cells,
 * tinting of cells by sort column and by the selected parent row, and a small tool strip that
 * shifts the tree sideways by an indent level. OnGetCellData styles each cell first. It then
 * rewrites the cell's format as RTF, wrapping each hit that StrIndexOf finds in a highlight group.
 * A counter gates selection reporting, and BindDataSource, OnSelectionChanged and the
 * SelectedItems setter all share it, so SuspendSelectionSync and ResumeSelectionSync must be
 * called in pairs. Painting drives automatic indentation: OnPaint computes a level from the
 * visible rows and applies it through IndentLevel, while the strip buttons step the level by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;

namespace ThemedControls
{
    /// <summary>
    /// Tree control that adds highlighting and indentation handling on top of the base virtual
    /// tree, hosting its indent tool strip in a ToolStripContainer around itself or in one found
    /// among its ancestors.
    /// </summary>
    public class HighlightingVirtualTree : Infralution.Controls.VirtualTree.VirtualTree
    {
        /// <summary>
        /// Back colours for even and odd rows, applied by ThemedEnabled when the control becomes
        /// enabled; both are white here.
        /// </summary>
        readonly Color _navigationColor = Color.White;
        readonly Color _navigationColor2 = Color.White;

        /// <summary>
        /// Raised by OnRowExpand before the single-child chain below the expanded row is opened
        /// automatically.
        /// </summary>
        public event RowEventHandler RowExpanded;

        #region Constructors
        /// <summary>
        /// Order matters here: InitializeComponent creates the strip items, so the event hookups
        /// must follow it, and the initial Checked and Text values are set after the hookups so
        /// their handlers run once with the starting state.
        /// </summary>
        public HighlightingVirtualTree()
        {
            // An empty list means CheckCanHighlight allows highlighting in every column.
            HighlightColumns = new List<string>();
            this.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
            this.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.StyleTemplate = StyleTemplate.DataGridView;
            
            InitializeComponent();

            // The strip starts in this control's own container; _shrinkIndentEnabled may later
            // move it into an ancestor's container.
            _hostContainer.TopToolStripPanel.Controls.Add(_strip);
            this._ButtonIndentMax.Click += new EventHandler(_TriggerIndentAreaMax);
            this._ButtonIndentMin.Click += new EventHandler(_TriggerIndentAreaMin);
            this._TextBoxMaxMinIndentArea.TextChanged += new EventHandler(_TriggerIndenChanged);
            this._ToolStripButtonAutoScrollIndentation.CheckedChanged += new EventHandler(_TriggerAutoScrollIndentArea);

            _ToolStripButtonAutoScrollIndentation.CheckOnClick = true;
            // Raises CheckedChanged, which turns on AllowAutoScrollMainColumn and makes
            // _updateMinMax disable both step buttons.
            _ToolStripButtonAutoScrollIndentation.Checked = true;
            // Raises TextChanged. Because Auto is checked, _updateMinMax does not parse the text,
            // so the non-numeric start value is harmless.
            _TextBoxMaxMinIndentArea.Text = "Max";
            // The flag already defaults to false, so this takes the "same value" path, which still
            // calls _shrinkIndent and disables the strip.
            IndentIndicationActive = false;
            
            _strip.GripStyle = ToolStripGripStyle.Hidden;
            _strip.Enabled = false;

        }

        /// <summary>
        /// Shared by every instance. When false, OnGetCellData stops before the parent-selection
        /// tinting.
        /// </summary>
        public static bool HierarchicStylingEnabled = true;


        /// <summary>
        /// Icons that _assignColumnIcon places on columns whose captions contain certain pooled
        /// strings.
        /// </summary>
        private static readonly Icon _duration = ToolStripImages.clock;
        private static readonly Icon _workload = ToolStripImages.cpu;

        #region Fields
        /// <summary>
        /// Baseline font and sizes captured by the first ApplyScale call, so each later scale is
        /// applied to the originals rather than compounded.
        /// </summary>
        private Font _scaledFont;
        private int _origheaderHeight, _origRowHeight;
        private Infralution.Controls.Style _origRowStyle;
        private ToolStrip _strip;
        private ToolStripButton _ToolStripButtonAutoScrollIndentation;
        private ToolStripButton _ButtonIndentMax;
        private ToolStripTextBox _TextBoxMaxMinIndentArea;
        private ToolStripButton _ButtonIndentMin;
        /// <summary>
        /// Set by _startIndent while it moves the control into the container's content panel, so
        /// that the resulting OnParentChanged passes straight to the base class.
        /// </summary>
        private bool ParentChanging;
        /// <summary>
        /// Re-entrancy guard: OnSizeChanged changes Height itself, which raises another size
        /// change.
        /// </summary>
        private bool thisHeightChanging;
        /// <summary>
        /// Set only by _startIndent after it hosts the control in its own container; from then on
        /// OnSizeChanged trims the height.
        /// </summary>
        private bool _shrinkIndentApplied;
        /// <summary>
        /// Records whether the control had focus when SelectedItems was assigned;
        /// OnSelectionChanged then gives focus back on a real change.
        /// </summary>
        private bool _changedFromTF;
        /// <summary>
        /// Set while OnRowExpand walks a single-child chain, so that expansions made during the
        /// walk do not start another walk; cleared when the depth-0 call ends.
        /// </summary>
        private bool _expandingSubRows;
        private ColumnCustomizeForm _customizeHostForm;
        private ToolStripMenuItem _contextMenuResetToDefaults;
        /// <summary>
        /// Last selection reported to the base class; OnSelectionChanged compares against it to
        /// drop notifications that change nothing.
        /// </summary>
        private IList _oldSelectItems = new ArrayList();
        /// <summary>
        /// Hidden control used only to turn RTF into plain text for cells that carry license error
        /// markers.
        /// </summary>
        private readonly RichTextBox _rtfText = new RichTextBox();
        /// <summary>
        /// Replaced by _shrinkIndentEnabled when an ancestor content panel belongs to a
        /// ToolStripContainer.
        /// </summary>
        private ToolStripContainer _hostContainer = new ToolStripContainer();
        private string _columnCustomizeFormTitle = StringPool.ReadString(3698);
        /// <summary>
        /// When true, _calculateMinMax reads levels from HierarchyItem.Level instead of Row.Level;
        /// rows whose item is not a HierarchyItem then add nothing.
        /// </summary>
        public bool useItemLevel;
        #endregion

        private string _highlightText;
        /// <summary>
        /// Search phrase. Leading and trailing '*' are trimmed before matching, so "*foo*" searches
        /// for "foo"; null or empty turns highlighting off.
        /// </summary>
        public string HighlightText
        {
            get { return _highlightText; }
            set { _highlightText = value; }
        }

        private bool _useHierarchicSelection;

        /// <summary>
        /// Turned on by BindDataSource when a tree-style column is present and not turned off
        /// there; OnGetCellData needs it for parent-selection tinting.
        /// </summary>
        public bool UseHierachicSelection
        {
            get { return _useHierarchicSelection; }
            set { _useHierarchicSelection = value; }
        }


        /// <summary>
        /// Nesting depth of selection-sync suspension. Selection reporting and SelectedItems
        /// assignments are ignored while it is above zero.
        /// </summary>
        private int _updateSuspendedCount;



        /// <summary>
        /// Each call must be matched by one ResumeSelectionSync. With two nested suspends, sync
        /// resumes only after the second resume.
        /// </summary>
        public void SuspendSelectionSync()
        {
            _updateSuspendedCount++;
        }

        /// <summary>
        /// Only decrements the counter; it does not report the selection. Callers such as
        /// BindDataSource call OnSelectionChanged afterwards.
        /// </summary>
        public void ResumeSelectionSync()
        {

            _updateSuspendedCount--;
        }




        public ToolStrip ToolStripControl { get { return _strip; } }

        /// <summary>
        /// Toggled by the Auto button. While false, _checkIndent leaves IndentLevel alone during
        /// painting.
        /// </summary>
        private bool _allowAutoScrollMainColumn = false;
        private Column _mainColumn;
        /// <summary>
        /// Keeps its own copy of the column and passes it on to the base class. Assigning any
        /// column turns indent indication on, and assigning null turns it off.
        /// </summary>
        public override Column MainColumn {
            get { return _mainColumn; }
            set {
                // Set before the base assignment, so the control is hosted, or its strip enabled,
                // before the base class reacts to the new main column.
                IndentIndicationActive = (value != null);
                _mainColumn = value;
                base.MainColumn = value;
            }
        }


        public bool AllowAutoScrollMainColumn
        {
            get { return _allowAutoScrollMainColumn; }
            set { _allowAutoScrollMainColumn = value; }
        }

        private bool _enableIndentIndication = true;

        public bool EnableIndentIndication
        {
            get { return _enableIndentIndication; }
            set { _enableIndentIndication = value; }
        }

        bool _indentIndicationActive = false;

        /// <summary>
        /// While indication is active, the strip is enabled and the control is hosted in a
        /// container.
        /// </summary>
        public bool IndentIndicationActive
        {
            get { return _indentIndicationActive; }
            set {
                // When EnableIndentIndication is false, every assignment is ignored, including
                // attempts to turn indication off.
                if (!EnableIndentIndication)
                    return;

                // Setting true again does nothing, but setting false again still disables the
                // strip.
                if (value == _indentIndicationActive)
                {
                    if (!value)
                    {
                        _shrinkIndent();
                    }
                    return;
                }
                _indentIndicationActive = value;
                if (_indentIndicationActive)
                {
                    _startIndent();
                }
                else
                {
                    _shrinkIndent();
                }
            }
        }



        private List<string> _highlightColumns;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> HighlightColumns
        {
            get { return _highlightColumns; }
            set { _highlightColumns = value; }
        }


        /// <summary>
        /// Column under the mouse pointer. It is null when nothing is hot or when the hot widget is
        /// not a cell, such as a header.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Column HotColumn
        {
            get
            {
                CellWidget w;
                if (this.HotWidget == null)
                {
                    return null;
                }
                else
                {
                    if ((w = (this.HotWidget as CellWidget)) == null)
                    {
                        return null;
                    }
                }
                return w.Column;
            }
        }
        #endregion

        #region Parent Changed
        /// <summary>
        /// Keeps the hosting container in step with where the control is placed while indent
        /// indication is active. Exceptions are written to the trace and not rethrown.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            try
            {
                if (IndentIndicationActive)
                {
                    // This change comes from _startIndent moving the control into the content
                    // panel, so the host must not be set up again.
                    if (ParentChanging)
                    {
                        base.OnParentChanged(e);
                        return;
                    }
                    // The control was placed in an ordinary parent, so it is wrapped in the
                    // container there, or the strip is moved to an ancestor container.
                    if (Parent != null && Parent != _hostContainer.ContentPanel)
                    {
                        _startIndent();
                    }
                    else
                    {
                        // Already inside the content panel, so nothing needs to move.
                        if (Parent == _hostContainer.ContentPanel)
                        {
                            base.OnParentChanged(e);
                            return;
                        }

                        // Reached when Parent is null: the container is detached from wherever it
                        // was shown.
                        if (_hostContainer.Parent != Parent)
                            _hostContainer.Parent = Parent;
                    }
                }

                base.OnParentChanged(e);

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
        #endregion
        #region Size Changed
        /// <summary>
        /// After self-hosting, each size change trims 9 pixels from the height; for example, a
        /// resize to 300 ends at 291. The nested event raised by that assignment returns at the
        /// guard.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {   
            try
            {
                if (thisHeightChanging)
                {
                    return;
                }

                if (EnableIndentIndication)
                {
                    if (_shrinkIndentApplied)
                    {
                        thisHeightChanging = true;
                        // This assignment raises SizeChanged again; the flag makes that nested
                        // call return at once.
                        this.Height = this.Height - 9;
                        thisHeightChanging = false;
                    }
                }

                base.OnSizeChanged(e);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
        #endregion

        #region _startIndent
        /// <summary>
        /// Enables the strip and, unless an ancestor container already hosts it, wraps the control
        /// in its own ToolStripContainer docked into the current parent.
        /// </summary>
        private void _startIndent()
        {

            if (Parent==null)
            return;
            
            // The strip is enabled even on the paths below that return without rehosting.
            _strip.Enabled = true;
            // Property with side effects: when true, the strip has just been moved into an
            // ancestor's container and no wrapper of its own is needed.
            if (_shrinkIndentEnabled)
                return;

            // Already wrapped, so a repeated call does not rehost.
            if (_hostContainer.ContentPanel.Controls.Contains(this))
                return;

            if (Parent == null)
                return;

            // The container takes this control's place in its parent and fills it; the control is
            // then added to the container's content panel.
            _hostContainer.Dock = DockStyle.Fill;
            _hostContainer.Parent = this.Parent;
            // Brackets the Add so that the OnParentChanged it raises is passed through without
            // rehosting.
            ParentChanging = true;
            _hostContainer.ContentPanel.Controls.Add(this);
            ParentChanging = false;
            _shrinkIndentApplied = true;
        }
        #endregion

        #region IsContentPanelParent
        /// <summary>
        /// Walks up the parent chain. At the first ToolStripContentPanel (exact type match, not
        /// subclasses) whose parent is a ToolStripContainer, it adopts that container as the host
        /// and moves the strip into its top panel.
        /// </summary>
        private bool _shrinkIndentEnabled
        {
            get
            {

                Control ctrl = Parent;

                while (true)
                {
                    if (ctrl == null)
                        break;

                    if (ctrl.GetType().Equals(typeof(ToolStripContentPanel)))
                    {

                        _hostContainer = ctrl.Parent as ToolStripContainer;
                        if (_hostContainer != null)
                        {
                            _hostContainer.TopToolStripPanel.Controls.Add(_strip);
                            // Margin and padding are zeroed so the strip sits flush in the adopted
                            // top panel.
                            _strip.Margin = new Padding(0, 0, 0, 0);
                            _strip.Padding = new Padding(0, 0, 0, 0);
                            return true;
                        }
                    }
                    ctrl = ctrl.Parent;
                }
                return false;
            }
        }
        #endregion

        #region _updateMinMax
        /// <summary>
        /// Validates the manual indent text against the visible levels and enables the step
        /// buttons. Only the displayed value is corrected; IndentLevel itself changes through the
        /// buttons or auto mode.
        /// </summary>
        private void _updateMinMax()
        {
            if (_ToolStripButtonAutoScrollIndentation.Checked)
            {
                // In auto mode _checkIndent sets the level during painting, so manual stepping is
                // switched off.
                _ButtonIndentMin.Enabled = _ButtonIndentMax.Enabled = false;
            }
            else
            {
                int value;
                // Text that is not a number, such as the initial "Max", leaves the text and
                // buttons unchanged.
                if (int.TryParse(_TextBoxMaxMinIndentArea.Text, out value))
                {
                    int min;
                    int max;
                    // Example: the visible maximum is 4 and the text is "7". The value is clamped
                    // to 4, Min is enabled, Max is disabled and the text becomes "4".
                    _calculateMinMax(out min, out max);
                    if (value < 0)
                        value = 0;
                    if (value > max)
                        value = max;
                    // Fails when no rows are visible: max stays Int32.MinValue, the clamp takes
                    // value below zero, and the text falls back to the current IndentLevel.
                    if (value >= 0 && value <= max)
                    {
                        _ButtonIndentMin.Enabled = value > 0;
                        _ButtonIndentMax.Enabled = value < max;
                        _TextBoxMaxMinIndentArea.Text = value.ToString();
                    }
                    else
                    {
                        _TextBoxMaxMinIndentArea.Text = IndentLevel.ToString();
                    }
                }
            }
        }
        #endregion

        #region _shrinkIndent

        /// <summary>
        /// Only disables the strip; the control stays in whatever container currently hosts it.
        /// </summary>
        private void _shrinkIndent()
        {
            this._strip.Enabled = false;
        }
        #endregion

        #region ApplyScale

        /// <summary>
        /// Scales font, row height and header height from the values captured on the first call.
        /// Example: 8pt text and 20px rows become 12pt and 30px at 1.5, then 16pt and 40px at 2.
        /// </summary>
        public void ApplyScale(float scale)
        {
            // _origRowStyle marks whether the baseline has been captured yet.
            if (_origRowStyle == null)
            {
                _scaledFont = this.Font;
                _origRowStyle = RowStyle;
                _origRowHeight = RowHeight;
                _origheaderHeight = HeaderHeight;
            }
            Font f = _scaledFont;
            // Builds a new font from the captured one, so repeated calls never scale an already
            // scaled size.
            this.Font = new Font(f.FontFamily, f.Size * scale, f.Style);
            RowHeight = (int)(_origRowHeight * scale);
            HeaderHeight = (int)(_origheaderHeight * scale);
            UpdateRows();
        }
        #endregion
        #region CreateCellWidget
        /// <summary>
        /// Columns named exactly "TimeColumn" or "WorkColumn", or whose name ends with
        /// "Max.Samples", get a progress-style cell widget. The name test is case-sensitive.
        /// </summary>
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            if ((column.Name == "TimeColumn") || (column.Name == "WorkColumn") || column.Name.EndsWith("Max.Samples"))
            {
                return new ProgressCellWidget(rowWidget, column);
            }
            else
            {
                return base.CreateCellWidget(rowWidget, column);
            }
        }
        #endregion

        #region BindDataSource
        /// <summary>
        /// Rebinds data while keeping the selection. Row paths are saved first, rows are reselected
        /// by path afterwards, and the change is reported once at the end.
        /// </summary>
        protected override void BindDataSource()
        {
            try
            {
                // Stops the selection changes made during rebinding from being reported one by
                // one.
                SuspendSelectionSync();
            }
            catch (Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex); }


            try
            {
                // Paths are saved rather than Row objects, because rebinding builds new rows.
                List<IList> selections = new List<IList>();
                foreach (Row row in this.SelectedRows)
                {
                    selections.Add(row.Path);
                }


                // The saved paths must be read before this call and reapplied after it.
                base.BindDataSource();

                // Paths that FindRow can no longer resolve are dropped from the selection without
                // notice.
                foreach (IList sel in selections)
                {
                    Row match = this.FindRow(sel);
                    if (match != null)
                        match.Selected = true;
                }

                // Any column whose name contains "tree" (case-sensitive), or is named
                // FirstTimeColumn or LastTimeColumn, turns hierarchic selection on.
                foreach (Column col in Columns)
                {
                    if ((col.Name.Contains("tree")) | (col.Name == "FirstTimeColumn") | (col.Name == "LastTimeColumn"))
                        UseHierachicSelection = true;
                }
            }
            finally
            {
                // Runs even when rebinding throws, so the counter is decremented and a single
                // selection notification follows.
                try
                {
                    ResumeSelectionSync();
                    // A single notification after resuming; OnSelectionChanged still drops it if
                    // the restored selection equals the last one reported.
                    OnSelectionChanged();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }
        }
        #endregion

        #region OnSelectionChanged
        /// <summary>
        /// Reports a selection change to the base class only when the set of selected items
        /// actually differs from the last one reported, then refreshes row data so that
        /// parent-based tinting follows the selection.
        /// </summary>
        protected override void OnSelectionChanged()
        {
            try
            {
                // Suspended through SuspendSelectionSync; the snapshot is not updated, so the next
                // comparison is made against the selection reported before the suspension.
                if (_updateSuspendedCount > 0)
                    return;

                bool itemsChanged = false;
                // Same count and every current item found in the snapshot counts as unchanged,
                // whatever the order. For example, {A,B} then {B,A} is unchanged, while {A,B} then
                // {A,C} is a change.
                if ((_oldSelectItems?.Count == this.SelectedItems?.Count))
                {
                    if (SelectedItems != null)
                    {
                        foreach (object o in this.SelectedItems)
                        {
                            if (_oldSelectItems != null)
                                if (_oldSelectItems.Contains(o))
                                    continue;

                            itemsChanged = true;
                            break;
                        }
                    }

                }
                else
                    itemsChanged = true;
                if (!itemsChanged)
                    return;

                // Focus is restored only when the change came through the SelectedItems setter
                // while the control was focused.
                if ((this.SelectedItem != null))
                {
                    if (_changedFromTF)
                    {
                        Focus();
                    }
                }

                // Reached only for real changes, so base handlers do not fire for repeated
                // identical selections.
                base.OnSelectionChanged();

                // Stores the list the getter returns as the new comparison baseline.
                _oldSelectItems = SelectedItems;
                // Rows are redrawn because the tinting in OnGetCellData depends on which parent
                // row is selected.
                UpdateRowData();

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// The setter records focus before the suspension check, so even an ignored assignment
        /// updates _changedFromTF.
        /// </summary>
        public override IList SelectedItems
        {
            get
            {
                return base.SelectedItems;
            }
            set
            {
                _changedFromTF = Focused;

                if (_updateSuspendedCount > 0)
                    return;

                // A null value becomes an empty list, which clears the selection.
                base.SelectedItems = value ?? new ArrayList();
            }
        }
        #endregion

        #region OnGetCellData
        /// <summary>
        /// Builds each cell's styles, tooltip and highlight markup in this order: column styles and
        /// sort tint, base data, license-error cleanup, tooltip, phrase highlighting, tooltip cap,
        /// then parent-selection tinting. Any exception is swallowed, leaving the cell as filled so
        /// far.
        /// </summary>
        protected override void OnGetCellData(Row row, Column column, CellData cellData)
        {
            try
            {
                // Starts from the column's even and odd styles; the later steps layer tints on top
                // of these.
                cellData.EvenStyle = column.CellEvenStyle;
                cellData.OddStyle = column.CellOddStyle;

                // Turns off GDI+ compatible text rendering for both styles.
                cellData.OddStyle.CompatibleTextRendering = false;
                cellData.EvenStyle.CompatibleTextRendering = false;
                // The sort column gets a light tint unless it has no caption.
                if ((column == this.SortColumn) && (!string.IsNullOrEmpty(column.Caption)))
                {

                    // The delta changes only the back colour; the new Style objects below combine
                    // it with the existing styles.
                    Infralution.Controls.StyleDelta s = new Infralution.Controls.StyleDelta {BackColor = Color.FromArgb(220, 240, 242)};
                    
                    // Handlers on the styles being replaced are removed before the references are
                    // swapped.
                    if (cellData.EvenStyle!=null)
                        cellData.EvenStyle.RemoveHandlers();
                    
                    if (cellData.OddStyle!=null)
                        cellData.OddStyle.RemoveHandlers();
                    cellData.EvenStyle = new Infralution.Controls.Style(cellData.EvenStyle, s);
                    cellData.OddStyle = new Infralution.Controls.Style(cellData.OddStyle, s);
                }


                // The base call fills Value, Format, Error and ToolTip, which all the steps below
                // read.
                base.OnGetCellData(row, column, cellData);

                bool errorTooDetailedZoom = false;
                bool errorTooDetailedFilter = false;
                // The error string is compared exactly, so only these two markers trigger the
                // cleanup.
                if (cellData.Error == "LICENSE_ERROR_TOO_DETAILED_ZOOM")
                {
                    errorTooDetailedZoom = true;
                }
                else if (cellData.Error == "LICENSE_ERROR_TOO_DETAILED_FILTER")
                {
                    errorTooDetailedFilter = true;
                }
                // For these errors, Format is cleared and rich-text values are reduced to plain
                // text through the hidden RichTextBox.
                if (errorTooDetailedFilter || errorTooDetailedZoom)
                {
                    cellData.Format = null;
                    if (cellData.IsRichTextFormat)
                    {
                        // Both branches perform the same RTF-to-text conversion; one is typed as
                        // object.
                        cellData.Value = errorTooDetailedZoom
                            ? RichTextToNormalText(cellData.Value.ToString())
                            : RichTextToNormalTextValue(cellData.Value.ToString());
                    }
                }


                // Tooltip and highlighting need a value; cells with a null value skip both.
                if ((cellData.Value != null))
                {
                    if ((cellData.ToolTip == null) && !(cellData.Value is Icon))
                    {
                        // Both line-break markers become spaces, so the tooltip is a single line.
                        string tooltiptext =
                            cellData.Value.ToString().Replace("#LINEBREAK", " ").Replace("{\\line", " ");

                        // Rich-text or unformatted values show the raw text; otherwise the format
                        // is applied. For example, format "{0} ms" and value "12" give "12 ms".
                        if (cellData.IsRichTextFormat || String.IsNullOrEmpty(cellData.Format))
                            cellData.ToolTip = tooltiptext;
                        else
                        {
                            if (!string.IsNullOrEmpty(cellData.Format))
                            {
                                cellData.ToolTip = String.Format(cellData.Format, tooltiptext);
                            }
                        }
                    }
                    string phraseToHighlight = null;

                    if (!string.IsNullOrEmpty(HighlightText))
                    {
                        // Only leading and trailing '*' are removed; a phrase made only of '*'
                        // becomes empty and turns highlighting off.
                        phraseToHighlight = HighlightText.Trim('*');
                    }
                    
                    // CheckCanHighlight restricts highlighting to the names in HighlightColumns,
                    // or allows every column when the list is empty.
                    if (!string.IsNullOrEmpty(phraseToHighlight) && CheckCanHighlight(column))
                    {
                        string source = null;
                        int lengthOfStart = 0;
                        // Rich-text cells are searched in their Format markup. Plain cells are
                        // searched in the value text.
                        if (cellData.IsRichTextFormat)
                        {
                            if (cellData.Format != null)
                            {
                                source = cellData.Format.Replace(" ", "#LINEBREAK").Replace(" ", "{\\line");
                            }
                            // When this label tag appears after position 0, the search starts just
                            // past it. A missing tag gives -1, which StrIndexOf clamps to 0.
                            string richTextStartTag = "{label class=\"l_u6e\">";
                            if (source != null)
                                lengthOfStart = source.IndexOf(richTextStartTag, StringComparison.Ordinal);
                            if (lengthOfStart > 0)
                                lengthOfStart += richTextStartTag.Length;
                        }
                        else
                        {
                            // Source and phrase are normalised in the same way, so " + " and the
                            // line-break markers cannot stop a match.
                            source = cellData.Value.ToString();
                            source = source.Replace(" + ", "  ");
                            phraseToHighlight = phraseToHighlight.Replace(" + ", "  ");
                            source = source.Replace("#LINEBREAK", "");
                            source = source.Replace("{\\line", "");
                            phraseToHighlight=phraseToHighlight.Replace("#LINEBREAK", "");
                            phraseToHighlight=phraseToHighlight.Replace("{\\line", "");
                        }

                        int lengthOfHighlight= 0;
                        // First probe: the markup is built only if at least one hit exists;
                        // otherwise the cell stays as it is.
                        if (StrIndexOf(source, phraseToHighlight, lengthOfStart, cellData.IsRichTextFormat,
                                ref lengthOfHighlight) >= 0)
                        {
                            // Output buffer for the rewritten format. Plain text gets an RTF
                            // header with an Arial font table, and a closing brace is added after
                            // the loop.
                            string endTag = "";
                            string formatString = null;
                            if (!cellData.IsRichTextFormat)
                            {
                                formatString = @"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fcharset0 Arial;}{\f2\fnil\fcharset0 Arial;}}";
                                formatString += @"{\viewkind4\uc1\pard";
                            }
                            endTag += formatString;
                            // End of the previous hit; the text between it and the next hit is
                            // copied through unchanged.
                            int lastpart = 0;
                            // Example with plain source "foo bar foo" and phrase "foo": hits at 0
                            // and 8 give a highlight group, " bar ", then a highlight group. The
                            // third search starts at 11, which equals the length, and the loop
                            // ends.
                            do
                            {
                                lengthOfStart=StrIndexOf(source, phraseToHighlight, lengthOfStart, cellData.IsRichTextFormat,
                                    ref lengthOfHighlight);
                                // No more hits: the rest of the source after the last hit is
                                // appended.
                                if (lengthOfStart < 0)
                                {
                                    if (source.Length > lastpart)
                                    {
                                        string lastStuff = source.Substring(lastpart);
                                        if (cellData.IsRichTextFormat)
                                        {
                                            if (lastStuff.StartsWith("{label"))
                                            {
                                                lastStuff = "{label" + lastStuff;
                                            }
                                        }
                                        endTag += lastStuff;
                                    }
                                    break;
                                }
                                else
                                {
                                    // Text between the previous hit and this one.
                                    string startString = source.Substring(lastpart, lengthOfStart - lastpart);
                                    if (cellData.IsRichTextFormat)
                                    {
                                        if (startString.StartsWith("{label"))
                                        {
                                            startString = "{label" + startString;
                                        }
                                    }
                                    endTag += startString;
                                    // A hit that reaches the very end of source is emitted as a
                                    // highlight group too.
                                    if (source.Length >= lengthOfStart + lengthOfHighlight)
                                    {
                                        // lengthOfHighlight counts every source character from the
                                        // match start, including skipped rich-text control words,
                                        // so the slice keeps the inline formatting.
                                        string highlightString = source.Substring(lengthOfStart, lengthOfHighlight);
                                        // A leading label tag is cut from the hit so it does not
                                        // end up inside the highlight group.
                                        string badString = "{label class=\"l_u6e\">";
                                        if (highlightString.StartsWith(badString))
                                        {
                                            highlightString = highlightString.Substring(badString.Length);
                                        }
                                        
                                        // Wraps the hit in an RTF group with highlight colour 2,
                                        // font size 16 half-points, colour 1 and font 0; the
                                        // doubled braces are literal braces in String.Format.
                                        endTag += string.Format(@"{{\highlight2\fs16\cf1\f0 {0}}}",
                                            highlightString);
                                    }
                                }
                                // The next search starts right after this hit, so hits never
                                // overlap.
                                lastpart = lengthOfStart+lengthOfHighlight;
                                lengthOfStart += lengthOfHighlight;
                            } while (lengthOfStart > 0);
                           
                            if (cellData != null)
                            {
                                if (!cellData.IsRichTextFormat)
                                {
                                    endTag += @"}";
                                }
                                // From here on the cell is drawn as RTF using the built markup as
                                // its format.
                                cellData.IsRichTextFormat = true;
                                cellData.Format = endTag;
                            }

                        }
                    }
                }


                // Tooltips are cut to their first 1024 characters.
                if (cellData.ToolTip != null)
                    if (cellData.ToolTip.Length > 1024)
                    {
                        cellData.ToolTip = cellData.ToolTip.Substring(0, 1024);
                    }

                // Each check below ends the method early, so the tinting applies only with the
                // static switch on, at most one selected row, a non-top-level row, a named column
                // and hierarchic selection enabled.
                if (!HierarchicStylingEnabled)
                    return;
                if (SelectedRows.Count > 1)
                    return;

                // Rows directly under the root have no parent row to compare against.
                if (row.ParentRow == RootRow)
                    return;
                if (column.Name == null)
                    return;

                if (!UseHierachicSelection)
                    return;

                // Tree-style columns show the selection colour for children of the selected row.
                // Every other non-top-level row gets light grey.
                if ((column.Name.Contains("tree")) ||
                    (column.Name == "FirstTimeColumn") ||
                    (column.Name == "LastTimeColumn"))
                {
                    Infralution.Controls.Style evenColor = new Infralution.Controls.Style(cellData.EvenStyle);
                    Infralution.Controls.Style oddColor = new Infralution.Controls.Style(cellData.OddStyle);

                    Color c;

                    // With nothing selected, all non-top-level rows in these columns are light
                    // grey.
                    if ((SelectedRow != null))
                    {
                        if (row.ParentRow.Selected)
                        {
                            c = SystemColors.Highlight;
                        }
                        else
                        {
                            c = Color.LightGray;
                        }
                    }
                    else
                    {
                        c = Color.LightGray;
                    }

                    evenColor.BackColor = c;
                    oddColor.BackColor = c;

                    if (cellData.EvenStyle!=null)
                        cellData.EvenStyle.RemoveHandlers();
                    
                    if (cellData.OddStyle!=null)
                        cellData.OddStyle.RemoveHandlers();
                    
                    cellData.EvenStyle = evenColor;
                    cellData.OddStyle = oddColor;
                }
                else if (column == MainColumn)
                {
                    // In the main column only children of the selected parent are tinted, in a
                    // very light grey; other rows keep their styles.
                    if ((SelectedRow != null))
                    {
                        if (row.ParentRow.Selected)
                        {
                            Infralution.Controls.Style evenColor = new Infralution.Controls.Style(cellData.EvenStyle);

                            Infralution.Controls.Style oddColor = new Infralution.Controls.Style(cellData.OddStyle);

                            Color c = Color.FromArgb(240, 240, 240);

                            evenColor.BackColor = c;
                            oddColor.BackColor = c;

                            if (cellData.EvenStyle != null)
                                cellData.EvenStyle.RemoveHandlers();

                            if (cellData.OddStyle != null)
                                cellData.OddStyle.RemoveHandlers();

                            cellData.EvenStyle = evenColor;
                            cellData.OddStyle = oddColor;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True for every column when HighlightColumns is null or empty; otherwise the column name
        /// must appear in the list exactly.
        /// </summary>
        private bool CheckCanHighlight(Column column)
        {
            if (HighlightColumns == null || HighlightColumns.Count == 0)
                return true;

            if (HighlightColumns.Contains(column.Name))
                return true;

            return false;
        }

        /// <summary>
        /// Finds pattern in source from start, ignoring ASCII letter case, and sets length to the
        /// number of source characters the match covers. Returns -1 when there is no full match
        /// before the end.
        /// </summary>
        private static int StrIndexOf(string source, string pattern, int start, bool isRichTextFormat, ref int length)
        {
            // length is an out-style result: it is zeroed even when no match is found.
            length = 0;
            int patternPos = start;
            // Negative starts, such as -1 when the label tag was not found, are treated as 0.
            if (patternPos < 0)
            {
                patternPos = 0;
            }
            if (patternPos >= source.Length)
            {
                return -1;
            }
            int startMatching = 0;
            int patternMatch = 0;
            bool remigrate = true;
            // Rich-text prescan: skips everything up to and including the first space at or after
            // start. If no space follows before the end, there is no match.
            if (isRichTextFormat)
            { 
                while (remigrate)
                {
                    int actualChar = source[patternPos];
                    int actualChar2 = actualChar | 32;
            
                    int nextChar2 = (patternPos + 1 < source.Length) ? source[patternPos + 1] : 0;
                    if (!remigrate)
                    {
                        if (actualChar2 == (pattern[0] | 32))
                            break;
                    }
                    patternPos++;
                    if (patternPos >= source.Length)
                    {
                        return -1;
                    }
                    if (!remigrate)
                    { 
                        if (EscapeCharacterLooks(actualChar, nextChar2))
                        {
                            remigrate = true;
                        }
                    }
                    else if (actualChar == ' ')
                    {
                        remigrate = false;
                    }
                }
            }
            // Main scan. In rich-text mode, a backslash followed by c, h or b starts a skipped run
            // that ends after the next space, so a match can span inline formatting codes.
            remigrate = false;
            // The first comparison counts as starting at the scan position, so the match start is
            // known before any mismatch resets it.
            startMatching = patternPos;
            length = 0;
            int startHighlight = 0;
            // Each pass handles one source character: either skipping it inside a formatting run,
            // or comparing it with the next pattern character.
            while (true)
            {
                // Counted before the skip and compare branches, so skipped formatting characters
                // become part of the reported match length.
                length = length + 1;
                if (patternPos >= source.Length)
                {
                    return -1;
                }
                int actualChar = source[patternPos];
                int actualChar2 = actualChar | 32;
                    
                int nextChar2 = 0;
                if (patternPos + 1 < source.Length)
                    nextChar2 = source[patternPos + 1];
                // Inside a skipped run, characters are consumed until a space, and the space is
                // consumed too.
                if (isRichTextFormat)
                {
                    if (!remigrate)
                    {
                        // startHighlight records the backslash, so a match beginning right after
                        // this run reports its start at the run, and the slice keeps the
                        // formatting.
                        if (EscapeCharacterLooks(actualChar, nextChar2))
                        {
                            remigrate = true;
                            startHighlight = patternPos;
                            patternPos++;
                            continue;
                        }
                    }
                    else
                    {
                        if (actualChar == ' ')
                        {
                            remigrate = false;
                            patternPos++;
                            continue;
                        }
                        patternPos++;
                        continue;
                    }
                }
                
                // ORing with 32 maps ASCII upper-case letters to lower case, so "FOO" matches
                // "foo".
                if (actualChar2 != (pattern[patternMatch] | 32))
                {
                    // After a partial match, the mismatching character is not skipped. It is
                    // compared again as a possible first character, without backing up further.
                    if (patternMatch == 0)
                    {
                        patternPos++;
                    }
                    patternMatch = 0;
                    startMatching = -1;
                    length = 0;
                    startHighlight = -1;
                    continue;
                }
                else
                {
                    // The first matched character after a reset fixes the start, at a preceding
                    // formatting run if one was just skipped.
                    if (startMatching == -1)
                    {
                        if (startHighlight != -1)
                            startMatching = startHighlight;
                        else
                            startMatching = patternPos;
                    }
                }
                patternMatch++;
                patternPos++;
                // Example: source "xAb", pattern "ab". 'x' fails, 'A' and 'b' match, and the
                // method returns 1 with length 2.
                if (patternMatch == pattern.Length)
                {
                    return startMatching;
                }
                // A partial match that runs into the end of the source is no hit.
                if (patternPos == source.Length)
                {
                    break;
                }
            }
            return -1;
        }

        /// <summary>
        /// True only for a backslash code followed by 'c', 'h' or 'b'; these open the formatting
        /// runs that StrIndexOf skips.
        /// </summary>
        private static bool EscapeCharacterLooks(int charactersToMatch, int nextDecriminance)
        {
            if (charactersToMatch != 92)
                return false;

            switch (nextDecriminance)
            {
                case 99: //'c'
                    return true;
                case 104: //'h'
                    return true;
                case 98: //'b'
                    return true;
                default: // anything else
                    return false;
            }
        }

        /// <summary>
        /// Same conversion as RichTextToNormalText, returned as object for the assignment to a cell
        /// value.
        /// </summary>
        private object RichTextToNormalTextValue(string rtf)
        {
            return RichTextToNormalText(rtf);
        }

        /// <summary>
        /// Loads the RTF into the shared hidden RichTextBox and reads its plain text. Each call
        /// overwrites the previous contents.
        /// </summary>
        private string RichTextToNormalText(string rtf)
        {
            _rtfText.Rtf = rtf;
            string plainText = _rtfText.Text;
            return plainText;
        }
        #endregion
        #region OnLayout
        /// <summary>
        /// Gives a column a duration or workload icon from words in its lower-cased caption.
        /// Columns with an icon or without a caption are left alone, and the duration check wins
        /// when both words occur.
        /// </summary>
        private static void _assignColumnIcon(Column column)
        {
            if (column.Icon != null)
                return;
            Icon icon = null;
            if (string.IsNullOrEmpty(column.Caption))
                return;
            // Lower-cased before matching, so the pooled strings have to be lower-case to match.
            string caption = column.Caption.ToLower();
            if (caption.Contains(StringPool.ReadString(5333)))
            {
                icon = _duration;
            }
            else if (caption.Contains(StringPool.ReadString(5407)))
            {
                icon = _workload;
            }
            // When neither word matches, the icon stays null and the check runs again at the next
            // layout.
            column.Icon = icon;
        }

        /// <summary>
        /// Icons are assigned at layout time, so columns added later get them at the next layout
        /// pass.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (Columns != null)
            {
                foreach (Column col in Columns)
                {
                    _assignColumnIcon(col);
                }
            }
            base.OnLayout(e);
        }
        #endregion
        #region Column Customization
        /// <summary>
        /// Read only when a customize form is created; a change does not rename a form that is
        /// already open.
        /// </summary>
        public string ColumnCustomizeFormTitle
        {
            get { return _columnCustomizeFormTitle; }
            set { _columnCustomizeFormTitle = value; }
        }

        /// <summary>
        /// Display the column customization dialog
        /// </summary>
        public override void ShowColumnCustomizeForm()
        {
            _showColumnCustomizeForm(false);
        }

        /// <summary>
        /// Rebuilds the customize form so it reflects current columns. A visible form is replaced
        /// and shown again; a hidden one is replaced without showing. Nothing happens if no form
        /// was ever created.
        /// </summary>
        public void RefreshColumnCustomizeForm()
        {
            if (_customizeHostForm != null)
            {
                if (_customizeHostForm.Visible)
                {
                    _showColumnCustomizeForm(true);
                }
                else
                {
                    _customizeHostForm.Close();
                    // The hidden form is replaced, so the next ShowColumnCustomizeForm shows a
                    // fresh form at a newly computed position.
                    _customizeHostForm = new ColumnCustomizeForm
                    {
                        Text = ColumnCustomizeFormTitle,
                        Tree = this,
                        StartPosition = FormStartPosition.Manual,
                        Owner = FindForm()
                    };
                    // Aligns the form's bottom-right corner with the tree's bottom-right, using
                    // the owner's client coordinates. For example, Right 800, Bottom 600 and a
                    // 300x200 form give (500, 400) before conversion to screen.
                    _customizeHostForm.Location = _customizeHostForm.Owner.PointToScreen(new Point(Right - _customizeHostForm.Width, Bottom - _customizeHostForm.Height));
                }
            }
        }

        /// <summary>
        /// Show the column customization form
        /// </summary>
        private void _showColumnCustomizeForm(bool simpleFlag)
        {
            // Without the flag an existing form is reused as it is; with it the form is closed and
            // rebuilt.
            if (_customizeHostForm == null || simpleFlag)
            {
                if (_customizeHostForm != null)
                    _customizeHostForm.Close();
                _customizeHostForm = new ColumnCustomizeForm
                {
                    Text = ColumnCustomizeFormTitle,
                    Tree = this,
                    StartPosition = FormStartPosition.Manual,
                    Owner = FindForm()
                };
                // Same bottom-right placement as in RefreshColumnCustomizeForm.
                _customizeHostForm.Location = _customizeHostForm.Owner.PointToScreen(new Point(Right - _customizeHostForm.Width, Bottom - _customizeHostForm.Height));
            }
            _customizeHostForm.Show();
        }

        public ToolStripMenuItem ContextMenuResetToDefaults
        {
            get { return _contextMenuResetToDefaults; }
            private set { _contextMenuResetToDefaults = value; }
        }
        /// <summary>
        /// Appends a separator and a "reset column layout" item to the base header menu. The item
        /// has no click handler here; callers attach one through ContextMenuResetToDefaults.
        /// </summary>
        public override ContextMenuStrip CreateHeaderContextMenu(bool addToContainer)
        {
            ContextMenuStrip stripMenu = base.CreateHeaderContextMenu(addToContainer);
            _addSeparator(stripMenu, "SEPARATOR1", addToContainer);
            // The reference is replaced each time a header menu is built, so it always points at
            // the item in the newest menu.
            this.ContextMenuResetToDefaults = _createMenuItem(stripMenu, "ResetToDefaults", "Reset To &Default Column Layout", null, addToContainer);
            return stripMenu;
        }
        /// <summary>
        /// Adds a menu item tagged with its name. An icon path loads an icon resource relative to
        /// the VirtualTree type, and the name is also used to register the item when
        /// addToComponents is set.
        /// </summary>
        private ToolStripMenuItem _createMenuItem(ContextMenuStrip menu, string name, string text, string iconPath, bool addToComponents)
        {
            Icon icon = null;
            // The only call here passes null, so the reset item has no image.
            if (iconPath != null)
                icon = new Icon(typeof(VirtualTree), iconPath);
            Image image = null;
            if (icon != null)
                image = icon.ToBitmap();
            ToolStripMenuItem item = new ToolStripMenuItem(text, image) {Tag = name};
            menu.Items.Add(item);
            if (addToComponents)
                AddToContainer(item, name);
            return item;
        }

        private void _addSeparator(ContextMenuStrip menu, string name, bool addToComponents)
        {
            ToolStripSeparator separator = new ToolStripSeparator();
            int idx = menu.Items.Add(separator);
            if (addToComponents)
                AddToContainer(separator, name);
        }
        #endregion
        #region IndentLevel
        private int _indentLevel;

        /// <summary>
        /// Number of levels the tree is shifted left. IndentOffset is set to minus the level times
        /// IndentWidth; for example, level 3 with width 16 gives -48.
        /// </summary>
        public int IndentLevel
        {
            get { return _indentLevel; }
            set
            {
                // Int32.MaxValue, which _getNewIndentValue produces when no rows are visible, is
                // ignored and the old level kept; the offset is still recomputed.
                if (value < Int32.MaxValue)
                    _indentLevel = value;
                IndentOffset = -IndentLevel * this.IndentWidth;
            }
        }
        #endregion

        private Infralution.Controls.Style _rowEvenStyleBackup;
        private Infralution.Controls.Style _rowOddStyleBackup;

        public Infralution.Controls.Style RowEvenStyleBackup
        {
            get { return _rowEvenStyleBackup; }
            set { _rowEvenStyleBackup = value; }
        }

        public Infralution.Controls.Style RowOddStyleBackup
        {
            get { return _rowOddStyleBackup; }
            set { _rowOddStyleBackup = value; }
        }
        #region Enabled
        /// <summary>
        /// Write-only. It switches the row styles between the disabled grey and the enabled colours
        /// in addition to setting Enabled.
        /// </summary>
        public bool ThemedEnabled
        {
            set
            {
                this.Enabled = value;
                // Reads the effective Enabled after the assignment, so a true value under a
                // disabled parent still gets the grey styles.
                if (!this.Enabled)
                {
                    this.RowStyle.BackColor = SystemColors.Control;
                    this.RowEvenStyle.BackColor = SystemColors.Control;
                    this.RowOddStyle.BackColor = SystemColors.Control;
                }
                else
                {
                    this.RowEvenStyle.BackColor = _navigationColor;
                    this.RowOddStyle.BackColor = _navigationColor2;
                    this.RowStyle.BackColor = Color.White;
                }
            }
        }
        #endregion
        #region OnPaint
        /// <summary>
        /// Recomputes the automatic indent before every paint outside the designer; a failure there
        /// is ignored so painting still happens.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (!DesignMode)
                {
                    _checkIndent();
                }
            }
            catch
            {
            }
            base.OnPaint(e);
        }
        #endregion

        #region _checkIndent
        /// <summary>
        /// Auto mode only: sets IndentLevel from the visible rows and shows the new value in the
        /// strip's text box.
        /// </summary>
        private void _checkIndent()
        {
            if (!_allowAutoScrollMainColumn)
                return;
            int newIndent = _getNewIndentValue();
            // Through the IndentLevel setter this also updates IndentOffset, which moves the tree
            // before base painting.
            IndentLevel = (newIndent);
            // Writing the text raises TextChanged; because Auto is checked, _updateMinMax only
            // keeps the step buttons disabled.
            if (_ToolStripButtonAutoScrollIndentation.Checked)
            {
                _TextBoxMaxMinIndentArea.Text = IndentLevel.ToString();
            }
        }
        #endregion
        #region _getNewIndentValue
        /// <summary>
        /// Returns the shallowest visible level. When the selected row is visible and deeper, the
        /// level is raised so that row stays within 15 levels. For example, a visible minimum of 2
        /// and a selected level of 20 give 5.
        /// </summary>
        private int _getNewIndentValue()
        {
            int min, max;
            _calculateMinMax(out min, out max);
            Row selectedRow = this.SelectedRow;
            if (selectedRow != null)
                if (SelectedRow.Visible)
                {
                    // This uses the raw selected row level, while min already has 1 subtracted in
                    // _calculateMinMax.
                    if (selectedRow.Level - 15 > min)
                        min = selectedRow.Level - 15;
                }
            return min;
        }
        #endregion

        #region _calculateMinMax
        /// <summary>
        /// Scans only the rows on screen, skipping the root, and reports the shallowest and deepest
        /// level minus one. If nothing qualifies, the results stay Int32.MaxValue and
        /// Int32.MinValue.
        /// </summary>
        private void _calculateMinMax(out int minLevel, out int maxLevel)
        {
            minLevel = Int32.MaxValue;
            maxLevel = Int32.MinValue;
            // The window runs from the top row for NumVisibleRows rows, clipped at LastRowIndex.
            int firstRow = TopRowIndex;
            // Example: top 10, 25 visible rows and last index 30 give rows 10 to 30.
            int endRow = Math.Min(firstRow + NumVisibleRows - 1, LastRowIndex);
            for (int i = firstRow; i <= endRow; i++)
            {
                Row row = this.GetVisibleRow(i);
                if (row == null)
                    continue;
                if (row == this.RootRow)
                    continue;
                // A row that lowers the minimum is not checked against the maximum, so the first
                // row counted only sets min; with one visible row, max stays Int32.MinValue.
                if (row.Level - 1 < minLevel)
                {
                    // This branch depends on useItemLevel: with item levels, rows whose item is
                    // not a HierarchyItem leave min unchanged.
                    if (!useItemLevel)
                        minLevel = Math.Min(minLevel, row.Level - 1);
                    else
                    {
                        HierarchyItem item = row.Item as HierarchyItem;
                        if (item != null)
                            minLevel = Math.Min(minLevel, item.Level - 1);
                    }
                }
                else if (row.Level - 1 > maxLevel)
                {
                    if (!useItemLevel)
                        maxLevel = Math.Max(maxLevel, row.Level - 1);
                    else
                    {
                        HierarchyItem item = row.Item as HierarchyItem;
                        if (item != null)
                            maxLevel = Math.Max(maxLevel, item.Level - 1);
                    }
                }
            }
        }


        #endregion
        #region _onMouseWheel
        /// <summary>
        /// Scrolling changes the visible rows, so the indent has to be recomputed.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Forces the pending repaint now, so OnPaint recomputes the indent right after
            // scrolling.
            Update();

        }
        #endregion

        #region SetTopRowToVisible
        /// <summary>
        /// Assigns TopRow the row at the current top index again.
        /// </summary>
        public void SetTopRowToVisible()
        {
            TopRow = (GetVisibleRow(this.TopRowIndex));
        }
        #endregion
        #region UpdateRows
        /// <summary>
        /// Skipped while data updates are suspended; otherwise refreshes rows with layout and
        /// clears the sort indicator. Exceptions are swallowed.
        /// </summary>
        public override void UpdateRows()
        {
            try
            {
                if (DataUpdateSuspended)
                    return;

                // Calls the helper below, which uses the base overload that takes the flag, so
                // this override does not call itself.
                RefreshRows(true, true);
            }
            catch
            {
            }
        }
        #endregion
        #region SuspendUpdate
        /// <summary>
        /// Layout is suspended together with data updates; ResumeDataUpdate releases them in
        /// reverse order.
        /// </summary>
        public override void SuspendDataUpdate()
        {
            base.SuspendLayout();
            base.SuspendDataUpdate();
        }
        #endregion
        #region ResumeUpdate
        /// <summary>
        /// Data updates resume first and layout second, so the layout pass sees the refreshed rows.
        /// </summary>
        public override void ResumeDataUpdate()
        {
            base.ResumeDataUpdate();
            base.ResumeLayout();
        }

        /// <summary>
        /// Refreshes rows through the base class. With performLayout, it also repaints at once and
        /// runs layout, which reassigns column icons.
        /// </summary>
        public void RefreshRows(bool performLayout, bool clearSortIndicator = true)
        {
            if (DataUpdateSuspended)
                return;
            // Goes to the base overload directly rather than the UpdateRows override in this
            // class.
            base.UpdateRows(clearSortIndicator);
            if (performLayout)
            {
                // Refresh repaints at once, so the indent is recomputed before PerformLayout runs.
                this.Refresh();
                PerformLayout();
            }
        }

        #endregion
        #region OnRowExpand
        /// <summary>
        /// Raises RowExpanded, then opens the chain of rows below that each have exactly one child.
        /// </summary>
        protected override void OnRowExpand(Row row)

        {
            try
            {
                // Listeners are notified before any child rows are expanded automatically.
                RowExpanded?.Invoke(this, new RowEventArgs(row));

                // Expansions made during the walk below may arrive here too; the flag keeps them
                // from starting another walk.
                if (!_expandingSubRows)
                {
                    _expandingSubRows = true;
                    _expandRow_recursive(row, 0, ref row);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Opens the row and its single-child chain. The last row found with one child goes into a
        /// local and is discarded.
        /// </summary>
        public void ExpandRowChain(Row row)
        {
            Row row2 = row;
            _expandRow_recursive(row, 0, ref row2);
        }

        /// <summary>
        /// Reindexes rows and lays out again before the base class handles the collapse; errors are
        /// traced and swallowed.
        /// </summary>
        protected override void OnRowCollapse(Row row)
        {
            try
            {
                // Collapsing removes rows from view, so visible indexes are rebuilt before
                // anything reads them.
                this.ReindexRows();
                PerformLayout();
                base.OnRowCollapse(row);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
             }
        }


        /// <summary>
        /// Depth limit for the single-child walk. With 10, the rows at depths 0 to 11 are expanded,
        /// 12 rows at most.
        /// </summary>
        const int _EXPAND_RECURSIVE_MAX_DEPTH = 10;

        /// <summary>
        /// Expands row, then follows its only child while there is exactly one, updating
        /// lastGoodParent to the last row that had a single child. The depth-0 call clears
        /// _expandingSubRows when it finishes.
        /// </summary>
        private void _expandRow_recursive(Row row, int depth, ref Row lastGoodParent)
        {
            // Expanded before the depth check, so the row that hits the limit is opened but its
            // children are not followed.
            row.Expanded = true;

            // Example: the call at depth 11 expands its row and returns here.
            if (depth > _EXPAND_RECURSIVE_MAX_DEPTH)
                return;

            // The walk stops at rows with no children or several children, so branches are never
            // opened wholesale.
            if (row.ChildItems != null)
                if (row.ChildItems.Count == 1)
                {
                    var r = row.ChildRowByIndex(0);
                    lastGoodParent = row;
                    _expandRow_recursive(r, depth + 1, ref lastGoodParent);
                }

            // Only the outermost call clears the guard, after the whole chain below it has been
            // handled.
            if (depth == 0)
                _expandingSubRows = false;
        }
        #endregion

        #region ToolStrip

        /// <summary>
        /// Builds the indent strip with Auto, Min, the level text box and Max in that order; the
        /// button images come from the class resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(HighlightingVirtualTree));
            this._strip = new System.Windows.Forms.ToolStrip();
            this._ToolStripButtonAutoScrollIndentation = new System.Windows.Forms.ToolStripButton();
            this._ButtonIndentMax = new System.Windows.Forms.ToolStripButton();
            this._TextBoxMaxMinIndentArea = new System.Windows.Forms.ToolStripTextBox();
            this._ButtonIndentMin = new System.Windows.Forms.ToolStripButton();
            this._strip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this)).BeginInit();
            this.SuspendLayout();
            this._strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this._ToolStripButtonAutoScrollIndentation,
                this._ButtonIndentMin,
                this._TextBoxMaxMinIndentArea,
                this._ButtonIndentMax
            });
            this._strip.Location = new System.Drawing.Point(0, 0);
            this._strip.Name = "_toolStrip";
            this._strip.Size = new System.Drawing.Size(100, 25);
            this._strip.TabIndex = 0;
            this._ToolStripButtonAutoScrollIndentation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._ToolStripButtonAutoScrollIndentation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._ToolStripButtonAutoScrollIndentation.Name = "_ToolStripButtonAutoMaxArea";
            this._ToolStripButtonAutoScrollIndentation.Size = new System.Drawing.Size(64, 22);
            this._ToolStripButtonAutoScrollIndentation.Text = " Auto";
            this._ButtonIndentMax.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._ButtonIndentMax.Image = ((System.Drawing.Image) (resources.GetObject("_ButtonIndentMax.Image")));
            this._ButtonIndentMax.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._ButtonIndentMax.Name = "_ButtonIndentMax";
            this._ButtonIndentMax.Size = new System.Drawing.Size(23, 20);
            this._ButtonIndentMax.Text = "IndentMax";
            this._TextBoxMaxMinIndentArea.Name = "_TextBoxValueMaxArea";
            this._TextBoxMaxMinIndentArea.Size = new System.Drawing.Size(30, 23);
            this._ButtonIndentMin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._ButtonIndentMin.Image = ((System.Drawing.Image) (resources.GetObject("_ButtonIndentMin.Image")));
            this._ButtonIndentMin.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this._ButtonIndentMin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._ButtonIndentMin.Name = "_ButtonIndentMin";
            this._ButtonIndentMin.Size = new System.Drawing.Size(23, 20);
            this._ButtonIndentMin.Text = "IndentMin";
            this._strip.ResumeLayout(false);
            this._strip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region private void _TriggerIndentAreaMax

        /// <summary>
        /// Steps the level up by one and writes it to the text box, which runs _updateMinMax
        /// against the visible maximum.
        /// </summary>
        private void _TriggerIndentAreaMax(object sender, EventArgs e)
        {
            int newVal = Math.Min(IndentLevel + 1, Int32.MaxValue);
            IndentLevel = newVal;

            // Raises TextChanged; while Auto is off, _updateMinMax clamps the shown value and
            // updates which buttons are enabled.
            _TextBoxMaxMinIndentArea.Text = newVal.ToString();
        }

        #endregion

        #region private void _TriggerIndentAreaMin

        /// <summary>
        /// Steps the level down by one, never below 0, and writes it to the text box.
        /// </summary>
        private void _TriggerIndentAreaMin(object sender, EventArgs e)
        {
            int newVal = Math.Max(0, IndentLevel - 1);
            IndentLevel =newVal;
            _TextBoxMaxMinIndentArea.Text = newVal.ToString();
        }

        #endregion

        #region private void _TriggerIndenChanged

        /// <summary>
        /// Runs for every text change, including the ones made in code by the buttons and
        /// _checkIndent.
        /// </summary>
        private void _TriggerIndenChanged(object sender, EventArgs e)
        {
            _updateMinMax();
        }

        #endregion

        #region private void _TriggerAutoScrollIndentArea

        /// <summary>
        /// Keeps auto indentation in step with the Auto button. Turning it off enables the step
        /// buttons according to the current text.
        /// </summary>
        private void _TriggerAutoScrollIndentArea(object sender, EventArgs e)
        {
            AllowAutoScrollMainColumn = _ToolStripButtonAutoScrollIndentation.Checked;
            _updateMinMax();
        }

        #endregion
    }
}
