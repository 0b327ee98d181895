/*
 * Shows a list of performance counter entries in a virtual tree with an enabled-checkbox column
 * and a path column, and lets the user add, remove, clear and edit them. Assigning the list
 * through Entries or EntriesSnapshot stores it and calls UpdatePropertyGrid, which attaches the
 * tree's data handlers and makes the same list the tree's DataSource. The tree then pulls rows
 * through treeLog_GetChildren, fills cells through treeLog_GetCellData and writes edits back
 * through treeLog_SetCellValue. Add, remove and clear change that shared list in place, reload the
 * rows and raise ContentChanged, while typing in the filter box restarts a timer that reloads the
 * rows once typing pauses.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer.Properties;
#endregion

namespace FilterEditor
{
    /// <summary>
    /// Panel for editing a list of performance counter entries.
    /// </summary>
    public partial class PerformanceCounterPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The performance counter entries
        /// </summary>
        List<PerformanceCounterEntry> performanceCounters = new List<PerformanceCounterEntry>();

        /// <summary>
        /// Buffers filtering while typing.
        /// </summary>
        private Timer timerBuffer;

        /// <summary>
        /// Occurs when the entries have changed
        /// </summary>
        public event EventHandler ContentChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PerformanceCounterPanel()
        {
            // The designer code creates treeLog but never gives it a parent, so it is placed here
            // under the toolstrip in the container's content panel.
            InitializeComponent();

            // add design-time control
            treeMain.ContentPanel.Controls.Add(treeLog);
        }

        /// <summary>
        /// Gets a copy of the entries or replaces them.
        /// </summary>
        public List<PerformanceCounterEntry> EntriesSnapshot
        {
            // Returns a new list holding the same entry objects, so callers can add or remove
            // items without touching the panel's list, but edits to an entry still show in the
            // tree. A null stored by the setter is replaced with an empty list here.
            get
            {
                if (this.performanceCounters == null)
                {
                    this.performanceCounters = new List<PerformanceCounterEntry>();
                }
                return new List<PerformanceCounterEntry>(this.performanceCounters);
            }

            set
            {
                // The caller's list is kept by reference, not copied, so the panel's later adds,
                // removes and clears change the caller's list too.
                this.performanceCounters = value;
                this.UpdatePropertyGrid();
            }
        }

        public override void Refresh()
        {
            // Replaces the path column's editor with a fresh edit box before repainting, so the
            // designer's txtLogPathEditor is no longer used for that column afterwards.
            columnName.CellEditor = new CellEditor();
            columnName.CellEditor.Control = new Infralution.Controls.UniversalEditBox();

            base.Refresh();
        }

        private void UpdatePropertyGrid()
        {
            // Define other visible/invisible columns
            this.treeLog.ShowRootRow = false;

            // Build the toolstrip renderer
            int height = 25;
            Bitmap temp = new Bitmap(15 * 9, height);
            ImageToolStripRenderer2 info = new ImageToolStripRenderer2(temp);
            info.GripPaintMode = ReleaseChannel.Stable;

            this.toolStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;

            // Handlers are removed before being added so that calling this on every assignment of
            // the entries never subscribes them twice.
            treeLog.GetChildren -= new GetChildrenHandler(treeLog_GetChildren);
            treeLog.GetCellData -= new GetCellDataHandler(treeLog_GetCellData);
            treeLog.SetCellValue -= new SetCellValueHandler(treeLog_SetCellValue);
            treeLog.GetChildren += new GetChildrenHandler(treeLog_GetChildren);
            treeLog.GetCellData += new GetCellDataHandler(treeLog_GetCellData);
            treeLog.SetCellValue += new SetCellValueHandler(treeLog_SetCellValue);

            treeLog.ContextMenuStrip = contextMenuStrip;
            // This resets any title set earlier through SetColumnTitle whenever the entries are
            // reassigned.
            treeLog.ColumnCustomizeFormTitle = Resource1.LogTreeCustomizeColumnFormTitle;
            treeLog.IndentOffset = -20;
            treeLog.Visible = true;
            treeLog.StyleTemplate = StyleTemplate.ExplorerTree;
            // Binding last means the tree's first queries already reach the handlers attached
            // above.
            treeLog.DataSource = performanceCounters;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            treeLog.Top = 10;
            // With the default size of 443 by 227 and Left of 2, the tree becomes 227 - 10 - 4 =
            // 213 high and 443 - 2 - 4 = 437 wide.
            treeLog.Height = this.Height - treeLog.Top - 4;
            treeLog.Width = this.Width - treeLog.Left - 4;
        }

        void treeLog_GetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                // Only the hidden root row gets children, and entries are never given children of
                // their own, so the tree stays one level deep. Any exception is swallowed and
                // leaves the children unset.
                if (e.Row.Level == 0)
                {
                    List<PerformanceCounterEntry> temp = new List<PerformanceCounterEntry>();
                    List<PerformanceCounterEntry> input = this.treeLog.DataSource as List<PerformanceCounterEntry>;
                    string filter = this.GetFilter(txtFilter);

                    // Filter the list of rows
                    foreach (var item in input)
                    {
                        if (this.IsItemDisplayed(item, filter))
                        {
                            temp.Add(item);
                        }
                    }

                    e.Children = temp;
                }
            }
            catch (Exception)
            {
            }
        }

        private string GetFilter(ToolStripTextBox textBox)
        {
            return ConvertToUpperCaseContains(textBox.Text);
        }

        /// <summary>
        /// Lower-cases rather than upper-cases the text and wraps it in "&lt;c&gt;" markers for
        /// NameMatcher, so "Cpu" becomes "&lt;c&gt;cpu&lt;c&gt;". Null or empty text is returned
        /// unchanged, which IsItemDisplayed treats as no filter.
        /// </summary>
        private static string ConvertToUpperCaseContains(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return "<c>" + value.ToLower() + "<c>";
        }

        private bool IsItemDisplayed(PerformanceCounterEntry item, string filter)
        {
            // While the show-disabled button is checked, every entry is shown whatever the filter
            // says.
            if (this.chkShowDisabled.Checked)
            {
                return true;
            }

            // Filter empty
            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }

            // Filter matches item path
            if (NameMatcher.Matches(filter, item.Path.ToLower()))
            {
                return true;
            }

            return false;
        }

        void treeLog_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // Rows whose item is not an entry get no cell data; exceptions are only traced.
                PerformanceCounterEntry item = e.Row.Item as PerformanceCounterEntry;
                if (item == null)
                {
                    return;
                }
                FillColumn(e, item);
            }
            catch (Exception err)
            {
                ExceptionHandler(err);
            }
        }

        private void ExceptionHandler(Exception err)
        {
            Trace.WriteLine(err.Message);
        }

        private void FillColumn(GetCellDataEventArgs e, PerformanceCounterEntry item)
        {
            // Columns are told apart by the resource names the designer assigned, not by position,
            // so reordering columns does not change which value goes where.
            string columnId = e.Column.Name;
            if (columnId == Resource1.ColumnLogTree1)
            {
                e.CellData.Value = item.IsEnabled;
            }
            else if (columnId == Resource1.ColumnLogTree2)
            {
                // Only the path cell gets a type editor, and a new one is created each time the
                // cell is painted.
                e.CellData.TypeEditor = new TypeEditorAdapter(new AssemblySource());
                e.CellData.Value = item.Path;
            }
        }

        void treeLog_SetCellValue(object sender, SetCellValueEventArgs e)
        {
            try
            {
                PerformanceCounterEntry item = e.Row.Item as PerformanceCounterEntry;
                if (item == null)
                {
                    return;
                }
                string columnId = e.Column.Name;
                if (columnId == Resource1.ColumnLogTree1)
                {
                    // The enabled column's editor is a checkbox, so its new value is expected to
                    // be a bool.
                    if ((bool)e.NewValue)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
                else if (columnId == Resource1.ColumnLogTree2)
                {
                    item.Path = e.NewValue.ToString();
                    // Editing the path also enables the entry, so a freshly added disabled entry
                    // becomes enabled once a path is typed.
                    item.IsEnabled = true;
                }
                // Any edit still open is completed before the row data is refreshed so that the
                // tree shows the stored value.
                if (treeLog.EditRow != null)
                {
                    bool rc = treeLog.CompleteEdit();
                }
                treeLog.UpdateRowData();
                if (ContentChanged != null)
                {
                    ContentChanged(sender, null);
                }
            }
            catch (ArgumentException err)
            {
                // An ArgumentException shows its own message; any other exception shows generic
                // text and is traced. Both cancel the edit so the tree does not accept the new
                // value.
                DialogResult userInpt = MessageBox.Show(
                    this,
                    err.Message,
                    Resource1.TextError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                e.Cancel = true;
            }
            catch (Exception err)
            {
                DialogResult userInpt = MessageBox.Show(
                    this,
                    Resource1.TextError,
                    txtLogPath.TextErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                this.ExceptionHandler(err);

                e.Cancel = true;
            }
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            try
            {
                List<PerformanceCounterEntry> counters = this.treeLog.DataSource as List<PerformanceCounterEntry>;
                if (counters == null)
                {
                    return;
                }

                // Add a node to the list.
                PerformanceCounterEntry item = new PerformanceCounterEntry();
                // New entries start disabled with an empty path; assigning a path through the tree
                // later enables them.
                item.IsEnabled = false;
                item.Path = "";
                counters.Add(item);
                this.treeLog.UpdateRows();

                // Move the node to focus.
                Row selectedRow = this.treeLog.RootRow.ChildRow(item);
                // The new row is looked up after UpdateRows, focused and opened for editing in its
                // last cell, the path, so the user can type it straight away.
                this.treeLog.SelectedRow = this.treeLog.FocusRow = selectedRow;
                bool rc = this.treeLog.EditLastCellInFocusRow();
                if (ContentChanged != null)
                {
                    ContentChanged(sender, null);
                }
            }
            catch (Exception)
            {
            }
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // Delete the selected nodes from the list.
            try
            {
                List<PerformanceCounterEntry> counters = this.treeLog.DataSource as List<PerformanceCounterEntry>;
                System.Collections.IList deleteRows = this.treeLog.SelectedItems;
                // Each selected entry is removed from the bound list by reference; Remove returns
                // false for one that is not present. Any exception, for example with no list
                // bound, is ignored.
                for (int i = 0; i < deleteRows.Count; i++)
                {
                    bool rc = counters.Remove(deleteRows[i] as PerformanceCounterEntry);
                }

                this.treeLog.UpdateRows();
                if (ContentChanged != null)
                {
                    ContentChanged(sender, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the column picker
        /// </summary>
        public void ShowColumnChooser()
        {
            treeLog.ShowColumnCustomizeForm();
        }

        private void mnuItemRestoreDefaultParameters_Click(object sender, EventArgs e)
        {
            // The context menu item is labelled "Remove" but clears every entry.
            this.ClearEntries();
        }

        /// <summary>
        /// Removes all entries
        /// </summary>
        public void ClearEntries()
        {
            // Clear the state
            this.performanceCounters.Clear();
            // The list is cleared in place, so the tree's DataSource and any list the caller
            // passed in are emptied as well.
            this.treeLog.UpdateRows();

            // Fire off a change event
            if (this.ContentChanged != null)
            {
                ContentChanged(this, null);
            }
        }

        /// <summary>
        /// Returns the data
        /// </summary>
        public List<PerformanceCounterEntry> Entries
        {
            get
            {
                // Unlike EntriesSnapshot, this hands out the live list, so changes made through it
                // show up only after the tree reloads its rows.
                return this.performanceCounters;
            }

            set
            {
                // Routed through EntriesSnapshot so that assigning here also rebinds the tree.
                this.EntriesSnapshot = value;
            }
        }

        void txtFilter_TextChanged(object sender, System.EventArgs e)
        {
            // Highlighting follows each keystroke at once; only the row reload waits for the
            // timer.
            treeLog.HighlightColumns.Clear();
            treeLog.HighlightColumns.Add(treeColumn0.Name);
            treeLog.HighlightColumns.Add(columnName.Name);
            treeLog.HighlightText = txtFilter.Text;

            // Buffer typing through the use of a timer
            if (this.timerBuffer != null)
            {
                // Each keystroke throws away the pending timer and starts a new one, so the reload
                // runs once after typing pauses: 500 ms, or 100 ms while show-disabled is checked.
                this.timerBuffer.Stop();
                this.timerBuffer.Dispose();
            }
            this.timerBuffer = new Timer();
            this.timerBuffer.Interval = this.chkShowDisabled.Checked ? 100 : 500;
            this.timerBuffer.Tick += new EventHandler(this.OnFilterChangedBufferTimerTick);
            this.timerBuffer.Start();
        }

        private void OnFilterChangedBufferTimerTick(object sender, System.EventArgs e)
        {
            // Stopped at once so that each timer fires a single reload.
            this.timerBuffer.Stop();
            this.ProcessTreeFilter(null, null);
        }

        void ProcessTreeFilter(object sender, System.EventArgs e)
        {
            try
            {
                NameMatcher.WaitCursor(this);

                // While show-disabled is checked, every entry passes the filter, so a timer call
                // (null sender) only refreshes cell data for highlighting instead of rebuilding
                // the rows through GetChildren.
                if (this.chkShowDisabled.Checked)
                {
                    if (sender == null)
                    {
                        this.treeLog.UpdateRowData();
                        return;
                    }
                }

                this.treeLog.UpdateRows();
            }
            finally
            {
                // Runs even when the refresh throws, so the wait cursor is always cleared.
                NameMatcher.DefaultCursor(this);
            }
        }

        /// <summary>
        /// Sets the title of the column picker
        /// </summary>
        public void SetColumnTitle(string title)
        {
            this.treeLog.ColumnCustomizeFormTitle = title;
        }
    }
}
