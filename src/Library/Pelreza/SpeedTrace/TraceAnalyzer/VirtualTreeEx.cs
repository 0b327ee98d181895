/*
 * Extends the VirtualTree control with indent shifting, text highlighting, selection handling and
 * scaling. Each tree places itself in a ToolStripContainer, either one it finds among its
 * ancestors or its own, so a strip with AutoShift, shift buttons and a level text box sits above
 * it; that strip and each paint feed MinLevel, which sets IndentOffset. OnGetCellData sets the
 * tooltip, tints the sort column, wraps matches of HighlightText in RTF highlight groups and tints
 * cells whose parent row is selected. A counter shared by BindDataSource, UpdateRows and the
 * selection members holds back selection events until Suspend and Resume calls are balanced.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using System.Diagnostics;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Pelreza.Common.Controls;
using Pelreza.Common;
using Pelreza.SpeedTrace.Common;
using App.Resources;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// A virtual tree control
	/// </summary>
	public class VirtualTreeEx : VirtualTree
	{
		/// <summary>
		/// Resource manager for this type; the static shift-up button image is read through it.
		/// </summary>
		private static ComponentResourceManager resources = new ComponentResourceManager(typeof(VirtualTreeEx));
		/// <summary>
		/// Bitmaps made once and shared by every instance; checkCellImage assigns them to columns
		/// whose captions mention memory or cpu.
		/// </summary>
		private static readonly Image MemoryImage = ImageResources.clock.ToBitmap();
		private static readonly Image ProcessorImage = ImageResources.cpu.ToBitmap();
		/// <summary>
		/// Static, so one setting turns parent-selection tinting in OnGetCellData on or off for
		/// every tree at once.
		/// </summary>
		public static bool MarkChildren = true;
		/// <summary>
		/// Static ratio of screen DPI to 96, shared by all trees; updateDpiFactor overwrites it,
		/// and RowHeight and HeaderHeight multiply by it.
		/// </summary>
		private static float dpiFactor = 1.0f;
		/// <summary>
		/// Looked up by the key "shiftButtonUp.Image" in this type's resources; InitializeComponent
		/// puts it on the up button.
		/// </summary>
		private static readonly Image m_toolStripShiftImageUp = (Image)resources.GetObject("shiftButtonUp.Image");
		private static readonly Image m_toolStripShiftImageLeft = ImageResources.IndentImageLeft;

		/// <summary>
		/// The order matters: InitializeComponent must create the strip items before their events
		/// are wired, and the events are wired before Checked and Text are set, so those
		/// assignments already run the handlers.
		/// </summary>
		public VirtualTreeEx()
			: base()
		{
			// Both resource names are registered, so CreateCellWidget draws cells in those columns
			// as progress bars.
			AddProgressColumn(CommonResources.ProgressBarColumn1);
			AddProgressColumn(CommonResources.ProgressBarColumn2);

            // Starts empty, so isHighlightingColumn returns false until a caller adds column
            // names.
            HighlightColumns = new List<string>() ;

			// Alpha is 0, so the unfocused selection back color is fully transparent.
			this.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.FromArgb(0, 228, 228, 228);
			this.StyleTemplate = StyleTemplate.Default2007Blue;
            // Creates m_toolStrip and its four items; every later line in this constructor uses
            // them.
            InitializeComponent();

            // The strip goes into the top panel of the tree's own container, which
            // updateIndentParametersFunction later puts around the tree.
            m_toolStrip.Name = "CommonFunctionToolStripIndent";
            //
            m_toolStripContainer.TopToolStripPanel.Controls.Add(m_toolStrip);
            //
            m_toolStripShiftButtonDown.Click += new EventHandler(toolStripShiftButtonDown_Click);
            // Each handler changes MinLevel or the auto mode, and these feed IndentOffset.
            m_toolStripShiftButtonUp.Click += new EventHandler(toolStripShiftButtonUp_Click);
            // From now on every text change parses the value into MinLevel and clamps the text
            // again.
            m_toolStripTextBox.TextChanged += new EventHandler(m_toolStripTextBox_TextChanged);
            // Checked starts false, so setting it true below raises this handler, which sets
            // AllowAutoScrollMainColumn and disables both shift buttons.
            m_toolStripButtonAuto.CheckedChanged += new EventHandler(m_toolStripButtonActivate_CheckedChanged);
            //
            m_toolStripButtonAuto.CheckOnClick = true;
            // Auto mode starts on: OnPaint then derives MinLevel from the visible rows instead of
            // the text box.
            m_toolStripButtonAuto.Checked = true;
            //
            AllowAutoScrollMainColumn = true;
            //
            m_toolStripTextBox.Text = "0";
            //
            ShowIndentIndication = false;
            // ShowIndentIndication is already false here, so the setter above only disables the
            // strip; disabling it again keeps the strip off until a main column is set.
            m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            //
            m_toolStrip.Enabled = false;
            //
        }

        /// <summary>
        /// Clears the selection cache without an update.
        /// </summary>
        public void ClearSelectionCache()
        {
            // With the cache empty, the next OnSelectionChanged counts any non-empty selection as
            // a change and raises it.
            m_previousSelectedItems.Clear();
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // The context menu, cell handler and binding reference are dropped before disposal so
            // the tree keeps no link to them.
            ContextMenuStrip = null;
            CellDataHandler = null;
            m_dataBindingManager = null;
            try
            {
                this.BeginInit();
                DataSource = null;
                this.EndInit();
            }
            catch
            {
            }
            // Exceptions from clearing DataSource are swallowed above, so the tree is disposed
            // either way.
            base.Dispose(true); 
        }

        /// <summary>
        /// Selects all the rows in the tree
        /// </summary>
        public override void SelectAllRows()
        {
            bool success = AllowSelectionChange(null, null, SelectionChange.SelectAll);
            base.SelectAllRows();
        }

        /// <summary>
        /// GetCellData handler that the tree keeps; Destroy sets it to null.
        /// </summary>
        public GetCellDataHandler CellDataHandler
        {
            get
            {
                return m_cellDataHandler;
            }
            set
            {
                m_cellDataHandler = value;
                // Removing before adding means assigning the same handler twice leaves it attached
                // only once.
                this.GetCellData -= value;
                this.GetCellData += value;
            }
        }

        public event RowEventHandler RowExpand;
        /// <summary>Raised after a cell's data is read, so a handler can set the cell's tooltip.</summary>
        public event GetCellDataHandler GetToolTipCellData;

        /// <summary>Scrolls the row of an item into view.</summary>
        public void EnsureItemVisible(object item)
        {
            // A null result from FindRow, when the item has no row, makes this do nothing.
            this.FindRow(item)?.EnsureVisible();
        }

        public string HighlightText
        {
            get { return m_highLightText; }
            set { m_highLightText = value; }
        }

        public bool UseHierachicSelection
        {
            get { return m_useHierachicSelection; }
            set { m_useHierachicSelection = value; }
        }

        /// <summary>Whether a search for a row also looks into the branches that are not expanded.</summary>
        public bool DeepSearchForFindRow { get; set; } = true;
        
        /// <summary>
        /// Nesting counter: while it is above zero, OnSelectionChanged returns early and the
        /// SelectedItems setter ignores new values, so every call needs a matching
        /// ResumeSelectionUpdates.
        /// </summary>
        public void SuspendSelectionUpdates()
        {
            this.m_suspendselectionUpdatesCounter++;
        }

        /// <summary>
        /// Only decrements; nothing is raised here, so a caller that wants the pending change
        /// reported calls OnSelectionChanged itself, as BindDataSource does.
        /// </summary>
        public void ResumeSelectionUpdates()
        {
            this.m_suspendselectionUpdatesCounter--;
        }

        public ToolStrip ToolStripFunctionShift
        {
            get
            {
                return m_toolStrip;
            }
        }

        // The column that contains the + or - button.
        public override Column MainColumn
        {
            // Kept in m_indentColumn as well as in the base.
            get { return m_indentColumn; }
            set 
            {
                // A null column hides the indent strip and any other column shows it; both
                // assignments are ignored while EnableIndentIndication is false.
                if (value == null)
                {
                    ShowIndentIndication = false;
                }
                else
                {
                    ShowIndentIndication = true;
                }
                m_indentColumn = value; 
                base.MainColumn = value; 
            }
        }

        //
        public bool AllowAutoScrollMainColumn
        {
            get
            {
                return m_allowAutoScrollMainColumn;
            }
            set
            {
                m_allowAutoScrollMainColumn = value;
            }
        }

        public bool EnableIndentIndication
        {
            get { return m_enableIndentIndication; }
            set { m_enableIndentIndication = value; }
        }

        public bool ShowIndentIndication
        {
            get { return m_showIndentIndication; }
            set
            {
                // While EnableIndentIndication is false, neither the flag nor the strip changes.
                if (!EnableIndentIndication)
                    return;
                //
                if (value == m_showIndentIndication)
                {
                    // Setting false again still disables the strip, which the constructor relies
                    // on because the field already starts false.
                    if (!value)
                        disableIndentToolStrip();
                    return;
                }
                //
                m_showIndentIndication = value;
                // Turning it on moves the tree into a ToolStripContainer through
                // updateIndentParametersFunction; turning it off only disables the strip, and the
                // tree stays where it is.
                if (m_showIndentIndication)
                    updateIndentParametersFunction();
                else
                    disableIndentToolStrip();
            }
        }
        
        //
        [System.ComponentModel.DesignerSerializationVisibility
        (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public List<string> HighlightColumns
        {
            get
            {
                return m_highlightColumns;
            }
            set
            {
                m_highlightColumns = value;
            }
        }
        //
        [System.ComponentModel.DesignerSerializationVisibility
        (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Column HotColumn
        {
            get
            {
                // Null when the mouse is over no widget or over one that is not a cell.
                CellWidget cw = this.HotWidget as CellWidget;
                if (cw == null)
                    return null;
                return cw.Column;
            }
        }
        //
        protected override bool ProcessCmdKey(ref Message msg, Keys keys)
        {
            // Cleared on every command key so a flag left from an earlier key cannot swallow the
            // next OnKeyDown.
            m_keyDownRaised = false;
            // For message 256 the key goes through OnKeyDown right away, so context-menu shortcuts
            // run before the base treats the key as a command key.
            if (msg.Msg == 256)
            {
                KeyEventArgs ke = new KeyEventArgs(keys);
                this.OnKeyDown(ke);
                if (ke.Handled)
                    return true;
                // The key was raised but not handled, so the flag makes the later OnKeyDown for
                // the same key return at once instead of running the shortcut search twice.
                m_keyDownRaised = true;
            }
            // 
            return base.ProcessCmdKey(ref msg, keys);
        }
        //
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The key was already passed to OnKeyDown from ProcessCmdKey.
            if (m_keyDownRaised)
            {
                // Clearing the flag lets the next key go through normally.
                m_keyDownRaised = false;
                return;
            }
            // The base runs first; shortcut matching below runs only when a context menu is set.
            base.OnKeyDown(e);
            //
            if (this.ContextMenuStrip == null)
                return;
            // 
            Keys keys = e.KeyCode;
            //
            if (e.Control)
                keys |= Keys.Control;
            // Modifiers are merged into one Keys value so it can be compared with ShortcutKeys;
            // for example Ctrl+C becomes Keys.C | Keys.Control.
            if (e.Shift)
                keys |= Keys.Shift;
            if (e.Alt)
                keys |= Keys.Alt;
            //
            object tag = ContextMenuStrip.Tag;
            //
            ContextMenuStrip.Tag = this;
            // While the click runs, Tag points at this tree so menu handlers can tell which
            // control sent them; the earlier Tag is put back after the loop.
            try
            {
                // Nested items are searched too; the first item whose shortcut equals the key wins
                // and the search stops, and errors from the click itself are ignored.
                foreach (ToolStripMenuItem tsmi in FlatItemList(this.ContextMenuStrip.Items))
                {
                    if (tsmi.ShortcutKeys == keys)
                    {
                        try
                        {
                            // Even if the click throws, the key counts as handled, so it does not
                            // go further.
                            tsmi.PerformClick();
                        }
                        catch (Exception ex)
                        {
                        }
                        e.Handled = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // 
            ContextMenuStrip.Tag = tag;
        }
        //
        private List<ToolStripMenuItem> FlatItemList(ToolStripItemCollection m)
        {
            // Depth-first list: each menu item comes before its drop-down items, and separators
            // and other non-menu items are left out.
            List<ToolStripMenuItem> fl = new List<ToolStripMenuItem>();
            foreach (ToolStripItem tsi in m)
            {
                var tsmi = tsi as ToolStripMenuItem;
                if (tsmi != null)
                {
                    fl.Add(tsmi);
                    if (tsmi.HasDropDownItems)
                        fl.AddRange(FlatItemList(tsmi.DropDownItems));
                }
            }
            return fl;
        }
        //
        public override ContextMenuStrip ContextMenuStrip
        {
            get 
            {
                return base.ContextMenuStrip;
            }
            set
            {
                base.ContextMenuStrip = value; 
            }
        }
        //
        protected override void OnParentChanged(EventArgs e)
        {
            // Only acts while the indent strip is shown; otherwise the base handler simply runs.
            try
            {
                // 
                if (ShowIndentIndication)
                {
                    // 
                    if (updateIndentParametersSuspended)
                    {
                        // The tree is being moved into the container's content panel by
                        // updateIndentParametersFunction, so only the base runs for this
                        // reparenting.
                        base.OnParentChanged(e);
                        return;
                    }
                    //
                    if (this.Parent != null)
                    {
                        // When the parent is not the container's content panel,
                        // the tree is moved into the content panel.
                        if (this.Parent != m_toolStripContainer.ContentPanel)
                        {
                            // A new parent outside the content panel makes the tree wrap itself in
                            // the container again, which reparents it once more under the
                            // suspended flag.
                            updateIndentParametersFunction();
                            base.OnParentChanged(e);
                            return;
                        }
                    }
                    // 
                    if (this.Parent == m_toolStripContainer.ContentPanel)
                    {
                        // 
                        base.OnParentChanged(e);
                        return;
                    }
                    // 
                    if (m_toolStripContainer.Parent != this.Parent)
                    {
                        // Only reached when the tree has no parent, which gives the container the
                        // same parent, so removing the tree also takes the container out.
                        m_toolStripContainer.Parent = this.Parent;
                    }
                }
                // Exceptions are written to Trace and not rethrown, so a failed move does not stop
                // the parent change.
                base.OnParentChanged(e);
            }
            catch (Exception ex)
            {
                // 
                Trace.WriteLine(ex);
            }
        }
        //
        protected override void OnSizeChanged(EventArgs e)
        {
            // Setting Height below raises SizeChanged again; m_changingHeight makes that nested
            // call return without reaching the base.
            try
            {
                // 
                if (m_changingHeight)
                    return;
                // 
                if (this.EnableIndentIndication && this.m_oldToolStripContainerCreated)
                {
                    //
                    m_changingHeight = true;
                    //
                    this.Height = this.Height - 9;
                    // Once a container exists, each outside resize takes 9 pixels off the height,
                    // so a resize to 300 leaves the tree 291 high.
                    m_changingHeight = false;
                    // 
                }
                // The base handler sees the outer resize only after the height has been reduced.
                base.OnSizeChanged(e);
            }
            catch (Exception ex)
            {
                // 
                Trace.WriteLine(ex);
            }
        }
        //
        private void updateIndentParametersFunction()
        {
            // Without a parent there is nowhere to put the container, so the strip stays disabled.
            if (this.Parent == null)
                return;
            //
            m_toolStrip.Enabled = true;
            //
            if (indentIndicationInOtherOrder())
                return;
            // 
            if (m_toolStripContainer.ContentPanel.Controls.Contains(this))
            {
                //
                if (!this.TurnOffIndentationIndication)
                {
                    // The tree is already inside its container, so only the strip needs showing.
                    m_toolStrip.Visible = true;
                    return;
                }
            }
            //  
            if (this.Parent == null)
                return;
            // 
            m_toolStripContainer.Dock = DockStyle.Fill;
            // The container takes the tree's place in the parent and fills it; the tree is then
            // added into the content panel.
            m_toolStripContainer.Parent = this.Parent;
            // 
            updateIndentParametersSuspended = true;
            //
            m_toolStripContainer.ContentPanel.Controls.Add(this);
            //
            updateIndentParametersSuspended = false;
            //
            m_oldToolStripContainerCreated = true;
        }
        //
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Several trees can share one container; only the tree that becomes visible keeps its
            // strip showing.
            base.OnVisibleChanged(e);
            // 
            if (this.Visible)
            {
                // Hides the strips of the other trees before this one decides on its own.
                resetIndentControlVisibility();
                if (this.ShowIndentIndication && !this.TurnOffIndentationIndication)
                    m_toolStrip.Visible = true;
                else
                    m_toolStrip.Visible = false;
            }
            else
                m_toolStrip.Visible = false;
            // 
        }
        //
        private void resetIndentControlVisibility()
        {
            // Every other VirtualTreeEx in the shared content panel has its strip hidden; other
            // controls are left alone.
            foreach (Control c in m_toolStripContainer.ContentPanel.Controls)
            {
                VirtualTreeEx vte = c as VirtualTreeEx;
                if (vte != null && vte != this)
                {
                    vte.ToolStripFunctionShift.Visible = false;
                }
            }
        }
        //
        private bool indentIndicationInOtherOrder()
        {
            //
            Control c = this.Parent;
            // Walks from the parent to the top and stops at the first control of exactly type
            // ToolStripContentPanel whose parent is a ToolStripContainer; derived panel types do
            // not count.
            while (c != null)
            {
                // When found, that container replaces m_toolStripContainer and the strip moves
                // into its top panel, so the tree is not wrapped a second time.
                if (c.GetType() == typeof(ToolStripContentPanel))
                {
                    m_toolStripContainer = c.Parent as ToolStripContainer;
                    if (m_toolStripContainer != null)
                    {
                        resetIndentControlVisibility();
                        m_toolStripContainer.TopToolStripPanel.Controls.Add(m_toolStrip);

                        // Zero margin and padding keep the strip flush with any other strips in
                        // that top panel.
                        m_toolStrip.Margin = new Padding(0, 0, 0, 0);
                        m_toolStrip.Padding = new Padding(0, 0, 0, 0);

                        return true;
                    }
                }
                //
                c = c.Parent;
                // 
            }
            return false;
        }
        /// <summary>
        /// Resets the indentation value.
        /// </summary>
        public void ResetIndent()
        {
            // Setting the text raises TextChanged, which parses it back into MinLevel 0.
            this.IndentOffset = 0;
            m_toolStripTextBox.Text = "0";
        }
        //
        void updateIndentControlVisibility()
        {
            //
            if (this.m_toolStripButtonAuto.Checked)
            {
                // In auto mode OnPaint drives MinLevel, so the manual shift buttons are disabled.
                m_toolStripShiftButtonUp.Enabled = m_toolStripShiftButtonDown.Enabled = false;
            }
            else
            {
                // 
                int tVal = 0;
                // 
                if (!int.TryParse(m_toolStripTextBox.Text, out tVal))
                    return;
                //
                int minLevelVisible = 0, maxLevelVisible = 0;
                // Text that does not parse leaves the buttons and text as they are.
                getVisibleMininumAndMaximumLevel(out minLevelVisible, out maxLevelVisible);
                //
                if (tVal <= 0)
                {
                    // Negative entries are clamped to 0.
                    tVal = 0;
                }
                //
                if (tVal > maxLevelVisible)
                {
                    // Levels above the deepest visible row are clamped down to it; for example
                    // text 7 with a deepest visible level of 4 becomes 4, down stays enabled and
                    // up is disabled.
                    tVal = maxLevelVisible;
                }
                //
                if (tVal >= 0 && tVal <= maxLevelVisible)
                {
                    // Down works only above level 0 and up only below the deepest visible level.
                    m_toolStripShiftButtonDown.Enabled = tVal > 0;
                    m_toolStripShiftButtonUp.Enabled = tVal < maxLevelVisible;
                    m_toolStripTextBox.Text = tVal.ToString();
                }
                else
                {
                    // With no rows in view the maximum stays Int32.MinValue, the value falls
                    // outside the range, and the text shows MinLevel instead.
                    m_toolStripTextBox.Text = this.MinLevel.ToString();
                }
            }
        }
        //
        private void disableIndentToolStrip()
        {

            // Only disables the strip; its visibility is set by OnVisibleChanged and
            // TurnOffIndentationIndication.
            this.m_toolStrip.Enabled = false;

        }
        //
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        //
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
        }
        // -----------------------------------
        private Font scaleFont(Font f)
        {
            // 
            updateDpiFactor();
            // 
            return new Font(f.FontFamily, (f.Size * (float)ScaleFactor), f.Style);
        }
        //
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The value set here is stored in m_tskFont; ScaleTree only scales fonts and
                // columns once that field is non-null.
                Font mainFont = value;
                m_tskFont = mainFont;

                base.Font = value;
            }
        }
        //
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The shared DPI factor is read again each time a handle is made, so row and header
            // heights follow the current screen.
            updateDpiFactor();
        }
        //
        public override int RowHeight
        {
            get
            {
                // The getter scales, the setter stores the unscaled value; for example 18 at
                // ScaleFactor 1.0 on a 144 DPI screen, factor 1.5, gives 27.
                return (int)(m_unscaledRowHeight * ScaleFactor * dpiFactor);
            }
            set
            {
                m_unscaledRowHeight = value;
                base.RowHeight = value;
            }
        }
        //
        public override int HeaderHeight
        {
            get
            {
                // Scaled the same way as RowHeight.
                return (int)(m_unscaledHeaderHeight * ScaleFactor * dpiFactor);
            }
            set
            {
                m_unscaledHeaderHeight = value;
                base.HeaderHeight = value;
            }
        }
        //
        public void ScaleTree(float scaleFactor)
        {
            // ScaleFactor is stored first so RowHeight, HeaderHeight and scaleFont read the new
            // value.
            ScaleFactor = scaleFactor;
            // 
            if (m_tskFont == null)
            {
                // No font was ever set through Font, so only the row data is refreshed and fonts
                // and columns keep their size.
                UpdateRowData();
                return;
            }
            Font = scaleFont(Font);
            // 
            // First store the current values to be scaled again.
            foreach (Column c in this.Columns)
            {
                // Columns that are zero wide are not recorded.
                if (c.Width == 0)
                    continue;
                //
                if (m_columnsUnscaled.Find(delegate (Column ocw) { return ocw.Name == c.Name; }) == null)
                {
                    // A width is recorded only the first time a column name is seen, so later
                    // calls scale from that width and not from one already scaled: 100 becomes 125
                    // at 1.25 and 150 at 1.5.
                    m_columnsUnscaled.Add(new Column() { Name = c.Name, Width = c.Width });
                }
            }
            //
            // Second, scale the columns again.
            foreach (Column c in this.Columns)
            {
                // A column with no recorded width counts as 0 wide.
                int oldWidth = (m_columnsUnscaled.Find(delegate (Column ocw) { return ocw.Name == c.Name; }))?.Width ?? 0;
                // The product is truncated when cast to int.
                c.Width = (int)(((double)oldWidth) * ((double)scaleFactor));
            }
            // Rebuilds and repaints the rows through the UpdateRows override.
            UpdateRows();
        }
        //
        private static void updateDpiFactor()
        {
            // A Graphics for the whole screen; it is disposed in the finally block even if DpiY
            // throws.
            Graphics g = Graphics.FromHwnd(System.IntPtr.Zero);
            try
            {
                // DpiY is a float, so this divides as a float: 120 DPI gives 1.25.
                dpiFactor = g.DpiY / 96;
            }
            finally
            {
                g.Dispose();
            }
        }
        //
        public void AddProgressColumn(string columnName)
        {
            // A name added twice stays a single entry.
            m_progressColumns[columnName] = true;
        }
        //
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            //
            var b = false;
            //
            if (m_progressColumns.TryGetValue(column.Name, out b))
            {
                // Registered names give progress-bar cells, and so does any name ending with the
                // ProgressBarColumn resource; all other columns use the base widget.
                return new CustomProgressCellWidget(rowWidget, column);
            }
            // 
            else if (column.Name.EndsWith(CommonResources.ProgressBarColumn))
            {
                return new CustomProgressCellWidget(rowWidget, column);
            }
            //
            return base.CreateCellWidget(rowWidget, column);
        }
        //
        public bool KeepSelection
        {
            get
            {
                return this.m_keepSelection;
            }
            set
            {
                this.m_keepSelection = value;
            }
        }
        //
        public override Row FocusRow
        {
            get
            {
                return base.FocusRow;
            }
            set
            {
                // A row becomes the focus row only if it is already selected; null is ignored
                // while SelectedRows exists, and only a null SelectedRows clears the focus.
                if (this.SelectedRows != null)
                {
                    if (value != null)
                    {
                        if (this.SelectedRows.Contains(value))
                            base.FocusRow = value;
                    }
                }
                else
                    base.FocusRow = null;
            }
        }
        /// <summary>
        /// Called to update the data displayed in the tree
        /// </summary>
        protected override void BindDataSource()
        {
            // This suspend pairs with the resume in the finally block, so selection events stay
            // held even if binding throws.
            try
            {
                //
                this.SuspendSelectionUpdates();

            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
            // 
            try
            {
                // 
                var m_selectedRows = new List<IList>();
                // Rows are remembered by their Path, since the Row objects are rebuilt by
                // base.BindDataSource.
                IList m_focusRow = null;
                if (this.KeepSelection)
                {
                    //
                    foreach (Row row in SelectedRows)
                    {
                        // Paths are taken before binding.
                        m_selectedRows.Add(row.Path);
                    }
                    // 
                    if (this.FocusRow != null)
                        m_focusRow = this.FocusRow.Path;
                }
                // 
                base.BindDataSource();
                // 
                m_dataBindingManager = DataSource;
                // 
                if (this.KeepSelection)
                {
                    //
                    this.SuspendSelectionUpdates();
                    //
                    this.FocusRow = null;

                    // Restoring is done under a second suspend so setting Selected on each row
                    // raises nothing; paths without a row in the new data are skipped.
                    foreach (var iList in m_selectedRows)
                    {
                        var tmp_List = iList;
                        // 
                        Row row = this.FindRow(tmp_List);
                        if (row == null)
                            continue;
                        // 
                        row.Selected = true;
                    }
                    // 
                    Row fRow = this.FindRow(m_focusRow);
                    // The focus row is restored after the selection, because the FocusRow setter
                    // only accepts rows that are already selected.
                    if (fRow != null)
                        this.FocusRow = fRow;
                    // 
                    this.ResumeSelectionUpdates();
                }

                // 
                
                foreach (Column c in this.Columns)
                {
                    // Any column name containing "_SpeedTraceId" turns hierarchic selection on;
                    // nothing here turns it off.
                    if (c.Name.Contains("_SpeedTraceId")
                        || c.Name == "_SpeedTraceId_Level1_To_3"
                        || c.Name == "_SpeedTraceId_Level1_To_3_WithoutGroups")
                    {
                        this.UseHierachicSelection = true;
                    }
                    //  
                }
                //
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
            finally
            {
                // After the final resume the counter is back where it started, and one
                // OnSelectionChanged reports the whole selection change at once.
                try
                {
                    //
                    this.ResumeSelectionUpdates();
                    this.OnSelectionChanged();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }
        }
        //
        protected override void OnSelectionChanged()
        {
            //
            try
            {
                // 
                if (this.m_suspendselectionUpdatesCounter > 0)
                    return;
                // 
                bool noChange = false;
                //
                if (((m_previousSelectedItems == null) ? null : (int?)m_previousSelectedItems.Count) == ((this.SelectedItems == null) ? null : (int?)this.SelectedItems.Count))
                {
                    // The selection counts as unchanged when its size matches the cached list and
                    // every current item is in that list; for example cached {A,B} and current
                    // {B,A} raise nothing, while {A} and then {A,B} does.
                    if (this.SelectedItems != null)
                    {
                        foreach (object item in this.SelectedItems)
                        {
                            if (m_previousSelectedItems == null || !m_previousSelectedItems.Contains(item))
                            {
                                noChange = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Different counts always mark a change.
                    noChange = true;
                }
                //
                if (!noChange)
                    return;
                //
                Action<object> action = (x) =>
                {
                    // focused_OnSelectedItems is recorded by the SelectedItems setter, so focus is
                    // given back only if the tree had it when the selection was set.
                    if (SelectedItem != null)
                    {
                        if (this.focused_OnSelectedItems)
                            this.Focus();
                    }

                    // The new selection is cached before the event so the next call compares
                    // against it.
                    this.m_previousSelectedItems = this.SelectedItems;
                    try
                    {
                        // Errors from SelectionChanged handlers are swallowed, so the row repaint
                        // below still runs.
                        base.OnSelectionChanged();
                    }
                    catch
                    {
                    }
                    // Repaints so OnGetCellData can tint rows for the new parent selection.
                    this.UpdateRowData();
                };
                if (this.InvokeRequired)
                {
                    // Invoke blocks until the UI thread has run the action, so the cache and the
                    // event stay on the control's own thread.
                    this.Invoke(action, new object[] { null });
                }
                else
                {
                    action(null);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }
        //
        public override IList SelectedItems
        {
            get
            {
                return base.SelectedItems;
            }
            set
            {
                focused_OnSelectedItems = this.Focused;
                // 
                if (this.m_suspendselectionUpdatesCounter > 0)
                    return;
                // 
                base.SelectedItems = value ?? new ArrayList();
            }
        }
        //
        protected override void OnGetCellData(Row row, Column column, CellData cellData)
        {
            try
            {
                // The column's styles are reused as the starting point for every cell.
                cellData.EvenStyle = column.CellEvenStyle;
                cellData.OddStyle = column.CellOddStyle;
                //
                cellData.OddStyle.CompatibleTextRendering = false;
                cellData.EvenStyle.CompatibleTextRendering = false;
                //
                if (column == this.SortColumn)
                {
                    // Cells in the sort column get a tinted back color, but only if the column has
                    // a caption.
                    if (!string.IsNullOrEmpty(column.Caption))
                    {
                        var sd = new StyleDelta();
                        sd.BackColor = System.Drawing.Color.FromArgb(220, 240, 242);
                        ((Style)cellData.EvenStyle)?.RemoveHandlers();
                        // Handlers are removed from the old styles before they are replaced by
                        // derived ones.
                        cellData.OddStyle?.RemoveHandlers();
                        cellData.EvenStyle = new Style(cellData.EvenStyle, sd);
                        cellData.OddStyle = new Style(cellData.OddStyle, sd);
                    }
                }
                //
                base.OnGetCellData(row, column, cellData);
                // Raised after the base fills the cell, so GetToolTipCellData handlers see its
                // final value.
                GetToolTipCellData?.Invoke(this, new GetCellDataEventArgs(row, column, cellData));
                //
                bool isError = false;
                // An Error of "ERROR" or "FATAL" is matched exactly, case included.
                bool isFatal = false;
                // Cells whose Error is "ERROR" or "FATAL" lose their Format, and RTF values are
                // turned into plain text through the RichTextBox rtfToTextBox.
                if (cellData.Error == "ERROR")
                {
                    isError = true;
                }
                else if (cellData.Error == "FATAL")
                {
                    isFatal = true;
                }
                //
                if (isError || isFatal)
                {
                    // Without a Format the cell shows the value as is.
                    cellData.Format = null;
                    if (cellData.IsRichTextFormat)
                    {
                        // Both kinds use the shared rtfToTextBox; invalid RTF throws, and the
                        // catch block below absorbs it.
                        cellData.Value = isError ? RemoveRtfFromError(cellData.Value.ToString()) : RemoveRtfFromFatal(cellData.Value.ToString());
                    }
                }
                //
                object sValue = cellData.Value;
                //
                // Setting the ToolTip to the entire value if the ToolTip isn't already set and
                // we have a simple value (no icons).
                // 
                if (sValue != null)
                {
                    // Icon values get no tooltip; a tooltip already set by a handler is kept.
                    if (cellData.ToolTip == null && !(sValue is Icon))
                    {
                        // The literal RTF words \par and \b become line breaks in the tooltip
                        // text.
                        var cellValue = sValue.ToString().Replace(@"\par", Environment.NewLine).Replace(@"\b", Environment.NewLine);
                        //
                        if (cellData.IsRichTextFormat || string.IsNullOrEmpty(cellData.Format))
                            cellData.ToolTip = cellValue;
                        else
                            cellData.ToolTip = string.Format(cellData.Format, cellValue);
                    }
                    //
                    string highLightText = null;
                    // Asterisks at either end are trimmed, so "*bar*" is searched as "bar".
                    if (!String.IsNullOrEmpty(this.HighlightText))
                    {
                        highLightText = this.HighlightText.Trim('*');
                    }
                    //
                    if (!string.IsNullOrEmpty(highLightText)
                        && isHighlightingColumn(column))
                    {
                        //
                        string textValue = null;
                        // startIndex is where the search begins; in RTF it is moved past the first
                        // \plain so the formatting before it is not searched.
                        int startIndex = 0;
                        //
                        if (cellData.IsRichTextFormat) // We need to get the values that are displayed if they are in RTF format
                        {
                            // For RTF cells the raw RTF in Format is searched, with line breaks
                            // turned into \par.
                            if (cellData.Format != null)// The value is already in a Rtf String raw format
                                textValue = cellData.Format.Replace(Environment.NewLine, @"\par").Replace(Environment.NewLine, @"\b");

                            string reset = @"\plain";
                            // startIndex only moves when \plain is found after position 0.
                            if (textValue != null)
                                startIndex = textValue.IndexOf(reset, StringComparison.Ordinal);
                            // 
                            if (startIndex > 0) startIndex = startIndex + reset.Length;
                        }
                        else
                        {
                            // Plain cells are searched in the value's text.
                            textValue = sValue.ToString();
                        }
                        // 
                        // Now, find highlight text strings within the textValue string and assign highlight formating, while keeping the origial format
                        // but adding the highlight format. Do this for every appearance of the highlight text.
                        // 
                        int highLightTextLength = 0;
                        // This first call only tells whether there is any match; the loop below
                        // searches again from the same startIndex.
                        if (ListOfOverAllIndicesOf(textValue, highLightText, startIndex, cellData.IsRichTextFormat, ref highLightTextLength) >= 0) // x => match found
                        {
                            // We will reuse the original format and add highlight info for every occurence of the highlight text.
                            string newRtfString = "";
                            string rtfprefix = null;
                            if (!cellData.IsRichTextFormat)
                            {
                                // Plain text is wrapped in an RTF document of its own whose colour
                                // table holds one entry, which \highlight1 refers to.
                                rtfprefix = @"{\rtf1\ansi\deff0\fs18";// 
                                rtfprefix += @"{\colortbl ;\red255\green255\blue0;}"; //cb1 = highlight color yellow
                            }
                            // For RTF cells the prefix is null, which adds nothing, so the
                            // existing RTF is copied as it stands.
                            newRtfString += rtfprefix;
                            //
                            int restartIndex = 0;
                            // Each pass copies the text from restartIndex up to the next match,
                            // then the match wrapped in a highlight group, and moves on to the end
                            // of the match.
                            do
                            {
                                // 
                                startIndex = ListOfOverAllIndicesOf(textValue, highLightText, startIndex, cellData.IsRichTextFormat, ref highLightTextLength);
                                // After the last match, the rest of the text is appended and the
                                // loop ends.
                                if (startIndex < 0)
                                {
                                    // No string match => attach the last part of the string that was not evaluated, then end.
                                    if (textValue.Length > restartIndex)
                                    {
                                        // For plain text "Foo bar" and "bar" the result is the
                                        // prefix, "Foo ", a highlight1 group around "bar", then
                                        // the closing brace added after the loop.
                                        var rTextValue2 = textValue.Substring(restartIndex);
                                        if (cellData.IsRichTextFormat)
                                        {
                                            if (rTextValue2.StartsWith(@"\"))
                                            {
                                                // In RTF text, a segment that starts with a
                                                // backslash gets another backslash in front.
                                                rTextValue2 = @"\" + rTextValue2;
                                            }
                                        }
                                        //
                                        newRtfString += cellData.IsRichTextFormat ? rTextValue2 : escapeRtf(rTextValue2); // Attach the last match end to the end of the textValue
                                    }
                                    break; // Get out
                                }
                                // 
                                string tTextValue1 = textValue.Substring(restartIndex, startIndex - restartIndex);
                                // The same extra backslash is added to the segment before a match.
                                if (cellData.IsRichTextFormat)
                                {
                                    if (tTextValue1.StartsWith(@"\"))
                                    {
                                        tTextValue1 = @"\" + tTextValue1;
                                    }
                                }

                                // Plain segments go through escapeRtf, so backslashes and braces
                                // in the value show as text.
                                newRtfString += cellData.IsRichTextFormat ? tTextValue1 : escapeRtf(tTextValue1); // This is the part of the string before the match that is newly added
                                // 
                                if (textValue.Length >= startIndex + highLightTextLength)
                                {
                                    // new highlight coloring here
                                    var textToReplace = textValue.Substring(startIndex, highLightTextLength);
                                    // A leading "~" is dropped from the highlighted part.
                                    if(textToReplace.StartsWith("~"))
                                    {
                                        textToReplace = textToReplace.Substring(1);
                                    }
                                    // The highlighted part is added only if it lies inside the
                                    // text.
                                    newRtfString += @"{\highlight1 " + (cellData.IsRichTextFormat ? textToReplace : escapeRtf(textToReplace)) + "}";
                                }
                                // Both indices move past the match; the loop ends when a search
                                // fails or startIndex is not above 0.
                                restartIndex = startIndex + highLightTextLength;
                                //
								startIndex = startIndex + highLightTextLength;
							} while (startIndex > 0);
                            //
                            //
                            if (cellData != null)
                            {
                                // The group opened by the plain-text prefix is closed here.
                                if (!cellData.IsRichTextFormat)
                                    newRtfString += "}";
                                //
                                cellData.IsRichTextFormat = true;
                                // The cell is now drawn as RTF from Format, so its highlighted
                                // look replaces the original formatting of plain cells.
                                cellData.Format = newRtfString;
                            }
                        }
                    }
                }
                //
                if (cellData.ToolTip != null)
                {
                    if (cellData.ToolTip.Length > 1024)
                    {
                        // Tooltips longer than 1024 characters are cut to the first 1024.
                        cellData.ToolTip = cellData.ToolTip.Substring(0, 1024); 
                    }
                }
                // 
                if (!(VirtualTreeEx.MarkChildren))
                {
                    // The remaining steps tint child rows; they are skipped when tinting is off,
                    // when more than one row is selected, for direct children of the root, for
                    // unnamed columns and while hierarchic selection is off.
                    return;
                }
                // 
                if (this.SelectedRows.Count > 1)
                {
                    return;
                }
                if (row.ParentRow == RootRow)
                {
                    return;
                }
                // 
                if (column.Name == null)
                {
                    return;
                }
                //
                if (!this.UseHierachicSelection)
                {
                    return;
                }

                // 
                if (column.Name.Contains("_SpeedTraceId")
                    || (column.Name == "_SpeedTraceId_Level1_To_3")
                    || (column.Name == "_SpeedTraceId_Level1_To_3_WithoutGroups")
                    )
                {
                    //
                    var evenCellData = new Style(cellData.EvenStyle);
                    // In columns whose names contain "_SpeedTraceId", children of a selected
                    // parent use the highlight color and all other rows there use light gray.
                    var oddCellData = new Style(cellData.OddStyle);
                    //
                    Color bcolor = this.SelectedRow != null && row.ParentRow.Selected ? SystemColors.Highlight : Color.LightGray;
                    evenCellData.BackColor = bcolor;
                    oddCellData.BackColor = bcolor;
                    //
                    cellData.EvenStyle?.RemoveHandlers();
                    cellData.OddStyle?.RemoveHandlers();
                    cellData.EvenStyle = evenCellData;
                    cellData.OddStyle = oddCellData;
                }
                else if (column == MainColumn)
                {
                    if (this.SelectedRow != null)
                    {
                        if (row.ParentRow != null)
                        {
                            if (row.ParentRow.Selected)
                            {
                                //
                                var evenCellData = new Style(cellData.EvenStyle);
                                var oddCellData = new Style(cellData.OddStyle);
                                //
                                Color bcolor = Color.FromArgb(250, 250, 250);
                                evenCellData.BackColor = bcolor;
                                oddCellData.BackColor = bcolor;
                                //
                                cellData.EvenStyle?.RemoveHandlers();
                                cellData.OddStyle?.RemoveHandlers();
                                cellData.EvenStyle = evenCellData;
                                cellData.OddStyle = oddCellData;

                            }
                        }
                    }
                }
            }
            catch
            {
				//
            }
            finally
            {
                // Ensure that the styles have a font.
                if (cellData.EvenStyle.Font == null) cellData.EvenStyle.Font = this.Font;
                // The font is filled in even after an exception, so cells never draw with a style
                // that has no font.
                if (cellData.OddStyle.Font == null) cellData.OddStyle.Font = this.Font;
                if (this.RowSelectedStyle.Font == null) this.RowSelectedStyle.Font = this.Font;
                if (this.RowSelectedUnfocusedStyle.Font == null) this.RowSelectedUnfocusedStyle.Font = this.Font;
            }
        }
        //
        public bool IsHighlightingActive
        {
            get { return m_highlightingActive; }
            set { m_highlightingActive = value; }
        }
        //
        private bool isHighlightingColumn(Column col)
        {
            // Highlighting needs the global switch on and the column's name in HighlightColumns;
            // an empty or null list highlights nothing.
            if (!this.IsHighlightingActive)
                return false;
            // 
            if (this.HighlightColumns == null || this.HighlightColumns.Count == 0)
                return false;
            // 
            if (this.HighlightColumns.Contains(col.Name))
                return true;
            //
            return false;
        }
        
        // Returns -1 if no match can be found. Also sets highLightLength variable to the length of the match.
        // If the string to be searched has RTF tags in it, escape characters do not count as occurences of their respective characters in the display text.
        private static int ListOfOverAllIndicesOf(string sourceString, string matchString, int startIndex, bool containsRtf, ref int highLightLength)
        {
            // Returns the index where matchString starts at or after startIndex, or -1;
            // highLightLength is set to the number of source characters the match spans, used as
            // the length of the highlighted substring.
            highLightLength = 0;
            //
            int idx = startIndex;
            // A negative start is treated as 0, and a start at or past the end gives -1 at once.
            if (idx < 0)
                idx = 0;
            //
            if (idx >= sourceString.Length)
                return -1;
            //
            int currentMatchIndex = 0;
            // firstCharIndex counts how many characters of matchString have matched so far.
            int firstCharIndex = 0;
            // In RTF mode this first loop only moves idx past the first space at or after the
            // start; if the string ends before one is found, -1 is returned.
            bool lastCharBufferSet = true;
            //
            if (containsRtf)
            {
                // We need to pay attention to any escape characters in the string.
                while (lastCharBufferSet)
                {
                    int currentChar = sourceString[idx];
                    // OR-ing with 32 folds ASCII upper case onto lower case, so "Bar" matches
                    // "bar".
                    int currentCharLower = currentChar | 32;
                    int lastChar = 0;
                    if (idx + 1 < sourceString.Length)
                        lastChar = sourceString[idx + 1];
                    //
                    if (!lastCharBufferSet)
                        if (currentCharLower == (matchString[0] | 32))
                            break;
                    // idx moves on before the space test, so the search begins at the character
                    // after the space.
                    idx++;
                    if (idx >= sourceString.Length) // end of string
                        return -1;
                    //
                    if (!lastCharBufferSet)
                    {
                        if (matchIsOnPositionInRichText(currentChar, lastChar))
                            lastCharBufferSet = true;
                    }
                    else
                    {
                        // We identifiy escape characters and white space before a possible match begins.
                        if (currentChar == 32) // i.e. whitespace
                            lastCharBufferSet = false;
                    }
                }
            }
            //
            lastCharBufferSet = false;
            //
            // Now we traverse through the string, looking for a sub string match
            //
            currentMatchIndex = idx;
            // A match that begins right at idx keeps idx as its start; after a mismatch the start
            // is -1 and is set at the next matching character.
            firstCharIndex = 0;
            highLightLength = 0;
            //
            int firstCharBufferIndex = 0;
            // Each pass adds one to highLightLength, and a mismatch resets it to 0, so a completed
            // match reports its span; for "Foo bar" and "bar" the result is 4 with length 3.
            while (true)
            {
                highLightLength += 1;
                // 
                if (idx >= sourceString.Length)
                    return -1;
                // 
                int currentChar = sourceString[idx];
                int currentCharLower = currentChar | 32;
                int lastChar = 0;
                if (idx + 1 < sourceString.Length)
                    lastChar = sourceString[idx + 1];
                // 
                if (containsRtf)
                {
                    //We need to pay attention to any escape characters in the string.
                    if (!lastCharBufferSet)
                    {
                        // An RTF control word such as one beginning with c, f, h or b is stepped
                        // over until the next space instead of being compared.
                        if (matchIsOnPositionInRichText(currentChar, lastChar))
                        {
                            lastCharBufferSet = true;
                            firstCharBufferIndex = idx;
                            idx++;
                            continue;
                        }
                    }
                    else
                    {
                        // We identifiy escape characters and white space before a possible match begins.
                        if (currentChar == 32) // i.e. whitespace
                        {
                            // The space ends the control word; the match start, length and buffer
                            // index are cleared, but matched characters already counted in
                            // firstCharIndex are kept.
                            lastCharBufferSet = false;
                            //
                            // Reset from scratch since the full word didn't match
                            idx++;
                            currentMatchIndex = -1;
                            highLightLength = 0;
                            firstCharBufferIndex = -1;
                        }
                        // 
                        else
                        {
                            // Go on if we're not finished with the first buffer character
                            idx++;
                        }
                        // 
                        continue;
                    }
                }
                // 
                if (currentCharLower != (matchString[firstCharIndex] | 32)) // Faster char.ToLower()
                {
                    // In this case, the string doesn't match here, so we create a new starting point for another search in pass.
                    if (firstCharIndex == 0)
                        idx++;
                    //
                    firstCharIndex = 0;
                    // After a mismatch inside a partial match idx does not move, so the same
                    // character is tried again as a new first character; in "bbar" the second b
                    // starts the match at 1.
                    currentMatchIndex = -1;
                    highLightLength = 0;
                    firstCharBufferIndex = -1;
                }
                else
                {
                    // 
                    // We Found the start index and assign it to the FirstCharIndex
                    if (currentMatchIndex == -1)
                    {
                        // The start is the current character unless a control-word position is
                        // held in firstCharBufferIndex.
                        currentMatchIndex = (firstCharBufferIndex != -1) ? firstCharBufferIndex : idx;
                    }
                    //
                    firstCharIndex++;
                    idx++;
                    // Success is returned as soon as every character of matchString has matched in
                    // order.
                    if (firstCharIndex == matchString.Length)
                        // The full matching string has been found all characters in sequence and
                        // we can return the index information.
                        return currentMatchIndex;
                    // We're out of the string, so the last match turned out to be invalid
                    if (idx == sourceString.Length)
                        break;
                    //
                }
            }
            return -1;
        }
        //
        private static bool matchIsOnPositionInRichText(int currentChar, int lastChar)
        {

            // Returns true only for a code-92 character followed by c, f, h or b; these pairs are
            // the control words that ListOfOverAllIndicesOf skips.
            if (currentChar != 92) return false;// casting a char to an int will output the char value.
            switch (lastChar)
            {
                case (int)'c': return true;
                case (int)'f': return true;
                case (int)'h': return true;
                case (int)'b': return true;
                default: return false;
            }
        }
        //
        private static string escapeRtf(string text)
        {
            // Backslashes are doubled first, so the backslashes added before braces are not
            // doubled again; "a{b}" becomes "a\{b\}".
            return text.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
        }
        //
        private object RemoveRtfFromFatal(string sValue)
        {
            //
            return RemoveRtfFromError(sValue);
		}
		//
		private string RemoveRtfFromError(string sValue)
		{
			// 
			rtfToTextBox.Rtf = sValue;
			// One RichTextBox is reused for every cell; each call replaces its content.
			return rtfToTextBox.Text;
		}
		//
		private static void checkCellImage(Column col)
		{
			// A column that already has an image, or that has no caption, is left alone.
			if (col.Image != null) return;
			Image columnImage = null;
			if (string.IsNullOrEmpty(col.Caption)) return;
			//
			var caption = col.Caption.ToLower();
			//
			if (caption.Contains(@"memory"))
				columnImage = MemoryImage;
			else if (caption.Contains(@"cpu"))
				columnImage = ProcessorImage;
			// Captions are matched in lower case, and memory is tested before cpu, so "Memory CPU"
			// gets MemoryImage; a caption with neither keeps a null image.
			col.Image = columnImage;
		}
		//
		protected override void OnLayout(LayoutEventArgs e)
		{
			// Layout work runs on the UI thread: directly when already there, otherwise through
			// SafeInvoke; errors from the layout are swallowed.
			Action<object> action = (x) =>
			{
				try
				{
					//
					if (this.Parent != null)
						this.Parent.Padding = new Padding(6, 6, 6, 6);
					//
					if (this.Columns != null)
					{
						foreach (Column col in this.Columns)
						{
							//
							checkCellImage(col);
						}
					}
					//
					this.base_OnLayout(e);

					// 
					this.ExpandOnDoubleClick = false;
				}
				catch
				{
					// 
				}
			};
			// InvokeRequired is true when this is called from a thread other than the one that
			// made the handle.
			if (this.InvokeRequired)
				Pelreza.Common.Utility.SafeInvoke(this, action, null);
			else
				action(null);
		}

		/// <summary>
		/// The title of the column customization form.
		/// </summary>
		public string ColumnCustomizeFormTitle
		{
			get { return m_columnCustomizeFormTitle; }
			set { m_columnCustomizeFormTitle = value; }
		}

		/// <summary>
		/// Shows the column customization form.
		/// </summary>
		public override void ShowColumnCustomizeForm()
		{
			showColumnCustomizationForm(false);
		}

		public void UpdateColumnCustomizeForm()
		{
			// With no form made yet, nothing happens; a visible form is rebuilt and shown again,
			// and a hidden one is closed and replaced with a new one that is not shown.
			if (m_columnCustomizeForm != null)
			{
				if (m_columnCustomizeForm.Visible)
					showColumnCustomizationForm(true);
				else
				{
					m_columnCustomizeForm.Close();
					m_columnCustomizeForm = new ColumnCustomizeForm()
					{
						Text = this.ColumnCustomizeFormTitle,
						Tree = this,
						StartPosition = FormStartPosition.Manual,
						Owner = this.FindForm()
					};

					// The form's bottom right corner is lined up with the tree's bottom right
					// corner: with Right 800, Bottom 600 and a 300 by 400 form, the point is 500,
					// 200 before it is converted to screen coordinates.
					m_columnCustomizeForm.Location = m_columnCustomizeForm.Owner
						.PointToScreen(new Point(this.Right - m_columnCustomizeForm.Width, this.Bottom - m_columnCustomizeForm.Height));
				}
			}
		}
		// 
		private void showColumnCustomizationForm(bool forceRecreation)
		{
			// The form is made once and then reused unless forceRecreation asks for a new one.
			if (m_columnCustomizeForm == null || forceRecreation)
			{
				m_columnCustomizeForm?.Close();
				m_columnCustomizeForm = new ColumnCustomizeForm()
				{
					Text = this.ColumnCustomizeFormTitle,
					Tree = this,
					StartPosition = FormStartPosition.Manual,
					Owner = this.FindForm()
				};
				// Placed like in UpdateColumnCustomizeForm, at the tree's bottom right corner.
				m_columnCustomizeForm.Location = m_columnCustomizeForm.Owner
					.PointToScreen(new Point(this.Right - m_columnCustomizeForm.Width, this.Bottom - m_columnCustomizeForm.Height));
			}
			//
			m_columnCustomizeForm.Show();
		}
		/// <summary>
		/// Gets the reset to defaults context strip menu item.
		/// </summary>
		/// <value>The context menu reset to defaults.</value>
		public ToolStripMenuItem ContextMenuResetToDefaults
		{
			get;
			private set;
		}
		/// <summary>
		/// Creates the header context menu and adds the reset to defaults item.
		/// </summary>
		public override ContextMenuStrip CreateHeaderContextMenu(bool addToContainer)
		{
			// 
			var contextMenuStrip = base.CreateHeaderContextMenu(addToContainer);
			//
			createContextMenuSeparator(contextMenuStrip, "MenuSeparatorReset", addToContainer);
			//
			ContextMenuResetToDefaults = createContextMenuItem(contextMenuStrip, "MenuResetToDefaults", "Reset To Default Width",
																								null, addToContainer);
			// Clicks are forwarded to ContextMenuResetToDefaultsClick, so subscribers attach there
			// and not to the menu item itself.
			this.ContextMenuResetToDefaults.Click += (s, ev) => ContextMenuResetToDefaultsClick?.Invoke(s, ev);
			// The flag is read when the menu is built; a later change only affects menus built
			// after it.
			this.ContextMenuResetToDefaults.Enabled = this.ContextMenuResetToDefaultsEnabled;
			// 
			return contextMenuStrip;
		}
		//
		private ToolStripMenuItem createContextMenuItem(ContextMenuStrip cms, string name, string text, string iconResource, bool addToContainer)
		{
			// 
			System.Drawing.Icon icon = null;
			// The icon is loaded from the resources of the VirtualTree type, and a null resource
			// gives an item without an image.
			if (iconResource != null)
			{
				// 
				icon = new Icon(typeof(VirtualTree), iconResource);
			}
			//
			Image image = null;
			if (icon != null)
				image = icon.ToBitmap();
			//
			var tsmi = new ToolStripMenuItem(text, image);
			// The name is kept in Tag and also used when the item is added to the container.
			tsmi.Tag = name;
			//
			var  id = cms.Items.Add(tsmi);
			if (addToContainer)
				AddToContainer(tsmi, name);
			//
			return tsmi;
		}
		//
		private void createContextMenuSeparator(ContextMenuStrip cms, string name, bool addToContainer)
		{
			// 
			var tssp = new ToolStripSeparator();
			// The separator is placed before the reset item, which is added after it.
			var id = cms.Items.Add(tssp);

			// 
			if (addToContainer)
				AddToContainer(tssp, name);
		}
		/// <summary>
		/// Gets/Sets the Minimum Visible indent level.
		/// Controls Indenting
		/// </summary>
		public int MinLevel
		{
			get
			{
				return m_minLevel;
			}
			set
			{
				// Int32.MaxValue is ignored, but IndentOffset is computed again either way;
				// MinLevel 3 with IndentWidth 16 gives -48, which shifts rows left by three indent
				// steps.
				if (value < Int32.MaxValue)
					m_minLevel = value;
				//
				IndentOffset = -MinLevel * IndentWidth;
			}
		}
		/// <summary>
		/// Gets and Sets the even style of the virtual trees rows.
		/// </summary>
		public Style RowEvenStyleBackup
		{
			get
			{
				return m_rowEvenStyleBackup;
			}
			set
			{
				m_rowEvenStyleBackup = value;
			}
		}
		/// <summary>
		/// Gets and Sets the odd style of the virtual trees rows.
		/// </summary>
		public Style RowOddStyleBackup
		{
			get
			{
				return m_rowOddStyleBackup;
			}
			set
			{
				m_rowOddStyleBackup = value;
			}
		}
		/// <summary>
		/// Sets a bool value that indicates if the tree is enabled or disabled.
		/// </summary>
		public bool Enabled
		{
			// Setter only; a disabled tree paints its rows in the Control color and an enabled one
			// paints them white again.
			set
			{
				//
				base.Enabled = value;
				//
				if (!base.Enabled)
				{
					//
					this.RowStyle.BackColor = System.Drawing.SystemColors.Control;
					this.RowEvenStyle.BackColor = System.Drawing.SystemColors.Control;
					this.RowOddStyle.BackColor = System.Drawing.SystemColors.Control;
				}
				else
				{
					//
					this.RowEvenStyle.BackColor = m_unFocusedEvenColor;
					this.RowOddStyle.BackColor = m_unFocusedOddColor;
					//
					this.RowStyle.BackColor = Color.White;
				}
			}
		}
		/// <summary>
		/// Gets and Sets the bool value whether the reset to defaults is enabled (default should be <b>true</b>).
		/// </summary>
		public bool ContextMenuResetToDefaultsEnabled
		{
			get { return m_contextMenuResetToDefaults; }
			set { m_contextMenuResetToDefaults = value; }
		}
		/// <summary>
		/// Get/Set the default <see cref="Style"/> of the rows
		/// </summary>
		public Style DefaultRowStyle
		{
			get { return m_defaultRowStyle;}
			set { m_defaultRowStyle = value;}
		}
		public ToolStripButton AutoShiftActivateButton
		{
			get { return m_toolStripButtonAuto; }
			set { m_toolStripButtonAuto = value; }
		}
		public bool TurnOffIndentationIndication
		{
			get
			{
				return m_TurnOffIndentationIndication;
			}
			set
			{
				// The strip is shown or hidden at once only while the tree is visible; otherwise
				// OnVisibleChanged applies the setting later.
				m_TurnOffIndentationIndication = value;
				if (this.Visible)
				{
					m_toolStrip.Visible = !value;
				}
			}
		}
		//
		public event EventHandler ContextMenuResetToDefaultsClick;

		/// <summary>
		/// Indent parameters are computed again on every paint outside the designer; errors there
		/// are ignored so painting goes on.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				if (!base.DesignMode)
				{
					// Runs before base.OnPaint, so the new IndentOffset already applies to this
					// paint.
					updateIndentParameters();
				}
			}
			catch
			{
				// 
			}

			base.OnPaint(e);
		}
		//
		private void updateIndentParameters()
		{
			//
			if (!this.AllowAutoScrollMainColumn) return;
			// 
			int minLevel = this.GetMinimumVisibleLevel();
			// 
			this.MinLevel = minLevel;
			//
			if (m_toolStripButtonAuto.Checked)
			{
				// In auto mode the text box mirrors MinLevel; that raises TextChanged, which sets
				// MinLevel again and clamps the shift buttons.
				m_toolStripTextBox.Text = this.MinLevel.ToString();
			}
		}
		//
		private int GetMinimumVisibleLevel()
		{
			// 
			int minLevelVisible = 0, maxLevelVisible = 0;
			// The smallest visible level is the start, but a visible selected row more than 15
			// levels deeper raises it: minimum 2 and a selected row at level 20 give 5.
			getVisibleMininumAndMaximumLevel(out minLevelVisible, out maxLevelVisible);
			//
			var selectedRow = this.SelectedRow;
			if (selectedRow != null)
			{
				if (this.SelectedRow.Visible)
				{
					if (selectedRow.Level - 15 > minLevelVisible)
					{
						minLevelVisible = selectedRow.Level - 15;
					}
				}
			}
			// 
			return minLevelVisible;
			// 
		}
		//
		public bool UseItemShiftCriteria;

		/// <summary>
		/// returns minimum and maximum level in visible rows.
		/// </summary>
		/// <param name="minLevel"></param>
		/// <param name="maxLevel"></param>
		private void getVisibleMininumAndMaximumLevel(out int minLevel, out int maxLevel)
		{
			// Start values that any row replaces; if no row is in view the caller sees
			// Int32.MaxValue and Int32.MinValue.
			minLevel = Int32.MaxValue;
			maxLevel = Int32.MinValue;
			//

			var startIndex = this.TopRowIndex;
			// Scans from the top row through the rows that fit in view, but not past the last row.
			var endIndex = Math.Min(startIndex + this.NumVisibleRows - 1, this.LastRowIndex);
			//
			for (var rowIndex = startIndex; rowIndex <= endIndex; ++rowIndex)
			{
				// The root row and missing rows are skipped; levels are reported as Level minus 1.
				Row row = base.GetVisibleRow(rowIndex);
				if (row == null)
					continue;
				//
				if (row == RootRow)
					continue;
				//
				if (row.Level - 1 < minLevel)
				{
					// With UseItemShiftCriteria the level comes from the item's IHierachyNode, and
					// items that are not one are skipped.
					if (!UseItemShiftCriteria)
					{
						minLevel = Math.Min(minLevel, row.Level - 1);
					}
					else
					{
						var mlValue1 = (row.Item as IHierachyNode);
						if (mlValue1 != null)
						{
							minLevel = Math.Min(minLevel, mlValue1.Level - 1);
						}
					}
				}
				else if (row.Level - 1 > maxLevel)
				{
					// Checked only when the row did not lower the minimum: levels 3, 5, 4 give
					// minimum 2 and maximum 4, and a single visible row leaves the maximum at
					// Int32.MinValue.
					if (!UseItemShiftCriteria)
					{
						maxLevel = Math.Max(maxLevel, row.Level - 1);
					}
					else
					{
						var mlValue1 = (row.Item as IHierachyNode);
						if (mlValue1 != null)
						{
							maxLevel = Math.Max(maxLevel, mlValue1.Level - 1);
						}
					}
				}
			}
			// 
		}
		//
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			//
			base.OnMouseWheel(e);
			//
			base.Update();
		}
		//
		public void CorrectDisplay()
		{
			// Resets TopRow to the row at TopRowIndex.
			TopRow = GetVisibleRow(TopRowIndex);
		}
		/// <summary>
		/// Called to update the rows displayed in the tree.
		/// </summary>
        public override void UpdateRows()
		{
			//
			try
			{
				//
				this.TextSearchEnabled = true;
                // 
                if (DataUpdateSuspended)
                {
                    // While data updates are suspended the rebuild is skipped, but text search is
                    // still turned on; exceptions are swallowed.
                    return;
                }
                // 
                this.UpdateRows(true, true);
            }
			catch
			{
				// 
			}
		}

        /// <summary>
        /// Layout is suspended along with data updates, so every SuspendDataUpdate needs a matching
        /// ResumeDataUpdate or layout stays suspended.
        /// </summary>
        public override void SuspendDataUpdate()
        {
            //
            this.SuspendLayout();
            //
            base.SuspendDataUpdate();
        }
        //
        public override void ResumeDataUpdate()
        {
            //
            base.ResumeDataUpdate();
            //
            this.ResumeLayout();
        }
        //
        public void UpdateRows(bool refreshTree, bool reloadChildren = true)
        {
            // Nothing is rebuilt while data updates are suspended.
            if (DataUpdateSuspended)
                return;
            // 
            this.SuspendSelectionUpdates();
            // Selection events are held while the base rebuilds the rows, so rows that come and go
            // do not raise SelectionChanged.
            base.UpdateRows(reloadChildren);
            this.ResumeSelectionUpdates();
            // 
            if (refreshTree)
            {   
                // Refresh repaints at once and PerformLayout lays out again; both are skipped when
                // refreshTree is false.
                this.Refresh();
                base.PerformLayout();
            }
        }
		/// <summary>
		/// Raises the <see cref="E:RowExpand"/> event.
		/// </summary>
		/// <param name="row">The row.</param>
		protected override void OnRowExpand(Row row)
		{
			//
			try
			{
				//
				if (RowExpand != null)
					RowExpand(this, new RowEventArgs(row));
				#region Expand single child nodes

				// If there is only one child, expand it as well
				if (updateRowsSuspended == false)
				{
					// The flag blocks nesting: expanding the single child below raises OnRowExpand
					// again, and that call skips this block.
					updateRowsSuspended = true;
					//
					Row thisRow = row;
					// Expands the row and then follows chains of rows that have exactly one child.
					this.ExpandRow(row, 0, ref thisRow);
				}

				#endregion
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);
			}
		}
		//
		/// <summary>
		/// Expands the row.
		/// </summary>
		/// <param name="row"></param>
		public void ExpandRow(Row row)
		{
			//
			Row thisRow = row;
			// Starts the same single-child expansion as OnRowExpand from the given row.
			this.ExpandRow(row, 0, ref thisRow);
		}
		//
		protected override void OnRowCollapse(Row row)
		{
			//
			try
			{
				// Rows are indexed again and laid out before the base handler, so the base sees
				// the collapsed layout.
				ReindexRows();
				//
				this.PerformLayout();
				//
				base.OnRowCollapse(row);
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);
			}
		}
		//
		private void ExpandRow(Row row, int count, ref Row lastRow)
		{
			// The row is expanded before the depth check, so the chain stops after the row at
			// depth 11, which is the 11th child below the starting row.
			row.Expanded = true;

			if (count > expandChildNodesLevel)
				return;
			// 
			if (row.ChildItems != null)
			{
				// The chain goes on only while a row has exactly one child item.
				if (row.ChildItems.Count == 1)
				{
					Row t_row = row.ChildRowByIndex(0);
					// 
					lastRow = row;
					// 
					this.ExpandRow(t_row, count + 1, ref lastRow);
				}
			}

			// Only the outermost call clears the guard set in OnRowExpand.
			if (count == 0)
			{
				updateRowsSuspended = false;
			}
		}
		//
		#region Method InitializeComponent

		private void InitializeComponent()
		{
			m_toolStrip = new ToolStrip();
			m_toolStripButtonAuto = new ToolStripButton();
			m_toolStripShiftButtonDown = new ToolStripButton();
			m_toolStripShiftButtonDown.Image = m_toolStripShiftImageLeft;
			m_toolStripTextBox = new ToolStripTextBox();
			m_toolStripShiftButtonUp = new ToolStripButton();
			m_toolStripShiftButtonUp.Image = m_toolStripShiftImageUp;
			m_toolStrip.SuspendLayout();
			
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			
			SuspendLayout();
			// 
			// toolStrip1
			// 
			this.m_toolStrip.Items.AddRange(new ToolStripItem[] {
            this.m_toolStripButtonAuto,
            this.m_toolStripShiftButtonDown,
            this.m_toolStripTextBox,
            this.m_toolStripShiftButtonUp});
			this.m_toolStrip.Location = new Point(0, 0);
			this.m_toolStrip.Name = "toolStrip1";
			this.m_toolStrip.Size = new Size(100, 25);
			this.m_toolStrip.TabIndex = 0;
			// 
			// toolStripUserControlButtonActivate
			// 
			this.m_toolStripButtonAuto.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.m_toolStripButtonAuto.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_toolStripButtonAuto.Name = "toolStripUserControlButtonActivate";
			this.m_toolStripButtonAuto.Size = new Size(64, 22);
			this.m_toolStripButtonAuto.Text = "AutoShift";
			// 
			// shiftButtonDown
			// 
			this.m_toolStripShiftButtonDown.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.m_toolStripShiftButtonDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_toolStripShiftButtonDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_toolStripShiftButtonDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_toolStripShiftButtonDown.Name = "shiftButtonDown";
			this.m_toolStripShiftButtonDown.Size = new System.Drawing.Size(16, 16);
			this.m_toolStripShiftButtonDown.Text = "";
			// 
			// textBox
			// 
			this.m_toolStripTextBox.Name = "textBox";
			this.m_toolStripTextBox.Size = new System.Drawing.Size(30, 23);
			// 
			// shiftButtonUp
			// 
			this.m_toolStripShiftButtonUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_toolStripShiftButtonUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_toolStripShiftButtonUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_toolStripShiftButtonUp.Name = "shiftButtonUp";
			this.m_toolStripShiftButtonUp.Size = new System.Drawing.Size(16, 16);
			this.m_toolStripShiftButtonUp.Text = "";
			//
			this.m_toolStrip.ResumeLayout(false);
			this.m_toolStrip.PerformLayout();
			//
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			
			this.ResumeLayout(false);
			//
		}

		#endregion
		//
		private ToolStrip m_toolStrip;
		private ToolStripButton m_toolStripButtonAuto;
		private ToolStripButton m_toolStripShiftButtonDown;
		private ToolStripTextBox m_toolStripTextBox;
		private ToolStripButton m_toolStripShiftButtonUp;
		//
		#region Button click events
		//
		void toolStripShiftButtonDown_Click(object sender, EventArgs e)
		{
			// Shifting left stops at level 0; the new text raises TextChanged, which sets MinLevel
			// again and clamps it.
			int val = System.Math.Max(0, this.MinLevel - 1);
			this.MinLevel = val;
			m_toolStripTextBox.Text = val.ToString();
		}
		//
		void toolStripShiftButtonUp_Click(object sender, EventArgs e)
		{
			// Shifting right adds one level; updateIndentControlVisibility then caps the text at
			// the deepest visible level.
			int val = System.Math.Min(MinLevel + 1, Int32.MaxValue);
			this.MinLevel = val;
			m_toolStripTextBox.Text = val.ToString();
		}
		//
		void m_toolStripTextBox_TextChanged(object sender, EventArgs e)
		{
			// Text that does not parse leaves MinLevel as it is, but the buttons are checked
			// again.
			int val = 0;
			if (int.TryParse(m_toolStripTextBox.Text, out val))
			{
				this.MinLevel = val;
			}
			//
			updateIndentControlVisibility();
		}
		//
		void m_toolStripButtonActivate_CheckedChanged(object sender, EventArgs e)
		{
			// The button's Checked state also gates OnPaint, since updateIndentParameters returns
			// early while auto scroll is not allowed.
			this.AllowAutoScrollMainColumn = m_toolStripButtonAuto.Checked;
			updateIndentControlVisibility();
		}
		//
		#endregion

		//
		/// <summary>
		/// Whether the selection is restored after the data source has been bound again.
		/// </summary>
		private bool m_keepSelection = true;
		//
		private bool focused_OnSelectedItems;
		/// <summary>
		/// 
		/// </summary>
		IList m_previousSelectedItems = new ArrayList();
		/// <summary>
		/// Depth of nested SuspendSelectionUpdates calls; zero means selection events are raised.
		/// </summary>
		int m_suspendselectionUpdatesCounter = 0;
		int m_minLevel;
		/// <summary>
		/// Unscaled heights; the RowHeight and HeaderHeight getters multiply them by ScaleFactor
		/// and dpiFactor.
		/// </summary>
		int m_unscaledRowHeight = 18;
		int m_unscaledHeaderHeight = 18;
		//
		// Highlight functionality
		//
		List<string> m_highlightColumns;
		//
		private bool m_highlightingActive = true;
		private string m_highLightText = null;
		//
		private bool m_useHierachicSelection;
		//
		private bool m_enableIndentIndication = true;

        //
        private Style m_rowEvenStyleBackup;
		private Style m_rowOddStyleBackup;
		//
		private readonly System.Drawing.Color m_unFocusedEvenColor = Color.White;
		private readonly System.Drawing.Color m_unFocusedOddColor = Color.White;
		//
		private Style m_defaultRowStyle;
		//
		private Font m_tskFont = null;
		/// <summary>
		/// Only used to turn RTF into plain text; it is never placed on a form.
		/// </summary>
		private readonly RichTextBox rtfToTextBox = new RichTextBox();
		//
		private object m_dataBindingManager;
		//
		private ToolStripContainer m_toolStripContainer = new ToolStripContainer();
		/// <summary>
		/// Set once the tree has been wrapped in its own container; OnSizeChanged checks it before
		/// taking 9 pixels off the height.
		/// </summary>
		private bool m_oldToolStripContainerCreated;
		//
		private GetCellDataHandler m_cellDataHandler;
		//
		private bool m_allowAutoScrollMainColumn;		
		//
		private List<Column> m_columnsUnscaled = new List<Column>();
		/// <summary>
		/// Factor from the last ScaleTree call, used for fonts, heights and column widths.
		/// </summary>
		private double ScaleFactor = 1.0;
		/// <summary>
		/// Names of columns drawn with progress widgets; only the keys are looked up.
		/// </summary>
		private Dictionary<string, bool> m_progressColumns = new Dictionary<string, bool>();
		//
		private bool m_showIndentIndication;
		/// <summary>
		/// True only while updateIndentParametersFunction moves the tree into the content panel, so
		/// OnParentChanged does not react to that move.
		/// </summary>
		private bool updateIndentParametersSuspended = false;
		private bool m_TurnOffIndentationIndication = false;
		// 
		private Column m_indentColumn;
		//
		private ColumnCustomizeForm m_columnCustomizeForm;
		private string m_columnCustomizeFormTitle = "Customize Columns";
		//
		private bool m_contextMenuResetToDefaults = true;
		//
		private bool updateRowsSuspended;

		//
		private readonly int expandChildNodesLevel = 10;
		//
		private bool m_changingHeight = false;
		//
		private bool m_keyDownRaised = false;
		//
        [DebuggerHidden]
		void base_OnLayout(LayoutEventArgs e)
        {
            // A named method holding the base OnLayout call, so the layout lambda can call it;
            // DebuggerHidden keeps the debugger from stepping into it.
            base.OnLayout(e);
        }
	}
}
