/*
 * Builds and configures the call-tree grid that shows per-function trace figures.
 * InitializeComponent creates the tree and its columns, sets the tree properties twice, adds
 * eleven columns to the tree and then sets captions, alignment, sort direction and images.
 * ConfigureTraceTree must run after it because it reads those column fields. It hides six share
 * columns, registers them as progress columns, docks the tree and wires its data and sort
 * handlers. FunctionIdComparer compares performance entries by function, and DelegateCache
 * declares shared delegate slots.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Performance.Instrumentation;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Analysis
{
	internal sealed partial class FocusedTraceControl : ProfileTreeBase, ITimelineView, IDisposable, INotifyPropertyChanged
	{

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FocusedTraceControl));
			this.callTree = new VirtualTreeEx();
			this.threadColumn = new Column();
			this.functionColumn = new Column();
			this.numberOfCallsColumn = new Column();
			this.ClockTimeTotalColumn = new Column();
			this.numberOfCallsShareColumn = new Column();
			this.NumberOfCallsColumn = new Column();
			this.ModuleColumn = new Column();
			this.ThreadIdColumn = new Column();
			this.MethodNameColumn = new Column();
			this.DefaultSortColumn = new Column();
			this.FileColumn = new Column();
			this.ThreadNameColumn = new Column();
			this.FunctionNameColumn = new Column();
			this.LineColumn = new Column();
			this.clockAvgTotalTimeColumn = new Column();
			this.clockTotalTime2RuntimeColumn = new Column();
			this.clockOwnTime2RuntimeColumn = new Column();
			this.RecursiveCallsColumn = new Column();
			this.ClockTimeOwnColumn = new Column();
			this.performancePrefixColumn = new Column();

			this.callTree.AllowAutoScrollMainColumn = true;
			this.callTree.CellDataHandler = null;
			this.callTree.ColumnCustomizeFormTitle = "Customize Columns";
			this.callTree.ContextMenuResetToDefaultsEnabled = true;
			this.callTree.DefaultRowStyle = null;
			this.callTree.EnableIndentIndication = true;
			this.callTree.ExpandOnDoubleClick = false;
			this.callTree.HighlightText = null;
			this.callTree.IsHighlightingActive = true;
			this.callTree.KeepSelection = true;
			this.callTree.Location = new System.Drawing.Point(0, 0);
			this.callTree.MinLevel = 0;
			this.callTree.Name = "virtualTreeEx1";
			this.callTree.RowEvenStyleBackup = null;
			this.callTree.RowOddStyleBackup = null;
			this.callTree.ShowIndentIndication = false;
			this.callTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2010;
			this.callTree.TabIndex = 0;
			this.callTree.TurnOffIndentationIndication = false;
			this.callTree.UseHierachicSelection = false;


			this.threadColumn.Caption = null;
			this.threadColumn.Name = "columnThread";
			this.functionColumn.Caption = null;
			this.functionColumn.Name = "columnFunction";
			this.numberOfCallsColumn.Caption = null;
			this.numberOfCallsColumn.Name = "columnNumberOfCalls";
			this.ClockTimeTotalColumn.Caption = null;
			this.ClockTimeTotalColumn.Name = "columnDeltaNumberOfCalls";
			this.numberOfCallsShareColumn.Caption = null;
			this.numberOfCallsShareColumn.Name = "columnNumberOfCalls2TotalCalls";
			this.NumberOfCallsColumn.Caption = null;
			this.NumberOfCallsColumn.Name = "columnDeltaNumberOfCalls2TotalCalls";
			this.ModuleColumn.Caption = null;
			this.ModuleColumn.Name = "columnDeltaNumberOfCallsPercentage";
			this.ThreadIdColumn.Caption = null;
			this.ThreadIdColumn.Name = "columnRecursiveCalls";
			this.MethodNameColumn.Caption = null;
			this.MethodNameColumn.Name = "columnClockOwnTime";
			this.DefaultSortColumn.Caption = null;
			this.DefaultSortColumn.Name = "columnDeltaClockOwnTime";
			this.FileColumn.Caption = null;
			this.FileColumn.Name = "columnDeltaClockOwnTimePercentage";
			this.ThreadNameColumn.Caption = null;
			this.ThreadNameColumn.Name = "columnClockTotalTime";
			this.FunctionNameColumn.Caption = null;
			this.FunctionNameColumn.Name = "columnDeltaClockTotalTime";
			this.LineColumn.Caption = null;
			this.LineColumn.Name = "columnDeltaClockTotalTimePercentage";
			this.clockAvgTotalTimeColumn.Caption = null;
			this.clockAvgTotalTimeColumn.Name = "columnClockAvgTotalTime";
			this.clockAvgTotalTimeColumn.Active = false;
			this.clockTotalTime2RuntimeColumn.Caption = null;
			this.clockTotalTime2RuntimeColumn.Name = "columnClockTotalTime2Runtime";
			this.clockOwnTime2RuntimeColumn.Caption = null;
			this.clockOwnTime2RuntimeColumn.Name = "columnClockOwnTime2Runtime";
			this.RecursiveCallsColumn.Caption = null;
			this.RecursiveCallsColumn.Name = "columnDeltaClockTotalTime2DeltaRuntime";
			this.ClockTimeOwnColumn.Caption = null;
			this.ClockTimeOwnColumn.Name = "columnDeltaClockOwnTime2DeltaRuntime";
			this.performancePrefixColumn.Caption = null;
			this.performancePrefixColumn.Name = "columnPerformancePrefix";


			this.callTree.AllowAutoScrollMainColumn = true;
			this.callTree.CellDataHandler = null;
			this.callTree.ColumnCustomizeFormTitle = "Customize Columns";
			this.callTree.Columns.Add(this.performancePrefixColumn);
			this.callTree.Columns.Add(this.threadColumn);
			this.callTree.Columns.Add(this.numberOfCallsShareColumn);
			this.callTree.Columns.Add(this.clockTotalTime2RuntimeColumn);
			this.callTree.Columns.Add(this.clockOwnTime2RuntimeColumn);
			this.callTree.Columns.Add(this.functionColumn);
			this.callTree.Columns.Add(this.numberOfCallsColumn);
			this.callTree.Columns.Add(this.ThreadIdColumn);
			this.callTree.Columns.Add(this.MethodNameColumn);
			this.callTree.Columns.Add(this.ThreadNameColumn);
			this.callTree.Columns.Add(this.clockAvgTotalTimeColumn);
			this.callTree.ContextMenuResetToDefaultsEnabled = true;
			this.callTree.DefaultRowStyle = null;
			this.callTree.EnableIndentIndication = true;
			this.callTree.ExpandOnDoubleClick = false;
			this.callTree.HighlightText = null;
			this.callTree.IsHighlightingActive = true;
			this.callTree.KeepSelection = true;
			this.callTree.Location = new System.Drawing.Point(0, 0);
			this.callTree.MinLevel = 0;
			this.callTree.Name = "virtualTreeEx1";
			this.callTree.RowEvenStyleBackup = null;
			this.callTree.RowOddStyleBackup = null;
			this.callTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
			this.callTree.ShowIndentIndication = false;
			this.callTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2010;
			this.callTree.TabIndex = 0;
			this.callTree.TurnOffIndentationIndication = false;
			this.callTree.UseHierachicSelection = false;

			this.threadColumn.Caption = "Thread";
			this.threadColumn.Name = "columnThread";
			this.functionColumn.Caption = "Function";
			this.functionColumn.Name = "columnFunction";
			this.functionColumn.Width = 500;
			this.numberOfCallsColumn.Caption = "# Calls";
			this.numberOfCallsColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.numberOfCallsColumn.Name = "columnNumberOfCalls";
			this.numberOfCallsColumn.SortDirection = ListSortDirection.Descending;
			this.ClockTimeTotalColumn.Caption = "Delta # Calls";
			this.ClockTimeTotalColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.ClockTimeTotalColumn.Name = "columnDeltaNumberOfCalls";
			this.ClockTimeTotalColumn.SortDirection = ListSortDirection.Descending;
			this.numberOfCallsShareColumn.Caption = "# Calls Share";
			this.numberOfCallsShareColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.numberOfCallsShareColumn.Name = "columnNumberOfCalls2TotalCalls";
			this.numberOfCallsShareColumn.SortDirection = ListSortDirection.Descending;
			this.NumberOfCallsColumn.Caption = "Delta # Calls Share";
			this.NumberOfCallsColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.NumberOfCallsColumn.Name = "columnDeltaNumberOfCalls2TotalCalls";
			this.NumberOfCallsColumn.SortDirection = ListSortDirection.Descending;
			this.ModuleColumn.Caption = "Delta % - # Calls";
			this.ModuleColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.ModuleColumn.Name = "columnDeltaNumberOfCallsPercentage";
			this.ModuleColumn.Sortable = false;
			this.ThreadIdColumn.Caption = "# recursive Calls";
			this.ThreadIdColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.ThreadIdColumn.Name = "columnRecursiveCalls";
			this.ThreadIdColumn.SortDirection = ListSortDirection.Descending;
			this.MethodNameColumn.Caption = "Own Clock Time [ms]";
			this.MethodNameColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.MethodNameColumn.Image = ((System.Drawing.Image)(resources.GetObject("columnClockOwnTime.Image")));
			this.MethodNameColumn.Name = "columnClockOwnTime";
			this.MethodNameColumn.SortDirection = ListSortDirection.Descending;
			this.DefaultSortColumn.Caption = "Delta Own Clock Time [ms]";
			this.DefaultSortColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.DefaultSortColumn.Image = ((System.Drawing.Image)(resources.GetObject("columnClockOwnTime.Image")));
			this.DefaultSortColumn.Name = "columnDeltaClockOwnTime";
			this.DefaultSortColumn.SortDirection = ListSortDirection.Descending;
			this.FileColumn.Caption = "Delta % - Own Clock Time";
			this.FileColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.FileColumn.Image = ((System.Drawing.Image)(resources.GetObject("columnClockOwnTime.Image")));
			this.FileColumn.Name = "columnDeltaClockOwnTimePercentage";
			this.FileColumn.Sortable = false;
			this.ThreadNameColumn.Caption = "Total Clock Time [ms]";
			this.ThreadNameColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.ThreadNameColumn.Image = ((System.Drawing.Image)(resources.GetObject("columnClockTotalTime.Image")));
			this.ThreadNameColumn.Name = "columnClockTotalTime";
			this.ThreadNameColumn.SortDirection = ListSortDirection.Descending;
			this.FunctionNameColumn.Caption = "Delta Total Clock Time [ms]";
			this.FunctionNameColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.FunctionNameColumn.Image = ((System.Drawing.Image)(resources.GetObject("columnClockTotalTime.Image")));
			this.FunctionNameColumn.Name = "columnDeltaClockTotalTime";
			this.FunctionNameColumn.SortDirection = ListSortDirection.Descending;
			this.LineColumn.Caption = "Delta % - Total Clock Time";
			this.LineColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.LineColumn.Image = ((System.Drawing.Image)(resources.GetObject("columnClockTotalTime.Image")));
			this.LineColumn.Name = "columnDeltaClockTotalTimePercentage";
			this.LineColumn.Sortable = false;
			this.clockAvgTotalTimeColumn.Caption = "AVG Total Clock Time [ms]";
			this.clockAvgTotalTimeColumn.CellStyle.HorzAlignment = StringAlignment.Far;
			this.clockAvgTotalTimeColumn.Name = "columnClockAvgTimeTotal";
			this.clockAvgTotalTimeColumn.SortDirection = ListSortDirection.Descending;
			this.clockTotalTime2RuntimeColumn.Caption = "Clock Total Time Share";
			this.clockTotalTime2RuntimeColumn.Name = "columnClockTotalTime2Runtime";
			this.clockTotalTime2RuntimeColumn.SortDirection = ListSortDirection.Descending;
			this.clockOwnTime2RuntimeColumn.Caption = "Own Clock Time Share";
			this.clockOwnTime2RuntimeColumn.Name = "columnClockOwnTime2Runtime";
			this.clockOwnTime2RuntimeColumn.SortDirection = ListSortDirection.Descending;
			this.RecursiveCallsColumn.Caption = "Delta Total Clock Time Share";
			this.RecursiveCallsColumn.Name = "columnDeltaClockTotalTime2DeltaRuntime";
			this.RecursiveCallsColumn.SortDirection = ListSortDirection.Descending;
			this.ClockTimeOwnColumn.Caption = "Delta Own Clock Time Share";
			this.ClockTimeOwnColumn.Name = "columnDeltaClockOwnTime2DeltaRuntime";
			this.ClockTimeOwnColumn.SortDirection = ListSortDirection.Descending;

			this.performancePrefixColumn.Active = false;
			this.performancePrefixColumn.Caption = null;
			this.performancePrefixColumn.MaxAutoSizeWidth = 16;
			this.performancePrefixColumn.MinWidth = 16;
			this.performancePrefixColumn.Name = "columnPerformancePrefix";
			this.performancePrefixColumn.Width = 16;
		}
		#endregion

		private void ConfigureTraceTree()
		{
			// BeginInit defers the tree's updates until the EndInit at the end of this method, so
			// every step below belongs between the two calls.
			this.callTree.BeginInit();

			// The chained assignment hides all six share columns in one statement. They stay
			// registered as progress columns below, so turning one back on shows it with that
			// rendering.
			this.clockOwnTime2RuntimeColumn.Active = 
				this.ClockTimeOwnColumn.Active = 
				this.clockTotalTime2RuntimeColumn.Active =
				this.RecursiveCallsColumn.Active =
				this.NumberOfCallsColumn.Active =
				this.numberOfCallsShareColumn.Active = false;

            // Progress columns are keyed by the column Name string set in InitializeComponent, so
            // changing a Name there changes which column this registration matches.
            this.callTree.AddProgressColumn(this.clockOwnTime2RuntimeColumn.Name);
			this.callTree.AddProgressColumn(this.ClockTimeOwnColumn.Name);
			this.callTree.AddProgressColumn(this.clockTotalTime2RuntimeColumn.Name);
			this.callTree.AddProgressColumn(this.RecursiveCallsColumn.Name);
			this.callTree.AddProgressColumn(this.NumberOfCallsColumn.Name);
			this.callTree.AddProgressColumn(this.numberOfCallsShareColumn.Name);

			this.callTree.Dock = DockStyle.Fill;
			this.callTree.AllowAutoScrollMainColumn = true;
			this.callTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2010;
			this.callTree.ShowRootRow = false;
			// Child rows come from OnGetChildren and cell values from OnGetCellData, so what the
			// tree shows depends on these two handlers.
			this.callTree.GetChildren += this.OnGetChildren;
			this.callTree.CellDataHandler = this.OnGetCellData;
			// The sort handler is attached before the initial sort column is set.
			this.callTree.SortColumnChanged += this.VirtualTreeExControlSortColumnChanged;
			// The initial sort is on MethodNameColumn, whose caption is "Own Clock Time [ms]", in
			// descending order, so the entries with the most own time are listed first.
			this.callTree.SortColumn = this.MethodNameColumn;
			this.callTree.SortColumn.SortDirection = ListSortDirection.Descending;
			this.callTree.Visible = true;
			this.callTree.ContextMenuStrip = this.ContextMenuStripVirtualTree;
			this.callTree.ToolStripFunctionShift.RenderMode = ToolStripRenderMode.System;
			this.callTree.EndInit();
		}

		private void ShowFilterOptimizedMessage(object state)
		{
			// The message box is owned by this control and blocks until the user clicks OK.
			MessageBox.Show(this, "Recording filter optimized.", "Instrumentation Profiler", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Two entries are equal when their FunctionID values match, even if their other data
		/// differs. GetHashCode uses the same field, so hashing lookups group entries by function.
		/// </summary>
		private sealed class FunctionIdComparer : IEqualityComparer<PerformanceData>
		{
			public bool Equals(PerformanceData x, PerformanceData y)
			{
				return x.FunctionID == y.FunctionID;
			}

			public int GetHashCode(PerformanceData obj)
			{
				return obj.FunctionID.GetHashCode();
			}
		}

		[Serializable]
		private sealed partial class DelegateCache
		{
			public static Func<VirtualTreeEx, bool> TreeExPredicate;
			public static Func<CallTreeNode2, long> ThreadProfileTotalTimeSelector;
			public static Func<ThreadInfo, bool> ThreadInfoPredicate;
			public static Func<ThreadInfo, CallTreeNode2> ThreadInfoToProfile;
			public static Func<CallTreeNode2, bool> ThreadProfilePredicate;
			public static Func<ITimelineView, bool> TraceEntryPredicate;
			public static Action<ITimelineView> TraceEntryAction;
			public static Func<CallTreeNode, bool> FilterItemPredicate;
			public static Func<PerformanceData, bool> PerformanceDataPredicate;
			public static Action<ProfileTreeBase> TreeNodeAction;
			public static Action<ProfileTreeBase> TreeNodeCallback;
			public static Func<PerformanceData, long> OwnTimeSelector;
			public static Func<PerformanceData, long> TotalTimeSelector;
			public static Func<PerformanceData, long> CallCountSelector;
			public static Func<PerformanceData, long> RecursiveCallCountSelector;
			public static Func<PerformanceData, long> OwnClockSelector;
			public static Func<PerformanceData, long> TotalClockSelector;
			/// <summary>
			/// The IGrouping&lt;long, PerformanceData&gt; types fit groups keyed by the long that
			/// GroupKeySelector returns.
			/// </summary>
			public static Func<IGrouping<long, PerformanceData>, PerformanceData> GroupFirstSelector;
			public static Func<PerformanceData, long> GroupKeySelector;
			public static Func<IGrouping<long, PerformanceData>, long> GroupCountSelector;
			public static Func<IGrouping<long, PerformanceData>, List<PerformanceData>> GroupToList;
			public static Func<string, ProfileFilterProfileFilterEntry> ProfileFilterConverter;
			public static Func<PerformanceData, long> SelfTimeSelector;
			public static Func<PerformanceData, long> DeltaCallCountSelector;
			public static Func<PerformanceData, long> DeltaOwnTimeSelector;
			public static Func<PerformanceData, long> DeltaTotalTimeSelector;
			public static Func<PerformanceData, long> DeltaRecursiveCallSelector;
			public static Func<string, string> NameConverter;
			/// <summary>
			/// A single instance is created when the type is initialized and is shared through this
			/// field.
			/// </summary>
			public static readonly DelegateCache Instance = new DelegateCache();
		}

	}
}
