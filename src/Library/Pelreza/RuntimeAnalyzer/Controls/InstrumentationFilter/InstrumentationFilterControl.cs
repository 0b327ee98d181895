/*
 * Edits a flat list of text entries shown as the rows of a one-level virtual tree, with add,
 * delete, clear, load and save commands and a wildcard filter box. The items list holds the
 * entries. The tree reads them through the GetChildren and GetCellData handlers, and in-place
 * edits come back through SetCellValue, so every change to items is followed by UpdateRows. The
 * Text property joins entries into lines and parses lines back into entries, and load and save go
 * through it. Typing in the filter box restarts a timer whose tick refreshes the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using Infralution.Controls.VirtualTree;
using System.Windows.Forms;
using System.Diagnostics;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.Common;

namespace Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter
{
	public class InstrumentationFilterControl : UserControl
	{
		#region Properties

		public Image SearchImage
		{
			get { return this.toolStripButtonInstantFilter.Image; }
			set { this.toolStripButtonInstantFilter.Image = value; }
		}

		public Image DeleteImage
		{
			get { return this.clearAllToolStripMenuItem.Image; }
			set { this.clearAllToolStripMenuItem.Image = value; }
		}

		/// <summary>
		/// The designer starts the delete button disabled, so it becomes usable only once a row is
		/// selected.
		/// </summary>
		private void virtualTreeExPrefetchList_SelectionChanged(object sender, EventArgs e)
		{
			this.toolStripButtonDelete.Enabled = (this.virtualTreeExInstrumentationFilter.SelectedItem != null);
		}

		internal object Context { get; set; }

		internal static string RuntimeAnalyzerGuiName
		{
			get { return "Pelreza " + RuntimeAnalyzerName; }
		}

		internal static string RuntimeAnalyzerName
		{
			get { return ".NET Runtime Analyzer"; }
		}
		#endregion

		#region Fields
		private Timer tmr;
		/// <summary>
		/// The tree's rows come from a filtered copy built in GetChildren, so changes must be made
		/// here and then followed by UpdateRows.
		/// </summary>
		private readonly List<Item> items = new List<Item>();
		#endregion

		#region Constructor
		public InstrumentationFilterControl()
		{
			InitializeComponent();

			// Add components dynamically as the Resource Version does not support it
			toolStripContainer.ContentPanel.Controls.Add(this.virtualTreeExInstrumentationFilter);

			// Runs after InitializeComponent, so it overrides the designer's false value.
			virtualTreeExInstrumentationFilter.TurnOffIndentationIndication = true;

			virtualTreeExInstrumentationFilter.IndentOffset = -20;
			virtualTreeExInstrumentationFilter.HighlightColumns.Add(columnName.Name);
			virtualTreeExInstrumentationFilter.ContextMenuStrip = this.contextMenuStripTree;
			virtualTreeExInstrumentationFilter.SelectionChanged += new EventHandler(virtualTreeExPrefetchList_SelectionChanged);

			virtualTreeExInstrumentationFilter.AllowRowResize = false;
			virtualTreeExInstrumentationFilter.ShowRowHeaders = true;
			virtualTreeExInstrumentationFilter.RowHeaderWidth = 20;

			virtualTreeExInstrumentationFilter.Dock = DockStyle.Fill;
			virtualTreeExInstrumentationFilter.AutoFitColumns = true;
			virtualTreeExInstrumentationFilter.DataSource = this.items;

			virtualTreeExInstrumentationFilter.ShowRootRow = false;
			virtualTreeExInstrumentationFilter.ShowColumnHeaders = false;

			virtualTreeExInstrumentationFilter.SetCellValue += new SetCellValueHandler(VirtualTreeEx1_SetCellValue);
			virtualTreeExInstrumentationFilter.GetChildren += new GetChildrenHandler(VirtualTreeEx1_GetChildren);
			virtualTreeExInstrumentationFilter.GetCellData += new GetCellDataHandler(VirtualTreeEx1_GetCellData);

			// An always-visible edit box makes each row editable in place, and edits reach items
			// through VirtualTreeEx1_SetCellValue.
			columnName.CellEditor = new CellEditor { Control = new Infralution.Controls.UniversalEditBox(), DisplayMode = CellEditorDisplayMode.Always };
			virtualTreeExInstrumentationFilter.UpdateRows();
		}

		/// <summary>
		/// Only the hidden root (level 0) gets children and items get none, so the tree stays one
		/// level deep. The filter is wrapped once per call, so "Foo" becomes "*foo*".
		/// </summary>
		void VirtualTreeEx1_GetChildren(object sender, GetChildrenEventArgs e)
		{
			string filter = StringToFilter(this.textBoxFilter.Text);

			// return the filter items as children of the root
			if (e.Row.Level == 0)
			{
				List<Item> instrumentationFilterList = new List<Item>();
				foreach (Item item in items)
				{
					if (IsValidItem(item, filter))
					{
						instrumentationFilterList.Add(item);
					}
				}
				e.Children = instrumentationFilterList;
			}
		}

		/// <summary>
		/// Null or empty text is returned unchanged, so IsEmptyFilter still sees it as empty.
		/// </summary>
		private static string StringToFilter(string filter)
		{
			return string.IsNullOrEmpty(filter) ? filter : "*" + filter.ToLower() + "*";
		}

		/// <summary>
		/// With the instant-filter button checked, every item passes and the typed text only drives
		/// highlighting. A filter that is empty or made only of asterisks also lets everything
		/// through, and an item whose value is null never matches.
		/// </summary>
		private bool IsValidItem(Item currentItem, string filter)
		{
			if (this.toolStripButtonInstantFilter.Checked == true)
				return true;

			if (IsEmptyFilter(filter))
				return true;
		
			// Input from GetChildren is already wrapped, so "Foo" arrives as "*foo*" and is tested
			// as "**foo**". Both pattern and value are lowercased before the match.
			string currentFilter = "*" + filter.ToLower() + "*";

			bool filterSucceeded = false;
			if (currentItem != null)
			{
				if(currentItem.Value != null)
				{
					if (Utility.IsMatch(currentFilter, currentItem.Value.ToLower()))
					{
						filterSucceeded = true;
					}
				}
			}
			return filterSucceeded;
		}

		void VirtualTreeEx1_GetCellData(object sender, GetCellDataEventArgs e)
		{
			Item item = e.Row.Item as Item;
			// Only the name column is filled, and the row item is taken to be an Item.
			if (e.Column.Name == "columnName")
			{
				e.CellData.Value = item.Value;
			}
		}

		/// <summary>
		/// Writes into the same Item object that items holds, so Text and Save see the edit at
		/// once. A non-string new value is stored as null.
		/// </summary>
		void VirtualTreeEx1_SetCellValue(object sender, SetCellValueEventArgs e)
		{
			(e.Row.Item as Item).Value = e.NewValue as string;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// Keeps the tree's enabled state in step with the control's.
			virtualTreeExInstrumentationFilter.Enabled = this.Enabled;
		}

		public override string Text
		{
			// Each entry is followed by a line break, so the result ends with one when items is
			// not empty.
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (Item item in this.items)
				{
					sb.AppendLine(item.Value);
				}
				return sb.ToString();
			}
			set
			{
				// Clearing comes first, so a null value leaves the list empty.
				this.items.Clear();
				if (value != null)
				{
					// Splits only on carriage returns and trims CR, LF and spaces from each piece.
					// So "a\r\nb\r\n" gives "a" and "b", while "a\nb" stays one entry. Blank
					// pieces are dropped.
					string[] args = value.Split('\r');
					List<Item> itemList = new List<Item>();
					foreach (string arg in args)
					{
						Item item = new Item { Value = arg.Trim(new char[] { '\r', '\n', ' ' }) };
						if (!string.IsNullOrEmpty(item.Value))
							itemList.Add(item);
					}
					this.items.AddRange(itemList);
				}
				this.virtualTreeExInstrumentationFilter.UpdateRows();
			}
		}

		private void singleAddToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Row selectedRow = this.virtualTreeExInstrumentationFilter.SelectedRow;

			Item item = new Item
			{
				Value = string.Empty
			};


			// With no selection the empty entry is appended. Otherwise it goes in at the selected
			// row's child index, ahead of that row.
			if (selectedRow == null)
			{
				this.items.Add(item);
			}
			else
			{
				int insertAt = selectedRow.ChildIndex;
				this.items.Insert(insertAt, item);
			}

			this.virtualTreeExInstrumentationFilter.UpdateRows();
			// Selecting only works after UpdateRows, because the tree learns of the new item only
			// when it queries the list again.
			this.virtualTreeExInstrumentationFilter.SelectedItem = item;
		}

		private void bulkAddToolStripMenuItem_Click(object sender, EventArgs e)
		{
			BulkAddForm form = new BulkAddForm();
			if (form.ShowDialog() != DialogResult.OK)
				return;

			// Parses the dialog text the same way the Text setter does.
			string[] args = form.JobToAdd.Split('\r');
			List<Item> itemList = new List<Item>();
			foreach (string arg in args)
			{
				Item item = new Item { Value = arg.Trim(new char[] { '\r', '\n', ' ' }) };
				if (!string.IsNullOrEmpty(item.Value))
					itemList.Add(item);
			}

			Row selectedRow = this.virtualTreeExInstrumentationFilter.SelectedRow;

			if (selectedRow == null)
			{
				this.items.AddRange(itemList);
			}
			else
			{
				int insertAt = selectedRow.ChildIndex;
				this.items.InsertRange(insertAt, itemList);
			}


			this.virtualTreeExInstrumentationFilter.UpdateRows();
			// If the dialog text had no non-blank lines, nothing is selected.
			if (itemList.Count > 0)
			{
				this.virtualTreeExInstrumentationFilter.SelectedItem = itemList[0];
			}
		}

		private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.items.Clear();
			this.virtualTreeExInstrumentationFilter.UpdateRows();
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			// Collects the selected items, then rebuilds items without them, keeping the order of
			// the rest.
			List<Item> itemsToDelete = new List<Item>();
			foreach (var item in this.virtualTreeExInstrumentationFilter.SelectedItems)
			{
				Item instrItem = (item as Item);
				if (instrItem != null)
				{
					itemsToDelete.Add(instrItem);
				}
			}
			List<Item> currentItems = new List<Item>(this.items);
			this.items.Clear();
			foreach (Item item in currentItems)
			{
				if (!itemsToDelete.Contains(item))
				{
					this.items.Add(item);
				}
			}
			virtualTreeExInstrumentationFilter.UpdateRows();
		}

		#endregion

		private void toolStripTextBoxFilter_TextChanged(object sender, EventArgs e)
		{
			// Highlighting follows each keystroke at once, while the slower row refresh waits for
			// the timer.
			virtualTreeExInstrumentationFilter.HighlightText = textBoxFilter.Text;

			// Each keystroke throws away the pending timer and starts a new one, 100 ms in instant
			// mode and 250 ms otherwise. The refresh therefore runs only after a pause in typing.
			if (tmr != null)
			{
				tmr.Stop();
				tmr.Dispose();
			}

			tmr = new Timer { Interval = toolStripButtonInstantFilter.Checked ? 100 : 250 };
			tmr.Tick += new EventHandler(tmr_Tick);
			tmr.Start();
		}

		void tmr_Tick(object sender, EventArgs e)
		{
			// Stopped so each timer fires only once.
			tmr.Stop();
			// A null sender tells the click handler that the call came from the timer.
			ToolStripButtonInstantFilter_Click(null, null);
		}

		/// <summary>
		/// A timer call in instant mode only redraws the existing rows through UpdateRowData, since
		/// GetChildren lets every item through then anyway. A real click, or any call with instant
		/// mode off, rebuilds the rows through UpdateRows and GetChildren.
		/// </summary>
		private void ToolStripButtonInstantFilter_Click(object sender, EventArgs e)
		{
			if (this.toolStripButtonInstantFilter.Checked)
			{
				if (sender == null)
				{
					this.virtualTreeExInstrumentationFilter.UpdateRowData();
					return;
				}
			}
			this.virtualTreeExInstrumentationFilter.UpdateRows();
		}

		private void toolStripButtonOpen_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.Filter = "Filter settings (*.rtipf)| *.rtipf";
				fileDialog.CheckPathExists = true;
				if(fileDialog.ShowDialog() != DialogResult.OK)
					return;
				// Assigning Text replaces every current entry with the file's lines.
				this.Text = File.ReadAllText(fileDialog.FileName);
			}
			catch (Exception exp)
			{
				// Read errors are written to trace output and reported in a message box, and the
				// list stays as it was.
				Trace.WriteLine(exp.ToString());
				DialogResult dlgRes = SimpleApiOriginal.ErrorMessageBox("Load instrumentation filter settings failed", RuntimeAnalyzerGuiName);
			}
		}

		private void toolStripButtonSave_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog fileDialog = new SaveFileDialog();
				fileDialog.Filter = "Filter settings (*.rtipf)| *.rtipf";
				fileDialog.CheckPathExists = true;
				if(fileDialog.ShowDialog() != DialogResult.OK)
					return;
				// Writes one entry per line, in the same format the load path parses.
				File.WriteAllText(fileDialog.FileName, this.Text);
			}
			catch (Exception exp)
			{
				Trace.WriteLine(exp.ToString());
				DialogResult dlgRes = SimpleApiOriginal.ErrorMessageBox("Storing instrumentation filter settings failed", RuntimeAnalyzerGuiName);
			}
		}

		/// <summary>
		/// Examples: "***" trims to "" and counts as empty, while "*a*" does not.
		/// </summary>
		public static bool IsEmptyFilter(string filterText)
		{
			if (string.IsNullOrEmpty(filterText))
			{
				return true;
			}
			filterText = filterText.Trim(new char[] {'*'});
			if(string.IsNullOrEmpty(filterText))
			{
				return true;
			}

			return false;
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private ToolStripContainer toolStripContainer;
		private ToolStrip toolStrip;
		private ToolStripLabel toolStripLabel4;
		private ToolStripLabel toolStripLabel6;
		private ToolStripTextBox textBoxFilter;
		private ToolStripButton toolStripButtonInstantFilter;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonOpen;
		private ToolStripButton toolStripButtonSave;
		private ToolStripSeparator toolStripSeparator2;
		private VirtualTreeEx virtualTreeExInstrumentationFilter;
		private Column columnName;
		private ContextMenuStrip contextMenuStripTree;
		private ToolStripMenuItem clearAllToolStripMenuItem;
		private ToolStripDropDownButton toolStripDropDownButton1;
		private ToolStripMenuItem singleAddToolStripMenuItem;
		private ToolStripMenuItem bulkAddToolStripMenuItem;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentationFilterControl));
			this.toolStripContainer = new ToolStripContainer();
			this.toolStrip = new ToolStrip();
			this.toolStripLabel4 = new ToolStripLabel();
			this.toolStripDropDownButton1 = new ToolStripDropDownButton();
			this.singleAddToolStripMenuItem = new ToolStripMenuItem();
			this.bulkAddToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripButtonDelete = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripButtonOpen = new ToolStripButton();
			this.toolStripButtonSave = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.toolStripLabel6 = new ToolStripLabel();
			this.textBoxFilter = new ToolStripTextBox();
			this.toolStripButtonInstantFilter = new ToolStripButton();
			this.virtualTreeExInstrumentationFilter = new VirtualTreeEx();
			this.columnName = new Column();
			this.contextMenuStripTree = new ContextMenuStrip(this.components);
			this.clearAllToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.virtualTreeExInstrumentationFilter)).BeginInit();
			this.contextMenuStripTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer
			// 
			this.toolStripContainer.ContentPanel.Margin = new Padding(4);
			this.toolStripContainer.ContentPanel.Size = new Size(564, 352);
			this.toolStripContainer.Dock = DockStyle.Fill;
			this.toolStripContainer.Location = new Point(0, 0);
			this.toolStripContainer.Margin = new Padding(4);
			this.toolStripContainer.Name = "toolStripContainer";
			this.toolStripContainer.Size = new Size(564, 377);
			this.toolStripContainer.TabIndex = 2;
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
			// 
			// toolStrip
			// 
			this.toolStrip.Dock = DockStyle.None;
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.toolStripLabel4,
				this.toolStripDropDownButton1,
				this.toolStripButtonDelete,
				this.toolStripSeparator1,
				this.toolStripButtonOpen,
				this.toolStripButtonSave,
				this.toolStripSeparator2,
				this.toolStripLabel6,
				this.textBoxFilter,
				this.toolStripButtonInstantFilter});
			this.toolStrip.Location = new Point(3, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new Size(364, 25);
			this.toolStrip.TabIndex = 0;
			// 
			// toolStripLabel4
			// 
			this.toolStripLabel4.Name = "toolStripLabel4";
			this.toolStripLabel4.Size = new Size(0, 22);
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] {
				this.singleAddToolStripMenuItem,
				this.bulkAddToolStripMenuItem});
			this.toolStripDropDownButton1.Image = ((Image)(resources.GetObject("toolStripDropDownButton1.Image")));
			this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			this.toolStripDropDownButton1.Padding = new Padding(10, 0, 0, 0);
			this.toolStripDropDownButton1.Size = new Size(39, 22);
			this.toolStripDropDownButton1.Text = "Add";
			// 
			// singleAddToolStripMenuItem
			// 
			this.singleAddToolStripMenuItem.Name = "singleAddToolStripMenuItem";
			this.singleAddToolStripMenuItem.Size = new Size(152, 22);
			this.singleAddToolStripMenuItem.Text = "Single Add";
			this.singleAddToolStripMenuItem.Click += new EventHandler(this.singleAddToolStripMenuItem_Click);
			// 
			// bulkAddToolStripMenuItem
			// 
			this.bulkAddToolStripMenuItem.Name = "bulkAddToolStripMenuItem";
			this.bulkAddToolStripMenuItem.Size = new Size(152, 22);
			this.bulkAddToolStripMenuItem.Text = "Bulk Add";
			this.bulkAddToolStripMenuItem.Click += new EventHandler(this.bulkAddToolStripMenuItem_Click);
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDelete.Enabled = false;
			this.toolStripButtonDelete.Image = ((Image)(resources.GetObject("toolStripButtonDelete.Image")));
			this.toolStripButtonDelete.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Size = new Size(23, 22);
			this.toolStripButtonDelete.Text = "Delete";
			this.toolStripButtonDelete.Click += new EventHandler(this.toolStripButtonDelete_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			// 
			// toolStripButtonOpen
			// 
			this.toolStripButtonOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonOpen.Image = ((Image)(resources.GetObject("toolStripButtonOpen.Image")));
			this.toolStripButtonOpen.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonOpen.Name = "toolStripButtonOpen";
			this.toolStripButtonOpen.Size = new Size(23, 22);
			this.toolStripButtonOpen.Text = "Load";
			this.toolStripButtonOpen.Click += new EventHandler(this.toolStripButtonOpen_Click);
			// 
			// toolStripButtonSave
			// 
			this.toolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSave.Image = ((Image)(resources.GetObject("toolStripButtonSave.Image")));
			this.toolStripButtonSave.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonSave.Name = "toolStripButtonSave";
			this.toolStripButtonSave.Size = new Size(23, 22);
			this.toolStripButtonSave.Text = "Save";
			this.toolStripButtonSave.Click += new EventHandler(this.toolStripButtonSave_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Margin = new Padding(20, 0, 0, 0);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(6, 25);
			// 
			// toolStripLabel6
			// 
			this.toolStripLabel6.Margin = new Padding(10, 1, 0, 2);
			this.toolStripLabel6.Name = "toolStripLabel6";
			this.toolStripLabel6.Size = new Size(36, 22);
			this.toolStripLabel6.Text = "Filter:";
			// 
			// textBoxFilter
			// 
			this.textBoxFilter.Name = "toolStripTextBoxFilter";
			this.textBoxFilter.Size = new Size(150, 25);
			this.textBoxFilter.TextChanged += new EventHandler(this.toolStripTextBoxFilter_TextChanged);
			// 
			// toolStripButtonInstantFilter
			// 
			this.toolStripButtonInstantFilter.AccessibleDescription = "";
			this.toolStripButtonInstantFilter.CheckOnClick = true;
			this.toolStripButtonInstantFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonInstantFilter.ImageTransparentColor = Color.Magenta;
			this.toolStripButtonInstantFilter.Name = "toolStripButtonInstantFilter";
			this.toolStripButtonInstantFilter.Size = new Size(23, 22);
			this.toolStripButtonInstantFilter.Text = "Instant Search (Debug Output)";
			this.toolStripButtonInstantFilter.Click += new EventHandler(this.ToolStripButtonInstantFilter_Click);
			// 
			// virtualTreeExInstrumentationFilter
			// 
			this.virtualTreeExInstrumentationFilter.AllowAutoScrollMainColumn = false;
			this.virtualTreeExInstrumentationFilter.CellDataHandler = null;
			this.virtualTreeExInstrumentationFilter.ColumnCustomizeFormTitle = "Customize Columns";
			this.virtualTreeExInstrumentationFilter.Columns.Add(this.columnName);
			this.virtualTreeExInstrumentationFilter.ContextMenuResetToDefaultsEnabled = true;
			this.virtualTreeExInstrumentationFilter.DefaultRowStyle = null;
			this.virtualTreeExInstrumentationFilter.EnableIndentIndication = false;
			this.virtualTreeExInstrumentationFilter.ExpandOnDoubleClick = false;
			this.virtualTreeExInstrumentationFilter.HighlightText = null;
			this.virtualTreeExInstrumentationFilter.IsHighlightingActive = true;
			this.virtualTreeExInstrumentationFilter.KeepSelection = true;
			this.virtualTreeExInstrumentationFilter.Location = new Point(0, 0);
			this.virtualTreeExInstrumentationFilter.MinLevel = 0;
			this.virtualTreeExInstrumentationFilter.Name = "virtualTreeEx1";
			this.virtualTreeExInstrumentationFilter.RowEvenStyleBackup = null;
			this.virtualTreeExInstrumentationFilter.RowOddStyleBackup = null;
			this.virtualTreeExInstrumentationFilter.RowSelectedUnfocusedStyle.BackColor = Color.FromArgb(0, 228, 228, 228);
			this.virtualTreeExInstrumentationFilter.ShowIndentIndication = false;
			this.virtualTreeExInstrumentationFilter.StyleTemplate = StyleTemplate.Simple;
			this.virtualTreeExInstrumentationFilter.TabIndex = 0;
			this.virtualTreeExInstrumentationFilter.TurnOffIndentationIndication = false;
			this.virtualTreeExInstrumentationFilter.UseHierachicSelection = false;
			// 
			// columnName
			// 
			this.columnName.Caption = "Name";
			this.columnName.Name = "columnName";
			// 
			// contextMenuStripTree
			// 
			this.contextMenuStripTree.Items.AddRange(new ToolStripItem[] {
				this.clearAllToolStripMenuItem});
			this.contextMenuStripTree.Name = "contextMenuStripTree";
			this.contextMenuStripTree.Size = new Size(119, 26);
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			this.clearAllToolStripMenuItem.Size = new Size(118, 22);
			this.clearAllToolStripMenuItem.Text = "Clear All";
			this.clearAllToolStripMenuItem.Click += new EventHandler(this.clearAllToolStripMenuItem_Click);
			// 
			// InstrumentationFilterControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer);
			this.Name = "InstrumentationFilterControl";
			this.Size = new Size(564, 377);
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.virtualTreeExInstrumentationFilter)).EndInit();
			this.contextMenuStripTree.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
