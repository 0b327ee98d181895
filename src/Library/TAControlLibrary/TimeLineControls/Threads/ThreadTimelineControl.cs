/*
 * Renders one row per thread as a small ChartDirector chart in a scrolling data panel, a bottom
 * panel holding the total ("Non thread") series with a draggable viewport, and a timestamp-axis
 * heading above the rows. Both panels map every viewport fraction to milliseconds by multiplying
 * by lastBoundryValue, the last timestamp. Viewport changes flow through
 * ViewPortControl_ViewPortChanged into UpdateReducedDataset, which slices the timestamps and
 * series to the visible window, redraws every row and pushes the range to the ICpuUsageContext. In
 * comment mode a drag creates a CommentRange instead of zooming. Most work runs on the context, so
 * Context must be set before charts are drawn or clicked.
 */
using ChartDirector;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TAControlLibrary.TimeLineControls.CPU;

namespace TAControlLibrary.TimeLineControls.Threads
{
    public partial class ThreadTimelineControl : UserControl, ICpuTimelineProviderControl
    {
        /// <summary>
        /// Viewport left and width captured by UpdateReducedDataset; the comment path restores them
        /// so that dragging out a comment does not leave the viewer zoomed.
        /// </summary>
        private double savedViewPortLeft;
        private ICpuUsageContext context;
        /// <summary>
        /// Name button currently highlighted in the data panel, or null; DeselectDataControl keeps
        /// it up to date.
        /// </summary>
        private Control lastBackColorChanged = null;
        /// <summary>
        /// Pixel size of the last row chart, set by DrawNameAndValueControls and reused by the
        /// chart builders; the height is always 40.
        /// </summary>
        private int imageWidth;
        private int imageHeight;
        /// <summary>
        /// Dictionary key of the summed series; its row goes to the bottom viewer panel and never
        /// to the thread rows.
        /// </summary>
        private static string toolStripNonThreadSeriesName = "Non thread";
        /// <summary>
        /// Value of the last timestamp, set by SetFullRange. Viewport fractions are converted as ms
        /// = fraction * lastBoundryValue, so with 8400 a left of 0.5 means 4200 ms.
        /// </summary>
        private double lastBoundryValue;
        private double[] timestamps;
        /// <summary>
        /// Wraps the bottom panel's chart viewer; it is replaced every time the viewer row is
        /// rebuilt and serves as the reference viewport for the other charts.
        /// </summary>
        private WinViewPortControl winViewPortControl;
        private Dictionary<uint, double[]> threadSeries2Values;
        /// <summary>
        /// Plot rectangle of whichever chart was built most recently; click-to-time mapping and
        /// GetPixelWidthFromDuration depend on it.
        /// </summary>
        private Rectangle innerRectangle;
        private Dictionary<string, double[]> series2Values;
        private Point lastCursorDownPosition;
        /// <summary>
        /// Row chart that was last under the pointer or clicked; the context menu actions (include,
        /// exclude, comments, save) act on it.
        /// </summary>
        private WinChartViewer lastChart;
        private WinChartMouseUsage viewerMouseUsage;
        /// <summary>
        /// Re-entrancy guard that holds only while ViewPortControl_ViewPortChanged runs, so
        /// viewport updates raised from inside the handler are ignored.
        /// </summary>
        private bool viewportChanging = false;
        /// <summary>
        /// Number of entries drawn in the data panel on the last rebuild. While it matches the new
        /// count, the rows are kept; setting it to 0 forces a full rebuild and changes how
        /// UpdateGUI and SetFullRange behave.
        /// </summary>
        private int controlTimerCounter = 0;
        /// <summary>
        /// Value added to the end of both x-axis scales; it is kept in step with the Multiplier
        /// combo box.
        /// </summary>
        private double civ;
        /// <summary>
        /// Guard that stops UpdateReducedDataset from running again while it is already redrawing
        /// rows.
        /// </summary>
        private bool inChangingThreads = false;
        private double savedViewPortWidth = 1;
        /// <summary>
        /// Divisor used in down-sampling: with a 900 px chart, points are grouped so that about 900
        /// / 2 = 450 remain.
        /// </summary>
        private readonly int imageReplaceCount = 2;

        public ThreadTimelineControl()
        {
            // Registers the ChartDirector license before any chart is constructed.
            Chart.setLicenseCode("CHARTDIRECTOR-LICENSE-CODE");

            InitializeComponent();
            // Both Validated and Leave run the same handler, so a typed multiplier is applied as
            // soon as focus leaves the combo box.
            toolStripComboBoxMultiplier.Validated += toolStripComboBoxMultiplier_Validated;
            toolStripComboBoxMultiplier.Leave += toolStripComboBoxMultiplier_Validated;
            Pelreza.Common.ControlUtilities.SetDoubleBuffered(this);
            Pelreza.Common.ControlUtilities.SetDoubleBuffered(tableLayoutPanelDataControls);
            Pelreza.Common.ControlUtilities.SetDoubleBuffered(tableLayoutPanelViewerControls);
            tableLayoutPanelDataControls.Dock = DockStyle.Fill;
            tableLayoutPanelDataControls.Clear();
            tableLayoutPanelDataControls.AutoScroll = true;
            tableLayoutPanelDataControls.VerticalScroll.Enabled = true;

            tableLayoutPanelViewerControls.Dock = DockStyle.Fill;
            tableLayoutPanelViewerControls.Clear();
            tableLayoutPanelViewerControls.AutoScroll = false;
            tableLayoutPanelViewerControls.BackColor = Color.White;
            // Detaches the handlers of any existing rows before the dictionary is first created.
            RemoveControls(tableLayoutPanelDataControls);
            this.Series2Values = new Dictionary<string, double[]>();


            // Right and bottom padding are set to the system scroll bar sizes, so the charts are
            // not drawn underneath the scroll bars.
            int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
            int horizontalScrollBarWidth = SystemInformation.HorizontalScrollBarHeight;
            tableLayoutPanelDataControls.Padding = new Padding(0, 0, verticalScrollBarWidth, horizontalScrollBarWidth);
            tableLayoutPanelViewerControls.Padding = new Padding(0, 0, verticalScrollBarWidth, horizontalScrollBarWidth);
            tableLayoutPanelDataControls.SizeChanged += new EventHandler(tableLayoutPanelDataControls_SizeChanged);
            tableLayoutPanelViewerControls.SizeChanged += new EventHandler(tableLayoutPanelViewerControls_SizeChanged);
            // Starts with keyboard focus on the data panel; the result is not used.
            bool z = tableLayoutPanelDataControls.Focus();
            pictureBoxHeading.GotFocus += new EventHandler(pictureBoxHeading_GotFocus);
            tableLayoutPanelDataControls.Layout += new LayoutEventHandler(tableLayoutPanelDataControls_Layout);
            contextMenuStripDataControls.Opening += new CancelEventHandler(contextMenuStripDataControls_Opening);
        }

        /// <summary>
        /// Reads the combo box text as a double and hands it to the context. Parse errors and a
        /// null context are swallowed by the empty catch, so invalid text has no effect.
        /// </summary>
        private void toolStripComboBoxMultiplier_Validated(object sender, EventArgs e)
        {
            try
            {
                double multiplier = double.Parse(toolStripComboBoxMultiplier.Text);
                context.ChangeCIV(multiplier);
            }
            catch
            {
            }
        }

        private void tableLayoutPanelDataControls_Layout(object sender, LayoutEventArgs e)
        {
        }

        /// <summary>
        /// Sends focus from the heading chart on to the data rows.
        /// </summary>
        private void pictureBoxHeading_GotFocus(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Hides Control.Focus. It focuses the data panel and then the control at column 0, row 0,
        /// which is the first thread's name button; it does nothing further when the panel is
        /// empty.
        /// </summary>
        public new void Focus()
        {
            bool a = this.tableLayoutPanelDataControls.Focus();
            Control ctrl = this.tableLayoutPanelDataControls.GetControlFromPosition(0, 0);
            if (ctrl == null)
                return;
            bool b = ctrl.Focus();
        }

        /// <summary>
        /// Resets the main viewer to the full range and sets controlTimerCounter to 0 so the next
        /// draw rebuilds every row. When all is true the profile submenu is emptied as well.
        /// Exceptions are swallowed.
        /// </summary>
        public void CleanUp(bool all)
        {
            try
            {
                if (winViewPortControl != null)
                {
                    if (winViewPortControl.Viewer != null)
                    {
                        winViewPortControl.Viewer.ViewPortLeft = 0;
                        winViewPortControl.Viewer.ViewPortWidth = 1;
                        winViewPortControl.Viewer.updateViewPort(true, true);
                    }
                }
                controlTimerCounter = 0;
                if (all)
                {
                    toolStripMenuItemProfile.DropDownItems.Clear();
                }
                toolStripMenuItemProfile.Tag = null;
            }
            catch (Exception)
            {
            }
        }

        public void UpdateView()
        {
            UpdateGUI();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            bool a = tableLayoutPanelDataControls.Focus();
        }

        /// <summary>
        /// Unhooks every handler that DrawNameAndValueControls and GetDataControlForViewer attach
        /// and releases chart references before clearing the panel, so discarded buttons and
        /// viewers do not keep raising events on this control.
        /// </summary>
        private void RemoveControls(TableLayoutPanelEx tlp)
        {
            foreach (Control c in tlp.Controls)
            {
                switch (c)
                {
                    case Button button:
                        button.Enter -= SelectDataControlHandler;
                        button.MouseLeave -= DeselectDataControlHandler;
                        button.MouseDown -= NameButtonMouseDown;
                        break;
                }
                if (c is WinChartViewer epV)
                {
                    epV.Chart = null;
                    epV.Click -= ePV_Click;
                    epV.MouseDownHotSpot -= ePV_NotClickHotSpot;
                    epV.MouseClick -= ePV_MouseClick;
                    epV.MouseEnter -= EPVMouseEnter;
                    epV.MouseLeave -= EPVMouseLeave;
                    epV.ClickHotSpot -= ePV_ClickHotSpot;
                    epV.ViewPortChanged -= ViewPortControl_ViewPortChanged;
                    epV.ContextMenuStrip = null;
                }
            }
            tlp.Clear();
        }

        /// <summary>
        /// Setting Civ also writes the value into the Multiplier combo box text, so the box shows
        /// the value the axes use.
        /// </summary>
        public double Civ
        {
            get => civ;
            set
            {
                civ = value;
                toolStripComboBoxMultiplier.Text = civ.ToString();
            }
        }

        public double StartTimeMs { get; set; } = -1;
        public double DurationMs { get; set; } = -1;

        /// <summary>
        /// FromMs and TillMs are views of StartTimeMs and DurationMs; for example, a start of 1000
        /// and a duration of 500 give a TillMs of 1500.
        /// </summary>
        public double FromMs => StartTimeMs;

        public double TillMs => this.FromMs + DurationMs;

        /// <summary>
        /// Redraws the bottom viewer row and then the heading; the heading call also rebuilds the
        /// thread rows when their count has changed. Data panel layout is suspended only when
        /// controlTimerCounter is 0, that is, when a full rebuild is expected. Drawing errors are
        /// swallowed, so the viewport refresh and every ResumeLayout always run.
        /// </summary>
        private void UpdateGUI()
        {
            this.SuspendLayout();
            bool tableLayoutPanelDataControlsSuspended = false;
            if (controlTimerCounter == 0)
            {
                tableLayoutPanelDataControls.SuspendLayout();
                tableLayoutPanelDataControlsSuspended = true;
            }

            this.tableLayoutPanelViewerControls.SuspendLayout();
            try
            {
                DrawViewerControls();
                DrawHeading();
            }
            catch (Exception)
            {
            }

            var viewer = winViewPortControl?.Viewer;
            if (viewer != null)
            {
                viewer.updateViewPort(true, true);
            }
            this.tableLayoutPanelViewerControls.ResumeLayout();
            if (tableLayoutPanelDataControlsSuspended)
                tableLayoutPanelDataControls.ResumeLayout();
            this.ResumeLayout();
        }

        public void ShowHasData(bool hasData)
        {
        }

        /// <summary>
        /// Moves the main viewport to a time window given in absolute ms. Example: from 1500, till
        /// 2500 and an offset of 500 give 1000..2000 with a duration of 1000; with lastBoundryValue
        /// 10000 this becomes width 0.1 and left 0.1. Width and left are reduced first when they
        /// shrink, and then both are set and the whole GUI is redrawn.
        /// </summary>
        public void ShowTimeLine(double fromMs, double tillMs, double startTimeOffsetMs)
        {
            fromMs -= startTimeOffsetMs;
            tillMs -= startTimeOffsetMs;
            DurationMs = tillMs - fromMs;
            WinChartViewer viewer = winViewPortControl.Viewer;
            if (viewer == null)
            {
                return;
            }
            double newWidth = DurationMs / lastBoundryValue;
            double left = (fromMs - 0) / lastBoundryValue;
            if (newWidth < viewer.ViewPortWidth) viewer.ViewPortWidth = newWidth;
            if (left < viewer.ViewPortLeft) viewer.ViewPortLeft = left;
            viewer.ViewPortWidth = newWidth;
            viewer.ViewPortLeft = left;
            viewer.updateViewPort(true, true);
            UpdateGUI();
        }


        /// <summary>
        /// The handler removes itself while it runs and subscribes again at the end, so the layout
        /// changes it causes do not call it recursively.
        /// </summary>
        private void tableLayoutPanelDataControls_SizeChanged(object sender, EventArgs e)
        {
            tableLayoutPanelDataControls.SizeChanged -= tableLayoutPanelDataControls_SizeChanged;
            this.SuspendLayout();
            try
            {
                DrawHeading();
            }
            catch (Exception)
            {
            }

            var winViewport = winViewPortControl;
            var viewer = winViewport?.Viewer;
            viewer?.updateViewPort(true, true);
            foreach (Control c in this.tableLayoutPanelDataControls.Controls)
            {
                // Each row viewer's ViewPortChanged is detached around updateViewPort, so
                // refreshing rows after a resize does not start the zoom and sync logic.
                if (c is WinChartViewer winBorder && winBorder != null)
                {
                    winBorder.ViewPortChanged -= ViewPortControl_ViewPortChanged;
                    winBorder.updateViewPort(true, true);
                    winBorder.ViewPortChanged += ViewPortControl_ViewPortChanged;
                }
            }
            this.ResumeLayout();
            tableLayoutPanelDataControls.SizeChanged += tableLayoutPanelDataControls_SizeChanged;
        }

        /// <summary>
        /// Rebuilds the thread rows when needed and then redraws the heading axis from the full
        /// timestamp array. The image is rendered here, and only the assignment to the control is
        /// passed to Utility.SafeInvoke.
        /// </summary>
        private void DrawHeading()
        {
            DrawNameAndValueControls(false);
            if (timestamps != null)
            {
                XYChart chart = DrawChart(timestamps);
                Image image = chart.makeImage();
                Action<object> apply = state =>
                {
                    pictureBoxHeading.Image = image;
                    pictureBoxHeading.Chart = chart;
                };
                Utility.SafeInvoke(pictureBoxHeading, apply, Array.Empty<object>());
            }
        }

        /// <summary>
        /// Rebuilds only the bottom viewer row when its panel is resized; both panels are suspended
        /// so they lay out once. Errors are swallowed.
        /// </summary>
        private void tableLayoutPanelViewerControls_SizeChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            tableLayoutPanelViewerControls.SuspendLayout();
            tableLayoutPanelDataControls.SuspendLayout();
            try
            {
                DrawViewerControls();
            }
            catch (Exception)
            {
            }
            tableLayoutPanelDataControls.ResumeLayout();
            tableLayoutPanelViewerControls.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// A viewport width of 0 would make every ms conversion produce an empty range, so it is
        /// reset to the full width of 1.
        /// </summary>
        private void DrawViewerControls()
        {
            DrawNameAndValueControls(true);
            if (winViewPortControl != null)
            {
                if (winViewPortControl.Viewer.ViewPortWidth == 0)
                {
                    winViewPortControl.Viewer.ViewPortWidth = 1;
                    winViewPortControl.Viewer.updateViewPort(true, true);
                }
            }
        }

        /// <summary>
        /// Setting this rebuilds Series2Values. Each thread id gets a "Thread {id}" key, and a "Non
        /// thread" entry holds the per-index sum over the thread series. Example: thread 7 [1,2]
        /// and thread 9 [3,4] give "Non thread" [4,6]. With no threads, "Non thread" is an empty
        /// array.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<uint, double[]> ThreadSeries2Values
        {
            get => threadSeries2Values;
            set
            {
                threadSeries2Values = value;
                Series2Values = new Dictionary<string, double[]>();
                foreach (uint threadId in threadSeries2Values.Keys)
                {
                    string key = string.Format("Thread {0}", threadId);
                    Series2Values[key] = threadSeries2Values[threadId];
                }
                if (threadSeries2Values.Count > 0)
                {
                    // The total's length is taken from the last thread array enumerated; the sum
                    // runs before the "Non thread" key is added, so only thread series are summed.
                    double[] total = null;
                    foreach (KeyValuePair<uint, double[]> pair in threadSeries2Values)
                    {
                        total = new double[pair.Value.Length];
                    }
                    for (int i = 0; i < total.Length; i++)
                    {
                        double sum = 0;
                        foreach (double[] values in Series2Values.Values)
                        {
                            sum += values[i];
                        }
                        total[i] = sum;
                    }
                    Series2Values[toolStripNonThreadSeriesName] = total;
                    return;
                }
                Series2Values[toolStripNonThreadSeriesName] = new double[0];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Dictionary<string, double[]> Series2Values
        {
            get => series2Values;
            set => series2Values = value;
        }

        public ICpuUsageContext Context
        {
            get => context;
            set => context = value;
        }

        private static Color SelectedBackColor => Color.FromArgb(255, 0, 122, 204);

        private static Color UnselectedBackColor => Color.Transparent;

        protected override void OnLoad(EventArgs e)
        {
            controlTimerCounter = 0;
            base.OnLoad(e);
            toolStripButtonMarkStackTrace.Checked = true;
        }

        /// <summary>
        /// Builds rows from Series2Values. With viewerControls true, only the "Non thread" row is
        /// built, into the bottom panel, as a chart with axes and a new WinViewPortControl.
        /// Otherwise one name button and one empty chart viewer are built per visible thread in the
        /// data panel, and UpdateReducedDataset then fills in their charts. The data pass is
        /// skipped when the row count equals controlTimerCounter.
        /// </summary>
        private void DrawNameAndValueControls(bool viewerControls)
        {
            if (Series2Values == null)
            {
                return;
            }

            Font displayF = this.Font;
            int width = tableLayoutPanelDataControls.ChartWidth;
            const int height = 40;
            this.imageWidth = width;
            this.imageHeight = height;

            // A Graphics object is created only for the data pass, where it measures button text,
            // and is disposed at the end of the method.
            Graphics graphics = null;

            if (!viewerControls)
            {
                graphics = this.CreateGraphics();
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            }
            int guiControlNameWidth = 400;
            int widestStringWidth = 0;
            int guiControlDrawCount = 0;
            // Keys are negated CPU times, so the busiest thread sorts first; DuplicateKeyComparer
            // lets threads with equal CPU time both stay. Threads that are filtered out, or that
            // have no info, are left out.
            SortedDictionary<double, string> series2valuesSortedByImportance = new SortedDictionary<double, string>(new DuplicateKeyComparer<double>());
            foreach (string key in Series2Values.Keys)
            {
                if (key != toolStripNonThreadSeriesName)
                {
                    string threadIdString = key;
                    uint threadId = ConvertToUInt(threadIdString);

                    if (context != null && !context.IsThreadFiltered(threadId))
                    {
                        var info = context.GetThreadInfo(threadId);
                        if (info != null)
                        {
                            series2valuesSortedByImportance.Add(-info.CPUTime, key);
                        }
                    }
                }
            }
            if (Series2Values.ContainsKey(toolStripNonThreadSeriesName))
            {
                // double.MaxValue puts the summed series last.
                series2valuesSortedByImportance.Add(double.MaxValue, toolStripNonThreadSeriesName);
            }
            if (!viewerControls)
            {
                // Row count unchanged since the last rebuild: the existing rows are kept.
                // Filtering a thread in or out changes the count and forces a rebuild.
                if (series2valuesSortedByImportance.Count == controlTimerCounter)
                {
                    return;
                }
                controlTimerCounter = series2valuesSortedByImportance.Count;
            }

            if (viewerControls)
            {
                RemoveControls(tableLayoutPanelViewerControls);
            }
            else
            {
                RemoveControls(tableLayoutPanelDataControls);
            }
            foreach (string key in series2valuesSortedByImportance.Values)
            {
                bool isThreadViewer = key == toolStripNonThreadSeriesName;
                // Each pass builds only its own kind of row: the "Non thread" key in the viewer
                // pass and thread keys in the data pass.
                if (isThreadViewer != viewerControls) continue;

                double[] seriesValues = Series2Values[key];
                Button nameButton = new Button
                {
                    Enabled = true,
                    Text = key,
                    Font = displayF,
                    BackColor = Color.Transparent,
                    Tag = key,
                    FlatStyle = FlatStyle.Flat,
                    Margin = new Padding(0, 2, 0, 2),
                    Padding = new Padding(0, 0, 0, 0),
                };
                nameButton.FlatAppearance.BorderSize = 0;
                nameButton.TextAlign = ContentAlignment.TopLeft;
                nameButton.Enter += SelectDataControlHandler;
                nameButton.MouseLeave += DeselectDataControlHandler;
                nameButton.MouseDown += NameButtonMouseDown;

                if (!viewerControls)
                {
                    widestStringWidth = (int)Math.Ceiling(Math.Max(graphics.MeasureString(nameButton.Text + " - cpu time:", displayF, guiControlNameWidth, new StringFormat(StringFormatFlags.NoClip)).Width, widestStringWidth));
                }
                WinChartViewer wpV = GetDataControlForViewer(key);
                if (isThreadViewer)
                {
                    // Only the bottom row gets a chart at this point. It is rendered here and
                    // attached to the viewer and viewport control through Utility.SafeInvoke, and
                    // winViewPortControl is replaced by the new control.
                    XYChart chart = CreateImageFromDataSeries(seriesValues, timestamps, true);
                    Image im = chart.makeImage();
                    WinViewPortControl viewPort = new WinViewPortControl();
                    winViewPortControl = viewPort;
                    Action<object> apply = state =>
                    {
                        wpV.Image = im;
                        wpV.Chart = chart;
                        viewPort.Viewer = wpV;
                        viewPort.Dock = DockStyle.Fill;
                        viewPort.Image = im;
                        viewPort.Chart = chart;
                    };
                    Utility.SafeInvoke(pictureBoxHeading, apply, Array.Empty<object>());
                    tableLayoutPanelViewerControls.AddControl(nameButton, 0);
                    tableLayoutPanelViewerControls.AddControl(viewPort, 1);
                }
                else
                {
                    tableLayoutPanelDataControls.AddControl(nameButton, 0);
                    tableLayoutPanelDataControls.AddControl(wpV, 1);
                }
                // Every chart, including the main viewer, reports viewport changes to the same
                // handler.
                wpV.ViewPortChanged += ViewPortControl_ViewPortChanged;
                guiControlDrawCount++;
            }
            if (!viewerControls)
            {
                // Draws the charts of the newly created thread rows for the current viewport
                // window.
                bool hasData = UpdateReducedDataset();
            }
            if (!viewerControls)
            {
                graphics?.Dispose();
            }
        }

        /// <summary>
        /// Creates a row viewer restricted to horizontal zoom and scroll, with the current window
        /// converted to fractions. ZoomInWidthLimit of 1 / lastBoundryValue caps zooming at 1 ms;
        /// for example, 10000 gives 0.0001. The shared context menu and all mouse handlers are
        /// attached here and detached again in RemoveControls.
        /// </summary>
        private WinChartViewer GetDataControlForViewer(string name)
        {
            WinChartViewer chartViewer = new WinChartViewer
            {
                Tag = name,
                ZoomDirection = WinChartDirection.Horizontal,
                MouseUsage = viewerMouseUsage,
                ScrollDirection = WinChartDirection.Horizontal,
                ViewPortTop = 0,
                ViewPortHeight = 1,
                ViewPortLeft = StartTimeMs / lastBoundryValue,
                ViewPortWidth = DurationMs / lastBoundryValue,
                ZoomInWidthLimit = 1 / lastBoundryValue,
            };
            chartViewer.Click += ePV_Click;
            chartViewer.MouseDownHotSpot += ePV_NotClickHotSpot;
            chartViewer.MouseClick += ePV_MouseClick;
            chartViewer.MouseEnter += EPVMouseEnter;
            chartViewer.MouseLeave += EPVMouseLeave;
            chartViewer.ClickHotSpot += ePV_ClickHotSpot;
            chartViewer.ContextMenuStrip = contextMenuStripDataControls;
            chartViewer.updateViewPort(true, true);
            return chartViewer;
        }

        /// <summary>
        /// Forgets lastChart only when the pointer has moved above or below that row's vertical
        /// bounds, so leaving it sideways or onto its context menu still targets the same row.
        /// </summary>
        private void EPVMouseLeave(object sender, EventArgs e)
        {
            if (lastChart == null)
            {
                return;
            }
            Point pos = tableLayoutPanelDataControls.PointToClient(Control.MousePosition);
            if (pos.Y <= lastChart.Location.Y || pos.Y >= (lastChart.Location.Y + lastChart.Height))
            {
                lastChart = null;
            }
        }

        private void ePV_NotClickHotSpot(object sender, WinHotSpotEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                LastCursorDownPosition = e.Location;
            }
        }

        /// <summary>
        /// Pointer position in chart coordinates from the last right-button press, recorded before
        /// the context menu opens.
        /// </summary>
        public Point LastCursorDownPosition { get => lastCursorDownPosition; set => lastCursorDownPosition = value; }

        /// <summary>
        /// Reflects the toggle menu item, which its click handler flips by hand.
        /// </summary>
        public bool CommentsVisible => toolStripMenuItemToggleComments.Checked;

        /// <summary>
        /// A right click records the position and, in zoom-out mode, resets that viewer to the full
        /// range and leaves zoom-out mode. A left click in mark mode converts the pixel to a time
        /// and asks the context to mark and show the stack there.
        /// </summary>
        private void ePV_MouseClick(object sender, MouseEventArgs e)
        {
            WinChartViewer chartViewer = sender as WinChartViewer;
            if (e.Button == MouseButtons.Right)
            {
                Point screenPos = System.Windows.Forms.Cursor.Position;
                LastCursorDownPosition = new Point(e.X, e.Y);
            }

            if (e.Button == MouseButtons.Right && toolStripButtonZoomOut.Checked)
            {
                chartViewer.ViewPortTop = 0;
                chartViewer.ViewPortHeight = 1;
                chartViewer.ViewPortLeft = 0;
                chartViewer.ViewPortWidth = 1;
                chartViewer.updateViewPort(true, true);
                toolStripButtonZoomOut.Checked = false;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (this.toolStripButtonMarkStackTrace.Checked)
                {
                    int mouseX = chartViewer.PlotAreaMouseX - innerRectangle.Left;
                    if (mouseX < 0) return;
                    int width = innerRectangle.Width;
                    XYChart v = chartViewer.Chart as XYChart;
                    double xmax = v.xAxis().getMaxValue();
                    double xmin = v.xAxis().getMinValue();
                    double xchartRange = xmax - xmin;
                    double xpixelRange = width;
                    // Linear pixel-to-value mapping. Example: inner width 840, axis 0..8400 and
                    // mouseX 420 give 0 + 420 * (8400 / 840) = 4200.
                    double chartX = xmin + mouseX * (xchartRange / xpixelRange);
                    context.MarkAndShowStack(chartX);
                }

            }
        }

        private void ePV_ClickHotSpot(object sender, WinHotSpotEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.LastCursorDownPosition = e.Location;
            }
            lastChart = sender as WinChartViewer;
        }

        /// <summary>
        /// Makes the entered row the lastChart and prepares its tooltip map. Any failure, including
        /// a sender that is not a WinChartViewer, is swallowed.
        /// </summary>
        private void EPVMouseEnter(object sender, EventArgs e)
        {
            try
            {
                WinChartViewer c = (WinChartViewer)sender;
                lastChart = sender as WinChartViewer;
                BaseChart ch = c.Chart;
                SetDataControlTooltip(sender as WinChartViewer, ch);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the hover image map on a pool thread once per viewer; a viewer that already has
        /// an ImageMap is skipped. The number format places the culture's group and decimal
        /// separators after a precision of 2, so ChartDirector formats tooltip values the same way
        /// the user's locale does.
        /// </summary>
        private void SetDataControlTooltip(WinChartViewer epc, BaseChart ch)
        {
            // We do this in a thread so we don't freeze the tooltip when timeframe is large.
            ThreadPool.QueueUserWorkItem
            (
                _bgThread =>
                {
                    if (epc.ImageMap != null)
                        return;
                    if (epc.Chart != null)
                    {
                        try
                        {
                            string groupSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                            string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            string numberFormat = "2" + groupSeparator + decimalSeparator;
                            epc.ImageMap = ch.getHTMLImageMap("clickable", "", "title='[{dataSetName}] {value|" + numberFormat + "} (Point: {x|" + numberFormat + "})'");
                        }
                        catch { }
                    }
                }
            );
        }

        /// <summary>
        /// Builds the heading chart: 20 px tall with a plot area of height 0, so only the axes
        /// show. The primary axis carries relative ms and the secondary axis absolute timestamps.
        /// It writes innerRectangle, so the heading's margins become the reference for click
        /// mapping until another chart is built.
        /// </summary>
        private XYChart DrawChart(double[] timestamps)
        {
            int width = imageWidth;
            int height = 20;
            int h = 0;
            XYChart v = new XYChart(width, height);
            // ChartDirector colours here are 24-bit RGB, so the alpha byte of the .NET colour is
            // masked off.
            v.setBackground(this.BackColor.ToArgb() & 0xffffff);
            int transparent = Color.Transparent.ToArgb() & 0xffffff;
            v.yAxis().setColors(transparent, transparent);
            v.yAxis2().setColors(transparent, transparent);
            v.yAxis().setAutoScale();

            const int margin = 20;
            const int xmargin = 30;
            innerRectangle = new Rectangle(xmargin, margin, width - 2 * xmargin, h);
            v.setPlotArea(innerRectangle.Left, innerRectangle.Top, innerRectangle.Width, innerRectangle.Height, Chart.CColor(Color.White), Chart.CColor(Color.White), Chart.CColor(Color.White));
            v.setClipping();
            AreaLayer dataControl = v.addAreaLayer2(Chart.Stack);
            double[] values = timestamps;
            // When there are at least as many timestamps as pixels, they are grouped through
            // ArrayMath and reduced to the first value of each group. Example: 9000 timestamps at
            // 900 px give a spacing of 9000 / (900 / 2) = 20.
            if (values.Length >= width)
            {
                ArrayMath m = new ArrayMath(timestamps);
                ArrayMath ms = m.selectRegularSpacing(timestamps.Length / (width / imageReplaceCount));
                values = m.aggregate(timestamps, Chart.AggregateFirst);
            }
            dataControl.setXData(values);
            dataControl.setLineWidth(1);
            if (context != null)
            {
                try
                {
                    // At least two points are needed to set a scale; axis errors are swallowed,
                    // leaving a chart without labels.
                    if (values.Length > 1)
                    {
                        double maxVal = SetupDateTimeXAxis(v, values[0], values[values.Length - 1]);
                        DateTime start = context.GetAbsoluteStartTime(null).AddMilliseconds(values[0]);
                        DateTime end = context.GetAbsoluteStartTime(null).AddMilliseconds(values[values.Length - 1]);
                        DateTime maxDate = SetupTimestampAxis(v, start, end);
                    }
                }
                catch (Exception)
                {
                }
            }
            return v;
        }

        /// <summary>
        /// Builds a row chart. With showAxes true (the bottom viewer) the height comes from the
        /// viewer panel, 44 px are reserved and the plot starts 20 px down for axis labels.
        /// Otherwise the y scale is fixed at 0..1, the axes are hidden and the context adds its
        /// info marks. Timestamps and series are reduced with the same ArrayMath, so both arrays
        /// keep matching lengths.
        /// </summary>
        private XYChart CreateImageFromDataSeries(double[] dataSeries, double[] timestamps, bool showAxes = false)
        {
            int width = imageWidth;
            int height = imageHeight;
            int actualPlotAreaHeightForDeepStats = imageHeight;
            int top = 0;
            int xmargin = 30;
            if (showAxes)
            {
                height = tableLayoutPanelViewerControls.Height - 6;
                actualPlotAreaHeightForDeepStats = height - 44;
            }
            XYChart v = new XYChart(width, height);
            double[] values;
            ArrayMath m = null;
            if (!showAxes)
            {
                v.yAxis().setLinearScale(0, 1, 1);
                int transparent = Color.Transparent.ToArgb() & 0xffffff;
                v.yAxis().setColors(transparent, transparent);
                v.yAxis2().setColors(transparent, transparent);
                v.xAxis2().setColors(transparent, transparent, transparent);
            }
            else
            {
                v.yAxis().setAutoScale();
                top = 20;
                xmargin = 30;
            }
            innerRectangle = new Rectangle(xmargin, top, width - 2 * xmargin, actualPlotAreaHeightForDeepStats);
            v.setPlotArea(innerRectangle.Left, innerRectangle.Top, innerRectangle.Width, innerRectangle.Height, Chart.CColor(Color.White), Chart.CColor(Color.White), Chart.CColor(Color.White));
            v.setClipping();
            AreaLayer dataControl = v.addAreaLayer2(Chart.Stack);
            values = timestamps;
            if (values.Length >= imageWidth)
            {
                m = new ArrayMath(timestamps);
                ArrayMath mp = m.selectRegularSpacing(timestamps.Length / (imageWidth / imageReplaceCount));
                values = m.aggregate(timestamps, Chart.AggregateFirst);
            }
            if (dataSeries != null)
            {
                double[] preAgg = dataSeries;
                if (m != null)
                {
                    // The series is averaged over the same groups in which the timestamps keep
                    // their first value.
                    preAgg = m.aggregate(preAgg, Chart.AggregateAvg);
                }
                dataControl.addDataSet(preAgg, Color.Gray.ToArgb() & 0xffffff);
            }
            dataControl.setXData(values);
            dataControl.setLineWidth(1);
            if (context != null)
            {
                try
                {
                    if (values.Length > 1)
                    {
                        double maxVal = SetupDateTimeXAxis(v, values[0], values[values.Length - 1]);
                        DateTime start = context.GetAbsoluteStartTime(null).AddMilliseconds(values[0]);
                        DateTime end = context.GetAbsoluteStartTime(null).AddMilliseconds(values[values.Length - 1]);
                        DateTime maxDate = SetupTimestampAxis(v, start, end);
                    }
                }
                catch (Exception)
                {
                }
            }
            if (!showAxes)
            {
                context.AddAllInfoMarks(v, checkBoxShowThreadMarks.Checked);
            }
            v.setRoundedFrame(Chart.CColor(this.BackColor));
            return v;
        }

        /// <summary>
        /// Sets the primary x axis to the ms range, extended at the end by Civ, with the label
        /// format chosen by the total span in lastBoundryValue: spans under a minute show three
        /// decimals, spans under an hour show minutes and seconds, and longer spans show hours.
        /// </summary>
        private double SetupDateTimeXAxis(XYChart v, double values0, double values1)
        {
            Axis xAxis2 = v.xAxis();
            xAxis2.setDateScale(values0, values1 + Civ);
            xAxis2.setFormatCondition("msTicks");
            if (lastBoundryValue < 500)
            {
                xAxis2.setLabelFormat("{value|3}");
            }
            else if (lastBoundryValue < 5000)
            {
                xAxis2.setLabelFormat("{value|3}");
            }
            else if (lastBoundryValue < 30000)
            {
                xAxis2.setLabelFormat("{value|3}");
            }
            else if (lastBoundryValue < 60000)
            {
                xAxis2.setLabelFormat("{value|3}");
            }
            else if (lastBoundryValue < 60 * 60 * 1000)
            {
                xAxis2.setLabelFormat("{value}m:{value|0}s");
            }
            else
            {
                xAxis2.setLabelFormat("{value}h:{value}m:{value}s");
            }
            xAxis2.setDateScale(values0, values1 + Civ); // to forceformatconditions to be rendered
            return values1;
        }

        /// <summary>
        /// Sets the secondary x axis to absolute times, adding 1 ms to spans under one second and
        /// Civ ms at the end. The chosen format condition depends on the span (year, month, day or
        /// duration), and duration ticks are then relabelled by hand.
        /// </summary>
        private DateTime SetupTimestampAxis(XYChart c, DateTime startDateTime, DateTime endDateTime)
        {
            Axis xAxis2 = c.xAxis2();
            if ((endDateTime - startDateTime).TotalSeconds < 1)
            {
                endDateTime = endDateTime.AddMilliseconds(1);
            }
            xAxis2.setDateScale(startDateTime, endDateTime.AddMilliseconds(Civ));
            xAxis2.setFormatCondition("day", 360 * 86400);
            xAxis2.setLabelFormat("{value|d-mmm-yyyy}");
            xAxis2.setFormatCondition("day", 30 * 86400);
            xAxis2.setMultiFormat(Chart.StartOfYearFilter(), "d-mmm-yyyy<br>\n{value|ms.uuuuuu}", Chart.AllPassFilter(), "d-mmm");
            xAxis2.setFormatCondition("day", 86400);
            xAxis2.setMultiFormat(Chart.StartOfYearFilter(), "{value|d-mmm-yyyy}<br>\n{value|ms.uuuuuu}", Chart.StartOfMonthFilter(), "d-mmm");
            xAxis2.setMultiFormat2(Chart.AllPassFilter(), "{value|ms.uuuuuu}");
            xAxis2.setFormatCondition("duration");
            xAxis2.setMultiFormat2(Chart.AllPassFilter(), "{value|S}");

            c.layout(); // Required for getLabel() below to work.

            // Here we manually generate the x-axis labels. This is because ChartDirector cannot really
            // represent microsecond-based time scale properly. Normally when there are microsecond data,
            // the x-axis labels are formatted directly based on microseconds.
            double[] ticks = xAxis2.getTicks();
            // Second of the last tick that was given a full mm:ss label, so later ticks in the
            // same second show only the fractional part.
            double prevSeconds = 0;
            for (int i = 0; i < ticks.Length; i++)
            {
                string label = xAxis2.getLabel(ticks[i]); // Get the ChartDirector tick label
                if (!string.IsNullOrEmpty(label))
                {
                    // Only ticks whose label comes back as the literal duration format string are
                    // relabelled.
                    if (label == "{value|S}")
                    {
                        double currentSeconds = Math.Floor(ticks[i]);
                        // Example: a tick at 12.3456 gives currentSeconds 12, t 12.346 and
                        // fraction 0.346, which formats as "000346".
                        double t = Math.Round(ticks[i], 3);
                        double fraction = t - currentSeconds;
                        string microSecs = String.Format("{0:000000}", fraction * 1000);
                        // A fraction that formats as all zeros is treated as a whole-second
                        // boundary: it is counted as the next second, and no fractional part is
                        // shown.
                        if (microSecs == "000000")
                        {
                            currentSeconds += 1;
                            fraction = 0;
                        }
                        string seconds = c.formatValue(t - fraction, "mm:ss");
                        string tickLabel;
                        // The first tick of a new second shows mm:ss, with the fraction on a
                        // second line after the ChartDirector line break; later ticks in that
                        // second show only the fraction.
                        if (currentSeconds != prevSeconds)
                        {
                            if (fraction > 0)
                            {
                                tickLabel = string.Format("{0}<*br*>{1}", seconds, microSecs);
                            }
                            else
                            {
                                tickLabel = string.Format("<*br*>{0}", seconds);
                            }
                            prevSeconds = currentSeconds; // Mark the current second for checking on next iteration
                        }
                        else
                        {
                            tickLabel = microSecs;
                        }
                        xAxis2.addLabel(ticks[i], tickLabel);
                    }
                }
            }
            return endDateTime;
        }
        private void ePV_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When a different button gets focus, the highlighted row's chart is selected and scrolled
        /// into view again, so the highlight stays where it was.
        /// </summary>
        private void SelectDataControlHandler(object sender, EventArgs e)
        {
            if (sender != lastBackColorChanged)
            {
                DeselectDataControl(lastBackColorChanged, false);
            }
        }

        /// <summary>
        /// A left press on a data-row name button highlights that row and raises KeyDown with Enter
        /// for subscribers of this control. Presses on the bottom viewer's button are ignored.
        /// </summary>
        private void NameButtonMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Control ctrl = sender as Control;
            if (ctrl == null)
            {
                return;
            }
            if (ctrl.Parent == this.tableLayoutPanelDataControls)
            {
                DeselectDataControl(ctrl, false);
                this.OnKeyDown(new KeyEventArgs(Keys.Enter));
            }
        }

        /// <summary>
        /// Leaving a data-row button removes hover colouring, except from the highlighted button.
        /// </summary>
        private void DeselectDataControlHandler(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                if (ctrl.Parent == this.tableLayoutPanelDataControls && ctrl != lastBackColorChanged)
                {
                    UnselectDataControl(ctrl);
                }
            }
        }

        /// <summary>
        /// With searchForCtrl false: selects the chart in ctrl's row. If ctrl already carries the
        /// highlight, it only scrolls it into view; otherwise it clears the old highlight, stores
        /// ctrl as lastBackColorChanged and paints it in the selected colours. Layout is suspended
        /// throughout, and every return path resumes it.
        /// </summary>
        private void DeselectDataControl(Control ctrl, bool searchForCtrl)
        {
            if (ctrl == null)
            {
                return;
            }
            TableLayoutPanelEx tablePanel = this.tableLayoutPanelDataControls;
            tablePanel.SuspendLayout();
            int rowIndex;
            if (searchForCtrl)
            {
                ctrl = null;
                foreach (Control c in this.tableLayoutPanelDataControls.Controls)
                {
                    if (c != null)
                    {
                        if (c.Tag == ctrl.Tag)
                        {
                            ctrl = c;
                            break;
                        }
                    }
                }
            }
            rowIndex = GetRowOfControl(ctrl);
            if (rowIndex >= 0)
            {
                Control genEditor = this.tableLayoutPanelDataControls.GetControlFromPosition(1, rowIndex);
                if (genEditor != null && !searchForCtrl)
                {
                    if (genEditor.CanSelect)
                    {
                        genEditor.Select();
                    }
                }
            }
            if (ctrl != null && this.lastBackColorChanged != null)
            {
                if (ctrl.Tag.Equals(this.lastBackColorChanged.Tag) && !searchForCtrl)
                {
                    tablePanel.ScrollControlIntoView(ctrl);
                    tablePanel.ResumeLayout();
                    return;
                }
            }

            if (lastBackColorChanged != null)
            {
                UnselectDataControl(lastBackColorChanged);
            }

            this.lastBackColorChanged = ctrl;
            tablePanel.ScrollControlIntoView(ctrl);
            if (ctrl != null)
            {
                ctrl.BackColor = SelectedBackColor;
                ctrl.ForeColor = Color.White;
            }
            tablePanel.ResumeLayout();
        }

        /// <summary>
        /// Searches both columns of every data row for c and returns that row, or -1 when c is not
        /// in the panel.
        /// </summary>
        private int GetRowOfControl(Control c)
        {
            int i = 0;
            for (i = 0; i < this.tableLayoutPanelDataControls.RowCount; i++)
            {
                if (this.tableLayoutPanelDataControls.GetControlFromPosition(0, i) == c)
                    return i;
                if (this.tableLayoutPanelDataControls.GetControlFromPosition(1, i) == c)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Only buttons are recoloured, so passing a chart viewer has no effect.
        /// </summary>
        private void UnselectDataControl(Control c)
        {
            if (c is Button)
            {
                c.BackColor = UnselectedBackColor;
                c.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Maps the checked mode button to a ChartDirector mouse usage. Later checks override
        /// earlier ones, so if several are checked, sync or scroll (ZoomIn) win over mark
        /// (ScrollOnDrag), which wins over zoom-out. The usage is applied to every data-row viewer
        /// but not to the main viewer.
        /// </summary>
        private void SetMouseUsage()
        {
            WinChartMouseUsage usage = WinChartMouseUsage.Default;
            if (toolStripButtonZoomOut.Checked)
            {
                usage = WinChartMouseUsage.ZoomOut;
            }
            if (toolStripButtonMarkStackTrace.Checked)
            {
                usage = WinChartMouseUsage.ScrollOnDrag;
            }
            if (toolStripButtonScrollBackAndForth.Checked)
            {
                usage = WinChartMouseUsage.ZoomIn;
            }
            if (checkBoxSyncViewport.Checked)
            {
                usage = WinChartMouseUsage.ZoomIn;
            }
            viewerMouseUsage = usage;
            for (int i = 0; i < this.tableLayoutPanelDataControls.RowCount; i++)
            {
                WinChartViewer ePV = this.tableLayoutPanelDataControls.GetControlFromPosition(1, i) as WinChartViewer;
                if (ePV != null)
                {
                    if (ePV != winViewPortControl.Viewer)
                    {
                        ePV.MouseUsage = viewerMouseUsage;
                    }
                }
            }
        }

        public void DrawChart()
        {
            UpdateGUI();
        }

        public void OnResize()
        {
            UpdateGUI();
        }

        /// <summary>
        /// Converts a duration to pixels on the main viewer's axis; for example, 100 ms on an 840
        /// px plot spanning 8400 ms gives 10. Returns 0 when there is no main chart.
        /// </summary>
        public int GetPixelWidthFromDuration(double msValue)
        {
            XYChart c = winViewPortControl?.Viewer?.Chart as XYChart;
            if (c == null)
                return 0;
            else
                return (int)(innerRectangle.Width * (msValue / (c.xAxis().getMaxValue() - c.xAxis().getMinValue())));
        }

        /// <summary>
        /// Stores the full timestamp array and sets lastBoundryValue to its last element, so the
        /// range is measured from 0 and not from the first timestamp. The first call (StartTimeMs
        /// still -1) selects the whole range. The UI work runs on this control's thread through
        /// Invoke; a null array only clears the stored timestamps.
        /// </summary>
        public void SetFullRange(double[] timeStamps)
        {
            controlTimerCounter = 0;
            timestamps = timeStamps;
            if (timestamps == null)
                return;
            double startBoundryValue = timestamps[0];
            double endBoundryValue = timestamps[timestamps.Length - 1];
            lastBoundryValue = endBoundryValue - 0;

            if (StartTimeMs == -1)
            {
                StartTimeMs = 0;
                DurationMs = endBoundryValue;
            }

            EventHandler dwn = delegate (object o, EventArgs z)
            {
                // controlTimerCounter was just set to 0 above, so this branch rebuilds the viewer
                // row and applies the full range; the other branch only reapplies the stored
                // window to the existing viewer.
                if (controlTimerCounter == 0)
                {
                    Utility.BeginWait(this.Parent);
                    DrawViewerControls();
                    if (winViewPortControl != null)
                    {
                        winViewPortControl.Viewer.setFullRange("x", startBoundryValue, endBoundryValue);
                    }

                    if (winViewPortControl != null)
                    {
                        winViewPortControl.Viewer.updateViewPort(true, true);
                    }

                    this.Visible = true;
                    Utility.EndWait(this.Parent);
                }
                else
                {
                    this.Visible = true;
                    WinChartViewer viewer = winViewPortControl.Viewer;
                    viewer.setFullRange("x", startBoundryValue, endBoundryValue);
                    viewer.ViewPortLeft = StartTimeMs / lastBoundryValue;
                    viewer.ViewPortWidth = DurationMs / lastBoundryValue;

                    if (viewer.ViewPortWidth == 0)
                    {
                        viewer.ViewPortWidth = 1;
                    }

                    viewer.updateViewPort(true, true);
                }
            };
            this.Invoke(dwn);
        }

        /// <summary>
        /// Applies a window given in ms from another timeline. Example: start 2000 and duration
        /// 1000 with lastBoundryValue 8000 give left 0.25 and width 0.125. An unchanged window
        /// returns early unless doComment is set, and in that case the viewport is left alone and
        /// only redrawn. The viewport event is detached around updateViewPort, so the change is not
        /// sent back to other timelines.
        /// </summary>
        public void UpdateViewportInternal(double startTime, double duration, bool doComment)
        {
            double newStart = startTime / lastBoundryValue;
            double newWidth = duration / lastBoundryValue;
            if (winViewPortControl == null || winViewPortControl.Viewer == null)
                return;
            WinChartViewer viewer = winViewPortControl.Viewer;
            if (viewer.ViewPortLeft == newStart && viewer.ViewPortWidth == newWidth && !doComment)
                return;
            if (!doComment)
            {
                viewer.ViewPortLeft = newStart;
                viewer.ViewPortWidth = newWidth;
            }
            UpdateReducedDataset(true, true, false, doComment, null);
            viewer.ViewPortChanged -= ViewPortControl_ViewPortChanged;
            viewer.updateViewPort(true, true);
            viewer.ViewPortChanged += ViewPortControl_ViewPortChanged;
        }

        private void ViewPortControl_ViewPortChanged(object sender, WinViewPortEventArgs e)
        {
            // The flag is set only for the length of this handler.
            if (viewportChanging)
            {
                return;
            }
            viewportChanging = true;
            if (!this.Visible)
            {
                viewportChanging = false;
                return;
            }
            // While this button is checked, a viewport change made by dragging is treated as a
            // request for a comment range, and the info marks of every row are then drawn again.
            if (checkBoxSyncViewport.Checked)
            {
                UpdateReducedDataset(e.NeedUpdateChart, e.NeedUpdateImageMap, true, checkBoxSyncViewport.Checked, sender as WinChartViewer);
                if (context != null)
                {
                    for (int i = 0; i < this.tableLayoutPanelDataControls.RowCount; i++)
                    {
                        WinChartViewer ePV = this.tableLayoutPanelDataControls.GetControlFromPosition(1, i) as WinChartViewer;
                        if (ePV != null)
                        {
                            XYChart ch = ePV.Chart as XYChart;
                            if (ch != null)
                            {
                                try
                                {
                                    context.AddAllInfoMarks(ch, checkBoxShowThreadMarks.Checked);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                viewportChanging = false;
                return;
            }
            // The sender may be a chart viewer or the viewport control; in the second case its
            // wrapped viewer is used.
            WinChartViewer viewer = sender as WinChartViewer;
            if (viewer == null)
            {
                viewer = (sender as WinViewPortControl)?.Viewer;
            }

            UpdateAfterManualZoom(viewer);
            viewportChanging = false;
        }

        /// <summary>
        /// After a zoom or scroll, Analyze is enabled only while the view is narrower than the full
        /// range. Rows are rebuilt for the new window, the heading is set to the main viewport and
        /// redrawn from the reduced timestamps, and the context is asked to refresh its table and
        /// pass the range to other timelines. Nothing past the reduction happens when
        /// UpdateReducedDataset returns false.
        /// </summary>
        private void UpdateAfterManualZoom(WinChartViewer viewer)
        {
            WinChartViewer activeViewer = viewer;
            if (activeViewer == null)
            {
                activeViewer = winViewPortControl.Viewer;
            }
            if (activeViewer != null)
            {
                this.toolStripButtonAnalyze.Enabled = activeViewer.ViewPortWidth < 1;
                toolStripMenuItemAnalyze.Enabled = activeViewer.ViewPortWidth < 1;
            }
            if (!UpdateReducedDataset(viewer, out var reducedDataset))
            {
                return;
            }
            pictureBoxHeading.ViewPortLeft = winViewPortControl.Viewer.ViewPortLeft;
            pictureBoxHeading.ViewPortWidth = winViewPortControl.Viewer.ViewPortWidth;
            pictureBoxHeading.updateViewPort(true, true);
            winViewPortControl.Viewer.updateViewPort(true, true);

            XYChart reducedDataChart = DrawChart(reducedDataset);
            Image reducedDataImage = reducedDataChart.makeImage();
            Action<object> gui = state =>
            {
                pictureBoxHeading.Image = reducedDataImage;
                pictureBoxHeading.Chart = reducedDataChart;
            };
            Utility.SafeInvoke(pictureBoxHeading, gui, Array.Empty<object>());
            context.AsyncUpdateDataTable(StartTimeMs, StartTimeMs + DurationMs);
            OnCommentRangesChanged(false);
        }

        private bool UpdateReducedDataset()
        {
            return UpdateReducedDataset(winViewPortControl.Viewer, out double[] reducedData);
        }

        /// <summary>
        /// Converts the viewer's window to ms, stores it in StartTimeMs and DurationMs, and slices
        /// timestamps and each row's series to that window before redrawing every row chart.
        /// Returns false, with null data, when the call is re-entered, the viewer is null, or the
        /// window is empty.
        /// </summary>
        private bool UpdateReducedDataset(WinChartViewer viewer, out double[] reducedData)
        {
            if (inChangingThreads)
            {
                reducedData = null;
                return false;
            }
            try
            {
                if (viewer == null)
                {
                    reducedData = null;
                    return false;
                }
                this.savedViewPortLeft = viewer.ViewPortLeft;
                this.savedViewPortWidth = viewer.ViewPortWidth;
                var s = viewer.ViewPortLeft * lastBoundryValue;
                var e = s + viewer.ViewPortWidth * lastBoundryValue;
                if (s == e)
                {
                    reducedData = null;
                    return false;
                }

                inChangingThreads = true;

                StartTimeMs = s;
                DurationMs = e - s;

                // BinarySearch gives the complement of the insertion index on a miss. With
                // timestamps [0,10,20,30], s 15 gives insertion index 2 and start index 1 (the
                // sample at 10); e 25 gives end index 2, so cnt is 2. An e past the end is clamped
                // to the last index, 3.
                int startIndex = Array.BinarySearch(timestamps, s);
                if (startIndex < 0)
                    startIndex = ~startIndex - 1;
                int endIndex = Array.BinarySearch(timestamps, e);
                if (endIndex < 0)
                    endIndex = ~endIndex < timestamps.Length ? ~endIndex : timestamps.Length - 1;
                if (startIndex < 0)
                    startIndex = 0;
                if (endIndex < 0)
                    endIndex = 0;
                int cnt = endIndex - startIndex + 1;
                if (cnt <= 0)
                {
                    reducedData = null;
                    return false;
                }
                reducedData = new double[cnt];
                Array.Copy(timestamps, startIndex, reducedData, 0, cnt);
                // Row handlers are detached before any row viewport changes and attached again
                // afterwards, so moving one row does not set off updates of all the others.
                for (int i = 0; i < this.tableLayoutPanelDataControls.RowCount; i++)
                {
                    WinChartViewer ePV = this.tableLayoutPanelDataControls.GetControlFromPosition(1, i) as WinChartViewer;
                    if (ePV != null)
                    {
                        ePV.ViewPortChanged -= ViewPortControl_ViewPortChanged;
                    }
                }
                for (int i = 0; i < this.tableLayoutPanelDataControls.RowCount; i++)
                {
                    WinChartViewer ePV = this.tableLayoutPanelDataControls.GetControlFromPosition(1, i) as WinChartViewer;
                    if (ePV != null)
                    {
                        ePV.ViewPortLeft = viewer.ViewPortLeft;
                        ePV.ViewPortWidth = viewer.ViewPortWidth;
                        ePV.updateViewPort(true, true);
                        // Each row is rebuilt from the same index slice as the timestamps, so
                        // values and x data stay aligned.
                        if (Series2Values.TryGetValue(ePV.Tag as string, out var a))
                        {
                            double[] def = new double[cnt];
                            Array.Copy(a, startIndex, def, 0, cnt);
                            XYChart c = CreateImageFromDataSeries(def, reducedData, false);
                            if (context != null)
                            {
                                Image imgA = c.makeImage();
                                Action<object> gui = state =>
                                {
                                    ePV.Image = imgA;
                                    ePV.Chart = c;
                                };
                                Utility.SafeInvoke(viewer, gui, Array.Empty<object>());
                            }
                        }
                    }
                }
                for (int i = 0; i < this.tableLayoutPanelDataControls.RowCount; i++)
                {
                    WinChartViewer ePV = this.tableLayoutPanelDataControls.GetControlFromPosition(1, i) as WinChartViewer;
                    if (ePV != null)
                    {
                        ePV.ViewPortChanged += ViewPortControl_ViewPortChanged;
                    }
                }
                // When a row started the change, the main viewer is moved to the same window, with
                // a width of 0 reset to 1.
                if (viewer != winViewPortControl.Viewer)
                {
                    winViewPortControl.Viewer.ViewPortLeft = StartTimeMs / lastBoundryValue;
                    winViewPortControl.Viewer.ViewPortWidth = DurationMs / lastBoundryValue;
                    if (winViewPortControl.Viewer.ViewPortWidth == 0)
                    {
                        winViewPortControl.Viewer.ViewPortWidth = 1;
                    }
                }
            }
            finally
            {
                inChangingThreads = false;
            }

            return true;
        }

        /// <summary>
        /// Handles a viewport change. Normally it stores the new window, optionally broadcasts it,
        /// redraws and refreshes tooltips and the data table. With doComment and invokeOn the drag
        /// becomes a new comment: the previous viewport is restored, a range is added and opened
        /// for editing, and it is removed again on Cancel. Exceptions are swallowed.
        /// </summary>
        private void UpdateReducedDataset(bool updateChart, bool updateImageMap, bool invokeOn, bool doComment, WinChartViewer viewer = null)
        {
            try
            {
                if (viewer == null)
                {
                    viewer = winViewPortControl.Viewer;
                }

                double s = viewer.ViewPortLeft * lastBoundryValue;
                double d = viewer.ViewPortWidth * lastBoundryValue;

                double s1 = viewer.ViewPortLeft * lastBoundryValue;

                if (doComment)
                {
                    // Comment redraw requested from outside: the rows are refreshed for the
                    // current window without creating a range.
                    if (!invokeOn)
                    {
                        bool updated = UpdateReducedDataset();
                        if (updateChart)
                        {
                            UpdateGUI();
                        }
                        if (updateImageMap)
                        {
                            SetDataControlTooltip(viewer, viewer.Chart);
                        }
                        return;
                    }
                    if (viewer.Parent == null)
                        return;
                    var prevWidthWHold = viewer.ViewPortWidth;
                    viewer.ViewPortLeft = savedViewPortLeft;
                    viewer.ViewPortWidth = savedViewPortWidth;
                    // Math.Round rounds midpoints to even, so these two checks return for any
                    // width from just above 0.25 to below 1.5. A range is created only from a drag
                    // of at most a quarter of the view; a width of 0.3, for example, returns here.
                    if (Math.Round(2 * prevWidthWHold) == 1)
                    {
                        return;
                    }
                    if (Math.Round(prevWidthWHold) == 1)
                    {
                        return;
                    }
                    CommentRange commentRange = new CommentRange
                    {
                        StartTime = s,
                        Duration = d,
                    };
                    this.context.CurrentCommentRanges.Add(commentRange);
                    if (context.EditComment(commentRange, new Point(viewer.ChartMouseX, viewer.ChartMouseY)) == DialogResult.Cancel)
                    {
                        bool removed = this.context.CurrentCommentRanges.Remove(commentRange);
                        return;
                    }
                    OnCommentRangesChanged(true);
                    // The counter is reset so the rebuild redraws the rows with the new comment.
                    controlTimerCounter = 0;
                    UpdateAfterManualZoom(winViewPortControl.Viewer);
                    bool reduced = UpdateReducedDataset();
                    return;
                }
                DurationMs = d;
                StartTimeMs = s1;
                if (invokeOn)
                {
                    OnCommentRangesChanged(false);
                }
                if (updateChart)
                {
                    UpdateGUI();
                }
                if (updateImageMap)
                {
                    SetDataControlTooltip(viewer, viewer.Chart);
                }
                context.AsyncUpdateDataTable(StartTimeMs, StartTimeMs + DurationMs);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the main viewer's window in ms and sends it to the context, which updates the
        /// other timelines; sendOn is passed along unchanged.
        /// </summary>
        private void OnCommentRangesChanged(bool sendOn)
        {
            WinChartViewer ePV = winViewPortControl.Viewer;
            double start = ePV.ViewPortLeft * lastBoundryValue;
            double duration = ePV.ViewPortWidth * lastBoundryValue;
            ICpuUsageContext cont = context;

            if (cont == null)
            {
                return;
            }
            cont.UpdateTimelineViewPorts(start, duration, sendOn);
        }

        /// <summary>
        /// While the sync button is checked the main viewport control is disabled, so the bottom
        /// panel cannot be dragged.
        /// </summary>
        private void toolStripButtonSyncViewport_Click(object sender, EventArgs e)
        {
            if (checkBoxSyncViewport.Checked)
            {
                SetMouseUsage();
            }
            winViewPortControl.Enabled = !checkBoxSyncViewport.Checked;
        }

        /// <summary>
        /// Parses a row key back to a thread id: "Thread 42" gives 42, and "Non thread" gives 0.
        /// Any other text throws from uint.Parse.
        /// </summary>
        private uint ConvertToUInt(string tag)
        {
            tag = tag.Replace("Thread ", "");
            tag = tag.Trim();
            if (tag.StartsWith("Non thread"))
            {
                return 0;
            }
            return uint.Parse(tag);
        }

        /// <summary>
        /// Excludes every thread known to the grouping manager and then includes only the thread of
        /// the row under the pointer. The counter is reset so the rows are rebuilt for the new
        /// filter.
        /// </summary>
        private void toolStripMenuItemIncludeThread_Click(object sender, EventArgs e)
        {
            controlTimerCounter = 0;
            if (lastChart == null)
            {
                return;
            }
            string tag = lastChart.Tag as string;
            uint threadId = ConvertToUInt(tag);
            // The loop runs over a copy of the keys, not the live key collection, while the filter
            // changes.
            ArrayList lists = new ArrayList(context.GroupingThreadManager.GetThreadCpuTimes().Keys);
            foreach (uint threadIdentifier in lists)
            {
                context.ExcludeThread(threadIdentifier);
            }
            context.IncludeThread(threadId);
            UpdateGUI();
            context.AsyncUpdateDataTable(-1, -1);
        }
        /// <summary>
        /// Includes every known thread and then excludes only the thread of the row under the
        /// pointer.
        /// </summary>
        private void toolStripMenuItemExcludeThread_Click(object sender, EventArgs e)
        {
            controlTimerCounter = 0;
            if (lastChart == null)
            {
                return;
            }
            string tag = lastChart.Tag as string;
            uint threadId = ConvertToUInt(tag);
            ArrayList lists = new ArrayList(context.GroupingThreadManager.GetThreadCpuTimes().Keys);
            foreach (uint threadIdentifier in lists)
            {
                context.IncludeThread(threadIdentifier);
            }
            context.ExcludeThread(threadId);
            UpdateGUI();
            context.AsyncUpdateDataTable(-1, -1);
        }

        private void toolStripMenuItemClearFilter_Click(object sender, EventArgs e)
        {
            context.ResetThreadFilter();
            UpdateGUI();
        }

        private void toolStripButtonAnalyze_Click(object sender, EventArgs e)
        {
            context.AnalyzeCurrentTimeRange();
        }

        /// <summary>
        /// Returns to mark mode and resets the main viewer to the full range; the change then
        /// reaches the other rows through the viewport event.
        /// </summary>
        private void toolStripButtonGoToGlobal_Click(object sender, EventArgs e)
        {
            toolStripButtonNoZooming_Click(null, null);
            WinChartViewer ePV = winViewPortControl?.Viewer;
            if (ePV != null)
            {
                ePV.ViewPortTop = 0;
                ePV.ViewPortHeight = 1;
                ePV.ViewPortLeft = 0;
                ePV.ViewPortWidth = 1;
                ePV.updateViewPort(true, true);
            }
        }

        /// <summary>
        /// Opens the editor for each comment range under the pointer in turn and stops at the first
        /// edit that does not return OK. When at least one edit returned OK, the view is redrawn
        /// and the change is broadcast.
        /// </summary>
        private void toolStripMenuItemShowComments_Click(object sender, EventArgs e)
        {
            WinChartViewer chartViewer = lastChart;
            if (chartViewer == null)
                return;
            bool removed = false;
            foreach (CommentRange c in findCommentRangesAtPoint(chartViewer))
            {
                if (context.EditComment(c, new System.Drawing.Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY)) == DialogResult.OK)
                {
                    removed = true;
                }
                else
                {
                    break;
                }
            }
            if (removed)
            {
                UpdateGUI();
                OnCommentRangesChanged(true);
            }
        }
        /// <summary>
        /// Removes every comment range that contains the pointer time, then redraws the rows and
        /// broadcasts the change.
        /// </summary>
        private void removeCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WinChartViewer chartViewer = lastChart;
            foreach (CommentRange c in findCommentRangesAtPoint(chartViewer))
            {
                bool removed = context.CurrentCommentRanges.Remove(c);
            }
            UpdateReducedDataset();
            OnCommentRangesChanged(true);
        }

        /// <summary>
        /// Maps the pointer to a time in the same way as the mark click and collects the ranges
        /// whose bounds include it; both ends are inclusive. A pointer left of the plot area
        /// returns an empty list.
        /// </summary>
        private List<CommentRange> findCommentRangesAtPoint(WinChartViewer epV)
        {
            List<CommentRange> ranges = new List<CommentRange>();
            int mouseX = epV.PlotAreaMouseX - innerRectangle.Left;
            if (mouseX < 0)
            {
                return ranges;
            }
            XYChart v = epV.Chart as XYChart;
            double chartX = v.xAxis().getMinValue() + mouseX * (((v.xAxis().getMaxValue()) - (v.xAxis().getMinValue())) / (innerRectangle.Width));

            foreach (CommentRange commentRange in this.context.CurrentCommentRanges)
            {
                if (commentRange.StartTime <= chartX)
                {
                    if (chartX <= commentRange.StartTime + commentRange.Duration)
                    {
                        ranges.Add(commentRange);
                    }
                }
            }
            return ranges;
        }

        /// <summary>
        /// Removes every comment range, then redraws and broadcasts.
        /// </summary>
        private void onCommentsClearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            context.CurrentCommentRanges.Clear();
            UpdateGUI();
            OnCommentRangesChanged(true);
        }

        private void toolStripButtonSaveToDisk_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Portable Network Graphics (*.png)|*.png";
            saveFileDialog.Title = "Select the destination file";
            // The suggested file name is built from the trace output's file name without its
            // extension.
            saveFileDialog.FileName = "Graph of " + Path.GetFileNameWithoutExtension(context.CurrentTraceOutputFullPath);
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Saves the chart of the row last under the pointer, or the main chart if there is
            // none.
            (lastChart ?? winViewPortControl?.Viewer)?.Chart?.makeChart(saveFileDialog.FileName);
        }

        private void toolStripButtonForThreadTimeLine_Click(object sender, EventArgs e)
        {
            context.EditThreadFilter();
        }

        private void toolStripButtonForThreadCpu_Click(object sender, EventArgs e)
        {
            context.EditFunctionFilter();
        }

        /// <summary>
        /// The four mode handlers act like radio buttons: each checks its own button, clears the
        /// other three and reapplies the mouse usage.
        /// </summary>
        private void toolStripButtonNoZooming_Click(object sender, EventArgs e)
        {
            toolStripButtonMarkStackTrace.Checked = true;
            toolStripButtonScrollBackAndForth.Checked = false;
            toolStripButtonZoomOut.Checked = false;
            checkBoxSyncViewport.Checked = false;
            SetMouseUsage();
        }

        private void toolStripButtonBackAndForwardScroll_Click(object sender, EventArgs e)
        {
            toolStripButtonMarkStackTrace.Checked = false;
            toolStripButtonScrollBackAndForth.Checked = true;
            toolStripButtonZoomOut.Checked = false;
            checkBoxSyncViewport.Checked = false;
            SetMouseUsage();
        }

        private void toolStripButtonAllowFreeZooming_Click(object sender, EventArgs e)
        {
            toolStripButtonMarkStackTrace.Checked = false;
            toolStripButtonScrollBackAndForth.Checked = false;
            toolStripButtonZoomOut.Checked = true;
            checkBoxSyncViewport.Checked = false;
            SetMouseUsage();
        }

        /// <summary>
        /// Also runs the sync click logic, which disables dragging of the main viewport while this
        /// mode is on.
        /// </summary>
        private void toolStripButtonSyncViewPort_Click(object sender, EventArgs e)
        {
            toolStripButtonMarkStackTrace.Checked = false;
            toolStripButtonScrollBackAndForth.Checked = false;
            toolStripButtonZoomOut.Checked = false;
            checkBoxSyncViewport.Checked = true;
            SetMouseUsage();
            toolStripButtonSyncViewport_Click(sender, e);
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            toolStripButtonSaveToDisk_Click(sender, e);
        }

        /// <summary>
        /// The Stack Locator button toggles its own Checked state; the redraw passes that state to
        /// AddAllInfoMarks.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            DrawChart();
        }

        private void toolStripButtonSwitchChartType_Click(object sender, EventArgs e)
        {
            context.SwitchChartType(false);
        }

        private void toolStripMenuItemToggleComments_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the Profile submenu from the context's profile combo box each time the menu
        /// opens and checks the entry at the selected index.
        /// </summary>
        private void contextMenuStripDataControls_Opening(object sender, CancelEventArgs e)
        {
            ToolStripComboBox combo = context.SelectedProfile;

            toolStripMenuItemProfile.DropDownItems.Clear();

            int i = 0;
            foreach (TraceOutputEx item in combo.Items)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.ShortPath);
                menuItem.Tag = item;
                int idx = toolStripMenuItemProfile.DropDownItems.Add(menuItem);
                menuItem.Click += this.MenuItem_Click;

                if (i == combo.SelectedIndex)
                {
                    menuItem.Checked = true;
                }
                i++;
            }
        }

        /// <summary>
        /// Finds the clicked entry's index by comparing references, selects that profile in the
        /// context's combo box and resets the zoom to the full range.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            DoMenuCheck(menuItem);

            ToolStripComboBox combo = context.SelectedProfile;
            int i = 0;
            foreach (TraceOutputEx item in combo.Items)
            {
                if ((object)item == menuItem.Tag)
                {
                    break;
                }
                i++;
            }
            combo.SelectedIndex = i;
            toolStripButtonGoToGlobal_Click(null, null);
        }

        /// <summary>
        /// Clears every check mark in the Profile submenu, checks the chosen entry and stores its
        /// profile object in the submenu's Tag.
        /// </summary>
        private void DoMenuCheck(ToolStripMenuItem menuItem)
        {
            foreach (ToolStripMenuItem item in toolStripMenuItemProfile.DropDownItems)
            {
                item.Checked = false;
            }
            if (menuItem != null)
            {
                menuItem.Checked = true;
                toolStripMenuItemProfile.Tag = menuItem.Tag;
            }
        }

        /// <summary>
        /// The menu item does not toggle itself, so Checked is flipped here and the view is
        /// redrawn; CommentsVisible reads the new state.
        /// </summary>
        private void toolStripMenuItemToggleComments_Click_1(object sender, EventArgs e)
        {
            toolStripMenuItemToggleComments.Checked = !toolStripMenuItemToggleComments.Checked;
            UpdateView();
        }

        /// <summary>
        /// Explicit implementation that forwards the interface's Visible to the control's own
        /// Visible property.
        /// </summary>
        bool ICpuTimelineProviderControl.Visible
        {
            get => this.Visible;
            set => this.Visible = value;
        }
    }
}
