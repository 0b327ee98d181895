/*
 * Shows stack samples as a call tree, with a collapsible contributors panel below it in a
 * horizontal split. The first RefreshData builds the tree's columns and bindings. Each refresh
 * rebuilds the tree when the performance focus has changed, then refreshes rows through
 * UpdateTreeRows, which waits while a pool work item runs the update on the control's thread.
 * Selecting a row feeds the contributors panel, which gets the node plus a copy with own and total
 * times swapped, and the stack source view. OnStackSample selects the node for an incoming sample
 * by walking cached nodes from the root down its reversed IP stack.
 */
namespace Analysis
{
	using Infralution.Controls.VirtualTree;
	using Pelreza.RuntimeAnalyzer;
	using Pelreza.RuntimeAnalyzer.Controls;
	using Pelreza.SpeedTrace.TraceAnalyzer;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// As an IStackSampleSink it receives samples and selects their node; the contributors control
	/// gets this instance as its call-tree viewer context.
	/// </summary>
	internal sealed class PerformanceCallTreeControl : CallTreeControlBase, IStackSampleSink
	{
		#region Fields
		/// <summary>
		/// Created once in the constructor, docked into panel1 by CreateControls, returned by
		/// InnerControls and disposed through that list in Dispose.
		/// </summary>
		private readonly ContributorsControl2 contributorsControl;
		/// <summary>
		/// Backing store read and written by the DataSource property; ClearTree empties it through
		/// that property.
		/// </summary>
		public Dictionary<long, List<StackSample>> DataSource2;
		/// <summary>
		/// Value reported by IsInstantFilterEnabled.
		/// </summary>
		private readonly Boolean instantFilterEnabled;
		/// <summary>
		/// Focus the tree was last rebuilt for; it starts null while performanceFocus starts as
		/// "*", so the first RefreshTree always rebuilds.
		/// </summary>
		private String appliedPerformanceFocus;
		/// <summary>
		/// Share of the split height given to the contributors panel, saved on collapse and
		/// restored on expand; 0 means not yet measured.
		/// </summary>
		private double contributorsProportion;
		#endregion Fields

		#region Constructor
		public PerformanceCallTreeControl(IAnalysisContext runtimeTabPage = null)
			: base(runtimeTabPage)
		{
			this.SuspendLayout();
			InitializeComponent();
			contributorsControl = new ContributorsControl2(runtimeTabPage)
			{
				Dock = DockStyle.Fill,
				CallTreeViewerContext = this
			};

			this.BackColor = SystemColors.Control;
			// A null context gives a top padding of 12; a context with PaddingY 8 gives 20.
			panel1.Padding = new Padding(0, 12+(runtimeTabPage?.PaddingY ?? 0), 0, 0);

			// isInitialized also decides in FindNodePath whether a thread level sits under the
			// root, and is compared in SetThreadColumnActive.
			isInitialized = true;

			this.SizeChanged += PerformanceCallTreeControl_SizeChanged;
			this.ResumeLayout(true);
			// Expand/collapse event handler
			contributorsExpandCollapsePanel.ExpandCollapse += ContributorsExpandCollapsePanel_ExpandCollapse;
			// The handler is hooked first, so forcing false then true runs both branches: collapse
			// measures the current proportion and expand places the splitter from it.
			contributorsExpandCollapsePanel.IsExpanded = false;
			contributorsExpandCollapsePanel.IsExpanded = true;
		}	

		private void PerformanceCallTreeControl_SizeChanged(object sender, EventArgs e)
		{
			// Below 300 pixels the contributors panel collapses, and its handler pins the bottom
			// panel to its minimum size.
			if (splitContainerPerformance.Height < 300)
			{
				contributorsExpandCollapsePanel.IsExpanded = false;

				FindForm();
			}
		}
		#endregion Constructor

		#region Public Properties
		/// <summary>
		/// callTree is only created by CreateControls on the first RefreshData, so these forwards
		/// need that call to have happened.
		/// </summary>
		public override String HighlightText
		{
			get
			{
				return callTree.HighlightText;
			}

			set
			{
				callTree.HighlightText = value;
			}
		}

		public override Boolean IsHighlightingActive
		{
			get
			{
				return callTree.IsHighlightingActive;
			}

			internal set
			{
				callTree.IsHighlightingActive = value;
			}
		}
		#endregion Public Properties

		#region Public Properties
		/// <summary>
		/// Overrides the base data source with the public DataSource2 field.
		/// </summary>
		public override Dictionary<long, List<StackSample>> DataSource
		{
			get
			{
				return DataSource2;
			}

			internal set
			{
				DataSource2 = value;
			}
		}
		#endregion Public Properties

		/// <summary>
		/// Blocks the caller until the work item has updated the root row's children, or until
		/// shutdown or session disposal stops the wait; the progress entry is finished either way.
		/// </summary>
		internal void UpdateTreeRows()
		{
			{
				if(TraceSession.WasDisposed)
				{
					return;
				}

				// A one-element array lets the lambda and the waiting loop share one counter that
				// Interlocked can decrement; it starts at 1 for the single work item.
				int[] statusInternalUpdate = new[] { 1 };

				RtaProgressInfo progress = TraceSession.UpdateProgressStart("Processing performance data...");

				progress.SetProgress(0d);
				// The tree update is started from a pool thread and run on the control's thread;
				// the calling thread only waits and, when it is the UI thread, keeps pumping messages.
				bool isQueued = System.Threading.ThreadPool.QueueUserWorkItem(

					(x) =>
					{
						try
						{
							// On a pool thread InvokeRequired is true once the handle exists, so
							// the update runs on the UI thread while the pool thread blocks in
							// Invoke.
							if (this.InvokeRequired)
							{
								this.Invoke(new Action(() => callTree?.RootRow?.UpdateChildrenNoReindex(true, true)));
							}
							else
							{
								callTree.RootRow?.UpdateChildrenNoReindex(true, true);
							}
						}
						catch
						{
						}
						finally
						{
							// Decrementing in finally ends the waiting loop even when the update
							// throws.
							System.Threading.Interlocked.Decrement(ref statusInternalUpdate[0]);
						}
					}
						);

				// When the caller is the UI thread, DoEvents lets it process the pool thread's
				// Invoke; without pumping, that Invoke could not run while this loop spins.
				var isControl = this.InvokeRequired;
				while (statusInternalUpdate[0] > 0)
				{
					if (RtaConnector.IsShuttingDown)
					{
						break;
					}

					if (TraceSession.WasDisposed)
					{
						break;
					}

					if (!isControl)
					{
						Application.DoEvents();
					}

					Thread.Sleep(UiHelper.UISleepCheckRate);
				}

				progress.Finish();
			}
		}

		#region Public Properties

#pragma warning disable 1591
		/// <summary>
		/// RefreshTree compares this value with appliedPerformanceFocus to decide whether to
		/// rebuild.
		/// </summary>
		public override String PerformanceFocus
		{
			get
			{
				return performanceFocus;
			}

			internal set
			{
				performanceFocus = value;
			}
		}

		public override ToolStripTextBox PerformanceEventsFilter
		{
			get
			{
				return toolStripTextBoxPerformanceEventsFilter;
			}
		}

		public override Boolean IsInstantFilterEnabled
		{
			get
			{
				return instantFilterEnabled;
			}
		}


		public override ToolStripTextBox ToolStripTextBoxPerformanceFocus
		{
			get
			{
				return toolStripTextBoxPerformanceFocus;
			}
		}
		protected override Boolean UseCallTreeStackGrouping
		{
			get
			{
				return true;
			}
		}
		#endregion Pulic Properties
#pragma warning restore 1591

		/// <summary>
		/// The early return makes this idempotent; RefreshData calls it only while callTree is
		/// null.
		/// </summary>
		private void CreateControls()
		{
			if (callTree != null)
			{
				return;
			}

			#region // Create Controls
			//===================================================================================================================
			//																	Create Controls
			//===================================================================================================================

			#region Create Columns
			CreateColumns();
			//
			// Create Columns for both trees to the same time
			//

			InitializeTreeColumns();
			#endregion Create Columns


			#region Create VirtualTree
			//
			// Performance Events
			//
			// With SelectionChanged because PE -> CallGraph updates are done here, updating other caller window

			callTree.SelectionChanged += CallTree_SelectionChanged;
			callTree.DataSource = new object();

			// Rows get their bindings from the session's common tools, with the light gray binding
			// added as an extra row binding.
			callTree.GetBinding += TraceSession.CommonTools.GetRowBinding;
			
			callTree.RowBindings.Add(TraceSession.CommonTools.LightGrayBinding);

			callTree.DataSource = new System.Collections.ArrayList();

			callTree.ToolStripFunctionShift.RenderMode = ToolStripRenderMode.System;
			
			callTree.ToolStripFunctionShift.Padding = 
			callTree.ToolStripFunctionShift.Margin = new Padding(0, 0, 0, 0);
			
			callTree.AutoShiftActivateButton.Margin = new Padding(0, 0, 0, 3);


			// Only the main column takes part in highlighting.
			callTree.HighlightColumns.Clear();
			callTree.HighlightColumns.Add(mainColumn.Name);

			// One call with null arguments sets the contributors caption and stack view; it
			// returns at once if the control handle is not yet created.
			CallTree_SelectionChanged(null, null);
			#endregion Create VirtualTree

			#endregion Create Controls



			#region // Arrange Controls
			// The tree goes under the toolbar in the tool strip container, and the contributors
			// control goes inside the collapsible panel.
			toolStripContainerPerformanceCallTree.ContentPanel.Controls.Add(callTree);
			panel1.Controls.Add(contributorsControl);
			splitContainerPerformance.Panel1.Padding = new Padding(10, 0, 0, 0);
			splitContainerPerformance.Panel2.Padding = new Padding(10, 0, 0, 0);

			splitContainerPerformance.BackColor = SystemColors.Control;
			#endregion // Arrange Controls



			#region Setting VirtualTreeEx (Original) Properties
			callTree.ShowColumnHeaders = true;
			#endregion Setting VirtualTreeEx (Original) Properties


			#region Colum Captions and others
			columnPerformanceClockTimeTotal.Caption = "Total Clock Time [ms]";
			columnPerformanceCPUTimeTotal.Caption = "Total  CPU Time [ms]";
			columnPerformanceClockTime.Caption = "Own Clock Time [ms]";
			columnPerformanceCPUTime.Caption = "Own CPU Time [ms]";
			columnPerformanceDeltaClockTimeOwn.Caption = "Delta Own Clock Time [ms]";
			columnPerformanceDeltaClockTimeOwnPercent.Caption = "Delta % - Own Time";
			columnPerformanceDeltaClockTimeTotal.Caption = "Delta  Total Clock Time [ms]";
			columnPerformanceDeltaClockTimeTotalPercent.Caption = "Delta % - Total Time";

			columnPerformanceDeltaCPUTimeOwn.Caption = "Delta Own CPU Time [ms]";
			columnPerformanceDeltaCPUTimeOwnPercent.Caption = "Delta % - Own CPU Time";
			columnPerformanceDeltaCPUTimeTotal.Caption = "Delta Total CPU Time [ms]";
			columnPerformanceDeltaCPUTimeTotalPercent.Caption = "Delta % -  Total CPU Time";


			//
			// Try to sort it at the begin
			//
			//
			// a) TreeView
			//
			callTree.SortColumn = columnPerformanceCPUTimeTotal;

			callTree.MainColumn = mainColumn;


			mainColumn.Width = 720;

			//
			// So there is a line => like a splitter visog
			stickyHeader.Pinned = true;


			#endregion
		}

		#region Protected Methods
		/// <summary>
		/// Builds a new list on every read; SetLineLevel and Dispose iterate it.
		/// </summary>
		protected override List<ITimelineView> InnerControls
		{
			get
			{
				return new List<ITimelineView>()
				{
					contributorsControl
				};
			}
		}

		/// <summary>
		/// May hold a null callTree before CreateControls runs, which is why ApplyZoom filters
		/// nulls.
		/// </summary>
		public override List<VirtualTreeEx> InnerTreeControls
		{
			get
			{
				return new List<VirtualTreeEx>()
				{
					callTree
				};
			}
		}

		public override void ApplyZoom(double resolution)
		{
			List<VirtualTreeEx> controlsOwnUpdate = InnerTreeControls.Where(x => x != null).ToList();

			base.ApplyZoom(resolution);
			
			// CommonTools may be null, in which case only the base zoom is applied.
			TraceSession.CommonTools?.ApplyZoom(controlsOwnUpdate, resolution);
		}

		protected override void CopySelectedItem(VirtualTreeEx tree)
		{
			// Copies only the first frame's method name without arguments; nothing is copied when
			// the tree is not focused or the stack is empty.
			IStackInfo stackInfo = GetSelectedStackInfo();

			if (stackInfo != null && stackInfo.Stack.Count > 0)
			{
				Clipboard.SetText(stackInfo.Stack[0].MethodNameWithoutArgs);
			}

		}

		protected override void ExportTreeToAscii(VirtualTreeEx e,
			List<Column> columns,
			GetCellDataHandler get_cell_data)
		{
			// Only the call tree is exported, and an empty column list is passed instead of the
			// given columns.
			if (e == callTree)
			{
				CommonTools.ExportCompleteInfoToAscii<CallTreeNode4>(
					e,
					new List<Column>(),
					get_cell_data);
			}
		}

		protected override void ExportSelectedRow(VirtualTreeEx e,
			List<Column> columns,
			GetCellDataHandler get_cell_data)
		{
			if (e == callTree)
			{
				CommonTools.ExportSelectedRow<CallTreeNode4>(
					e.SelectedRow,
					new List<Column>(),
					get_cell_data);
			}
		}
		#endregion Protected Methods


		#region Contributors

		/// <summary>
		/// Returns null unless the tree has keyboard focus, so copying and the stack view only
		/// follow a focused tree.
		/// </summary>
		internal IStackInfo GetSelectedStackInfo()
		{

			IStackInfo currentPerformanceEvents = null;
			if (callTree.Focused)
			{
				var selectedItem = callTree.SelectedItem;
				currentPerformanceEvents = GetStackInfoOfSelection();
			}
			return currentPerformanceEvents;
		}

		private IStackInfo GetStackInfoOfSelection()
		{
			return CommonTools.GetStackInfo<CallTreeNode4>(callTree, true, false);
		}
		#endregion




		// Event Handlers
		#region Function Tree Changed => Update callTreeViewExCaller



		private void CallTree_SelectionChanged(object sender, EventArgs e)
		{
			if (!Created)
			{
				return;
			}

			// Contributors follow the selection only when the option is on and the panel is
			// expanded or taller than 100 pixels; otherwise they update when the panel is
			// expanded.
			if (TraceSession.Options.PerformanceAutoShowCallContributors)
			{
				if (contributorsExpandCollapsePanel.IsExpanded ||
					contributorsExpandCollapsePanel.Height > 100)
				{
					ShowContributors();
				}
			}

			// The stack view is updated synchronously on the UI thread.
			UiHelper.InvokeSynchronously(this, new Action(UpdateCallStackView));
		}

		/// <summary>
		/// The caption is updated even with no selection, before the null check returns.
		/// </summary>
		private void ShowContributors()
		{
			if (callTree == null)
			{
				return;
			}

			CallTreeNode4 selectedNode = callTree.SelectedItem as CallTreeNode4;
			string methodName = selectedNode?.LocatorInfo?.FunctionInfo?.MethodNameWithArgs;
			if (!string.IsNullOrEmpty(methodName))
			{
				contributorsExpandCollapsePanel.Text = "Contributors (" + methodName + ")";
			}
			else
			{
				contributorsExpandCollapsePanel.Text = "Contributors";
			}

			if (selectedNode == null)
			{
				return;
			}

			// The contributors view shows own and total times swapped
			CallTreeNode4 contributorsNode = selectedNode.CopyNode(false, false, null, false, false, null);
			contributorsNode.CpuTime = selectedNode.CpuTotalTime;
			contributorsNode.CpuTotalTime = selectedNode.CpuTime;
			contributorsNode.ClockTime = selectedNode.ClockTotalTime;
			contributorsNode.ClockTotalTime = selectedNode.ClockTime;
			contributorsControl.SetSourceAndSelection(selectedNode, contributorsNode);
		}


		/// <summary>
		/// Does nothing when the level is unchanged; data updates are suspended around the base
		/// call, inner call-tree controls are switched, and RefreshData rebuilds the rows.
		/// </summary>
		public override void SetLineLevel(bool inclusive)
		{
			if (inclusive == UseLineLevel)
			{
				return;
			}

			callTree.SuspendDataUpdate();

			base.SetLineLevel(inclusive);
			callTree.ResumeDataUpdate();


			this.InnerControls
				.OfType<CallTreeControlBase>()
				.ToList()
				.ForEach(
				e =>
				{
					e.SetLineLevel(inclusive);
				});


			RefreshData();

			base.SetLineLevel(inclusive);
		}

		/// <summary>
		/// OnStackSample calls this with true for a nonzero thread id and false for thread 0.
		/// </summary>
		public override void SetThreadColumnActive(bool useCpu)
		{
			if (useCpu == isInitialized)
			{
				// No need to reorder
				return;
			}


			base.SetThreadColumnActive(useCpu);
			if (stickyHeader != null)
			{
				stickyHeader.Active = useCpu;
			}

			contributorsControl?.SetThreadColumnActive(useCpu);

			callTree?.UpdateRows();
		}



		#endregion Function Tree Changed => Update callTreeViewExCaller



		#region Refresh
		public override void RefreshData()
		{
			// Order matters: base refresh, drop cached nodes, create controls on the first call,
			// then rebuild the tree.
			base.RefreshData();
			ResetState();

			if (callTree == null)
			{
				CreateControls();
				stickyHeader.Active = isInitialized;
			}

			RefreshTree();
		}

		private void RefreshTree()
		{
			#region Expand to performance focus
			// BeginInit is paired with EndInit at the end of the method, so the tree stays in init
			// mode through the row update and filtering, while data updates are suspended only for
			// the rebuild and selection.
			callTree.BeginInit();
			try
			{
				callTree.SuspendDataUpdate();

				// Example: the first refresh compares "*" with null and rebuilds; later refreshes
				// with an unchanged focus skip the rebuild.
				if (this.PerformanceFocus != appliedPerformanceFocus)
				{
					//
					// Reorganize rootnodes and calltree
					//
					RebuildCallTree(false);
					appliedPerformanceFocus = this.PerformanceFocus;
				}

				UpdateSelection(null, null);

				//
				// Set FocusRow
				//
				callTree.FocusRow = callTree.SelectedRow;

			}
			catch (Exception)
			{
			}
			finally
			{
				callTree.ResumeDataUpdate();
			}
			#endregion Expand to performance focus

			// Runs after ResumeDataUpdate so the row update is not held back.
			UpdateTreeRows();

			// Any non-empty filter text is applied again to the freshly updated rows.
			if (!CommonTools.IsEmptyFilter(toolStripTextBoxPerformanceEventsFilter.Text))
			{
				ApplyFilter(null, null);
			}

			callTree.EndInit();
		}

		public override void ClearData()
		{
			base.ClearData();
			ClearTree();
		}

		/// <summary>
		/// Drops the three caches; RefreshData calls this each time, and SetOwner clears only the
		/// cached parent.
		/// </summary>
		public override void ResetState()
		{
			cachedItems = null;
			cachedStackInfo = null;
			cachedParent = null;
		}

		private void ClearTree()
		{
			// Selection is cleared before the data is emptied; DataSource may be null.
			callTree.SelectedItem = null;
			DataSource?.Clear();
			callTree.UpdateRows();
		}
		#endregion Refresh


		public override void ApplySortOrder(String filter,bool indepentedFromCurrentTreeProcessInstance)
        {
            base.ApplySortOrder(filter, indepentedFromCurrentTreeProcessInstance);
        }

		#region Panel Resize
		//
		// Contributors EventHandlers
		//
		private void ContributorsExpandCollapsePanel_ExpandCollapse(object sender, MakarovDev.ExpandCollapsePanel.ExpandCollapseEventArgs e)
		{			
			// On collapse, the panel's share is saved, e.g. Panel2 at 270 of 600 gives 0.45, and
			// the splitter is fixed at 600 - 45 = 555 so only the minimum height stays visible.
			if (!e.IsExpanded)
			{
				int splitterSum = splitContainerPerformance.Height;

				// A zero height or a proportion above 1, e.g. while minimized, cannot be measured,
				// so the stored value is kept and the layout left unchanged.
				if (splitterSum == 0)
				{
					return;
				}

				double proportion = (double)splitContainerPerformance.Panel2.Height / (double)splitterSum;

				// Cannot calculate Proportion for some resason, i.e. window ist still minimized
				if (proportion > 1.0)
				{
					return;
				}
				contributorsProportion = proportion;

				// Add to the bottom only the minimum size of the Panel
				splitContainerPerformance.FixedPanel = FixedPanel.Panel2;
				splitContainerPerformance.SplitterDistance = splitterSum - splitContainerPerformance.Panel2MinSize;

				splitContainerPerformance.IsSplitterFixed = true;
			}
			else
			{
				ShowContributors();

				splitContainerPerformance.IsSplitterFixed = false;
				splitContainerPerformance.FixedPanel = FixedPanel.None;

				// With no stored share, 0.45 is used: a height of 600 places the splitter at 330.
				if (contributorsProportion == 0)
				{
					contributorsProportion = 0.45;
				}
				splitContainerPerformance.SplitterDistance = (int)((double)splitContainerPerformance.Height * (1-contributorsProportion));
			}

		}

		private void ToolStripButtonShowCallContributors_Click(object sender, System.EventArgs e)
		{
			contributorsExpandCollapsePanel.IsExpanded = true;
		}

		#endregion Panel Resize


		/// <summary>
		/// Also dirty while the tree has not been created, so OnStackSample refreshes the views
		/// first.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return
					base.IsDirty ||
					callTree == null;
			}
		}

		public void OnStackSample(long threadId, IStackInfo stackInfo)
		{
			if (callTree == null)
			{
				TraceSession.RefreshViews();
			}

			if (threadId == 0)
			{
				SetThreadColumnActive(false);
			}
			else
			{
				SetThreadColumnActive(true);
			}

			if (IsDirty)
			{
				callTree?.UpdateRows(true, true);
				TraceSession.RefreshViews();
			}

			IList<CallTreeNode4> indexList = FindNodePath(
				threadId,
				stackInfo);
			
			List<CallTreeNode4>
				indexListInner = indexList?.ToList() ?? null;

			// No selection change notifications while the row is selected
			callTree.SelectionChanged -= CallTree_SelectionChanged;
			callTree.SuspendSelectionUpdates();
			try
			{
				var index = callTree.FindRow(indexListInner);
				if(index != null)
				{
					// The row is selected, focused, scrolled to the top and made visible before
					// other views refresh.
					callTree.SelectedRow = index;
					callTree.FocusRow = index;
					callTree.TopRow = index;
					callTree.EnsureItemVisible(index.Item);

					TraceSession.RefreshViews();
				}
			}
			catch
			{
			}

			callTree.ResumeSelectionUpdates();
			callTree.SelectionChanged += CallTree_SelectionChanged;
		}

		/// <summary>
		/// Returns the node path from the cached root to the sample's deepest frame, or null when a
		/// frame has no matching child. Both lists are reversed so the walk takes IP stack entries
		/// from last to first, one tree level per entry. Each level first matches the exact
		/// locator, then falls back to its function info. Example: an IP stack C, B, A yields root,
		/// thread node, A, B, C.
		/// </summary>
		private IList<CallTreeNode4> FindNodePath(
				long threadId,
				IStackInfo stackInfo)
		{
			var levels = stackInfo.IPStack.Select(e => e.FunctionInfo).ToList();
			levels.Reverse();

			var callLines = new List<LocatorInfo>(stackInfo.IPStack);
			callLines.Reverse();
			
			// Expand also the first level!
			List<CallTreeNode4> indexList = new List<CallTreeNode4>
			{
				CachedPerformanceEvents
			};

			CallTreeNode4 indexOneLevelUp = CachedPerformanceEvents;

			// If no child has the thread id, null is added and the first frame lookup fails, so
			// the method returns null unless the stack is empty.
			if (isInitialized)
			{
				//
				// Find the correct thread
				//
				indexOneLevelUp = CachedPerformanceEvents.Children.FirstOrDefault(e => e.ThreadId == threadId);
				indexList.Add(indexOneLevelUp);
			}

			for (int index = 0; index < levels.Count; index++)
			{
				var valuePerfEvent = levels[index];

				var iPCallLine = callLines[index];

				// Comparison with the expanded Data 
				if (iPCallLine == null)
				{
					return null;
				}

				var foundedPe = FindChild(indexOneLevelUp, iPCallLine);
				if(foundedPe != null)
				{
					indexList.Add(foundedPe);

					indexOneLevelUp = foundedPe;
					continue;
				}

				//
				// Then try it once again with the locatorInfo.FunctionInfo
				//
				if (valuePerfEvent == null)
				{
					return null;
				}
				foundedPe = FindChild(indexOneLevelUp, valuePerfEvent);
				if (foundedPe == null)
				{
					return null;
				}

				indexList.Add(foundedPe);
				indexOneLevelUp = foundedPe;
			}

			return indexList;
		}

		/// <summary>
		/// Both overloads return null for a null parent and otherwise the first child that matches;
		/// the second compares the child's function info, which may be null.
		/// </summary>
		private CallTreeNode4 FindChild(
			CallTreeNode4 cacheNode,
			LocatorInfo iPCallLine)
		{
			if (cacheNode == null)
			{
				return null;
			}

			return cacheNode.Children.FirstOrDefault(e => iPCallLine.Equals(e.LocatorInfo));
		}

		private CallTreeNode4 FindChild(
			CallTreeNode4 cacheNode,
			FunctionInfo line)
		{
			if (cacheNode == null)
			{
				return null;
			}

			return cacheNode.Children.FirstOrDefault(e => line.Equals(e.LocatorInfo?.FunctionInfo));
		}

        /// <summary>
        /// Resets the cached parent, reapplies column settings here and in the contributors
        /// control, then forces a row update; callTree must already exist.
        /// </summary>
        internal void SetOwner(PerformanceCallTreeControl e)
		{
			owner = e;
			cachedParent = null;

			// Prepare new calculations
			ApplyColumnSettings(true);
			contributorsControl.ApplyColumnSettings(true);

			callTree.UpdateRows(true, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// ownedResource is disposed only when disposing, while inner views are disposed in
				// both cases, each in its own try so one failure does not stop the rest.
				if(ownedResource != null)
					ownedResource.Dispose();
			}

			foreach(var innerView in InnerControls)
			{
				try
				{
					if (innerView != null)
					{
						innerView.Dispose();
					}
				}
				catch
				{
				}

			}

			base.Dispose(disposing);

			// Clearing callTree after the base dispose makes the null checks elsewhere treat the
			// tree as gone.
			callTree = null;
		}

		#region Form Designer Field
		private Panel panelPerformance;
		private SplitContainer splitContainerPerformance;
		private ToolStripContainer toolStripContainerPerformanceCallTree;
		private ToolStrip toolStripPerformanceEvents;
		private ToolStripLabel toolStripLabel15;
		private ToolStripTextBox toolStripTextBoxPerformanceEventsFilter;
		private ToolStripButton toolStripButtonPerformanceEventsInstantFilter;
		private ToolStripSeparator toolStripSeparator23;
		private ToolStripButton toolStripButtonShowCallContributors;
		private ToolStripSeparator toolStripSeparator25;
		private ToolStripLabel toolStripLabel16;
		private ToolStripTextBox toolStripTextBoxPerformanceFocus;
		private ToolStripButton toolStripButtonPerformanceFocusApply;
		private MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel contributorsExpandCollapsePanel;
		private Panel panel1;
		private String performanceFocus = "*";

		/// <summary>
		/// Designer layout: a 759 by 600 horizontal split with the splitter at 300 and a 45-pixel
		/// minimum for the contributors side; the focus label, box, button and one separator start
		/// hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceCallTreeControl));
			panelPerformance = new System.Windows.Forms.Panel();
			splitContainerPerformance = new System.Windows.Forms.SplitContainer();
			toolStripContainerPerformanceCallTree = new System.Windows.Forms.ToolStripContainer();
			toolStripPerformanceEvents = new System.Windows.Forms.ToolStrip();
			toolStripLabel15 = new System.Windows.Forms.ToolStripLabel();
			toolStripTextBoxPerformanceEventsFilter = new System.Windows.Forms.ToolStripTextBox();
			toolStripButtonPerformanceEventsInstantFilter = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
			toolStripButtonShowCallContributors = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
			toolStripLabel16 = new System.Windows.Forms.ToolStripLabel();
			toolStripTextBoxPerformanceFocus = new System.Windows.Forms.ToolStripTextBox();
			toolStripButtonPerformanceFocusApply = new System.Windows.Forms.ToolStripButton();
			contributorsExpandCollapsePanel = new MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel();
			panel1 = new System.Windows.Forms.Panel();
			panelPerformance.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(splitContainerPerformance)).BeginInit();
			splitContainerPerformance.Panel1.SuspendLayout();
			splitContainerPerformance.Panel2.SuspendLayout();
			splitContainerPerformance.SuspendLayout();
			toolStripContainerPerformanceCallTree.TopToolStripPanel.SuspendLayout();
			toolStripContainerPerformanceCallTree.SuspendLayout();
			toolStripPerformanceEvents.SuspendLayout();
			contributorsExpandCollapsePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			imageList1.Images.SetKeyName(0, "");
			imageList1.Images.SetKeyName(1, "");
			imageList1.Images.SetKeyName(2, "");
			imageList1.Images.SetKeyName(3, "");
			imageList1.Images.SetKeyName(4, "");
			imageList1.Images.SetKeyName(5, "");
			imageList1.Images.SetKeyName(6, "");
			imageList1.Images.SetKeyName(7, "");
			imageList1.Images.SetKeyName(8, "");
			imageList1.Images.SetKeyName(9, "");
			imageList1.Images.SetKeyName(10, "");
			imageList1.Images.SetKeyName(11, "");
			imageList1.Images.SetKeyName(12, "");
			imageList1.Images.SetKeyName(13, "");
			imageList1.Images.SetKeyName(14, "");
			imageList1.Images.SetKeyName(15, "");
			imageList1.Images.SetKeyName(16, "");
			imageList1.Images.SetKeyName(17, "");
			imageList1.Images.SetKeyName(18, "");
			// 
			// panelPerformance
			// 
			panelPerformance.Controls.Add(splitContainerPerformance);
			panelPerformance.Dock = System.Windows.Forms.DockStyle.Fill;
			panelPerformance.Location = new System.Drawing.Point(0, 0);
			panelPerformance.Margin = new System.Windows.Forms.Padding(0);
			panelPerformance.Name = "panelPerformance";
			panelPerformance.Size = new System.Drawing.Size(759, 600);
			panelPerformance.TabIndex = 2;
			// 
			// splitContainerPerformance
			// 
			splitContainerPerformance.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainerPerformance.Location = new System.Drawing.Point(0, 0);
			splitContainerPerformance.Name = "splitContainerPerformance";
			splitContainerPerformance.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerPerformance.Panel1
			// 
			splitContainerPerformance.Panel1.Controls.Add(toolStripContainerPerformanceCallTree);
			// 
			// splitContainerPerformance.Panel2
			// 
			splitContainerPerformance.Panel2.Controls.Add(contributorsExpandCollapsePanel);
			splitContainerPerformance.Panel2MinSize = 45;
			splitContainerPerformance.Size = new System.Drawing.Size(759, 600);
			splitContainerPerformance.SplitterDistance = 300;
			splitContainerPerformance.SplitterWidth = 5;
			splitContainerPerformance.TabIndex = 0;
			// 
			// toolStripContainerPerformanceCallTree
			// 
			// 
			// toolStripContainerPerformanceCallTree.ContentPanel
			// 
			toolStripContainerPerformanceCallTree.ContentPanel.Size = new System.Drawing.Size(759, 275);
			toolStripContainerPerformanceCallTree.Dock = System.Windows.Forms.DockStyle.Fill;
			toolStripContainerPerformanceCallTree.Location = new System.Drawing.Point(0, 0);
			toolStripContainerPerformanceCallTree.Name = "toolStripContainerPerformanceCallTree";
			toolStripContainerPerformanceCallTree.Size = new System.Drawing.Size(759, 300);
			toolStripContainerPerformanceCallTree.TabIndex = 2;
			toolStripContainerPerformanceCallTree.Text = "toolStripContainer1";
			// 
			// toolStripContainerPerformanceCallTree.TopToolStripPanel
			// 
			toolStripContainerPerformanceCallTree.TopToolStripPanel.Controls.Add(toolStripPerformanceEvents);
			// 
			// toolStripPerformanceEvents
			// 
			toolStripPerformanceEvents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			toolStripPerformanceEvents.Dock = System.Windows.Forms.DockStyle.None;
			toolStripPerformanceEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStripPerformanceEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripLabel15,
            toolStripTextBoxPerformanceEventsFilter,
            toolStripButtonPerformanceEventsInstantFilter,
            toolStripSeparator23,
            toolStripButtonShowCallContributors,
            toolStripSeparator25,
            toolStripLabel16,
            toolStripTextBoxPerformanceFocus,
            toolStripButtonPerformanceFocusApply});
			toolStripPerformanceEvents.Location = new System.Drawing.Point(0, 0);
			toolStripPerformanceEvents.Name = "toolStripPerformanceEvents";
			toolStripPerformanceEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			toolStripPerformanceEvents.Size = new System.Drawing.Size(759, 25);
			toolStripPerformanceEvents.Stretch = true;
			toolStripPerformanceEvents.TabIndex = 1;
			// 
			// toolStripLabel15
			// 
			toolStripLabel15.Margin = new System.Windows.Forms.Padding(0);
			toolStripLabel15.Name = "toolStripLabel15";
			toolStripLabel15.Size = new System.Drawing.Size(36, 25);
			toolStripLabel15.Text = "Filter:";
			// 
			// toolStripTextBoxPerformanceEventsFilter
			// 
			toolStripTextBoxPerformanceEventsFilter.Name = "toolStripTextBoxFilterPerformanceEvents";
			toolStripTextBoxPerformanceEventsFilter.Size = new System.Drawing.Size(250, 25);
			toolStripTextBoxPerformanceEventsFilter.TextChanged += ToolStripTextBoxPerformanceEventsFilter_TextChanged;
			// 
			// toolStripButtonPerformanceEventsInstantFilter
			// 
			toolStripButtonPerformanceEventsInstantFilter.CheckOnClick = true;
			toolStripButtonPerformanceEventsInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonPerformanceEventsInstantFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceEventsInstantFilter.Image")));
			toolStripButtonPerformanceEventsInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonPerformanceEventsInstantFilter.Name = "toolStripButtonPerformanceEventsInstantFilter";
			toolStripButtonPerformanceEventsInstantFilter.Size = new System.Drawing.Size(23, 22);
			toolStripButtonPerformanceEventsInstantFilter.Text = "Instant Search";
			// 
			// toolStripSeparator23
			// 
			toolStripSeparator23.Name = "toolStripSeparator23";
			toolStripSeparator23.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonShowCallContributors
			// 
			toolStripButtonShowCallContributors.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonShowCallContributors.Image")));
			toolStripButtonShowCallContributors.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
			toolStripButtonShowCallContributors.Name = "toolStripButtonShowCallContributors";
			toolStripButtonShowCallContributors.Size = new System.Drawing.Size(23, 22);
			toolStripButtonShowCallContributors.ToolTipText = "Show Call Contribution";
			toolStripButtonShowCallContributors.Click += ToolStripButtonShowCallContributors_Click;
			// 
			// toolStripSeparator25
			// 
			toolStripSeparator25.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
			toolStripSeparator25.Name = "toolStripSeparator25";
			toolStripSeparator25.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
			toolStripSeparator25.Size = new System.Drawing.Size(6, 25);
			toolStripSeparator25.Visible = false;
			// 
			// toolStripLabel16
			// 
			toolStripLabel16.Name = "toolStripLabel16";
			toolStripLabel16.Size = new System.Drawing.Size(41, 22);
			toolStripLabel16.Text = "Focus:";
			toolStripLabel16.Visible = false;
			// 
			// toolStripTextBoxPerformanceFocus
			// 
			toolStripTextBoxPerformanceFocus.Name = "toolStripTextBoxPerformanceFocus";
			toolStripTextBoxPerformanceFocus.Size = new System.Drawing.Size(200, 25);
			toolStripTextBoxPerformanceFocus.ToolTipText = "Set focus to compact callstacks, e.g. focus on your application namespace\r\nMyComp" +
    "any.*";
			toolStripTextBoxPerformanceFocus.Visible = false;
			// 
			// toolStripButtonPerformanceFocusApply
			// 
			toolStripButtonPerformanceFocusApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonPerformanceFocusApply.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceFocusApply.Image")));
			toolStripButtonPerformanceFocusApply.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonPerformanceFocusApply.Name = "toolStripButtonPerformanceFocusApply";
			toolStripButtonPerformanceFocusApply.Size = new System.Drawing.Size(23, 22);
			toolStripButtonPerformanceFocusApply.Text = "Apply Focus";
			toolStripButtonPerformanceFocusApply.Visible = false;
			toolStripButtonPerformanceFocusApply.Click += ToolStripButtonPerformanceFocusApply_Click;
			// 
			// contributorsExpandCollapsePanel
			// 
			contributorsExpandCollapsePanel.ButtonSize = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonSize.Small;
			contributorsExpandCollapsePanel.ButtonStyle = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonStyle.Combination;
			contributorsExpandCollapsePanel.Controls.Add(panel1);
			contributorsExpandCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			contributorsExpandCollapsePanel.ExpandedHeight = 0;
			contributorsExpandCollapsePanel.IsExpanded = true;
			contributorsExpandCollapsePanel.Location = new System.Drawing.Point(0, 0);
			contributorsExpandCollapsePanel.Name = "contributorsExpandCollapsePanel";
			contributorsExpandCollapsePanel.Size = new System.Drawing.Size(759, 295);
			contributorsExpandCollapsePanel.TabIndex = 0;
			contributorsExpandCollapsePanel.Text = "Contributors";
			contributorsExpandCollapsePanel.UseAnimation = false;
			// 
			// panel1
			// 
			panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
			panel1.Size = new System.Drawing.Size(759, 295);
			panel1.TabIndex = 1;
			// 
			// PerformanceCallTreeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(panelPerformance);
			this.Name = "PerformanceCallTreeControl";
			this.Size = new System.Drawing.Size(759, 600);
			this.Controls.SetChildIndex(panelPerformance, 0);
			panelPerformance.ResumeLayout(false);
			splitContainerPerformance.Panel1.ResumeLayout(false);
			splitContainerPerformance.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainerPerformance)).EndInit();
			splitContainerPerformance.ResumeLayout(false);
			toolStripContainerPerformanceCallTree.TopToolStripPanel.ResumeLayout(false);
			toolStripContainerPerformanceCallTree.TopToolStripPanel.PerformLayout();
			toolStripContainerPerformanceCallTree.ResumeLayout(false);
			toolStripContainerPerformanceCallTree.PerformLayout();
			toolStripPerformanceEvents.ResumeLayout(false);
			toolStripPerformanceEvents.PerformLayout();
			contributorsExpandCollapsePanel.ResumeLayout(false);
			contributorsExpandCollapsePanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion Form Designer Field

		private void ToolStripTextBoxPerformanceEventsFilter_TextChanged(object sender, EventArgs e)
		{
			// Filtering is left to the base OnFilterTextChanged.
			OnFilterTextChanged(sender, e);
		}

		private void ToolStripButtonPerformanceFocusApply_Click(object sender, EventArgs e)
		{
			// Lowercases the text, trims every trailing char 42 and appends exactly one; a null
			// text yields that single character alone.
			PerformanceFocus =
							toolStripTextBoxPerformanceFocus.Text?.ToLower().TrimEnd(new char[] { (Char)42 }) +
							(Char)42;

			try
			{
				TraceSession?.ProgressIndicator?.BeginWait(this);

				RebuildCallTree(false);
				ApplyPerformanceFocus();
			}
			finally
			{
				TraceSession?.ProgressIndicator?.EndWait(this);
			}

			// RefreshData then sees the new focus differ from appliedPerformanceFocus and rebuilds
			// once more before recording it.
			RefreshData();
			
		}

		private void UpdateCallStackView()
		{
					// GetSelectedStackInfo returns null when the tree is not focused, and that
					// null is passed on to the stack source view.
					ShowStackSource(
						GetSelectedStackInfo(),
						$"Performance CallTree",
						null);
		}
	}
}
