/*
 * Keeps a four-column grid of start and end method and thread pairs and links it to one trace view
 * window and to subscribers outside the form. Selecting a cell in columns 0–1 or 2–3 switches the
 * trace view between primary and secondary mode. The view's events write a method and thread back
 * into the grid: as a new row, into the second-to-last row, or into the row of the selected cell.
 * Show flow reads the four values of the selected row and raises TraceRequested. Closing the form
 * closes the trace view and raises CleanupRequested.
 */
namespace TraceViewer
{
    using System;
    using System.Windows.Forms;

    public class LogViewerForm : Form
    {
        public LogViewerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes all rows from the grid without notifying the trace view or any subscriber.
        /// </summary>
        private void ClearAllButton_Click(object sender, EventArgs e)
        {
            dataGridView.Rows.Clear();
        }
        
        private void OpenViewButton_Click(object sender, EventArgs e)
        {
            // The loop runs downward, so columnIndex ends as the column of SelectedCells[0]. With
            // no selection it stays -1 and neither branch opens the view. Columns 0–1 open it in
            // primary mode and columns 2–3 in secondary mode.
            int count = dataGridView.SelectedCells.Count;
            int columnIndex = -1;

            for (int c = count - 1; c >= 0; c--)
            {
                columnIndex = dataGridView.SelectedCells[c].ColumnIndex;
            }

            if (columnIndex == 0 || columnIndex == 1)
            {
                ShowTraceView(true);
            }
            else if (columnIndex == 2 || columnIndex == 3)
            {
                ShowTraceView(false);
            }
        }
        
        private void DeleteRowButton_Click(object sender, EventArgs e)
        {
            // Walks the selected rows from the end, so a removal does not shift the indexes still
            // to be visited. The last grid row is skipped because, with the grid's default
            // AllowUserToAddRows, it is the uncommitted new row, which cannot be removed.
            int count = dataGridView.SelectedRows.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                if (dataGridView.SelectedRows[i].Index < dataGridView.Rows.Count - 1)
                {
                    dataGridView.Rows.Remove(dataGridView.SelectedRows[i]);
                }
            }
        }
        
        /// <summary>
        /// Creates the trace view on first use and subscribes to its five events once; later calls
        /// reuse that instance. Each call reassigns Options as the data source and calls Populate
        /// before setting the mode, so the view reflects the current Options whenever it is shown.
        /// </summary>
        private void ShowTraceView(bool primary)
        {
            if (traceViewForm == null)
            {
                traceViewForm = new TraceViewForm();
                traceViewForm.PrimarySelected += OnPrimarySelected;
                traceViewForm.SecondarySelected += OnSecondarySelected;
                traceViewForm.ShowRequested += OnShowRequested;
                traceViewForm.SecondaryShowRequested += OnSecondaryShowRequested;
                traceViewForm.CloseRequested += OnTraceViewClosed;
            }

            traceViewForm.dataSource = Options;
            traceViewForm.Populate();
            traceViewForm.SetPrimaryMode(primary);
            traceViewForm.Show();
            traceViewForm.BringToFront();
        }
        
        private void OnPrimarySelected(string method, string thread)
        {
            // Puts the method and thread in the start columns and the same StringTable value in
            // both end columns. When the grid has its new-row placeholder, Rows.Add inserts the
            // row just above it.
            var newRowIndex = dataGridView.Rows.Add(new object[]{ method, thread, StringTable.ReadString(37345), StringTable.ReadString(37345) });
        }
        
        private void OnSecondarySelected(string method, string thread)
        {
            // Writes to Rows.Count - 2, the row just above the last one. When the grid ends in the
            // new-row placeholder, that is the row OnPrimarySelected most recently added. With one
            // row or none, nothing is written.
            if (dataGridView.Rows.Count > 1)
            {
                dataGridView.Rows[dataGridView.Rows.Count - 2].Cells[2].Value = method;
                dataGridView.Rows[dataGridView.Rows.Count - 2].Cells[3].Value = thread;
            }
        }

        private void OnSecondaryShowRequested(string method, string thread)
        {
            bool foundInsertPoint = false;
            int count = dataGridView.SelectedCells.Count;
            int columnIndex = -1;

            int currentRowIdx = -1;
            // Picks the row of a selected cell in column 2 or 3, and SelectedCells[0] wins if
            // several match. If none match, the request is ignored.
            for (int c = count - 1; c >= 0; c--)
            {
                columnIndex = dataGridView.SelectedCells[c].ColumnIndex;
                if (columnIndex == 2 || columnIndex == 3)
                {
                    foundInsertPoint = true;
                    currentRowIdx = dataGridView.SelectedCells[c].RowIndex;
                }
            }
     
            if (foundInsertPoint)
            {
                // If that row is the last grid row, a blank row is added first. With the default
                // new-row placeholder, Rows.Add inserts above it, so currentRowIdx then names the
                // added row and the values below land there.
                if (dataGridView.RowCount - 1 == currentRowIdx)
                {
                    int j = dataGridView.Rows.Add(new object[]{StringTable.ReadString(37345), StringTable.ReadString(37345), StringTable.ReadString(37345), StringTable.ReadString(37345) });
                }

                dataGridView.Rows[currentRowIdx].Cells[2].Value = method;
                dataGridView.Rows[currentRowIdx].Cells[3].Value = thread;
            }
        }

        /// <summary>
        /// Works the same as OnSecondaryShowRequested, but it matches columns 0 or 1 and fills the
        /// start columns.
        /// </summary>
        private void OnShowRequested(string method, string thread)
        {
            bool foundInsertPoint = false;
            int count = dataGridView.SelectedCells.Count;
            int columnIndex = -1;

            int currentRowIdx = -1;
            for (int c = count - 1; c >= 0; c--)
            {
                columnIndex = dataGridView.SelectedCells[c].ColumnIndex;
                if (columnIndex == 0 || columnIndex == 1)
                {
                    foundInsertPoint = true;
                    currentRowIdx = dataGridView.SelectedCells[c].RowIndex;
                }
            }

            if (foundInsertPoint)
            {
                if (dataGridView.RowCount - 1 == currentRowIdx)
                {
                    dataGridView.Rows.Add(new object[]{StringTable.ReadString(37345), StringTable.ReadString(37345), StringTable.ReadString(37345), StringTable.ReadString(37345) });
                }

                dataGridView.Rows[currentRowIdx].Cells[0].Value = method;
                dataGridView.Rows[currentRowIdx].Cells[1].Value = thread;
            }
        }

        /// <summary>
        /// Runs when the trace view reports closing. Dropping the reference makes the next
        /// ShowTraceView build a new form and subscribe to it again.
        /// </summary>
        private void OnTraceViewClosed()
        {
            traceViewForm = null;
        }

        /// <summary>
        /// Closes any open trace view before this form goes away, then raises CleanupRequested if
        /// there is a subscriber.
        /// </summary>
        private void LogViewerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (traceViewForm != null)
            {
                traceViewForm.Close();
                traceViewForm = null;
            }

            if (cleanupRequested != null)
            {
                cleanupRequested();
            }
        }

        /// <summary>
        /// Raises TraceRequested with the four values of the selected row. The StringTable defaults
        /// are replaced before the event is raised. If no cell in columns 0–3 is selected, or any
        /// of the row's four cells is null, no event is raised.
        /// </summary>
        private void ShowFlowButton_Click(object sender, EventArgs e)
        {
            string methodStart = StringTable.ReadString(37345);
            string startThread = StringTable.ReadString(37345);
            string methodStop = StringTable.ReadString(37345);
            string stopThread = StringTable.ReadString(37345);
            bool foundInsertPoint = false;
            int count = dataGridView.SelectedCells.Count;
            int columnIndex = -1;

            int currentRowIdx = -1;
            for (int c = count - 1; c >= 0; c--)
            {
                columnIndex = dataGridView.SelectedCells[c].ColumnIndex;
                if ((0 <= columnIndex) && (3 >= columnIndex))
                {
                    foundInsertPoint = true;
                    currentRowIdx = dataGridView.SelectedCells[c].RowIndex;
                }
            }

            bool actValuesAllNotNull = true;
            // Testing foundInsertPoint in the loop condition keeps currentRowIdx -1 from ever
            // being used as a row index.
            for (int u = 0; foundInsertPoint && u < 4; u++)
            {
                if (dataGridView.Rows[currentRowIdx].Cells[u].Value == null)
                {
                    actValuesAllNotNull = false;
                }
            }

            if (foundInsertPoint && actValuesAllNotNull)
            {
                methodStart = dataGridView.Rows[currentRowIdx].Cells[0].Value.ToString();
                startThread = dataGridView.Rows[currentRowIdx].Cells[1].Value.ToString();
                methodStop = dataGridView.Rows[currentRowIdx].Cells[2].Value.ToString();
                stopThread = dataGridView.Rows[currentRowIdx].Cells[3].Value.ToString();

                if (traceRequested != null)
                {
                    traceRequested(methodStart, startThread, methodStop, stopThread);
                }
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps an open trace view's mode in step with the column of SelectedCells[0]. Columns 2–3
        /// select secondary mode, and anything else, including no selection, selects primary mode.
        /// When no trace view is open, the result is discarded.
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            int count = dataGridView.SelectedCells.Count;
            int columnIndex = -1;

            for (int c = count - 1; c >= 0; c--)
            {
                columnIndex = dataGridView.SelectedCells[c].ColumnIndex;
            }

            bool primary = true;
            if (columnIndex == 0 || columnIndex == 1)
            {
                primary = true;
            }
            else if (columnIndex == 2 || columnIndex == 3)
            {
                primary = false;
            }

            if (traceViewForm != null)
            {
                traceViewForm.SetPrimaryMode(primary);
            }
        }

        public event TraceHandler TraceRequested
        {
            // This add accessor works without locks. It reads the field, builds the combined
            // delegate and swaps it in only if the field still holds what was read. If another
            // thread changed it meanwhile, CompareExchange returns that newer value, which differs
            // from expected, and the loop retries with it, so no concurrent subscription is lost.
            add
            {
                TraceHandler expected;
                TraceHandler current = traceRequested;
                do
                {
                    expected = current;
                    TraceHandler combined = (TraceHandler)global::System.Delegate.Combine(expected, value);
                    current = global::System.Threading.Interlocked.CompareExchange(ref traceRequested, combined, expected);
                }
                while ((object)current != expected);
            }
            // Uses the same compare-and-swap retry as add, but with Delegate.Remove. Removing a
            // handler that is not subscribed leaves the list unchanged.
            remove
            {
                TraceHandler expected;
                TraceHandler current = traceRequested;
                do
                {
                    expected = current;
                    TraceHandler reduced = (TraceHandler)global::System.Delegate.Remove(expected, value);
                    current = global::System.Threading.Interlocked.CompareExchange(ref traceRequested, reduced, expected);
                }
                while ((object)current != expected);
            }
        }

        /// <summary>
        /// Receives the start method, start thread, end method and end thread read from one grid
        /// row.
        /// </summary>
        public delegate void TraceHandler(string MethodStart, string StartThread, string MethodStop, string StopThread);

        /// <summary>
        /// Uses the same compare-and-swap accessors as TraceRequested.
        /// </summary>
        public event StopHandler CleanupRequested
        {
            add
            {
                StopHandler expected;
                StopHandler current = cleanupRequested;
                do
                {
                    expected = current;
                    StopHandler combined = (StopHandler)global::System.Delegate.Combine(expected, value);
                    current = global::System.Threading.Interlocked.CompareExchange(ref cleanupRequested, combined, expected);
                }
                while ((object)current != expected);
            }
            remove
            {
                StopHandler expected;
                StopHandler current = cleanupRequested;
                do
                {
                    expected = current;
                    StopHandler reduced = (StopHandler)global::System.Delegate.Remove(expected, value);
                    current = global::System.Threading.Interlocked.CompareExchange(ref cleanupRequested, reduced, expected);
                }
                while ((object)current != expected);
            }
        }

        /// <summary>
        /// Signature for CleanupRequested, which carries no data.
        /// </summary>
        public delegate void StopHandler();

        /// <summary>
        /// Disposes the designer components only when called through Dispose rather than from a
        /// finalizer, then lets the base Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Backing delegate for TraceRequested. It is null while nobody is subscribed, which is why
        /// callers check it before invoking.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private TraceHandler traceRequested;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private StopHandler cleanupRequested;

        /// <summary>
        /// Null whenever no trace view is open. ShowTraceView sets it, and OnTraceViewClosed and
        /// FormClosing reset it.
        /// </summary>
        private TraceViewForm traceViewForm = null;
        /// <summary>
        /// Handed to the trace view as its data source each time the view is shown. It is public so
        /// it can be set from outside the form.
        /// </summary>
        public FunctionCollection Options = null;

        /// <summary>
        /// Column order 0 to 3 is start method, start thread, end method, end thread. The handlers
        /// index cells by these numbers, so reordering the columns changes their meaning.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Button clearAllButton;
        private System.Windows.Forms.Button openViewButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn methodStartColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn threadStartColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn methodEndColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn threadEndColumn;

        private System.Windows.Forms.Button showFlowButton;
        private System.Windows.Forms.Button deleteRowButton;
        private System.Windows.Forms.Button closeButton;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the grid with its four columns, the five buttons and the event wiring.
        /// MultiSelect is false, which limits the user to a single selected cell or row at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.methodStartColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.threadStartColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.methodEndColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.threadEndColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.openViewButton = new System.Windows.Forms.Button();
            this.showFlowButton = new System.Windows.Forms.Button();
            this.deleteRowButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.methodStartColumn,
            this.threadStartColumn,
            this.methodEndColumn,
            this.threadEndColumn});
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView1";
            this.dataGridView.Size = new System.Drawing.Size(919, 252);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.SelectionChanged += new System.EventHandler(this.DataGridView_SelectionChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.methodStartColumn.HeaderText = "Method (Start)";
            this.methodStartColumn.Name = "dataGridViewTextBoxColumn1";
            this.methodStartColumn.Width = 370;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.threadStartColumn.HeaderText = "Thread (Start)";
            this.threadStartColumn.Name = "dataGridViewTextBoxColumn2";
            this.threadStartColumn.Width = 70;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.methodEndColumn.HeaderText = "Method (End)";
            this.methodEndColumn.Name = "dataGridViewTextBoxColumn3";
            this.methodEndColumn.Width = 370;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.threadEndColumn.HeaderText = "Thread (End)";
            this.threadEndColumn.Name = "dataGridViewTextBoxColumn4";
            this.threadEndColumn.Width = 70;
            // 
            // button1
            // 
            this.clearAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.clearAllButton.Location = new System.Drawing.Point(135, 258);
            this.clearAllButton.Name = "button1";
            this.clearAllButton.Size = new System.Drawing.Size(75, 23);
            this.clearAllButton.TabIndex = 2;
            this.clearAllButton.Text = "E&xport all";
            this.clearAllButton.UseVisualStyleBackColor = true;
            this.clearAllButton.Click += new System.EventHandler(this.ClearAllButton_Click);
            // 
            // button2
            // 
            this.openViewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.openViewButton.Location = new System.Drawing.Point(615, 258);
            this.openViewButton.Name = "button2";
            this.openViewButton.Size = new System.Drawing.Size(118, 23);
            this.openViewButton.TabIndex = 3;
            this.openViewButton.Text = "Export to 3 periods";
            this.openViewButton.UseVisualStyleBackColor = true;
            this.openViewButton.Click += new System.EventHandler(this.OpenViewButton_Click);
            // 
            // button3
            // 
            this.showFlowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.showFlowButton.Location = new System.Drawing.Point(12, 258);
            this.showFlowButton.Name = "button3";
            this.showFlowButton.Size = new System.Drawing.Size(75, 23);
            this.showFlowButton.TabIndex = 4;
            this.showFlowButton.Text = "&Show flow";
            this.showFlowButton.UseVisualStyleBackColor = true;
            this.showFlowButton.Click += new System.EventHandler(this.ShowFlowButton_Click);
            // 
            // button4
            // 
            this.deleteRowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.deleteRowButton.Location = new System.Drawing.Point(216, 258);
            this.deleteRowButton.Name = "button4";
            this.deleteRowButton.Size = new System.Drawing.Size(124, 23);
            this.deleteRowButton.TabIndex = 5;
            this.deleteRowButton.Text = "&Delete selected row";
            this.deleteRowButton.UseVisualStyleBackColor = true;
            this.deleteRowButton.Click += new System.EventHandler(this.DeleteRowButton_Click);
            // 
            // button5
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.Location = new System.Drawing.Point(818, 258);
            this.closeButton.Name = "button5";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // MultiColumnCallFlowTrace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(919, 293);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.deleteRowButton);
            this.Controls.Add(this.showFlowButton);
            this.Controls.Add(this.openViewButton);
            this.Controls.Add(this.clearAllButton);
            this.Controls.Add(this.dataGridView);
            this.Name = "MultiColumnCallFlowTrace";
            this.Text = "MultiColumnCallFlowTrace";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogViewerForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
