using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App.Tree
{
	public partial class LayerTreeControl : UserControl
	{
		private PathCallback model;
		private List<LayerItem> pageItems;
		private int depth;
		private ItemKind viewMode;
		private List<string> layers;
		private FunctionCatalog functionList;
		private System.Windows.Forms.Timer refreshTimer;
		private System.ComponentModel.IContainer components;
		private VirtualTreeControl tree;
		private Infralution.Controls.VirtualTree.CellEditor nameEditor;
		private Infralution.Controls.VirtualTree.CellEditor scaleEditor;
		private Infralution.Controls.VirtualTree.Column functionColumn;
		private Infralution.Controls.VirtualTree.CellEditor colorEditor;
		private Infralution.Controls.UniversalEditBox nameEditBox;
		private Infralution.Controls.UniversalEditBox valueEditBox;
		private System.Windows.Forms.NumericUpDown depthUpDown;
		private System.Windows.Forms.NumericUpDown indentUpDown;
		private System.Windows.Forms.ContextMenuStrip treeMenu;
		private System.Windows.Forms.ToolStripMenuItem expandMenuItem;
		private System.Windows.Forms.ToolStripMenuItem collapseMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
		private System.Windows.Forms.ToolStripSeparator menuSeparator;
		private Infralution.Controls.VirtualTree.Column nameColumn;
		private Infralution.Controls.VirtualTree.Column typeColumn;
		private Infralution.Controls.VirtualTree.CellEditor dataTypeEditor;
		private System.Windows.Forms.CheckBox includeCheckBox;
		private Infralution.Controls.VirtualTree.Column checkColumn;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton addButton;
		private System.Windows.Forms.ToolStripButton deleteButton;
		private System.Windows.Forms.ToolStripButton moveUpButton;
		private System.Windows.Forms.ToolStripContainer toolContainer;
		private Infralution.Controls.VirtualTree.CellEditor commentEditor;
		private System.Windows.Forms.CheckBox enabledCheckBox;
		private System.Windows.Forms.ToolStripSeparator firstSeparator;
		private System.Windows.Forms.ToolStripButton upButton;
		private System.Windows.Forms.ToolStripButton downButton;
		private Infralution.Controls.VirtualTree.Column stateColumn;
		private System.Windows.Forms.ToolStripMenuItem sortMenuItem;
		private System.Windows.Forms.ToolStripSeparator secondSeparator;
		private Infralution.Controls.VirtualTree.Column valueColumn;
		private Infralution.Controls.VirtualTree.CellEditor booleanEditor;
		private Infralution.Controls.VirtualTree.Column iconColumn;
		private Infralution.Controls.VirtualTree.CellEditor functionEditor;
		private Infralution.Controls.VirtualTree.Column extraColumn;
		private Infralution.Controls.VirtualTree.CellEditor choiceEditor;
		private Infralution.Controls.VirtualTree.Column keyColumn;
		private Infralution.Controls.VirtualTree.Column descriptionColumn;
		private System.Windows.Forms.ToolStripSeparator thirdSeparator;
		private System.Windows.Forms.ToolStripLabel statusLabel;
		protected System.Windows.Forms.ToolStripTextBox searchBox;
		private System.Windows.Forms.ToolStripButton searchButton;
		private System.Windows.Forms.ContextMenuStrip columnMenu;
		private System.Windows.Forms.ToolStripMenuItem filterMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton optionsButton;
		private System.Windows.Forms.ToolStripMenuItem hideMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showMenuItem;
		private GroupItem itemBuilder = new GroupItem(ItemKind.Unspecified);
		private SearchContext searchContext = new SearchContext();
		private ComboBox typeComboBox = new ComboBox();

		public LayerTreeControl()
		{
			// Only the field is set: the tree does not exist yet, and without the setter's removals
			// the control keeps all of its columns.
			viewMode = ItemKind.Unspecified;
			InitializeTree();
		}

		/// <summary>
		/// Runs InitializeTree first because the Mode setter below edits the tree's columns and
		/// toolbar items, which exist only after that call. Builder is replaced with one of the
		/// same kind before the setter runs.
		/// </summary>
		public LayerTreeControl(ItemKind mode)
		{
			InitializeTree();
			Builder = new GroupItem(mode);
			Mode = mode;
		}

		public event MethodLookupHandler ValueChanged;
		public event EventHandler Activated;
		public event EventHandler Refreshed;

		public List<string> Layers
		{
			get { return layers; }
			set { layers = value; }
		}

		protected ComboBox LayerComboBox
		{
			get { return typeComboBox; }
			set { typeComboBox = value; }
		}

		protected SearchContext Search
		{
			get { return searchContext; }
			set { searchContext = value; }
		}

		public PathCallback ItemProvider
		{
			get { return model; }
			set { model = value; }
		}

		protected List<LayerItem> PageItems
		{
			get { return pageItems; }
			set { pageItems = value; }
		}

		public GroupItem Builder
		{
			get { return itemBuilder; }
			set { itemBuilder = value; }
		}

		public int Depth
		{
			get { return depth; }
			set { depth = value; }
		}

		public System.Windows.Forms.Timer RefreshTimer
		{
			get { return refreshTimer; }
			set { refreshTimer = value; }
		}

		public FunctionCatalog FunctionList
		{
			get { return functionList; }
			set { functionList = value; }
		}

		protected VirtualTreeControl Tree
		{
			get { return tree; }
		}

		/// <summary>
		/// Each mode only removes columns and never adds them back. A control whose mode has
		/// already been set keeps the removals of every earlier assignment.
		/// </summary>
		public ItemKind Mode
		{
			get { return viewMode; }
			set
			{
				viewMode = value;
				// In Folders mode the up/down buttons and their separator become visible, and
				// three columns get captions from the resource table. The check column is removed,
				// along with the value and key column groups. The state column stays, and its
				// header is highlighted.
				if (Mode == ItemKind.Folders)
				{
					firstSeparator.Visible = true;
					downButton.Visible = true;
					upButton.Visible = true;
					nameColumn.Caption = ResourceStrings.GetString(690);
					typeColumn.Caption = ResourceStrings.GetString(721);
					functionColumn.Caption = ResourceStrings.GetString(740);

					tree.Columns.Remove(checkColumn);
					// The value, icon and extra columns are always removed together, so checking
					// for valueColumn alone decides for the whole group. The key/description pair
					// below works the same way.
					if (tree.Columns.Contains(valueColumn))
					{
						tree.Columns.Remove(valueColumn);
						tree.Columns.Remove(iconColumn);
						tree.Columns.Remove(extraColumn);
					}

					if (tree.Columns.Contains(keyColumn))
					{
						tree.Columns.Remove(keyColumn);
						tree.Columns.Remove(descriptionColumn);
					}

					stateColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
				}
				else if (Mode == ItemKind.Unspecified)
				{
					if (tree.Columns.Contains(stateColumn))
					{
						tree.Columns.Remove(stateColumn);
					}

					if (tree.Columns.Contains(valueColumn))
					{
						tree.Columns.Remove(valueColumn);
						tree.Columns.Remove(iconColumn);
						tree.Columns.Remove(extraColumn);
					}

					if (tree.Columns.Contains(keyColumn))
					{
						tree.Columns.Remove(keyColumn);
						tree.Columns.Remove(descriptionColumn);
					}

					nameColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
					typeColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
				}
				else if (Mode == ItemKind.All)
				{
					if (tree.Columns.Contains(stateColumn))
					{
						tree.Columns.Remove(stateColumn);
					}

					if (tree.Columns.Contains(valueColumn))
					{
						tree.Columns.Remove(valueColumn);
						tree.Columns.Remove(iconColumn);
						tree.Columns.Remove(extraColumn);
					}

					if (tree.Columns.Contains(keyColumn))
					{
						tree.Columns.Remove(keyColumn);
						tree.Columns.Remove(descriptionColumn);
					}

					nameColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
					typeColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
					functionColumn.Caption = ResourceStrings.GetString(797);
				}
				else if (Mode == ItemKind.Files)
				{
					if (tree.Columns.Contains(stateColumn))
					{
						tree.Columns.Remove(stateColumn);
					}

					if (tree.Columns.Contains(keyColumn))
					{
						tree.Columns.Remove(keyColumn);
						tree.Columns.Remove(descriptionColumn);
					}

					tree.EnableIndentIndication = false;
					tree.MainColumn = valueColumn;
					iconColumn.ContextSensitive = true;
					functionColumn.ContextSensitive = true;
					tree.GetColumnInContext += new Infralution.Controls.VirtualTree.GetColumnInContextHandler(OnGetColumnInContext);

					valueColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
					extraColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
				}
				else if (Mode == ItemKind.Mixed)
				{
					if (tree.Columns.Contains(stateColumn))
					{
						tree.Columns.Remove(stateColumn);
					}

					if (tree.Columns.Contains(nameColumn))
					{
						tree.Columns.Remove(nameColumn);
					}

					if (tree.Columns.Contains(typeColumn))
					{
						tree.Columns.Remove(typeColumn);
					}

					if (tree.Columns.Contains(iconColumn))
					{
						tree.Columns.Remove(iconColumn);
					}

					if (tree.Columns.Contains(valueColumn))
					{
						tree.Columns.Remove(valueColumn);
					}

					if (tree.Columns.Contains(extraColumn))
					{
						tree.Columns.Remove(extraColumn);
					}

					functionColumn.Caption = ResourceStrings.GetString(820);
					// The function column becomes the main column because the name column was
					// removed just above.
					tree.MainColumn = functionColumn;

					keyColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
					descriptionColumn.HeaderStyle.ForeColor = SystemColors.Highlight;
				}
			}
		}

		/// <summary>
		/// Builds a fresh list on every read, so changing the result does not change PageItems.
		/// PageItems must be set before the read, or the foreach throws on the null list.
		/// </summary>
		public virtual System.Collections.ArrayList VisibleItems
		{
			get
			{
				System.Collections.ArrayList result = new System.Collections.ArrayList();
				foreach (var item in this.PageItems)
				{
					// ExcludedItem entries are dropped even when they carry an ID or key.
					if (item is ExcludedItem)
						continue;

					// An item is kept if at least one of FunctionID or Key is non-empty. For
					// example, FunctionID "" with Key "k" is kept, while both null or "" is
					// dropped.
					if (!string.IsNullOrEmpty(item.FunctionID) || !string.IsNullOrEmpty(item.Key))
					{
						result.Add(item);
					}
				}

				// Only in Unspecified mode is the Builder item appended, always as the last entry,
				// after the filtered page items.
				if (this.Mode == ItemKind.Unspecified)
				{
					result.Add(this.Builder);
				}

				return result;
			}
		}

		/// <summary>
		/// The getter reads only the control's own Enabled. The setter also pushes the value to the
		/// inner tree, so setting Enabled directly leaves tree.TreeEnabled unchanged.
		/// </summary>
		public bool TreeEnabled
		{
			get { return this.Enabled; }
			set
			{
				this.Enabled = value;
				tree.TreeEnabled = value;
			}
		}
	}
}
