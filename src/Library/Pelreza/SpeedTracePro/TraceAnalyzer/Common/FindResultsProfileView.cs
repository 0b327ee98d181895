/*
 * A dockable pane shows a list of call-tree nodes, handed in through ShowListNodes, in a virtual
 * tree with timing columns, optional namespace or class grouping, identical-function aggregation
 * and a text filter. ShowListNodes stores the list in _nodes and rebuilds grouping through a
 * GroupingManager, whose root becomes the tree's data source. It then sorts by own time and
 * selects the top row. The tree pulls its data lazily through events. GetChildren supplies and
 * filters each row's children, GetCellData fills each cell and GetBinding picks a row style. All
 * three ask HasChildrenToDisplay whether a row may expand, so one rule governs expansion, styling
 * and which total-time cells stay blank. Filter typing is debounced by a timer, one shared
 * comparer orders both tree and list, and the column layout is saved to and loaded from an XML
 * file named after the internal name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

using Pelreza.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common {
	/// <summary>
	/// Implements IAnalysisView, so the host can push unit changes, clear it and load or save its
	/// layout. The pane is a toolbar above a tree that fills the remaining space.
	/// </summary>
	public class FindResultsProfileView : DockContent,IAnalysisView {
		/// <summary>
		/// Replaced on every UpdateGrouping call. Its AllVisibleRoot is what the tree is bound to.
		/// </summary>
		private GroupingManager _groupingManager;
	    private readonly string _internalName;
	    /// <summary>
	    /// Raised by AggregateNodes and handed to the copy routine. It may have no subscribers, so
	    /// each raise here is null-checked.
	    /// </summary>
	    public event ProgressDelegate LoadProgress;

		/// <summary>
		/// Polled during aggregation at each progress step. A true result stops the work early.
		/// </summary>
		public event WasCanceledDelegate WasCanceled;
        protected Column columnBookmark;
        protected Column columnThread;
        protected Column columnNamespace;
        protected Column columnClassName;
        protected Column columnTypeIcon;
        protected Column columnFunctionName;
        protected Column columnNumberOfCalls;
        protected Column columnSumTotalTime;
        protected Column columnSumOwnTime;
        protected Column columnMinTotalTime;
        protected Column columnMaxTotalTime;
        protected Column columnAvgTotalTime;
        protected Column columnMinOwnTime;
        protected Column columnMaxOwnTime;
        protected Column columnAvgOwnTime;
        protected Column columnModulePath;
        protected Column columnIsRecursiveCall;
        protected Column columnParent;
        protected Column columnID;
		protected Column columnTotalTimeNetto;
		protected Column columnSuspensionTime;
		/// <summary>
		/// The delta columns are switched on and off by ProcessUnitChange. Their cells are filled
		/// by the shared comparison routine in CallTreeView.
		/// </summary>
		private Column columnDeltaTotalTime;
		private Column columnDeltaTotalTimeDivTotalTime;
		private Column columnDeltaCalls;
		private Column columnDeltaOwnTime;
		private Column columnDeltaOwnTimeDivOwnTime;
		private Column columnDeltaCallsDivCalls;
		private readonly string _viewName;
		/// <summary>
		/// One comparer is shared by tree sorting and result-list sorting, so both always use the
		/// same column and direction.
		/// </summary>
		private readonly CallTreeNodeComparer _callTreeNodeComparer = new CallTreeNodeComparer();
		/// <summary>
		/// Holds the single pending debounce timer for the filter box. Each keystroke replaces it.
		/// </summary>
		private Timer _filterUpdateTimer;
	    private System.ComponentModel.IContainer components;
        private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingLightGray;
		private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingBookmarked;
		private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingWeakVisible;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
		private System.Windows.Forms.ToolStripMenuItem locateToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripMenuItem aggregateSelectedRowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton toolStripButtonGroupByNamespace;
		private System.Windows.Forms.ToolStripButton toolStripButtonAggregateIdenticalFunctions;
		/// <summary>
		/// The list last given to ShowListNodes. It feeds grouping and supplies the root row's
		/// children, and it may be null.
		/// </summary>
		private ArrayList _nodes;
		/// <summary>
		/// Multiplier that GetTimeSpanValueByTicks uses to convert ticks into the display unit.
		/// ProcessUnitChange replaces it, and sets it to 0 when the unit name is empty.
		/// </summary>
		private double _viewUnit = 0.001;
		private Column columnSumTotalCPUTime;
		private Column columnSumOwnCPUTime;
		private Column columnSumOwnWaitingTime;
		private Column columnSumTotalWaitingTime;
		private VirtualTreeEx myCallTree;
		private Column columnComment;
		private CellEditor cellEditorComment;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripLabel toolStripLabel1;
		private ToolStripTextBox toolStripTextBoxFilter;
		private ToolStripButton toolStripButtonSearchResults;
		private Column columnLayer;
		private ToolStripButton toolStripButtonGroupByClassName;

		/// <summary>
		/// The view name appears in titles and menu text. The internal name forms the control name
		/// and the settings file name.
		/// </summary>
		protected FindResultsProfileView(string viewName, string internalName) {
			_viewName = viewName;
			_internalName = internalName;

			// The designer controls must exist before the highlight columns, titles and event
			// handlers below can be set on them.
			InitializeComponent();

			// Filter text is highlighted in the function and module columns.
			myCallTree.HighlightColumns.Add(columnFunctionName.Name);
			myCallTree.HighlightColumns.Add(columnModulePath.Name);
            this.columnTypeIcon.PrefixColumn = true;

			// Replaces the control name set in InitializeComponent, so each instance gets a name
			// derived from its internal name.
			Name = string.Format(GlobalSymbols.AnalysisView, _internalName);

			TabText = TitleBaseText;
			Text = TitleBaseText;
			locateToolStripMenuItem.Text = String.Format(GlobalSymbols.FindFunctionInX, _viewName);
			myCallTree.ColumnCustomizeFormTitle = GlobalSymbols.SelectColumns + " - " + _viewName;
			this.myCallTree.SelectionMode = Infralution.Controls.VirtualTree.SelectionMode.ExtendedMultiSelect;
			// Closing only hides the pane, so it keeps its state for later reuse.
			this.HideOnClose = true;

			// The tree keeps no rows of its own. It requests children, cell values, row bindings
			// and edits through these handlers each time it redraws or rebuilds.
			myCallTree.GetChildren += myCallTree_GetChildren;
			myCallTree.GetCellData += myCallTree_GetCellData;
			myCallTree.SortColumnChanged += myCallTree_SortColumnChanged;
		    myCallTree.GetBinding += myCallTree_GetBinding;
		    myCallTree.SetCellValue += myTree_SetCellValue;

            Resources.ProtectedMethod.MakeTransparent(System.Drawing.Color.White);
        }

        /// <summary>
        /// Base caption. ShowListNodes formats the result count into the visible title around it.
        /// </summary>
        private string TitleBaseText {
			get {
				return GlobalSymbols.TitleBaseTextForFindResults + _viewName; ;
			}
		}
		/// <summary>
		/// Tick rate of the profiled run. It is passed to every tick-to-time conversion in the cell
		/// handler.
		/// </summary>
		private static long ClockSpeed {
			get {
				return TraceProfilersInfo.InfoMain.ourClockSpeedLong;
			}
		}

		#region IAnalysisView Meberls

		/// <summary>
		/// ProcessUnitChange
		/// </summary>
		/// <param name="multiplicator"></param>
		/// <param name="unitName"></param>
		public void ProcessUnitChange(double multiplicator, string unitName) {
			// Failures are reported through FormMain.HandleException and are not passed on to the
			// caller.
			try {
				// Concatenating a null string adds nothing, so with no unit name the captions end
				// with the bare column name.
				string unit = null;
				// A non-empty unit is appended as " [unit]" and its multiplicator becomes the view
				// unit. An empty unit leaves captions bare and sets the view unit to 0.
				if (!string.IsNullOrEmpty(unitName)) {
					unit = " [" + unitName + "]";
					_viewUnit = multiplicator;
				} else {
					_viewUnit = 0;
				}

				// Any earlier unit suffix is stripped first so repeated unit changes do not stack.
				// For example, "Own Time [ms]" becomes "Own Time [µs]".
				columnAvgOwnTime.Caption = RemoveUnitFromColumnName(columnAvgOwnTime.Caption) + unit;
				columnMaxOwnTime.Caption = RemoveUnitFromColumnName(columnMaxOwnTime.Caption) + unit;
				columnMinOwnTime.Caption = RemoveUnitFromColumnName(columnMinOwnTime.Caption) + unit;
				columnSumOwnTime.Caption = RemoveUnitFromColumnName(columnSumOwnTime.Caption) + unit;
				columnAvgTotalTime.Caption = RemoveUnitFromColumnName(columnAvgTotalTime.Caption) + unit;
				columnMinTotalTime.Caption = RemoveUnitFromColumnName(columnMinTotalTime.Caption) + unit;
				columnMaxTotalTime.Caption = RemoveUnitFromColumnName(columnMaxTotalTime.Caption) + unit;
				columnSumTotalTime.Caption = RemoveUnitFromColumnName(columnSumTotalTime.Caption) + unit;

				// Redraws the cell values in the new unit without rebuilding the set of rows.
				myCallTree.UpdateRowData();

				// A fill column is shrunk to its minimum before layout so it is re-sized to the
				// space the renamed columns leave.
				if (columnFunctionName.AutoSizePolicy == ColumnAutoSizePolicy.FILL) {
					columnFunctionName.Width = columnFunctionName.MinWidth;
					this.myCallTree.PerformLayout();
				}
				// All delta columns go off first. Only the three absolute deltas come back, and
				// only while a comparison reference is loaded. The ratio columns stay off here.
				columnDeltaCalls.Active = false;
				columnDeltaCallsDivCalls.Active = false;
				columnDeltaOwnTime.Active = false;
				columnDeltaOwnTimeDivOwnTime.Active = false;
				columnDeltaTotalTime.Active = false;
				columnDeltaTotalTimeDivTotalTime.Active = false;
				if (MainClass.CompareToReference != null) {
					columnDeltaCalls.Active = true;
					columnDeltaOwnTime.Active = true;
					columnDeltaTotalTime.Active = true;
				}
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

		#endregion

		#region Event Handler (Double Click)

		/// <summary>
		/// Left empty for derived views to handle double clicks.
		/// </summary>
		protected virtual void myCallTree_doppelclick(object sender, EventArgs e) {
		}

		#endregion

        /// <summary>
        /// Only the comment column is editable, and the edit is stored on the node itself.
        /// </summary>
        void myTree_SetCellValue(object sender, SetCellValueEventArgs e) {
            // Edits in any other column are ignored.
            if (e.Column != this.columnComment) return;
            CallTreeNode cTN = e.Row.Item as CallTreeNode;
            if (cTN == null) return;
            cTN.UserComment = e.NewValue.ToString();
        }
        /// <summary>
        /// A row that is neither bookmarked nor expandable keeps the tree's default binding.
        /// </summary>
        private void myCallTree_GetBinding(object sender, GetBindingEventArgs e) {
			try {
				var node = e.Row?.Item as CallTreeNode;
				if (node == null) {
					return;
				}
				// A bookmarked row that can expand is overridden by the light-gray binding below.
				if (node.IsBookMarked) {
					e.RowBinding = this.objectRowBindingBookmarked;
				}
				List<CallTreeNode> children = node.VisibleChildren;
				if (!HasChildrenToDisplay(e.Row, children)) {
					return;
				}
				e.RowBinding = this.objectRowBindingLightGray;
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// The tree calls this each time it needs a row's children, including after every
		/// UpdateRows. The list returned here both fills and filters the visible tree.
		/// </summary>
		private void myCallTree_GetChildren(object sender, GetChildrenEventArgs e) {
			CallTreeNode node = e.Row.Item as CallTreeNode;
			// The root row carries no CallTreeNode, so it gets the raw result list.
			if (node == null) {
				e.Children = _nodes;
				return;
			}

			// True when either grouping button is on, not only namespace grouping. GetVisibleNodes
			// uses it to decide whether to search below non-matching rows.
			bool groupByNameSpace = HasDataGrouping();
			List<CallTreeNode> tmpChildren = node.VisibleChildren;
			IList<CallTreeNode> children = new List<CallTreeNode>();
			// The filter is wrapped in asterisks for a contains-match, for example "Foo" becomes
			// "*foo*". An empty box gives "**", which trims to nothing and leaves the children
			// unfiltered.
			var wildCard = "*" + toolStripTextBoxFilter.Text.ToLower() + "*";
			if (!string.IsNullOrEmpty(wildCard.Trim('*'))) {
				// Matches go into the fresh children list, so the node's own VisibleChildren list
				// is left unchanged.
				GetVisibleNodes(groupByNameSpace, tmpChildren, wildCard, ref children);
			} else {
				children = tmpChildren;
			}
		    // Expansion rules run after filtering. For example, under aggregation without
		    // grouping, a level 1 row whose filter leaves one child no longer expands.
		    if (!HasChildrenToDisplay(e.Row, children)) {
				e.Children = null;
				return;
			}

			if (children == null) {
				e.Children = null;
				return;
			}

			// Copy before sorting. Without a filter, children is the node's own VisibleChildren
			// list, and sorting it in place would reorder the node itself.
			List<CallTreeNode> visibleChildren = new List<CallTreeNode>(children);

			// With no sort column, children keep the order in which they are stored.
			if (myCallTree.SortColumn != null) {
				visibleChildren.Sort(_callTreeNodeComparer);
			}

			e.Children = visibleChildren;
		}

		/// <summary>
		/// Returns only one level. The children of a kept row are filtered later, when the tree
		/// asks for them through GetChildren.
		/// </summary>
		private void GetVisibleNodes(bool hasGrouping, IEnumerable<CallTreeNode> tmpChildren, string wildCard, ref IList<CallTreeNode> children) {
			foreach (CallTreeNode ctn in tmpChildren) {
				string filterText = GetFilterText(ctn);
				// While the search-results button is checked, every node passes. The filter text
				// is then only highlighted and no rows are hidden.
				if (Utility.IsMatch(wildCard, filterText) || toolStripButtonSearchResults.Checked) {
					children.Add(ctn);
				} else {
					// Under grouping, a group row that does not match itself is kept if any
					// descendant matches, found by recursing through its visible children.
					if (hasGrouping) {
						IList<CallTreeNode> groupChildren = new List<CallTreeNode>();
						// While grouping is on, the recursion runs for every non-matching row, not
						// only group rows. A function row is therefore kept when one of its
						// visible descendants matches.
						GetVisibleNodes(true, ctn.VisibleChildren, wildCard, ref groupChildren);
						if (groupChildren.Count > 0) {
							children.Add(ctn);
						}
					}
				}
			}
		}

		/// <summary>
		/// The text is lowercased to match the lowercased wildcard, so case never decides a match.
		/// The module path joins the searched text only while its column is shown, separated by a
		/// space.
		/// </summary>
		private string GetFilterText(CallTreeNode ctn) {
			string filterText = ctn.FunctionInfo.AsShortDisplayText;
			if (columnModulePath.Active) {
				filterText += " " + ctn.FunctionInfo.ModulePath;
			}
			return filterText.ToLower();
		}

		/// <summary>
		/// Either grouping button counts as grouping.
		/// </summary>
		private bool HasDataGrouping() {
			if (toolStripButtonGroupByNamespace.Checked || toolStripButtonGroupByClassName.Checked) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rules for whether a row may expand. An empty list never expands. Without
		/// identical-function aggregation, any non-empty list expands. With aggregation and no
		/// grouping, level 0 rows expand, level 1 rows expand only with more than one child, and
		/// deeper rows never do. With grouping, group rows expand, and a row directly under a group
		/// expands only with more than one child.
		/// </summary>
		private bool HasChildrenToDisplay(Row row, IList<CallTreeNode> children) {
			if (children.Count == 0) {
				return false;
			}
			if (toolStripButtonAggregateIdenticalFunctions.Checked) {
				var node = row.Item as CallTreeNode;
				// A row with no node or no function info, such as a row above the results, may
				// always expand.
				if (node?.FunctionInfo == null) {
					return true;
				}
				
				if (toolStripButtonGroupByNamespace.Checked || toolStripButtonGroupByClassName.Checked) {
					if (node.FunctionInfo.IsGroupNode) {
						return true;
					}
					// Under grouping, a non-group row with no parent row skips this block and
					// reaches the final true.
					if (row.ParentRow != null) {
						var parent = row.ParentRow.Item as CallTreeNode;
						if (parent == null) {
							return true;
						}
						if (parent.FunctionInfo.IsGroupNode) {
							if (children.Count > 1) {
								return true;
							}
						}
						return false;
					}
				} else {
					// Level 0 is the top level of results. Children.Count is already known to be
					// non-zero at this point.
					if (row.Level == 0 && children.Count > 0) {
						return true;
					}
					if (row.Level == 1) {
						return children.Count > 1;
					}
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// RemoveUnitFromColumnName
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private static string RemoveUnitFromColumnName(string name) {
			// Cuts at the first " [", so any bracketed text later in the caption goes too. For
			// example, "Avg [s] x" becomes "Avg".
			int index = name.IndexOf(" [", StringComparison.Ordinal);
			// Only a " [" after the first character counts as a suffix. A caption starting with "
			// [" is left as it is apart from trimming.
			if (index > 0) {
				name = name.Substring(0, index);
			}
			// Trimming also removes trailing spaces from captions that have no suffix.
			return name.TrimEnd();
		}

		/// <summary>
		/// Switches only the function-name column. ProcessUnitChange shrinks that column again
		/// whenever the policy is FILL.
		/// </summary>
		public void ChangeColumnPolicy(ColumnAutoSizePolicy policy) {
			columnFunctionName.AutoSizePolicy = policy;
		}

		#region Begin Methods

		/// <summary>
		/// ShowListNode
		/// </summary>
		/// <param name="listNodes"></param>
		public void ShowListNodes(ArrayList listNodes) {
			// The title is reset first, so a null list shows the bare title. A null list also
			// leaves grouping and sorting untouched and only refreshes the rows.
			Text = TitleBaseText;
			_nodes = listNodes;
			if (listNodes == null) {
				myCallTree.UpdateRows();
				return;
			}
			// The count is taken from the raw list, not from the rows left after grouping or
			// aggregation.
			Text = string.Format(GlobalSymbols.TitleForFindResults, TitleBaseText, listNodes.Count);
			TabText = Text;

			try {
				// The grouping rebuild replaces the tree's data source, so it must come before
				// sorting and row updates.
				this.UpdateGrouping(this.toolStripButtonGroupByNamespace.Checked, this.toolStripButtonGroupByClassName.Checked, this.toolStripButtonAggregateIdenticalFunctions.Checked);
				// The handler is called directly so the comparer holds the own-time column and its
				// direction before rows are rebuilt.
				this.myCallTree.SortColumn = this.columnSumOwnTime;
				this.myCallTree_SortColumnChanged(null, null);
				this.myCallTree.UpdateRows();

				// The list is sorted with the same comparer, so element 0 is the top row of the
				// view. With own time descending, it is the largest own time. That node is found
				// by ID under the root, revealed and selected.
				if (myCallTree.RootRow.ChildItems.Count > 0) {
					listNodes.Sort(_callTreeNodeComparer);
					CallTreeNode functionRootWithCorrectCallTrees = listNodes[0] as CallTreeNode;
					var rootNode = myCallTree.RootItem as CallTreeNode;
					if (rootNode != null && functionRootWithCorrectCallTrees != null) {
						// Search looks up the node by its ID under the root. GetRelativePath turns
						// the hit into a list of items from the root down, which FindRow maps to a
						// row.
						ArrayList rowPath = (rootNode.Search((long) functionRootWithCorrectCallTrees.ID)).GetRelativePath(rootNode);
						if (rowPath != null) {
							var row = myCallTree.FindRow(rowPath);
							if (row != null) {
								row.ExpandAncestors();
								row.EnsureVisible();
							}
							myCallTree.SelectedRow = row;
						}
					}
				}
			} catch {
			}
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Keeps the shared comparer in step with the tree and re-sorts the top-level list in place
		/// when the data source is an ArrayList. Deeper levels are sorted in GetChildren when the
		/// tree requests them.
		/// </summary>
		private void myCallTree_SortColumnChanged(object sender, EventArgs e) {
			try {
				if (myCallTree.SortColumn != null) {

					// The comparer receives the column's Name, not the Column object.
					_callTreeNodeComparer.SortColumn = myCallTree.SortColumn.Name;
					// Descending maps to -1 and ascending to 1. The comparer multiplies its result
					// by this value.
					_callTreeNodeComparer.SortDirection = myCallTree.SortColumn.SortDirection == ListSortDirection.Descending
						? -1
						: 1;
					var tmpChildren = myCallTree.DataSource as ArrayList;
				    tmpChildren?.Sort(_callTreeNodeComparer);
				}
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Stretches the tree to the pane's right edge. For example, with a width of 968 and a left
		/// offset of 0, the tree width becomes 968.
		/// </summary>
		private void FindResultsCallStackView_SizeChanged(object sender, EventArgs e) {
			myCallTree.UpdateColumnCustomizeForm();

			// At minimum size the tree width is left untouched.
			if (Size == MinimumSize) {
				return;
			}
			SuspendLayout();
			myCallTree.Width = Width - myCallTree.Left;
			ResumeLayout();
		}

		private void locateToolStripMenuItem_Click(object sender, EventArgs e) {
		}

		/// <summary>
		/// Passes this view's cell handler, so copied values come from the same code that fills the
		/// displayed cells. No extra columns are added.
		/// </summary>
		private void copyToolStripMenuItem_Click(object sender, EventArgs e) {
			VirtualTreeEx tree = this.myCallTree;
			List<Column> addColumns = new List<Column>();
			TraceView.CopyRowsAsText<CallTreeNode>(tree, addColumns, this.LoadProgress, this.WasCanceled, new GetCellDataHandler(this.myCallTree_GetCellData));
		}

		/// <summary>
		/// CheckOnClick toggles Checked before the Click event is raised, so the grouping rebuild
		/// sees the new state.
		/// </summary>
		private void toolStripButtonGroupByNamespace_Click(object sender, EventArgs e) {
			this.UpdateGrouping(this.toolStripButtonGroupByNamespace.Checked, this.toolStripButtonGroupByClassName.Checked, this.toolStripButtonAggregateIdenticalFunctions.Checked);
		    this.myCallTree.UpdateRows();
		}

		private void toolStripButtonGroupByClassName_Click(object sender, EventArgs e) {
			this.UpdateGrouping(this.toolStripButtonGroupByNamespace.Checked, this.toolStripButtonGroupByClassName.Checked, this.toolStripButtonAggregateIdenticalFunctions.Checked);
			this.myCallTree.UpdateRows();
		}
		#endregion

		private void FindResultsProfileView_Load(object sender, EventArgs e) {
		}

		/// <summary>
		/// Highlighting follows every keystroke at once, while the row rebuild is debounced. Each
		/// key disposes the pending timer and starts a new 100 ms one, so only a pause of 100 ms
		/// triggers a refresh.
		/// </summary>
		private void toolStripTextBoxFilter_TextChanged(object sender, EventArgs e) {
			// Highlighting is set right away, while the row rebuild waits for the timer.
			myCallTree.HighlightText = toolStripTextBoxFilter.Text;
			if (_filterUpdateTimer != null) {
				_filterUpdateTimer.Stop();
				_filterUpdateTimer.Dispose();
			}
			this._filterUpdateTimer = new Timer { Interval = 100 };
			_filterUpdateTimer.Tick += InstantFilterUpdateTimerTick;
			_filterUpdateTimer.Start();
		}

		/// <summary>
		/// The null sender makes the handler treat this as a timer refresh, not a button click.
		/// </summary>
		private void InstantFilterUpdateTimerTick(object sender, EventArgs e) {
			// Stopped first so each timer fires only once.
			_filterUpdateTimer.Stop();
			this.toolStripButtonSearchResults_Click(null, null);
		}

		/// <summary>
		/// A click on the button always rebuilds the rows, because toggling it changes whether rows
		/// that do not match stay visible.
		/// </summary>
		private void toolStripButtonSearchResults_Click(object sender, EventArgs e) {
			try {
				// The finally block pairs EndWait with BeginWait, so the wait state ends even
				// after the early return or an exception.
				Utility.BeginWait(this);
				// A null sender marks a timer-driven refresh. With search-results checked the row
				// set does not change, so only cell data is redrawn.
				if (sender == null) {
					if (toolStripButtonSearchResults.Checked) {
						myCallTree.UpdateRowData();
						return;
					}
				}
				myCallTree.UpdateRows();
			} finally {
				Utility.EndWait(this);
			}
		}

		/// <summary>
		/// Fills one cell per call. Columns are compared by reference with this view's Column
		/// fields, and every cell is then styled by SetCaptionStyle.
		/// </summary>
		private void myCallTree_GetCellData(object sender, GetCellDataEventArgs e) {
			try {
				// A direct cast, so an item that is not a CallTreeNode throws here and is reported
				// by the catch.
				var ctn = (CallTreeNode) e.Row.Item;
				// Summary nodes and expandable cloned-link rows leave most total-time columns
				// blank. clonedLink is cleared for link rows that show no children, so only those
				// rows and ordinary rows fill the guarded columns.
				bool isPrimaryFunctionNode = ctn is SummaryCallTreeNode;

				var linkedCte = e.Row.Item as ClonedLinkedCallTreeNode;
				ClonedLinkedCallTreeNode clonedLink = linkedCte;
					
				var children = ctn.VisibleChildren;
				if (!HasChildrenToDisplay(e.Row, children)) {
					clonedLink = null;
				}
				if (e.Column == columnID) {
					e.CellData.Value = ctn.ID;
				} else if (e.Column == this.columnComment) {
				    e.CellData.Value = ctn.UserComment;
					// A new TextBox editor is attached to the comment column each time one of its
					// cells is filled.
					columnComment.CellEditor = new CellEditor(new TextBox());
			    } else if (e.Column == columnNamespace) {
					e.CellData.Value = ctn.FunctionInfo.Namespace;
				} else if (e.Column == columnClassName) {
					e.CellData.Value = ctn.FunctionInfo.ClassName;
				}
				// Group rows get an icon chosen by their exact runtime type, so a derived summary
				// type matches none of these branches. The root summary shows no icon at all.
				// Function rows show the public or protected method icon.
				if (e.Column == columnTypeIcon) {
					if (ctn.FunctionInfo.IsGroupNode) {
						Type objTyp = ctn.GetType();
						if (objTyp == typeof(RootSummaryNode)) {
							e.CellData.Value = null;
							e.CellData.ShowPreview = false;
						} else if (objTyp == typeof(ThreadSummaryNode)) {
							e.CellData.Value = Resources.Thread;
						} else if (objTyp == typeof(NamespaceSummaryNode)) {
							e.CellData.Value = Resources.Namespace2;
						} else if (objTyp == typeof(ClassSummaryNode)) {
							e.CellData.Value = Resources.Class;
						}
						e.CellData.ShowText = false;
						e.CellData.ShowPreview = true;
						e.CellData.DrawPreviewBorder = false;
					} else {
						if (ctn.FunctionInfo.IsPublic) {
							e.CellData.Value = Resources.Method;
						} else {
							e.CellData.Value = Resources.ProtectedMethod;
						}
						e.CellData.ShowText = false;
						e.CellData.ShowPreview = true;
						e.CellData.DrawPreviewBorder = false;
					}
				} else if (e.Column == columnFunctionName) {
					e.CellData.Value = ctn.Name;
					// Rich formatting of the name is delegated to FormMain, which also receives
					// the node.
					FormMain.SetRichFormatText(e, ctn);
				} else if (e.Column == this.columnLayer) {
					e.CellData.Value = ctn.Layer;
				} else if (e.Column == columnParent) {
					// The instance root shows the root label. Other rows show a parent name only
					// when they are cloned-link rows that cannot expand, because only then is
					// clonedLink null while linkedCte is set.
					if (ctn != ctn.InstanceRoot) {
						if (clonedLink == null && linkedCte != null) {
							e.CellData.Value = linkedCte.Link.Parent.Name;
						}
					} else {
						e.CellData.Value = GlobalSymbols.Root;
					}
				} else if (e.Column == columnThread) {
					// Thread 0 leaves the cell empty.
					if (ctn.RawData.ThreadID != 0) {
						e.CellData.Value = ctn.Thread;
					}
				} else if (e.Column == columnNumberOfCalls) {
					// The "n0" format adds group separators and no decimals, for example 12345
					// shows as "12,345" in an English culture.
					e.CellData.Value = ctn.RawData.Calls;
					e.CellData.Format = "n0";
				} else if (e.Column == columnBookmark) {
					e.CellData.ShowText = false;
					e.CellData.DrawPreviewBorder = false;
					if (ctn.IsBookMarked) {
						e.CellData.ShowPreview = false;
						e.CellData.Value = null;
					} else {
						e.CellData.ShowPreview = false;
						e.CellData.Value = null;
					}
					if (!string.IsNullOrEmpty(ctn.UserComment)) {
						e.CellData.ToolTip = ctn.UserComment;
					}
				} else if (e.Column == columnSumTotalTime && clonedLink == null && isPrimaryFunctionNode == false) {
					bool ignorof = false;
					// Only the tick total is used. The flag that GetTotal sets by reference is not
					// read.
					var sumTotalTime = FormMain.GetTimeSpanValueByTicks(ctn.GetTotal(ref ignorof), ClockSpeed, this._viewUnit);
					e.CellData.Value = sumTotalTime;
				} else if (e.Column == columnSumTotalCPUTime && clonedLink == null && isPrimaryFunctionNode == false) {
					var totalCpuTime = ctn.TotalCPUTime;
					// A CPU time of zero or less leaves the cell empty instead of showing 0.
					if (totalCpuTime > 0) {
						var sumTotalCPUTime = FormMain.GetTimeSpanValueByTicks(totalCpuTime, ClockSpeed, this._viewUnit);
						e.CellData.Value = sumTotalCPUTime;
					}
				} else if (e.Column == columnSumTotalWaitingTime && clonedLink == null && isPrimaryFunctionNode == false) {
					var totalWaitingTime = ctn.TotalWaitingTime;
					if (totalWaitingTime > 0) {
						var sumTotalCPUTime = FormMain.GetTimeSpanValueByTicks(totalWaitingTime, ClockSpeed, this._viewUnit);
						e.CellData.Value = sumTotalCPUTime;
					}
				} else if (e.Column == columnSumOwnCPUTime) {
					// Own-time columns are filled on every row, including summary rows and
					// expandable cloned links.
					var ownCpuTime = ctn.OwnCPUTime;
					if (ownCpuTime > 0) {
						var ownTime = FormMain.GetTimeSpanValueByTicks(ownCpuTime, ClockSpeed, this._viewUnit);
						e.CellData.Value = ownTime;
					}
				} else if (e.Column == columnSumOwnWaitingTime) {
					var ownWaitingTime = ctn.OwnWaitingTime;
					if (ownWaitingTime > 0) {
						var ownTime = FormMain.GetTimeSpanValueByTicks(ownWaitingTime, ClockSpeed, this._viewUnit);
						e.CellData.Value = ownTime;
					}
				} else if (e.Column == columnTotalTimeNetto && clonedLink == null && isPrimaryFunctionNode == false) {
					bool ignore = false;
					var sumTotalTime = FormMain.GetTimeSpanValueByTicks(ctn.GetTotalNetto(ref ignore), ClockSpeed, this._viewUnit);
					e.CellData.Value = sumTotalTime;
				} else if (e.Column == columnSuspensionTime && clonedLink == null && isPrimaryFunctionNode == false) {
					var sumTotalTime = FormMain.GetTimeSpanValueByTicks(ctn.RawData.SuspensionTime, ClockSpeed, this._viewUnit);
					e.CellData.Value = sumTotalTime;
				} else if (e.Column == columnAvgTotalTime && clonedLink == null && isPrimaryFunctionNode == false) {
					bool isValueMappedToZero = false;
					// Average is total ticks divided by calls before unit conversion. For example,
					// 9000 ticks over 3 calls gives 3000 ticks.
					var time = FormMain.GetTimeSpanValueByTicks(ctn.GetTotal(ref isValueMappedToZero) / ctn.RawData.Calls, ClockSpeed, this._viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnMinTotalTime && clonedLink == null && isPrimaryFunctionNode == false) {
					var time = FormMain.GetTimeSpanValueByTicks(ctn.RawData.MethodTime_MinValue, ClockSpeed, this._viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnMaxTotalTime && clonedLink == null && isPrimaryFunctionNode == false) {
					var time = FormMain.GetTimeSpanValueByTicks(ctn.RawData.MethodTime_MaxValue, ClockSpeed, _viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnSumOwnTime) {
					bool isValueMappedToZero = false;
					var time = FormMain.GetTimeSpanValueByTicks(ctn.GetOwn(ref isValueMappedToZero), ClockSpeed, _viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnMinOwnTime) {
					var time = FormMain.GetTimeSpanValueByTicks(ctn.RawData.OwnTime_MinValue, ClockSpeed, _viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnMaxOwnTime) {
					var time = FormMain.GetTimeSpanValueByTicks(ctn.RawData.OwnTime_MaxValue, ClockSpeed, _viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnAvgOwnTime) {
					bool isValueMappedToZero = false;
					// Uses the same division as the average total, but it is computed for every
					// row, because own time has no summary or link guard.
					var time = FormMain.GetTimeSpanValueByTicks(ctn.GetOwn(ref isValueMappedToZero) / ctn.RawData.Calls, ClockSpeed, _viewUnit);
					e.CellData.Value = time;
				} else if (e.Column == columnModulePath && clonedLink == null && isPrimaryFunctionNode == false) {
					e.CellData.Value = ctn.FunctionInfo.Module;
				} else if (e.Column == columnIsRecursiveCall) {
					e.CellData.Value = ctn.IsRecursiveCall;
				} else { // DeltaComparison columns
					// Every column not matched above, including the delta columns, is filled by
					// the comparison routine shared with CallTreeView.
					CallTreeView.myCallTree_GetCellData_ComparisonColumns(e, ctn, ClockSpeed, _viewUnit);
				}
				SetCaptionStyle(e);
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Cached bold font for function names, paired with the zoom factor it was built for.
		/// </summary>
		private Font _boldFont;
		float _lastScaleFactor;
		private Font BoldFont {
			get {
				var scaleFactor = (float) FormMain.Instance.PercentageZoom;
				// The font is rebuilt only when the zoom factor changes. Its size is 9 pt times
				// the zoom, for example 11.25 pt at 1.25.
				if (_boldFont != null) {
					if (_lastScaleFactor == scaleFactor) {
						return _boldFont;
					}
				}
				_boldFont = new Font("Tahoma", 9f * scaleFactor, FontStyle.Bold);
				_lastScaleFactor = scaleFactor;
				return _boldFont;
			}
		}
		/// <summary>
		/// Cells that reach the style step get a bold function name, plus gray styling on every
		/// column except the sort column.
		/// </summary>
		private void SetCaptionStyle(GetCellDataEventArgs e) {
			var ctn = e.Row.Item as CallTreeNode;
			var clonedLink = e.Row.Item as ClonedLinkedCallTreeNode;
			// Cloned-link rows that cannot expand keep their default style.
			if (clonedLink != null) {
				var children = ctn.VisibleChildren;
				if (!HasChildrenToDisplay(e.Row, children)) {
					return;
				}
			}
			var styleDelta = new StyleDelta();
			// The bold font follows the current zoom through the BoldFont cache.
			if (e.Column == columnFunctionName) {
				styleDelta.Font = BoldFont;
			} 
			
			// Columns other than the sort column get a gray background, so the sorted column
			// stands out. Leaf rows get dark gray text there.
			if (e.Column != e.Row.Tree.SortColumn) { // not sorted
				if (ctn != null) {
						if (ctn.VisibleChildren.Count == 0) {
							styleDelta.ForeColor = Color.DarkGray;
						}
				}
				styleDelta.BackColor = Color.LightGray;
			}

			// The delta is laid over the cell's current even style rather than replacing it.
			e.CellData.EvenStyle = new Style(e.CellData.EvenStyle, styleDelta);
			// Odd rows are built from the updated even style, so both alternating rows look alike.
			e.CellData.OddStyle = new Style(e.CellData.EvenStyle, styleDelta);
		}

		#region Grouping

		/// <summary>
		/// A new GroupingManager is built around the tree on each call. UpdateRows at the end makes
		/// the tree query the new root right away.
		/// </summary>
		private void UpdateGrouping(bool groupByNameSpace, bool groupByClassName, bool aggreagteIdenticalFunctions) {

			// Grouping is rebuilt from scratch from _nodes on every change, and the tree's data
			// source is replaced.
			this._groupingManager = new GroupingManager(this.myCallTree, new ArrayList());
		    this._groupingManager.UpdateGroupingV2(this._nodes, false, this.toolStripButtonGroupByNamespace.Checked, this.toolStripButtonGroupByClassName.Checked, aggreagteIdenticalFunctions);
			this.myCallTree.DataSource = this._groupingManager.AllVisibleRoot;
			myCallTree.UpdateRows();
		}

		/// <summary>
		/// Builds a new root from clones of the visible children. Without identical-function
		/// aggregation, each clone is added directly. With it, the clone's ID is set to 0 and the
		/// clone is merged into the root, and a second clone is then added under the merge point
		/// the root reports, if there is one.
		/// </summary>
		private ClonedLinkedCallTreeNode AggregateNodes(ArrayList children) {
			var aggegatedRoot = new ClonedLinkedCallTreeNode();

			ProgressInfo progressInfo = new ProgressInfo {Text = GlobalSymbols.AggregatingData, Progress = 0};
			LoadProgress?.Invoke(this, progressInfo);

			aggegatedRoot.EnsureChildrenNotNull();
			aggegatedRoot.ChildrenHash.Clear();

			// Progress is reported about every 1% of the input. For example, 250 children give a
			// step of 2, and fewer than 200 give a step of 1.
			uint increment = (uint) Math.Max(1, children.Count/100);
			var i = 0;
			foreach (CallTreeNode child in children) {
				i++;
				// Invisible and weak-visible nodes are skipped but still counted in the progress
				// ratio.
				if (!child.IsVisible) {
					continue;
				}
				if (child.IsWeakVisible) {
					continue;
				}
				ClonedLinkedCallTreeNode offspringClone = new ClonedLinkedCallTreeNode(child);
				if (!toolStripButtonAggregateIdenticalFunctions.Checked) {
					aggegatedRoot.AddChild(offspringClone); // no linked nodes 
				} else {
					offspringClone.ID = 0;
					bool wasMerge = aggegatedRoot.Merge(offspringClone);
					var parent = aggegatedRoot.FindMergePoint(offspringClone) as ClonedLinkedCallTreeNode;
					if (parent != null) {
						parent.AddChild(new ClonedLinkedCallTreeNode(child));
					}
				}

				if (LoadProgress != null) {
					// The ratio counts skipped children as well. For example, the 50th of 200
					// children gives 0.25.
					progressInfo.Progress = (double) i/children.Count;
					// A report is sent only when i is a multiple of the step. With a step of 2,
					// the 2nd, 4th and later even children trigger one.
					if (i%increment == 0) {
						LoadProgress(this, progressInfo);
						if (WasCanceled != null) {
							// On cancel, completion is reported and the root built so far is
							// returned.
							if (WasCanceled(this)) {
								LoadProgress(this, ProgressInfo.Complete);
								return aggegatedRoot;
							}
						}
					}
				}
			}
			LoadProgress?.Invoke(this, ProgressInfo.Complete);
			return aggegatedRoot;
		}
		#endregion

		#region A

		private void toolStripButtonAggregateIdenticalFunctions_Click(object sender, EventArgs e) {
			// Aggregation changes the row structure, so the whole list is rebuilt, re-sorted and
			// the top row reselected.
			this.ShowListNodes(_nodes); // I need to repaint at all because of tree issues
		}

        #endregion

		/// <summary>
		/// Sums the selected rows and shows the call count, own time, share of total runtime and
		/// thread count in an information box.
		/// </summary>
		private void aggregateSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e) {

			var allThreads = new HashtableEx<uint, bool>();
			// The selected rows are summed into a throwaway node. Threads are counted by distinct
			// ThreadID through the hashtable keys.
			CallTreeNode dummyNode = new CallTreeNode();
			foreach (CallTreeNode selecteNode in this.myCallTree.SelectedItems) {
				dummyNode.LightMerge(selecteNode);
				allThreads[selecteNode.RawData.ThreadID] = true;
			}
			// The sum is converted with a unit argument of 0 rather than the view's current unit.
			var sumOwn = FormMain.GetTimeSpanValueByTicks(dummyNode.RawData.OwnTime_Value, ClockSpeed, 0);
			var total = TraceProfilersInfo.InfoMain.TotalRuntime;
			// Share of total runtime in percent. For example, 250 own ticks out of 1000 gives
			// 25.00.
			var percent = dummyNode.RawData.OwnTime_Value*100.0/total;
			var threadCount = allThreads.Count;
			string message = string.Format(
				GlobalSymbols.ClippingBoardInfo,
				dummyNode.RawData.Calls.ToString("n0"),
				sumOwn, 
				percent.ToString("n2"),
				threadCount,
				FormMain.ClockSumOwnTime
				);

			DialogResult result = MessageBox.Show(this, message, GlobalSymbols.SumOfMarkedNodes , MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Detaches the tree from its data so it shows no rows, then repaints it. The list in
		/// _nodes is kept.
		/// </summary>
		public void CleanUp(bool all) {
            myCallTree.DataSource = null;
			myCallTree.Refresh();
		}

		public void SetOutputData(AnalyzedData data, bool doEverything) {
		}

		public void LoadUiUpdate(object sender, EventArgs e) {
		}

		/// <summary>
		/// Returns true only when a layout file was found and read without error.
		/// </summary>
		public bool LoadUiSettings(string appDir) {
			try {
				// The layout file is "Settings.<internal name>.xml" in the given folder. If no
				// file exists, false is returned and the layout is left unchanged.
				var path = Path.Combine(appDir, "Settings." + _internalName + ".xml");
				if (File.Exists(path) == false) {
					return false;
				}
				var reader = new System.Xml.XmlTextReader(path);
				// With no resolver, external entities and DTDs referenced by the file are not
				// fetched.
				reader.XmlResolver = null;
				// The tree restores its own column layout from the XML stream.
				this.myCallTree.ReadXml(reader);
				reader.Close();
				return true;
			} catch (Exception ex) {
				FormMain.HandleException(ex);

				// After a failure, loading is tried once more from the default folder. The
				// recursion stops there because that call passes the default folder itself.
				if (appDir != FormMain.DefaultConfigDir) {
					// The result of the retry does not change the return value, which stays false.
					bool retry = LoadUiSettings(FormMain.DefaultConfigDir);
				}
				return false;
			}
		}

		/// <summary>
		/// Writes the layout to the same file name that LoadUiSettings reads. Errors are reported
		/// and not rethrown.
		/// </summary>
		public void SaveUiSettings(string appDir) {
			try {
				// The tree is set to a scale of 1 before its layout is written.
				myCallTree.ScaleTree(1f);
				// Encoding.Default is the system ANSI code page on .NET Framework.
				var writer = new System.Xml.XmlTextWriter(Path.Combine(appDir, "Settings." + _internalName + ".xml"), System.Text.Encoding.Default);
				this.myCallTree.WriteXml(writer, "Settings." + _internalName + ".xml");
				writer.Close();
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

	    /// <summary>
	    /// Releases the designer container's components, such as the context menu, before the base
	    /// pane is disposed.
	    /// </summary>
	    protected override void Dispose(bool disposing) {
	        if (disposing) {
	            if (this.components != null) {
	                this.components.Dispose();
	            }
	        }
	        base.Dispose(disposing);
	    }

		/// <summary>
		/// Builds the tree, its columns, row bindings, context menu and toolbar. Several columns
		/// start inactive and aggregation starts checked. This runs before the constructor, so the
		/// constructor replaces the Name, Text and customize-form title set here and adds to the
		/// highlight columns loaded here.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindResultsProfileView));
			this.myCallTree = new VirtualTreeEx();
			this.columnBookmark = new Column();
			this.columnComment = new Column();
			this.cellEditorComment = new CellEditor();
			this.columnID = new Column();
			this.columnThread = new Column();
			this.columnNamespace = new Column();
			this.columnClassName = new Column();
			this.columnTypeIcon = new Column();
			this.columnFunctionName = new Column();
			this.columnNumberOfCalls = new Column();
			this.columnTotalTimeNetto = new Column();
			this.columnSuspensionTime = new Column();
			this.columnSumTotalTime = new Column();
			this.columnSumTotalCPUTime = new Column();
			this.columnSumOwnTime = new Column();
			this.columnSumOwnCPUTime = new Column();
			this.columnMinTotalTime = new Column();
			this.columnMaxTotalTime = new Column();
			this.columnAvgTotalTime = new Column();
			this.columnMinOwnTime = new Column();
			this.columnMaxOwnTime = new Column();
			this.columnAvgOwnTime = new Column();
			this.columnModulePath = new Column();
			this.columnParent = new Column();
			this.columnDeltaCalls = new Column();
			this.columnDeltaTotalTime = new Column();
			this.columnDeltaOwnTime = new Column();
			this.columnDeltaCallsDivCalls = new Column();
			this.columnDeltaTotalTimeDivTotalTime = new Column();
			this.columnDeltaOwnTimeDivOwnTime = new Column();
			this.columnIsRecursiveCall = new Column();
			this.columnSumOwnWaitingTime = new Column();
			this.columnSumTotalWaitingTime = new Column();
			this.columnLayer = new Column();
			this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.locateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.aggregateSelectedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.objectRowBindingLightGray = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.objectRowBindingBookmarked = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.objectRowBindingWeakVisible = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonAggregateIdenticalFunctions = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonGroupByNamespace = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonGroupByClassName = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripTextBoxFilter = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripButtonSearchResults = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.myCallTree)).BeginInit();
			this.contextMenuStripTree.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// myCallTree
			// 
			this.myCallTree.AllowAutoScrollMainColumn = false;
			this.myCallTree.AllowDrop = true;
			this.myCallTree.ColumnCustomizeFormTitle = StringPool.GetString(39284);
			this.myCallTree.Columns.Add(this.columnBookmark);
			this.myCallTree.Columns.Add(this.columnComment);
			this.myCallTree.Columns.Add(this.columnID);
			this.myCallTree.Columns.Add(this.columnThread);
			this.myCallTree.Columns.Add(this.columnNamespace);
			this.myCallTree.Columns.Add(this.columnClassName);
			this.myCallTree.Columns.Add(this.columnTypeIcon);
			this.myCallTree.Columns.Add(this.columnFunctionName);
			this.myCallTree.Columns.Add(this.columnNumberOfCalls);
			this.myCallTree.Columns.Add(this.columnTotalTimeNetto);
			this.myCallTree.Columns.Add(this.columnSuspensionTime);
			this.myCallTree.Columns.Add(this.columnSumTotalTime);
			this.myCallTree.Columns.Add(this.columnSumTotalCPUTime);
			this.myCallTree.Columns.Add(this.columnSumOwnTime);
			this.myCallTree.Columns.Add(this.columnSumOwnCPUTime);
			this.myCallTree.Columns.Add(this.columnMinTotalTime);
			this.myCallTree.Columns.Add(this.columnMaxTotalTime);
			this.myCallTree.Columns.Add(this.columnAvgTotalTime);
			this.myCallTree.Columns.Add(this.columnMinOwnTime);
			this.myCallTree.Columns.Add(this.columnMaxOwnTime);
			this.myCallTree.Columns.Add(this.columnAvgOwnTime);
			this.myCallTree.Columns.Add(this.columnModulePath);
			this.myCallTree.Columns.Add(this.columnParent);
			this.myCallTree.Columns.Add(this.columnDeltaCalls);
			this.myCallTree.Columns.Add(this.columnDeltaTotalTime);
			this.myCallTree.Columns.Add(this.columnDeltaOwnTime);
			this.myCallTree.Columns.Add(this.columnDeltaCallsDivCalls);
			this.myCallTree.Columns.Add(this.columnDeltaTotalTimeDivTotalTime);
			this.myCallTree.Columns.Add(this.columnDeltaOwnTimeDivOwnTime);
			this.myCallTree.Columns.Add(this.columnIsRecursiveCall);
			this.myCallTree.Columns.Add(this.columnSumOwnWaitingTime);
			this.myCallTree.Columns.Add(this.columnSumTotalWaitingTime);
			this.myCallTree.Columns.Add(this.columnLayer);
			this.myCallTree.ContextMenuStrip = this.contextMenuStripTree;
			this.myCallTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.myCallTree.Editors.Add(this.cellEditorComment);
			this.myCallTree.Enabled = true;
			this.myCallTree.HighlightColumns = ((List<string>)(resources.GetObject(StringPool.GetString(39353))));
			this.myCallTree.HighlightText = null;
			this.myCallTree.Location = new System.Drawing.Point(0, 25);
			this.myCallTree.EnableIndentIndication = false;
			this.myCallTree.MainColumn = this.columnFunctionName;
			this.myCallTree.MinLevel = 0;
			this.myCallTree.Name = StringPool.GetString(39408);
			this.myCallTree.RowBindings.Add(this.objectRowBindingLightGray);
			this.myCallTree.RowBindings.Add(this.objectRowBindingBookmarked);
			this.myCallTree.RowBindings.Add(this.objectRowBindingWeakVisible);
			this.myCallTree.RowEvenStyleBackup = null;
			this.myCallTree.RowOddStyleBackup = null;
			this.myCallTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.myCallTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.myCallTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.myCallTree.ShowRootRow = false;
			this.myCallTree.Size = new System.Drawing.Size(968, 207);
			this.myCallTree.StyleTemplate = StyleTemplate.Office2007;
			this.myCallTree.TabIndex = 1;
			this.myCallTree.UseHierachicSelection = true;
			this.myCallTree.CellDoubleClick += new System.EventHandler(this.myCallTree_doppelclick);
			// 
			// columnBookmark
			// 
			this.columnBookmark.Caption = null;
			this.columnBookmark.CellStyle.BackColor = System.Drawing.Color.LightGray;
			this.columnBookmark.CellStyle.BorderColor = System.Drawing.Color.LightGray;
			this.columnBookmark.MinWidth = 18;
			this.columnBookmark.Movable = false;
			this.columnBookmark.Name = StringPool.GetString(39429);
			this.columnBookmark.Pinned = true;
			this.columnBookmark.Resizable = false;
			this.columnBookmark.Sortable = false;
			this.columnBookmark.Width = 18;
			// 
			// columnComment
			// 
			this.columnComment.Active = false;
			this.columnComment.Caption = StringPool.GetString(3801);
			this.columnComment.CellEditor = this.cellEditorComment;
			this.columnComment.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.columnComment.Name = StringPool.GetString(39458);
			this.columnComment.Sortable = false;
			// 
			// cellEditorComment
			// 
			this.cellEditorComment.Control = null;
			// 
			// columnID
			// 
			this.columnID.Active = false;
			this.columnID.Caption = StringPool.GetString(16733);
			this.columnID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnID.Name = StringPool.GetString(9417);
			// 
			// columnThread
			// 
			this.columnThread.Caption = StringPool.GetString(1272);
			this.columnThread.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnThread.Name = StringPool.GetString(21963);
			this.columnThread.Width = 86;
			// 
			// columnNamespace
			// 
			this.columnNamespace.Caption = StringPool.GetString(18286);
			this.columnNamespace.Name = StringPool.GetString(39485);
			this.columnNamespace.Width = 400;
			// 
			// columnClassName
			// 
			this.columnClassName.Caption = StringPool.GetString(17376);
			this.columnClassName.Name = StringPool.GetString(39516);
			this.columnClassName.Width = 400;
			// 
			// columnTypeIcon
			// 
			this.columnTypeIcon.Caption = StringPool.GetString(33640);
			this.columnTypeIcon.Name = StringPool.GetString(39547);
			this.columnTypeIcon.Width = 18;
			// 
			// columnFunctionName
			// 
			this.columnFunctionName.Caption = StringPool.GetString(17864);
			this.columnFunctionName.Name = StringPool.GetString(39576);
			this.columnFunctionName.Width = 400;
			// 
			// columnNumberOfCalls
			// 
			this.columnNumberOfCalls.Caption = StringPool.GetString(31782);
			this.columnNumberOfCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnNumberOfCalls.Name = StringPool.GetString(34681);
			this.columnNumberOfCalls.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnNumberOfCalls.Width = 86;
			// 
			// columnTotalTimeNetto
			// 
			this.columnTotalTimeNetto.Caption = StringPool.GetString(39613);
			this.columnTotalTimeNetto.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnTotalTimeNetto.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(39672))));
			this.columnTotalTimeNetto.Name = StringPool.GetString(39723);
			this.columnTotalTimeNetto.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnTotalTimeNetto.Width = 86;
			// 
			// columnSuspensionTime
			// 
			this.columnSuspensionTime.Caption = StringPool.GetString(39764);
			this.columnSuspensionTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnSuspensionTime.Name = StringPool.GetString(39795);
			this.columnSuspensionTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSuspensionTime.Width = 86;
			// 
			// columnSumTotalTime
			// 
			this.columnSumTotalTime.Active = false;
			this.columnSumTotalTime.Caption = StringPool.GetString(39836);
			this.columnSumTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnSumTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(39867))));
			this.columnSumTotalTime.Name = StringPool.GetString(39914);
			this.columnSumTotalTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSumTotalTime.Width = 86;
			// 
			// columnSumTotalCPUTime
			// 
			this.columnSumTotalCPUTime.Active = false;
			this.columnSumTotalCPUTime.Caption = StringPool.GetString(39951);
			this.columnSumTotalCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnSumTotalCPUTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(39978))));
			this.columnSumTotalCPUTime.Name = StringPool.GetString(40031);
			this.columnSumTotalCPUTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSumTotalCPUTime.Width = 86;
			// 
			// columnSumOwnTime
			// 
			this.columnSumOwnTime.Caption = StringPool.GetString(40074);
			this.columnSumOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnSumOwnTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40101))));
			this.columnSumOwnTime.Name = StringPool.GetString(40144);
			this.columnSumOwnTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSumOwnTime.Width = 86;
			// 
			// columnSumOwnCPUTime
			// 
			this.columnSumOwnCPUTime.Caption = StringPool.GetString(40177);
			this.columnSumOwnCPUTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnSumOwnCPUTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40200))));
			this.columnSumOwnCPUTime.Name = StringPool.GetString(40249);
			this.columnSumOwnCPUTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSumOwnCPUTime.Width = 86;
			// 
			// columnMinTotalTime
			// 
			this.columnMinTotalTime.Caption = StringPool.GetString(40288);
			this.columnMinTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnMinTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40323))));
			this.columnMinTotalTime.Name = StringPool.GetString(40370);
			this.columnMinTotalTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnMinTotalTime.Width = 86;
			// 
			// columnMaxTotalTime
			// 
			this.columnMaxTotalTime.Caption = StringPool.GetString(40407);
			this.columnMaxTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnMaxTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40442))));
			this.columnMaxTotalTime.Name = StringPool.GetString(40489);
			this.columnMaxTotalTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnMaxTotalTime.Width = 86;
			// 
			// columnAvgTotalTime
			// 
			this.columnAvgTotalTime.Caption = StringPool.GetString(40526);
			this.columnAvgTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnAvgTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40561))));
			this.columnAvgTotalTime.Name = StringPool.GetString(40608);
			this.columnAvgTotalTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnAvgTotalTime.Width = 86;
			// 
			// columnMinOwnTime
			// 
			this.columnMinOwnTime.Caption = StringPool.GetString(40645);
			this.columnMinOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnMinOwnTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40676))));
			this.columnMinOwnTime.Name = StringPool.GetString(40719);
			this.columnMinOwnTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnMinOwnTime.Width = 86;
			// 
			// columnMaxOwnTime
			// 
			this.columnMaxOwnTime.Caption = StringPool.GetString(40752);
			this.columnMaxOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnMaxOwnTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40783))));
			this.columnMaxOwnTime.Name = StringPool.GetString(40826);
			this.columnMaxOwnTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnMaxOwnTime.Width = 86;
			// 
			// columnAvgOwnTime
			// 
			this.columnAvgOwnTime.Caption = StringPool.GetString(40859);
			this.columnAvgOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnAvgOwnTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(40890))));
			this.columnAvgOwnTime.Name = StringPool.GetString(40933);
			this.columnAvgOwnTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnAvgOwnTime.Width = 86;
			// 
			// columnModulePath
			// 
			this.columnModulePath.Active = false;
			this.columnModulePath.Caption = StringPool.GetString(40966);
			this.columnModulePath.Name = StringPool.GetString(40979);
			this.columnModulePath.Width = 200;
			// 
			// columnParent
			// 
			this.columnParent.Active = false;
			this.columnParent.Caption = StringPool.GetString(41012);
			this.columnParent.Name = StringPool.GetString(41043);
			// 
			// columnDeltaCalls
			// 
			this.columnDeltaCalls.Caption = StringPool.GetString(41068);
			this.columnDeltaCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnDeltaCalls.Name = StringPool.GetString(41091);
			// 
			// columnDeltaTotalTime
			// 
			this.columnDeltaTotalTime.Caption = StringPool.GetString(41124);
			this.columnDeltaTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnDeltaTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(41163))));
			this.columnDeltaTotalTime.Name = StringPool.GetString(41214);
			// 
			// columnDeltaOwnTime
			// 
			this.columnDeltaOwnTime.Caption = StringPool.GetString(41255);
			this.columnDeltaOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnDeltaOwnTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(41290))));
			this.columnDeltaOwnTime.Name = StringPool.GetString(41337);
			// 
			// columnDeltaCallsDivCalls
			// 
			this.columnDeltaCallsDivCalls.Caption = StringPool.GetString(41374);
			this.columnDeltaCallsDivCalls.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnDeltaCallsDivCalls.Name = StringPool.GetString(41405);
			this.columnDeltaCallsDivCalls.Sortable = false;
			this.columnDeltaCallsDivCalls.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// columnDeltaTotalTimeDivTotalTime
			// 
			this.columnDeltaTotalTimeDivTotalTime.Caption = StringPool.GetString(41454);
			this.columnDeltaTotalTimeDivTotalTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnDeltaTotalTimeDivTotalTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(41501))));
			this.columnDeltaTotalTimeDivTotalTime.Name = StringPool.GetString(41576);
			this.columnDeltaTotalTimeDivTotalTime.Sortable = false;
			this.columnDeltaTotalTimeDivTotalTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// columnDeltaOwnTimeDivOwnTime
			// 
			this.columnDeltaOwnTimeDivOwnTime.Caption = StringPool.GetString(41641);
			this.columnDeltaOwnTimeDivOwnTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnDeltaOwnTimeDivOwnTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(41684))));
			this.columnDeltaOwnTimeDivOwnTime.Name = StringPool.GetString(41751);
			this.columnDeltaOwnTimeDivOwnTime.Sortable = false;
			this.columnDeltaOwnTimeDivOwnTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// columnIsRecursiveCall
			// 
			this.columnIsRecursiveCall.Active = false;
			this.columnIsRecursiveCall.Caption = StringPool.GetString(41808);
			this.columnIsRecursiveCall.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnIsRecursiveCall.Name = StringPool.GetString(41833);
			this.columnIsRecursiveCall.Sortable = false;
			this.columnIsRecursiveCall.Width = 50;
			// 
			// columnSumOwnWaitingTime
			// 
			this.columnSumOwnWaitingTime.Caption = StringPool.GetString(41876);
			this.columnSumOwnWaitingTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnSumOwnWaitingTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(41919))));
			this.columnSumOwnWaitingTime.Name = StringPool.GetString(41976);
			this.columnSumOwnWaitingTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSumOwnWaitingTime.Width = 86;
			// 
			// columnSumTotalWaitingTime
			// 
			this.columnSumTotalWaitingTime.Caption = StringPool.GetString(42023);
			this.columnSumTotalWaitingTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnSumTotalWaitingTime.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(42070))));
			this.columnSumTotalWaitingTime.Name = StringPool.GetString(42131);
			this.columnSumTotalWaitingTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnSumTotalWaitingTime.Width = 86;
			// 
			// columnLayer
			// 
			this.columnLayer.Active = false;
			this.columnLayer.Caption = StringPool.GetString(31427);
			this.columnLayer.Name = StringPool.GetString(42182);
			// 
			// contextMenuStripTree
			// 
			this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.locateToolStripMenuItem,
				this.toolStripMenuItem1,
				this.copyToolStripMenuItem,
				this.toolStripMenuItem2,
				this.aggregateSelectedRowsToolStripMenuItem});
			this.contextMenuStripTree.Name = StringPool.GetString(32086);
			this.contextMenuStripTree.Size = new System.Drawing.Size(230, 82);
			// 
			// locateToolStripMenuItem
			// 
			this.locateToolStripMenuItem.Name = StringPool.GetString(42205);
			this.locateToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
			this.locateToolStripMenuItem.Text = StringPool.GetString(42252);
			this.locateToolStripMenuItem.Click += new System.EventHandler(this.locateToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = StringPool.GetString(2584);
			this.toolStripMenuItem1.Size = new System.Drawing.Size(226, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = StringPool.GetString(21039);
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
			this.copyToolStripMenuItem.Text = StringPool.GetString(32371);
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = StringPool.GetString(2034);
			this.toolStripMenuItem2.Size = new System.Drawing.Size(226, 6);
			// 
			// aggregateSelectedRowsToolStripMenuItem
			// 
			this.aggregateSelectedRowsToolStripMenuItem.Name = StringPool.GetString(42305);
			this.aggregateSelectedRowsToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
			this.aggregateSelectedRowsToolStripMenuItem.Text = StringPool.GetString(42382);
			this.aggregateSelectedRowsToolStripMenuItem.Click += new System.EventHandler(this.aggregateSelectedRowsToolStripMenuItem_Click);
			// 
			// objectRowBindingLightGray
			// 
			this.objectRowBindingLightGray.Name = StringPool.GetString(42431);
			this.objectRowBindingLightGray.Style.BackColor = System.Drawing.Color.LightGray;
			// 
			// objectRowBindingBookmarked
			// 
			this.objectRowBindingBookmarked.Name = StringPool.GetString(42482);
			this.objectRowBindingBookmarked.Style.BackColor = System.Drawing.Color.Yellow;
			this.objectRowBindingBookmarked.Style.ForeColor = System.Drawing.Color.Blue;
			// 
			// objectRowBindingWeakVisible
			// 
			this.objectRowBindingWeakVisible.Name = StringPool.GetString(42535);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonAggregateIdenticalFunctions,
				this.toolStripButtonGroupByNamespace,
				this.toolStripButtonGroupByClassName,
				this.toolStripSeparator1,
				this.toolStripLabel1,
				this.toolStripTextBoxFilter,
				this.toolStripButtonSearchResults});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = StringPool.GetString(3379);
			this.toolStrip1.Size = new System.Drawing.Size(968, 25);
			this.toolStrip1.TabIndex = 2;
			this.toolStrip1.Text = StringPool.GetString(3379);
			// 
			// toolStripButtonAggregateIdenticalFunctions
			// 
			this.toolStripButtonAggregateIdenticalFunctions.Checked = true;
			this.toolStripButtonAggregateIdenticalFunctions.CheckOnClick = true;
			this.toolStripButtonAggregateIdenticalFunctions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonAggregateIdenticalFunctions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonAggregateIdenticalFunctions.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(42590))));
			this.toolStripButtonAggregateIdenticalFunctions.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripButtonAggregateIdenticalFunctions.Name = StringPool.GetString(42687);
			this.toolStripButtonAggregateIdenticalFunctions.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonAggregateIdenticalFunctions.Text = StringPool.GetString(42772);
			this.toolStripButtonAggregateIdenticalFunctions.Click += new System.EventHandler(this.toolStripButtonAggregateIdenticalFunctions_Click);
			// 
			// toolStripButtonGroupByNamespace
			// 
			this.toolStripButtonGroupByNamespace.CheckOnClick = true;
			this.toolStripButtonGroupByNamespace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonGroupByNamespace.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(42831))));
			this.toolStripButtonGroupByNamespace.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripButtonGroupByNamespace.Name = StringPool.GetString(42906);
			this.toolStripButtonGroupByNamespace.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonGroupByNamespace.Text = StringPool.GetString(34557);
			this.toolStripButtonGroupByNamespace.Click += new System.EventHandler(this.toolStripButtonGroupByNamespace_Click);
			// 
			// toolStripButtonGroupByClassName
			// 
			this.toolStripButtonGroupByClassName.CheckOnClick = true;
			this.toolStripButtonGroupByClassName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonGroupByClassName.Image = Resources.Class;
			this.toolStripButtonGroupByClassName.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripButtonGroupByClassName.Name = StringPool.GetString(42969);
			this.toolStripButtonGroupByClassName.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonGroupByClassName.Text = StringPool.GetString(43032);
			this.toolStripButtonGroupByClassName.Click += new System.EventHandler(this.toolStripButtonGroupByClassName_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = StringPool.GetString(3956);
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = StringPool.GetString(20775);
			this.toolStripLabel1.Size = new System.Drawing.Size(35, 22);
			this.toolStripLabel1.Text = StringPool.GetString(32763);
			// 
			// toolStripTextBoxFilter
			// 
			this.toolStripTextBoxFilter.Name = StringPool.GetString(43069);
			this.toolStripTextBoxFilter.Size = new System.Drawing.Size(250, 25);
			this.toolStripTextBoxFilter.TextChanged += new System.EventHandler(this.toolStripTextBoxFilter_TextChanged);
			// 
			// toolStripButtonSearchResults
			// 
			this.toolStripButtonSearchResults.CheckOnClick = true;
			this.toolStripButtonSearchResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSearchResults.Image = Resources.Search;
			this.toolStripButtonSearchResults.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSearchResults.Name = StringPool.GetString(43114);
			this.toolStripButtonSearchResults.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSearchResults.Text = StringPool.GetString(32898);
			this.toolStripButtonSearchResults.Click += new System.EventHandler(this.toolStripButtonSearchResults_Click);
			// 
			// FindResultsProfileView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(968, 232);
			this.Controls.Add(this.myCallTree);
			this.Controls.Add(this.toolStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(533))));
			this.Name = StringPool.GetString(43171);
			this.Text = StringPool.GetString(43216);
			this.Load += new System.EventHandler(this.FindResultsProfileView_Load);
			this.SizeChanged += new System.EventHandler(this.FindResultsCallStackView_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.myCallTree)).EndInit();
			this.contextMenuStripTree.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        /// <summary>
        /// Exposes the tree to derived views.
        /// </summary>
        protected VirtualTreeEx Tree {
			get {
				return this.myCallTree;
			}
		}
	}
}
