/*
 * Shows a call node and its ancestors in a virtual tree, with an optional case-insensitive
 * substring filter typed in the toolbar. SetDataSource makes the node the tree's data source. When
 * rows are rebuilt, the tree calls HandleGetChildren, which builds the list from
 * FilteredTreeItems, and then HandleGetCellData for each cell. Typing in the filter box updates
 * highlighting at once and rebuilds rows after a 100 ms timer. A toolbar toggle switches between
 * the full list and the filtered one. Context-menu items select all rows, copy the selected rows,
 * or copy the list of names to the clipboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

namespace TraceViewer
{
	public class TreeSearchForm : System.Windows.Forms.Form
	{
		private Infralution.Controls.VirtualTree.Column _functionColumn;
		private TraceTree _table;
		private Infralution.Controls.VirtualTree.Column _idColumn;
		private Infralution.Controls.VirtualTree.Column _durationColumn;
		private System.Windows.Forms.ContextMenuStrip _contextMenu;
		private System.Windows.Forms.ToolStripMenuItem _selectAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _copySelectedMenuItem;
		private System.Windows.Forms.ToolStripSeparator _toolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem copyChildrenMenuItem;
		private System.Windows.Forms.ToolStripContainer _toolStripContainer;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripLabel highLightLabel;
		private System.Windows.Forms.ToolStripTextBox _highlightTextBox;
		/// <summary>
		/// While checked (its initial state), HandleGetChildren shows every item; when unchecked,
		/// it applies FilterPredicate. Clicking it rebuilds the rows through UpdateUiHandler.
		/// </summary>
		private System.Windows.Forms.ToolStripButton _showFullTimeCheckbox;
		/// <summary>
		/// Recreated on each keystroke, so rows are rebuilt only once typing pauses for 100 ms. It
		/// is not added to components, so Highlight_TextChanged disposes the previous instance
		/// itself.
		/// </summary>
		private System.Windows.Forms.Timer _highlightTimer = null;
		private IContainer components = null;

		public TreeSearchForm()
		{
			InitializeComponent();
			_table.Dock = DockStyle.Fill;
			_table.ContextMenuStrip = _contextMenu;
			_toolStripContainer.ContentPanel.Controls.Add(_table);
			_table.ShowRootRow = false;
			_table.GetChildren += HandleGetChildren;
			_table.GetCellData += HandleGetCellData;
			// An empty list is the source until SetDataSource supplies a CallNode2. Until then,
			// FilteredTreeItems returns an empty list.
			_table.DataSource = new ArrayList();
		}

		public void SetDataSource(CallNode2 traceItem)
		{
			SetDataSource(traceItem, false);
		}

		public void SetDataSource(CallNode2 traceItem, bool keepFilter)
		{
			// With keepFilter, the duration and type-ID columns are taken out of the table,
			// leaving only the function column.
			if (keepFilter)
			{
				_table.Columns.Remove(_durationColumn);
				_table.Columns.Remove(_idColumn);
			}
			_table.DataSource = traceItem;
			_table.UpdateRows();
		}

		private void HandleGetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			// Only the hidden root row at level 0 is given children here.
			if (e.Row.Level > 0)
				return;
			List<CallNode2> list = FilteredTreeItems;
			if (_showFullTimeCheckbox.Checked)
			{
				e.Children = list;
			}
			else
			{
				e.Children = list.FindAll(item => FilterPredicate(item));
			}
		}

		/// <summary>
		/// Find the items using a case insensitive comparison.
		/// </summary>
		private bool FilterPredicate(CallNode2 item)
		{
			if (string.IsNullOrEmpty(_highlightTextBox.Text)) return true;
			string filter = _highlightTextBox.Text.ToLower();
			// Text made only of asterisks, such as "**", matches every item, just like empty text.
			if (_highlightTextBox.Text.Trim(new char[] { '*' }).Length == 0)
			{
				return true;
			}
			bool searchForSubString = true;
			if (searchForSubString)
			{
				// Lowercasing both sides makes the test case-insensitive: typing "Parse" gives the
				// pattern "*parse*", which is passed to TextMatcher.Like with the lowercased
				// display name.
				filter = "*" + _highlightTextBox.Text.ToLower() + "*";
				if (TextMatcher.Like(filter, item.DisplayName.ToLower()) == true)
					searchForSubString = true;
				else searchForSubString = false;
			}
			return searchForSubString;
		}

		private void HandleGetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			CallNode2 item = e.Row.Item as CallNode2;
			if (item == null)
				return;

			// The cases must match the column Name values set in InitializeComponent; a cell in
			// any other column gets no value here.
			switch (e.Column.Name)
			{
				case "_functionColumn":
					e.CellData.Value = item.DisplayName;
					MainForm.FormatCellData(e, item);
					break;
				case "_idColumn":
					e.CellData.Value = item.Descriptor.TypeID.ToString(StringTable.ReadString(6952));
					break;
				case "_durationColumn":
					bool isOpen = false;
					// CallDuration fills isOpen, but this method does not read it.
					long callDuration = item.CallDuration(ref isOpen);
					string s = MainForm.FormatTimeRatio(callDuration, item.DelegatedTraceView.ReportingTimeUnit, 1e-3);
					e.CellData.Value = s;
					break;
			}
		}

		private void SelectAllMenu_Click(object sender, EventArgs e)
		{
			_table.SelectAllRows();
		}

		private void CopySelectedHandler_Click(object sender, EventArgs e)
		{
			List<Infralution.Controls.VirtualTree.Column> columns = new List<Infralution.Controls.VirtualTree.Column>();
			// HandleGetCellData is passed along so the copied cells come from the same code as the
			// displayed ones.
			Pelreza.SpeedTrace.TraceAnalyzer.TraceView.CopyRowsToClipboard<CallNode2>(_table, columns, null, null, HandleGetCellData);
		}

		List<CallNode2> FilteredTreeItems
		{
			get
			{
				CallNode2 root = _table.DataSource as CallNode2;
				if (root == null) return new List<CallNode2>();
				List<CallNode2> items = new List<CallNode2>();
				// Walks up through Parent from the source node and stops before the root node, so
				// the node comes first, followed by its ancestors. A source that is itself the
				// root gives an empty list.
				while (root != null && !root.IsRoot)
				{
					items.Add(root);
					root = root.Parent;
				}
				return items;
			}
		}

		private void copyChildrenHandler_Click(object sender, EventArgs e)
		{
			CallNode2 root = _table.DataSource as CallNode2;
			if (root == null) return;
			var children = FilteredTreeItems;

			StringBuilder sb = new StringBuilder();
			// Copies every name in FilteredTreeItems, one per line, regardless of the filter text
			// or the toggle.
			foreach (var item in children)
				sb.AppendLine(item.DisplayName);

			Clipboard.SetText(sb.ToString(), TextDataFormat.UnicodeText);
		}

		private void Highlight_TextChanged(object sender, EventArgs e)
		{
			_table.HighlightColumns.Clear();
			// Highlighting is applied to the function column at once; the row rebuild that applies
			// the filter waits for the timer.
			_table.HighlightColumns.Add(_functionColumn.Name);
			_table.HighlightText = _highlightTextBox.Text;
			if (_highlightTimer != null)
			{
				_highlightTimer.Stop();
				_highlightTimer.Dispose();
			}
			_highlightTimer = new System.Windows.Forms.Timer();
			_highlightTimer.Interval = 100;
			_highlightTimer.Tick += new System.EventHandler(this.highlightTimer_Tick);
			_highlightTimer.Start();
		}

		void highlightTimer_Tick(object sender, EventArgs e)
		{
			// Stopping on the first tick makes each timer fire only once.
			_highlightTimer.Stop();
			UpdateUiHandler();
		}

		/// <summary>
		/// The optional parameters let this method serve as the toggle's Click handler and also be
		/// called directly from the timer.
		/// </summary>
		private void UpdateUiHandler(object sender = null, EventArgs e = null)
		{
			try
			{
				TextMatcher.EnableWaitCursorForm(this);
				_table.UpdateRows();
			}
			finally
			{
				// The finally block restores the cursor even when UpdateRows throws.
				TextMatcher.DisableWaitCursorForm(this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The column Name values set here are the keys that HandleGetCellData switches on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeSearchForm));
			this._table = new TraceTree();
			this._functionColumn = new Infralution.Controls.VirtualTree.Column();
			this._idColumn = new Infralution.Controls.VirtualTree.Column();
			this._durationColumn = new Infralution.Controls.VirtualTree.Column();
			this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._copySelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.copyChildrenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this._toolStrip = new System.Windows.Forms.ToolStrip();
			this.highLightLabel = new System.Windows.Forms.ToolStripLabel();
			this._highlightTextBox = new System.Windows.Forms.ToolStripTextBox();
			this._showFullTimeCheckbox = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this._table)).BeginInit();
			this._contextMenu.SuspendLayout();
			this._toolStripContainer.TopToolStripPanel.SuspendLayout();
			this._toolStripContainer.SuspendLayout();
			this._toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _table
			// 
			this._table.AllowAutoScrollMainColumn = true;
			this._table.CellDataHighlight = null;
			this._table.ColumnCustomizeFormTitle = "Select Columns";
			this._table.Columns.Add(this._functionColumn);
			this._table.Columns.Add(this._idColumn);
			this._table.Columns.Add(this._durationColumn);
			this._table.ContextMenuResetToDefaultsEnabled = true;
			this._table.GroupIndicatorBelowIncludeGroups = null;
			this._table.EnableIndentIndication = true;
			this._table.ExpandOnDoubleClick = false;
			this._table.HighlightText = null;
			this._table.IndentOffset = -20;
			this._table.IsHighlightingActive = true;
			this._table.KeepSelection = true;
			this._table.Location = new System.Drawing.Point(0, 0);
			this._table.MaximumHighlightedRows = 0;
			this._table.Name = "virtualTree1";
			this._table.RowEvenStyleBackup = null;
			this._table.RowOddStyleBackup = null;
			this._table.ShowExpandedGroupIndicators = false;
			this._table.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Explorer;
			this._table.TabIndex = 0;
			this._table.ColumnSelectionEnabled = false;
			this._table.UseHierachicSelection = false;
			// 
			// _functionColumn
			// 
			this._functionColumn.Caption = "Function";
			this._functionColumn.Name = "_functionColumn";
			this._functionColumn.Sortable = false;
			this._functionColumn.Width = 600;
			// 
			// _idColumn
			// 
			this._idColumn.Caption = "Type ID";
			this._idColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this._idColumn.Name = "_idColumn";
			this._idColumn.Sortable = false;
			// 
			// _durationColumn
			// 
			this._durationColumn.Caption = "Duration";
			this._durationColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this._durationColumn.Image = ((System.Drawing.Image)(resources.GetObject("outTimeColumn.Image")));
			this._durationColumn.Name = "_durationColumn";
			this._durationColumn.Sortable = false;
			// 
			// _contextMenu
			// 
			this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._selectAllMenuItem,
            this._copySelectedMenuItem,
            this._toolStripSeparator,
            this.copyChildrenMenuItem});
			this._contextMenu.Name = "_contextMenu";
			this._contextMenu.Size = new System.Drawing.Size(231, 98);
			// 
			// _selectAllMenuItem
			// 
			this._selectAllMenuItem.Name = "_selectAllMenuItem";
			this._selectAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
			this._selectAllMenuItem.Size = new System.Drawing.Size(230, 22);
			this._selectAllMenuItem.Text = "Select All";
			this._selectAllMenuItem.Click += new System.EventHandler(this.SelectAllMenu_Click);
			// 
			// _copySelectedMenuItem
			// 
			this._copySelectedMenuItem.Name = "_copySelectedMenuItem";
			this._copySelectedMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this._copySelectedMenuItem.Size = new System.Drawing.Size(230, 22);
			this._copySelectedMenuItem.Text = "Copy Selected";
			this._copySelectedMenuItem.Click += new System.EventHandler(this.CopySelectedHandler_Click);
			// 
			// _toolStripSeparator
			// 
			this._toolStripSeparator.Name = "_toolStripSeparator";
			this._toolStripSeparator.Size = new System.Drawing.Size(227, 6);
			// 
			// copyChildrenMenuItem
			// 
			this.copyChildrenMenuItem.Name = "copyChildrenMenuItem";
			this.copyChildrenMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
			this.copyChildrenMenuItem.Size = new System.Drawing.Size(230, 22);
			this.copyChildrenMenuItem.Text = "Copy Children to Clipboard";
			this.copyChildrenMenuItem.Click += new System.EventHandler(this.copyChildrenHandler_Click);
			// 
			// _toolStripContainer
			// 
			// 
			// _toolStripContainer.ContentPanel
			// 
			this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(834, 237);
			this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this._toolStripContainer.Name = "_toolStripContainer";
			this._toolStripContainer.Size = new System.Drawing.Size(834, 262);
			this._toolStripContainer.TabIndex = 1;
			this._toolStripContainer.Text = "_toolStripContainer";
			// 
			// _toolStripContainer.TopToolStripPanel
			// 
			this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStrip);
			// 
			// _toolStrip
			// 
			this._toolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.highLightLabel,
            this._highlightTextBox,
            this._showFullTimeCheckbox});
			this._toolStrip.Location = new System.Drawing.Point(3, 0);
			this._toolStrip.Name = "_toolStrip";
			this._toolStrip.Size = new System.Drawing.Size(273, 25);
			this._toolStrip.TabIndex = 0;
			// 
			// highLightLabel
			// 
			this.highLightLabel.Name = "highLightLabel";
			this.highLightLabel.Size = new System.Drawing.Size(36, 22);
			this.highLightLabel.Text = "Filter:";
			// 
			// _highlightTextBox
			// 
			this._highlightTextBox.Name = "_highlightTextBox";
			this._highlightTextBox.Size = new System.Drawing.Size(200, 25);
			this._highlightTextBox.TextChanged += new System.EventHandler(this.Highlight_TextChanged);
			// 
			// _showFullTimeCheckbox
			// 
			this._showFullTimeCheckbox.Checked = true;
			this._showFullTimeCheckbox.CheckOnClick = true;
			this._showFullTimeCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._showFullTimeCheckbox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._showFullTimeCheckbox.Image = Icons.Search;
			this._showFullTimeCheckbox.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._showFullTimeCheckbox.Name = "_showFullTimeCheckbox";
			this._showFullTimeCheckbox.Size = new System.Drawing.Size(23, 22);
			this._showFullTimeCheckbox.Text = "_showFullTimeCheckbox";
			this._showFullTimeCheckbox.Click += new System.EventHandler(this.UpdateUiHandler);
			// 
			// TreeSearchForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(834, 262);
			this.Controls.Add(this._toolStripContainer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "TraceTableForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Function";
			((System.ComponentModel.ISupportInitialize)(this._table)).EndInit();
			this._contextMenu.ResumeLayout(false);
			this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this._toolStripContainer.TopToolStripPanel.PerformLayout();
			this._toolStripContainer.ResumeLayout(false);
			this._toolStripContainer.PerformLayout();
			this._toolStrip.ResumeLayout(false);
			this._toolStrip.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
