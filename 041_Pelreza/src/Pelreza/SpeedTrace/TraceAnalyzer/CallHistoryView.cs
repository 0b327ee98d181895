/*
 * A dockable view that shows the call history of a traced function as a tree of calls next to a
 * time chart, and filters those calls by a threshold in milliseconds. The constructor wires the
 * tree, chart, toolbar and menus to their handlers after InitializeComponent has created the
 * controls. When the tree selection changes, each selected call's raw timestamp becomes a
 * millisecond offset, and those offsets are passed to MainForm.UpdateCharts. Timing values come
 * from CurrentTpi, which supplies the divider and min/max times used in every millisecond
 * conversion. On Load, some controls are hidden depending on what MainForm allows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ChartDirector;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallHistoryView : DockContent, ITraceView
	{
        #region the formcode

        /// <summary>
        /// Events through which the view can report loading progress and cancellation to its
        /// subscribers.
        /// </summary>
        public event LoadProgressHandler LoadProgress;
        public event WasCanceledHandler WasCanceled;
        
        #region Private Variables

        private double _avgOwn;
        private double _avgTotal;

        private CallHistoryBlockManager _callHistoryBlockManager;
        
        /// <summary>
        /// Last threshold text that passed validation, restored when a later edit fails; it starts
        /// as zero formatted with the current culture.
        /// </summary>
        private String _oldValue = ((Double)0).ToString();

        private string _lastMainFile;

        private Rectangle _plotArea;

        private bool _showLegend;

        private double _sigmaOwn;
        private double _sigmaTotal;
        
        private Infralution.Controls.VirtualTree.Column AbsoluteEndTime;
        private Infralution.Controls.VirtualTree.Column AbsoluteTime;
        private Infralution.Controls.VirtualTree.Column columnAccumulatedCPUTime;
        private Infralution.Controls.VirtualTree.Column columnCPUTime;
        private Infralution.Controls.VirtualTree.Column Function;
        private Infralution.Controls.VirtualTree.Column FunctionArguments;

        private Infralution.Controls.VirtualTree.Column FunctionResult;
        private Infralution.Controls.VirtualTree.Column ID;
        private NodeMap<FunctionDescriptor, ArrayList> myDataSource;

        private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBinding1;
        private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBinding2;
        private Infralution.Controls.VirtualTree.ObjectRowBinding objectRowBindingWeakVisible;
        private Infralution.Controls.VirtualTree.Column Parent;
        private Infralution.Controls.VirtualTree.Column PositionEnd;
        private Infralution.Controls.VirtualTree.Column PositionStart;
        private Infralution.Controls.VirtualTree.Column Thread;
        private ToolStripContainer toolStripContainer2;
        private WinChartViewer winChartViewer1;
        private WinViewPortControl winViewPortControl1;
        private ToolStrip toolStrip2;
        private ToolStripButton _pointerPb;
        private ToolStripButton _zoomInPb;
        private ToolStripButton toolStripButtonAnalyzeTimeRange;
        private ToolStripButton _zoomOutPb;
        private ToolStripButton _toolStripButtonComment;

        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton _exportButton;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox toolStripComboBoxAggregationType;
        private ContextMenuStrip _contextMenuStripChartContextMenu;
        private ToolStripMenuItem chartTypeToolStripMenuItem;
        private ToolStripMenuItem areaToolStripMenuItem;
        private ToolStripMenuItem barToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem editThreadFilterToolStripMenuItem;
        private ToolStripSeparator _toolStripMenuItem4;
        private ToolStripMenuItem _analyzeTimeRangeToolStripMenuItem;
        private ToolStripMenuItem _resetZoomToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem _commentsToolStripMenuItem;
        private ToolStripMenuItem _commentsEditToolStripMenuItem;
        private ToolStripMenuItem _removeMarkToolStripMenuItem;
        private ToolStripSeparator _toolStripMenuItem5;
        private ToolStripMenuItem _clearAllMarksToolStripMenuItem;
        private ToolStripSeparator _toolStripSeparator8;
        private ToolStripMenuItem _saveChartToolStripMenuItem;
        private ToolStripMenuItem lineToolStripMenuItem;
        private ToolStripMenuItem copyFunctionNameToolStripMenuItem;
        private ToolStripMenuItem showCommentsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem addAsCommentToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;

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

        private Infralution.Controls.VirtualTree.Column Total;
        #endregion
        #region Public Properties

        private Image _image;

        #endregion Public Properties

        #endregion

        private readonly TraceNodeComparer myTraceNodeComparer = new TraceNodeComparer();
        private double[] _timeStamps;
        private DateTime _minDate;
        private double _dateRange;
        private double _maxValue;
        private double _minValue;
        private bool _hasFinishedInitialization;
        private ContextMenuStrip contextMenuStripTree;
        private ToolStripMenuItem copyCompleteInformationToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem showInTraceViewToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem expandAllChildrenToolStripMenuItem;
        private ToolStripMenuItem collapseAllChildrenToolStripMenuItem;
        /// <summary>
        /// Per-node time series of total and own times, keyed by NodeKey; the dictionaries are
        /// created once and are never reassigned.
        /// </summary>
        private readonly Dictionary<NodeKey, double[]> _thread2SeriesTotalTime = new Dictionary<NodeKey, double[]>();
        private readonly Dictionary<NodeKey, double[]> _thread2SeriesOwnTime = new Dictionary<NodeKey, double[]>();
        /// <summary>
        /// Maps each NodeKey to the TraceProcessInfo its data belongs to.
        /// </summary>
        private readonly Dictionary<NodeKey, TraceProcessInfo> _threadMethod2ProfilingInfo = new Dictionary<NodeKey, TraceProcessInfo>();
        private ViewConfigurationPanel tabControlConfiguration;
        private Column columnTotalNetto;

        private double _currentDuration = 31104000.0;

        private readonly double _minDuration = 1.0;

        private double myViewUnit = 0.0;

        private const int LegendLimit = 180;

        private System.ComponentModel.IContainer components;

        protected TraceData Data;
        protected List<FunctionDescriptor> MethodIds = new List<FunctionDescriptor>();
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem showFunctionDetailsToolStripMenuItem;
        private ErrorProvider errorProvider1;
        private Column InstanceID;
        private bool _isUpdatingViewPort = false;
        /// <summary>
        /// Default chart size in pixels.
        /// </summary>
        private int _chartWidth = 520;
        private int _chartHeight = 192;
        // Size of a pixel in the chart
        private readonly int _pixelSize = 2;
        protected string _name;
        private Column RelativeTime;
        private Column RelativeEndTime;
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox toolStripTextBoxThreshold;
        private ToolStripButton toolStripButtonApplyFilter;
        private TabPage tabPageChartTimeAxis;
        private Panel panel1;
        private Panel filler;
        private ToolStripComboBox toolStripComboBoxSelectedProfile;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripComboBox toolStripComboBoxCallHistoryType;
        private TabPage tabPageDataTable;
        private ErrorCellFactory myTree;
        private ToolTip toolTip1;
        private ToolStripMenuItem showStackToolStripMenuItem;
        private Column columnTraceInfo;
        private ToolStripContainer toolStripContainer1;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private double _oldViewPortLeft;
        private double _oldViewPortWidth;
        /// <summary>
        /// Owned by this view and released explicitly in Dispose, because it is not added to the
        /// designer's components container.
        /// </summary>
        private System.Windows.Forms.Timer _sizeTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Read through TraceSession2.Clock on every access instead of being cached, so it always
        /// reflects the current clock's root.
        /// </summary>
        private TraceNode TraceNodeRoot
        {
            get
            {
                return TraceSession2.Clock.TraceNodeRoot;
            }
        }


        #region constructor

        public CallHistoryView()
        {
            InitializeComponent();

            // Copies the tree's font to the form so that the labels and the tree render alike.
            Font = myTree.Font;

            ScaleTree(1.0);

            Total.Active = true;

            winChartViewer1.ContextMenuStrip = _contextMenuStripChartContextMenu;
            myTree.EnableIndentIndication = false;
            // The chained assignment gives the form and the configuration panel the same light
            // grey (ARGB 255, 238, 238, 242).
            BackColor = tabControlConfiguration.BackColor = Color.FromArgb(255, 238, 238, 242);


            toolStripComboBoxAggregationType.Text = "All threads";

            myTree.SelectionMode = MainForm.RowSelectionMode;
            myTree.SelectionChanged += OnTreeSelectionChanged;

            winChartViewer1.MouseClick += winChartViewer1_MouseClick;

                // ComboBox can be null, so the guard avoids a NullReferenceException; with
                // DisplayMember set, profile items show their ProfileName property.
                if (toolStripComboBoxSelectedProfile.ComboBox != null)
                {
                    toolStripComboBoxSelectedProfile.ComboBox.DisplayMember = "ProfileName";
                }

            // All three chart-type items share one handler, which makes them behave as a radio
            // group.
            areaToolStripMenuItem.Click += toolStripComboBoxChartType_Validated;
            lineToolStripMenuItem.Click += toolStripComboBoxChartType_Validated;
            barToolStripMenuItem.Click += toolStripComboBoxChartType_Validated;

            // The handlers are attached before Text is set, so the configured default threshold
            // already goes through TextChanged and validation, and if it is valid it becomes
            // _oldValue.
            toolStripTextBoxThreshold.TextChanged += toolStripTextBoxThreshold_TextChanged;
            toolStripTextBoxThreshold.Validating += toolStripTextBoxThreshold_Validating;
            toolStripTextBoxThreshold.Text = SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold.ToString();
            tabControlConfiguration.SelectedIndexChanged += tabControlConfiguration_SelectedIndexChanged;
            Load += CallHistoryView_Load;

            winChartViewer1.ViewPortChanged += winChartViewer1_ViewPortChanged;

            winChartViewer1.ClickHotSpot += winChartViewer1_ClickHotSpot;

            winChartViewer1.MouseEnter += winChartViewer1_MouseEnter;
            Init();
            // With expand-on-double-click off, a double click reaches myTree_DoubleClick instead
            // of toggling the row.
            myTree.ExpandOnDoubleClick = false;
            myTree.CellDoubleClick += myTree_DoubleClick;
            myTree.SortColumnChanged += myTree_SortColumnChanged;
            myTree.GetChildren += myTree_GetChildren;
            myTree.GetCellData += myTree_GetCellData;
            myTree.ContextMenuResetToDefaultsEnabled = false;
            panel1.SizeChanged += CallHistoryView_SizeChanged;
            SetTitle();
            // Starts with an empty Hashtable as data source and a hidden root row, so the tree
            // stays empty until data is supplied through GetChildren and GetCellData.
            myTree.DataSource = new Hashtable();
            myTree.ShowRootRow = false;
            string licensedTo = ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");

            // Replaces the first entry of the call history type box with TitleText; the Load
            // handler later selects that same text.
            toolStripComboBoxCallHistoryType.Items[0] = TitleText;
            ControlStyler.ApplyStyle(tabPageChartTimeAxis);
        }

        /// <summary>
        /// Clears all three chart-type items and then checks the sender, so exactly one stays
        /// checked. The sender must be a ToolStripMenuItem, or the cast throws before RefreshChart
        /// runs.
        /// </summary>
        private void toolStripComboBoxChartType_Validated(object sender, EventArgs e)
        {
            areaToolStripMenuItem.Checked = lineToolStripMenuItem.Checked = barToolStripMenuItem.Checked = false;

            ((ToolStripMenuItem)sender).Checked = true;

            RefreshChart(sender, e);
        }

        #endregion

        #region TraceAnalyzerGUIComponents Support

        /// <summary>
        /// Length of the current trace in milliseconds, taken from the TimeSpan between MaxTime and
        /// MinTime; for example, a 2.5 s span yields 2500. Returns 0 when there is no current
        /// TraceProcessInfo.
        /// </summary>
        private double DateRangeMs
        {
            get
            {
                TraceProcessInfo tpi = CurrentTpi;
                if (tpi == null)
                    return 0.0;
                // just to be safe, get the value in milliseconds from TimeSpan
                double result =
                    (double) (tpi.MaxTime - tpi.MinTime).TotalMilliseconds;
                return result;
            }
        }

        /// <summary>
        /// Converts MinRawDate to milliseconds by dividing by raw units per millisecond. For
        /// example, with RawDateDivider 10,000,000 and MinRawDate 20,000,000 the result is
        /// 20,000,000 / 10,000 = 2000. Returns 0 without a current TraceProcessInfo.
        /// </summary>
        private double StartTimeOffsetMs
        {
            get
            {
                if (CurrentTpi == null)
                    return 0.0;
                double result = CurrentTpi.MinRawDate/
                               (CurrentTpi.RawDateDivider/1000.0);
                return result;
            }
        }

        protected ErrorCellFactory Tree
        {
            get { return myTree; }
            set { myTree = value; }
        }

        /// <summary>
        /// The text is parsed with the current culture each time this is read; the TextChanged
        /// handler keeps the box at the last text that passed validation.
        /// </summary>
        private double ThresholdMilliseconds
        {
            get { return Double.Parse(toolStripTextBoxThreshold.Text); }
        }

        #endregion

        #region UserMarks Support

        /// <summary>
        /// Stored on the current TraceProcessInfo rather than in the view, so the value follows
        /// whichever profile CurrentTpi returns; CurrentTpi must be non-null here.
        /// </summary>
        private double CurrentStackViewerMarkPoint
        {
            get
            {
                return CurrentTpi.CurrentStackViewerMarkPoint;
            }

            set
            {
                CurrentTpi.CurrentStackViewerMarkPoint = value;
            }
        }

        /// <summary>
        /// Returns the list object held by CurrentTpi itself, so changes made to it through this
        /// property land on that TraceProcessInfo.
        /// </summary>
        private List<double> CurrentSelectedStackViewerOffsets => CurrentTpi.SelectedStackViewerOffsets;

        #endregion

        #region Events/HandlerFunctions

        #region Next

        #region Selection functions

        /// <summary>
        /// An empty selection still sends an empty list, so the charts are updated with no offsets.
        /// </summary>
        private void OnTreeSelectionChanged(Object sender, EventArgs e)
        {
            // Get the offsets of the method selected in the tree such that the marks
            // in the call history view can be used to highlight all instances of the
            // selected method.
            ErrorCellFactory tree = myTree;
            List<double> offsets = new List<double>();

            foreach (TraceNode tn in tree.SelectedItems)
            {
                // Offset from start of trace in milliseconds
                double offset = ((double)tn.Entry.RawDate / (CurrentTpi.RawDateDivider / 1000.0));
                offsets.Add(offset);
            }

            MainForm.Instance.UpdateCharts(offsets, null, true);
        }

        #endregion

        #region Toolstrip functions

        /// <summary>
        /// Runs the Validating handler by hand on each keystroke with a fresh CancelEventArgs, so
        /// invalid input is undone at once instead of when focus leaves. Restoring _oldValue raises
        /// TextChanged again, which validates the restored text.
        /// </summary>
        private void toolStripTextBoxThreshold_TextChanged(object sender, EventArgs e)
        {
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            toolStripTextBoxThreshold_Validating(sender, args);
            if (args.Cancel)
            {
                toolStripTextBoxThreshold.Text = _oldValue;
            }
            else
            {
                _oldValue = toolStripTextBoxThreshold.Text;
            }
        }

        /// <summary>
        /// Runs after the constructor, so the selected call history type can be set to the
        /// TitleText entry that the constructor placed at index 0.
        /// </summary>
        private void CallHistoryView_Load(object sender, EventArgs e)
        {
            if (!MainForm.Instance.CanClose())
            {
                // The function details menu entry is hidden whenever MainForm reports that it
                // cannot close.
                showFunctionDetailsToolStripMenuItem.Visible = false;
            }

            toolStripComboBoxCallHistoryType.Text = TitleText;

            if (!MainForm.Instance.CanSave())
            {
                // The call history type selector is hidden when MainForm reports that it cannot
                // save.
                toolStripComboBoxCallHistoryType.Visible = false;
            }
        }

        #endregion

        #endregion

        #endregion
        /// <summary>
        /// Lets the view dock in the document area or on any side, and it first opens docked at the
        /// bottom. HideOnClose means closing hides the window instead of disposing it, so the same
        /// instance can be shown again.
        /// </summary>
        private void Init()
        {
            DockAreas = DockAreas.Document |
                            DockAreas.DockLeft |
                            DockAreas.DockRight |
                            DockAreas.DockTop |
                            DockAreas.DockBottom;
            
            ShowHint = DockState.DockBottom;
            HideOnClose = true;
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Managed resources are released only when disposing; base.Dispose runs on both paths.
            if (disposing)
            {
                // components is null when the designer added no components that need disposal.
                if (components != null)
                {
                    components.Dispose();
                }
                // The size timer is created in a field initializer rather than through the
                // designer, so it has to be disposed here by hand.
                _sizeTimer.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose
    }

}
