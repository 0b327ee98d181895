/*
 * Base tree control for profile results that holds state shared by its subclasses (a dirty flag,
 * highlight text, a by-thread flag and two performance data lists) and gives them helpers for
 * counting call tree nodes, opening stack and source views through the host's job dispatcher, and
 * colouring cells. Cell colouring follows one scheme: positive differences turn red with a leading
 * plus, negative ones turn green. ApplyOptions and Refresh2 are empty virtual hooks here.
 * Subscribers register through a lock-free PropertyChanged accessor, and OnPropertyChanged raises
 * the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using Pelreza.SpeedTrace;

namespace Analysis
{
	internal partial class ProfileTreeBase : TreeResultControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Read back through ShowByThreadDefault and changed only through SetShowByThread or by
		/// subclasses.
		/// </summary>
		protected bool showByThread;

		/// <summary>
		/// Set and cleared only by MarkDirty and ClearDirty; nothing here resets it automatically.
		/// </summary>
		private bool isDirty;

		private PropertyChangedEventHandler propertyChanged;

		private string highlightText;

		private bool isHighlightingActive;

		private List<PerformanceData> dataSource;

		private List<PerformanceData> functionProfileDataByThread;

		public ProfileTreeBase()
		{
		}

		public ProfileTreeBase(IAnalysisContext context)
			: base(context)
		{
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Compare-and-swap loop: the combined delegate is stored only if the field still
				// holds the value it was built from, otherwise the loop retries with the newer
				// value, so concurrent subscriptions are not lost.
				PropertyChangedEventHandler currentHandlers = this.propertyChanged;
				PropertyChangedEventHandler expectedHandlers;
				do
				{
					expectedHandlers = currentHandlers;
					PropertyChangedEventHandler newHandlers = (PropertyChangedEventHandler)Delegate.Combine(expectedHandlers, value);
					currentHandlers = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newHandlers, expectedHandlers);
				}
				while (currentHandlers != expectedHandlers);
			}
			remove
			{
				// Same retry loop as add, so a concurrent add or remove is not overwritten.
				PropertyChangedEventHandler currentHandlers = this.propertyChanged;
				PropertyChangedEventHandler expectedHandlers;
				do
				{
					expectedHandlers = currentHandlers;
					PropertyChangedEventHandler newHandlers = (PropertyChangedEventHandler)Delegate.Remove(expectedHandlers, value);
					currentHandlers = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newHandlers, expectedHandlers);
				}
				while (currentHandlers != expectedHandlers);
			}
		}

		public virtual bool IsDirty
		{
			get
			{
				return this.isDirty;
			}
		}

		public void OnPropertyChanged(string propertyName)
		{
			// With no subscribers no event args are created.
			if (this.propertyChanged != null)
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		internal void MarkDirty()
		{
			this.isDirty = true;
		}

		internal void ClearDirty()
		{
			this.isDirty = false;
		}

		public virtual string HighlightText
		{
			get
			{
				return this.highlightText;
			}
			set
			{
				this.highlightText = value;
			}
		}

		public virtual bool IsHighlightingActive
		{
			get
			{
				return this.isHighlightingActive;
			}
			internal set
			{
				this.isHighlightingActive = value;
			}
		}

		public virtual void ApplyOptions(Options options)
		{
		}

		public virtual void Refresh2(bool refresh = true)
		{
		}

		public virtual void SetShowByThread(bool value)
		{
			this.showByThread = value;
		}

		/// <summary>
		/// Counts the root and every descendant, so a root with two children that each have one
		/// child gives 5; a null root gives 0.
		/// </summary>
		protected long CountNodes(ThreadSummaryNode2 node)
		{
			if (node == null)
			{
				return 0L;
			}
			int nodeCount = 0;
			this.CountNodesRecursive(node, ref nodeCount);
			return (long)nodeCount;
		}

		private void CountNodesRecursive(CallTreeNode2 node, ref int count)
		{
			// Also skips null entries inside a Children list.
			if (node == null)
			{
				return;
			}
			count++;
			if (node.Children != null)
			{
				foreach (CallTreeNode2 child in node.Children)
				{
					this.CountNodesRecursive(child, ref count);
				}
			}
		}

		protected void ShowStackSource(IStackInfo stackInfo, string source, LocatorInfo locator = null)
		{
			// Without a job dispatcher the request is silently dropped.
			if (host.JobDispatcher != null)
			{
				host.JobDispatcher.ShowStackAndSource(stackInfo, string.Empty, host.Options, source, locator);
			}
		}

		public virtual List<PerformanceData> DataSource
		{
			get
			{
				return this.dataSource;
			}
			internal set
			{
				this.dataSource = value;
			}
		}

		public bool ShowByThreadDefault
		{
			get
			{
				return this.showByThread;
			}
		}

		public List<PerformanceData> FunctionProfileDataByThread
		{
			get
			{
				return this.functionProfileDataByThread;
			}
			internal set
			{
				this.functionProfileDataByThread = value;
			}
		}

		protected void ApplyCellStyle(GetCellDataEventArgs args, CallTreeNode2 node)
		{
			this.ApplyCellStyleCore(args, node.ReferenceNode != null, node.numberOfCalls);
		}

		protected void ApplyCellStyle(GetCellDataEventArgs args, CallTreeNode node)
		{
			this.ApplyCellStyleCore(args, node.ReferenceNode != null, node.NumberOfCalls);
		}

		private void ApplyCellStyleCore(GetCellDataEventArgs args, bool hasReference, long calls)
		{
			// The main column keeps its normal style; only value columns are coloured.
			if (args.Column == args.Column.Tree.MainColumn)
			{
				return;
			}
			StyleDelta styleDelta = this.CreateGreenStyleDelta();
			StyleDelta styleDelta2 = this.CreateRedStyleDelta();
			// Nodes without a reference node get red text, and nodes with a reference node but
			// zero calls get green. All other nodes keep their style.
			if (!hasReference)
			{
				// Both even and odd row styles are rebuilt from their current values so
				// alternating rows look the same.
				args.CellData.EvenStyle = new Style(args.CellData.EvenStyle, styleDelta2);
				args.CellData.OddStyle = new Style(args.CellData.OddStyle, styleDelta2);
				return;
			}
			if (calls == 0L)
			{
				args.CellData.EvenStyle = new Style(args.CellData.EvenStyle, styleDelta);
				args.CellData.OddStyle = new Style(args.CellData.OddStyle, styleDelta);
			}
		}

		protected void ApplyValueStyle(CellData cellData, double value)
		{
			StyleDelta styleDelta = this.CreateGreenStyleDelta();
			StyleDelta styleDelta2 = this.CreateRedStyleDelta();
			// NaN fails every comparison and reaches the green branch, and +Infinity gets the plus
			// and red. The check below then replaces the format and blanks the value, so neither
			// is shown.
			if (value > 0.0)
			{
				// For example, a value of 3.5 with format "{0:N2}" becomes "+{0:N2}" in red.
				cellData.Format = "+" + cellData.Format;
				cellData.EvenStyle = new Style(cellData.EvenStyle, styleDelta2);
				cellData.OddStyle = new Style(cellData.OddStyle, styleDelta2);
			}
			else if (value == 0.0)
			{
				cellData.Format = "0";
			}
			else
			{
				cellData.EvenStyle = new Style(cellData.EvenStyle, styleDelta);
				cellData.OddStyle = new Style(cellData.OddStyle, styleDelta);
			}
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				cellData.Format = "{0:N0}";
				cellData.Value = string.Empty;
			}
		}

		protected void ApplyValueStyle(CellData cellData, long value)
		{
			// Same sign rules as the double overload, without the NaN and infinity handling.
			StyleDelta styleDelta = this.CreateGreenStyleDelta();
			StyleDelta styleDelta2 = this.CreateRedStyleDelta();
			if (value > 0L)
			{
				cellData.Format = "+" + cellData.Format;
				cellData.EvenStyle = new Style(cellData.EvenStyle, styleDelta2);
				cellData.OddStyle = new Style(cellData.OddStyle, styleDelta2);
				return;
			}
			if (value == 0L)
			{
				cellData.Format = "0";
				return;
			}
			cellData.EvenStyle = new Style(cellData.EvenStyle, styleDelta);
			cellData.OddStyle = new Style(cellData.OddStyle, styleDelta);
		}

		private StyleDelta CreateRedStyleDelta()
		{
			return ProfileTreeBase.CreateForeColorStyle(Color.Red);
		}

		private StyleDelta CreateGreenStyleDelta()
		{
			return ProfileTreeBase.CreateForeColorStyle(Color.Green);
		}

		/// <summary>
		/// Each call returns a new StyleDelta that changes only the fore colour.
		/// </summary>
		private static StyleDelta CreateForeColorStyle(Color color)
		{
			return new StyleDelta
			{
				ForeColor = color
			};
		}
	}
}
