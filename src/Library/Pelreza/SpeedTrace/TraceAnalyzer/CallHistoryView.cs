/*
 * A dockable analysis window that shows a method's call history as a ChartDirector chart next to a
 * virtual tree table, with toolbar controls for threshold, profile, chart type and aggregation.
 * The constructor builds the designer controls, sets defaults, wires every event handler and calls
 * Init for the docking behaviour. Most time values are read from the current trace profile
 * (CurrentTpi) and converted from clock counts to milliseconds. Tree selections are forwarded to
 * the main form's trace timeline. The threshold text box is checked on each edit and falls back to
 * the last accepted text when a check fails.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using WeifenLuo.WinFormsUI.Docking;
using ChartDirector;

using Pelreza.Common;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.Migration;
using Infralution.Controls.VirtualTree;
using System.Linq;
using Pelreza.SpeedTrace.Analysis;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// Base class for all Views based on the Call History (the bar chart)
	/// Implements common operations.
	/// </summary>
	public partial class CallHistoryView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView
	{
		/// <summary>
		/// Last threshold text that passed validation, formatted with the current culture, so it
		/// starts as the culture's form of zero; TextChanged puts it back when a new entry is
		/// rejected.
		/// </summary>
		private string _oldValue = 0.ToString( System.Threading.Thread.CurrentThread.CurrentCulture ); // stores initial value of control (double)
		private readonly int _pixelSize = 2;

		/// <summary>
		/// Timer owned by this view; it is not added to the designer container, so Dispose releases
		/// it separately.
		/// </summary>
		private System.Windows.Forms.Timer _sizeTimer = new System.Windows.Forms.Timer();

		/// <summary>
		/// Default chart width in pixels, used together with _chartHeight.
		/// </summary>
		private int _chartWidth = 520;

		private int _chartHeight = 192;

		#region membervariables

		private double _avgOwn;

		private double _avgTotal;

		private CallHistoryBlockManager _callHistoryBlockManager;

		private string _lastMainFile;

		/// <summary> Performance-Optimization </summary>
		private readonly Dictionary<ThreadMethod, double[]> _thread2SeriesTotalTime = new Dictionary<ThreadMethod, double[]>();

		private readonly Dictionary<ThreadMethod, double[]> _thread2SeriesOwnTime = new Dictionary<ThreadMethod, double[]>();

		private readonly Dictionary<ThreadMethod, TraceProfileInfo> _threadMethod2ProfilingInfo = new Dictionary<ThreadMethod, TraceProfileInfo>();

		/// <summary>
		/// List of methods shown by the view, open to derived views.
		/// </summary>
		protected List<MemberFunctionInfo> MethodIds = new List<MemberFunctionInfo>();

		private Rectangle _plotArea;

		private double [] _timeStamps;

		private DateTime _minDate;

		private double _dateRange;

		private double _maxValue;

		private double _minValue;

		private bool _showLegend;

		private double _sigmaOwn;

		private double _sigmaTotal;

		//Defines number of set if distances before legend appears
		//if the legendLimit of the y-axis is set below this value
		//legend for the y-axis is automatically deactivated
		private static int LegendLimit;

		private System.Drawing.Image _image;

		protected AnalyzedData Data;

		protected string _name;

		private System.ComponentModel.IContainer components;

		private bool _hasFinishedInitialization;
		private double _currentDuration = 31104000.0; //initial duration
		private readonly double _minDuration = 1.0; //minimal duration (1 msec)
		private Column AbsoluteEndTime;
		private Column AbsoluteTime;
		private Column columnAccumulatedCPUTime;
		private Column columnCPUTime;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripTree;
		private System.Windows.Forms.ToolStripMenuItem copyCompleteInformationToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem showInTraceViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem expandAllChildrenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem collapseAllChildrenToolStripMenuItem;
        private System.Windows.Forms.CustomTabControl tabControlConfiguration;
        private Column columnTotalNetto;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem showFunctionDetailsToolStripMenuItem;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private Column Function;
        private Column FunctionArguments;
        private Column FunctionResult;
        private Column ID;
        private Column InstanceID;
        private Column Parent;
        private Column PositionEnd;
        private Column PositionStart;
        private Column Thread;

        /// <summary>
        /// Data source for the tree, mapping each method to a list of entries.
        /// </summary>
        private HashtableEx<MemberFunctionInfo, ArrayList> myDataSource;

        private TraceNodeComparer myTraceNodeComparer = new TraceNodeComparer();
        private double myViewUnit;
        private ObjectRowBinding objectRowBinding1;
        private ObjectRowBinding objectRowBinding2;
        private ObjectRowBinding objectRowBindingWeakVisible;
        private Column RelativeTime;
        private Column RelativeEndTime;
        //visual controls
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxThreshold;
        private System.Windows.Forms.ToolStripButton toolStripButtonApplyFilter;
		private System.Windows.Forms.TabPage tabPageChartTimeAxis;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel filler;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxSelectedProfile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxCallHistoryType;
        private System.Windows.Forms.ToolStripButton _exportButton;
        private System.Windows.Forms.TabPage tabPageDataTable;
        private HistoryVirtualTree myTree;
        private Column Total;
        private ToolTip toolTip1;
        private ContextMenuStrip _contextMenuStripChartContextMenu;
        private ToolStripMenuItem chartTypeToolStripMenuItem;
        private ToolStripMenuItem areaToolStripMenuItem;
        private ToolStripMenuItem barToolStripMenuItem;
        private ToolStripMenuItem lineToolStripMenuItem;
        private ToolStripMenuItem showStackToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem editThreadFilterToolStripMenuItem;
        private ToolStripSeparator _toolStripMenuItem4;
        private ToolStripMenuItem _analyzeTimeRangeToolStripMenuItem;
        private ToolStripMenuItem _resetZoomToolStripMenuItem;
        private Column columnTraceInfo;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem _commentsToolStripMenuItem;
        private ToolStripMenuItem _commentsEditToolStripMenuItem;
        private ToolStripMenuItem _removeMarkToolStripMenuItem;
        private ToolStripSeparator _toolStripMenuItem5;
        private ToolStripMenuItem _clearAllMarksToolStripMenuItem;
        private ToolStripSeparator _toolStripSeparator8;
        private ToolStripMenuItem _saveChartToolStripMenuItem;
        private ToolStripButton _pointerPb;
        private ToolStripButton _zoomInPb;
        private ToolStripButton toolStripButtonAnalyzeTimeRange;
        private ToolStripButton _zoomOutPb;
        private ToolStripButton _toolStripButtonComment;
        private ToolStripComboBox toolStripComboBoxAggregationType;
        private ToolStripLabel toolStripLabel2;
        private ToolStripContainer toolStripContainer2;
        private ToolStrip toolStrip2;
        private ToolStripContainer toolStripContainer1;
        private WinChartViewer winChartViewer1;
        private WinViewPortControl winViewPortControl1;
        private ToolStripMenuItem copyFunctionNameToolStripMenuItem;
        private ToolStripMenuItem showCommentsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem addAsCommentToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelTotalCount;
        private Label labelSigmaOwnTime;
        private Label label1;
        private Label labelTextSigmaOwnTime;
        private Label labelSigmaTotalTime;
        private Label labelAvgValueOwnTime;
        private Label labelTextAvgOwnTime;
        private Label labelTextAvgTotalTime;
        private Label labelTextSigmaTotalTime;
        private Label labelAvgValueTotalTime;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private bool _isUpdatingViewPort;
        private double _oldViewPortLeft;
        private double _oldViewPortWidth;

        #endregion membervariables

        #region Constructor + Init

        /// <summary>
        /// Default constructor
        /// </summary>
		public CallHistoryView()
        {
			// Must run first, because every following line uses controls that InitializeComponent
			// creates.
			InitializeComponent();

            // The view takes the tree's font so that its other controls match the table text.
            Font = myTree.Font;
			ScaleTree( 1.0 );
			Total.Active = true;
            winChartViewer1.ContextMenuStrip = _contextMenuStripChartContextMenu;
			myTree.EnableIndentIndication = false;

            // The chained assignment gives the view and the configuration tab control the same
            // background colour.
            BackColor = tabControlConfiguration.BackColor = Color.FromArgb(255, 238, 238, 242);
            toolStripComboBoxAggregationType.Text = "Minimum";

			// The tree uses the same selection mode as the main form.
			myTree.SelectionMode = FormMain.SelectionMode;
			myTree.SelectionChanged += OnTreeSelectionChanged;
            winChartViewer1.MouseClick += new MouseEventHandler(winChartViewer1_MouseClick);

            // The inner ComboBox is checked for null before use; DisplayMember makes each profile
            // entry show its TraceFileName property.
            if (toolStripComboBoxSelectedProfile.ComboBox != null)
            {
                toolStripComboBoxSelectedProfile.ComboBox.DisplayMember = "TraceFileName";
            }

            // The three chart-type items share one handler, which makes them behave as a
            // single-choice group.
            this.areaToolStripMenuItem.Click += new System.EventHandler(this.toolStripComboBoxChartType_Validated);
            this.lineToolStripMenuItem.Click += new System.EventHandler(this.toolStripComboBoxChartType_Validated);
            this.barToolStripMenuItem.Click += new System.EventHandler(this.toolStripComboBoxChartType_Validated);

			toolStripTextBoxThreshold.TextChanged += toolStripTextBoxThreshold_TextChanged;
			// Both handlers are attached before the default threshold is assigned below, so that
			// assignment already passes validation and, if accepted, becomes _oldValue.
			toolStripTextBoxThreshold.Validating += toolStripTextBoxThreshold_Validating;
            
            // load default value of threshold
			toolStripTextBoxThreshold.Text = SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold.ToString( System.Threading.Thread.CurrentThread.CurrentCulture );
            tabControlConfiguration.SelectedIndexChanged += new EventHandler(tabControlConfiguration_SelectedIndexChanged);
			Load += CallHistoryView_Load;
            winChartViewer1.ViewPortChanged += winChartViewer1_ViewPortChanged;
            winChartViewer1.ClickHotSpot += winChartViewer1_ClickHotSpot;
            winChartViewer1.MouseEnter += winChartViewer1_MouseEnter;
			// Sets the allowed dock areas and closing behaviour before the rest of the controls
			// are set up.
			Init();

			//init the other controls
			myTree.ExpandOnDoubleClick = false;
            // Double-click expansion is switched off above so the double-click handler can react
            // to a cell without the row also expanding.
            myTree.CellDoubleClick += myTree_DoubleClick;
			myTree.SortColumnChanged += myTree_SortColumnChanged;
			myTree.GetChildren += myTree_GetChildren;
			myTree.GetCellData += myTree_GetCellData;
			myTree.ContextMenuResetToDefaultsEnabled = false;
			panel1.SizeChanged += CallHistoryView_SizeChanged;
			SetTitle();
			//initialize data source
			myTree.DataSource = new Hashtable();
			myTree.ShowRootRow = false;

            // set the ChartDirector License code*
            string result = ChartDirector.Chart.setLicenseCode(ProductKeys.CHARTDIRECTOR_KEY);

            //initialize title text of combo box
            toolStripComboBoxCallHistoryType.Items[0] = this.TitleText;

            // Double buffering on the chart tab keeps the chart from flickering during repaints.
            ControlUtilities.SetDoubleBuffered(tabPageChartTimeAxis);
        }

        private void toolStripComboBoxChartType_Validated(object sender, EventArgs e)
        {
            // All three items are cleared and only the clicked one is checked again, so exactly
            // one chart type stays selected.
            this.areaToolStripMenuItem.Checked = this.lineToolStripMenuItem.Checked = this.barToolStripMenuItem.Checked = false;
            ((ToolStripMenuItem)sender).Checked = true;
            // The chart is redrawn with the same sender, so the refresh can tell which item was
            // clicked.
            RefreshChart(sender, e);
        }
        #region chartsupportfunctions
        /// <summary>
        /// Length of the current profile in milliseconds, or 0 when there is no profile; for
        /// example, a start of 10:00:00 and an end of 10:00:02.5 give 2500.
        /// </summary>
        private double DateRangeMs
        {
            get
            {
                TraceProfileInfo tpi = CurrentTpi;
                if (tpi == null) {return 0;}
                return (tpi.AbsoluteEndTime - tpi.AbsoluteStartTime).TotalMilliseconds;
            }
        }
        /// <summary>
        /// Converts the profile's relative start from clock counts to milliseconds by dividing by
        /// counts per millisecond; with ourClockSpeedLong 3,000,000 the divisor is 3000, so 9000
        /// counts give 3 ms. Returns 0 when there is no profile.
        /// </summary>
        private double StartTimeOffsetMs
        {
            get
            {
                if (CurrentTpi == null) {return 0;}
                return CurrentTpi.RelativeTraceStartTime / (CurrentTpi.ourClockSpeedLong / 1000.0);
            }
        }
        #endregion chartsupportfunctions

        /// <summary>
        /// Gives derived views access to the tree; the setter only replaces the field, so handlers
        /// attached in the constructor stay on the first tree.
        /// </summary>
        protected HistoryVirtualTree Tree
        {
            get { return myTree; }
            set { myTree = value; }
        }

        /// <summary>
        /// Reads out the threshold value from the control, converts it to double and returns it.
        /// </summary>
        private double ThresholdMilliseconds
        {
            get
            {
                // Parsed with the current culture; text that is not a number throws here.
                // TextChanged restores the last accepted text whenever validation cancels.
                return double.Parse(toolStripTextBoxThreshold.Text);
            }
        }

        private TraceNode TraceNodeRoot
        {
            get
            {
                // Always the root of the main profile, whichever profile is selected in the combo
                // box.
                return TraceProfilersInfo.InfoMain.ourTraceRoot;
            }
        }

        /// <summary>
        /// This is the only source for the stack viewer mark point.
        /// </summary>
        private double CurrentStackViewerMarkPoint
        {
            // Reads and writes the mark point straight on the current profile, so it follows a
            // profile switch; there is no null check, so a current profile must exist.
            get { return CurrentTpi.StackViewerMarkPoint; }
            set { CurrentTpi.StackViewerMarkPoint = value; }
        }

        private List<double> CurrentSelectedStackViewerOffsets
        {
            // Returns the profile's own list rather than a copy, so callers that change it change
            // the profile's state.
            get { return CurrentTpi.SelectedStackViewerOffsets; }
        }

        //delegate called whenever the load progress changes.
        //progress is in percentage in the range from 0 to 100.
        public event ProgressDelegate LoadProgress
        {
            // The explicit accessors store subscribers in private delegate fields, so this class
            // can invoke the handlers directly.
            add { _progressHandlers += value; }
            remove { _progressHandlers -= value; }
        }

        public event WasCanceledDelegate WasCanceled
        {
            add
            {
                _wasCanceledHandlers += value;
            }
            remove
            {
                _wasCanceledHandlers -= value;
            }
        }
        private ProgressDelegate _progressHandlers;

        private WasCanceledDelegate _wasCanceledHandlers;
        #endregion Constructor + Init

        #region EventHandler
        //synchronizes tree selection with chart
        private void OnTreeSelectionChanged(object sender, EventArgs e)
        {
			// Every selected node's raw start is converted to milliseconds the same way as
			// StartTimeOffsetMs; an empty selection sends an empty list to the timeline.
			List<double> stackViewerOffsets= new List<double>();
			foreach (TraceNode currentNode in myTree.SelectedItems)
			{
				double newTimeStamp = currentNode.RawData.RelativeStartTimeStamp / (CurrentTpi.ourClockSpeedLong / 1000.0);
				stackViewerOffsets.Add(newTimeStamp);
			}
			FormMain.Instance.DoShowInTraceTimeline(stackViewerOffsets, null, true);
        }

        private void toolStripTextBoxThreshold_TextChanged(object sender, EventArgs e)
        {
            // The Validating handler is reused with a new CancelEventArgs, so typing runs the same
            // check as leaving the box.
            CancelEventArgs ee = new CancelEventArgs();
            toolStripTextBoxThreshold_Validating(sender, ee);
            if (ee.Cancel == true)
            {
                // Putting back the old text raises TextChanged again, this time with the last
                // accepted value.
                toolStripTextBoxThreshold.Text = _oldValue;
                return;
            }
            // Only text that passed the check is remembered as the fallback.
            _oldValue = toolStripTextBoxThreshold.Text;
        }

		private void CallHistoryView_Load(object sender, EventArgs e)
		{
			//function results are only visible when the trace file was created by the .NET Instrumentation Tool
            if (FormMain.Instance.IsNetTrace() == false)
			{
				showFunctionDetailsToolStripMenuItem.Visible = false;
			}

			// The combo box shows the view's title; it is hidden when the main form does not show
			// polynomial histories.
			toolStripComboBoxCallHistoryType.Text = TitleText;
			if (FormMain.Instance.ShowPolynomHistories() == false)
				toolStripComboBoxCallHistoryType.Visible = false;

        }
		#endregion EventHandler

		#region CallHistory methods
		/// <summary>
		/// Initializes the control behaviour.
		/// </summary>
		private void Init()
		{
			// The view may dock on any side or as a document and starts docked at the bottom;
			// HideOnClose hides it on close instead of disposing it, so the same instance can be
			// shown again.
			DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
			ShowHint = DockState.DockBottom;
			HideOnClose = true;
		}

		#endregion CallHistory methods

		protected override void Dispose( bool disposing )
		{
            // Designer components are released only on an explicit dispose; the size timer is
            // disposed next because it sits outside the components container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing) _sizeTimer.Dispose();
            base.Dispose(disposing);
		}
    }
}
