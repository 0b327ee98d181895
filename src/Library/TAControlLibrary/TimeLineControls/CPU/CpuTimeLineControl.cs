/*
 * Draws a CPU-usage timeline for a set of threads as a stacked area chart, plus a small overview
 * strip under it that shows the summed usage and acts as a scrollbar for the main chart. Sample
 * timestamps (fullRange) and per-thread value arrays (ThreadSeries2Values) are held index for
 * index; updateChart cuts both to the visible window, thins them to about one point per two
 * pixels, and passes them to drawTimelineDotsDurationView, which builds the ChartDirector chart
 * and hands it to the viewer on the UI thread. Viewport changes from zooming, scrolling or callers
 * all go through handleViewPortChange, which stores StartTimeMs and DurationMs, redraws, and
 * reports the range back through ICpuUsageContext. The context also owns the thread filter, the
 * comment ranges and the selected profile, so Context must be set before any drawing or menu
 * handler runs. Resizes and mouse moves are debounced with short WinForms timers before layout or
 * tooltips run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using System.Threading;
using ChartDirector;
using Pelreza.Common;
using Localization;

namespace TAControlLibrary.TimeLineControls.CPU
{
    public partial class CpuTimeLineControl : UserControl, ICpuTimelineProviderControl
    {
        /// <summary>
        /// Shared context that supplies thread filtering, comment ranges, absolute start time and
        /// profile selection; nearly every handler dereferences it without a null check.
        /// </summary>
        ICpuUsageContext mContext;
        double headerTimeValue;
        /// <summary>
        /// Usable plot width in pixels, derived from the panel width in SizeTimeEllapsed; also sets
        /// the thinning rate for the series.
        /// </summary>
        int contentsize_x;
        /// <summary>
        /// Usable plot height in pixels, derived in SizeTimeEllapsed; the legend is only drawn when
        /// this exceeds 180.
        /// </summary>
        int contentsize_y;
        /// <summary>
        /// Total span of the trace in ms. ChartDirector viewport fractions are turned into ms by
        /// multiplying by this value and back by dividing by it.
        /// </summary>
        double fDateRange;
        bool timeLineShown;
        /// <summary>
        /// Pixel rectangle of the main plot area, rewritten on every draw; mouse handlers use its
        /// Left and Width to turn a mouse X into a time.
        /// </summary>
        Rectangle plotArea;
        /// <summary>
        /// Sorted sample timestamps in ms; Array.BinarySearch in updateChart depends on the
        /// ascending order, and each thread array in ThreadSeries2Values is read with the same
        /// indices.
        /// </summary>
        double[] fullRange;
        double viewportSpan;
        /// <summary>
        /// Hold the y-axis minimum and maximum from the last horizontal-only layout; used to map a
        /// vertical viewport to a y range.
        /// </summary>
        double pluginthreadPlotAreaLeft;
        double pluginthreadPlotAreaRight;
        Point lastCursorDownPosition;
        /// <summary>
        /// Viewport left and width saved when select-zoom is chosen, so the view can be restored
        /// after the dragged range has been turned into a comment.
        /// </summary>
        double viewportLeftTest;
        double viewportWidthTest;
        /// <summary>
        /// Maps a thread id to its CPU-usage values, one value per entry of fullRange.
        /// </summary>
        Dictionary<uint, double[]> threadSeries2Values;
        System.Windows.Forms.ToolTip toolTipForPluginThreads;
        System.Windows.Forms.Timer timerForToolTip;
        Point lastToolTipMousePosition;
        /// <summary>
        /// Sampling interval taken from the combo box; it is added to the last timestamp so the
        /// final sample keeps its width on the x axis.
        /// </summary>
        double mCIV;
        Image imageByContext;
        /// <summary>
        /// Debounce timer for resizes; replaced on each size change and set to null once it fires.
        /// </summary>
        System.Windows.Forms.Timer timerForTimelineSezing = new System.Windows.Forms.Timer();
        /// <summary>
        /// Smallest viewport width in ms; InitializeTimeLineView turns it into the viewer's
        /// ZoomInWidthLimit fraction.
        /// </summary>
        double widthlimit = 1.0;	// in ms
        /// <summary>
        /// Used as the axis line width and as the pixel step per aggregated point: a plot of
        /// contentsize_x pixels gets about contentsize_x / 2 points.
        /// </summary>
        readonly int bordersize = 2;
        double startTimeMs = -1;
        double durationMs = -1;

        /// <summary>
        /// Keeps the colour given to each thread id the first time it is drawn, so a thread keeps
        /// its colour across redraws and zoom changes.
        /// </summary>
        Dictionary<long, int> mThreadNameColorDic = new Dictionary<long, int>();


        public CpuTimeLineControl()
        {
            // The designer layout has to exist before the handlers below can be attached to its
            // controls.
            InitializeComponent();

            this.panel1.SizeChanged += new EventHandler(panel1_SizeChanged);
            this.comboBox1.Validated += new EventHandler(comboBox1_Validated);
            // Leave is routed to the same handler, so the interval is applied when focus leaves
            // the box as well as after validation.
            this.comboBox1.Leave += new EventHandler(comboBox1_Validated);

            winChartViewer1.MouseDownHotSpot += new WinHotSpotEventHandler(chartViewer1_MouseDownHotSpot);
            winChartViewer1.MouseClick += new MouseEventHandler(winChartViewer1_MouseClick);
            winChartViewer1.ViewPortChanged += new WinViewPortEventHandler(winChartViewer1_ViewPortChanged);
            winChartViewer1.ClickHotSpot += new WinHotSpotEventHandler(chartViewer1_ClickHotSpot);
            winChartViewer1.MouseEnter += new EventHandler(winChartViewer1_MouseEnter);
            winChartViewer1.SizeChanged += new EventHandler(winChartViewer1_SizeChanged);
            // These override the HorizontalVertical directions set by the designer, so zooming and
            // scrolling start out horizontal only.
            winChartViewer1.ZoomDirection = WinChartDirection.Horizontal;
            winChartViewer1.ScrollDirection = WinChartDirection.Horizontal;
        }

        /// <summary>
        /// Set by the right-click handlers and read by the include and exclude thread menu items to
        /// find the hotspot under the click.
        /// </summary>
        Point LastCursorDownPosition
        {
            get
            {
                return lastCursorDownPosition;
            }
            set
            {
                lastCursorDownPosition = value;
            }
        }

        /// <summary>
        /// Parses the combo box text as a number and passes it to the context as the new interval;
        /// text that does not parse, or any error from the context, is swallowed and nothing
        /// changes.
        /// </summary>
        void comboBox1_Validated(object sender, EventArgs e)
        {
            try
            {
                double civ = double.Parse(comboBox1.Text);
                mContext.ChangeCIV(civ);
            }
            catch { }
        }

        void winChartViewer1_SizeChanged(object sender, EventArgs e)
        {
        }

        #region Properties
        public double FromMs
        {
            get
            {
                GetOffsetOfTheTimeLine();
                return 0;
            }
        }

        public double TillMs
        {
            get
            {
                return FromMs + DurationMs;
            }
        }

        public double DateRange
        {
            get
            {
                return fDateRange;
            }
            set
            {
                fDateRange = value;
            }
        }

        public double Civ
        {
            get
            {
                return mCIV;
            }
            set
            {
                mCIV = value;
                // Writing the text back keeps the toolbar combo box in step when the interval is
                // set in code.
                this.comboBox1.Text = mCIV.ToString();
            }
        }

        /// <summary>
        /// Timeline start in ms.
        /// </summary>
        public double StartTimeMs
        {
            get { return startTimeMs; }
            set { startTimeMs = value; }
        }

        /// <summary>
        /// Timeline duration in ms.
        /// </summary>
        public double DurationMs
        {
            get { return durationMs; }
            set { durationMs = value; }
        }

        public Dictionary<uint, double[]> ThreadSeries2Values
        {
            get { return threadSeries2Values; }
            set { threadSeries2Values = value; }
        }

        public ICpuUsageContext Context
        {
            get { return mContext; }
            set { mContext = value; }
        }


        /// <summary>
        /// The legend is shown only when the toolbar button is checked and the plot is taller than
        /// 180 pixels; smaller plots always draw without it.
        /// </summary>
        public bool ShowLegend
        {
            get
            {
                if (contentsize_y > 180)
                {
                    return this.toolStripButtonShowLegend.Checked;
                }
                return false;
            }
        }

        public bool CommentsVisible
        {
            get
            {
                return this.showCommentsToolStripMenuItem.Checked;
            }
        }

        bool ICpuTimelineProviderControl.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        #endregion

        #region Public Methods

        public void Focus()
        {
            // Gives focus to the inner panel instead of the user control; the result is not used.
            bool done = this.panel1.Focus();
        }

        /// <summary>
        /// Clears cached thread colours, the timestamps and the series, and resets the viewport to
        /// the full range. With all set to false the profile menu items stay in place; the tag is
        /// cleared either way.
        /// </summary>
        public void CleanUp(bool all = true)
        {
            try
            {
                mThreadNameColorDic.Clear();
                fullRange = null;

                ThreadSeries2Values?.Clear();
                // The handler is detached while the viewport is reset, so the reset does not run
                // handleViewPortChange against data that has just been cleared.
                winChartViewer1.ViewPortChanged -= new WinViewPortEventHandler(winChartViewer1_ViewPortChanged);
                winChartViewer1.ViewPortLeft = 0;
                winChartViewer1.ViewPortWidth = 1;
                winChartViewer1.ViewPortChanged += new WinViewPortEventHandler(winChartViewer1_ViewPortChanged);

                if (all)
                {
                    toolStripDropDownButtonProfiles.DropDownItems.Clear();
                }
                toolStripDropDownButtonProfiles.Tag = null;
            }
            catch (Exception ex) { }
        }

        public void UpdateView()
        {
            RedrawControls();
        }

        /// <summary>
        /// Turns an absolute ms range into viewport fractions. Example: with startTimeOffsetMs
        /// 1000, fromMs 3000, tillMs 5500 and fDateRange 10000, the duration is 2500, so the width
        /// is 0.25 and the left is (2000 - viewportSpan) / 10000.
        /// </summary>
        public void ShowTimeLine(double fromMs, double tillMs, double startTimeOffsetMs)
        {
            fromMs -= startTimeOffsetMs;
            tillMs -= startTimeOffsetMs;

            DurationMs = tillMs - fromMs;

            double viewportWidth = DurationMs / fDateRange;
            double viewportLeft = (fromMs - viewportSpan) / fDateRange;

            // Whichever of width and left gets smaller is written first, so the pair passed
            // through on the way to the final values is never wider than both the old view and the
            // new one.
            if (viewportWidth < winChartViewer1.ViewPortWidth)
            {
                winChartViewer1.ViewPortWidth = viewportWidth;
            }

            if (viewportLeft < winChartViewer1.ViewPortLeft)
            {
                winChartViewer1.ViewPortLeft = viewportLeft;
            }

            winChartViewer1.ViewPortWidth = viewportWidth;
            winChartViewer1.ViewPortLeft = viewportLeft;
            winChartViewer1.updateViewPort(true, true);

            // Re-applies the duration to the viewer and redraws both the main chart and the
            // overview strip.
            InitializeTimeLineView(null, null);
        }

        public void ShowHasData(bool hasData)
        {
            // The label update is marshalled to the UI thread with Utility.SafeInvoke, so callers
            // on other threads can use this method.
            System.Action<object> a = delegate
            {
                this.labelNoData.Visible = !hasData;
                if (!hasData)
                {
                    labelNoData.BringToFront();
                }
            };
            Utility.SafeInvoke(this, a);
        }

        /// <summary>
        /// Stores the sample timestamps and sets the chart's full x range from the first timestamp
        /// to the last one plus one interval. A null array only clears fullRange, and later draws
        /// then return early.
        /// </summary>
        public void SetFullRange(double[] timestamps)
        {
            fullRange = timestamps;
            if (fullRange == null)
            {
                return;
            }

            // Index 0 is read without a length check, so the array must not be empty at this
            // point.
            double a = fullRange[0];
            double b = fullRange[fullRange.Length - 1] + Civ;

            if (!this.Visible)
                this.Visible = true;
            winChartViewer1.setFullRange("x", a, b);
            // StartTimeMs and DurationMs start at -1; until a view port is set they are no valid
            // fractions.
            if (StartTimeMs >= 0 && DurationMs >= 0)
            {
                winChartViewer1.ViewPortLeft = this.StartTimeMs / fDateRange;
                winChartViewer1.ViewPortWidth = DurationMs / fDateRange;
            }
            // A zero width would leave nothing to draw, so it falls back to showing the whole
            // range.
            if (winChartViewer1.ViewPortWidth == 0) winChartViewer1.ViewPortWidth = 1;
            EventHandler updateViewPort = delegate { winChartViewer1.updateViewPort(true, true); };
            // Invoke blocks until the viewport update has run on the UI thread.
            object a3 = this.Invoke(updateViewPort);
        }

        public void DrawChart()
        {
            // The request is queued on a thread-pool thread, and the chart is built on the UI
            // thread through Utility.SafeInvoke.
            bool queued = ThreadPool.QueueUserWorkItem(delegate(object param)
            {
                Utility.SafeInvoke(this, delegate(object state) { updateChart(winChartViewer1); });
            });
        }

        /// <summary>
        /// Scales a duration to pixels with the current plot width and x-axis span. Example: a
        /// 500-pixel plot over an axis of 2000 ms gives 100 ms a width of 25 pixels. Returns 0
        /// until a chart exists.
        /// </summary>
        public int GetPixelWidthFromDuration(double msValue)
        {
            ChartDirector.XYChart chart = winChartViewer1.Chart as ChartDirector.XYChart;
            if (chart == null)
            {
                return 0;
            }
            return (int)(plotArea.Width * (msValue / (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue())));
        }

        /// <summary>
        /// Runs the same debounced relayout as a panel resize.
        /// </summary>
        public void OnResize()
        {
            panel1_SizeChanged(null, null);
        }

        #endregion Public Methods

        #region Size handling and other gui functions

        //-------------------------------------------------
        void panel1_SizeChanged(object sender, EventArgs e)
        {
            // Each size change throws away the pending timer and starts a new one, so layout runs
            // once, 250 ms after the last change.
            if (timerForTimelineSezing != null)
            {
                timerForTimelineSezing.Tick -= new EventHandler(SizeTimeEllapsed);
                timerForTimelineSezing.Dispose();
            }
            timerForTimelineSezing = new System.Windows.Forms.Timer() { Interval = 250 };
            timerForTimelineSezing.Start();
            timerForTimelineSezing.Tick += new EventHandler(SizeTimeEllapsed);
        }

        //-------------------------------------------------
        private void SizeTimeEllapsed(object s, EventArgs e)
        {
            // The timer is single-use: it is unhooked and disposed before layout so it cannot fire
            // twice.
            if (timerForTimelineSezing != null)
            {
                timerForTimelineSezing.Tick -= new EventHandler(SizeTimeEllapsed);
                timerForTimelineSezing.Stop();
                timerForTimelineSezing.Dispose();
                timerForTimelineSezing = null;
            }

            if (this.Size == this.MinimumSize)
            {
                return;
            }
            if (this.Size.Width == 0)
            {
                return;
            }
            this.panel1.SuspendLayout();
            this.winChartViewer1.SuspendLayout();
            this.winChartViewer2.SuspendLayout();
            // The overview strip is only shown when the panel is taller than 220 pixels; otherwise
            // the main chart gets its height.
            this.winChartViewer2.Visible = this.panel1.Height > 220;
            int scrollbarHeight = this.winChartViewer2.Visible ? this.winChartViewer2.Height : 0;
            this.winChartViewer2.Top = this.panel1.Height - this.bordersize - scrollbarHeight;
            this.winChartViewer2.Left = this.panel1.Left;
            this.winChartViewer2.Width = this.panel1.Width;
            if (this.winChartViewer1.Width != this.panel1.Width)
            {
                this.winChartViewer1.Width = this.panel1.Width;
            }
            // Example with the designer size 645 x 447: the strip stays visible at 52 pixels, so
            // the chart height is 447 - 52 - 10 = 385, contentsize_x is max(200, 645 - 90) = 555
            // and contentsize_y is 385 - 110 = 275, which is tall enough for the legend.
            int winChartViewer1Height = this.panel1.Height - scrollbarHeight - 10;
            if (this.winChartViewer1.Height != winChartViewer1Height)
            {
                this.winChartViewer1.Height = winChartViewer1Height;
            }
            contentsize_x = Math.Max(200, this.panel1.Right - 80 - 10);
            contentsize_y = this.winChartViewer1.Height - 110;

            // Keeps the overview strip above the main chart where the two overlap.
            this.winChartViewer2.BringToFront();

            RedrawControls();

            this.winChartViewer2.ResumeLayout();
            this.winChartViewer1.ResumeLayout();
            this.panel1.ResumeLayout();
        }

        /// <summary>
        /// The main chart is drawn first because the overview strip uses plotArea.Width, which the
        /// main draw sets.
        /// </summary>
        private void RedrawControls()
        {
            updateChart(this.winChartViewer1);
            updatePluginThreadsChart(this.winChartViewer2, this.winChartViewer1);
        }

        /// <summary>
        /// Prepares the viewer after a new time range: with no samples it does nothing; a zero
        /// total range falls back to 10 ms and a zero duration falls back to the full range. Any
        /// exception is swallowed, and the wait cursor is ended in finally.
        /// </summary>
        private void InitializeTimeLineView(object sender, EventArgs e)
        {
            try
            {
                Utility.BeginWait(this);
                if (fullRange == null)
                {
                    Utility.EndWait(this);
                    return;
                }
                if (fullRange.Length < 1)
                {
                    Utility.EndWait(this);
                    return;
                }
                if (fDateRange == 0)
                {
                    fDateRange = 10;
                }
                if (DurationMs == 0)
                {
                    DurationMs = fDateRange;
                }
                // Example: with fDateRange 10000 the zoom limit is 1 / 10000 = 0.0001, so the view
                // cannot be narrowed below 1 ms.
                winChartViewer1.ZoomInWidthLimit = widthlimit / fDateRange;
                winChartViewer1.ViewPortWidth = DurationMs / fDateRange;
                if (!toolStripButtonCursor.Checked)
                {
                    toolStripButtonCursor.Checked = true;
                }
                timeLineShown = true;
                winChartViewer1.updateViewPort(true, true);
                updatePluginThreadsChart(this.winChartViewer2, this.winChartViewer1);
            }
            catch
            {
            }
            finally
            {
                Utility.EndWait(this);
            }
        }
        #endregion

        #region Update Viewport
        /// <summary>
        /// Cuts the samples and thread series to the visible window, drops filtered threads, thins
        /// the data to roughly one point per two pixels, and draws the result. Nothing happens
        /// without samples or with a window of zero width.
        /// </summary>
        private void updateChart(WinChartViewer viewer)
        {
            if (fullRange == null)
            {
                return;
            }

            double viewportStartDate = viewer.ViewPortLeft * fDateRange;
            double viewportEndDate = viewportStartDate + viewer.ViewPortWidth * fDateRange;

            if (viewportStartDate == viewportEndDate)
                return;

            // On a miss BinarySearch returns the complement of the next larger index; taking one
            // less selects the sample just before the window start. Example: for timestamps 0, 10,
            // 20, 30 and a start of 15 the result is -3, ~(-3) = 2, so start_idx becomes 1.
            int start_idx = Array.BinarySearch(fullRange, viewportStartDate);
            if (start_idx < 0)
                start_idx = ~start_idx - 1;

            // On a miss the end moves to the next sample after the window, clamped to the last
            // index. Example: an end of 25 becomes index 3 (value 30), and an end of 35 gives ~4 =
            // 4, which is past the array, so it also becomes 3.
            int end_idx = Array.BinarySearch(fullRange, viewportEndDate);
            if (end_idx < 0)
                end_idx = (~end_idx) < fullRange.Length ? ~end_idx : fullRange.Length - 1;

            // A start before the first sample gives -1 above; it is clamped to 0 so the copy stays
            // in bounds.
            if (start_idx < 0)
                start_idx = 0;
            if (end_idx < 0)
                end_idx = 0;

            int irange = end_idx - start_idx + 1;
            if (irange <= 0)
                return;

            double[] newFullRange = new double[irange];
            Dictionary<uint, double[]> threadSeries2Values_New = new Dictionary<uint, double[]>();

            // Thread values are copied with the same start_idx and irange as the timestamps, which
            // relies on every thread array lining up with fullRange index for index.
            Array.Copy(fullRange, start_idx, newFullRange, 0, irange);

            foreach (uint tid in ThreadSeries2Values.Keys)
            {
                if (IsThreadFiltered(tid))
                    continue;

                if (ThreadSeries2Values.ContainsKey(tid))
                {
                    double[] threadValues = ThreadSeries2Values[tid];
                    double[] newTimingsValue = new double[irange];
                    Array.Copy(threadValues, start_idx, newTimingsValue, 0, irange);
                    threadSeries2Values_New[tid] = newTimingsValue;
                }
            }

            if (contentsize_x > 0)
            {
                // Thinning only starts once there are at least as many samples as plot pixels.
                // Example: 5000 samples on a 500-pixel plot give a step of 5000 / (500 / 2) = 20,
                // so timestamps keep the first value of each group of 20 and thread values the
                // average.
                if (newFullRange.Length >= contentsize_x)
                {
                    ArrayMath m = new ArrayMath(newFullRange);
                    ArrayMath m_interval = m.selectRegularSpacing((int)(newFullRange.Length / (contentsize_x / bordersize)));
                    newFullRange = m.aggregate(newFullRange, Chart.AggregateFirst);

                    // The same ArrayMath selection is applied to each unfiltered thread, so the
                    // thinned series stay the same length as the thinned timestamps.
                    foreach (uint tid in ThreadSeries2Values.Keys)
                    {
                        if (IsThreadFiltered(tid)==false)
                        {
                            double[] newValue = threadSeries2Values_New[tid];
                            newValue = m.aggregate(newValue, Chart.AggregateAvg);
                            threadSeries2Values_New[tid] = newValue;
                        }
                    }
                }
            }


            // One interval is added to the window end, so the last visible sample keeps its full
            // width on the axis.
            double interval = viewportEndDate + Civ;

            viewportEndDate = drawTimelineDotsDurationView(viewer, viewportStartDate, interval, interval, newFullRange, threadSeries2Values_New);
        }
        /// <summary>
        /// Builds the overview strip: the values of all threads in threadSeries2Values, filtered or
        /// not, are summed per sample and drawn as one grey area over the whole trace, and the
        /// strip is then linked to the main viewer as its viewport control.
        /// </summary>
        private void updatePluginThreadsChart(WinViewPortControl viewPortControl, WinChartViewer viewer)
        {
            if (fullRange == null)
                return;

            XYChart c = new XYChart(contentsize_x + 80, viewPortControl.Height, 0xF0F0FF, 0, 1);
            Rectangle pa = new Rectangle(60, 0, contentsize_x + 80, viewPortControl.Height);
            c.setRoundedFrame(Chart.CColor(this.BackColor));
            c.setBorder(Chart.CColor(this.BackColor));

            // ToArgb includes the alpha byte; masking with 0xffffff leaves the plain RGB value
            // ChartDirector expects.
            int bg = Color.White.ToArgb() & 0xffffff;
            int plotback = Color.White.ToArgb() & 0xffffff;
            // The width is taken from the main chart's plotArea, so the strip lines up with the
            // main plot once that chart has been drawn.
            PlotArea plotArea = c.setPlotArea(pa.X, pa.Y + 1, this.plotArea.Width, viewPortControl.Height - 4, 0xFFFFFF, -1, plotback, bg, bg);

            // Clip to avoid wasting time drawing outside the chart
            c.setClipping();

            c.xAxis().setColors(Chart.Transparent);
            c.yAxis().setColors(Chart.Transparent, Chart.Transparent);

            ChartDirector.Layer layer = c.addAreaLayer2(Chart.Stack);

            //Prepare x axis dates
            layer.setXData(fullRange);

            double minv = Double.MaxValue;
            double maxv = 0;

            double[] arr = fullRange;
            ArrayMath am = null;
            // Uses the same thinning rule as updateChart so the strip has about one point per two
            // pixels.
            if (arr.Length >= contentsize_x)
            {
                am = new ArrayMath(fullRange);
                ArrayMath m_interval = am.selectRegularSpacing((int)(fullRange.Length / (contentsize_x / bordersize)));
                arr = am.aggregate(fullRange, Chart.AggregateFirst);
                layer.setXData(arr);
            }

            double[] newVals = new double[fullRange.Length];
            // Adds up the values of all threads at each sample index into one stacked total.
            foreach(double[] kvp in threadSeries2Values.Values)
            {
                for (int i = 0; i < kvp.Length;i++)
                {
                    newVals[i] += kvp[i];
                }
            }


            string strLegend = String.Format(GlobalTexts.TL_CAT_Usage, GlobalTexts.TL_PluginThreads);
            double[] newTimingsValue = newVals;
            if (am != null) newTimingsValue = am.aggregate(newTimingsValue, Chart.AggregateAvg);

            int clrInt = System.Drawing.Color.Gray.ToArgb() & 0xffffff;

            layer.addDataSet(newTimingsValue, clrInt, strLegend).setDataSymbol(Chart.SquareSymbol, 7);

            for (int i = 0; i < newTimingsValue.Length; ++i)
            {
                double y = newTimingsValue[i];
                if (y < minv)
                    minv = y;
                if (y > maxv)
                    maxv = y;
            }

            c.xAxis().setDateScale(0, fDateRange);
            // The y axis runs from 0 to the largest summed value; a tick step larger than any
            // range leaves no ticks in between.
            c.yAxis().setLinearScale(0, maxv, 1.7e+308);
            c.xAxis().setTickDensity(0);
            c.yAxis().setRounding(false, false);

            viewPortControl.Chart = c;
            viewPortControl.Viewer = winChartViewer1;
        }

        /// <summary>
        /// Builds the main chart for the given window and hands its image to the viewer; returns
        /// the x-axis maximum, or 0 when the interval is zero or NaN. Both layouts give a plot
        /// bottom of contentsize_y + 60: with the legend, 55 + (contentsize_y + 5); without it, 30
        /// + (contentsize_y + 30).
        /// </summary>
        double drawTimelineDotsDurationView(WinChartViewer viewer, double startDate, double interval, double d2, double[] newFullRange, Dictionary<uint, double[]> threadSeries2Values_New)
        {
            if (interval == 0 || double.IsNaN(interval))
                return 0;

            int cpu_used_idx = 0;
            XYChart legend = null;

            if (this.ShowLegend)
            {
                // The chart is 80 pixels wider than the plot, leaving room for the y-axis labels
                // on the left, and 108 pixels taller for the titles.
                legend = new XYChart(this.contentsize_x + 80, this.contentsize_y + 108, 0xF0F0FF, 0, 1);
                legend.setRoundedFrame(Chart.CColor(this.BackColor));
                legend.setBorder(Chart.CColor(this.BackColor));
                cpu_used_idx = 3;
                legend.addLegend(50, cpu_used_idx, false, GlobalTexts.Graph_Font, 9).setBackground(Chart.Transparent, Chart.Transparent);
                this.plotArea = new Rectangle(60, 55, contentsize_x, this.contentsize_y + 25 - 20);
                PlotArea plotArea = legend.setPlotArea(this.plotArea.X, this.plotArea.Y, this.plotArea.Width, this.plotArea.Height, 0xFFFFFF, -1, -1, 0xcccccc, 0xcccccc); // graph area

                // Clip to avoid wasting time drawing outside the chart
                legend.setClipping();
            }
            else
            {
                legend = new XYChart(this.contentsize_x + 80, this.contentsize_y + 108, 0xF0F0FF, 0, 1);
                legend.setRoundedFrame(Chart.CColor(this.BackColor));
                legend.setBorder(Chart.CColor(this.BackColor));
                this.plotArea = new Rectangle(60, 30, contentsize_x, this.contentsize_y - 20 + 50);
                PlotArea plotArea = legend.setPlotArea(this.plotArea.X, this.plotArea.Y, this.plotArea.Width, this.plotArea.Height, 0xFFFFFF, -1, -1, 0xcccccc, 0xcccccc); // graph area

                // Clip to avoid wasting time drawing outside the chart
                legend.setClipping();
            }

            legend.yAxis().setWidth(bordersize);
            legend.xAxis().setWidth(bordersize);
            ChartDirector.TextBox title = legend.xAxis().setTitle(appendDateRangeTitle(GlobalTexts.TL_TitleClockTime));
            legend.yAxis().setTitle(GlobalTexts.TL_PluginThreads, GlobalTexts.Graph_Font, 9);
            // The returned scale factor is only stored by updateChartHeader; it is not used in the
            // drawing below.
            double timeValue = GetOffsetOfTheTimeLine();
            updateChartHeader(timeValue);

            Layer layer = null;

            #region Different line colors for each entry
            // A stacked area layer, so each thread's area sits on top of the previous ones and the
            // top edge shows the total.
            layer = legend.addAreaLayer2(Chart.Stack);
            layer.setLineWidth(1);
            layer.setXData(newFullRange);

            Color[] clrArr = GetColorArray();
            uint iArrCurrentLoc = 0;

            foreach (uint tid in threadSeries2Values_New.Keys)
            {
                if (IsThreadFiltered(tid))
                    continue;

                //Set colors of each plugin thread plot
                int clrInt = clrArr[iArrCurrentLoc].ToArgb() & 0xffffff;

                // A thread that already has a colour keeps it; a new thread takes the palette
                // colour at the current position, which moves on for every drawn thread either
                // way.
                if (mThreadNameColorDic.ContainsKey(tid))
                {
                    clrInt = mThreadNameColorDic[tid];
                }
                else
                {
                    mThreadNameColorDic[tid] = clrInt;
                }

                double[] tvalues = threadSeries2Values_New[tid];
                string strLegend = String.Format(GlobalTexts.Thread_Currrent_ID, tid);

                layer.addDataSet(tvalues, clrInt, strLegend).setDataSymbol(Chart.SquareSymbol, 7);

                // The palette position wraps after 20 entries.
                iArrCurrentLoc = (iArrCurrentLoc + 1) % 20;
            }
            #endregion

            // make plot
            makeChartPluginGraph(startDate, interval, legend);

            #region calculate x axies range
            // The top axis shows wall-clock times: the window bounds in ms are added to the
            // trace's absolute start time.
            DateTime tstart = Context.GetAbsoluteStartTime(null).AddMilliseconds(startDate);
            DateTime tend = Context.GetAbsoluteStartTime(null).AddMilliseconds(d2);

            DateTime viewportDateTime = makeChartPluginThreadsGraphHeader(tstart, tend, legend);

            // In horizontal-only zoom, or before any y range has been recorded, the chart is laid
            // out so its automatic y range can be stored for later vertical zooms.
            if (viewer.ZoomDirection == WinChartDirection.Horizontal || pluginthreadPlotAreaRight == pluginthreadPlotAreaLeft)
            {
                legend.layout();
                pluginthreadPlotAreaLeft = legend.yAxis().getMinValue();
                pluginthreadPlotAreaRight = legend.yAxis().getMaxValue();
            }
            else
            {
                // Maps the vertical viewport onto the stored y range, measured from the top.
                // Example: with a y range of 0 to 100, ViewPortTop 0.2 and ViewPortHeight 0.5, the
                // axis runs from 100 - 100 * 0.7 = 30 to 100 - 100 * 0.2 = 80.
                double pfrom = pluginthreadPlotAreaRight - (pluginthreadPlotAreaRight - pluginthreadPlotAreaLeft)
                        * (viewer.ViewPortTop + viewer.ViewPortHeight);

                double pto = pluginthreadPlotAreaRight - (pluginthreadPlotAreaRight - pluginthreadPlotAreaLeft) * viewer.ViewPortTop;

                legend.yAxis().setLinearScale(pfrom, pto);
                legend.yAxis().setRounding(false, false);
            }
            #endregion
            // The context draws its marks onto the chart; the annotation toolbar toggle is passed
            // on to it.
            Context.AddAllInfoMarks(legend, toolStripButtonShowAnnotation.Checked);

            // get the image
            imageByContext = legend.makeImage();

            // image
            System.Action<object> apply = delegate
            {
                viewer.Image = imageByContext;
                viewer.Chart = legend;
            };
            // The viewer is a UI control, so the finished image and chart are assigned on its
            // thread.
            Utility.SafeInvoke(viewer, apply);
            return legend.xAxis().getMaxValue();
        }

        /// <summary>
        /// Sets the bottom axis to a date scale from start to end and picks the label format from
        /// fDateRange; returns end unchanged.
        /// </summary>
        private double makeChartPluginGraph(double start, double end, XYChart legend)
        {
            Axis xaxis = legend.xAxis();
            xaxis.setDateScale(start, end);

            xaxis.setFormatCondition("4." + Chart.AllPassFilter());

            double interval = fDateRange;

            if (interval < 500)
            {
                xaxis.setLabelFormat("{value|hh:nn:ss}");
            }
            else if (interval < 5000)
            {
                xaxis.setLabelFormat("{value|hh:nn:ss}");
            }
            else if (interval < 30 * 1000)
            {
                xaxis.setLabelFormat("{value|hh:nn:ss}");
            }
            else if (interval < 60 * 1000)
            {
                xaxis.setLabelFormat("{value|hh:nn:ss}");
            }
            else if (interval < 60 * 60 * 1000)
            {
                xaxis.setLabelFormat("{value|hh:nn:ss}");
            }
            else
            {
                xaxis.setLabelFormat("{value|hh:nn:ss}");
            }

            xaxis.setDateScale(start, end);

            return end;
        }

        /// <summary>
        /// Sets up the top axis over the absolute start and end times, then relabels its ticks so
        /// that each tick starting a new whole second shows the time with milliseconds and the
        /// ticks after it in that second show only the millisecond part.
        /// </summary>
        private DateTime makeChartPluginThreadsGraphHeader(DateTime tStart, DateTime tend, XYChart legend)
        {
            Axis xAxis2 = legend.xAxis2();
            // A span under one second gets one extra millisecond added to its end.
            if ((tend - tStart).TotalSeconds < 1)
                tend = tend.AddMilliseconds(1);
            xAxis2.setDateScale(tStart, tend);

            // Axis label format used for yearly ticks
            xAxis2.setFormatCondition("7." + Chart.AllPassFilter(), 360 * 24 * 3600);
            xAxis2.setLabelFormat("yyyy");

            // Axis label format used for monthly ticks
            xAxis2.setFormatCondition("7." + Chart.AllPassFilter(), 30 * 24 * 3600);
            xAxis2.setMultiFormat(Chart.StartOfYearFilter(), "<*block,color=000000,maxWidth={pixels2}*>" + "{value|mmm&nbsp;dd<*br*>yyyy}",
                Chart.AllPassFilter(), "<*block,color=000080,maxWidth={pixels2}*>" + "{value|mmm&nbsp;dd<*br*>yyyy}");

            // Axis label format used for daily ticks
            xAxis2.setFormatCondition("7." + Chart.AllPassFilter(), 1 * 24 * 3600);
            xAxis2.setMultiFormat(Chart.StartOfYearFilter(), "<*block,color=000000,maxWidth={pixels2}*>" + "{value|mmm&nbsp;dd}",
                Chart.StartOfMonthFilter(), "<*block,color=000000,maxWidth={pixels2}*>" + "{value|[mmm&nbsp;dd]}");
            //
            //Axis label format used for hourly ticks
            //
            xAxis2.setMultiFormat2(Chart.AllPassFilter(), "HH:nn:ss:ms");
            xAxis2.setFormatCondition("7." + Chart.AllPassFilter());
            xAxis2.setMultiFormat2(Chart.AllPassFilter(), "HH:nn:ss:ms");
            // Layout has to run before getTicks and getLabel can return the ticks of this axis.
            legend.layout();

            {
                double[] ticks = xAxis2.getTicks();
                {
                    double currentDay = 0;
                    for (int i = 0; i < ticks.Length; ++i)
                    {
                        String label = xAxis2.getLabel(ticks[i]);
                        // Only ticks labelled with the literal "HH:nn:ss:ms" set by
                        // setMultiFormat2 are replaced; ticks with other labels keep their own.
                        if (!string.IsNullOrEmpty(label) && label == "HH:nn:ss:ms")
                        {
                            // The fractional part of the tick value is scaled by 1000 to give
                            // milliseconds; rounding to 3 decimals limits it to whole
                            // milliseconds.
                            double floor = Math.Floor(ticks[i]);
                            double round = Math.Round(ticks[i], 3);
                            double fractional = round - floor;
                            string ms_string = String.Format(StringPool.GetString(1135), fractional * 1000);

                            // A fraction that rounds up to 1000 ms moves on to the next whole
                            // second with a zero fraction.
                            if (ms_string == "1000")
                            {
                                floor += 1;
                                fractional = 0;
                            }

                            string l = legend.formatValue(round - fractional, "{value|HH:nn:ss}");
                            string newLabel = "";

                            // currentDay holds the floor of the last tick that got a full time
                            // label; a tick in the same whole second only shows its millisecond
                            // part.
                            if (floor != currentDay)
                            {
                                if (fractional > 0)
                                    newLabel = String.Format("{0}.{1}", l, ms_string);
                                else
                                    newLabel = String.Format("{0}", l);

                                currentDay = floor;
                            }
                            else
                            {
                                newLabel = ms_string;
                            }

                            legend.xAxis2().addLabel(ticks[i], newLabel);
                        }
                    }
                }
                return tend;
            }
        }
        #endregion

        // load the color palette
        private static Color[] GetColorArray()
        {
            // A fresh array of 21 colours is built on each call; drawTimelineDotsDurationView
            // picks from it by position.
            return new Color[]{
				Color.FromArgb(60, 100, 148), Color.FromArgb(150, 61, 59), Color.FromArgb(121, 146, 68),
				Color.FromArgb(99,  77, 126), Color.FromArgb(57, 134, 155), Color.FromArgb(194, 117, 53),
				Color.FromArgb(73, 120, 177), Color.FromArgb(179, 74,  71), Color.FromArgb(119,  93, 151),
				Color.FromArgb(145, 175, 83), Color.FromArgb(70, 161, 185), Color.FromArgb(231, 140, 65),
				Color.FromArgb(126, 155, 200), Color.FromArgb(202, 126, 125), Color.FromArgb(174, 198, 131), 
				Color.FromArgb(155, 137, 179), Color.FromArgb(124, 187, 207), Color.FromArgb(248, 170, 121), 
				Color.FromArgb(182, 195, 220), Color.FromArgb(221, 182, 181), Color.FromArgb(0xC0, 0xC0, 0xC0)
			};
        }

        #region Update Viewport
        //-------------------------------------------------------------------------------------------
        public void UpdateViewportInternal(double startTime, double duration, bool doComment)
        {
            // Turns ms values into viewport fractions. Example: start 2000 and duration 1000 over
            // fDateRange 10000 give left 0.2 and width 0.1.
            double left = startTime / fDateRange;
            double width = duration / fDateRange;

            // Update only when viewport changes.
            if ((winChartViewer1.ViewPortLeft == left) && (winChartViewer1.ViewPortWidth == width))
            {
                // With doComment set, the chart is redrawn even when the viewport has not changed;
                // without it, an unchanged viewport returns at once.
                if (doComment == false)
                    return;
            }

            // With doComment set the viewer keeps its current viewport and only the chart and
            // image map are refreshed.
            if (doComment == false)
            {
                winChartViewer1.ViewPortLeft = left;
                winChartViewer1.ViewPortWidth = width;
            }

            handleViewPortChange(true, true, false, doComment);
            // The handler is detached during updateViewPort, so this refresh does not run
            // handleViewPortChange a second time.
            winChartViewer1.ViewPortChanged -= new WinViewPortEventHandler(winChartViewer1_ViewPortChanged);
            winChartViewer1.updateViewPort(true, true);
            winChartViewer1.ViewPortChanged += new WinViewPortEventHandler(winChartViewer1_ViewPortChanged);
        }

        void winChartViewer1_ViewPortChanged(Object sender, WinViewPortEventArgs e)
        {
            // When select-zoom is checked, a zoom gesture is treated as a new comment range
            // instead of a zoom.
            handleViewPortChange(e.NeedUpdateChart, e.NeedUpdateImageMap, true, this.toolStripButtonSelectZoom.Checked);
        }

        /// <summary>
        /// Central reaction to viewport changes: it stores the new start and duration in ms, then
        /// either makes a comment from a select-zoom gesture or redraws and tells the context about
        /// the new range. Any exception is swallowed.
        /// </summary>
        private void handleViewPortChange(bool needUpdateChart, bool needUpdateImageMap, bool doScrollUpdate, bool doCommnet)
        {
            // Analysing the current range only makes sense when zoomed in, so both controls are
            // enabled only for a width below 1.
            toolStripButtonAnalyseCurrentTimeRange.Enabled = winChartViewer1.ViewPortWidth < 1;
            toolStripMenuItemAnalyseCurrentTimeRange.Enabled = winChartViewer1.ViewPortWidth < 1;
            try
            {
                // Captured before the viewport is restored below, so a new comment starts where
                // the user's selection started.
                double old_viewport_left = winChartViewer1.ViewPortLeft * fDateRange;
                DurationMs = winChartViewer1.ViewPortWidth * fDateRange;
                StartTimeMs = winChartViewer1.ViewPortLeft * fDateRange;

                if (doCommnet)
                {
                    // A comment refresh from UpdateViewportInternal only redraws; no new comment
                    // is made and the context is not notified.
                    if (doScrollUpdate == false)
                    {
                        if (needUpdateChart)
                            updateChart(this.winChartViewer1);

                        if (needUpdateImageMap)
                            UpdateImageMapDelayed();

                        return;
                    }
                    double viewportCorrectedWidth = winChartViewer1.ViewPortWidth;
                    // Restores the view saved when select-zoom was chosen, so making a comment
                    // does not leave the chart zoomed.
                    winChartViewer1.ViewPortLeft = viewportLeftTest;
                    winChartViewer1.ViewPortWidth = viewportWidthTest;

                    // Selections wider than about a quarter of the view make no comment. Example:
                    // width 0.3 gives Math.Round(0.6) = 1 and returns; width 0.2 gives
                    // Math.Round(0.4) = 0 and Math.Round(0.2) = 0, so a comment is made.
                    if (Math.Round(2 * viewportCorrectedWidth) == 1)
                        return;

                    if (Math.Round(viewportCorrectedWidth) == 1)
                        return;

                    CommentRange comment = new CommentRange() { StartTime = old_viewport_left, Duration = DurationMs };

                    // The comment is added before the edit dialog opens and removed again if the
                    // dialog is cancelled.
                    Context.CurrentCommentRanges.Add(comment);

                    if (Context.EditComment(comment, new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY)) == DialogResult.Cancel)
                    {
                        bool sucess = Context.CurrentCommentRanges.Remove(comment);
                        return;
                    }
                    // Passes the restored viewport to the other timelines through the context and
                    // redraws so the new comment shows.
                    AlignCommentInTimelines(true);
                    updateChart(this.winChartViewer1);
                }
                else
                {
                    // Only viewer-driven changes are passed on to the other timelines; changes
                    // coming from UpdateViewportInternal are not sent back.
                    if (doScrollUpdate)
                        AlignCommentInTimelines(false);

                    if (needUpdateChart)
                        updateChart(this.winChartViewer1);

                    if (needUpdateImageMap)
                        UpdateImageMapDelayed();

                    // Tells the context the visible range in ms so it can refresh its table for
                    // that range.
                    Context.AsyncUpdateDataTable(StartTimeMs, StartTimeMs + DurationMs);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Sends the current viewport in ms to the context, which passes it on to the other
        /// timelines.
        /// </summary>
        void AlignCommentInTimelines(bool bSelectPrevDatabase)
        {
            double start = winChartViewer1.ViewPortLeft * fDateRange;
            double duration = winChartViewer1.ViewPortWidth * fDateRange;

            Context.UpdateTimelineViewPorts(start, duration, bSelectPrevDatabase);
        }

        void UpdateImageMapDelayed()
        {
            updateImageMap(this.winChartViewer1);
        }

        private void updateImageMap(WinChartViewer viewer)
        {
            // The image map is built on a thread-pool thread; the return value of
            // QueueUserWorkItem is not used.
            bool bUqueueUserWorkItem = ThreadPool.QueueUserWorkItem(new WaitCallback(BuildImageMap));
        }

        private void BuildImageMap(object param)
        {
            // A map is only built when the viewer has none yet and a chart is present; errors are
            // swallowed.
            if (winChartViewer1.ImageMap == null)
            {
                if (winChartViewer1.Chart != null)
                {
                    try
                    {
                        // The current culture's group and decimal separators are appended to the
                        // format text used in the hotspot tooltip template.
                        string groupSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                        string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        string format = StringPool.GetString(5355) + groupSeparator + decimalSeparator;
                        winChartViewer1.ImageMap = winChartViewer1.Chart.getHTMLImageMap(StringPool.GetString(5360), "",
                            StringPool.GetString(5379) + format + StringPool.GetString(5438) + format + StringPool.GetString(5475));
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        //******************************************************************
        #region offset and Y header
        //-------------------------------------------------
        private double GetOffsetOfTheTimeLine()
        {
            // Returns a scale factor by total range: 1 below one minute, 0.001 below one hour, and
            // 1/60000 above that.
            if (fDateRange < 60 * 1000) return 1;
            else if (fDateRange < 60 * 60 * 1000) return 0.001;
            else return 1.0 / 60000;
        }

        private string appendDateRangeTitle(string text)
        {
            // Picks the unit text for the x-axis title with the same one-minute and one-hour
            // thresholds as GetOffsetOfTheTimeLine.
            if (fDateRange < 60 * 1000) return text + GlobalTexts.UNIT_MS_PAREN;
            else if (fDateRange < 60 * 60 * 1000) return text + GlobalTexts.UNIT_US_PAREN;
            else return text + GlobalTexts.UNIT_NS_PAREN;
        }

        private bool IsThreadFiltered(uint tid)
        {
            return Context.IsThreadFiltered(tid);
        }

        //-------------------------------------------------
        private void updateChartHeader(double timeToUpdate)
        {
            // Only stores the value; equal values return early.
            if (headerTimeValue == timeToUpdate)
                return;
            headerTimeValue = timeToUpdate;
        }

        #endregion offset and Y header

        //******************************************************************
        #region Mouse handling

        void chartViewer1_MouseDownHotSpot(object sender, WinHotSpotEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LastCursorDownPosition = e.Location;
            }
        }

        /// <summary>
        /// A right click stores the click point for the context menu. A left click in cursor mode
        /// turns the mouse X into a time and asks the context to mark it and show the stack there.
        /// </summary>
        void winChartViewer1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point absolutePos = System.Windows.Forms.Cursor.Position;
                lastCursorDownPosition = new Point(e.X, e.Y);
            }

            if (e.Button == MouseButtons.Left)
            {
                if (toolStripButtonCursor.Checked)
                {
                    // Clicks left of the plot area give a negative offset and are ignored.
                    int pickedX = winChartViewer1.PlotAreaMouseX - plotArea.Left;
                    if (pickedX < 0)
                        return;

                    XYChart chart = winChartViewer1.Chart as XYChart;
                    if (chart == null)
                        return;

                    // Linear mapping from pixels to time. Example: a 500-pixel plot over an axis
                    // from 1000 to 3000 and a click 125 pixels in give 1000 + 0.25 * 2000 = 1500.
                    double pickedTime = chart.xAxis().getMinValue() +
                        (Convert.ToDouble(pickedX) / Convert.ToDouble((plotArea.Width))) *
                        (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
                    Context.MarkAndShowStack(pickedTime);
                }
            }
        }

        //-------------------------------------------------------------------------------------------
        #region ContextMenu handling
        void includeThreadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the point from the last right click, since the menu is opened by that click;
            // with no hotspot there, a warning is shown and nothing changes.
            Point p = this.lastCursorDownPosition;
            Hashtable hotSpot = winChartViewer1.GetHotSpot(p.X, p.Y);
            if (hotSpot == null)
            {
                MessageBox.Show(GlobalTexts.R4_AnalyzeACharacteristic, GlobalTexts.R4_IncludeThreadSelected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (hotSpot.ContainsKey(GlobalTexts.TLR4_PluginThreadId))
            {
                // The thread id is read from the hotspot's text, with the marker text removed
                // before parsing.
                long id = Int64.Parse((hotSpot[GlobalTexts.TLR4_PluginThreadId] as String).Replace(GlobalTexts._Hex, "").Trim());
                // Every known thread is excluded and then the chosen one included again, so only
                // that thread is left. The keys are copied into an ArrayList first so the loop
                // does not enumerate the collection it changes.
                foreach (uint _tid in new ArrayList(Context.GroupingThreadManager.GetThreadCpuTimes().Keys))
                    Context.ExcludeThread(_tid);
                Context.IncludeThread((uint)id);

                // The chart is redrawn and the context table reloaded; -1 for both bounds is
                // passed instead of a time range.
                updateChart(this.winChartViewer1);
                Context.AsyncUpdateDataTable(-1, -1);

            }
        }

        void excludeThreadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Point p = this.lastCursorDownPosition;
            Hashtable hotSpot = winChartViewer1.GetHotSpot(p.X, p.Y);
            if (hotSpot == null)
            {
                DialogResult res = MessageBox.Show(GlobalTexts.R4_AnalyzeACharacteristic, GlobalTexts.R4_IncludeThreadSelected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (hotSpot.ContainsKey(GlobalTexts.TLR4_PluginThreadId))
            {
                long id = Int64.Parse((hotSpot[GlobalTexts.TLR4_PluginThreadId] as String).Replace(GlobalTexts._Hex, "").Trim());
                // The opposite of including a thread: every thread is included again first, and
                // then only the chosen one is excluded.
                foreach (uint _tid in new ArrayList(Context.GroupingThreadManager.GetThreadCpuTimes().Keys))
                    Context.IncludeThread(_tid);
                Context.ExcludeThread((uint)id);
                updateChart(this.winChartViewer1);
                Context.AsyncUpdateDataTable(-1, -1);
            }
        }

        void resetExcludedThreadsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Context.ResetThreadFilter();
        }


        private void toolStripMenuItemAnalyseCurrentTimeRange_Click(object sender, EventArgs e)
        {
            Context.AnalyzeCurrentTimeRange();
        }

        /// <summary>
        /// Switches back to cursor mode and resets both axes to the full range; updateViewPort then
        /// raises ViewPortChanged, which redraws.
        /// </summary>
        void resetZoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonCursor_Click(null, null);
            this.winChartViewer1.ViewPortTop = 0;
            this.winChartViewer1.ViewPortHeight = 1;
            this.winChartViewer1.ViewPortLeft = 0;
            this.winChartViewer1.ViewPortWidth = 1;
            this.winChartViewer1.updateViewPort(true, true);
        }

        private void editCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool updated = false;
            // Opens the edit dialog for each comment under the mouse in turn; the first dialog not
            // closed with OK stops the loop, and the chart is redrawn only if at least one edit
            // was confirmed.
            foreach (var crs in FindCommentsAtMousePosition())
            {
                if (Context.EditComment(crs, new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY)) != DialogResult.OK)
                {
                    break;
                }
                updated = true;
            }
            if (updated)
            {
                updateChart(this.winChartViewer1);
                AlignCommentInTimelines(true);
            }
        }

        private void removeCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Removes every comment whose range covers the time under the mouse, then redraws and
            // passes the view on to the other timelines.
            foreach (var crs in FindCommentsAtMousePosition())
            {
                bool success = Context.CurrentCommentRanges.Remove(crs);
            }
            updateChart(this.winChartViewer1);
            AlignCommentInTimelines(true);
        }

        private void removeAllCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Context.CurrentCommentRanges.Clear();

            updateChart(this.winChartViewer1);
            AlignCommentInTimelines(true);
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog fd = new SaveFileDialog();
            // The filter order gives PNG, JPG, GIF, SVG and PDF; the chart's makeChart writes the
            // file and the extension chosen decides the format.
            fd.Filter = GlobalTexts.PNG_File + "|*.png|" +
                        GlobalTexts.JPG_File + "|*.jpg|" +
                        GlobalTexts.GIF_File + "|*.gif|" +
                        GlobalTexts.SVG_File + "|*.svg|" +
                        GlobalTexts.PDF_File + "|*.pdf";
            fd.Title = GlobalTexts.Save_CPUbynd_Chart;
            fd.FileName = GlobalTexts.Performance_Analysis + System.IO.Path.GetFileNameWithoutExtension(Context.CurrentTraceOutputFullPath);

            if (fd.ShowDialog() != DialogResult.OK)
                return;

            // Saving needs a drawn chart; without one the chosen file is not written.
            BaseChart a = winChartViewer1.Chart;
            if (a == null)
                return;

            bool made = a.makeChart(fd.FileName);
        }

        /// <summary>
        /// Turns the mouse X into a time as in the click handler and returns every comment whose
        /// start..start+duration range includes it, bounds included. The list is empty when the
        /// mouse is left of the plot.
        /// </summary>
        private List<CommentRange> FindCommentsAtMousePosition()
        {
            List<CommentRange> commentsFound = new List<CommentRange>();

            int pickedX = winChartViewer1.PlotAreaMouseX - plotArea.Left;
            if (pickedX < 0)
                return commentsFound;

            XYChart chart = winChartViewer1.Chart as XYChart;

            double pickedTime = chart.xAxis().getMinValue() +
                (Convert.ToDouble(pickedX) / Convert.ToDouble((plotArea.Width))) *
                (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());

            foreach (CommentRange crs in Context.CurrentCommentRanges)
            {
                if (crs.StartTime <= pickedTime
                    && pickedTime <= crs.StartTime + crs.Duration)
                {
                    commentsFound.Add(crs);
                }
            }

            return commentsFound;
        }

        /// <summary>
        /// The four mode buttons act as one radio group: each click checks one and clears the other
        /// three, then updates the mouse mode.
        /// </summary>
        private void toolStripButtonCursor_Click(object sender, EventArgs e)
        {
            toolStripButtonCursor.Checked = true;
            toolStripButtonZoomIn.Checked = false;
            toolStripButtonZoomOut.Checked = false;
            toolStripButtonSelectZoom.Checked = false;
            updateChartEventHandling();
        }

        private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            toolStripButtonCursor.Checked = false;
            toolStripButtonZoomIn.Checked = true;
            toolStripButtonZoomOut.Checked = false;
            toolStripButtonSelectZoom.Checked = false;
            updateChartEventHandling();
        }

        private void toolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            toolStripButtonCursor.Checked = false;
            toolStripButtonZoomIn.Checked = false;
            toolStripButtonZoomOut.Checked = true;
            toolStripButtonSelectZoom.Checked = false;
            updateChartEventHandling();
        }

        private void toolStripButtonSelectZoom_Click(object sender, EventArgs e)
        {
            toolStripButtonCursor.Checked = false;
            toolStripButtonZoomIn.Checked = false;
            toolStripButtonZoomOut.Checked = false;
            toolStripButtonSelectZoom.Checked = true;
            updateChartEventHandling();
            // Saves the current viewport and switches the mouse to zoom-in, so the next drag marks
            // a comment range that handleViewPortChange turns into a comment.
            toolStripButtonSelectZoom_CheckedChanged(sender, e);
        }

        private void toolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            saveAsToolStripMenuItem_Click(sender, e);
        }

        private void toolStripButtonShowAnnotation_Click(object sender, EventArgs e)
        {
            updateChart(this.winChartViewer1);
        }

        private void toolStripButtonShowLegend_Click(object sender, EventArgs e)
        {
            updateChart(this.winChartViewer1);
        }

        void chartViewer1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LastCursorDownPosition = e.Location;
            }
        }
        #endregion ContextMenu handling
        void toolStripButtonSelectZoom_CheckedChanged(object sender, EventArgs e)
        {
            // The saved left and width are what handleViewPortChange restores after the selection.
            if (toolStripButtonSelectZoom.Checked)
            {
                viewportLeftTest = winChartViewer1.ViewPortLeft;
                viewportWidthTest = winChartViewer1.ViewPortWidth;

                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomIn;
            }
        }
        #endregion

        //******************************************************************
        #region ChartViewer event handling

        private void toolStripButtonResetVerticalZoom_Click(object sender, EventArgs e)
        {
            ResetVerticalZoom(sender, e);
        }

        private void chartViewer1_ClickHotSpot(object sender, WinHotSpotEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LastCursorDownPosition = e.Location;
            }
        }

        void winChartViewer1_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                updateImageMap(this.winChartViewer1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resets any vertical zoom to the full height and returns to horizontal-only zooming and
        /// scrolling; errors are swallowed.
        /// </summary>
        private void ResetVerticalZoom(object sender, EventArgs e)
        {
            try
            {
                updateChartEventHandling();
                winChartViewer1.ZoomDirection = WinChartDirection.Horizontal;
                winChartViewer1.ScrollDirection = WinChartDirection.Horizontal;
                winChartViewer1.ViewPortTop = 0;
                winChartViewer1.ViewPortHeight = 1;
                winChartViewer1.updateViewPort(true, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps the checked toolbar button to the viewer's mouse mode; cursor mode drags to scroll.
        /// Select-zoom is not handled here but in toolStripButtonSelectZoom_CheckedChanged.
        /// </summary>
        private void updateChartEventHandling()
        {
            if (toolStripButtonZoomOut.Checked)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomOut;
            }
            if (toolStripButtonCursor.Checked)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ScrollOnDrag;
            }
            if (toolStripButtonZoomIn.Checked)
            {
                winChartViewer1.MouseUsage = WinChartMouseUsage.ZoomIn;
                winChartViewer1.ZoomDirection = WinChartDirection.Horizontal;
                winChartViewer1.ScrollDirection = WinChartDirection.Horizontal;
            }
        }

        #endregion ChartViewer event handling

        #region Thread + ToolTip
        /// <summary>
        /// Must be called before comment tooltips work: it hooks mouse moves and creates an
        /// owner-drawn tooltip whose size and text come from the comments under the mouse.
        /// </summary>
        public void CreateUserMarksToolTip()
        {
            this.winChartViewer1.MouseMove += new MouseEventHandler(winChartViewer1MouseMoveForToolTip);
            this.toolTipForPluginThreads = new System.Windows.Forms.ToolTip()
            {
                AutoPopDelay = 0,
                InitialDelay = 0,
                ReshowDelay = 0,
                OwnerDraw = true
                ,
                ShowAlways = true
            };
            this.toolTipForPluginThreads.Popup += new PopupEventHandler(toolTipForPluginThreads_Popup);
            this.toolTipForPluginThreads.Draw += new DrawToolTipEventHandler(toolTipForPluginThreads_Draw);
        }

        void winChartViewer1MouseMoveForToolTip(object sender, EventArgs e)
        {
            // Move events with an unchanged screen position are ignored, so they do not restart
            // the delay.
            if (System.Windows.Forms.Cursor.Position == this.lastToolTipMousePosition)
            {
                return;
            }

            this.lastToolTipMousePosition = System.Windows.Forms.Cursor.Position;

            // Each real move replaces the pending timer, so the tooltip only appears after the
            // mouse has rested for 500 ms.
            if (this.timerForToolTip != null)
            {
                this.timerForToolTip.Tick -= new EventHandler(MouseToolTipInterval);
                this.timerForToolTip.Stop();
                this.timerForToolTip.Dispose();
            }

            this.timerForToolTip = new System.Windows.Forms.Timer() { Interval = 500, Enabled = true };
            this.timerForToolTip.Tick += new EventHandler(MouseToolTipInterval);
            this.timerForToolTip.Start();
        }

        private void MouseToolTipInterval(object s, EventArgs e)
        {
            try
            {
                if (this.timerForToolTip != null)
                {
                    this.timerForToolTip.Tick -= new EventHandler(MouseToolTipInterval);
                    this.timerForToolTip.Stop();
                    this.timerForToolTip.Dispose();
                    this.timerForToolTip = null;
                }

                // The tooltip is hidden and shown again at the mouse X on the chart's top edge,
                // for 2000 ms; any error just skips the tooltip.
                this.toolTipForPluginThreads.Hide(this.winChartViewer1);
                Point absMouse = this.winChartViewer1.PointToClient(System.Windows.Forms.Cursor.Position);
                this.toolTipForPluginThreads.Show(GetToolTipText(absMouse), this.winChartViewer1, new Point(absMouse.X, 0), 2000);
            }
            catch (System.Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Draws the text centred on the info background, without wrapping and without treating
        /// ampersands as hotkey markers.
        /// </summary>
        private void toolTipForPluginThreads_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
            e.DrawBorder();
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                String toolTipText = GetToolTipText(this.winChartViewer1.PointToClient(System.Windows.Forms.Cursor.Position));
                using (Font font = new Font(GlobalTexts.Graph_Font, 9))
                {
                    e.Graphics.DrawString(toolTipText, font, SystemBrushes.InfoText, e.Bounds, sf);
                }
            }
        }

        /// <summary>
        /// The tooltip size is measured from the same text and font used in Draw so the text fits.
        /// </summary>
        private void toolTipForPluginThreads_Popup(object sender, PopupEventArgs e)
        {
            string text = GetToolTipText(this.winChartViewer1.PointToClient(System.Windows.Forms.Cursor.Position));
            using (Font font = new Font(GlobalTexts.Graph_Font, 9))
            {
                e.ToolTipSize = TextRenderer.MeasureText(text, font);
            }
        }

        /// <summary>
        /// Collects the text of every comment that covers the time under the mouse, one per line.
        /// Returns an empty string left of the plot and null if anything fails.
        /// </summary>
        private string GetToolTipText(Point screenMousePosition)
        {
            try
            {
                int pickedX = winChartViewer1.PlotAreaMouseX - plotArea.Left;
                if (pickedX < 0)
                    return "";

                ChartDirector.XYChart chart = this.winChartViewer1.Chart as ChartDirector.XYChart;

                double pickedTime = chart.xAxis().getMinValue() +
                    (Convert.ToDouble(pickedX) / Convert.ToDouble((plotArea.Width))) *
                    (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());

                StringBuilder toolTipString = new StringBuilder();

                foreach (CommentRange comment in Context.CurrentCommentRanges)
                {
                    if (comment.StartTime <= pickedTime
                        && pickedTime <= comment.StartTime + comment.Duration)
                    {
                        toolTipString.AppendLine(comment.Comment);
                    }
                }
                return toolTipString.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void removeExcludedThreadsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Context.EditThreadFilter();
        }

        private void functionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Context.EditFunctionFilter();
        }
        #endregion

        private void areaChartToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void switchChartTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mContext.SwitchChartType(true);
        }

        /// <summary>
        /// Runs each time the context menu opens: the profile submenu is rebuilt from the context's
        /// profile combo box, and the item at the box's selected index is checked.
        /// </summary>
        private void toolStripDropDownButtonProfiles_DropDownOpening(object sender, CancelEventArgs e)
        {
            ToolStripComboBox comboBox = mContext.SelectedProfile;

            toolStripDropDownButtonProfiles.DropDownItems.Clear();
            int tag = 0;
            foreach (TraceOutputEx sessionConfigurationJava in comboBox.Items)
            {
                // Each item keeps its TraceOutputEx in Tag so the click handler can find it in the
                // combo box again.
                ToolStripMenuItem mi = new ToolStripMenuItem(sessionConfigurationJava.ShortPath) { Tag = sessionConfigurationJava };
                int idx = toolStripDropDownButtonProfiles.DropDownItems.Add(mi);
                mi.Click += new EventHandler(toolStripDropDownButtonProfiles_Click);

                if (tag == comboBox.SelectedIndex)
                {
                    mi.Checked = true;
                }
                tag++;
            }
        }

        /// <summary>
        /// Checks the clicked item, selects the matching profile in the context's combo box by
        /// comparing object references, and resets the zoom for the newly chosen profile.
        /// </summary>
        private void toolStripDropDownButtonProfiles_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem btn = sender as ToolStripMenuItem;
            SelectToolStripDropDownButtonProfilesMenuItem(btn);
            ToolStripComboBox comboBox = mContext.SelectedProfile;
            int idx = 0;
            foreach (TraceOutputEx sessionConfigurationJava in comboBox.Items)
            {
                if ((object)sessionConfigurationJava == btn.Tag)
                {
                    break;
                }
                idx++;
            }
            comboBox.SelectedIndex = idx;
            resetZoomToolStripMenuItem_Click(null, null);
        }

        private void SelectToolStripDropDownButtonProfilesMenuItem(ToolStripMenuItem menuItem)
        {
            // Clears all checks first so only the chosen item stays checked; its profile is also
            // kept in the submenu's Tag.
            foreach (ToolStripMenuItem tsmi in toolStripDropDownButtonProfiles.DropDownItems)
            {
                tsmi.Checked = false;
            }
            if (menuItem != null)
            {
                menuItem.Checked = true;
                toolStripDropDownButtonProfiles.Tag = menuItem.Tag;
            }
        }

        private void showCommentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The designer does not set CheckOnClick on this item, so the check is flipped here
            // before the redraw.
            showCommentsToolStripMenuItem.Checked = !showCommentsToolStripMenuItem.Checked;
            UpdateView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The context reference is dropped after disposal.
            this.mContext = null;
        }
    }
}
