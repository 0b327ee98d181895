/*
 * Feeds a list of layer items into a VirtualTree and answers the tree's requests for children, row
 * styles and per-column cell values and editors. SetItems keeps only the LayerItem objects from
 * the data source, and BuildVisibleItems turns them into the numbered PageItems list. The tree
 * reads that list back through BuildChildren when it asks for the root's children. The Mode value
 * decides whether an extra Builder row appears, whether banding follows group numbers and which
 * type editor the rule column gets. InitializeTree sets up Layers, PageItems and the selection
 * handlers that the other methods rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Infralution.Controls.VirtualTree;

namespace App.Tree
{
	/// <summary>
	/// Summary description for TreeListEditor.
	/// </summary>
	public partial class LayerTreeControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Other objects stay in the tree's DataSource but never reach PageItems, so they are never
        /// shown as rows; visible positions are numbered from 1.
        /// </summary>
        public void SetItems(ArrayList items)
		{
			((VirtualTree)tree).DataSource = items;
			List<LayerItem> processSourceList = new List<LayerItem>();

			//	Convert the data source to list of objects
			foreach (object l in items)
			{
				var l2 = l as LayerItem;
				if (l2 != null)
				{
					processSourceList.Add(l2);
				}
			}

			//	Find the correct order of the list
			BuildVisibleItems(processSourceList, 1);

			RefreshTree();
		}

        /// <summary>
        /// Rebuilds PageItems from scratch and gives each kept item a consecutive Position starting
        /// at position. Two neighbouring items with the same Pattern whose IsIncluded and
        /// IsExcluded flags are both flipped cancel out: the earlier one is removed and the later
        /// one is never added. Items whose pattern is "*" are never listed, but they still count as
        /// the previous item for that comparison.
        /// </summary>
        private void BuildVisibleItems(List<LayerItem> items, int position)
        {
            PageItems = new List<LayerItem>();
            LayerItem previousProcess = null;
            foreach (LayerItem process in items)
            {
                if (previousProcess != null)
                {
                    // Example: pattern "a" with included true and excluded false, followed by
                    // pattern "a" with included false and excluded true, leaves neither item in
                    // the list.
                    if (process.Pattern == previousProcess.Pattern)
                    {
                        if (process.IsIncluded == !previousProcess.IsIncluded)
                        {
                            if (process.IsExcluded == !previousProcess.IsExcluded)
                            {
                                bool remove = PageItems.Remove(previousProcess);
                                // previousProcess is left unchanged here, so the next item is
                                // compared against the item that was just removed.
                                continue;
                            }
                        }

                    }
                }
                if (process.Pattern != "*")
                {
                    PageItems.Add(process);
                    process.Position = position;
                    position++;
                }
                previousProcess = process;
            }

            // In mode 0 a trailing item whose pattern is "Others" is dropped. previousProcess is
            // the last item that was not skipped, and if that is a "*" item nothing is removed.
            if (Mode == 0)
            {
                if (previousProcess != null)
                {
                    if (previousProcess.Pattern == "Others")
                    {
                        PageItems.Remove(previousProcess);
                    }
                }
            }
        }

        protected virtual void OnLayersChanged()
		{
		}

		/// <summary>
		/// The column counts as in context only while at least one top-level row is expanded; with
		/// no root row it is out of context.
		/// </summary>
		private void OnGetColumnInContext(object sender, GetColumnInContextEventArgs e)
		{
			if (((VirtualTree)tree).RootRow == null)
			{
				e.InContext = false;
				return;
			}
			bool anyExpanded = false;
			for (int i = 0; i < ((VirtualTree)tree).RootRow.NumChildren; i++)
			{
				if (((VirtualTree)tree).RootRow.ChildRowByIndex(i).Expanded)
				{
					anyExpanded = true;
				}
			}

			e.InContext = anyExpanded;
		}

		private void InitializeTree()
		{
			Layers = new List<string>();
			InitializeComponent();
			// Both editors centre their content and size themselves to their preferred height and
			// width; ApplyCellData hands them out for the include and exclude columns.
			dataTypeEditor.CellAlignment = ContentAlignment.MiddleCenter;
			commentEditor.CellAlignment = ContentAlignment.MiddleCenter;
			dataTypeEditor.UsePreferredHeight = true;
			dataTypeEditor.UsePreferredWidth = true;
			dataTypeEditor.UseCellPadding = true;
			commentEditor.UsePreferredHeight = true;
			commentEditor.UsePreferredWidth = true;
			commentEditor.UseCellPadding = true;
			((VirtualTree)tree).SelectionChanging += new SelectionChangingHandler(CancelGroupSelection);
			((VirtualTree)tree).SelectionChanged += new EventHandler(OnSelectionRefresh);
			new ImageStyleBase(new Bitmap(135, 25)) { Mode = ImageStyleMode.Stretch };
			((VirtualTree)tree).ShowRootRow = false;
			ItemProvider = new PathCallback(GetItemPath);
			PageItems = new List<LayerItem>();
			Depth = 1;
			((VirtualTree)tree).SelectionChanged += new EventHandler(OnTreeSelectionChanged);
			includeCheckBox.AutoSize = false;
			includeCheckBox.FlatStyle = FlatStyle.Flat;
			enabledCheckBox.AutoSize = false;
			enabledCheckBox.FlatStyle = FlatStyle.Flat;
		}

		private void OnTreeSelectionChanged(object sender, EventArgs e)
		{
		}

		private void OnSelectionRefresh(object sender, EventArgs e)
		{
			RefreshSelection();
		}

		/// <summary>
		/// Any selection change that starts or ends on a GroupItem row is cancelled, so a group row
		/// can never become or stay part of the selection.
		/// </summary>
		private void CancelGroupSelection(object sender, SelectionChangingEventArgs e)
		{
			if (e.StartRow != null)
			{
				if (e.StartRow.Item is GroupItem)
				{
					e.Cancel = true;	// We can't leave an "add new parameter" row.
				}
			}
			if (e.EndRow != null)
			{
				if (e.EndRow.Item is GroupItem)
				{
					e.Cancel = true;	// We can't select the "Add new parameter" row.
				}
			}
		}

		private void OnGetChildren(object sender, GetChildrenEventArgs e)
		{
			BuildChildren(sender, e);
		}

		/// <summary>
		/// Only the root row (level 0) gets children: all of PageItems and, in mode 0, the Builder
		/// object cast to LayerItem as the last entry. Rows at deeper levels get an empty list, so
		/// the tree is one level deep. IsItemVisible then filters the combined list.
		/// </summary>
		protected virtual void BuildChildren(object sender, GetChildrenEventArgs e)
		{
			try
			{
				List<LayerItem> list = new List<LayerItem>();
				if (e.Row.Level == 0)
				{
					//	Root row.
					list.AddRange(PageItems);
					if (Mode == 0)
					{
						list.Add((LayerItem)Builder);
					}
				}
				e.Children = list.FindAll(IsItemVisible);
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Styling applies only in Folders mode. Odd and even styles are both set to the one
		/// PickRowStyle returns, so banding follows the item's GroupNumber rather than the row
		/// index.
		/// </summary>
		private void ApplyRowStyle(object sender, GetRowDataEventArgs e)
		{
			LayerItem p = e.Row.Item as LayerItem;
			if (p == null)
			{
				return;
			}

			if (Mode != ItemKind.Folders)
			{
				return;
			}

			Infralution.Controls.Style style = PickRowStyle(p, e.RowData.OddStyle, e.RowData.EvenStyle);
			e.RowData.EvenStyle = style;
			e.RowData.OddStyle = style;
		}

		/// <summary>
		/// Runs for each cell the tree requests and picks its value and editor by column name. Any
		/// object created here is created again on every request for that cell.
		/// </summary>
		private void ApplyCellData(object sender, GetCellDataEventArgs e)
		{
			try
			{
				//	Convert the row item to LayerItem.
				LayerItem p = e.Row.Item as LayerItem;
				if (p == null)
				{
					return;
				}
				ColoredItem as2 = p as ColoredItem;
				
				//	Set tooltip for the [Add new parameter] row.
				if (p is GroupItem)
				{
					e.CellData.ToolTip = "Add new function";
				}

				//	Odd And even style.
				if (Mode == ItemKind.Folders)
				{
					Infralution.Controls.Style style = PickRowStyle(p, e.CellData.OddStyle, e.CellData.EvenStyle);
					e.CellData.EvenStyle = style;
					e.CellData.OddStyle = style;
				}

				switch (e.Column.Name)
				{
					case "IndexColumn":
						if ((object)p is GroupItem)
						{
							return;
						}
						// Rows below a top-level row get a two-part number: the second child of
						// the third top-level row shows "3.2". Top-level rows, whose parent is the
						// root, show their plain 1-based index.
						if (e.Row.ParentRow.ParentRow != null)
						{
							e.CellData.Value = (e.Row.ParentRow.ChildIndex + 1).ToString() + "." + (e.Row.ChildIndex + 1).ToString();
							break;
						}
						e.CellData.Value = e.Row.ChildIndex + 1;
						break;
					case "NameColumn":
						e.CellData.Value = p.Name;
						// A new ComboBox bound to Layers, wrapped in a new CellEditor, is built
						// each time this cell is requested.
						LayerComboBox = new ComboBox();
						LayerComboBox.DataSource = this.Layers;
						booleanEditor = new Infralution.Controls.VirtualTree.CellEditor();
						booleanEditor.Control = LayerComboBox;
						e.CellData.Editor = booleanEditor;
						break;
					case "ColorColumn":
						// Only ColoredItem rows show a 22x14 colour swatch and are edited with
						// colorEditor.
						if (as2 == null)
						{
							break;
						}
						e.CellData.ShowPreview = true;
						e.CellData.PreviewSize = new Size(22, 14);
						e.CellData.Value = as2.Color;
						e.CellData.Editor = colorEditor;
						break;
					case "RuleColumn":
						e.CellData.Value = p.Pattern;
						if ((object)p is GroupItem)
						{
							e.CellData.TypeEditor = null;
							e.CellData.Editor = null;
							break;
						}
						// Colored items lose their editors here. In Files mode that stays so; in
						// other modes a type editor is assigned again below.
						if (as2 != null)
						{
							e.CellData.Editor = null;
							e.CellData.TypeEditor = null;
						}
						
						if (Mode == ItemKind.Files)
						{
							break;
						}

						// Excluded items show no pattern text and no preview. Mixed mode offers a
						// FunctionTypeEditor built from FunctionList; other modes get a
						// non-editable ColorTypeEditor.
						if (p is ExcludedItem)
						{
							e.CellData.ShowPreview = false;
							e.CellData.Value = "";
							e.CellData.DrawPreviewBorder = false;
							if (Mode == ItemKind.Mixed)
							{
								FunctionTypeEditor functionTypeEditor;
								functionTypeEditor = new FunctionTypeEditor(FunctionList);
								e.CellData.TypeEditor = functionTypeEditor;
							}
							else
							{
								ColorTypeEditor colorTypeEditor = new ColorTypeEditor();
								e.CellData.TypeEditor = colorTypeEditor;
								colorTypeEditor.AllowEdit = false;
							}
							break;
						}

						if (Mode == ItemKind.Mixed)
						{
							FunctionTypeEditor functionTypeEditor;
							functionTypeEditor = new FunctionTypeEditor(FunctionList);
							e.CellData.TypeEditor = functionTypeEditor;
						}
						else
						{
							// This is the only path that subscribes valueChanged to the type
							// editor.
							ColorTypeEditor colorTypeEditor = new ColorTypeEditor();
							e.CellData.TypeEditor = colorTypeEditor;
							colorTypeEditor.AllowEdit = false;
							//	Add event to keep track on when the user finnish editing function rule.
							colorTypeEditor.ValueChanged += valueChanged;
						}
						e.CellData.ShowPreview = false;
						break;
					case "RuleColumnLSAL":
					    e.CellData.Value = p.FunctionName;
						if ((object)p is GroupItem)
						{
							e.CellData.Editor = null;
						}
						// Every row except a ColoredItem ends up with functionEditor.
						e.CellData.Editor = functionEditor;
						if (as2 != null)
						{
							e.CellData.Editor = null;
						}
						break;
					case "IncludeEx":
						// Value and editor are set when the row is top-level or the mode is not
						// Files, so in Files mode only top-level rows get a checkbox. GroupItem
						// rows use commentEditor and all other rows use dataTypeEditor.
						if (!(e.Row.Level == 1 || Mode != ItemKind.Files))
						{
							e.CellData.Editor = null;
						}
						else
						{
							e.CellData.Value = p.IsIncluded;
							if ((object)p is GroupItem)
							{
								e.CellData.Editor = commentEditor;
							}
							else
							{
								e.CellData.Editor = dataTypeEditor;
							}
						}
						break;
					case "ExludeEx":
						// Same rule as IncludeEx, but reading IsExcluded.
						if (!(e.Row.Level == 1 || Mode != ItemKind.Files))
						{
							e.CellData.Editor = null;
						}
						else
						{
							e.CellData.Value = p.IsExcluded;
							if ((object)p is GroupItem)
							{
								e.CellData.Editor = commentEditor;
							}
							else
							{
								e.CellData.Editor = dataTypeEditor;
							}
						}
						break;
					case "ExmapsFileColumn":
						// The group number is shown and editable only for included items. Colored
						// items can show it but cannot edit it.
						if (p.IsIncluded)
						{
							e.CellData.Value = p.GroupNumber;
							e.CellData.Editor = nameEditor;
						}
						else
						{
							e.CellData.Value = null;
							e.CellData.Editor = null;
						}
						if (as2 != null)
						{
							e.CellData.Editor = null;
						}
						break;
					case "TMResScale":
						// Resolution is shown as its reciprocal. The quoted % in the format is a
						// literal suffix, so Resolution 2 gives 0.5, displayed as "0.5%" with no
						// scaling by 100. A Resolution of 0 gives infinity in double arithmetic
						// rather than an exception.
						double num = 1.0 / (p.Resolution);
						e.CellData.Editor = scaleEditor;
						e.CellData.Value = num;
						e.CellData.Format = "0.#\"%\"";
						break;
					case "TMProcessTypeColumn":
						e.CellData.Editor = functionEditor;
						e.CellData.Value = p.ProcessType;
						break;
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// GroupNumber 0 gets a style built from evenStyle with a light grey background. Odd group
		/// numbers use evenStyle and all other numbers use oddStyle. For groups 1, 1, 2, 3 the
		/// first two rows share a band, group 2 switches and group 3 switches back. A negative odd
		/// number gives remainder -1 in C#, so it takes oddStyle.
		/// </summary>
		private static Infralution.Controls.Style PickRowStyle(LayerItem item, Infralution.Controls.Style oddStyle, Infralution.Controls.Style evenStyle)
		{
			//	Special cell in Functions filter
			//	[*]Others
			if (item.GroupNumber == 0)
			{
				return new Infralution.Controls.Style(evenStyle)
				{
					BackColor = Color.FromArgb(240, 240, 240)
				};
			}
			if (item.GroupNumber % 2 == 1)
			{
				return evenStyle;//EvenStyle
			}
			return oddStyle;//OddStyle
		}
	}
}
