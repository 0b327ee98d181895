/*
 * A docked view that shows trace nodes in a virtual tree and adapts how that tree is built to the
 * toolbar toggles. In hierarchy mode, the tree handlers return each node's (optionally sorted)
 * children, with synthetic CategoryItem and ThreadItem rows added first when access data is on. In
 * flat mode, only the hot root nodes are returned. The rest of the file selects a requested item
 * through a chain of fallbacks, reports expansion progress, stores cell edits as notes, resets the
 * toolbar when the view is cleared, and moves the side-bar splitter between a saved width and a
 * fixed one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class TraceView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
	{
		public event EventHandler DataChanged
		{
			add
			{
				EventHandler current	= sizeChangedHandler;
				EventHandler previous;
				// Lock-free subscribe: the combined delegate is stored only if the field still
				// holds the snapshot, and otherwise the loop retries against the value another
				// thread wrote, so no concurrent subscription is lost.
				do
				{
					previous			= current;
					EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
					current				= Interlocked.CompareExchange(ref sizeChangedHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				EventHandler current	= sizeChangedHandler;
				EventHandler previous;
				do
				{
					previous			= current;
					// Delegate.Remove gives null once the last handler is removed, which puts the
					// field back to null.
					EventHandler reduced = (EventHandler)Delegate.Remove(previous, value);
					current				= Interlocked.CompareExchange(ref sizeChangedHandler, reduced, previous);
				}
				while (current != previous);
			}
		}

		#region Helper Methods

		// Builds a snapshot of the node currently selected in the tree
		private CallNode2 SelectedSnapshot
		{
			get
			{
				// Gives null when nothing is selected or when the selected row is not a TraceNode,
				// such as a CategoryItem or ThreadItem row.
				TraceNode se	= traceTree.SelectedItem	as TraceNode;
				if(se == null)
					return null;

				// Only the node id and the thread and profile key are copied into the snapshot;
				// its other fields keep their defaults.
				CallNode2 snapshot		= new CallNode2();
				snapshot.nodeId			= se.nodeId;
				snapshot.key.nThread	= se.key.nThreadId;
				snapshot.key.nProfileID	= se.key.nProfileID;
				return snapshot;
			}
		}

		private long TraceDuration
		{
			// The clock's end time is returned as is; no start time is subtracted.
			get { return TraceSession2.Clock.EndTime; }
		}

		internal void ApplyFilterEntries(List<ProfileFilterEntry> entries)
		{
		}
		#endregion
		#region Events
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Ctrl+F runs the refresh handler with null arguments, but the key is still passed to
			// the base class, so it is not consumed here.
			if (keyData == (Keys.Control | Keys.F) )
			{
				OnRefreshClick2(null, null);
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
		private void OnSetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
		{
			// Only edits in the indent column are treated as notes; edits in other columns are
			// ignored.
			if( e.Column != indentColumn )
				return;
			TraceNode se		= e.Row.Item as TraceNode;
			if( se == null )
				return;
			string note				= e.NewValue.ToString();

			// The note is kept both in the annotations map, keyed by node, and on the node itself,
			// then the rows are redrawn.
			annotations[se]			= note;
			se.strNotes				= note;
			traceTree.UpdateRowData();
		}

		private void OnViewLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			try
			{
				// The isFirstLoad flag makes this setup run only on the first layout pass of the
				// view.
				if(this.isFirstLoad == false)
					return;
				this.isFirstLoad = false;
			
				// When CanClose holds, the summary view is loaded and the left panel is set to the
				// fixed nav width; otherwise both panel minimums and the splitter go to zero and
				// the splitter is locked.
				if (MainForm.Instance.CanClose())
				{
					filterEntries.LoadSummaryView();
					this.mainSplitContainer.Panel1MinSize = SummaryView.FIXED_NAV_PANEL_WIDTH;
					this.mainSplitContainer.SplitterDistance = this.mainSplitContainer.Panel1MinSize;
				}
				else
				{
					this.mainSplitContainer.Panel1MinSize = 0;
					this.mainSplitContainer.Panel2MinSize = 0;
					this.mainSplitContainer.SplitterDistance = 0;
					this.mainSplitContainer.IsSplitterFixed = true;
				}
			}
			catch
			{
			}
			
		}

		private void OnStatusEventFour(object sender, EventArgs e)
		{
			EditFilterClicked(sender, e);
		}

		private void OnStatusEventThree(object sender, EventArgs e)
		{
			try
			{
				// The sender is expected to carry the target as a string; a non-string sender
				// becomes null here.
				ShellLauncher.Open(sender as string);
			}
			catch
			{
			}
		}

		private void OnStatusEventTwo(object sender, EventArgs e)
		{
			MainForm.Instance.ReopenTrace();
		}

		// side-bar stuff -----------------------------------------------------
		private void OnStatusEventOne(object sender, EventArgs e)
		{
			// A null sender restores the splitter width saved in rowIndex and unlocks it. Any
			// other sender saves the current width first and then pins the splitter to the nav
			// width, so the saving step must come before the overwrite.
			if (sender == null)
			{
				this.mainSplitContainer.SplitterDistance = rowIndex;
				this.mainSplitContainer.IsSplitterFixed = false;
			}
			else
			{
				rowIndex = this.mainSplitContainer.SplitterDistance;
				this.mainSplitContainer.SplitterDistance = SummaryView.FIXED_NAV_PANEL_WIDTH;
				this.mainSplitContainer.IsSplitterFixed = true;
			}
		}

		private bool OnExpandProgressWithOffset(Infralution.Controls.VirtualTree.Row y, object x3, int wildcardOffset)
		{
			// The x3 argument is ignored; rootUnit and columnIndex plus the offset are passed on
			// as the item and the count.
			return OnExpandProgress(y, rootUnit, columnIndex + wildcardOffset);
		}

		private bool OnExpandProgress(Infralution.Controls.VirtualTree.Row y, object x3, int count)
		{
			return UpdateExpandProgress(y, x3, count);
		}

		private bool OnBeforeExpandingItem(Infralution.Controls.VirtualTree.Row r, object val)
		{
			// Only TraceNode items may expand.
			if (!(val is TraceNode))
				return false;
			return true;
		}

		/// <summary>
		/// reports the expansion progress of a row and asks whether the expansion should go on
		/// </summary>
		private bool UpdateExpandProgress(Infralution.Controls.VirtualTree.Row row, object val, int count)
		{
			//chk whether this row belongs to the current TreeView instance
			if(row.Tree != traceTree)
				return false;

			TraceNode svo = val as TraceNode;
			if(svo == null)
				return false;
				
			// Progress is throttled to about 100 reports: with currValue 2500, iterations is 25
			// and reports happen at counts 0, 25, 50 and so on, while with currValue 50 every
			// count is reported. Counts between report points return false without consulting
			// cancelCheck.
			uint iterations		= Math.Max(1u, svo.currValue / 100u);
			if(count % iterations != 0)
			{
				return false;
			}
			// report the progress
			if(expandCompleted != null)
			{
				ProgressEventArgs x		= new ProgressEventArgs();
				// The fraction done, e.g. 50 / 2500 = 0.02.
				x.value					= (double)count/(double)svo.currValue;
				x.strStatus				= StringTable.ReadString(81650);
				expandCompleted(this, x);
			}

			// At a report point, the answer comes from cancelCheck; with no callback set, false is
			// returned.
			if(cancelCheck != null)
				return cancelCheck(row);
		
			return false;
		}

		/// <summary>
		/// Unbinds the tree and disables the tree-dependent controls; only clear, next bookmark and
		/// export stay enabled, and only when allItems is not empty.
		/// </summary>
		private void OnClearView(object sender, EventArgs e)
		{
			//bind the tree to nothing
			traceTree.DataSource				= null;
			traceTree.ColumnCustomizeFormTitle	= StringTable.ReadString(88439);
			traceTree.BackgroundImage			= null;

			backButton.Enabled					= false;

			//set the default renderer
			mainToolStrip.Renderer				= new ChartSetup();

			openButton.Enabled					= false;
			columnMenuButton.Enabled			= false;
			columnMenuButton.DropDown.ImageScalingSize = new Size(0, 0);
			filterButton.Enabled				= false;

			if(allItems.Count == 0) {
				clearButton.Enabled			= false;
				nextBookmarkButton.Enabled	= false;
				exportButton.Enabled		= false;
			}
			else {
				clearButton.Enabled			= true;
				nextBookmarkButton.Enabled	= true;
				exportButton.Enabled		= true;
			}

			collapseButton.Enabled				= false;
			copyButton.Enabled					= false;
			expandAllButton.Enabled				= false;
			collapseAllButton.Enabled			= false;
			editCommentMenuItem.Enabled			= false;
			findMenuItem.Enabled				= false;
			collapseMenuItem2.Enabled			= false;
		}
		private void OnGetChildren(object sender, Infralution.Controls.VirtualTree.GetChildrenEventArgs e)
		{
			try
			{
				// In flat mode, only the root level gets children: the hot nodes of currentSource.
				// Every deeper row gets an empty list, so flat rows never expand.
				if(!hierarchyButton.Checked)
				{
					ArrayList alSVEs		= new ArrayList();
					if(e.Row.Level <= 0)
					{
						foreach (TraceNode node in currentSource.Nodes)
						{
							if(node.isHot) {
								alSVEs.Add(node);
							}
						}
					}
					e.Children				= alSVEs;
					return;
				}

				#region Child filtering of Nested Rows
				e.Children			= new ArrayList();
				object CurrentElement = e.Row.Item;

				// The synthetic rows take their children from the TraceNode above them: a
				// CategoryItem lists that node's currCaller, and a ThreadItem holds one element,
				// its memizerStats.
				if(accessDataButton.Checked) {
					if(CurrentElement is CategoryItem) {
						TraceNode parent = e.Row.ParentRow.Item as TraceNode;
						if(parent != null) {
							e.Children = parent.currCaller;
						}
						return;
					}
					else if(CurrentElement is ThreadItem) {
						TraceNode parent = e.Row.ParentRow.Item as TraceNode;
						if(parent != null) {
							GetChildrenEventArgs setter = e;
							ArrayList hold							= new ArrayList();
							hold.Add(parent.memizerStats);
							setter.Children	= hold;
						}
						return;
					}
				}
				TraceNode se	= CurrentElement as TraceNode;
				if(se == null)
					return;
				ArrayList childSE		= se.children;

				// With no children, the empty list set above is kept. The unsorted path clones the
				// list, so the insertions below never change se.children.
				if(childSE.Count > 0)
				{
					if (traceTree.SortColumn != null)
						e.Children		= SortItems(childSE, sortState);					
					else
						e.Children		= (ArrayList)childSE.Clone();
				}
				
				// Inserting the inner nested rows (in different order - Indexes before the other rows)
				if (!(se.isIndexEntry))
				{
					//Inserting the data rows
					if (accessDataButton.Checked)
					{
						// Both rows are inserted at index 0, so the CategoryItem ends up first,
						// then the ThreadItem, then the real children. Index entries get neither
						// row.
						if (se.memizerStats != null)
							e.Children.Insert(0, new ThreadItem());

						if ((se.currCaller != null) && (se.currCaller.Length != 0))
							e.Children.Insert(0, new CategoryItem());
					}
				}
				#endregion
			}

			catch(Exception exception2)
			{
				MainForm.LogException(exception2);
			}
		}
		private void OnGetBinding(object sender, Infralution.Controls.VirtualTree.GetBindingEventArgs e)
		{
			try
			{
				// Only nested-list nodes get unitRowBinding so they load on demand; all other rows
				// keep the default binding.
				TraceNode se = (e.Row != null ? e.Row.Item : null) as TraceNode;
				if(se == null )
					return;

				// if we have a nested list bind it and let it load on demand
				if(se.isNestedList)
				{
					e.RowBinding = unitRowBinding;
				}
			}
			catch(Exception exception2)
			{
				MainForm.LogException(exception2);
			}
		}

		/// <summary>
		/// converts the given filter entries into profile filter entries
		/// </summary>
		private static List<ProfileFilterEntry> FilterEntryToProfiles(List<FilterEntry> breadCrumbItem)
		{
				// Fields are copied one to one and the input order is kept; an empty input gives
				// an empty list.
				List<ProfileFilterEntry> filterList = new List<ProfileFilterEntry>();

				foreach (FilterEntry filterEntry in breadCrumbItem)
				{
					ProfileFilterEntry item = new ProfileFilterEntry();

					item.Priority = filterEntry.Priority;
					item.BackgroundColorDisplay = filterEntry.BackgroundColorDisplay;
					item.ColorDisplay = filterEntry.ColorDisplay;
					item.Excluded = filterEntry.Excluded;
					item.Included = filterEntry.Included;
					item.ModulePath = filterEntry.ModulePath;
					item.Thread = filterEntry.Thread;
					item.FunctionPattern = filterEntry.FunctionPattern;
					item.ExpandAncestors = filterEntry.ExpandAncestors;
					item.IsPublicFunction = filterEntry.IsPublicFunction;
					
					filterList.Add(item);
				}

			return filterList;
		}

		protected override void OnClosed(EventArgs e)
		{
			// The tree is disposed before the base close handling runs.
			traceTree.Dispose();
			base.OnClosed(e);
		}

		private void OnViewSizeChanged(object sender, EventArgs e)
		{
			if (Size == MinimumSize)
			{
				return;
			}

			SuspendLayout();

			// Centers the toolbar over the tree: a tree at Left 0 and 800 wide with a 300-wide
			// toolbar gives Left = 0 + 400 - 150 = 250.
			mainToolStrip.Left = traceTree.Left + (traceTree.Width / 2) - (mainToolStrip.Width / 2);

			traceTree.SavePanelRows(); 

			ResumeLayout();
		}

		public void SelectItemInTree(object profile)
		{
			// Resolves the argument to a TraceNode: a node is used directly, a synthetic row
			// resolves to its Parent, and any other row info resolves to its GrandParent.
			TraceNode entryToSelect		= null;
			TraceNode svoProfile			= profile as TraceNode;

			if(svoProfile != null)
				entryToSelect					= svoProfile;
			else if(profile is TreeRowInfo)
			{
				TreeRowInfo ms			= profile as TreeRowInfo;
				if(ms.Item is CategoryItem || ms.Item is ThreadItem) 
				{
					entryToSelect				= ms.Parent as TraceNode;
				}
				else
					entryToSelect				= ms.GrandParent;
			}

			// not possible to ensure visibility; just return
			if(entryToSelect == null)
				return;

			// Tries the node itself, then its first parent's position, then the nearest call
			// position. It returns early only when the last fallback succeeds; in every other case
			// it goes on to the memoizer lookup.
			if (!SelectItemInTree(entryToSelect, true))
			{
				if (!TryGoToPosition(entryToSelect.tseFirstParent, false))
				{
					if (TryGoToNearestPosition(entryToSelect.lseCall, false))
						return;
				}
			}

			ArrayList memoizerElement			= GetMemoizerTree(entryToSelect);

			// Both a hot node and a memoizer entry are needed; otherwise a message is shown and
			// nothing more is selected. The selection is set to cRow even when FindRow found
			// nothing.
			if (entryToSelect.isHot && memoizerElement != null)
			{
				Row cRow						= traceTree.FindRow(memoizerElement);
				if (cRow != null)
				{
					cRow.ExpandAncestors();
					cRow.EnsureVisible();
				}
				traceTree.SelectedRow			= cRow;
			}
			else
			{
				MessageBox.Show(this, StringTable.ReadString(56937));
				return;
			}

			// select the child row holding the given item
			if (profile is TreeRowInfo && traceTree.SelectedRow != null)
			{
				TreeRowInfo ms			= profile as TreeRowInfo;
				Row r							= traceTree.SelectedRow;

				if(ms.Item is CategoryItem || ms.Item is ThreadItem)
				{
					for (int i	= 0; i < r.ChildItems.Count; ++i)
					{
						if (ms.Item == r.ChildItems[i])
						{
							traceTree.SelectedRow	= r.ChildRowByIndex(i);
							break;
						}
					}
				}
				else
				{
					for (int i = 0; i < r.ChildItems.Count; ++i)
					{
						Row cr = traceTree.SelectedRow.ChildRowByIndex(i);
						bool found = false;
						if (cr.Item is CategoryItem || cr.Item is ThreadItem)
						{
							for (int j = 0; j < cr.ChildItems.Count; ++j)
							{
								if (ms.Item == cr.ChildItems[j])
								{
									traceTree.SelectedRow = cr.ChildRowByIndex(j);
									found = true;
									break;
								}
							}
						}
						if(found)
						{
							break;
						}
					}
				}
			}
		}

		#endregion

		private void OnCopyArgumentsClick(object sender, EventArgs e)
		{
			VirtualTree tree	= traceTree;
			Column column		= argumentsColumn;
			CopySelectedRows(tree, column, true);
		}

		private void OnCopyAverageClick(object sender, EventArgs e)
		{
			VirtualTree tree	= traceTree;
			Column column		= averageColumn;
			CopySelectedRows(tree, column, true);
		}

		private void OnCopyCalleeClick(object sender, EventArgs e)
		{
			VirtualTree tree	= traceTree;
			Column column		= calleeColumn;
			CopySelectedRows(tree, column, false);
		}

		private void OnCopyValueClick(object sender, EventArgs e)
		{
			Row row = traceTree.SelectedRow;
			// A value is copied only for rows directly under a CategoryItem or ThreadItem whose
			// grandparent is a TraceNode; any other selection copies nothing.
			if (row.ParentRow.Item is CategoryItem)
			{
				TraceNode svo = row.ParentRow.ParentRow.Item as TraceNode;
				if (svo != null)
					Clipboard.SetText(string.Format(StringTable.ReadString(1313), FormatItem(row.Item)));
			}
			else if (row.ParentRow.Item is ThreadItem)
			{
				TraceNode svo = row.ParentRow.ParentRow.Item as TraceNode;
				if (svo != null)
					Clipboard.SetText(string.Format(StringTable.ReadString(1313), FormatItem(row.Item)));
			}
		}

		private object FormatItem(object item)
		{
			// Formatting is handed to CpuTimeSupport.FormatTime.
			return CpuTimeSupport.FormatTime(item);
		}
    }
}
