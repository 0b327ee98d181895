/*
 * Shows system trace events as a dockable WinForms view built on a ChartDirector chart, with a
 * viewport control, a unit selector and a combo box for the bin width. The constructor wires up
 * the chart, toolbar and docking events. When the mouse moves, a 250 ms timer restarts, and the
 * owner-drawn tooltip lists every event that spans the time under the cursor. The range text is
 * parsed into a bin width and stored through SavedViewPortLeft. Leaving the combo box recomputes
 * bin centres across the visible viewport, re-bins the four series and syncs the viewports.
 * Several properties pass straight through to the view model, and a change of unit clears the
 * cached series before the chart is redrawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using ChartDirector;
using TraceViewer;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SystemEventsView : DockContent, ITraceView, IClearable
    {
        #region Instance Variables

        /// <summary>
        /// Backing store for SavedViewPortLeft, held in base units (the combo shows it multiplied
        /// by the unit factor); ComputeTickPositions uses it as the bin width, and zero means no
        /// width has been set yet.
        /// </summary>
        private double timeRangeValue;
        private double lastStart;
        private double lastEnd;
        private double elapsedSeconds;
        private double minimumValue;
        private double maximumValue;
        private Rectangle plotArea;
        private bool isTallLayout;
        private ToolStripMenuItem zoomMenuItem;
        private Infralution.Controls.VirtualTree.Column nameColumn;
        private Infralution.Controls.VirtualTree.Column durationColumn;
        private Infralution.Controls.VirtualTree.Column startColumn;
        private Infralution.Controls.VirtualTree.Column endColumn;
        private ToolStripMenuItem expandAllMenuItem;
        private ToolStripMenuItem collapseAllMenuItem;
        private ContextMenuStrip chartContextMenu;
        private ToolStripMenuItem copyChartMenuItem;
        private ToolStripMenuItem saveChartMenuItem;
        private ToolStripSeparator contextSeparatorTop;
        private ToolStripSeparator contextSeparatorBottom;
        private ToolStripContainer toolStripHost;
        private WinViewPortControl viewPortControl;
        private Panel chartPanel;
        private WinChartViewer chartViewer;
        private ToolStrip mainToolStrip;
        private ToolStripButton selectModeButton;
        private ToolStripButton zoomModeButton;
        private ToolStripButton scrollModeButton;
        private ToolStripButton pickModeButton;
        private ToolStripSeparator toolbarSeparator1;
        private ToolStripButton toolbarButton1;
        private ToolStripSeparator toolbarSeparator2;
        private ToolStripButton toolbarButton2;
        private ToolStripSeparator toolbarSeparator3;
        private ToolStripButton toolbarButton3;
        private ToolStripButton toolbarButton4;
        private ToolStripButton toolbarButton5;
        private ToolStripSeparator toolbarSeparator4;
        private ToolStripLabel rangeLabel;
        private ToolStripComboBox rangeComboBox;
        private ToolStripMenuItem exportMenuItem;
        private ToolStripMenuItem settingsMenuItem;
        private ToolStripMenuItem relativeModeMenuItem;
        private ToolStripMenuItem absoluteModeMenuItem;
        private ToolStripSeparator toolbarSeparator5;
        private ToolStripLabel unitLabel;
        private ToolStripComboBox unitComboBox;
        private ToolStripButton toolbarButton6;
        private ToolStripMenuItem logMenuItem;
        private ToolStripSeparator toolbarSeparator6;
        private ToolStripButton toolbarButton7;
        private ToolTip chartToolTip;
        private Point lastCursorPosition;
        private List<TraceEvent> eventSeries;
        private List<TraceRecord> counterSeries;
        private List<RegistryTraceEvent> memorySeries;
        private List<TraceSample> lockSeries;
        /// <summary>
        /// Centres of the bins spanning the visible viewport, rebuilt by each ComputeTickPositions
        /// call.
        /// </summary>
        private double[] tickPositions;
        /// <summary>
        /// Multiplier from viewport fractions (ViewPortLeft, ViewPortWidth) to data units, used
        /// together with DataOffset.
        /// </summary>
        private double dataScale;
        private double lastScale;
        private double lastOffset;
        private bool isInitialized;
        private ErrorProvider validationErrors;
        private Infralution.Controls.VirtualTree.Column threadNameColumn;
        private Infralution.Controls.VirtualTree.Column threadStartColumn;
        private Infralution.Controls.VirtualTree.Column threadDurationColumn;
        private Infralution.Controls.VirtualTree.Column threadCountColumn;
        private ToolTip headerToolTip;
        private ToolStripSeparator menuSeparator;
        private ToolStripMenuItem resetMenuItem;
        private ToolStripMenuItem fitMenuItem;
        private IContainer components;
        private TraceProcessInfo viewModel;
        private TraceData currentAnalysis;

        private readonly double initialRangeStart = 0d;
        private System.Windows.Forms.Timer refreshTimer = null;
        private readonly Dictionary<string, double[]> seriesCache = new Dictionary<string, double[]>();
        private readonly double panDragStartY = 0d;
        /// <summary>
        /// Upper clamp for the bin width; the setter caps larger values, and the combo's special
        /// text selects it directly.
        /// </summary>
        private double maxTimeRange = 3.1104e+07;
        /// <summary>
        /// Holds the bin width as it was just before the most recent assignment to
        /// SavedViewPortLeft.
        /// </summary>
        private double previousTimeRange = 1d;
        private System.Windows.Forms.Timer animationTimer = new System.Windows.Forms.Timer();
        private int lastWidth = 0;
        private bool isUpdating = false;
        private int chartWidth = 520;
        private int chartHeight = 192;
        private readonly int barSpacing = 2;
        /// <summary>
        /// Cached series data; a change of unit sets both caches back to null so they are not
        /// reused with the old scaling.
        /// </summary>
        private double[] cachedSamples = null;
        private Dictionary<string, double[]> cachedSeriesByName = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SystemEventsView()
        {
            // The designer-generated controls must exist before styling and event wiring below
            // touch them.
            InitializeComponent();
            ControlStyler.ApplyStyle(this);
            ControlStyler.ApplyStyle(chartViewer);
            ControlStyler.ApplyStyle(viewPortControl);


            ChartSetup chartSetup = new ChartSetup();

            chartViewer.ContextMenuStrip = chartContextMenu;

            // SelectedIndex is set before the SelectedIndexChanged handler is attached, so this
            // initial selection does not run HandleUnitChanged.
            unitComboBox.Text = StringTable.ReadString(54273);
            unitComboBox.SelectedIndex = 0;

            unitComboBox.SelectedIndexChanged += new EventHandler(this.HandleUnitChanged);
            chartViewer.MouseClick += new MouseEventHandler(this.OnChartMouseDown);
            this.Layout += new LayoutEventHandler(this.HandleLayout);
            chartViewer.ViewPortChanged += new WinViewPortEventHandler(this.OnViewPortChanged);
            chartViewer.ClickHotSpot += new WinHotSpotEventHandler(this.OnChartHotSpotClick);
            chartViewer.MouseEnter += new System.EventHandler(this.OnResetZoomClicked);


            selectModeButton.Click += new System.EventHandler(this.OnSelectModeClicked);
            zoomModeButton.Click += new System.EventHandler(this.OnZoomModeClicked);
            scrollModeButton.Click += new System.EventHandler(this.OnScrollModeClicked);

            RegisterViewEvents();

            // Resizing the chart panel goes through a timer callback instead of redrawing on every
            // size step.
            chartPanel.SizeChanged += new System.EventHandler(this.ScheduleResizeTimer);

            SetTitle();

            ChartDirector.Chart.setLicenseCode(StringTable.ReadString(4529));

            InitializeToolTips();
        }

        /// <summary>
        /// Static, so it is shared by every instance: only the first layout pass of any
        /// SystemEventsView in the process schedules the resize.
        /// </summary>
        static bool isFirstLayout = true;
        private void InitializeToolTips()
        {
            // Owner-drawn tooltip with zero delays; the Popup handler sets its size and the Draw
            // handler paints it, and both compute the same text.
            chartViewer.MouseMove += new MouseEventHandler(this.HandleChartMouseMove);
            chartToolTip = new ToolTip() { AutoPopDelay = 0, InitialDelay = 0, ReshowDelay = 0, OwnerDraw = true, ShowAlways = true };
            chartToolTip.Popup += new PopupEventHandler(MeasureToolTip);
            chartToolTip.Draw += new DrawToolTipEventHandler(DrawToolTip);
        }

        private void HandleChartMouseMove(object sender, EventArgs e)
        {
            // MouseMove can fire without real cursor movement, so identical screen positions are
            // ignored and the pending timer is left running.
            if (System.Windows.Forms.Cursor.Position == lastCursorPosition)
            {

            }
            else
            {
                lastCursorPosition = System.Windows.Forms.Cursor.Position;
                // remove existing instance if it exist
                if (refreshTimer != null)
                {
                    refreshTimer.Stop();
                    refreshTimer.Dispose();
                }

                // Start the timer to display the tool tip after 250ms
                refreshTimer = new System.Windows.Forms.Timer() { Interval = 250, Enabled = true };
                refreshTimer.Tick += new EventHandler(mouseOverTimerStart);
                refreshTimer.Start();
            }
        }

        private void DrawToolTip(object sender, DrawToolTipEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
            e.DrawBorder();
            using (var format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                format.FormatFlags = StringFormatFlags.NoWrap;
                // The text is recomputed from the current cursor position rather than stored,
                // matching what MeasureToolTip measured.
                string str = GetTooltipText(chartViewer.PointToClient(System.Windows.Forms.Cursor.Position));

                //draw the string onto the graphic
                using (Font font = new Font(StringTable.ReadString(4903), 9))
                {
                    e.Graphics.DrawString(str, font, SystemBrushes.InfoText, e.Bounds, format);
                }
            }
        }

        private void MeasureToolTip(object sender, PopupEventArgs e)
        {
            // set the tooltip window size
            string str = GetTooltipText(chartViewer.PointToClient(System.Windows.Forms.Cursor.Position));
            using (var font = new Font(StringTable.ReadString(4903), 9))
            {
                // Same font and text as DrawToolTip, so the window size fits the drawn string.
                e.ToolTipSize = TextRenderer.MeasureText(str, font);
            }
        }

        private string GetTooltipText(Point windowPoint)
        {
            try
            {
                // Pixel offset of the cursor inside the plot area; a negative value means the
                // cursor is left of the plot, which yields empty text.
                int cursorPositionX = chartViewer.PlotAreaMouseX - plotArea.Left;

                if (cursorPositionX < 0) return string.Empty;

                ChartDirector.XYChart chart = chartViewer.Chart as ChartDirector.XYChart;
                // Linear map from pixel to axis value: with an axis from 0 to 100, a plot 200 px
                // wide and the cursor at 50 px, this gives 0 + 50/200 × 100 = 25.
                double currentTicks = chart.xAxis().getMinValue() + (double)cursorPositionX / plotArea.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
                double ticks = currentTicks;

                StringBuilder retval = new StringBuilder();
                // Appends one line for each event whose closed span [Start, Start + Length]
                // contains the cursor value; overlapping events each add a line.
                foreach (var traceEvent in this.TraceEvents)
                {
                    if (traceEvent.Start <= ticks && ticks <= traceEvent.Start + traceEvent.Length)
                        retval.AppendLine(traceEvent.Description);
                }

                return retval.ToString();
            }
            catch
            {
                return null;
            }
        }

        private double SavedViewPortLeft
        {
            get { return timeRangeValue; }
            // Setting clamps to maxTimeRange, records the old value, then mirrors the new width
            // into the combo in display units.
            set
            {
                if (value > maxTimeRange)
                {
                    value = maxTimeRange;
                }
                previousTimeRange = SavedViewPortLeft;
                timeRangeValue = value;

                // Zero leaves the combo text untouched, so the unset state never overwrites what
                // the user typed.
                if (timeRangeValue == 0) { }
                else if (rangeComboBox.Text != value.ToString())
                {
                    // Converts back to display units: a stored 0.5 with a unit factor of 1000
                    // shows as 500, using the format string from the table.
                    double dw = SavedViewPortLeft * GetTimeUnitFactor();
                    rangeComboBox.Text = dw.ToString(StringTable.ReadString(6921));
                }
            }
        }

        /// <summary>
        /// Current display mode
        /// </summary>
        private ChartType DisplayMode
        {
            // The two menu items act as a radio pair; absolute checked selects Primary, and
            // anything else selects Secondary.
            get
            {
                if (absoluteModeMenuItem.Checked)
                {
                    return ChartType.Primary;
                }

                return ChartType.Secondary;
            }
        }

        private double ViewerZoom
        {
            get
            {
                return ViewModel.selectionEnd;
            }
            set
            {
                ViewModel.selectionEnd = value;
            }
        }

        /// <summary>
        /// Gets or sets the StackView offset indeces from the view model.
        /// </summary>
        /// <value>List of indeces</value>
        private List<double> ViewerOffsets
        {
            get
            {
                return ViewModel.SelectedStackViewerOffsets;
            }
            set
            {
                ViewModel.SelectedStackViewerOffsets = value;
            }
        }

        /// <summary>
        /// Events the tooltip scans for the cursor position, read from the view model's line
        /// markers.
        /// </summary>
        private List<ChartPoint> TraceEvents
        {
            get
            {
                return ViewModel.lineMarkers;
            }
        }

        private void HandleUnitChanged(object sender, System.EventArgs e)
        {
            // Cached series depend on the unit, so they are dropped before the viewport is reset.
            cachedSamples = null;
            cachedSeriesByName = null;
            ResetViewPort(null, null);

            // With no analysis loaded, only the reset above happens; the zoom reset, redraw and
            // output reload need data.
            if (currentAnalysis == null) return;
            ResetChartZoom();
            RefreshChart(null, null);
            MainForm.Instance.LoadTraceOutput(LoadedTrace);
        }


        void RegisterViewEvents()
        {

            this.Activated += new System.EventHandler(this.HandleActivated);


            rangeComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateRangeInput);
            rangeComboBox.Leave += new System.EventHandler(this.HandleRangeLeave);

            relativeModeMenuItem.Click += new System.EventHandler(this.HandleModeMenuClick);
            absoluteModeMenuItem.Click += new System.EventHandler(this.HandleModeMenuClick);
            // Absolute mode starts checked, so DisplayMode returns Primary until the user picks
            // relative mode.
            absoluteModeMenuItem.Checked = true;
            base.DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            base.ShowHint = DockState.Document;
            // Closing the pane hides it instead of disposing it, so its state survives until it is
            // shown again.
            base.HideOnClose = true;
        }

        private void HandleModeMenuClick(object sender, System.EventArgs e)
        {
            // Clears both items and checks only the clicked one, so exactly one mode stays
            // checked, and then reapplies the zoom for that mode.
            relativeModeMenuItem.Checked = absoluteModeMenuItem.Checked = false;
            ((ToolStripMenuItem)sender).Checked = true;
            ApplyChartZoom(sender, e);
        }

        private void HandleActivated(object sender, EventArgs e)
        {
            // A zero bin width means none has been entered or applied yet, so the first activation
            // zooms fully out.
            if (SavedViewPortLeft == 0)
            {
                // this is the first time this panel is active, so reset to zoom out completely
                SystemEventsViewZoomToMax(true);
            }

            MainForm.Instance.ActivateIoEventsIfDifferentPane();
        }

        private void HandleRangeLeave(object sender, System.EventArgs e)
        {
            ApplyRangeInput(sender, e);
        }

        private void ValidateRangeInput(object sender, System.ComponentModel.CancelEventArgs e)
        {

            try
            {
                // The typed value is in display units; dividing by the unit factor stores base
                // units, for example 500 / 1000 = 0.5.
                SavedViewPortLeft = double.Parse(rangeComboBox.Text) / GetTimeUnitFactor();
            }
            catch
            {
                // Text that does not parse is accepted only if it equals the special table string,
                // which maps to maxTimeRange; any other text cancels validation and keeps focus in
                // the combo.
                if (rangeComboBox.Text == StringTable.ReadString(53850))
                {
                    SavedViewPortLeft = maxTimeRange;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }


        /// <summary>
        /// Runs when focus leaves the combo: it re-parses the width, rebuilds the bin centres for
        /// the current viewport, re-bins the event, message, registry and text series, then syncs
        /// the viewports.
        /// </summary>
        void ApplyRangeInput(object sender, EventArgs e)
        {
            try
            {
                SavedViewPortLeft = double.Parse(rangeComboBox.Text) / GetTimeUnitFactor();
                double actualChartLength = this.CpuClockHz / 1000d;
                elapsedSeconds = ComputeTickPositions(actualChartLength);
                BinEvents(eventSeries);
                BinMessages(counterSeries);
                BinRegistryRecords(memorySeries);
                BinTextRecords(lockSeries);
                syncTheViewports();
            }
            catch
            {
                if (rangeComboBox.Text == StringTable.ReadString(53850))
                {
                    SavedViewPortLeft = maxTimeRange;
                }
            }
        }

        private void HandleLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                // The flag clears before the checks, so later layouts skip this block even if no
                // resize is scheduled.
                if (isFirstLayout)
                {
                    isFirstLayout = false;
                    if (MainForm.Instance != null && MainForm.Instance.CanClose())
                    {
                        if (currentAnalysis != null)
                        {
                            ScheduleResizeTimer(null, null);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region ChartViewer Methods

        private double ComputeTickPositions(double chartLength)
        {
            // Converts the viewport fractions into data units: rangeStart includes DataOffset, and
            // rangeEnd is rangeStart plus the scaled width.
            double start = chartViewer.ViewPortLeft * dataScale + DataOffset;
            double width = chartViewer.ViewPortWidth * dataScale;
            double rangeStart = start;
            double rangeEnd = width + start;

            // Returns 0 without touching tickPositions when no bin width is set or the range end
            // is zero or NaN.
            if (SavedViewPortLeft == 0 || rangeEnd == 0 || double.IsNaN(SavedViewPortLeft) || double.IsNaN(rangeEnd)) return 0;

            // Number of bins needed to cover the range, rounded up: a width of 5 with bins of 2
            // gives ceil(2.5) = 3.
            int difference = (int)Math.Ceiling((rangeEnd - rangeStart) / SavedViewPortLeft);
            tickPositions = new double[difference];
            for (int i = 0; i < tickPositions.Length; i++)
            {
                // Each entry is the centre of its bin with DataOffset removed again: with a
                // viewport start of 10, an offset of 0 and bins of 2, the centres are 11, 13 and
                // 15.
                tickPositions[i] = rangeStart - DataOffset + (i * SavedViewPortLeft) + (SavedViewPortLeft / 2);
            }
            // An empty range gives a zero-length array, and then the full range is left unchanged.
            if (tickPositions.Length > 0)
            {
                chartViewer.setFullRange(StringTable.ReadString(4646), tickPositions[0], tickPositions[tickPositions.Length - 1]);
            }

            // The caller stores this start, which still includes DataOffset, in elapsedSeconds.
            return rangeStart;
        }

        #endregion ChartViewer Methods
    }
}
