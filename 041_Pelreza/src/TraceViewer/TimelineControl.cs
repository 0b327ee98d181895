/*
 * Draws per-thread values as a stacked area chart over sampled timestamps, with a small overview
 * strip below that shows the summed load over the whole range and moves the main chart's
 * horizontal view port. Timestamps arrive through SetSamples and the per-thread arrays through
 * ThreadSeries2Values, indexed the same way. The view port is kept as fractions of zoomlimit
 * (FullSpanMs); UpdateMainChart turns it back into milliseconds, slices and thins the arrays, and
 * passes them to PlotChart. Every view-port change goes through vpc_chart_ViewPortChanged, which
 * records StartTimeMs and DurationMs and reports the range to the IAnalysisView in Session or, in
 * range-selection mode, turns the dragged span into a ChartPoint. Resizes are merged by a 250 ms
 * timer before layout and redraw, and tooltips wait until the mouse has rested for 500 ms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ChartDirector;

namespace TraceViewer
{
    /// <summary>
    /// Timeline chart of the per-thread load with an overview strip below it.
    /// </summary>
    public class TimelineControl : UserControl, ITimelineItem
    {
        #region Fields

        /// <summary>
        /// Backing field of Session; read directly by the interval box, the labels menu and the
        /// thread submenu, and set to null in Dispose.
        /// </summary>
        private IAnalysisView DataSource;
        /// <summary>
        /// Receives the axis unit factor from DateScaleWidth on every PlotChart call through
        /// SetMsPerSecond.
        /// </summary>
        private double myMillisecondsPerSecond;
        /// <summary>
        /// Plot width in pixels, set in viewTimer_Tick to at least 200; both charts are ChartWidth
        /// + 80 pixels wide, and ChartWidth / sliceWidth is the number of points the data is
        /// thinned to.
        /// </summary>
        private int ChartWidth;
        /// <summary>
        /// Viewer height minus 110, set in viewTimer_Tick; PlotChart builds its chart ChartHeight +
        /// 108 pixels high, and IsLegendVisible compares it against 180.
        /// </summary>
        private int ChartHeight;
        /// <summary>
        /// Full time span in milliseconds; each view-port fraction is multiplied by it to get
        /// milliseconds and each millisecond value is divided by it to get a fraction, so a zero
        /// span yields infinite or NaN fractions until vpc_chartMainChart_ProcessWinChartGraphics
        /// substitutes 10.
        /// </summary>
        private double zoomlimit;
        /// <summary>
        /// Plot area of the last main chart, rebuilt in each PlotChart call; its Left and Width map
        /// a mouse x to an axis value, and its Width sizes the overview plot so both plots line up.
        /// </summary>
        private Rectangle canvasrect1;
        /// <summary>
        /// Sample times in ascending order, which Array.BinarySearch in UpdateMainChart needs; null
        /// means no data and makes the redraw paths return early.
        /// </summary>
        private double[] timeStamps2;
        /// <summary>
        /// Y-axis range remembered from the last auto-scaled layout in PlotChart; the vertical view
        /// port is mapped onto it when zooming is not horizontal only.
        /// </summary>
        private double previousMinimumY;
        private double previousMaximumY;

        /// <summary>
        /// The view port that was visible when the range selection mode was entered.
        /// </summary>
        private double savedViewPortLeft;
        /// <summary>
        /// Paired with savedViewPortLeft; both are written in StoreViewPort and put back after a
        /// range drag so the view does not move.
        /// </summary>
        private double savedViewPortWidth;

        /// <summary>
        /// For displaying tooltips.
        /// </summary>
        private System.Windows.Forms.ToolTip myTooltip;
        /// <summary>
        /// Last screen cursor position seen by OnMouseMove, so mouse-move events without real
        /// movement do not restart the tooltip timer.
        /// </summary>
        private Point mousePointOld = Point.Empty;

        /// <summary>
        /// Backing field of Position; SetSamples adds it to the last timestamp for the end of the
        /// full range, and UpdateMainChart adds it to the end of the shown interval.
        /// </summary>
        private double myFlushInterval;

        /// <summary>
        /// The image of the last rendered main chart.
        /// </summary>
        private Image MyResultImage;

        #endregion Fields

        #region Form Controls

        /// <summary>
        /// Overview strip; it is given the summed chart in vpc_chart_UpdateViewPort and linked to
        /// winChartViewer1 so dragging it moves the main view port.
        /// </summary>
        private ChartDirector.WinViewPortControl vpc_chart;
        private System.Windows.Forms.Panel scrollpanel;

        // A label that is shown while no data is loaded
        private System.Windows.Forms.Label scrollmessage;
        /// <summary>
        /// Main chart viewer; its ViewPortLeft and ViewPortWidth, as fractions of zoomlimit, are
        /// the state the whole control derives its time range from.
        /// </summary>
        private ChartDirector.WinChartViewer winChartViewer1;

        /// <summary>
        /// Context menu of the main viewer; its thread submenu is rebuilt each time it opens, in
        /// trackRightClickMenu_Opening.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip trackRightClickMenu;
        private System.Windows.Forms.ToolStripMenuItem fitCustomMarkerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fitSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem resetZoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem selectionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editSelectionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem deleteAllSelectionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton zoomRTAButton;
        private System.Windows.Forms.ToolStripButton zoomInButton;
        private System.Windows.Forms.ToolStripButton zoomOutButton;
        private System.Windows.Forms.ToolStripSeparator toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripSaveForPresentation;
        private System.Windows.Forms.ToolStripButton selectRangeButton;
        private System.Windows.Forms.ToolStripSeparator toolStripButton13;
        private System.Windows.Forms.ToolStripButton showMarkersButton;
        private System.Windows.Forms.ToolStripSeparator toolStripButton30;
        private System.Windows.Forms.ToolStripButton showLegendButton;
        private System.Windows.Forms.ToolStripMenuItem seThreadsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem labelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripButton31;
        private System.Windows.Forms.ToolStripLabel intervalLabel;
        private System.Windows.Forms.ToolStripComboBox toolStripMessage;
        private System.Windows.Forms.ToolStripMenuItem defaultLabelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showLabelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripZoomButton;
        private System.Windows.Forms.ToolStripMenuItem show3DToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;

        #endregion Form Controls

        #region Timer

        /// <summary>
        /// One-shot timer that merges resizes; TimelineControl_Resize replaces it and
        /// viewTimer_Tick disposes it and sets it to null.
        /// </summary>
        private System.Windows.Forms.Timer viewTimer = new System.Windows.Forms.Timer();
        private bool Opened = false;
        /// <summary>
        /// Smallest view width in milliseconds; divided by zoomlimit it gives ZoomInWidthLimit,
        /// e.g. 1 / 10000 = 0.0001 for a 10 s span.
        /// </summary>
        private double MIN_THRESHOLD = 1;
        /// <summary>
        /// Offset subtracted from the start in SetGeometry before it is turned into a fraction; its
        /// initial value is 0.
        /// </summary>
        private double start_of_time_range = 0;
        /// <summary>
        /// Pixels per thinned data point and also the width of both axis lines; with ChartWidth 600
        /// the data is thinned to 600 / 2 = 300 points.
        /// </summary>
        private readonly int sliceWidth = 2;
        /// <summary>
        /// Thread id to RGB color, filled on first sight in PlotChart so each thread keeps its
        /// color across redraws; Refresh clears it.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, int> ThreadColorMap = new Dictionary<long, int>();
        /// <summary>
        /// Tooltip delay timer, replaced on every real mouse move and disposed when it fires.
        /// </summary>
        private System.Windows.Forms.Timer myTooltipTimer = null;
        private System.ComponentModel.IContainer components = null;

        #endregion Timer

        #region Form Code

        /// <summary>
        /// Handlers listed here are attached after InitializeComponent, so they are added on top of
        /// the designer wiring; the zoom and scroll directions set last override the
        /// HorizontalVertical values from the designer.
        /// </summary>
        public TimelineControl()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            this.scrollpanel.SizeChanged += new System.EventHandler(this.TimelineControl_Resize);
            this.toolStripMessage.Validated += new System.EventHandler(this.toolStripMessage_Change);
            this.toolStripMessage.Leave += new System.EventHandler(this.toolStripMessage_Change);
            this.winChartViewer1.MouseDownHotSpot += new ChartDirector.WinHotSpotEventHandler(this.winChartViewer1_MouseDownHotSpot);
            this.winChartViewer1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.winChartViewer1_MouseDown);
            this.winChartViewer1.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(this.winChartViewer1_ViewPortChanged);
            this.winChartViewer1.ClickHotSpot += new ChartDirector.WinHotSpotEventHandler(this.winChartViewer1_ClickHotSpot);
            this.winChartViewer1.MouseEnter += new System.EventHandler(this.winChartViewer1_MouseEnter);
            this.winChartViewer1.SizeChanged += new System.EventHandler(this.winChartViewer1_SizeChanged);

            this.winChartViewer1.ZoomDirection = ChartDirector.WinChartDirection.Horizontal;
            this.winChartViewer1.ScrollDirection = ChartDirector.WinChartDirection.Horizontal;
        }

        /// <summary>
        /// Viewer coordinates of the last right-button press, set by the hot-spot and mouse
        /// handlers and read by the fit menu items to look up the hot spot under the menu.
        /// </summary>
        private Point LastCursorDownPosition { get; set; }

        /// <summary>
        /// An option on the toolstrip to allow a user defined interval to be set.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMessage_Change(object sender, EventArgs e)
        {
            // Parsing uses the current culture and throws on empty or non-numeric text; the empty
            // catch leaves the threshold unchanged then. The handler runs on both Validated and
            // Leave, so one edit can reach SetThreshold twice.
            try
            {
                double interval = Double.Parse(toolStripMessage.Text);

                DataSource.SetThreshold(interval);
            }
            catch
            { }
        }

        private void winChartViewer1_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the constant 0, so Progress equals DurationMs.
        /// </summary>
        public double EndTimeMs
        {
            get
            {
                return 0;
            }
        }

        public double Progress
        {
            get
            {
                return EndTimeMs + DurationMs;
            }
        }

        /// <summary>
        /// The full time span that the chart can show.
        /// </summary>
        public double FullSpanMs
        {
            // Setting this changes the meaning of every stored view-port fraction, since they are
            // all relative to it.
            get { return zoomlimit; }
            set { zoomlimit = value; }
        }

        /// <summary>
        /// The setter also writes the value into the interval box on the toolbar, in the current
        /// culture's number format.
        /// </summary>
        public double Position
        {
            get
            {
                return myFlushInterval;
            }
            set
            {
                myFlushInterval = value;
                toolStripMessage.Text = myFlushInterval.ToString();
            }
        }

        /// <summary>
        /// The start time of the current view.
        /// </summary>
        public double StartTimeMs { get; set; } = -1;

        /// <summary>
        /// Store the current duration of the view.
        /// </summary>
        public double DurationMs { get; set; } = -1;

        /// <summary>
        /// The per-thread data shown in the charts.
        /// </summary>
        public Dictionary<UInt32, double[]> ThreadSeries2Values { get; set; }

        /// <summary>
        /// The view that supplies and receives the data of this control.
        /// </summary>
        public IAnalysisView Session
        {
            get { return DataSource; }
            set { DataSource = value; }
        }

        /// <summary>
        /// The legend is drawn only when the plot is tall enough, e.g. a viewer 300 pixels high
        /// gives ChartHeight 190 and allows it, while 280 gives 170 and does not.
        /// </summary>
        public bool IsLegendVisible
        {
            get
            {
                return ChartHeight > 180 && showLegendButton.Checked;
            }
        }

        /// <summary>
        /// Mirrors the check mark of show3DToolStripMenuItem, which its click handler toggles.
        /// </summary>
        public bool IsVisible
        {
            get { return show3DToolStripMenuItem.Checked; }
        }

        /// <summary>
        /// Hides the base Invalidate; it repaints nothing and only moves the focus to the scroll
        /// panel.
        /// </summary>
        public new void Invalidate()
        {
            scrollpanel.Focus();
        }

        /// <summary>
        /// Reset the view, this clears the thread colors, the data and the view port.
        /// </summary>
        public void Refresh(bool clearMenu = true)
        {
            // Clears colors, timestamps and thread arrays; the ViewPortChanged handler is detached
            // while the view port goes back to the full range so the reset does not run
            // vpc_chart_ViewPortChanged, which would report a range to Session and redraw.
            // Exceptions are swallowed.
            try
            {
                ThreadColorMap.Clear();
                timeStamps2 = null;
                ThreadSeries2Values?.Clear();
                winChartViewer1.ViewPortChanged -= winChartViewer1_ViewPortChanged;

                winChartViewer1.ViewPortLeft = 0;
                winChartViewer1.ViewPortWidth = 1;

                winChartViewer1.ViewPortChanged += winChartViewer1_ViewPortChanged;

                // With clearMenu false the thread submenu entries stay, but the stored selection
                // in its Tag is always cleared.
                if (clearMenu)
                {
                    seThreadsToolStripMenuItem.DropDownItems.Clear();
                }

                seThreadsToolStripMenuItem.Tag = null;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Redraw both charts.
        /// </summary>
        public void Clear()
        {
            // Despite its name this only redraws the main chart and then the overview.
            vpc_chart_ReDraw();
        }

        /// <summary>
        /// Move the view port to the given time interval.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="xSim"></param>
        /// <param name="min"></param>
        public void SetGeometry(double x, double xSim, double min)
        {
            // x and xSim are absolute times; subtracting min makes them relative to the data
            // start. Example: x 1500, xSim 2500, min 1000, zoomlimit 10000 gives DurationMs 1000,
            // width 0.1 and left 0.05.
            x -= min;
            xSim -= min;

            DurationMs = xSim - x;

            double relativeWidth = DurationMs / zoomlimit;

            double relativeStartTime = (x - start_of_time_range) / zoomlimit;

            if (relativeWidth < winChartViewer1.ViewPortWidth)
            {
                winChartViewer1.ViewPortWidth = relativeWidth;
            }
            if (relativeStartTime < winChartViewer1.ViewPortLeft)
            {
                winChartViewer1.ViewPortLeft = relativeStartTime;
            }

            // Both fractions are assigned here whatever the two checks above did.
            winChartViewer1.ViewPortWidth = relativeWidth;
            winChartViewer1.ViewPortLeft = relativeStartTime;
            winChartViewer1.updateViewPort(true, true);

            // Reapplies the zoom limit and the width from DurationMs and redraws the overview.
            vpc_chartMainChart_ProcessWinChartGraphics(null, null);
        }

        /// <summary>
        /// With isLoading true the message label is hidden; with false it is shown and raised above
        /// the charts. The change runs through TextMatcher.PerformActionSafely with this control.
        /// </summary>
        public void SetHovered(bool isLoading)
        {
            Action<object> myAction = delegate (object state)
            {
                scrollmessage.Visible = !isLoading;
                if (!isLoading)
                {
                    scrollmessage.BringToFront();
                }
            };

            TextMatcher.PerformActionSafely(this, myAction, Array.Empty<object>());
        }

        public void SetSamples(double[] samples)
        {
            // The array is kept by reference, not copied; null clears the data and skips the range
            // setup.
            this.timeStamps2 = samples;

            if (timeStamps2 == null)
            {
                return;
            }

            // Reads the first element, so a non-null array needs at least one sample.
            double fStartTime = timeStamps2[0];
            // The full range ends Position past the last sample, e.g. last sample 9000 with
            // Position 1000 gives 10000.
            double fEndTime = timeStamps2[timeStamps2.Length - 1] + Position;

            // Set up the initial range selector region and view port
            if (!this.Visible)
            {
                this.Visible = true;
            }

            winChartViewer1.setFullRange(StringTable.ReadString(4646), fStartTime, fEndTime);
            // Both values start at -1, so the previous view is restored only once one has been
            // recorded, e.g. StartTimeMs 2000 and DurationMs 3000 over a 10000 span give left 0.2
            // and width 0.3.
            if (StartTimeMs >= 0 && DurationMs >= 0)
            {
                winChartViewer1.ViewPortLeft = StartTimeMs / zoomlimit;
                winChartViewer1.ViewPortWidth = DurationMs / zoomlimit;
            }

            // If viewport width is too small, adjust it to avoid looking weird
            if (winChartViewer1.ViewPortWidth == 0)
            {
                winChartViewer1.ViewPortWidth = 1;
            }

            // Need to manually invoke a redraw of the chart after the selection region change
            EventHandler myEventHandler = new System.EventHandler(this.winChartViewer1_UpdateViewPort);
            // Invoke runs the view-port update on the UI thread and waits for it, so this method
            // may be called from a worker thread once the control's handle exists.
            object ret = this.Invoke(myEventHandler);
        }

        /// <summary>
        /// Redraw the main chart on a worker thread.
        /// </summary>
        public void Expand()
        {
            // The request is queued on a pool thread, and the rendering is handed to the UI
            // thread through PerformActionSafely.
            ThreadPool.QueueUserWorkItem(new WaitCallback(vpc_chartMainChart_ProcessWinChartGraphics_Thread));
        }

        /// <summary>
        /// Turns a time length into a pixel count across the current plot area: with a 600 pixel
        /// plot and an axis span of 10000, 2500 gives 150. Returns 0 when the viewer holds no
        /// XYChart.
        /// </summary>
        public int IndexAt(double startTimeMs)
        {
            XYChart c = winChartViewer1.Chart as XYChart;
            if (c == null)
                return 0;

            double sampleWidth = canvasrect1.Width * (startTimeMs / (c.xAxis().getMaxValue() - c.xAxis().getMinValue()));
            return (int)sampleWidth;
        }

        /// <summary>
        /// Set the chart height as a result of the window being resized.
        /// </summary>
        public void Collapse()
        {
            // Goes through the same 250 ms debounce as a real resize.
            TimelineControl_Resize(null, null);
        }

        #region internal implementation

        /// <summary>
        /// Event handler to resize the charts as a result of the control resizing.
        /// The layout is done by a short timer so that repeated resizes are merged.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimelineControl_Resize(object sender, EventArgs e)
        {
            // Each call throws away the pending timer, so layout runs once, 250 ms after the last
            // resize in a burst.
            if (viewTimer != null)
            {
                viewTimer.Tick -= viewTimer_Tick;
                viewTimer.Dispose();
            }
            viewTimer = new System.Windows.Forms.Timer()
            {
                Interval = 250,
            };
            viewTimer.Start();
            viewTimer.Tick += viewTimer_Tick;
        }

        /// <summary>
        /// The timer is disposed first so each resize burst produces at most one layout.
        /// </summary>
        private void viewTimer_Tick(object sender, EventArgs e)
        {
            if (viewTimer != null)
            {
                viewTimer.Tick -= viewTimer_Tick;
                viewTimer.Stop();
                viewTimer.Dispose();
                viewTimer = null;
            }

            // No layout while the control sits at its minimum size or has zero width.
            if (this.Size == this.MinimumSize)
            {
                return;
            }
            if (this.Size.Width == 0)
            {
                return;
            }
            scrollpanel.SuspendLayout();
            winChartViewer1.SuspendLayout();
            vpc_chart.SuspendLayout();

            // The overview appears only when the panel is taller than 220 pixels; hidden, it takes
            // no height. Example: panel 447 high with a 52 pixel strip puts the strip at 393 and
            // makes the viewer 385 high, so ChartHeight becomes 275.
            vpc_chart.Visible = scrollpanel.Height > 220;
            int scrollBarWidth = vpc_chart.Visible ? vpc_chart.Height : 0;
            vpc_chart.Top = scrollpanel.Height - 2 - scrollBarWidth;
            vpc_chart.Left = scrollpanel.Left;
            vpc_chart.Width = scrollpanel.Width;

            if (winChartViewer1.Width != scrollpanel.Width)
            {
                winChartViewer1.Width = scrollpanel.Width;
            }
            int height = scrollpanel.Height - scrollBarWidth - 10;
            if (winChartViewer1.Height != height)
            {
                winChartViewer1.Height = height;
            }

            // Leaves 90 pixels to the right of the plot; a panel whose right edge is at 645 gives
            // ChartWidth 555, and anything narrower than 290 still gives 200.
            ChartWidth = Math.Max(200, scrollpanel.Right - 80 - 10);
            ChartHeight = winChartViewer1.Height - 110;

            vpc_chart.BringToFront();

            // Redraws with the new sizes while layout is suspended.
            vpc_chart_ReDraw();

            vpc_chart.ResumeLayout();
            winChartViewer1.ResumeLayout();
            scrollpanel.ResumeLayout();
        }

        /// <summary>
        /// The main chart must be drawn first, because PlotChart sets canvasrect1 whose width the
        /// overview plot uses.
        /// </summary>
        private void vpc_chart_ReDraw()
        {
            UpdateMainChart(winChartViewer1);
            vpc_chart_UpdateViewPort(vpc_chart, winChartViewer1);
        }

        /// <summary>
        /// Applies DurationMs and the zoom limit to the viewer and redraws both charts; BeginUpdate
        /// and EndUpdate from TextMatcher bracket the work, and any exception is swallowed.
        /// </summary>
        private void vpc_chartMainChart_ProcessWinChartGraphics(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.BeginUpdate(this);

                if (timeStamps2 == null)
                {
                    TextMatcher.EndUpdate(this);

                    return;
                }

                if (timeStamps2.Length < 1)
                {
                    TextMatcher.EndUpdate(this);

                    return;
                }

                // Zero spans fall back to 10 ms and a zero duration to the full span; the initial
                // DurationMs of -1 is not zero and is passed through.
                if (zoomlimit == 0)
                {
                    zoomlimit = 10;
                }
                if (DurationMs == 0)
                {
                    DurationMs = zoomlimit;
                }

                winChartViewer1.ZoomInWidthLimit = MIN_THRESHOLD / zoomlimit;
                winChartViewer1.ViewPortWidth = DurationMs / zoomlimit;

                // Only the check mark is set here; the mouse usage is not changed by this line.
                if (!zoomRTAButton.Checked)
                    zoomRTAButton.Checked = true;

                // Opened is set once data has been shown at least once.
                Opened = true;
                winChartViewer1.updateViewPort(true, true);

                vpc_chart_UpdateViewPort(vpc_chart, winChartViewer1);
            }
            catch
            {

            }
            finally
            {
                TextMatcher.EndUpdate(this);
            }
        }

        /// <summary>
        /// Redraws the main chart only; the overview keeps its picture.
        /// </summary>
        private void vpc_chart_update()
        {
            UpdateMainChart(winChartViewer1);
        }

        /// <summary>
        /// Cuts the visible slice out of the timestamps and thread arrays, thins it to about
        /// ChartWidth / sliceWidth points and hands it to PlotChart. Each thread array is indexed
        /// like timeStamps2 and must hold at least endIndex + 1 values.
        /// </summary>
        private void UpdateMainChart(WinChartViewer MyChartViewer)
        {
            if (timeStamps2 == null)
                return;

            // Example: zoomlimit 10000, left 0.2 and width 0.3 give 2000 to 5000 ms.
            double startTime = MyChartViewer.ViewPortLeft * zoomlimit;
            double endTime = startTime + MyChartViewer.ViewPortWidth * zoomlimit;

            // A zero-width view port draws nothing.
            if (startTime == endTime)
                return;

            // On no exact hit BinarySearch returns the complement of the next larger index; one
            // less picks the sample at or before the start so the first point covers the left
            // edge. With samples every 100 ms a start of 250 gives ~(-4) - 1 = 2, the sample at
            // 200.
            int startIndex = Array.BinarySearch(timeStamps2, startTime);
            if (startIndex < 0)
                startIndex = ~startIndex - 1;

            int endIndex;
            endIndex = Array.BinarySearch(timeStamps2, endTime);
            // The end takes the first sample at or after the end time, clamped to the last sample
            // when the end lies past all of them.
            if (endIndex < 0)
                endIndex = ~endIndex < timeStamps2.Length ? ~endIndex : timeStamps2.Length - 1;

            // A start before the first sample gives -1 from the step above and is moved to 0.
            if (startIndex < 0)
                startIndex = 0;
            if (endIndex < 0)
                endIndex = 0;


            // Both ends are inclusive, e.g. indices 2 to 51 give 50 points.
            int n = endIndex - startIndex + 1;
            if (!(n > 0))
                return;

            double[] data0 = new double[n];
            Dictionary<UInt32, double[]> ThreadSeriesValues2 = new Dictionary<UInt32, double[]>();

            System.Array.Copy(timeStamps2, startIndex, data0, 0, n);

            foreach (UInt32 tid in ThreadSeries2Values.Keys)
            {
                // Threads for which Session.IsItemVisible returns true are left out of the main
                // chart.
                if (IsCurrentObservationsLine(tid))
                    continue;

                if (!ThreadSeries2Values.ContainsKey(tid))
                    continue;

                double[] value = ThreadSeries2Values[tid];
                double[] subValue = new double[n];
                System.Array.Copy(value, startIndex, subValue, 0, n);
                ThreadSeriesValues2[tid] = subValue;
            }

            // Thinning only happens with at least ChartWidth points. Example: 6000 points and
            // ChartWidth 600 give 6000 / 300 = 20 points per group; timestamps keep the first of
            // each group and thread values the average, so all arrays keep the same length.
            if (ChartWidth > 0 && !(data0.Length < ChartWidth))
            {
                ArrayMath tmpM = new ArrayMath(data0);
                tmpM.selectRegularSpacing(data0.Length / (ChartWidth / sliceWidth));

                data0 = tmpM.aggregate(data0, ChartDirector.Chart.AggregateFirst);

                // Uses the same skip rule as the slicing loop, so exactly the sliced threads are
                // aggregated.
                foreach (UInt32 tid in ThreadSeries2Values.Keys)
                {
                    if (IsCurrentObservationsLine(tid))
                        continue;

                    double[] value = ThreadSeriesValues2[tid];
                    value = tmpM.aggregate(value, ChartDirector.Chart.AggregateAvg);
                    ThreadSeriesValues2[tid] = value;
                }
            }

            // The shown interval is drawn Position further to the right, and the same value is
            // used for the relative and the absolute axis end.
            double epsilon = endTime + Position;
            endTime = PlotChart(
                MyChartViewer,
                startTime,
                epsilon,
                epsilon,
                data0,
                ThreadSeriesValues2);
        }

        /// <summary>
        /// Update the overview chart of the view port control.
        /// </summary>
        /// <param name="MyViewPort"></param>
        /// <param name="MyChartViewer"></param>
        private void vpc_chart_UpdateViewPort(WinViewPortControl MyViewPort, WinChartViewer MyChartViewer)
        {
            // Draws the summed load over the whole time range, independent of the view port, and
            // links the strip to the main viewer.
            if (timeStamps2 == null)
                return;
            // Plot starts at x 60 with canvasrect1.Width, the same place and width as the main
            // plot, so positions in both charts match.
            XYChart c = new XYChart(ChartWidth + 80, MyViewPort.Height, 0xf0f0ff, 0, 1);
            Rectangle vp = new Rectangle(60, 0, ChartWidth + 80, MyViewPort.Height);

            c.setRoundedFrame(Chart.CColor(this.BackColor));
            c.setBorder(Chart.CColor(this.BackColor));

            // Masking with 0xffffff drops the alpha byte so only the RGB value reaches the chart.
            int plotLineColor = Color.White.ToArgb() & 0xffffff;
            int plotBackgroundColor = Color.White.ToArgb() & 0xffffff;

            ChartDirector.PlotArea p = c.setPlotArea(vp.X, vp.Y + 1, canvasrect1.Width, MyViewPort.Height - 4, 0xffffff, -1,
                plotBackgroundColor, plotLineColor, plotLineColor);

            c.setClipping();

            // Hide the axes lines
            c.xAxis().setColors(Chart.Transparent);
            c.yAxis().setColors(Chart.Transparent, Chart.Transparent);

            ChartDirector.Layer layer0 = c.addAreaLayer2(Chart.Stack);
            layer0.setXData(timeStamps2);

            double minY = double.MaxValue;
            double maxY = 0;

            double[] layerData = timeStamps2;
            ArrayMath m1 = null;
            // The full timestamp array is thinned like in UpdateMainChart; m1 is kept so the
            // summed values are grouped into the same buckets.
            if (!(layerData.Length < ChartWidth))
            {
                m1 = new ArrayMath(timeStamps2);
                m1.selectRegularSpacing(timeStamps2.Length / (ChartWidth / sliceWidth));

                layerData = m1.aggregate(timeStamps2, ChartDirector.Chart.AggregateFirst);
                layer0.setXData(layerData);
            }

            // Sums every thread, including those left out of the main chart, e.g. [1, 2] and [3,
            // 0] give [4, 2]; each thread array may not be longer than timeStamps2.
            double[] lookTest2 = new double[timeStamps2.Length];

            foreach (UInt32 tid in ThreadSeries2Values.Keys)
            {
                double[] value = ThreadSeries2Values[tid];

                for (int ac = 0; ac < value.Length; ac++)
                {
                    lookTest2[ac] += value[ac];
                }
            }

            string legendString = string.Format(StringTable.ReadString(1313), StringTable.ReadString(4649));
            double[] data0 = lookTest2;
            if (m1 != null)
            {
                data0 = m1.aggregate(data0, ChartDirector.Chart.AggregateAvg);
            }

            int idleColor = Color.Gray.ToArgb() & 0xffffff;
            layer0.addDataSet(data0, idleColor, legendString).setDataSymbol(ChartDirector.Chart.SquareSymbol, 7);


            // Finds the largest summed value for the top of the y axis; maxY starts at 0, so the
            // axis always includes 0.
            int i = 0;
            for (int j = 0; j < data0.Length; j++)
            {
                double row0 = data0[j];
                if (row0 < minY)
                {
                    minY = row0;
                }
                if (row0 > maxY)
                {
                    maxY = row0;
                    i = j;
                }
            }


            // The x axis runs from 0 to zoomlimit, the same relative span the view-port fractions
            // refer to.
            c.xAxis().setDateScale(0, zoomlimit);
            c.yAxis().setLinearScale(0, maxY, ChartDirector.Chart.NoValue);
            c.xAxis().setTickDensity(0);
            c.yAxis().setRounding(false, false);


            // Linking the viewer lets the strip draw the view-port frame and move it when dragged.
            MyViewPort.Chart = c;
            MyViewPort.Viewer = winChartViewer1;
        }

        /// <summary>
        /// This method performs the actual rendering of the main chart.
        /// </summary>
        /// <param name="MyChartViewer">The Winchart Viewer</param>
        /// <param name="startTime">The start of the shown interval.</param>
        /// <param name="endTime">The end of the shown interval.</param>
        /// <param name="endtime">The end used for the absolute date axis.</param>
        /// <param name="data0">The timestamps.</param>
        /// <param name="ThreadSeries2Values">The per-thread data.</param>
        private double PlotChart(
            WinChartViewer MyChartViewer,
            double startTime,
            double endTime,
            double endtime,
            double[] data0,
            Dictionary<UInt32, double[]> ThreadSeries2Values)
        {
            // Builds the main chart from already sliced data and hands image and chart to the
            // viewer; returns the x-axis maximum after layout, or 0 without drawing when the end
            // is 0 or NaN.
            if (endTime == 0 || double.IsNaN(endTime))
                return 0.0;

            XYChart tmpChart = null;
            // With a legend the plot starts 55 pixels down and is ChartHeight + 5 high; without
            // one it starts at 30 and is ChartHeight + 30 high, e.g. 280 against 305 for
            // ChartHeight 275.
            if (IsLegendVisible)
            {
                const int height = 3;
                tmpChart = new XYChart(ChartWidth + 80, ChartHeight + 108, 0xf0f0ff, 0, 1);
                tmpChart.setRoundedFrame(Chart.CColor(this.BackColor));
                tmpChart.setBorder(Chart.CColor(this.BackColor));

                //Write the plot legenda in a smallish font and dont show the outline. This saves space.
                LegendBox l = tmpChart.addLegend(50, height, false, StringTable.ReadString(4672), 9);
                l.setBackground(Chart.Transparent, Chart.Transparent);

                //Dimension the plot area and the canvas

                canvasrect1 = new Rectangle(60, 55, ChartWidth, ChartHeight + 25 - 20);
                ChartDirector.PlotArea plot = tmpChart.setPlotArea(canvasrect1.X, canvasrect1.Y, canvasrect1.Width, canvasrect1.Height
                    , 0xffffff/*background*/
                    , -1
                    , -1, 0xCCCCCC, 0xCCCCCC);
                tmpChart.setClipping();
            }
            else
            {
                tmpChart = new XYChart(ChartWidth + 80, ChartHeight + 108, 0xf0f0ff, 0, 1);
                tmpChart.setRoundedFrame(Chart.CColor(this.BackColor));
                tmpChart.setBorder(Chart.CColor(this.BackColor));
                canvasrect1 = new Rectangle(
                60,
                30,
                ChartWidth,
                ChartHeight - 20 + 50
                );
                ChartDirector.PlotArea plot = tmpChart.setPlotArea(canvasrect1.X, canvasrect1.Y, canvasrect1.Width, canvasrect1.Height
                    , 0xffffff/*background*/
                    , -1
                    , -1, 0xCCCCCC, 0xCCCCCC);
                tmpChart.setClipping();
            }
            tmpChart.yAxis().setWidth(sliceWidth);
            tmpChart.xAxis().setWidth(sliceWidth);
            tmpChart.xAxis().setTitle(AddUnitString(StringTable.ReadString(4693)));
            ChartDirector.TextBox t = tmpChart.yAxis().setTitle(StringTable.ReadString(4742), StringTable.ReadString(4672), 9);
            // DateScaleWidth picks the axis unit from the full span; the value is stored through
            // SetMsPerSecond.
            double magic = DateScaleWidth();

            SetMsPerSecond(magic);

            Layer layer0 = null;
            // A stacked area layer, so each thread is drawn on top of the ones added before it and
            // the top edge is the total.
            layer0 = tmpChart.addAreaLayer2(Chart.Stack);
            layer0.setLineWidth(1);
            layer0.setXData(data0);

            // The table has 21 colors but the counter wraps at 20, so the last entry is never
            // picked by the counter.
            Color[] tableColors = GetContrastingColors();

            UInt32 tablecounter = 0;
            foreach (UInt32 tid in ThreadSeries2Values.Keys)
            {
                if (IsCurrentObservationsLine(tid))
                    continue;

                int color = tableColors[tablecounter]
                .ToArgb() & 0xffffff;

                // The first color given to a thread sticks; if filtering shifts the order later,
                // the thread keeps its old color rather than taking the new counter value.
                if (ThreadColorMap.ContainsKey(tid))
                {
                    color = ThreadColorMap[tid];
                }
                else
                {
                    ThreadColorMap[tid] = color;
                }

                double[] res999 = ThreadSeries2Values[tid];
                string tName = string.Format(StringTable.ReadString(701), tid);

                layer0.addDataSet(res999, color, tName).setDataSymbol(ChartDirector.Chart.SquareSymbol, 7);
                //Only use 20 colors.

                tablecounter++;
                tablecounter %= 20;
            }

            // The lower axis shows times relative to the data start; the upper axis shows the same
            // interval as absolute dates from Session.GetStartTime.
            double minX = DateScale(startTime, endTime, tmpChart);
            DateTime startDate = Session.GetStartTime(null).AddMilliseconds(startTime);
            DateTime endDate = Session.GetStartTime(null).AddMilliseconds(endtime);
            DateTime maxX = DateScaleDate(startDate, endDate, tmpChart);

            // In horizontal-only zoom, or while the remembered range is empty (both 0 at first),
            // the chart scales itself and the range is remembered. Otherwise the vertical view
            // port picks a part of it: range 0 to 100, top 0.25 and height 0.5 give 25 to 75.
            if (MyChartViewer.ZoomDirection == ChartDirector.WinChartDirection.Horizontal || previousMinimumY == previousMaximumY)
            {
                tmpChart.layout();
                previousMinimumY = tmpChart.yAxis().getMinValue();
                previousMaximumY = tmpChart.yAxis().getMaxValue();
            }

            else
            {
                double y1 = previousMaximumY - (previousMaximumY - previousMinimumY) * (MyChartViewer.ViewPortTop + MyChartViewer.ViewPortHeight);
                double y2 = previousMaximumY - (previousMaximumY - previousMinimumY) * MyChartViewer.ViewPortTop;
                tmpChart.yAxis().setLinearScale(y1, y2);
                tmpChart.yAxis().setRounding(false, false);
            }

            // Session adds its own drawing to the chart before it is rendered; the markers button
            // decides whether markers are included.
            Session.DrawChart(tmpChart, showMarkersButton.Checked);

            // The image is rendered on the calling thread and only the assignment to the viewer
            // goes through PerformActionSafely.
            MyResultImage = tmpChart.makeImage();
            Action<object> myAction = delegate (object state)
            {
                MyChartViewer.Image = MyResultImage;
                MyChartViewer.Chart = tmpChart;
            };
            TextMatcher.PerformActionSafely(MyChartViewer, myAction, Array.Empty<object>());

            return tmpChart.xAxis().getMaxValue();
        }

        /// <summary>
        /// Sets the relative time axis and picks its label format from the full span: spans under
        /// one minute share one format, under one hour use a second, anything longer a third, e.g.
        /// 120000 ms falls in the middle case. Returns endTime unchanged.
        /// </summary>
        private double DateScale(double startTime, double endTime, XYChart Shownchart)
        {
            Axis a = Shownchart.xAxis();
            a.setDateScale(startTime, endTime);
            a.setFormatCondition(StringTable.ReadString(744));

            if (zoomlimit < 500)
                a.setLabelFormat(StringTable.ReadString(753));
            else if (zoomlimit < 5000)
                a.setLabelFormat(StringTable.ReadString(753));
            else if (zoomlimit < 30000)
                a.setLabelFormat(StringTable.ReadString(753));
            else if (zoomlimit < 60000)
                a.setLabelFormat(StringTable.ReadString(753));
            else if (zoomlimit < 3600000)
                a.setLabelFormat(StringTable.ReadString(784));
            else
                a.setLabelFormat(StringTable.ReadString(821));

            a.setDateScale(startTime, endTime);

            return endTime;
        }

        /// <summary>
        /// Formats the upper axis with absolute dates; conditions for spans over a year, a month
        /// and a day come first, and a final rule covers shorter spans.
        /// </summary>
        private DateTime DateScaleDate(DateTime startTime, DateTime endTime, XYChart Shownchart)
        {
            Axis a = Shownchart.xAxis2();

            // Spans under one second get 1 ms added, so a zero-length span (start equals end)
            // still gives the axis two different ends.
            if ((endTime - startTime).TotalSeconds < 1)
                endTime = endTime.AddMilliseconds(1);

            a.setDateScale(startTime, endTime);
            a.setFormatCondition(StringTable.ReadString(860), 86400 * 360);
            a.setLabelFormat(StringTable.ReadString(871));


            /* durations above one month */
            a.setFormatCondition(StringTable.ReadString(860), 86400 * 30);
            a.setMultiFormat(
                        Chart.StartOfYearFilter(), StringTable.ReadString(896),
                        Chart.AllPassFilter(), StringTable.ReadString(955)
                        );

            /* durations above one day */
            a.setFormatCondition(StringTable.ReadString(860), 86400);
            a.setMultiFormat(
                        Chart.StartOfYearFilter(), StringTable.ReadString(978),
                        Chart.StartOfMonthFilter(), StringTable.ReadString(1095)
                    );

            a.setMultiFormat2(
                        Chart.AllPassFilter(), StringTable.ReadString(1150)
                    );

            a.setFormatCondition(StringTable.ReadString(1171));

            a.setMultiFormat2(
                        Chart.AllPassFilter(), StringTable.ReadString(1180)
                    );

            ((BaseChart)Shownchart).layout();
            double[] arr = a.getTicks();
            double thisDay = 0;

            // Relabels ticks whose label equals the short-span format: the first tick in each new
            // whole unit gets the full label, later ones only the millisecond part.
            for (int i = 0; i < arr.Length; i++)
            {
                string formatVal = a.getLabel(arr[i]);
                if (string.IsNullOrEmpty(formatVal))
                    continue;

                if (formatVal != StringTable.ReadString(1180))
                    continue;

                // Example: tick 12.25 gives whole part 12, rounded value 12.25 and fraction 0.25,
                // formatted from 250.
                double time = System.Math.Floor(arr[i]);
                double returnMe = System.Math.Round(arr[i], 3);
                double milliseconds = returnMe - time;
                string xxx = string.Format(StringTable.ReadString(1183), milliseconds * 1000);

                // A fraction that formats to this text rolls over to the next whole unit with a
                // zero fraction.
                if (xxx == StringTable.ReadString(1200))
                {
                    time += 1;
                    milliseconds = 0;
                }

                string var = Shownchart.formatValue(returnMe - milliseconds, StringTable.ReadString(1211));

                string formatNext = null;
                if (time != thisDay)
                {
                    if (milliseconds > 0)
                        formatNext = string.Format(StringTable.ReadString(1270), var, xxx);
                    else
                        formatNext = string.Format(StringTable.ReadString(1313), var);

                    thisDay = time;
                }
                else
                    formatNext = xxx;

                a.addLabel(arr[i], formatNext);
            }
            // Returns the end date as possibly stretched above.
            return endTime;
        }

        /// <summary>
        /// Builds a new array of 21 colors on every call; PlotChart indexes it with its wrapping
        /// counter.
        /// </summary>
        private static Color[] GetContrastingColors()
        {
            Color[] tableColors = new Color[21]
            {
                Color.FromArgb(0x3C, 0x64, 0x94),   // MUIColor_Cyan
                Color.FromArgb(0x96, 0x3D, 0x3B),   // MUIColor_Red
                Color.FromArgb(0x79, 0x92, 0x44),   // MUIColor_Green
                Color.FromArgb(0x63, 0x4D, 0x7E),	// MUIColor_Violet
                Color.FromArgb(0x39, 0x86, 0x9B),	// MUIColor_Ocean
                Color.FromArgb(0xC2, 0x75, 0x35),	// MUIColor_Orange
                Color.FromArgb(0x49, 0x78, 0xB1),	// MUIColor_Blue
                Color.FromArgb(0xB3, 0x4A, 0x47),	// MUIColor_Crimson
                Color.FromArgb(0x77, 0x5D, 0x97),	// MUIColor_Magenta
                Color.FromArgb(0x91, 0xAF, 0x53),	// MUIColor_Lime
                Color.FromArgb(0x46, 0xA1, 0xB9),	// MUIColor_Citrus
                Color.FromArgb(0xE7, 0x8C, 0x41),	// MUIColor_Yellow
                Color.FromArgb(0x7E, 0x9B, 0xC8),	// MUIColor_Columbia
				Color.FromArgb(0xCA, 0x7E, 0x7D),	// MUIColor_Salmon
                Color.FromArgb(0xAE, 0xC6, 0x83),	// MUIColor_Pistachio
				Color.FromArgb(0x9B, 0x89, 0xB3),	// MUIColor_Rose
				Color.FromArgb(0x7C, 0xBB, 0xCF),	// MUIColor_Aqua
				Color.FromArgb(0xF8, 0xAA, 0x79),	// MUIColor_Buttercream
				Color.FromArgb(0xB6, 0xC3, 0xDC),	// MUIColor_Periwinkle
				Color.FromArgb(0xDD, 0xB6, 0xB5),	// MUIColor_Fuschia
				Color.FromArgb(0xC0, 0xC0, 0xC0)	// MUIColor_Silver
			};
            return tableColors;
        }

        #endregion internal implementation

        #region pointing

        /// <summary>
        /// Both arguments are divided by zoomlimit, with end becoming the width fraction: start
        /// 2000 and end 3000 over 10000 give left 0.2 and width 0.3. With keepVisible true the view
        /// port is not moved and only a redraw runs; with false and an unchanged view port nothing
        /// happens.
        /// </summary>
        public void SetRange(double start, double end, bool keepVisible)
        {
            double left = (start / zoomlimit);
            double width = end / zoomlimit;

            if (winChartViewer1.ViewPortLeft == left && winChartViewer1.ViewPortWidth == width)
            {
                if (!keepVisible)
                {
                    return;
                }
            }
            if (!keepVisible)
            {
                winChartViewer1.ViewPortLeft = left;
                winChartViewer1.ViewPortWidth = width;
            }

            // track is false here, so no range goes to Session.SetChartRange, and keepVisible
            // takes the selection-mode slot.
            vpc_chart_ViewPortChanged(true, true, false, keepVisible);

            // The viewer's handler is detached during updateViewPort because the change handling
            // has already run just above.
            winChartViewer1.ViewPortChanged -= winChartViewer1_ViewPortChanged;
            winChartViewer1.updateViewPort(true, true);
            winChartViewer1.ViewPortChanged += winChartViewer1_ViewPortChanged;
        }

        /// <summary>
        /// User-driven changes always count as tracked, and the selection-mode button decides
        /// whether a drag becomes a range selection.
        /// </summary>
        private void winChartViewer1_ViewPortChanged(object sender, WinViewPortEventArgs e)
        {
            vpc_chart_ViewPortChanged(e.NeedUpdateChart, e.NeedUpdateImageMap, true, selectRangeButton.Checked);
        }

        /// <summary>
        /// Central view-port handler: records StartTimeMs and DurationMs, then either turns a
        /// dragged range into a ChartPoint or reports the new range to Session and redraws.
        /// Exceptions are swallowed.
        /// </summary>
        private void vpc_chart_ViewPortChanged(bool NeedUpdateChart, bool NeedUpdateImageMap, bool track, bool shiftPressed)
        {
            // Zoom reset stays disabled while the full range is shown.
            toolStripZoomButton.Enabled = winChartViewer1.ViewPortWidth < 1;
            resetZoomToolStripMenuItem.Enabled = winChartViewer1.ViewPortWidth < 1;

            try
            {
                double mStartTimeMs1 = winChartViewer1.ViewPortLeft * zoomlimit;
                DurationMs = winChartViewer1.ViewPortWidth * zoomlimit;
                StartTimeMs = winChartViewer1.ViewPortLeft * zoomlimit;

                if (shiftPressed)
                {
                    // Untracked calls in selection mode only redraw and rebuild the image map.
                    if (!track)
                    {
                        if (NeedUpdateChart)
                        {
                            vpc_chart_update();
                        }
                        if (NeedUpdateImageMap)
                        {
                            UpdateImageMap();
                        }
                        return;
                    }

                    double W1 = winChartViewer1.ViewPortWidth;

                    // The dragged range becomes a selection, the view itself is restored.
                    winChartViewer1.ViewPortLeft = savedViewPortLeft;
                    winChartViewer1.ViewPortWidth = savedViewPortWidth;

                    // Math.Round rounds halves to even, so together these checks drop drags wider
                    // than a quarter of the full range: 0.1 passes, 0.25 passes, 0.4 and 0.8
                    // return here.
                    if ((Math.Round(2.0 * W1) == 1))
                        return;
                    if ((Math.Round(W1) == 1))
                        return;
                    // The selection keeps the dragged start and duration, read before the view
                    // port was put back.
                    ChartPoint cb = new ChartPoint();
                    cb.myStartTime = mStartTimeMs1;
                    cb.myDuration = DurationMs;


                    Session.ViewItems.Add(cb);

                    // Cancelling the dialog takes the new selection out again and skips the
                    // redraw.
                    if (Session.ShowItemDialog(cb, new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY)) == DialogResult.Cancel)
                    {
                        Session.ViewItems.Remove(cb);
                        return;
                    }

                    // Reports the restored view port, flagged as a selection change, then redraws
                    // so the new selection appears.
                    EnqueueZoomJob(true);
                    UpdateMainChart(winChartViewer1);
                    return;
                }

                if (track)
                {
                    EnqueueZoomJob(false);
                }

                if (NeedUpdateChart)
                {
                    vpc_chart_update();
                }
                if (NeedUpdateImageMap)
                {
                    UpdateImageMap();
                }

                // Session receives the range in milliseconds after every non-selection change.
                Session.SetZoomRange(StartTimeMs, StartTimeMs + DurationMs);
            }

            catch
            {

            }
        }

        /// <summary>
        /// Converts the view port to a millisecond start and width and passes them to Session with
        /// the flag.
        /// </summary>
        private void EnqueueZoomJob(bool shiftPressed)
        {
            double left = winChartViewer1.ViewPortLeft * zoomlimit;
            double width = winChartViewer1.ViewPortWidth * zoomlimit;

            Session.SetChartRange(left, width, shiftPressed);
        }

        private void UpdateImageMap()
        {
            QueueImageMapUpdate(winChartViewer1);
        }

        /// <summary>
        /// The image map is built on a pool thread by BuildImageMap.
        /// </summary>
        private void QueueImageMapUpdate(WinChartViewer MyChartViewer)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(BuildImageMap));
        }

        /// <summary>
        /// Returns the factor to convert milliseconds to the unit of the time axis.
        /// </summary>
        private double DateScaleWidth()
        {
            // Example: a 90000 ms span gives 0.001, a 30000 ms span gives 1; AddUnitString uses
            // the same thresholds so the axis title unit matches.
            if (zoomlimit < 60000)
                return 1;
            else if (zoomlimit < 3600000)
                return 0.001;
            else
                return 1.0 / 60000;
        }

        private string AddUnitString(string title)
        {
            if (zoomlimit < 60000)
                return title + StringTable.ReadString(4779);
            else if (zoomlimit < 3600000)
                return title + StringTable.ReadString(4790);
            else
                return title + StringTable.ReadString(4799);
        }

        private bool IsCurrentObservationsLine(uint tid)
        {
            return Session.IsItemVisible(tid);
        }

        private void SetMsPerSecond(double value)
        {
            if (myMillisecondsPerSecond == value)
                return;

            myMillisecondsPerSecond = value;
        }

        /// <summary>
        /// Both hot-spot and plain mouse handlers record the right-click point, so it is set
        /// whether or not the press hit a hot spot.
        /// </summary>
        private void winChartViewer1_MouseDownHotSpot(object sender, WinHotSpotEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LastCursorDownPosition = e.Location;
            }
        }

        /// <summary>
        /// Attached to MouseClick in the constructor.
        /// </summary>
        private void winChartViewer1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point screenCursorPosition = Cursor.Position;
                LastCursorDownPosition = new Point(e.X, e.Y);
            }

            if (e.Button == MouseButtons.Left && zoomRTAButton.Checked)
            {
                // Maps the mouse onto the x axis: plot left 60, width 600, axis 2000 to 5000 and
                // PlotAreaMouseX 360 give 2000 + 300 / 600 * 3000 = 3500, which goes to
                // Session.SetScale.
                int mouseXInPlotArea = winChartViewer1.PlotAreaMouseX - canvasrect1.Left;

                // If mouse is outside plot area, return
                if (mouseXInPlotArea < 0)
                    return;

                XYChart c = winChartViewer1.Chart as XYChart;
                if (c == null)
                    return;

                double dataStart = c.xAxis().getMinValue() + mouseXInPlotArea / (double)canvasrect1.Width * (c.xAxis().getMaxValue() - c.xAxis().getMinValue());

                Session.SetScale(dataStart);
            }
        }

        /// <summary>
        /// Uses the hot spot under the last right-click; without one a message box is shown.
        /// </summary>
        private void fitSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Point cursor = LastCursorDownPosition;
            System.Collections.Hashtable hs = winChartViewer1.GetHotSpot(cursor.X, cursor.Y);
            if (hs == null)
            {
                DialogResult result = System.Windows.Forms.MessageBox.Show(StringTable.ReadString(4812), StringTable.ReadString(4851), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (hs.ContainsKey(StringTable.ReadString(4880)))
            {
                string text = hs[StringTable.ReadString(4880)] as string;
                text = text.Replace(StringTable.ReadString(1320), "");
                text = text.Trim();
                // long.Parse throws on text that is not a whole number, and nothing in this
                // handler catches it.
                long value = long.Parse(text);

                ArrayList all = new ArrayList(Session.ChartSettings.GetAllData().Keys);
                // Every thread gets SetEndOffset before SetStartOffset receives the parsed value;
                // fitSelectionMenuItem_Click does the same with the two calls swapped.
                foreach (UInt32 tid in all)
                {
                    Session.SetEndOffset(tid);
                }
                Session.SetStartOffset(value);

                vpc_chart_update();

                // -1 for both ends is passed after the offsets change.
                Session.SetZoomRange(-1, -1);
            }
        }

        private void fitSelectionMenuItem_Click(object sender, EventArgs e)
        {
            Point cursor = LastCursorDownPosition;
            System.Collections.Hashtable hs = winChartViewer1.GetHotSpot(cursor.X, cursor.Y);
            if (hs == null)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.ReadString(4812), StringTable.ReadString(4851), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (hs.ContainsKey(StringTable.ReadString(4880)))
            {
                string text = hs[StringTable.ReadString(4880)] as string;
                text = text.Replace(StringTable.ReadString(1320), "");
                text = text.Trim();
                long value = long.Parse(text);

                ArrayList all = new ArrayList(Session.ChartSettings.GetAllData().Keys);
                foreach (UInt32 tid in all)
                {
                    Session.SetStartOffset(tid);
                }
                Session.SetEndOffset(value);
                vpc_chart_update();

                Session.SetZoomRange(-1, -1);
            }
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Session.ExportView();
        }

        private void resetZoom_Click(object sender, EventArgs e)
        {
            Session.ResetZoom();
        }

        /// <summary>
        /// Switches to pointer mode and shows the full range on both axes.
        /// </summary>
        private void resetViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            zoomRTAButton_Click(null, null);
            winChartViewer1.ViewPortTop = 0;
            winChartViewer1.ViewPortHeight = 1;
            winChartViewer1.ViewPortLeft = 0;
            winChartViewer1.ViewPortWidth = 1;
            winChartViewer1.updateViewPort(true, true);
        }

        /// <summary>
        /// Opens the dialog for each selection under the mouse and stops at the first one not
        /// confirmed with OK; the chart is redrawn only if one was.
        /// </summary>
        private void editSelectionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool changed = false;
            List<ChartPoint> selections = GetSelectionsOnMouse();
            foreach (ChartPoint item in selections)
            {
                DialogResult dr = Session.ShowItemDialog(item, new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY));

                if (dr == DialogResult.OK)
                {
                    changed = true;
                }
                else
                {
                    break;
                }
            }

            if (changed)
            {
                vpc_chart_update();
                EnqueueZoomJob(true);
            }
        }

        /// <summary>
        /// Removes every selection under the mouse, then always redraws and reports the view port.
        /// </summary>
        private void deleteselectionsspm_Click(object sender, EventArgs e)
        {
            List<ChartPoint> selections = GetSelectionsOnMouse();
            foreach (ChartPoint item in selections)
            {
                bool succes = Session.ViewItems.Remove(item);
            }

            vpc_chart_update();
            EnqueueZoomJob(true);
        }

        private void deleteselectionsspAll_Click(object sender, EventArgs e)
        {
            Session.ViewItems.Clear();
            vpc_chart_update();
            EnqueueZoomJob(true);
        }

        /// <summary>
        /// The default file name is built from a fixed prefix and Session.ViewTitle without its
        /// extension; nothing is written when there is no chart.
        /// </summary>
        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog()
            {
                Filter = StringTable.ReadString(1336),
                Title = StringTable.ReadString(1443),
                FileName = StringTable.ReadString(1474) + Path.GetFileNameWithoutExtension(Session.ViewTitle),
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                BaseChart chart = winChartViewer1.Chart;
                if (chart != null)
                {
                    chart.makeChart(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Returns the selections whose start-to-end span contains the mouse position, ends
        /// included; an empty list when the mouse is left of the plot.
        /// </summary>
        private List<ChartPoint> GetSelectionsOnMouse()
        {
            List<ChartPoint> selections = new List<ChartPoint>();

            int mouseXInPlotArea = winChartViewer1.PlotAreaMouseX - canvasrect1.Left;

            // If mouse is outside plot area, return
            if (mouseXInPlotArea < 0)
                return selections;

            XYChart c = winChartViewer1.Chart as XYChart;

            double dataStart = c.xAxis().getMinValue() + mouseXInPlotArea / (double)canvasrect1.Width * (c.xAxis().getMaxValue() - c.xAxis().getMinValue());

            foreach (ChartPoint item in Session.ViewItems)
            {
                if (item.myStartTime <= dataStart && dataStart <= item.myStartTime + item.myDuration)
                {
                    selections.Add(item);
                }
            }
            return selections;
        }

        /// <summary>
        /// Remember the current view port when the range selection mode is active.
        /// </summary>
        private void StoreViewPort(object sender, EventArgs e)
        {
            // Only in selection mode: the current view port is saved for restoring after the drag,
            // and dragging is set to draw a zoom rectangle whose view-port change then becomes the
            // selection.
            if (selectRangeButton.Checked)
            {
                savedViewPortLeft = winChartViewer1.ViewPortLeft;
                savedViewPortWidth = winChartViewer1.ViewPortWidth;
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomIn;
            }
        }

        private void winChartViewer1_ClickHotSpot(object sender, WinHotSpotEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LastCursorDownPosition = e.Location;
            }
        }

        private void winChartViewer1_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                QueueImageMapUpdate(winChartViewer1);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Selection mode has no branch here, so StoreViewPort sets its mouse usage afterwards.
        /// </summary>
        private void UpdateMouseUsage()
        {
            if (zoomOutButton.Checked)
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomOut;
            if (zoomRTAButton.Checked)
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ScrollOnDrag;
            if (zoomInButton.Checked)
            {
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomIn;
                winChartViewer1.ZoomDirection = ChartDirector.WinChartDirection.Horizontal;
                winChartViewer1.ScrollDirection = ChartDirector.WinChartDirection.Horizontal;
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Session.RefreshView();
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Session.ClearView();
        }

        /// <summary>
        /// The four mode buttons are kept mutually exclusive by setting all their check marks in
        /// each handler.
        /// </summary>
        private void zoomRTAButton_Click(object sender, EventArgs e)
        {
            zoomRTAButton.Checked = true;
            zoomInButton.Checked = false;
            zoomOutButton.Checked = false;
            selectRangeButton.Checked = false;
            UpdateMouseUsage();
        }

        private void zoomInButton_Click(object sender, EventArgs e)
        {
            zoomRTAButton.Checked = false;
            zoomInButton.Checked = true;
            zoomOutButton.Checked = false;
            selectRangeButton.Checked = false;
            UpdateMouseUsage();
        }

        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            zoomRTAButton.Checked = false;
            zoomInButton.Checked = false;
            zoomOutButton.Checked = true;
            selectRangeButton.Checked = false;
            UpdateMouseUsage();
        }

        private void selectRangeButton_Click(object sender, EventArgs e)
        {
            zoomRTAButton.Checked = false;
            zoomInButton.Checked = false;
            zoomOutButton.Checked = false;
            selectRangeButton.Checked = true;
            UpdateMouseUsage();
            StoreViewPort(sender, e);
        }

        private void toolStripSaveForPresentation_Click(object sender, EventArgs e)
        {
            saveImageToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// CheckOnClick has already flipped the button before Click runs, so the redraw sees the
        /// new state.
        /// </summary>
        private void showMarkersButton_Click(object sender, EventArgs e)
        {
            UpdateMainChart(winChartViewer1);
        }

        private void showLegendButton_Click(object sender, EventArgs e)
        {
            UpdateMainChart(winChartViewer1);
        }

        private void defaultLabelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void showLabelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataSource.SetShowLabels(true);
        }

        /// <summary>
        /// This item has no CheckOnClick, so the handler flips the mark itself before redrawing.
        /// </summary>
        private void show3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            show3DToolStripMenuItem.Checked = !show3DToolStripMenuItem.Checked;
            Clear();
        }

        /// <summary>
        /// DataSource is cleared only after the base class has disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {

                components.Dispose();
            }
            base.Dispose(disposing);
            DataSource = null;
        }

        /// <summary>
        /// Designer layout; the HorizontalVertical zoom and scroll directions set here are replaced
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimelineControl));
            this.scrollpanel = new System.Windows.Forms.Panel();
            this.vpc_chart = new ChartDirector.WinViewPortControl(this.components);
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.trackRightClickMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.seThreadsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultLabelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showLabelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.show3DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.fitCustomMarkerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fitSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.resetZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.selectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSelectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSelectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteAllSelectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scrollmessage = new System.Windows.Forms.Label();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.zoomRTAButton = new System.Windows.Forms.ToolStripButton();
            this.zoomInButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripZoomButton = new System.Windows.Forms.ToolStripButton();
            this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.selectRangeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSaveForPresentation = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton13 = new System.Windows.Forms.ToolStripSeparator();
            this.showMarkersButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton30 = new System.Windows.Forms.ToolStripSeparator();
            this.showLegendButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton31 = new System.Windows.Forms.ToolStripSeparator();
            this.intervalLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripMessage = new System.Windows.Forms.ToolStripComboBox();
            this.scrollpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vpc_chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            this.trackRightClickMenu.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // scrollpanel
            // 
            this.scrollpanel.AutoScroll = true;
            this.scrollpanel.AutoSize = true;
            this.scrollpanel.Controls.Add(this.vpc_chart);
            this.scrollpanel.Controls.Add(this.winChartViewer1);
            this.scrollpanel.Controls.Add(this.scrollmessage);
            this.scrollpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollpanel.Location = new System.Drawing.Point(0, 0);
            this.scrollpanel.Name = StringTable.ReadString(4916);
            this.scrollpanel.Size = new System.Drawing.Size(645, 447);
            this.scrollpanel.TabIndex = 24;
            // 
            // vpc_chart
            // 
            this.vpc_chart.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.vpc_chart.Location = new System.Drawing.Point(2, 391);
            this.vpc_chart.Name = StringTable.ReadString(4931);
            this.vpc_chart.Size = new System.Drawing.Size(646, 52);
            this.vpc_chart.TabIndex = 25;
            this.vpc_chart.TabStop = false;
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.ContextMenuStrip = this.trackRightClickMenu;
            this.winChartViewer1.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.winChartViewer1.Location = new System.Drawing.Point(2, 0);
            this.winChartViewer1.Name = StringTable.ReadString(4970);
            this.winChartViewer1.ScrollDirection = ChartDirector.WinChartDirection.HorizontalVertical;
            this.winChartViewer1.Size = new System.Drawing.Size(640, 387);
            this.winChartViewer1.TabIndex = 23;
            this.winChartViewer1.TabStop = false;
            this.winChartViewer1.ZoomDirection = ChartDirector.WinChartDirection.HorizontalVertical;
            // 
            // trackRightClickMenu
            // 
            this.trackRightClickMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.seThreadsToolStripMenuItem,
            this.labelsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.show3DToolStripMenuItem,
            this.toolStripMenuItem1,
            this.fitCustomMarkerToolStripMenuItem,
            this.fitSelectionToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripMenuItem3,
            this.clearToolStripMenuItem,
            this.toolStripMenuItem6,
            this.resetZoomToolStripMenuItem,
            this.resetViewToolStripMenuItem,
            this.toolStripMenuItem11,
            this.selectionsToolStripMenuItem,
            this.toolStripMenuItem5,
            this.saveImageToolStripMenuItem});
            this.trackRightClickMenu.Name = StringTable.ReadString(1767);
            this.trackRightClickMenu.Size = new System.Drawing.Size(191, 326);
            this.trackRightClickMenu.Opening += new System.ComponentModel.CancelEventHandler(this.trackRightClickMenu_Opening);
            // 
            // seThreadsToolStripMenuItem
            // 
            this.seThreadsToolStripMenuItem.Name = StringTable.ReadString(1802);
            this.seThreadsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.seThreadsToolStripMenuItem.Text = StringTable.ReadString(1869);
            // 
            // labelsToolStripMenuItem
            // 
            this.labelsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultLabelsToolStripMenuItem,
            this.showLabelsToolStripMenuItem});
            this.labelsToolStripMenuItem.Name = StringTable.ReadString(1880);
            this.labelsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.labelsToolStripMenuItem.Text = StringTable.ReadString(1933);
            // 
            // defaultLabelsToolStripMenuItem
            // 
            this.defaultLabelsToolStripMenuItem.Checked = true;
            this.defaultLabelsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultLabelsToolStripMenuItem.Name = StringTable.ReadString(1954);
            this.defaultLabelsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.defaultLabelsToolStripMenuItem.Text = StringTable.ReadString(2001);
            this.defaultLabelsToolStripMenuItem.Click += new System.EventHandler(this.defaultLabelsToolStripMenuItem_Click);
            // 
            // showLabelsToolStripMenuItem
            // 
            this.showLabelsToolStripMenuItem.Name = StringTable.ReadString(2014);
            this.showLabelsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.showLabelsToolStripMenuItem.Text = StringTable.ReadString(2065);
            this.showLabelsToolStripMenuItem.Click += new System.EventHandler(this.showLabelsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = StringTable.ReadString(2082);
            this.toolStripMenuItem2.Size = new System.Drawing.Size(187, 6);
            // 
            // show3DToolStripMenuItem
            // 
            this.show3DToolStripMenuItem.Checked = true;
            this.show3DToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.show3DToolStripMenuItem.Name = StringTable.ReadString(4363);
            this.show3DToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.show3DToolStripMenuItem.Text = StringTable.ReadString(4422);
            this.show3DToolStripMenuItem.Click += new System.EventHandler(this.show3DToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = StringTable.ReadString(5003);
            this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 6);
            // 
            // fitCustomMarkerToolStripMenuItem
            // 
            this.fitCustomMarkerToolStripMenuItem.Name = StringTable.ReadString(2119);
            this.fitCustomMarkerToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fitCustomMarkerToolStripMenuItem.Text = StringTable.ReadString(2170);
            this.fitCustomMarkerToolStripMenuItem.Click += new System.EventHandler(this.fitSelectionMenuItem_Click);
            // 
            // fitSelectionToolStripMenuItem
            // 
            this.fitSelectionToolStripMenuItem.Name = StringTable.ReadString(2199);
            this.fitSelectionToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fitSelectionToolStripMenuItem.Text = StringTable.ReadString(2250);
            this.fitSelectionToolStripMenuItem.Click += new System.EventHandler(this.fitSelectionToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = StringTable.ReadString(2279);
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.refreshToolStripMenuItem.Text = StringTable.ReadString(2346);
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = StringTable.ReadString(2389);
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.exportToolStripMenuItem.Text = StringTable.ReadString(2450);
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = StringTable.ReadString(2475);
            this.toolStripMenuItem3.Size = new System.Drawing.Size(187, 6);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = StringTable.ReadString(2514);
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.clearToolStripMenuItem.Text = StringTable.ReadString(5042);
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = StringTable.ReadString(2632);
            this.toolStripMenuItem6.Size = new System.Drawing.Size(187, 6);
            // 
            // resetZoomToolStripMenuItem
            // 
            this.resetZoomToolStripMenuItem.Name = StringTable.ReadString(2669);
            this.resetZoomToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.resetZoomToolStripMenuItem.Text = StringTable.ReadString(2738);
            this.resetZoomToolStripMenuItem.Click += new System.EventHandler(this.resetZoom_Click);
            // 
            // resetViewToolStripMenuItem
            // 
            this.resetViewToolStripMenuItem.Name = StringTable.ReadString(2781);
            this.resetViewToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.resetViewToolStripMenuItem.Text = StringTable.ReadString(2836);
            this.resetViewToolStripMenuItem.Click += new System.EventHandler(this.resetViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = StringTable.ReadString(2857);
            this.toolStripMenuItem11.Size = new System.Drawing.Size(187, 6);
            // 
            // selectionsToolStripMenuItem
            // 
            this.selectionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSelectionsToolStripMenuItem,
            this.deleteSelectionsToolStripMenuItem,
            this.toolStripMenuItem4,
            this.deleteAllSelectionsToolStripMenuItem});
            this.selectionsToolStripMenuItem.Name = StringTable.ReadString(2896);
            this.selectionsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.selectionsToolStripMenuItem.Text = StringTable.ReadString(2949);
            // 
            // editSelectionsToolStripMenuItem
            // 
            this.editSelectionsToolStripMenuItem.Name = StringTable.ReadString(2978);
            this.editSelectionsToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.editSelectionsToolStripMenuItem.Text = StringTable.ReadString(3039);
            this.editSelectionsToolStripMenuItem.Click += new System.EventHandler(this.editSelectionsToolStripMenuItem_Click);
            // 
            // deleteSelectionsToolStripMenuItem
            // 
            this.deleteSelectionsToolStripMenuItem.Name = StringTable.ReadString(3058);
            this.deleteSelectionsToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.deleteSelectionsToolStripMenuItem.Text = StringTable.ReadString(3115);
            this.deleteSelectionsToolStripMenuItem.Click += new System.EventHandler(this.deleteselectionsspm_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = StringTable.ReadString(3138);
            this.toolStripMenuItem4.Size = new System.Drawing.Size(150, 6);
            // 
            // deleteAllSelectionsToolStripMenuItem
            // 
            this.deleteAllSelectionsToolStripMenuItem.Name = StringTable.ReadString(3177);
            this.deleteAllSelectionsToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.deleteAllSelectionsToolStripMenuItem.Text = StringTable.ReadString(3240);
            this.deleteAllSelectionsToolStripMenuItem.Click += new System.EventHandler(this.deleteselectionsspAll_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = StringTable.ReadString(3271);
            this.toolStripMenuItem5.Size = new System.Drawing.Size(187, 6);
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = StringTable.ReadString(3312);
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.saveImageToolStripMenuItem.Text = StringTable.ReadString(3367);
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // scrollmessage
            // 
            this.scrollmessage.AutoSize = true;
            this.scrollmessage.Font = new System.Drawing.Font(StringTable.ReadString(148), 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scrollmessage.Location = new System.Drawing.Point(60, 51);
            this.scrollmessage.Name = StringTable.ReadString(5083);
            this.scrollmessage.Size = new System.Drawing.Size(294, 33);
            this.scrollmessage.TabIndex = 24;
            this.scrollmessage.Text = StringTable.ReadString(5124);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.scrollpanel);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(645, 447);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(3, 3);
            this.toolStripContainer1.Name = StringTable.ReadString(3388);
            this.toolStripContainer1.Size = new System.Drawing.Size(645, 472);
            this.toolStripContainer1.TabIndex = 39;
            this.toolStripContainer1.Text = StringTable.ReadString(3388);
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomRTAButton,
            this.zoomInButton,
            this.toolStripZoomButton,
            this.zoomOutButton,
            this.selectRangeButton,
            this.toolStripButton4,
            this.toolStripSaveForPresentation,
            this.toolStripButton13,
            this.showMarkersButton,
            this.toolStripButton30,
            this.showLegendButton,
            this.toolStripButton31,
            this.intervalLabel,
            this.toolStripMessage});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = StringTable.ReadString(3427);
            this.toolStrip1.Size = new System.Drawing.Size(483, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // zoomRTAButton
            // 
            this.zoomRTAButton.Checked = true;
            this.zoomRTAButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.zoomRTAButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomRTAButton.Image = Icons.pointer;
            this.zoomRTAButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomRTAButton.Name = StringTable.ReadString(3448);
            this.zoomRTAButton.Size = new System.Drawing.Size(23, 22);
            this.zoomRTAButton.Text = StringTable.ReadString(3469);
            this.zoomRTAButton.Click += new System.EventHandler(this.zoomRTAButton_Click);
            // 
            // zoomInButton
            // 
            this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomInButton.Image = Icons.RTA_4_6_Zoomin;
            this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomInButton.Name = StringTable.ReadString(3484);
            this.zoomInButton.Size = new System.Drawing.Size(23, 22);
            this.zoomInButton.Text = StringTable.ReadString(3503);
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
            // 
            // toolStripZoomButton
            // 
            this.toolStripZoomButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomButton.Enabled = false;
            this.toolStripZoomButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(3518))));
            this.toolStripZoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomButton.Name = StringTable.ReadString(3593);
            this.toolStripZoomButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripZoomButton.Text = StringTable.ReadString(3656);
            this.toolStripZoomButton.Click += new System.EventHandler(this.resetZoom_Click);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomOutButton.Image = Icons.RTA_4_6_Zoomout;
            this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomOutButton.Name = StringTable.ReadString(3705);
            this.zoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.zoomOutButton.Text = StringTable.ReadString(3726);
            this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
            // 
            // selectRangeButton
            // 
            this.selectRangeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.selectRangeButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(3743))));
            this.selectRangeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectRangeButton.Name = StringTable.ReadString(3802);
            this.selectRangeButton.Size = new System.Drawing.Size(23, 22);
            this.selectRangeButton.Text = StringTable.ReadString(3849);
            this.selectRangeButton.ToolTipText = StringTable.ReadString(3864);
            this.selectRangeButton.Click += new System.EventHandler(this.selectRangeButton_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Name = StringTable.ReadString(3913);
            this.toolStripButton4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSaveForPresentation
            // 
            this.toolStripSaveForPresentation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSaveForPresentation.Image = Icons.SaveToDisk;
            this.toolStripSaveForPresentation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSaveForPresentation.Name = StringTable.ReadString(5165);
            this.toolStripSaveForPresentation.Size = new System.Drawing.Size(23, 22);
            this.toolStripSaveForPresentation.Text = StringTable.ReadString(3979);
            this.toolStripSaveForPresentation.Click += new System.EventHandler(this.toolStripSaveForPresentation_Click);
            // 
            // toolStripButton13
            // 
            this.toolStripButton13.Name = StringTable.ReadString(4004);
            this.toolStripButton13.Size = new System.Drawing.Size(6, 25);
            // 
            // showMarkersButton
            // 
            this.showMarkersButton.CheckOnClick = true;
            this.showMarkersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.showMarkersButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(4043))));
            this.showMarkersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showMarkersButton.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.showMarkersButton.Name = StringTable.ReadString(4110);
            this.showMarkersButton.Size = new System.Drawing.Size(96, 22);
            this.showMarkersButton.Text = StringTable.ReadString(4165);
            this.showMarkersButton.Click += new System.EventHandler(this.showMarkersButton_Click);
            // 
            // toolStripButton30
            // 
            this.toolStripButton30.Name = StringTable.ReadString(4194);
            this.toolStripButton30.Size = new System.Drawing.Size(6, 25);
            // 
            // showLegendButton
            // 
            this.showLegendButton.CheckOnClick = true;
            this.showLegendButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.showLegendButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.ReadString(5190))));
            this.showLegendButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showLegendButton.Name = StringTable.ReadString(5253);
            this.showLegendButton.Size = new System.Drawing.Size(82, 22);
            this.showLegendButton.Text = StringTable.ReadString(5304);
            this.showLegendButton.Click += new System.EventHandler(this.showLegendButton_Click);
            // 
            // toolStripButton31
            // 
            this.toolStripButton31.Name = StringTable.ReadString(5327);
            this.toolStripButton31.Size = new System.Drawing.Size(6, 25);
            // 
            // intervalLabel
            // 
            this.intervalLabel.Name = StringTable.ReadString(4233);
            this.intervalLabel.Size = new System.Drawing.Size(55, 22);
            this.intervalLabel.Text = StringTable.ReadString(4266);
            // 
            // toolStripMessage
            // 
            this.toolStripMessage.Items.AddRange(new object[] {
            StringTable.ReadString(4285),
            StringTable.ReadString(4288),
            StringTable.ReadString(4295),
            StringTable.ReadString(4302),
            StringTable.ReadString(4311)});
            this.toolStripMessage.Name = StringTable.ReadString(4320);
            this.toolStripMessage.Size = new System.Drawing.Size(75, 25);
            // 
            // TimelineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = StringTable.ReadString(5366);
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(651, 478);
            this.scrollpanel.ResumeLayout(false);
            this.scrollpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vpc_chart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            this.trackRightClickMenu.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion pointing

        #endregion Form Code

        /// <summary>
        /// Selection of this timeline item is the control's Visible flag.
        /// </summary>
        bool ITimelineItem.IsSelected
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #region Multithread

        /// <summary>
        /// Called through Invoke from SetSamples so the viewer update runs on the UI thread.
        /// </summary>
        private void winChartViewer1_UpdateViewPort(object sender, EventArgs e)
        {
            winChartViewer1.updateViewPort(true, true);
        }

        /// <summary>
        /// Pool-thread callback queued by Expand; state is ignored.
        /// </summary>
        private void vpc_chartMainChart_ProcessWinChartGraphics_Thread(object state)
        {
            Action<object> myAction = delegate (object s)
            {
                UpdateMainChart(winChartViewer1);
            };
            TextMatcher.PerformActionSafely(this, myAction, Array.Empty<object>());
        }

        /// <summary>
        /// Builds the hot-spot map only when the viewer has a chart and no map yet, so an existing
        /// map is kept. The current culture's group and decimal separators are put into the format
        /// text; exceptions are swallowed.
        /// </summary>
        private void BuildImageMap(object state)
        {
            if (winChartViewer1.ImageMap == null && winChartViewer1.Chart != null)
            {
                try
                {
                    string numberGroupSeperator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                    string numberDecimalSeperator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    string thousandNumberSeperator = StringTable.ReadString(5403) + numberGroupSeperator + numberDecimalSeperator;

                    winChartViewer1.ImageMap = winChartViewer1.Chart.getHTMLImageMap(StringTable.ReadString(5408),
                        "",
                        StringTable.ReadString(5427)
                        + thousandNumberSeperator
                        + StringTable.ReadString(5486)
                        + thousandNumberSeperator
                        + StringTable.ReadString(5523));
                }

                catch
                {

                }
            }
        }

        #endregion Multithread

        #region Tooltip

        /// <summary>
        /// Must be called by the owner for tooltips to work, since it attaches the mouse-move
        /// handler and creates myTooltip.
        /// </summary>
        public void InitializeTooltip()
        {
            this.winChartViewer1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);

            myTooltip = new ToolTip();
            // Zero delays and owner drawing; the 500 ms wait comes from myTooltipTimer instead.
            myTooltip.AutoPopDelay = 0;
            myTooltip.InitialDelay = 0;
            myTooltip.ReshowDelay = 0;
            myTooltip.OwnerDraw = true;
            // Force the ToolTip text to be displayed whether or not the form is active.
            myTooltip.ShowAlways = true;
            myTooltip.Popup += new System.Windows.Forms.PopupEventHandler(this.TooltipPopup);
            myTooltip.Draw += new DrawToolTipEventHandler(this.TooltipDraw);
        }

        /// <summary>
        /// Restarts a 500 ms timer on each real movement, so the tooltip appears only once the
        /// mouse has stopped.
        /// </summary>
        private void OnMouseMove(Object sender, EventArgs e)
        {
            if (System.Windows.Forms.Cursor.Position == mousePointOld)
                return;

            mousePointOld = System.Windows.Forms.Cursor.Position;

            if (myTooltipTimer != null)
            {
                myTooltipTimer.Tick -= OnMouseMoveSTOP;
                myTooltipTimer.Stop();
                myTooltipTimer.Dispose();
            }

            myTooltipTimer = new System.Windows.Forms.Timer()
            {
                Interval = 500,
                Enabled = true,
            };
            myTooltipTimer.Tick += new EventHandler(OnMouseMoveSTOP);
            myTooltipTimer.Start();
        }

        /// <summary>
        /// One-shot: the timer is disposed first, then the tooltip is shown at the top of the
        /// viewer at the mouse x for 2000 ms.
        /// </summary>
        private void OnMouseMoveSTOP(Object sender, EventArgs e)
        {
            try
            {
                if (myTooltipTimer != null)
                {
                    myTooltipTimer.Tick -= OnMouseMoveSTOP;
                    myTooltipTimer.Stop();
                    myTooltipTimer.Dispose();
                    myTooltipTimer = null;
                }

                myTooltip.Hide(this.winChartViewer1);

                Point MouseLocation = this.winChartViewer1.PointToClient(System.Windows.Forms.Cursor.Position);

                myTooltip.Show(GetToolTipTextOnLocation(MouseLocation), this.winChartViewer1, new System.Drawing.Point(MouseLocation.X, 0), 2000);
            }

            catch (Exception)
            { }
        }

        /// <summary>
        /// Draws the same text and font that TooltipPopup measured, so the text fits the box.
        /// </summary>
        private void TooltipDraw(Object sender, DrawToolTipEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
            e.DrawBorder();
            using (StringFormat sf = new StringFormat())
            {

                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                String text = GetToolTipTextOnLocation(this.winChartViewer1.PointToClient(System.Windows.Forms.Cursor.Position));
                using (Font myFont = new Font(StringTable.ReadString(4903), 9f))
                    e.Graphics.DrawString(text, myFont,
                    SystemBrushes.InfoText, e.Bounds, sf);
            }
        }

        /// <summary>
        /// Computes the size for the text at the current cursor, using the same font as
        /// TooltipDraw.
        /// </summary>
        private void TooltipPopup(Object sender, PopupEventArgs e)
        {
            String text = GetToolTipTextOnLocation(this.winChartViewer1.PointToClient(System.Windows.Forms.Cursor.Position));
            using (Font myFont = new Font(StringTable.ReadString(4903), 9f))
                e.ToolTipSize = TextRenderer.MeasureText(text, myFont);
        }

        /// <summary>
        /// Lists one line per selection containing the mouse's x value, using the same mapping as
        /// the left-click handler; empty outside the plot, null on any exception.
        /// </summary>
        private string GetToolTipTextOnLocation(Point cc)
        {
            try
            {
                int mouseXInPlotArea = winChartViewer1.PlotAreaMouseX - canvasrect1.Left;

                // If mouse is outside plot area, there is no text
                if (mouseXInPlotArea < 0)
                {
                    return string.Empty;
                }

                XYChart c = winChartViewer1.Chart as XYChart;

                double dataStart = c.xAxis().getMinValue() + mouseXInPlotArea / (double)canvasrect1.Width * (c.xAxis().getMaxValue() - c.xAxis().getMinValue());
                double dataX = dataStart;

                var sbc = new StringBuilder();
                foreach (ChartPoint item in Session.ViewItems)
                {
                    if (item.myStartTime <= dataX && dataX <= item.myStartTime + item.myDuration)
                    {
                        sbc.AppendLine(item.Text);
                    }
                }
                return sbc.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Thread menu

        /// <summary>
        /// Rebuilds the thread submenu from the toolbar combo box each time the menu opens and
        /// checks the entry at its SelectedIndex; every item must be a TracePathItem.
        /// </summary>
        private void trackRightClickMenu_Opening(object sender, CancelEventArgs e)
        {
            ToolStripComboBox res = DataSource.ToolbarComboBox;

            seThreadsToolStripMenuItem.DropDownItems.Clear();
            int p = 0;
            foreach (var a in res.Items)
            {
                var x = (TracePathItem)a;
                ToolStripMenuItem mi = new ToolStripMenuItem(x.ShortPath)
                {
                    Tag = x,
                };
                int z = seThreadsToolStripMenuItem.DropDownItems.Add(mi);
                mi.Click += new EventHandler(seThreadSelect);
                if (p == res.SelectedIndex)
                {
                    mi.Checked = true;
                }
                p++;
            }
        }

        /// <summary>
        /// Called when the user selects an entry from the list so that it becomes
        /// the selected entry of the toolbar list and the view is reset.
        /// </summary>
        private void seThreadSelect(object sender, EventArgs e)
        {
            // Finds the clicked entry in the combo box by reference through the menu item's Tag,
            // selects it there and then resets the view.
            ToolStripMenuItem ms = sender as ToolStripMenuItem;
            ResetSeToggles(ms);
            ToolStripComboBox res = DataSource.ToolbarComboBox;
            int z = 0;
            foreach (var a in res.Items)
            {
                var res55 = (TracePathItem)a;
                if ((object)res55 == ms.Tag)
                {
                    break;
                }
                z++;
            }
            res.SelectedIndex = z;
            resetViewToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Uncheck all entries and check the selected one.
        /// </summary>
        private void ResetSeToggles(ToolStripMenuItem selected)
        {
            // All entries are menu items, because the submenu is only filled with
            // ToolStripMenuItem objects; the chosen entry's Tag is remembered on the submenu.
            foreach (ToolStripMenuItem toi in seThreadsToolStripMenuItem.DropDownItems)
            {
                toi.Checked = false;
            }

            if (selected != null)
            {
                selected.Checked = true;
                seThreadsToolStripMenuItem.Tag = selected.Tag;
            }
        }

        #endregion
    }
}
