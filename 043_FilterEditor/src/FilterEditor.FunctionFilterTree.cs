/*
 * Shows the loaded trace's functions as a tree of namespaces, classes and functions, with a cost
 * column and a checkbox column, and converts checkbox states to filter entries and back. BuildTree
 * walks the trace's function ids and adds each matched function's call count and data length to
 * every node on its path. The virtual tree pulls rows through OnGetChildren and OnGetCellData,
 * which share the root and the comparer that OnSortColumnChanged keeps up to date. Checkbox edits
 * and the FilterEntries setter change LoadState and then call root.Recalculate before the rows are
 * redrawn.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Pelreza.SpeedTrace.MDUtilities;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1;
using System.Diagnostics.CodeAnalysis;


namespace FilterEditor
{
	public class FunctionFilterTree : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Top of the node tree. BuildTree replaces it, and every other member reads it.
		/// </summary>
		TreeNode root;
		bool hideCounts;
		bool isWrapAround;
		System.ComponentModel.IContainer components;
		Infralution.Controls.VirtualTree.Column columnName;
		Infralution.Controls.VirtualTree.Column columnCount;
		ColumnCellTree vt;
		System.Windows.Forms.ContextMenuStrip contextMenu1;
		System.Windows.Forms.ToolStripMenuItem miCollapseAll;
		System.Windows.Forms.ToolStripMenuItem miExpandAll;
		Infralution.Controls.VirtualTree.Column columnSelected;
		Infralution.Controls.VirtualTree.CellEditor checkboxCellEditor;
		System.Windows.Forms.CheckBox cb_selected;

		/// <summary>
		/// Weight of one call in the cost formula, used by both TotalCost and the count column.
		/// </summary>
		double bytesPerCall = 230.0;
		/// <summary>
		/// Shared by OnSortColumnChanged, which sets its key and direction, and OnGetChildren,
		/// which sorts with it.
		/// </summary>
		NodeComparer comparer = new NodeComparer();
		public FunctionFilterTree()
		{
			InitializeComponent();
			vt.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(OnGetCellData);
			vt.GetChildren += new Infralution.Controls.VirtualTree.GetChildrenHandler(OnGetChildren);
			vt.ShowRootRow = true;
			vt.SortColumnChanged += new EventHandler(OnSortColumnChanged);

			Load += new System.EventHandler(this.FunctionFilterTree_Load);

			// The tree is built here and again on Load, so a trace available at either point is
			// shown.
			BuildTree();
		}


		public event System.EventHandler CellValueChanged;

		public long TotalCost
		{
			get
			{ 
				if (null == root)
					return 0;

				// Cost is calls times bytesPerCall plus the summed data length. For example, 1000
				// calls and 500 bytes give 230 * 1000 + 500 = 230500.
				return Convert.ToInt64(bytesPerCall * root.Size + root.FileCount);
			}
		}

		public PreProcessingFilterFilterEntry[] FilterEntries
		{
			get
			{
				List<PreProcessingFilterFilterEntry> entries = new List<PreProcessingFilterFilterEntry>();
				// Entries come out in post-order, so descendants precede their ancestors and the
				// root entry is always last.
				CollectFilterEntries(root, ref entries);
				return entries.ToArray();
			}

			set
			{
				// A null value throws here, because the List constructor rejects a null
				// collection.
				ApplyFilterEntries(root, new List<PreProcessingFilterFilterEntry>(value) );
				// Recalculate must run after the states change, before the rows are redrawn.
				root.Recalculate();
				vt.UpdateRowData();
			}

		}

		public bool HideCounts
		{
			get
			{
				return this.hideCounts;
			}
			set
			{
				hideCounts = value;
				// Setting false only stores the flag and does not reactivate the column.
				if(value)
					columnCount.Active = false;
			}
		}

		void CollectFilterEntries(TreeNode node, ref List<PreProcessingFilterFilterEntry> entries)
		{
			// gather children
			foreach (TreeNode childItem in node.Children)
			{
				TreeNode child = childItem;
				CollectFilterEntries(child, ref entries);
			}
			PreProcessingFilterFilterEntry entry = new PreProcessingFilterFilterEntry();
			// The root always yields an entry. Other nodes yield one only when their state is
			// non-negative and differs from their parent's, so a subtree that matches its parent
			// adds nothing.
			if (node == root)
			{
				entry.Included = node.LoadState == 1;
				entry.Excluded = node.LoadState == 0;
				entry.FunctionPattern = node.FullName;
				entries.Add(entry);
			}
			else if (node.LoadState >=0 && node.LoadState !=
				node.Parent.LoadState)
			{
				entry.Included = node.LoadState == 1;
				entry.Excluded = node.LoadState == 0;
				entry.FunctionPattern = node.FullName;
				
				entries.Add(entry);
			}

		}

		void ApplyFilterEntries(TreeNode node, List<PreProcessingFilterFilterEntry> entries)
		{
			// Scans from the last entry backwards, so when patterns repeat the last entry wins.
			// For example, [A included, A excluded] leaves A at 0.
			int i = 0;
			while (i < entries.Count)
			{
				PreProcessingFilterFilterEntry entry = entries[(entries.Count - i)-1];
				if (entry.FunctionPattern == node.FullName)
				{
					// An entry with Included false gets 0 whatever Excluded holds. Nodes with no
					// matching pattern keep their current state.
					node.LoadState = entry.Included ? 1 : 0;
					break;
				}
				i++;
			}
			foreach (TreeNode childItem in node.Children)
			{
				TreeNode child = childItem;
				ApplyFilterEntries(child, entries);
			}
		}

		void BuildTree()
		{
			try
			{
				// The root is replaced before the trace check, so with no trace the old DataSource
				// stays bound while root is a fresh empty node.
				root = new TreeNode(StringPool.ReadString(3901), StringPool.ReadString(3901), TreeNode.IconKind.Root, true);

				TreeNode node = root;

				if (ProgramHost.TraceBounds.Trace == null)
					return;
				node = AddFunctions(node, node, StringPool.ReadString(1475));
				// AddFunctions resets node to rootNode after each function, so the root itself is
				// bound.
				vt.DataSource = node;
			}
			catch (System.Exception)
			{}
		}

		TreeNode AddFunctions(TreeNode rootNode, TreeNode node, string pattern)
		{
			// For a function in namespace A.B, class C, with 5 calls, the root, A, B, C and the
			// function node each gain 5.
			foreach (uint id in ProgramHost.TraceBounds.Trace.FunctionIds)
			{
				string name = ProgramHost.TraceBounds.Trace.GetFunctionName(id, FeatureFlags.ActiveFlags.ShowNamespaces, false);
				if(name.EndsWith(StringPool.ReadString(2677)) && name.StartsWith(StringPool.ReadString(2680)))
					continue;
				if(NameMatcher.Matches(pattern, name))
				{
					FeatureFlags function = ProgramHost.TraceBounds.Trace.GetFunction(id);
					node.Size += (int)function.CallCount;
					node.FileCount += function.DataTraceLen;
					TreeNode child = null;
					ArrayList createdNodes = new ArrayList();

					string signature;
					
					// With namespaces hidden or missing, the class hangs directly under the root
					// and the function's Namespace is cleared.
					if (function.Namespace == null || !FeatureFlags.ActiveFlags.ShowNamespaces)
					{
						function.Namespace = "";
					}
					else
					{
						foreach (string part in function.Namespace.Split('.'))
						{
							// Children are matched by name and metadata token, so segments shared
							// by functions merge into one node.
							child = node.FindChild(part, function.MetadataToken);
							if (null == child)
							{
								child = new TreeNode(part, part, TreeNode.IconKind.Namespace, true);
								createdNodes.Add(child);

								node.Children.Add(child);
								child.Parent = node;
								child.Description = child.NamespaceName;
							}
							node = child;
							node.Size += (int)function.CallCount;
							node.FileCount += function.DataTraceLen;
						}
					}

					child = node.FindChild(function.ClassName, function.MetadataToken);
					if (null == child)
					{
						child = new TreeNode(function.ClassName, function.ClassName, TreeNode.IconKind.Class, function.IsClassPublic);

						createdNodes.Add(child);

						node.Children.Add(child);
						child.Parent = node;
						child.Description = child.NamespaceName + StringPool.ReadString(1605) + function.ClassName;
					}
					node = child;
					node.Size += (int)function.CallCount;
					node.FileCount += function.DataTraceLen;

					// With signatures off, signature is null, and concatenating it in
					// AddFunctionNode adds nothing to the node text.
					signature = function.GetSignature(FeatureFlags.ActiveFlags.ShowNamespaces);
					if(!FeatureFlags.ActiveFlags.ShowSignatures)
						signature = null;
					child = null;
					AddFunctionNode(ref node, null, function, ref child, createdNodes, signature);
				}

				node = rootNode;
			}
			return node;
		}
		/// <summary>
		/// Every caller passes a null functionNode, so each matched id gets its own function node,
		/// which is then returned through node.
		/// </summary>
		static void AddFunctionNode(ref TreeNode node, NamespaceEntry namespaceEntry, FeatureFlags function, ref TreeNode functionNode, ArrayList createdNodes, string signature)
		{
			if (null == functionNode)
			{
				functionNode = new TypeNode(function.FunctionName + signature, function.FunctionName, TreeNode.IconKind.Function, function);

				createdNodes.Add(functionNode);

				node.Children.Add(functionNode);
				functionNode.Parent = node;
			}
			node = functionNode;
			node.Size += function.CallCount;
			// A function node counts DataTraceLen once, like its ancestors.
			node.FileCount += function.DataTraceLen;
		}
		void OnSortColumnChanged(object sender, System.EventArgs e)
		{
			comparer.SortKey = vt.SortColumn.Name;
			// Maps the column direction to +1 for ascending and -1 for descending.
			comparer.Direction = (vt.SortColumn.SortDirection == System.ComponentModel.ListSortDirection.Ascending) ? 1 : -1;

		}
		void FunctionFilterTree_Load(object sender, System.EventArgs e)
		{
			BuildTree();
			// The initial view sorts by cost, largest first.
			vt.SortColumn = columnCount;
			vt.SortColumn.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			vt.UpdateRows();
		}
		void OnGetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			try
			{
				// Set first so that a null row or an exception still yields an empty child list.
				e.Children = new ArrayList();
				if (null == e.Row)
					return;
				TreeNode node = e.Row.Item as TreeNode;
				// Sorts in place each time a row is expanded, so it uses the latest comparer
				// settings.
				node.Children.Sort(comparer);

				e.Children = node.Children;
			}
			catch (System.Exception)
			{ 
			}
		}
		void OnGetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			try
			{
				TreeNode node = e.Row.Item as TreeNode;
				
				if (null == node)
				{
					return;
				}

				string pattern = StringPool.ReadString(1475);
				string path = node.Path;
				if (!NameMatcher.Matches(pattern, path))
				{
					// Styles are copied before recoloring so only this cell turns gray, not the
					// shared row style.
					e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
					e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
					e.CellData.EvenStyle.ForeColor = System.Drawing.Color.Gray;
					e.CellData.OddStyle.ForeColor = System.Drawing.Color.Gray;
				}

				if (e.Column == columnName)
				{
					e.CellData.ShowPreview = true;
					e.CellData.PreviewSize = new System.Drawing.Size(18, 18);
					e.CellData.Value = node;
				}
				else if (e.Column == columnCount)
				{
					// Same formula as TotalCost, in megabytes. For example, 10000 calls and 100000
					// bytes give 2400000 / 1048576 ≈ 2.29.
					double megabytes = (node.Size * bytesPerCall + node.FileCount) / (1024.0 * 1024.0);
					e.CellData.Value = megabytes;
					e.CellData.Format = StringPool.ReadString(3908);
				}
				else if (e.Column == columnSelected)
				{
					// Only state 0 shows unchecked. State -1 shows checked but on a gray
					// background.
					if (node.LoadState == 0)
					{
						e.CellData.Value = false;
					}
					else
					{
						e.CellData.Value = true;
					}
					if (node.LoadState == -1)
					{
						e.CellData.EvenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
						e.CellData.EvenStyle.BackColor = System.Drawing.Color.LightGray;
						e.CellData.EvenStyle.ForeColor = System.Drawing.Color.Gray;
						e.CellData.OddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
						e.CellData.OddStyle.BackColor = System.Drawing.Color.LightGray;
						e.CellData.OddStyle.ForeColor = System.Drawing.Color.Gray;
					}
				}
			}
			catch(System.Exception)
			{
				// nothing to do
			}
		}
		void RefreshTree(object sender, System.EventArgs e)
		{
			BuildTree();
			vt.UpdateRows();
		}
		void OnFilterKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				// SuppressKeyPress keeps Return from reaching the control after the rebuild.
				e.SuppressKeyPress = true;
				RefreshTree(null, null);
			}
		}
		void OnExpandAll(object sender, System.EventArgs e)
		{
			try
			{
				// Acts only on selected rows, expanding each one's whole subtree.
				foreach (Infralution.Controls.VirtualTree.Row row in vt.SelectedRows)
				{
					row.ExpandChildren(true);
					row.Expanded = true;
				}
			}
			catch (System.Exception)
			{
			}
		}
		void OnCollapseAll(object sender, System.EventArgs e)
		{
			try
			{
				foreach (Infralution.Controls.VirtualTree.Row row in vt.SelectedRows)
				{
					row.CollapseChildren(true);
					row.Expanded = false;
				}
			}
			catch(System.Exception)
			{ 
			}
		}
		void OnSetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
		{
			if (e.Column == columnSelected)
			{
				TreeNode node = e.Row.Item as TreeNode;
				if (node != null)
				{
					// Recalculate runs from the node's root, so every state in the tree is
					// refreshed.
					node.LoadState = ((bool)e.NewValue ? 1 : 0);
					node.Root.Recalculate();
				}
				vt.UpdateRowData();
			}

			// Raised for an edit in any column, not only the checkbox column.
			if (CellValueChanged != null)
				CellValueChanged.Invoke(this, e);
		}
		void FunctionFilterTree_SizeChanged(object sender, System.EventArgs e)
		{
			// The name column takes the rest of the width, but never less than 200 pixels. For
			// example, a width of 463 with a 100-pixel count column gives 358.
			columnName.Width = Math.Max(200, this.Width - columnCount.Width - 5);
		}

        public bool IsWrapAround
        {
            get
            {
                return this.isWrapAround;
            }
            set
            {
                this.isWrapAround = value;
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
                    components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        

		#region Component Designer generated code
		/// <summary>
		/// Designer setup. The checkbox column is the prefix column, and its editor is never shown,
		/// so edits reach OnSetCellValue.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.contextMenu1 = new System.Windows.Forms.ContextMenuStrip(components);

			this.miCollapseAll = new System.Windows.Forms.ToolStripMenuItem();

			this.miExpandAll = new System.Windows.Forms.ToolStripMenuItem();

			this.vt = new ColumnCellTree();

			this.columnName = new Infralution.Controls.VirtualTree.Column();
			this.columnCount = new Infralution.Controls.VirtualTree.Column();
			this.columnSelected = new Infralution.Controls.VirtualTree.Column();

			this.checkboxCellEditor = new Infralution.Controls.VirtualTree.CellEditor();

			this.cb_selected = new System.Windows.Forms.CheckBox();
			this.contextMenu1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)( this.vt)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenu1
			// 
			this.contextMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miCollapseAll,
			this.miExpandAll});
			this.contextMenu1.Name = StringPool.ReadString(1791);
			this.contextMenu1.Size = new System.Drawing.Size(182, 48);
			// 
			// miCollapseAll
			// 
			this.miCollapseAll.Image = ((System.Drawing.Image)(ToolStripImages.Collapse));
			this.miCollapseAll.Name = StringPool.ReadString(2753);
			this.miCollapseAll.Size = new System.Drawing.Size(181, 22);
			this.miCollapseAll.Text = StringPool.ReadString(2822);
			this.miCollapseAll.Click += new System.EventHandler(this.OnCollapseAll);
			// 
			// miExpandAll
			// 
			this.miExpandAll.Image = ((System.Drawing.Image)(ToolStripImages.Expand));
			this.miExpandAll.Name = StringPool.ReadString(2863);
			this.miExpandAll.Size = new System.Drawing.Size(181, 22);
			this.miExpandAll.Text = StringPool.ReadString(2936);
			this.miExpandAll.Click += new System.EventHandler(this.OnExpandAll);
			// 
			// vt
			// 
			this.vt.AllowAutoScrollMainColumn = false;
            this.vt.AllowDrop = true;
			this.vt.ColumnCustomizeFormTitle = StringPool.ReadString(3698);
			this.vt.Columns.Add(this.columnName);
			this.vt.Columns.Add(this.columnCount);
			this.vt.Columns.Add(this.columnSelected);
			this.vt.ContextMenuStrip = this.contextMenu1;
			this.vt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vt.Editors.Add(this.checkboxCellEditor);
			this.vt.Location = new System.Drawing.Point(0, 0);
			this.vt.MainColumn = this.columnName;
			this.vt.IndentLevel = 0;
			this.vt.Name = StringPool.ReadString(3733);
			this.vt.PrefixColumn = this.columnSelected;
			this.vt.RowOddStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.vt.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.vt.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;

			this.vt.Size = new System.Drawing.Size(463, 333);
			this.vt.TabIndex = 17;
			this.vt.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(OnSetCellValue);
			// 
			// columnName
			// 
			this.columnName.Caption = StringPool.ReadString(2016);
			this.columnName.Name = StringPool.ReadString(1658);
			this.columnName.Width = 280;
			// 
			// columnCount
			// 
			this.columnCount.Caption = StringPool.ReadString(3921);
			this.columnCount.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnCount.Name = StringPool.ReadString(3857);
			// 
			// columnSelected
			// 
			this.columnSelected.Caption = null;
			this.columnSelected.CellEditor = this.checkboxCellEditor;
			this.columnSelected.MinWidth = 20;
			this.columnSelected.Name = StringPool.ReadString(3962);
			this.columnSelected.Width = 20;
			// 
			// checkboxCellEditor
			// 
			this.checkboxCellEditor.Control = this.cb_selected;
			this.checkboxCellEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Never;
			this.checkboxCellEditor.UseCellHeight = false;
			this.checkboxCellEditor.UseCellWidth = false;
			// 
			// cb_selected
			// 
			this.cb_selected.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cb_selected.Location = new System.Drawing.Point(0, 0);
			this.cb_selected.Name = StringPool.ReadString(3989);
			this.cb_selected.Size = new System.Drawing.Size(13, 13);
			this.cb_selected.TabIndex = 0;
            // 
            // FunctionFilterTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vt);
            this.Name = StringPool.ReadString(4008);
            this.Size = new System.Drawing.Size(463, 333);
            this.SizeChanged += new System.EventHandler(this.FunctionFilterTree_SizeChanged);
            this.contextMenu1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vt)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
