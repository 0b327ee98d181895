/*
 * Loads registry events from a binary report file and shows them in a virtual tree, either as a
 * flat list or merged into a call-stack tree. ITimelineView.SetSiteFilter starts SaveReport, which
 * reads the file on a thread-pool thread into registryEvents. ITimelineView.ClearFilters then
 * binds that list to the tree and sorts it. In grouped mode CreateAggregatedRootEvent builds a
 * StackNode tree from the events that pass the filter, cached in thisAggregatedRootEvent until a
 * filter, time-range or data change clears it. Selection changes highlight the matching event
 * times on the host chart and open the call stack of the selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.Common;
using System.Management;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System.Drawing;
using System.ComponentModel.Design;

namespace Analysis
{
	internal sealed class RegistryEventsPage : TreeResultControl, ITimelineView, IDisposable
	{
		/// <summary>
		/// Cached root of the grouped call-stack tree. Null means the next read of
		/// GetOrCreateAggregatedRootEvent rebuilds it from the tree's current data source with the
		/// current filter.
		/// </summary>
		StackNode thisAggregatedRootEvent = null;
		/// <summary>
		/// Collects events that have no StackSite. It is replaced on every aggregation and by
		/// ResetRoot. Cell rendering compares rows to it by reference to label its row.
		/// </summary>
		StackNode thisNotSpecifiedParentNode = null;
		/// <summary>
		/// Debounce timer for the filter text box. OnFilterTextChanged replaces it on each text
		/// change, so only the last change applies the filter.
		/// </summary>
		System.Windows.Forms.Timer thisApplyFilterTimer;
		/// <summary>
		/// Events read by SaveReport on a worker thread. AssignRootEvent binds them to the tree,
		/// and UpdateMainView scans them in grouped mode to turn selected stacks back into event
		/// times.
		/// </summary>
		List<RegistryEvent> registryEvents;

		private ToolStripContainer toolStripContainerRegistryEvents;
		private ToolStrip toolStripRegistryEvents;
		private ToolStripLabel toolStripLabelRegistryEvents;
		private ToolStripTextBox toolStripTextBoxFilterRegistryEvents;
		private ToolStripButton toolStripButtonRegistryInstantFilter;
		private ToolStripSeparator toolStripSeparator16;
		private ToolStripButton toolStripButtonRegistryGroupByStack;
		private Column columnRegistryEvents_Time;
		private Column columnRegistryEvents_AbsoluteTime;
		private Column columnRegistryEvents_Operation;
		private Column columnRegistryEvents_OperationResult;
		private Column columnRegistryEvents_Duration;
		private Column columnRegistryEvents_Count;
		private Column columnRegistryEvents_RegPath;
		private Column columnRegistryEvents_RegData;
		private Column columnRegistryEvents_RegDataLength;
		private Column columnRegistryEvents_Stack;
		private Column columnRegistryEvents_StackID;
		private Column columnRegistryPrefix;
		private VirtualTreeEx virtualTree;

		/// <summary>
		/// Times highlighted by the last selection. The next selection passes them to
		/// HighlightRanges before they are replaced, so each selection starts from the previous
		/// set.
		/// </summary>
		List<DateTime> highlightTimes = new List<DateTime>();

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="RegistryEventsPage"/> class.
		/// </summary>
		internal RegistryEventsPage(IAnalysisContext e)
			: base(e)
		{
			// Must run before the SelectionChanged hookup, because virtualTree is created inside
			// InitializeComponent.
			InitializeEventBrowser();
			((VirtualTree)virtualTree).SelectionChanged += this.OnSelectionChanged;
		}

		protected override Color SelectionColor 
		{ 
			get 
			{ 
				// Alpha 0 makes this a fully transparent green, which is passed to the chart for
				// both range and time highlights.
				return Color.FromArgb(0, Color.Green);
			}
		}

		public override void OnTimeRangeChanged(TimeRangeEventArgs e)
		{
			// The base call updates timeRange, which OnFilterRootEvent reads. ResetRoot then drops
			// the cached aggregate so the next child query rebuilds it for the new range, and
			// UpdateRows triggers that query.
			base.OnTimeRangeChanged(e);
			ResetRoot();
			virtualTree.UpdateRows();
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			// Runs on a thread-pool thread. UpdateMainView returns to the UI thread through
			// UiHelper.InvokeSynchronously before it touches the chart or opens the stack view.
			System.Threading.ThreadPool.QueueUserWorkItem(UpdateMainView);
		}

		private void ShowCallStack()
		{
			// In both modes the site info comes from GetSelectedSiteInfo. Only the start locator
			// depends on what kind of row is selected.
			IStackInfo siteInfo = GetSelectedSiteInfo();
			if (siteInfo == null)
			{
				return;
			}

			var nodeInfo = virtualTree.SelectedItem as RegistryEvent;
			StackNode startEvent = virtualTree.SelectedItem as StackNode;

			LocatorInfo startLocator = null;
			if (nodeInfo != null)
			{
				// A flat row starts at its first IP frame, or at no locator when the IP stack is
				// empty. A grouped node starts at its own locator.
				startLocator = nodeInfo.StackSite.IPStack.Count > 0 ? nodeInfo.StackSite.IPStack[0] : null;
			}
			else if (startEvent != null)
			{
				startLocator = startEvent.LocatorInfo;
			}

			host.JobDispatcher.ShowStackAndSource(siteInfo, String.Empty, host.Options, "Registry - Trigger Stacks", startLocator);
		}


		/// <summary>
		/// Also used by SetSiteFilter as the file extension of the report that gets loaded.
		/// </summary>
		public override string StatusText { get { return ".drtrs"; } }

		public override List<VirtualTreeEx> InnerTreeControls
		{
			get
			{
				return new List<VirtualTreeEx>() { virtualTree };
			}
		}

		public override void SetZoom(double e)
		{
			// Null entries are dropped because Dispose sets virtualTree to null while
			// InnerTreeControls still wraps it in a list.
			var vList = InnerTreeControls.Where(n => n != null).ToList();
			host.CommonTools.ChangeCellHeight(vList, e);
		}

		protected override void CopyFunctionName(VirtualTreeEx tree)
		{
			var siteInfo = GetSelectedSiteInfo();
			if (siteInfo == null)
			{
				return;
			}
			// Copies the name of the first stack frame, without arguments, of whichever site
			// GetSelectedSiteInfo returns for the current mode.
			Clipboard.SetText(siteInfo.Stack[0].MethodNameWithoutArgs);				
		}

		protected override void CopyMultipleRows(VirtualTreeEx e, List<Column> pColumnFilters, GetCellDataHandler pAdditionalGetCellDataHandler)
		{
			// The generic type given to the export must match what the rows hold: RegistryEvent in
			// the flat list, StackNode in grouped mode. The same split is used in CopySingleRow.
			if (!toolStripButtonRegistryGroupByStack.Checked)
			{
				CommonTools.ExportCompleteInfoToAscii<RegistryEvent>(e, new List<Column>(), pAdditionalGetCellDataHandler);
				return;
			}

			CommonTools.ExportCompleteInfoToAscii<StackNode>(e, new List<Column>(), pAdditionalGetCellDataHandler);
		}

		protected override void CopySingleRow(VirtualTreeEx e, List<Column> pColumnFilters, GetCellDataHandler pAdditionalGetCellDataHandler)
		{
			if (!toolStripButtonRegistryGroupByStack.Checked)
			{
				CommonTools.ExportStackAndParentMethodsToAscii<RegistryEvent>(((VirtualTree)e).SelectedRow, new List<Column>(), pAdditionalGetCellDataHandler);
				return;
			}

			CommonTools.ExportStackAndParentMethodsToAscii<StackNode>(((VirtualTree)e).SelectedRow, new List<Column>(), pAdditionalGetCellDataHandler);
		}

		void ITimelineView.SetSiteFilter(string filePath, int[] counter)
		{
			// Replaces the extension of the given path with StatusText, then starts the background
			// load. counter[0] is decremented once the load ends.
			filePath = Path.ChangeExtension(filePath, this.StatusText);
			SaveReport(filePath, counter);
		}

		void ITimelineView.ClearFilters()
		{
			// Binds the loaded registryEvents to the tree and applies the current sort order.
			AssignRootEvent();
		}

		void ITimelineView.ExportData()
		{
			// Only drops the cached aggregation. Nothing is written or exported here.
			ResetRoot();
		}

		void ITimelineView.RefreshChart()
		{
			// Drops the loaded events, the tree's data and the cached aggregate together.
			ClearViewAndCache();
		}


		private void InitializeEventBrowser()
		{
			// Creates the controls. The handler wiring below depends on virtualTree and the
			// tool-strip items existing.
			InitializeComponent();
			((Control)this.virtualTree).ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
			virtualTree.MainColumn = columnRegistryEvents_Stack;

			this.virtualTree.GetChildren += this.OnGetChildren;
			this.virtualTree.CellDataHandler = new GetCellDataHandler(this.OnGetCellData);
			this.virtualTree.SortColumnChanged += this.OnSortColumnChanged;
			virtualTree.ShowRootRow = false;
			virtualTree.Dock = DockStyle.Fill;
			virtualTree.SortColumn = columnRegistryEvents_Time;
			virtualTree.Visible = true;
			virtualTree.IndentOffset = -20;
			toolStripContainerRegistryEvents.ContentPanel.Controls.Add(virtualTree);
			// Called with null arguments to set column visibility, sort column and main column for
			// the button's initial unchecked state, which gives the flat list.
			toolStripButtonRegistryGroupByStack_CheckedChanged(null, null);
			virtualTree.GetBinding += host.CommonTools.GetVirtualTreeBinding;
			locateInRegistryMenuItem.Click += OnGotoRegistryClick;
			SetZoom(1d);

			// Limits text highlighting to operation, path, data and stack. The initial highlight
			// text is taken from the filter box once, here.
			this.virtualTree.HighlightColumns.Clear();
			this.virtualTree.HighlightColumns.Add(columnRegistryEvents_Operation.Name);
			this.virtualTree.HighlightColumns.Add(columnRegistryEvents_RegPath.Name);
			this.virtualTree.HighlightColumns.Add(columnRegistryEvents_RegData.Name);
			this.virtualTree.HighlightColumns.Add(columnRegistryEvents_Stack.Name);
			this.virtualTree.HighlightText = this.toolStripTextBoxFilterRegistryEvents.Text;

		}

		void OnGotoRegistryClick(object sender, EventArgs e)
		{
			// Only flat rows hold RegistryEvent items. In grouped mode the cast yields null and
			// the menu click does nothing.
			var regInfo = virtualTree.SelectedItem as RegistryEvent;
			if (regInfo == null)
			{
				return;
			}

			CommonTools.GoToRegistryIfVisible(regInfo.RegPath);
		}

		/// <summary>
		/// Builds the aggregate lazily from virtualTree.DataSource, not from the registryEvents
		/// field. When the data source is not a List&lt;RegistryEvent&gt;, the result is an empty
		/// root node.
		/// </summary>
		StackNode GetOrCreateAggregatedRootEvent
		{
			get
			{
				if (thisAggregatedRootEvent != null)
				{
					return thisAggregatedRootEvent;
				}
				List<RegistryEvent> registryEvents = virtualTree.DataSource as List<RegistryEvent>;
				var savedRoot = CreateAggregatedRootEvent(registryEvents);
				thisAggregatedRootEvent = savedRoot;
				return thisAggregatedRootEvent;
			}
			set
			{
				thisAggregatedRootEvent = value;
			}
		}

		private List<RegistryEvent> LoadRegistryEvents(string pReportFile)
		{
			// Clears the cached aggregate so it cannot outlive the events it was built from. This
			// runs on the worker thread started by SaveReport.
			thisAggregatedRootEvent = null;
			List<RegistryEvent> registryEvents = new List<RegistryEvent>();
			// A missing file is not an error here. It yields an empty list.
			if (!File.Exists(pReportFile))
			{
				return registryEvents;
			}
			using (FileStream fs = new FileStream(pReportFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{

				using (BinaryReader br = new BinaryReader(fs))
				{
					while (true)
					{
						// Reads one record per pass. A null return ends the loop, so the file is
						// read until ReadRegistryEvent reports no further record.
						RegistryEvent ioInfo = RegistryEvent.ReadRegistryEvent(br);
						if (ioInfo == null)
						{
							break;
						}
						registryEvents.Add(ioInfo);
						// processId is the key used to look up host.StackSiteId2SiteInfo. A zero
						// or unknown key leaves StackSite null, and grouping then sends the event
						// to the not-captured node.
						if (ioInfo.processId != 0)
						{
							if (host.StackSiteId2SiteInfo.ContainsKey(ioInfo.processId))
							{
								ioInfo.StackSite = host.StackSiteId2SiteInfo[ioInfo.processId];

								// The SiteInfo may be shared by many events, so setting SkipLevel
								// affects every event that points to the same site.
								if (host.Options.CaptureNativeFunctions)
								{
									ioInfo.StackSite.SkipLevel = 2;
								}
							}
						}
						// AbsoluteTime must be computed from the raw value before the offset is
						// subtracted. For example, a raw Time of 5000 with LoadTimeOffset 1000
						// gives AbsoluteTime from 5000 and a relative Time of 4000.
						ioInfo.AbsoluteTime = host.ToDateTime(ioInfo.Time);
						ioInfo.Time -= host.LoadTimeOffset;
					}
				}
			}
			return registryEvents;
		}


		void OnSortColumnChanged(object sender, EventArgs e)
		{
			try
			{
				List<RegistryEvent>  registryEventList = virtualTree.DataSource as List<RegistryEvent>;

				if (registryEventList == null)
				{
					return;
				}

				// Sorts the flat list in place and then reassigns it to the tree. Grouped nodes
				// are sorted separately in SortChildNodes whenever their children are fetched.
				int sortMultiplicator = virtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

				// The cases match column Name values set in InitializeComponent. Those names
				// differ from some field names: the RegData column is named
				// "columnRegistryEvents_Data" and RegDataLength is named
				// "columnRegistryEvents_Length". The Count column has no case, so choosing it
				// leaves the list order unchanged.
				switch (virtualTree.SortColumn.Name)
				{
					case "columnRegistryEvents_Time":
					case "columnRegistryEvents_AbsoluteTime":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (Math.Sign(x.Time - y.Time) * sortMultiplicator);
						});
						break;
					case "columnRegistryEvents_Operation":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (String.Compare(x.OperationString, y.OperationString) * sortMultiplicator);
						});
						break;
					case "columnRegistryEvents_OperationResult":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (Math.Sign((int)x.OperationResult - (int)y.OperationResult) * sortMultiplicator);
						});
						break;
					case "columnRegistryEvents_RegPath":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (String.Compare(x.RegPath, y.RegPath) * sortMultiplicator);
						});
						break;
					case "columnRegistryEvents_Length":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (Math.Sign(x.RegDataLength - y.RegDataLength) * sortMultiplicator);
						});
						break;
					case "columnRegistryEvents_Duration":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (Math.Sign(x.Duration - y.Duration) * sortMultiplicator);
						});
						break;
					case "columnRegistryEvents_Data":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							return (String.Compare(x.RegData, y.RegData) * sortMultiplicator);
						});
						break;
					// Events without a StackSite sort as stack id 0.
					case "columnRegistryEvents_StackID":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							int xStackId = 0;
							int yStackId = 0;
							if (x.StackSite != null)
								xStackId = (int)x.StackSite.SiteId;
							if (y.StackSite != null)
								yStackId = (int)y.StackSite.SiteId;

							return (Math.Sign(xStackId - yStackId) * sortMultiplicator);
						});
						break;
					// Compares the fully qualified name of the first IP frame. Missing stacks,
					// frames or function info compare as empty strings.
					case "columnRegistryEvents_Stack":
						registryEventList.Sort(delegate(RegistryEvent x, RegistryEvent y)
						{
							string xStack = String.Empty;
							string yStack = String.Empty;

							if (x != null)
							{
								if (x.StackSite?.IPStack?.Count > 0)
								{
									xStack = x.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? String.Empty;
								}
							}
							if (y != null)
							{
								if (y.StackSite?.IPStack?.Count > 0)
								{
									yStack = y.StackSite.IPStack[0].FunctionInfo?.FullQualifiedMethodName ?? String.Empty;
								}
							}

							// Equal names fall back to time order. That result is not multiplied
							// by the direction, so ties stay in ascending time order in both
							// directions.
							int result = String.Compare(xStack, yStack);
							if (result == 0)
							{
								return Math.Sign(x.Time - y.Time);
							}
							return result * sortMultiplicator;
						});
						break;

				}
				// Reassigning the same list makes the tree pick up the new order. Any exception in
				// a comparer is swallowed by the empty catch, which leaves the list as Sort left
				// it.
				virtualTree.DataSource = registryEventList;
			}
			catch
			{
			}
		}

		void toolStripButtonRegistryGroupByStack_CheckedChanged(object sender, EventArgs e)
		{
			// Count exists only in grouped mode. Time, absolute time, path, data and return value
			// exist only in the flat list, where each row is a single event.
			columnRegistryEvents_Count.Active = toolStripButtonRegistryGroupByStack.Checked;
			columnRegistryEvents_Time.Active = !toolStripButtonRegistryGroupByStack.Checked;
			columnRegistryEvents_AbsoluteTime.Active = !toolStripButtonRegistryGroupByStack.Checked;
			columnRegistryEvents_RegPath.Active = !toolStripButtonRegistryGroupByStack.Checked;
			columnRegistryEvents_RegData.Active = !toolStripButtonRegistryGroupByStack.Checked;
			columnRegistryEvents_OperationResult.Active = !toolStripButtonRegistryGroupByStack.Checked;

			if (toolStripButtonRegistryGroupByStack.Checked)
			{
				virtualTree.SortColumn = columnRegistryEvents_Count;
				virtualTree.PrefixColumn = columnRegistryPrefix;
				virtualTree.MainColumn = columnRegistryEvents_Stack;
				// Reading the getter builds and caches the aggregate if it is missing. The
				// assignment stores the same instance again.
				thisAggregatedRootEvent = GetOrCreateAggregatedRootEvent;

				columnRegistryEvents_Stack.Width = 600;
			}
			else
			{
				// Without a main column and prefix column the tree shows plain rows. The flat list
				// is sorted by time again.
				virtualTree.PrefixColumn = null;
				virtualTree.MainColumn = null;
				virtualTree.ToolStripFunctionShift.Enabled = false;
				columnRegistryEvents_Stack.Width = 300;


				virtualTree.SortColumn = columnRegistryEvents_Time;
			}
			// Makes the tree query children again, so OnGetChildren switches between flat events
			// and stack nodes.
			virtualTree.UpdateRows();

		}

		/// <summary>
		/// Method which aggregates all registry events by callstacks
		/// Used by group by callstack mode
		/// </summary>
		private StackNode CreateAggregatedRootEvent(List<RegistryEvent> pRegistryEventList)
		{
			// The not-captured node is replaced even when the list is null, so it never keeps
			// counts from an earlier build.
			thisNotSpecifiedParentNode = new StackNode();
			StackNode fs = new StackNode();

			if (pRegistryEventList == null)
			{
				return fs;
			}

			LocatorInfo parentInfo = new LocatorInfo(0, null);

			string rootFilterText = host.CommonTools.MakeAggregatedRootEventRuleText(toolStripTextBoxFilterRegistryEvents);

			// Progress is count/maxCount. An empty list never enters the loop, so no division by
			// zero happens.
			double maxCount = pRegistryEventList.Count;
			double count = 0;

			RtaProgressInfo pi = host.UpdateProgressStart("Registry processing...");
			foreach (RegistryEvent fentry in pRegistryEventList)
			{
				count++;
				pi.UpdateProgress(count / maxCount);

				// Only events that pass the time range and text filter are counted. The root
				// therefore holds the totals of the visible events.
				if (OnFilterRootEvent(fentry, rootFilterText))
				{
					fs.DataLength += fentry.RegDataLength;
					fs.Count++;
					fs.Duration += fentry.Duration;
					// Operation is a bit set with one bit per operation value. For example,
					// operations 1 and 3 give 2 | 8 = 10.
					fs.Operation |= (uint)(1 << (int)fentry.Operation);

					SiteInfo siteInfo = fentry.StackSite;
					if (siteInfo == null)
					{
						thisNotSpecifiedParentNode.Count++;
						thisNotSpecifiedParentNode.DataLength += fentry.RegDataLength;
						thisNotSpecifiedParentNode.Duration += fentry.Duration;
					}
					else
					{
						// Walks IPStack from index 0 down, creating or reusing one child per
						// LocatorInfo key. For example, stacks [f,g] and [f,h] give f with count 2
						// and two children, g and h, each with count 1.
						StackNode parentNode = fs;
						for (int i = 0; i < siteInfo.IPStack.Count; i++)
						{
							LocatorInfo locatorInfo = siteInfo.IPStack[i];

							// Excluded or disallowed frames are skipped without moving parentNode,
							// so the next allowed frame hangs under the last allowed one.
							if (!CommonTools.IsExcludedMethod(locatorInfo.FunctionInfo?.FunctionName) && CommonTools.IsLocatorInfoAllowed(null, locatorInfo))
							{
								StackNode childNode;
								if (parentNode.LocatorInfo2ChildNodes.ContainsKey(locatorInfo))
								{
									childNode = parentNode.LocatorInfo2ChildNodes[locatorInfo] as StackNode;
								}
								else
								{
									childNode = new StackNode();
									parentNode.LocatorInfo2ChildNodes[locatorInfo] = childNode;
									childNode.Parent = parentNode;
								}
								if (childNode != null)
								{
									childNode.LocatorInfo = locatorInfo;
									childNode.Count++;
									childNode.DataLength += fentry.RegDataLength;
									childNode.Duration += fentry.Duration;
									childNode.Operation |= (uint)(1 << (int)fentry.Operation);
									parentNode = childNode;
								}
							}
						}
					}
				}
			}

			pi.CleanUp();

			// The not-captured node is attached under the key LocatorInfo(0, null) only when at
			// least one event passed the filter. It receives counts, duration and length, but no
			// Operation bits.
			if (fs.Count > 0)
			{
				fs.LocatorInfo2ChildNodes[parentInfo] = thisNotSpecifiedParentNode;
			}


			// The callback adds m under e by m's LocatorInfo. When e already has a child with that
			// key, it adds m's Count, Duration and DataLength into that child. Operation bits are
			// not merged.
			CommonTools.RecalculateSubEvents(fs, fs, (e, m) =>
			{
				if (!e.LocatorInfo2ChildNodes.ContainsKey(m.LocatorInfo))
				{
					e.LocatorInfo2ChildNodes[m.LocatorInfo] = m;
				}
				else
				{
					StackNode node = m as StackNode;
					StackNode localnode = e.LocatorInfo2ChildNodes[m.LocatorInfo] as StackNode;

					if (localnode != null && node != null)
					{
						localnode.Count += node.Count;
						localnode.Duration += node.Duration;
						localnode.DataLength += node.DataLength;
					}
				}
			});

			return fs;
		}

		private IStackInfo GetSelectedNodeSiteInfo()
		{
			return CommonTools.GetSiteInfoFromVirtualTreeMain<StackNode>(this.virtualTree, false, true);
		}

		/// <summary>
		/// Provide the filtered events of the flat list
		/// </summary>
		private void OnGetChildren(object sender, GetChildrenEventArgs e)
		{
			// In grouped mode every level is served by OnGetChildrenByCallstack.
			if (toolStripButtonRegistryGroupByStack.Checked)
			{
				OnGetChildrenByCallstack(sender, e);
				return;
			}

			// The hidden root row at level 0 carries the data source list as its Item. Rows below
			// it get no children, so each event is a leaf.
			if (e.Row.Level == 0)
			{
				List<RegistryEvent> filteredEvents = new List<RegistryEvent>();
				List<RegistryEvent> allEvents = e.Row.Item as List<RegistryEvent>;
				if (allEvents == null)
				{
					return;
				}

				string rootFilterText = host.CommonTools.MakeAggregatedRootEventRuleText(toolStripTextBoxFilterRegistryEvents);
				double maxCount = allEvents.Count;
				double count = 0;

				RtaProgressInfo pi = host.UpdateProgressStart("Registry processing...");
				foreach (RegistryEvent regEvent in allEvents)
				{
					if (OnFilterRootEvent(regEvent, rootFilterText))
					{
						filteredEvents.Add(regEvent);
					}
					count++;
					pi.UpdateProgress(count / maxCount);
				}
				pi.CleanUp();

				// A fresh list is built on every query, so a filter change only needs UpdateRows
				// and the bound list itself stays unfiltered.
				e.Children = filteredEvents;
			}
		}

		/// <summary>
		/// Provide the child nodes of the callstack tree
		/// </summary>
		private void OnGetChildrenByCallstack(object sender, GetChildrenEventArgs e)
		{
			// Set on every child query in grouped mode. The flat-mode path never sets it back.
			virtualTree.UseHierachicSelection = true;

			if (e.Row.Level == 0)
			{
				// Level 0 gets the single aggregated root node, which is built here on first
				// access after a reset.
				List<StackNode> rootNodes = new List<StackNode>() { GetOrCreateAggregatedRootEvent };
				e.Children = rootNodes;
				return;
			}

			if (e.Row.Level == 1)
			{
				// The aggregate row at level 1 expands itself when its children are requested, so
				// the first layer of stacks is shown at once.
				e.Row.Expand();
			}

			StackNode node = e.Row.Item as StackNode;
			if (node == null)
			{
				return;
			}

			// Children come from the node's dictionary and are then ordered by the current sort
			// column.
			List<StackNode> childNodes = new List<StackNode>(node.LocatorInfo2ChildNodes.Values.OfType<StackNode>());
			SortChildNodes(childNodes);
			e.Children = childNodes;
		}

		private void SortChildNodes(List<StackNode> pNodes)
		{
			if (pNodes == null)
			{
				return;
			}

			int sortMultiplicator = virtualTree.SortColumn.SortDirection == ListSortDirection.Ascending ? 1 : -1;

			// StackID and Stack both sort by callstack text. Any other column, such as Time, keeps
			// the dictionary order.
			switch (virtualTree.SortColumn.Name)
			{
				case "columnRegistryEvents_Count":
					pNodes.Sort(delegate(StackNode x, StackNode y)
					{
						return (Math.Sign(x.Count - y.Count) * sortMultiplicator);
					});
					break;
				case "columnRegistryEvents_Operation":
					pNodes.Sort(delegate(StackNode x, StackNode y)
					{
						return (String.Compare(x.OperationName, y.OperationName) * sortMultiplicator);
					});
					break;
				case "columnRegistryEvents_Length":
					pNodes.Sort(delegate(StackNode x, StackNode y)
					{
						return (Math.Sign(x.DataLength - y.DataLength) * sortMultiplicator);
					});
					break;
				case "columnRegistryEvents_Duration":
					pNodes.Sort(delegate(StackNode x, StackNode y)
					{
						return (Math.Sign(x.Duration - y.Duration) * sortMultiplicator);
					});
					break;
				case "columnRegistryEvents_StackID":
				case "columnRegistryEvents_Stack":
					pNodes.Sort(delegate(StackNode x, StackNode y)
					{
						bool isHidden = false;
						string xStack = CommonTools.GetCallstackText(ref isHidden, null, x.LocatorInfo, true);
						string yStack = CommonTools.GetCallstackText(ref isHidden, null, y.LocatorInfo, true);
						return (String.Compare(xStack, yStack) * sortMultiplicator);
					});
					break;
			}
		}

		/// <summary>
		/// Check rule of rootfilter text
		/// </summary>
		private bool OnFilterRootEvent(RegistryEvent pFileApiEvent, string pRootFilterText)
		{

			// The time range is checked first. It applies even when the instant filter or a
			// match-all text would accept every event.
			if (this.timeRange != null)
			{
				if (pFileApiEvent.AbsoluteTime < this.timeRange.StartTime || pFileApiEvent.AbsoluteTime > this.timeRange.EndTime)
				{
					return false;
				}
			}

			// With the instant filter on, every event in range passes. The text then only drives
			// highlighting through UpdateRowData in OnApplyRegexFilter.
			if (this.toolStripButtonRegistryInstantFilter.Checked)
			{
				return true;
			}

			// When MatchesAll accepts the text, the field matching below is skipped.
			if (CommonTools.MatchesAll(pRootFilterText))
			{
				return true;
			}

			// The lowercased text is wrapped in asterisks and tested against the lowercased
			// operation, path and data, in that order. For example, "Run" becomes "*run*" and is
			// tested against a path such as "software\run".
			string textAsRegex = String.Concat("*",pRootFilterText.ToLower(), "*");

			if (pFileApiEvent.OperationString != null)
			{
				if (Utility.IsMatch(textAsRegex, pFileApiEvent.OperationString.ToLower()))
					return true;

			}

			if (pFileApiEvent.RegPath != null)
			{
				if (Utility.IsMatch(textAsRegex, pFileApiEvent.RegPath.ToLower()))
					return true;
			}

			if (pFileApiEvent.RegData != null)
			{
				if (Utility.IsMatch(textAsRegex, pFileApiEvent.RegData.ToLower()))
					return true;
			}

			// The stack text is matched with the filter text as entered, without asterisks or
			// lowercasing.
			string stackString = host.CommonTools.GetStackText(pFileApiEvent.StackSite, 40, null);

			return Utility.IsMatch(pRootFilterText, stackString);
		}


		/// <summary>
		/// Provide cell data
		/// </summary>
		private void OnGetCellData(object sender, GetCellDataEventArgs e)
		{
			try
			{
			// Grouped rows hold StackNode items and are rendered by
			// HighlightPositionByCallstackTree.
			if (toolStripButtonRegistryGroupByStack.Checked)
			{
				HighlightPositionByCallstackTree(sender, e);
				return;
			}

			e.CellData.OddStyle.CompatibleTextRendering = false;
			e.CellData.EvenStyle.CompatibleTextRendering = false;
			RegistryEvent regEvent = e.Row.Item as RegistryEvent;
			if (regEvent == null)
			{
                return;
			}

			switch (e.Column.Name)
			{
				case "columnRegistryEvents_Time":
					{
						// Converts clock ticks to milliseconds. For example, Time 3,000,000 at
						// ClockSpeed 1,000,000,000 gives 3.00.
						double msTime = (double)regEvent.Time / (double)host.ClockSpeed * 1000;
						e.CellData.Value = msTime;
						e.CellData.Format = "{0:N2}";

						// A non-zero OperationResult marks the row's time cell red and adds the
						// Win32 message as a tooltip.
						if (regEvent.OperationResult != 0)
						{
							// The style is copied first, so the shared style is not turned red for
							// every cell. Odd and even rows then use the same copy.
							e.CellData.EvenStyle = new Style(e.CellData.EvenStyle);
							e.CellData.OddStyle = e.CellData.EvenStyle;
							e.CellData.EvenStyle.BackColor = Color.Red;
							int errorCode = (int)regEvent.OperationResult;
							// Win32Exception turns the code into the system message text, followed
							// by the number in parentheses. For example, code 2 gives its message
							// followed by "(2)".
							string errorMessage = new System.ComponentModel.Win32Exception(errorCode).Message + String.Format("({0})", errorCode);

							e.CellData.ToolTip = "LastError: " + errorMessage;
						}


					}
					break;
				case "columnRegistryEvents_AbsoluteTime":
					e.CellData.Value = regEvent.AbsoluteTime.ToString("HH:mm:ss.ffffff");
					break;
				case "columnRegistryEvents_Operation":
					e.CellData.Value = regEvent.OperationString;
					break;
				case "columnRegistryEvents_OperationResult":
					int res = (int) regEvent.OperationResult;
					if (res == 0)
					{
						break;
					}
					string resultMessage = new System.ComponentModel.Win32Exception(res).Message + String.Format("({0})", res);
					e.CellData.Value = resultMessage;
					break;
				case "columnRegistryEvents_RegPath":
					// Embedded NUL characters are removed before display. The same is done for the
					// data column below.
					e.CellData.Value = regEvent.RegPath.Replace("\0", "");
					break;
				case "columnRegistryEvents_Length":
					// A length of zero or less leaves the cell empty.
					if (regEvent.RegDataLength > 0)
					{
						e.CellData.Value = regEvent.RegDataLength;
						e.CellData.Format = "{0:N0}";
					}
					break;
				case "columnRegistryEvents_Data":
					e.CellData.Value = regEvent.RegData.Replace("\0", "");

					break;
				case "columnRegistryEvents_Duration":
					{
						double msDuration = (double)regEvent.Duration / (double)host.ClockSpeed * 1000;
						e.CellData.Value = msDuration;
						e.CellData.Format = "{0:N2}";
					}
					break;
				case "columnRegistryEvents_Stack":
					{
						// An empty stack text leaves the cell empty. Otherwise the cell shows the
						// cleaned text and the tooltip shows the full text.
						String stackString = host.CommonTools.GetStackText(regEvent.StackSite, 40, null);
						if (String.IsNullOrEmpty(stackString))
						{
							break;
						}

						e.CellData.Value = CommonTools.CleanStackFromRedudantInfo(stackString);

						if (regEvent.StackSite.Stack.Count > 0)
						{
							host.CommonTools.SetFunctionTag(e, regEvent.StackSite.Stack[0]);
						}

						e.CellData.ToolTip = stackString;
					}
					break;
				// An event without a StackSite throws here. The outer catch then leaves the cell
				// empty.
				case "columnRegistryEvents_StackID":
					uint stackID = regEvent.StackSite.SiteId;
					e.CellData.Value = stackID;
					break;

			}
			
			}
			catch
			{
			}

		}

		/// <summary>
		/// Provide cell data
		/// </summary>
		private void HighlightPositionByCallstackTree(object sender, GetCellDataEventArgs e)
		{
			try
			{

				// Highlighting is checked before any value is set, including for columns that stay
				// blank below.
				host.CommonTools.CheckHighlighting(e);
				e.CellData.OddStyle.CompatibleTextRendering = false;
				e.CellData.EvenStyle.CompatibleTextRendering = false;
				StackNode stackNode = e.Row.Item as StackNode;
				if (stackNode == null)
				{
					return;
				}

				switch (e.Column.Name)
				{
					// These columns describe single events and have no aggregate value, so they
					// stay blank for stack nodes.
					case "columnRegistryEvents_Time":
						break;
                    case "columnRegistryEvents_Data":
                        break;
                    case "columnRegistryEvents_RegPath":
                        break;
					case "columnRegistryEvents_StackID":
						break;
					case "columnRegistryEvents_AbsoluteTime":
						break;
					case "columnRegistryEvents_OperationResult":
						break;
					case "columnRegistryEvents_Count":
						e.CellData.Value = stackNode.Count;
						e.CellData.Format = "{0:N0}";
						break;
					case "columnRegistryEvents_Duration":
						{
							double msDuration = (double)stackNode.Duration / (double)host.ClockSpeed * 1000;
							e.CellData.Value = msDuration;
							e.CellData.Format = "{0:N2}";
						}
						break;
					case "columnRegistryEvents_Stack":
						try
						{
							bool isHidden = false;

							// Level 1 is the aggregated root. The not-captured node is recognised
							// by reference to thisNotSpecifiedParentNode.
							if (e.Row.Level == 1)
							{
								e.CellData.Value = "<All>";
							}
							else if (stackNode == thisNotSpecifiedParentNode)
							{
								e.CellData.Value = "<not captured>";
							}
							else
							{
								string funcName = CommonTools.GetCallstackText(ref isHidden, null, stackNode.LocatorInfo, true);
								e.CellData.Value = funcName;

								if (stackNode.LocatorInfo.FunctionInfo != null)
								{
									host.CommonTools.SetFunctionTag(e, stackNode.LocatorInfo.FunctionInfo);
								}

							}
						}
						catch
						{

						}
						break;
					case "columnRegistryPrefix":
						CommonTools.DisplayPrefixColumn(e, false);
						break;
					case "columnRegistryEvents_Operation":
						// Rows below the root show the most called operation, except the
						// not-captured node, which shows "<All>".
						if (e.Row.Level > 1)
						{
							e.CellData.Value = stackNode == thisNotSpecifiedParentNode ? "<All>" : stackNode.MostCalledOperation;
						}
						else
						{
							e.CellData.Value = "<All>";
						}
						break;
					case "columnRegistryEvents_Length":
						// A total length of zero or less leaves the cell empty.
						if (stackNode.DataLength <= 0)
						{
							break;
						}
						e.CellData.Value = stackNode.DataLength;
						e.CellData.Format = "{0:N0}";

						break;
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// Apply filter on regex change after a short delay
		/// </summary>
		private void OnFilterTextChanged(object sender, EventArgs e)
		{
			// Debounce: each text change disposes the pending timer and starts a new one. For
			// example, three keystrokes 200 ms apart with a 500 ms interval apply the filter once,
			// 500 ms after the last key.
			if (thisApplyFilterTimer != null)
			{
				thisApplyFilterTimer.Stop();
				thisApplyFilterTimer.Dispose();
			}

			// The instant filter only refreshes highlighting, so it uses a shorter delay than a
			// full re-filter.
			thisApplyFilterTimer = new System.Windows.Forms.Timer { Interval = toolStripButtonRegistryInstantFilter.Checked ? 100 : 500 };
			thisApplyFilterTimer.Tick += OnTimerTick;
			thisApplyFilterTimer.Start();
		}


		private void OnTimerTick(object sender, EventArgs e)
		{
			// Clears the cached aggregate so grouped mode rebuilds it with the new filter text.
			this.thisAggregatedRootEvent = null;
			// Stopping the timer makes it fire only once per text change.
			thisApplyFilterTimer.Stop();
			// A null sender tells OnApplyRegexFilter that the call came from the timer.
			OnApplyRegexFilter(null, null);
		}

		private void OnApplyRegexFilter(object sender, EventArgs e)
		{
			try
			{
				IAnalysisContext ana = host;
				if (ana != null)
				{
					ana.ProgressIndicator?.BeginWait(this);					
				}
				// A timer tick with the instant filter on only refreshes cell data, which is
				// enough because rows are not filtered in that mode. A toggle of the
				// instant-filter button, where sender is not null, always re-queries the rows.
				if (toolStripButtonRegistryInstantFilter.Checked && sender == null)
				{
					virtualTree.UpdateRowData();
					return;
				}

				virtualTree.UpdateRows();
			}
			finally
			{
				// EndWait runs in finally, so the wait indicator is also cleared on the early
				// return and on exceptions.
				host?.ProgressIndicator?.EndWait(this);
			}
		}

		/// <summary>
		/// Load report file in the background
		/// </summary>
		private void SaveReport(string filePath, int[] pCount)
		{
			// The field is set to an empty list at once, so readers see no events instead of stale
			// ones until the background load replaces it.
			registryEvents = new List<RegistryEvent>();
			ThreadPool.QueueUserWorkItem(state =>
			{
				try
				{
					registryEvents = LoadRegistryEvents(filePath);
					this.host.ShowStatusMessage(filePath, true);
				}
				catch
				{
				}
				finally
				{
					// Runs in finally, so counter[0] is decremented whether the load succeeded or
					// failed.
					int result = Interlocked.Decrement(ref pCount[0]);
				}
			});

		}

		private void AssignRootEvent()
		{
			// BeginInit and EndInit bracket the rebind. The catch is empty, so EndInit is reached
			// even when binding or sorting throws.
			virtualTree.BeginInit();
			try
			{
				AssignDataSource(registryEvents);
				// Called with null arguments to apply the current sort column to the newly bound
				// list.
				OnSortColumnChanged(null, null);

				virtualTree.FocusRow = virtualTree.SelectedRow;
			}
			catch
			{
			}
			virtualTree.EndInit();
		}

		private void AssignDataSource(List<RegistryEvent> events)
		{
			virtualTree.DataSource = events;
		}

		/// <summary>
		/// Get site info to currently selected item
		/// </summary>
		private IStackInfo GetSelectedSiteInfo()
		{
			// The flat list returns the selected event's StackSite, or null when no event is
			// selected. Grouped mode delegates to GetSelectedNodeSiteInfo.
			RegistryEvent fItem = virtualTree.SelectedItem as RegistryEvent;
			if (!toolStripButtonRegistryGroupByStack.Checked)
			{
				return fItem?.StackSite;
			}
			else
			{
				return GetSelectedNodeSiteInfo();
			}
		}

		/// <summary>
		/// Clear view content
		/// </summary>
		private void ClearViewAndCache()
		{
			// The selection is cleared before the data source, and the cache is dropped after
			// UpdateRows has emptied the tree.
			registryEvents = null;
			virtualTree.SelectedItem = null;
			virtualTree.DataSource = null;
			virtualTree.UpdateRows();
			thisAggregatedRootEvent = null;
		}

		/// <summary>
		/// Reset the aggregated root and the node of events without callstack
		/// </summary>
		private void ResetRoot()
		{
			// A fresh not-captured node goes with the reset root, so the next aggregation starts
			// from zero counts.
			thisAggregatedRootEvent = null;
			thisNotSpecifiedParentNode = new StackNode();
		}

		private void OnInstantFilterCheckedChanged(object sender, EventArgs e)
		{
			OnApplyRegexFilter(sender, e);
		}

		private void OnGroupByStackCheckedChanged(object sender, EventArgs e)
		{
			toolStripButtonRegistryGroupByStack_CheckedChanged(sender, e);
		}

		/// <summary>
		/// Highlight the times of the selected events in the chart
		/// </summary>
		private void UpdateMainView(object state)
		{
			try
			{
				List<DateTime> times;
				// Flat mode takes the absolute times of the selected events directly.
				if (!toolStripButtonRegistryGroupByStack.Checked)
				{
					times = virtualTree.SelectedItems.OfType<RegistryEvent>().Select(n => n.AbsoluteTime).ToList();
				}
				else
				{
					// Grouped mode collects the site ids that CollectSiteStack yields for each
					// selected node.
					List<uint> siteIds = virtualTree.SelectedItems.OfType<StackNode>()
						.SelectMany(n => CollectSiteStack<StackNode>(n))
						.Where(n => n != null)
						.Select(n => n.SiteId)
						.ToList();
					// The events are filtered with the same rule as the tree, then matched by site
					// id, so only visible events under the selected stacks are highlighted. A null
					// registryEvents throws, and the outer catch skips the update.
					string filterText = host.CommonTools.MakeAggregatedRootEventRuleText(toolStripTextBoxFilterRegistryEvents);
					times = registryEvents
						.Where(n => OnFilterRootEvent(n, filterText))
						.Where(n => n.StackSite != null && siteIds.Contains(n.StackSite.SiteId))
						.Select(n => n.AbsoluteTime)
						.ToList();
				}

				UiHelper.InvokeSynchronously(this, () =>
				{
					// Chart changes are made under host.ChartSyncObject. The previous times are
					// passed to HighlightRanges before the new ones are stored and highlighted.
					lock (host.ChartSyncObject)
					{
						host.HighlightRanges(highlightTimes, SelectionColor);
						highlightTimes = times;
						host.HighlightTimes(times, SelectionColor);
					}
					// Runs on the UI thread after the chart update, showing the stack of the
					// current selection.
					ShowCallStack();
				});
			}
			catch
			{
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
			// Set to null after base disposal. InnerTreeControls then returns a list holding null,
			// which SetZoom filters out.
			virtualTree = null;
		}

		/// <summary>
		/// Designer-style setup of the tool strip, tree and columns. Column Name values are the
		/// keys used by the sort and cell-data switches, and the Count, Length and Stack Id columns
		/// start inactive.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistryEventsPage));
			this.toolStripContainerRegistryEvents = new System.Windows.Forms.ToolStripContainer();
			this.toolStripRegistryEvents = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelRegistryEvents = new System.Windows.Forms.ToolStripLabel();
			this.toolStripTextBoxFilterRegistryEvents = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripButtonRegistryInstantFilter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRegistryGroupByStack = new System.Windows.Forms.ToolStripButton();
			this.virtualTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
			this.columnRegistryEvents_Time = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_AbsoluteTime = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_Operation = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_OperationResult = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_Duration = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_Count = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_RegPath = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_RegData = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_RegDataLength = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_Stack = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryEvents_StackID = new Infralution.Controls.VirtualTree.Column();
			this.columnRegistryPrefix = new Infralution.Controls.VirtualTree.Column();
			this.toolStripContainerRegistryEvents.TopToolStripPanel.SuspendLayout();
			this.toolStripContainerRegistryEvents.SuspendLayout();
			this.toolStripRegistryEvents.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.virtualTree)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripContainerRegistryEvents
			// 
			this.toolStripContainerRegistryEvents.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
			this.toolStripContainerRegistryEvents.ContentPanel.Size = new System.Drawing.Size(500, 475);
			this.toolStripContainerRegistryEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainerRegistryEvents.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainerRegistryEvents.Margin = new System.Windows.Forms.Padding(4);
			this.toolStripContainerRegistryEvents.Name = "toolStripContainerRegistryEvents";
			this.toolStripContainerRegistryEvents.Size = new System.Drawing.Size(500, 500);
			this.toolStripContainerRegistryEvents.TabIndex = 1;
			this.toolStripContainerRegistryEvents.TopToolStripPanel.Controls.Add(this.toolStripRegistryEvents);
			// 
			// toolStripRegistryEvents
			// 
			this.toolStripRegistryEvents.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripRegistryEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripRegistryEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripLabelRegistryEvents,
				this.toolStripTextBoxFilterRegistryEvents,
				this.toolStripButtonRegistryInstantFilter,
				this.toolStripSeparator16,
				this.toolStripButtonRegistryGroupByStack});
			this.toolStripRegistryEvents.Location = new System.Drawing.Point(3, 0);
			this.toolStripRegistryEvents.Name = "toolStripRegistryEvents";
			this.toolStripRegistryEvents.Size = new System.Drawing.Size(392, 25);
			this.toolStripRegistryEvents.TabIndex = 0;
			// 
			// toolStripLabelRegistryEvents
			// 
			this.toolStripLabelRegistryEvents.Name = "toolStripLabelRegistryEvents";
			this.toolStripLabelRegistryEvents.Size = new System.Drawing.Size(36, 22);
			this.toolStripLabelRegistryEvents.Text = "Filter:";
			// 
			// toolStripTextBoxFilterRegistryEvents
			// 
			this.toolStripTextBoxFilterRegistryEvents.Name = "toolStripTextBoxFilterRegistryEvents";
			this.toolStripTextBoxFilterRegistryEvents.Size = new System.Drawing.Size(200, 25);
			this.toolStripTextBoxFilterRegistryEvents.TextChanged += new System.EventHandler(this.OnFilterTextChanged);
			// 
			// toolStripButtonRegistryInstantFilter
			// 
			this.toolStripButtonRegistryInstantFilter.CheckOnClick = true;
			this.toolStripButtonRegistryInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRegistryInstantFilter.Image = ImageResources.Search;
			this.toolStripButtonRegistryInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRegistryInstantFilter.Name = "toolStripButtonRegistryInstantFilter";
			this.toolStripButtonRegistryInstantFilter.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonRegistryInstantFilter.Text = "Instant Search (Registry)";
			this.toolStripButtonRegistryInstantFilter.CheckedChanged += new System.EventHandler(this.OnInstantFilterCheckedChanged);
			// 
			// toolStripSeparator16
			// 
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonRegistryGroupByStack
			// 
			this.toolStripButtonRegistryGroupByStack.CheckOnClick = true;
			this.toolStripButtonRegistryGroupByStack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonRegistryGroupByStack.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRegistryGroupByStack.Image")));
			this.toolStripButtonRegistryGroupByStack.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRegistryGroupByStack.Name = "toolStripButtonRegistryGroupByStack";
			this.toolStripButtonRegistryGroupByStack.Size = new System.Drawing.Size(91, 22);
			this.toolStripButtonRegistryGroupByStack.Text = "Group By Stack";
			this.toolStripButtonRegistryGroupByStack.CheckedChanged += new System.EventHandler(this.OnGroupByStackCheckedChanged);
			// 
			// virtualTree
			// 
			this.virtualTree.AllowAutoScrollMainColumn = false;
			this.virtualTree.CellDataHandler = null;
			this.virtualTree.ColumnCustomizeFormTitle = "Customize Columns";
			this.virtualTree.Columns.Add(this.columnRegistryEvents_Time);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_AbsoluteTime);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_Operation);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_OperationResult);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_Duration);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_Count);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_RegPath);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_RegData);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_RegDataLength);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_Stack);
			this.virtualTree.Columns.Add(this.columnRegistryEvents_StackID);
			this.virtualTree.Columns.Add(this.columnRegistryPrefix);
			this.virtualTree.ContextMenuResetToDefaultsEnabled = true;
			this.virtualTree.DefaultRowStyle = null;
			this.virtualTree.EnableIndentIndication = true;
			this.virtualTree.ExpandOnDoubleClick = false;
			this.virtualTree.HighlightText = null;
			this.virtualTree.IsHighlightingActive = true;
			this.virtualTree.KeepSelection = true;
			this.virtualTree.Location = new System.Drawing.Point(0, 0);
			this.virtualTree.MinLevel = 0;
			this.virtualTree.Name = "virtualTreeExRegistryEvents";
			this.virtualTree.PrefixColumn = this.columnRegistryPrefix;
			this.virtualTree.RowEvenStyleBackup = null;
			this.virtualTree.RowOddStyleBackup = null;
			this.virtualTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.virtualTree.ShowIndentIndication = false;
			this.virtualTree.StyleTemplate = (Infralution.Controls.VirtualTree.StyleTemplate)3;
			this.virtualTree.TabIndex = 0;
			this.virtualTree.UseHierachicSelection = false;
			// 
			// columnRegistryEvents_Time
			// 
			this.columnRegistryEvents_Time.Caption = "Relative Time [ms]";
			this.columnRegistryEvents_Time.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnRegistryEvents_Time.Name = "columnRegistryEvents_Time";
			this.columnRegistryEvents_Time.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// columnRegistryEvents_AbsoluteTime
			// 
			this.columnRegistryEvents_AbsoluteTime.Caption = "Time";
			this.columnRegistryEvents_AbsoluteTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.columnRegistryEvents_AbsoluteTime.Name = "columnRegistryEvents_AbsoluteTime";
			this.columnRegistryEvents_AbsoluteTime.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// columnRegistryEvents_Operation
			// 
			this.columnRegistryEvents_Operation.Caption = "Operation";
			this.columnRegistryEvents_Operation.Name = "columnRegistryEvents_Operation";
			this.columnRegistryEvents_Operation.Width = 150;
			// 
			// columnRegistryEvents_OperationResult
			// 
			this.columnRegistryEvents_OperationResult.Caption = "ReturnValue";
			this.columnRegistryEvents_OperationResult.Name = "columnRegistryEvents_OperationResult";
			this.columnRegistryEvents_OperationResult.Width = 50;
			// 
			// columnRegistryEvents_Duration
			// 
			this.columnRegistryEvents_Duration.Caption = "Duration [ms]";
			this.columnRegistryEvents_Duration.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnRegistryEvents_Duration.Name = "columnRegistryEvents_Duration";
			this.columnRegistryEvents_Duration.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			// 
			// columnRegistryEvents_Count
			// 
			this.columnRegistryEvents_Count.Active = false;
			this.columnRegistryEvents_Count.Caption = "Count";
			this.columnRegistryEvents_Count.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnRegistryEvents_Count.Name = "columnRegistryEvents_Count";
			this.columnRegistryEvents_Count.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnRegistryEvents_Count.Width = 70;
			// 
			// columnRegistryEvents_RegPath
			// 
			this.columnRegistryEvents_RegPath.Caption = "Path";
			this.columnRegistryEvents_RegPath.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.columnRegistryEvents_RegPath.Name = "columnRegistryEvents_RegPath";
			this.columnRegistryEvents_RegPath.Width = 500;
			// 
			// columnRegistryEvents_RegData
			// 
			this.columnRegistryEvents_RegData.Caption = "Data";
			this.columnRegistryEvents_RegData.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.columnRegistryEvents_RegData.Name = "columnRegistryEvents_Data";
			this.columnRegistryEvents_RegData.Width = 150;
			// 
			// columnRegistryEvents_RegDataLength
			// 
			this.columnRegistryEvents_RegDataLength.Active = false;
			this.columnRegistryEvents_RegDataLength.Caption = "Length [Bytes]";
			this.columnRegistryEvents_RegDataLength.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnRegistryEvents_RegDataLength.Name = "columnRegistryEvents_Length";
			this.columnRegistryEvents_RegDataLength.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.columnRegistryEvents_RegDataLength.Width = 75;
			// 
			// columnRegistryEvents_Stack
			// 
			this.columnRegistryEvents_Stack.Caption = "Call Stack";
			this.columnRegistryEvents_Stack.Name = "columnRegistryEvents_Stack";
			this.columnRegistryEvents_Stack.Width = 400;
			// 
			// columnRegistryEvents_StackID
			// 
			this.columnRegistryEvents_StackID.Active = false;
			this.columnRegistryEvents_StackID.Caption = "Stack Id";
			this.columnRegistryEvents_StackID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.columnRegistryEvents_StackID.Name = "columnRegistryEvents_StackID";
			// 
			// columnRegistryPrefix
			// 
			this.columnRegistryPrefix.Caption = null;
			this.columnRegistryPrefix.MaxAutoSizeWidth = 18;
			this.columnRegistryPrefix.Name = "columnRegistryPrefix";
			this.columnRegistryPrefix.Width = 18;
			// 
			// RegistryEventsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainerRegistryEvents);
			this.Name = "RegistryEventsControlPage";
			this.Size = new System.Drawing.Size(500, 500);
			this.toolStripContainerRegistryEvents.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainerRegistryEvents.TopToolStripPanel.PerformLayout();
			this.toolStripContainerRegistryEvents.ResumeLayout(false);
			this.toolStripContainerRegistryEvents.PerformLayout();
			this.toolStripRegistryEvents.ResumeLayout(false);
			this.toolStripRegistryEvents.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.virtualTree)).EndInit();
			this.ResumeLayout(false);
		}

	}

}
