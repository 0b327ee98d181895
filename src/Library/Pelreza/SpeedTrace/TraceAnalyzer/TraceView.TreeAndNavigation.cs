/*
 * Partial TraceView logic that builds the virtual call tree on demand, moves the selection through
 * it, and copies cell text to the clipboard. OnGetChildren supplies rows in two modes chosen by
 * helpButton: unchecked gives a flat list of visible top-level trace nodes, while checked gives
 * nested VisibleChildren plus synthetic argument and return-value rows when showPanelButton is
 * checked. The navigation handlers follow the same split, walking Row objects in nested mode and
 * TraceNode links otherwise. Back and forward steps come from selectedNodeBuffer as item paths
 * that FindRowForPath resolves to rows. Long operations report through progressHandler and stop
 * early when cancelCheck returns true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CustomToolStripRendererControls;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using WeifenLuo.WinFormsUI.Docking;
using ComboBox = System.Windows.Forms.ComboBox;
using CompareInfo = System.Globalization.CompareInfo;
using Control = System.Windows.Forms.Control;
using Exception = System.Exception;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer {
	public partial class TraceView : DockContent, IAnalysisView, ISearchCaller
	{
		#region Designer implementation

		/// <summary>
		/// The tree is disposed before the base close handling runs.
		/// </summary>
		protected override void OnClosed(EventArgs e) {
			this.traceTree.Dispose();
			base.OnClosed(e);
		}

		#endregion

		/// <summary>
		/// Copies each FilterEntry field by field into a new ProfileFilterEntry, keeping input
		/// order; an empty list yields an empty result.
		/// </summary>
		private static List<ProfileFilterEntry> ConvertFilterEntries(List<FilterEntry> filter) {
			var profileFilters = new List<ProfileFilterEntry> ();
			foreach (var entry in filter) {
				var profileEntry = new ProfileFilterEntry () {
					Priority = entry.Priority,
					BackgroundColorDisplay = entry.BackgroundColorDisplay,
					ColorDisplay = entry.ColorDisplay,
					Excluded = entry.Excluded,
					Included = entry.Included,
					ModulePath = entry.ModulePath,
					Thread = entry.Thread,
					FunctionPattern = entry.FunctionPattern,
					ExpandAncestors = entry.ExpandAncestors,
					IsPublicFunction = entry.IsPublicFunction,
				};
				profileFilters.Add (profileEntry);
			}
			return profileFilters;
		}

		internal void ApplyProfileFilters(List<ProfileFilterEntry> changedEntries) {
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
		}

		/// <summary>
		/// Ctrl+F runs the trace action with null arguments, and the key is still passed on to the
		/// base handler afterwards.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.F | Keys.Control))
			{
				OnTraceActionClicked(null,null);
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}


		/// <summary>
		/// Only edits in indexColumn are kept. The text is stored both in nodeLabels and on the
		/// node, and UpdateRowData makes the tree show the new label.
		/// </summary>
		private void OnCellValueSet(object sender, SetCellValueEventArgs e) {
			if (e.Column != indexColumn) {
				return;
			}
			TraceNode node = e.Row.Item as TraceNode;
			if (node == null) {
				return;
			}
			string val = e.NewValue.ToString();
			nodeLabels[node] = val;
			node.UserComment = val;
			traceTree.UpdateRowData();
		}

		/// <summary>
		/// Does its work once: clearing useCachedRows makes every later layout return early, and
		/// any exception is swallowed.
		/// </summary>
		private void OnFirstLayout(object sender, LayoutEventArgs e) {
			try {
				if (useCachedRows == false) {
					return;
				}
				useCachedRows = false;
				if (FormMain.Instance.isShowAnalysisView()) {
					filterControl.Collapse();
					splitContainer1.Panel1MinSize = SummaryView.MinPanelSize;
					splitContainer1.SplitterDistance = splitContainer1.Panel1MinSize;
				} else {
					// Without the analysis view, panel 1 collapses to zero width and the splitter
					// is locked so it cannot be dragged open.
					splitContainer1.Panel1MinSize = 0;
					splitContainer1.Panel2MinSize = 0;
					splitContainer1.SplitterDistance = 0;
					splitContainer1.IsSplitterFixed = true;
				}
			} catch {
			}
		}

		private void OnSearchRequested(object sender, EventArgs e) {
			ShowFilterDialogClick(sender, e);
		}

		private void OnLinkRequested(object sender, EventArgs e) {
			try {
				analysisState.PerformSearch(sender as string);
			} catch { }
		}


		// helper for FormMain->OnToggleFilterHelp()
		private void OnFilterHelpClicked(object sender, EventArgs e) {
			FormMain.Instance.ShowFilterHelp();
		}

		/// <summary>
		/// A null sender restores the splitter distance saved in currentDepth and unlocks it. Any
		/// other sender saves the current distance first, then shrinks the panel to
		/// SummaryView.MinPanelSize, so the saved value must be read before it is overwritten.
		/// </summary>
		private void OnSummaryToggled(object sender, EventArgs e) {
			if (sender == null)
			{
				splitContainer1.SplitterDistance = currentDepth;
				splitContainer1.IsSplitterFixed = false;
			} else {
				currentDepth = splitContainer1.SplitterDistance;
				splitContainer1.SplitterDistance = SummaryView.MinPanelSize;
				// Lock splitter distance to avoid the user enlarging the summary when the call tree is already expanded but it too small
				splitContainer1.IsSplitterFixed = true;
			}
		}

		/// <summary>
		/// objSource is ignored here; emptyNode and an offset shifted by pendingRowCount are passed
		/// through CanRowMatch to EvaluateRowFilter.
		/// </summary>
		private bool IsRowFiltered(Row row, object objSource, int cellOffset) {
			return this.CanRowMatch(row, emptyNode, pendingRowCount + cellOffset);
		}

		private bool CanRowMatch(Row row, object objSource, int cellOffset) {
			return this.EvaluateRowFilter(row, objSource, cellOffset);
		}

		private bool IsTraceNode(Row row, object o) {
			if (o is TraceNode)
				return true;

			return false;
		}

		/// <summary>
		/// Acts only on TraceNode rows of traceTree. Most offsets return false at once, and only
		/// sampled offsets report progress and consult cancelCheck, whose answer becomes the
		/// result.
		/// </summary>
		private bool EvaluateRowFilter(Row row, object objSource, int cellOffset) {
			if (row.Tree != this.traceTree) {
				return false; // only compare within call tree, not within SummaryView
			}

			// here we use custom optimization for speed
			var node = objSource as TraceNode;
			if (node == null) {
				return false;
			}
			// Sampling step is one percent of the branch size, at least 1. Example: CallsInBranch
			// 2500 gives a step of 25, so offsets 0, 25, 50 report progress 0, 0.01, 0.02; with
			// fewer than 100 calls every offset is checked.
			uint totalCallsToSearch = Math.Max(1u, node.CallsInBranch/100u);

			long i = cellOffset;

			if (i%totalCallsToSearch != 0) {
				return false; // not every single node wants to sytem.update itself, do it for every n calls
			}

			if (this.progressHandler != null) {
				var prog = new ProgressInfo () {
					Progress = (double) i / (double) node.CallsInBranch,
					Text = Localization.StringPool.GetString(104319)
				};
				progressHandler(this, prog);
			}
			if (this.cancelCheck != null) {
				return this.cancelCheck(row);
			}
			return false;
		}

		private void OnGetChildren(object sender, GetChildrenEventArgs e) {
			try {
				// Flat mode: only the root level receives the visible top-level trace nodes, and
				// deeper rows get an empty list, so nothing expands.
				if ((helpButton.Checked == false)) {
					var lstTrace = new ArrayList();
					if (e.Row.Level <= 0) {
						foreach (TraceNode p in analyzedData.Trace) {
							if (p.IsVisible) {
                                lstTrace.Add(p);
							}
						}
					}
					e.Children = lstTrace;
					return;
				}
				// Defaults to an empty list, so every early return below leaves the row without
				// children.
				e.Children = new ArrayList();
				object item = e.Row.Item;
				if ((showPanelButton.Checked)) {
					// Synthetic marker rows take their children from the owning TraceNode one
					// level up: its FunctionArguments array, or a one-item list holding
					// FunctionResult.
					if (item is VirtualTraceEntryArgumentInfo) {
						// get arg values & names and display them
						TraceNode parentNode = e.Row.ParentRow.Item as TraceNode;
						if (parentNode != null) {
							e.Children = parentNode.FunctionArguments;
						}
						return;
					} else if (item is VirtualTraceEntryReturnValueInfo) {
						// get arg values & names and display them
						TraceNode parentNode = e.Row.ParentRow.Item as TraceNode;
						if (parentNode != null) {
							e.Children = new ArrayList () {
								parentNode.FunctionResult
							};
						}
						return;
					}
				}

				TraceNode node = item as TraceNode;
				if (node == null) {
					return;
				}
				// With a sort column the children go through OptimizedArrayListSort; otherwise a
				// clone is used, so the inserts below never touch the node's own list.
				ArrayList children = node.VisibleChildren;
				if (children.Count > 0) {
					if (traceTree.SortColumn != null) {
                        e.Children = OptimizedArrayListSort(children, bookmarkComparer);
					} else {
						e.Children = (ArrayList)children.Clone();
					}
				}
				// Both markers are inserted at index 0, with the argument marker inserted last, so
				// the order becomes Arguments, Return value, then the real children.
				if (((!node.IsWeakVisible) && (showPanelButton.Checked))) {
					if ((node.FunctionResult != null)) {
						e.Children.Insert(0, new VirtualTraceEntryReturnValueInfo());
					}
					if ((node.FunctionArguments!=null && node.FunctionArguments.Length>0)) {
						e.Children.Insert(0, new VirtualTraceEntryArgumentInfo());
					}
				}
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Bookmarked nodes get nodeRowBinding; every other row keeps the tree's default binding.
		/// </summary>
		private void OnGetBinding(object sender, GetBindingEventArgs e) {
			try {
				TraceNode node = e.Row?.Item as TraceNode;
				if (node == null) {
					return;
				}
				if (node.IsBookMarked) {
					e.RowBinding = nodeRowBinding;
				}
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Builds a new CallTreeNode on each read from the selected TraceNode, copying its profiler
		/// info, method ID and thread ID; returns null when the selection is not a TraceNode.
		/// </summary>
		private CallTreeNode SelectedCallTreeNode {
			get {
				var selTreeNodeView = this.traceTree.SelectedItem as TraceNode;
				if (selTreeNodeView != null) {
					return new CallTreeNode() {
						TraceProfilerInfo = selTreeNodeView.TraceProfilerInfo,
						RawData = {
							MethodId = selTreeNodeView.RawData.MethodID,
							ThreadID = selTreeNodeView.RawData.ThreadID
						}
					};
				}
				return null;
			}
		}

		private long ClockSpeed {
			get {
				return TraceProfilersInfo.InfoMain.ourClockSpeedLong;
			}
		}

		/// <summary>
		/// Skipped while the view is at its minimum size. The tool strip is centred over the tree:
		/// a tree at Left 0 and 800 wide with a 200-wide strip puts the strip at Left 300.
		/// </summary>
		private void OnSizeChanged(object sender, EventArgs e) {
			if (this.Size == this.MinimumSize) {
				return;
			}
			this.SuspendLayout();
			mainToolStrip.Left = traceTree.Left + traceTree.Width / 2 - mainToolStrip.Width / 2;
			traceTree.UpdateColumnCustomizeForm();
			this.ResumeLayout();
		}

		/// <summary>
		/// Resolves the target TraceNode: a TraceNode is used directly, while a StringNode maps to
		/// its Parent when its item is an argument or return-value marker, and to its GrandParent
		/// otherwise.
		/// </summary>
		public void ShowNode(object node) {
			TraceNode returnNode = null;
			if ((node as TraceNode) is TraceNode) {
				returnNode = (node as TraceNode);
			} else if (node is StringNode) {
				var st = (StringNode)node;
				if (st.Item is VirtualTraceEntryArgumentInfo || st.Item is VirtualTraceEntryReturnValueInfo) {
					returnNode = st.Parent as TraceNode;
				} else {
					returnNode = st.GrandParent;
				}
			}
			if ((returnNode == null)) {
				return;
			}
			// The method returns here only when RevealNode and SelectNodeById fail and
			// SelectNodeByIdBackward succeeds. If either of the first two succeeds, or all three
			// fail, it continues to the path lookup below.
			if ((RevealNode(returnNode, true))) {
			} else if ((SelectNodeById(returnNode.IDStart, false))) {
			} else if ((SelectNodeByIdBackward(returnNode.IDEnd, false))) {
				return;
			}
			ArrayList nodesList = GetPathForNode(returnNode);
			// A hidden node or a missing path shows a message instead. SelectedRow is assigned
			// even when FindRow returned null.
			if ((returnNode.IsVisible) && nodesList != null) {
				var row = traceTree.FindRow(nodesList);
				if ((row != null)) {
					row.ExpandAncestors();
					row.EnsureVisible();
				}
				traceTree.SelectedRow = row;
			} else {
				MessageBox.Show(this, Localization.StringPool.GetString(80996));
				return;
			}
			// For a StringNode the selection then moves from the trace node's row down to the
			// matching value row. Marker items are searched among the row's direct children, and
			// other values are searched one level deeper inside the marker rows.
			if ((node as StringNode) is StringNode) {
				if ((traceTree.SelectedRow != null)) {
					StringNode stringNode = (node as StringNode);
					Row parentRow = traceTree.SelectedRow;
					if (stringNode.Item is VirtualTraceEntryArgumentInfo || stringNode.Item is VirtualTraceEntryReturnValueInfo) {
						for (int i = 0; (i <= (parentRow.ChildItems.Count - 1)); i++) {
							if (stringNode.Item == parentRow.ChildItems[i]) {
								traceTree.SelectedRow = parentRow.ChildRowByIndex(i);
								return;
							}
						}
					} else {
						for (int i = 0; (i <= (parentRow.ChildItems.Count - 1)); i++) {
							Row childRow = traceTree.SelectedRow.ChildRowByIndex(i);
							var bFound = false;
							if (childRow.Item is VirtualTraceEntryArgumentInfo || childRow.Item is VirtualTraceEntryReturnValueInfo) {
								for (var j = 0; (j <= (childRow.ChildItems.Count - 1)); j++) {
									if (stringNode.Item == childRow.ChildItems[j]) {
										traceTree.SelectedRow = childRow.ChildRowByIndex(j);
										bFound = true;
										break;
									}
								}
							}
							if (bFound == true)
								break;
						}
					}
				}
			}

		}

		#region Context menu handlers

		/// <summary>
		/// Copies callCountColumn text for selected TraceNode rows only; the isSearch flag drops
		/// marker and value rows.
		/// </summary>
		private void OnCopyNameClicked(object sender, EventArgs e) {
			Column col = callCountColumn;
			CopyRowsToClipboard(traceTree, col, true);
		}

		private void OnCopyTimeClicked(object sender, EventArgs e) {
			Column col = averageColumn;
			CopyRowsToClipboard(traceTree, col, true);
		}

		/// <summary>
		/// With isSearch false, value and marker rows are copied too, using countColumn.
		/// </summary>
		private void OnCopyValuesClicked(object sender, EventArgs e) {
			Column col = countColumn;
			CopyRowsToClipboard(traceTree, col, false);
		}

		/// <summary>
		/// Copies only when the selected row sits under an argument or return-value marker that
		/// belongs to a TraceNode. The stripped value is formatted with a localized pattern.
		/// </summary>
		private void OnCopyValueClicked(object sender, EventArgs e) {
			Row row = traceTree.SelectedRow;
			if (row.ParentRow.Item is VirtualTraceEntryArgumentInfo) {
				if (row.ParentRow.ParentRow.Item is TraceNode) {
					Clipboard.SetText(string.Format(Localization.StringPool.GetString(1265), StripForClipboard(row.Item)));
					return;
				}
			} else if (row.ParentRow.Item is VirtualTraceEntryReturnValueInfo) {
				if (row.ParentRow.ParentRow.Item is TraceNode) {
					Clipboard.SetText(string.Format(Localization.StringPool.GetString(1265), StripForClipboard(row.Item)));
				}
			}
		}

		private object StripForClipboard(object value) {
			return TraceProcessor.StripComplexObject(value);
		}

		/// <summary>
		/// Gets each cell's text by running HandleGetCellData and formatting data.Value with
		/// data.Format. Rows are joined by newlines with none after the last, and the clipboard is
		/// written only when the text is not empty.
		/// </summary>
		private void CopyRowsToClipboard(VirtualTree tree, Column col, bool isSearch) {
			try {
				string rows = "";
				for (int i = 0; (i <= (tree.SelectedRows.Count - 1)); i++) {
					Row row = tree.SelectedRows[i];
					if (isSearch == true && !(row.Item is TraceNode)) {
						continue;
					}
					CellData data = new CellData(col);
					HandleGetCellData(this, new GetCellDataEventArgs(row, col, data));

					if (data.Value != null) {
						string bla = string.Format(data.Format, data.Value);
						rows = rows + (bla);
					}
					if (i < tree.SelectedRows.Count - 1)
						rows = rows + Environment.NewLine;

					int totalToCopy = tree.SelectedRows.Count;
					// Progress and cancellation are checked every step rows, and only when more
					// than 10 rows are selected. Example: 500 rows gives a step of 5. A cancel
					// stops the loop, but the text gathered so far is still copied.
					int step = Math.Max(1, totalToCopy / 100);
					if (i % step == 0 && totalToCopy > 10) {
						if (progressHandler != null) {
							var prog = new ProgressInfo () {
								Progress = (double) i / (double) totalToCopy,
								Text = string.Format (Localization.StringPool.GetString(98695), i, totalToCopy)
							};
							progressHandler(this, prog);
						}
						if ((cancelCheck != null) && cancelCheck(this)) {
							break;
						}
					}
				}
				if (rows.Length > 0)
					Clipboard.SetText(rows);
			} catch (Exception ex) {
				FormMain.HandleException(ex);
			} finally {
				// Runs even after an exception, so the progress display is always told the copy
				// has completed.
				progressHandler?.Invoke(this, ProgressInfo.Complete);
			}
		}


		private void OnFilterHelpMenuClicked(object sender, EventArgs e) {
			FormMain.Instance.ShowFilterHelp();
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e) {
		}

		/// <summary>
		/// Nested mode selects the parent row. Flat mode goes through ShowNode with the node's
		/// Parent, and ShowNode returns at once when that parent is null.
		/// </summary>
		private void OnNavigateParentClicked(object sender, EventArgs e) {
			if ((helpButton.Checked)) {
				var row = traceTree.SelectedRow?.ParentRow;

				if (row != null)
					traceTree.SelectedRow = row;
			} else {

				TraceNode node = traceTree.SelectedItem as TraceNode;
				if (node != null) {
					TraceNode parentNode = node.Parent;
					ShowNode(parentNode);
				}
			}

		}
		private void OnPreviousNodeClicked(object sender, EventArgs e) {
			if ((helpButton.Checked)) {
				if (traceTree.SelectedRow == null) return;
				// Nested mode moves to the previous sibling row when its index is not negative;
				// flat mode follows the node's PrevNode link.
				int newIndex = traceTree.SelectedRow.ChildIndex - 1;
				Row parentRow = traceTree.SelectedRow.ParentRow;
				if (0 <= newIndex) {
					if (parentRow.NumChildren > newIndex) {
						Row newSelectRow = parentRow.ChildRowByIndex(newIndex);
						if (newSelectRow != null)
							traceTree.SelectedRow = newSelectRow;
					}
				}
			} else {
				TraceNode node = traceTree.SelectedItem as TraceNode;
				if (node?.PrevNode != null) {
					traceTree.SelectedItem = node.PrevNode;
				}
			}
		}

		private void OnNextNodeClicked(object sender, EventArgs e) {
			if ((helpButton.Checked)) {
				if (traceTree.SelectedRow == null) return;
				int newIndex = traceTree.SelectedRow.ChildIndex + 1;
				Row parentRow = traceTree.SelectedRow.ParentRow;
				// The non-short-circuit & evaluates both bounds; the new index must be below the
				// parent's NumChildren.
				if (0 <= newIndex & parentRow.NumChildren > newIndex) {
					Row newSelectRow = parentRow.ChildRowByIndex(newIndex);
					if (newSelectRow != null)
						traceTree.SelectedRow = newSelectRow;
				}
			} else {
				TraceNode node = traceTree.SelectedItem as TraceNode;
				if (node != null && node.NextNode != null) {
					traceTree.SelectedItem = node.NextNode;
				}
			}
		}

		/// <summary>
		/// selectedNodeBuffer returns the next item path and reports through disableButton whether
		/// further steps are blocked. isUpdating is set before the selection changes.
		/// </summary>
		private void OnNavigateForwardClicked(object sender, EventArgs e) {
			bool disableButton = false;
			ArrayList result = selectedNodeBuffer.NavigateForward(ref disableButton);
			if (result != null) {
				isUpdating = true;
				Row row = FindRowForPath(result);
				if (row != null) {
					row.ExpandAncestors();
					row.EnsureVisible();
				}
				traceTree.SelectedRow = row;
				traceTree.Refresh();
				bool focused = traceTree.Focus();
				// Forward and back update the same two buttons crosswise: forward enables
				// exportButton2 and sets refreshButton from disableButton, and
				// OnNavigateBackClicked does the reverse.
				this.exportButton2.Enabled = true;
			}
			this.refreshButton.Enabled = !disableButton;
		}

		private void OnNavigateBackClicked(object sender, EventArgs e) {
			bool disableButton = false;
			ArrayList result = selectedNodeBuffer.NavigateBackward(ref disableButton);
			if (result != null) {
				isUpdating = true;
				Row row = FindRowForPath(result);
				if (row != null) {
					row.ExpandAncestors();
					row.EnsureVisible();
				}
				traceTree.SelectedRow = row;
				traceTree.Refresh();
				bool focused = traceTree.Focus();
				this.refreshButton.Enabled = true;
			}
			this.exportButton2.Enabled = !disableButton;
		}

		#endregion

		/// <summary>
		/// Clears the data source and disables most toolbar buttons and sort and export menu items.
		/// Only clear-bookmarks, export and navigate-forward depend on state: they are enabled
		/// exactly when bookmarks is not empty.
		/// </summary>
		private void ResetViewState(object sender, EventArgs e) {
            traceTree.DataSource = null;
            traceTree.ColumnCustomizeFormTitle = Localization.StringPool.GetString(111073);
            traceTree.BackgroundImage = null;
            exportButton2.Enabled = false;
            mainToolStrip.Renderer = new MySR(); // don't use the custom renderer
            refreshButton.Enabled = false;
            viewDropDownButton.Enabled = false;
            viewDropDownButton.DropDown.ImageScalingSize = new Size (0, 0); // for right-alignment of combo box
            navigateBackButton.Enabled = false;
            if ((bookmarks.Count == 0))
            {
                clearBookmarksButton.Enabled = false;
                exportButton.Enabled = false;
                navigateForwardButton.Enabled = false;
            }
            else
            {
                clearBookmarksButton.Enabled = true;
                exportButton.Enabled = true;
                navigateForwardButton.Enabled = true;
            }
            findButton.Enabled = false;
            sortButton.Enabled = false;
            copyButton.Enabled = false;
            expandAllButton.Enabled = false;
            sortDescMenuItem.Enabled = false;
            statisticsExportMenuItem.Enabled = false;
            sortAscMenuItem.Enabled = false;
        }
    }
}
