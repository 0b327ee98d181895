/*
 * Charts the file-I/O, network, registry and message events of one selected trace as per-bucket
 * values over time, in a dockable WinForms view built on ChartDirector. Choosing a trace from the
 * context menu makes the view load its profile info, reset the viewport and pick a bucket width
 * (Resolution). Viewport changes then run through UpdateViewPort, LoadEvents and OnLoadEvents,
 * which fetch events for the visible tick range from the main form. The Update and Fill methods
 * bucket those events into seriesData, and DrawChart, RenderChart and DrawOverview draw the zoomed
 * chart and the full-trace overview strip. Comment ranges, the mark point and stack offsets live
 * in the shared TraceProfileInfo, so edits here are reported back to the main form through
 * NotifyTimeRange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ChartDirector;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.Common;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Viewport fractions (ViewPortLeft and ViewPortWidth, from 0 to 1) are turned into
    /// milliseconds throughout by multiplying by totalDuration. Adding TraceStartOffset gives the
    /// absolute time base that event RelativeTime values are compared against.
    /// </summary>
    public class SystemEventsView : DockContent, IAnalysisView, ITimelineView
    {
        /// <summary>
        /// Bucket width in milliseconds. Zero means no width has been chosen yet: EnsureResolution
        /// then derives one, and OnActivated reloads the trace.
        /// </summary>
        private double resolution;
        private readonly double cachedResolution;
        /// <summary>
        /// Bounds of the last range handled by OnUpdateVisibleRange. A nonzero cachedEnd is the
        /// gate that lets the Update methods accept events at all.
        /// </summary>
        private double cachedStart;
        private double cachedEnd;
        /// <summary>
        /// Absolute start in milliseconds (trace offset included) of bucket 0, as returned by
        /// BuildBuckets. The Fill methods subtract it from each event time to find the bucket
        /// index.
        /// </summary>
        private double bucketOrigin;
        /// <summary>
        /// Viewport saved when comment mode starts, so that after the user drags a selection with
        /// the zoom-in mouse the chart can be put back instead of staying zoomed.
        /// </summary>
        private double savedViewPortLeft;
        private double savedViewPortWidth;
        /// <summary>
        /// Plot rectangle of the last rendered chart. Every mouse-to-time conversion and
        /// ToPixelWidth depend on it matching the image currently shown.
        /// </summary>
        private Rectangle plotAreaRect;
        /// <summary>
        /// Set on resize when the plot is taller than 180 pixels. RenderChart then uses the layout
        /// with a legend.
        /// </summary>
        private bool showLegend;
        private ToolStripMenuItem clearCommentsMenuItem;
        private Column column7;
        private Column column3;
        private Column column1;
        private Column hiddenColumn;
        private ToolStripMenuItem editCommentMenuItem;
        private ToolStripMenuItem commentsMenuItem;
        private ContextMenuStrip chartContextMenu;
        private ToolStripMenuItem deleteCommentMenuItem;
        private ToolStripMenuItem resetZoomMenuItem;
        private ToolStripSeparator resetZoomSeparator;
        private ToolStripSeparator commentsSeparator;
        private ToolStripContainer toolStripContainer;
        private WinViewPortControl viewPortControl;
        private Panel chartPanel;
        private WinChartViewer chartViewer;
        private ToolStrip toolStrip;
        private ToolStripButton pointerButton;
        private ToolStripButton zoomInButton;
        private ToolStripButton zoomOutButton;
        private ToolStripButton commentButton;
        private ToolStripSeparator zoomSeparator;
        private ToolStripButton saveButton;
        private ToolStripSeparator saveSeparator;
        private ToolStripButton showMarkersButton;
        private ToolStripSeparator markersSeparator;
        private ToolStripButton showFileIoButton;
        private ToolStripButton showNetworkButton;
        private ToolStripButton showRegistryButton;
        private ToolStripSeparator seriesSeparator;
        private ToolStripLabel resolutionLabel;
        private ToolStripComboBox resolutionComboBox;
        private ToolStripMenuItem traceMenuItem;
        private ToolStripMenuItem chartTypeMenuItem;
        private ToolStripMenuItem areaMenuItem;
        private ToolStripMenuItem barMenuItem;
        private ToolStripSeparator chartTypeSeparator;
        private ToolStripLabel valueLabel;
        private ToolStripComboBox valueComboBox;
        private ToolStripButton openRangeButton;
        private ToolStripMenuItem showCommentsMenuItem;
        private ToolStripSeparator showCommentsSeparator;
        private ToolStripButton showMessagesButton;
        private ToolTip commentToolTip;
        private Timer toolTipTimer;
        /// <summary>
        /// Last screen cursor position seen by OnChartMouseMove. Mouse-move events that report no
        /// real movement do not restart the tooltip timer.
        /// </summary>
        private Point lastCursorPosition;
        private List<IoTraceEvent> ioEvents;
        private List<NetworkEvent> networkEvents;
        private List<RegistryTraceEvent> registryEvents;
        private List<TraceEvent> messageEvents;
        /// <summary>
        /// Bucket centre times in milliseconds relative to the trace start, one per bucket of the
        /// current viewport. Every series array in seriesData has the same length and indexing.
        /// </summary>
        private double[] bucketTimes;
        private readonly double rangeOrigin;
        /// <summary>
        /// Full trace length in milliseconds, refreshed from TraceDuration. UpdateChartLayout
        /// substitutes 10 when the trace reports zero.
        /// </summary>
        private double totalDuration;
        /// <summary>
        /// Y range remembered from the last auto-scaled layout. RenderChart maps a vertical
        /// viewport onto it when not zooming horizontally.
        /// </summary>
        private double yAxisMax;
        private double yAxisMin;
        /// <summary>
        /// Set by UpdateChartLayout. OnLoadEvents fetches events from the session state only while
        /// it is true, and CleanUp clears it.
        /// </summary>
        private bool dataRequested;
        private ErrorProvider errorProvider;
        private Column column5;
        private Column column6;
        private Column column2;
        private Column column4;
        private ToolTip toolTip;
        private ToolStripSeparator saveImageSeparator;
        private ToolStripMenuItem saveImageMenuItem;
        private ToolStripMenuItem openRangeMenuItem;
        private IContainer components;
        private int lastWidth;
        /// <summary>
        /// Re-entrancy guard for UpdateViewPort: that method changes the viewport itself in comment
        /// mode, which raises ViewPortChanged again.
        /// </summary>
        private bool updatingViewPort;
        /// <summary>
        /// Cache for the overview strip. Clearing either field makes the next DrawOverview
        /// recompute full-trace buckets.
        /// </summary>
        private double[] overviewTimes;
        private Dictionary<string, double[]> overviewSeries;
        private TraceProfileInfo profileInfo;
        private AnalyzedData analyzedData;
        /// <summary>
        /// Bucketed values per event kind, keyed by four pool strings. DrawChart, DrawOverview,
        /// GetSeriesColor and IsSeriesHidden all recognise exactly these keys.
        /// </summary>
        private readonly Dictionary<string, double[]> seriesData = new Dictionary<string, double[]>();
        /// <summary>
        /// Visible span in milliseconds. The ProfileInfo getter and GetVisibleRange overwrite this
        /// initial value, and the Resolution setter clamps bucket widths to it.
        /// </summary>
        private double visibleDuration = 3.1104e+07;
        /// <summary>
        /// Width before the last Resolution assignment. UpdateChartLayout uses it to set how far
        /// the user may zoom in.
        /// </summary>
        private double previousResolution = 1d;
        /// <summary>
        /// Debounce timer for panel resizes. Each size change replaces it, so only the last change
        /// within 500 ms triggers a relayout.
        /// </summary>
        private Timer resizeTimer = new Timer();
        /// <summary>
        /// Plot size in pixels, recomputed in OnResizeTimerTick. Chart image sizes and the point
        /// count at which data is thinned are derived from it.
        /// </summary>
        private int plotWidth = 520;
        private int plotHeight = 192;
        /// <summary>
        /// Axis line width, also used as the divisor in downsampling. With plotWidth 520 there is
        /// at most about one point per 2 pixels.
        /// </summary>
        private readonly int axisWidth = 2;

        /// <summary>
        /// Controls must exist before any handler is attached, so InitializeComponent runs first.
        /// SelectedIndex is set to 0 before SelectedIndexChanged is hooked, so the initial
        /// selection does not trigger OnValueTypeChanged and a reload.
        /// </summary>
        public SystemEventsView() {
            InitializeComponent();
            ControlUtilities.SetDoubleBuffered(this);
            ControlUtilities.SetDoubleBuffered(chartViewer);
            ControlUtilities.SetDoubleBuffered(viewPortControl);
            new CustomToolStripRendererControls.MySR();
            chartViewer.ContextMenuStrip = chartContextMenu;
            valueComboBox.Text = StringPool.GetString(78568);
            valueComboBox.SelectedIndex = 0;
            valueComboBox.SelectedIndexChanged += OnValueTypeChanged;
            chartViewer.MouseClick += OnChartMouseClick;
            Layout += OnViewLayout;
            chartViewer.ViewPortChanged += OnViewPortChanged;
            chartViewer.MouseEnter += OnChartMouseEnter;
            pointerButton.Click += OnPointerClick;
            zoomInButton.Click += OnZoomInClick;
            zoomOutButton.Click += OnZoomOutClick;
            InitializeView();
            chartPanel.SizeChanged += OnPanelSizeChanged;
            InitializeTitle();
            // The ChartDirector license code is registered before any chart is drawn.
            Chart.setLicenseCode(StringPool.GetString(4481));
            InitializeToolTip();
        }

        /// <summary>
        /// The flag is static, so it is shared by every instance: only the first layout pass of any
        /// SystemEventsView in the process triggers the deferred resize.
        /// </summary>
        private static bool firstLayout = true;

        /// <summary>
        /// The comment tooltip is owner-drawn and always shown. Its timing comes from
        /// OnChartMouseMove and OnToolTipTimerTick rather than from the tooltip's own delays, which
        /// are all zero.
        /// </summary>
        private void InitializeToolTip() {
            chartViewer.MouseMove += OnChartMouseMove;
            commentToolTip = new ToolTip { AutoPopDelay = 0, InitialDelay = 0, ReshowDelay = 0, OwnerDraw = true, ShowAlways = true };
            commentToolTip.Popup += OnToolTipPopup;
            commentToolTip.Draw += OnToolTipDraw;
        }

        /// <summary>
        /// Debounces hovering: every real move throws away the pending timer and starts a fresh 250
        /// ms one. The tooltip therefore only appears once the cursor has rested for that long.
        /// </summary>
        private void OnChartMouseMove(object sender, MouseEventArgs e) {
            if (Cursor.Position == lastCursorPosition)
                return;
            lastCursorPosition = Cursor.Position;
            if (toolTipTimer != null) {
                toolTipTimer.Stop();
                toolTipTimer.Dispose();
            }
            toolTipTimer = new Timer { Interval = 250, Enabled = true };
            toolTipTimer.Tick += OnToolTipTimerTick;
            toolTipTimer.Start();
        }

        /// <summary>
        /// Paints the tooltip with system info colours and a centred, non-wrapping line. The text
        /// is recomputed from the current cursor position at draw time, matching what
        /// OnToolTipPopup measured.
        /// </summary>
        private void OnToolTipDraw(object sender, DrawToolTipEventArgs e) {
            e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
            e.DrawBorder();
            using (StringFormat format = new StringFormat()) {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                format.FormatFlags = StringFormatFlags.NoWrap;
                string text = GetCommentText(chartViewer.PointToClient(Cursor.Position));
                using (Font font = new Font(StringPool.GetString(4855), 9f))
                    e.Graphics.DrawString(text, font, SystemBrushes.InfoText, e.Bounds, format);
            }
        }

        /// <summary>
        /// Sizes the popup to the comment text measured in the same font that OnToolTipDraw uses.
        /// The drawn text therefore fits without clipping.
        /// </summary>
        private void OnToolTipPopup(object sender, PopupEventArgs e) {
            string text = GetCommentText(chartViewer.PointToClient(Cursor.Position));
            using (Font font = new Font(StringPool.GetString(4855), 9f))
                e.ToolTipSize = TextRenderer.MeasureText(text, font);
        }

        /// <summary>
        /// Converts the plot-area mouse X into an axis time by linear interpolation, then joins
        /// every comment whose range contains that time, one per line. Example: axis 0–1000, plot
        /// width 500, x 125 gives 250. Returns an empty string left of the plot and null if
        /// anything throws, for example when no XYChart is shown yet.
        /// </summary>
        private string GetCommentText(Point point) {
            try {
                int x = chartViewer.PlotAreaMouseX - plotAreaRect.Left;
                if (x < 0)
                    return string.Empty;
                XYChart chart = chartViewer.Chart as XYChart;
                double time = chart.xAxis().getMinValue() + (double)x / plotAreaRect.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
                StringBuilder text = new StringBuilder();
                foreach (CommentRange range in CommentRanges) {
                    if (range.StartTime <= time && time <= range.StartTime + range.Duration)
                        text.AppendLine(range.Comment);
                }
                return text.ToString();
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// The setter clamps to visibleDuration, so one bucket never exceeds the visible span, and
        /// it remembers the old width in previousResolution. Zero is stored without touching the
        /// combo. Otherwise the combo shows the value in display units: 2000 ms on a 120000 ms
        /// trace shows as 2.
        /// </summary>
        private double Resolution {
            get { return resolution; }
            set {
                if (value > visibleDuration)
                    value = visibleDuration;
                previousResolution = Resolution;
                resolution = value;
                if (resolution == 0d)
                    return;
                if (resolutionComboBox.Text != value.ToString()) {
                    double shown = Resolution * GetUnitFactor();
                    resolutionComboBox.Text = shown.ToString(StringPool.GetString(7858));
                }
            }
        }

        /// <summary>
        /// The two chart-type menu items act as a radio pair. Anything other than Bar checked
        /// counts as Area.
        /// </summary>
        private ChartKind CurrentChartKind {
            get {
                if (barMenuItem.Checked)
                    return ChartKind.Bar;
                return ChartKind.Area;
            }
        }

        /// <summary>
        /// The mark point and stack offsets are stored in the shared profile info rather than in
        /// this view, so other views of the same trace see the same values.
        /// </summary>
        private double MarkPoint {
            get { return ProfileInfo.StackViewerMarkPoint; }
            set { ProfileInfo.StackViewerMarkPoint = value; }
        }

        private List<double> StackOffsets {
            get { return ProfileInfo.SelectedStackViewerOffsets; }
            set { ProfileInfo.SelectedStackViewerOffsets = value; }
        }

        private List<CommentRange> CommentRanges {
            get { return ProfileInfo.CommentRanges; }
        }

        /// <summary>
        /// A new value type invalidates every bucket value and the overview cache, so the zoom is
        /// reset and, once data has been set, the series are rebuilt and the main form's trace
        /// output refreshed.
        /// </summary>
        private void OnValueTypeChanged(object sender, EventArgs e) {
            overviewTimes = null;
            overviewSeries = null;
            OnResetZoom(null, null);
            if (analyzedData == null)
                return;
            UpdateImageMap();
            RefreshData();
            FormMain.Instance.RefreshTraceOutput(CurrentTraceOutput);
        }

        /// <summary>
        /// Bar is the default chart type. With HideOnClose, closing the document only hides the
        /// view, so its state survives reopening.
        /// </summary>
        private void InitializeView() {
            Activated += OnActivated;
            resolutionComboBox.Validating += OnResolutionValidating;
            resolutionComboBox.Leave += OnResolutionLeave;
            areaMenuItem.Click += OnChartTypeClick;
            barMenuItem.Click += OnChartTypeClick;
            barMenuItem.Checked = true;
            DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            ShowHint = DockState.Document;
            HideOnClose = true;
        }

        /// <summary>
        /// Unchecks both chart types and checks the clicked one, then lays the chart out again in
        /// the new type.
        /// </summary>
        private void OnChartTypeClick(object sender, EventArgs e) {
            areaMenuItem.Checked = barMenuItem.Checked = false;
            ((ToolStripMenuItem)sender).Checked = true;
            UpdateChartLayout();
        }

        /// <summary>
        /// A zero Resolution means the view has been cleaned or never loaded, so activation reloads
        /// the current trace before telling the main form.
        /// </summary>
        private void OnActivated(object sender, EventArgs e) {
            if (Resolution == 0d)
                ReloadTrace(true);
            FormMain.Instance.ActivateFileIoEvents();
        }

        private void OnResolutionLeave(object sender, EventArgs e) {
            ApplyResolution();
        }

        /// <summary>
        /// Parses the typed width in display units and divides by GetUnitFactor to get
        /// milliseconds. Text that does not parse is accepted only if it equals one particular pool
        /// entry, which selects the whole visible span; anything else cancels validation and keeps
        /// focus in the combo.
        /// </summary>
        private void OnResolutionValidating(object sender, CancelEventArgs e) {
            try {
                Resolution = double.Parse(resolutionComboBox.Text) / GetUnitFactor();
            }
            catch {
                if (resolutionComboBox.Text == StringPool.GetString(78184))
                    Resolution = visibleDuration;
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Rebuilds the buckets for the new width and re-buckets all four stored event lists
        /// without fetching them again, then redraws both charts. If parsing fails here, the one
        /// special entry sets the width to the visible span and nothing is redrawn.
        /// </summary>
        private void ApplyResolution() {
            try {
                Resolution = double.Parse(resolutionComboBox.Text) / GetUnitFactor();
                double ticksPerMs = ClockSpeed / 1000d;
                bucketOrigin = BuildBuckets(ticksPerMs);
                FillIoSeries(ioEvents);
                FillNetworkSeries(networkEvents);
                FillRegistrySeries(registryEvents);
                FillMessageSeries(messageEvents);
                RebuildChart();
            }
            catch {
                if (resolutionComboBox.Text == StringPool.GetString(78184))
                    Resolution = visibleDuration;
            }
        }

        /// <summary>
        /// Runs only on the first layout after startup, and only if a trace and analysed data are
        /// already present. The resize handler then gives the chart its real size. Exceptions are
        /// ignored because this can run before the view is fully set up.
        /// </summary>
        private void OnViewLayout(object sender, LayoutEventArgs e) {
            try {
                if (firstLayout) {
                    firstLayout = false;
                    if (FormMain.Instance != null && FormMain.Instance.IsTraceLoaded() && analyzedData != null)
                        OnPanelSizeChanged(null, null);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Derives the visible window from the viewport and creates ceil(width / Resolution)
        /// buckets whose centre times are relative to the trace start. Example: total 1000, full
        /// viewport, offset 200, Resolution 100 gives start 200 and centres 50, 150 … 950. It
        /// returns the absolute start (200), which callers store as bucketOrigin. A zero or NaN
        /// width or end leaves bucketTimes untouched and returns 0.
        /// </summary>
        private double BuildBuckets(double ticksPerMs) {
            double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
            double width = chartViewer.ViewPortWidth * totalDuration;
            double end = width + start;
            if (Resolution == 0d || end == 0d || double.IsNaN(Resolution) || double.IsNaN(end))
                return 0d;
            int count = (int)Math.Ceiling((end - start) / Resolution);
            bucketTimes = new double[count];
            for (int i = 0; i < bucketTimes.Length; i++)
                bucketTimes[i] = start - TraceStartOffset + i * Resolution + Resolution / 2d;
            if (bucketTimes.Length != 0)
                chartViewer.setFullRange(StringPool.GetString(4598), bucketTimes[0], bucketTimes[bucketTimes.Length - 1]);
            return start;
        }

        /// <summary>
        /// Recomputes the whole trace length, redraws any existing chart and, once buckets exist,
        /// sets the viewport width from visibleDuration. It sets dataRequested and forces
        /// updateViewPort, which raises ViewPortChanged and so loads the events.
        /// </summary>
        private void UpdateChartLayout() {
            try {
                if (CurrentTraceOutput == null)
                    return;
                Utility.BeginWait(this);
                totalDuration = TraceDuration;
                if (totalDuration == 0d)
                    totalDuration = 10d;
                if (chartViewer.Chart is XYChart)
                    DrawChart(chartViewer);
                if (bucketTimes == null || bucketTimes.Length < 1) {
                    Utility.EndWait(this);
                    return;
                }
                // The zoom-in limit keeps a selection from getting narrower than one bucket of the
                // previous width. Example: 100 ms over a 10000 ms trace gives a limit of 0.01.
                chartViewer.ZoomInWidthLimit = previousResolution / totalDuration;
                chartViewer.ViewPortWidth = visibleDuration / totalDuration;
                if (!pointerButton.Checked)
                    pointerButton.Checked = true;
                dataRequested = true;
                chartViewer.updateViewPort(true, true);
                DrawOverview(viewPortControl);
            }
            catch {
            }
            finally {
                Utility.EndWait(this);
            }
        }

        private void InitializeTitle() {
            Text = TitleText;
        }

        /// <summary>
        /// Converts milliseconds to clock ticks (ms × ClockSpeed / 1000) and asks the block index
        /// for the file positions that cover that tick range. The reader is opened and closed
        /// around the single lookup, and the method reports success in every case that does not
        /// throw.
        /// </summary>
        public bool GetStartEndByTimeRange(double fromMs, double tillMs, ref long startPosition, ref long endPosition) {
            long startTicks = (long)(fromMs * ClockSpeed / 1000d);
            long endTicks = (long)(tillMs * ClockSpeed / 1000d);
            ClockTimeEventStreamReader reader = new ClockTimeEventStreamReader(CurrentTracePath);
            BlockInfo.GetPosRangeByTimeRange(reader, startTicks, endTicks, ref startPosition, ref endPosition);
            reader.Close();
            return true;
        }

        /// <summary>
        /// Uses the same plot-X-to-time conversion as GetCommentText but returns the matching
        /// CommentRange objects themselves. Edit and delete therefore act on every comment stacked
        /// at the cursor.
        /// </summary>
        private List<CommentRange> GetCommentsAtMouse() {
            List<CommentRange> result = new List<CommentRange>();
            int x = chartViewer.PlotAreaMouseX - plotAreaRect.Left;
            if (x < 0)
                return result;
            XYChart chart = chartViewer.Chart as XYChart;
            double time = chart.xAxis().getMinValue() + (double)x / plotAreaRect.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
            foreach (CommentRange range in CommentRanges) {
                if (range.StartTime <= time && time <= range.StartTime + range.Duration)
                    result.Add(range);
            }
            return result;
        }

        internal void OnMarkPositionChanged(double position) {
        }

        internal void SetCommentRanges(List<CommentRange> ranges) {
            DrawChart(chartViewer);
        }

        /// <summary>
        /// Stores the offsets in the shared profile info, so they persist even when the redraw is
        /// skipped.
        /// </summary>
        internal void SetStackOffsets(List<double> offsets, bool redraw) {
            StackOffsets = offsets;
            if (redraw)
                DrawChart(chartViewer);
        }

        /// <summary>
        /// In comment mode a left drag is taken as a zoom-in selection. The current viewport is
        /// saved first so UpdateViewPort can restore it once the selection has been turned into a
        /// comment.
        /// </summary>
        private void BeginCommentSelection() {
            if (commentButton.Checked) {
                savedViewPortLeft = chartViewer.ViewPortLeft;
                savedViewPortWidth = chartViewer.ViewPortWidth;
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
            }
        }

        /// <summary>
        /// Leaves comment and zoom modes, then restores the full viewport in both directions.
        /// updateViewPort raises ViewPortChanged, so data is reloaded for the whole trace.
        /// </summary>
        private void OnResetZoom(object sender, EventArgs e) {
            OnPointerClick(null, null);
            chartViewer.ViewPortTop = 0d;
            chartViewer.ViewPortHeight = 1d;
            chartViewer.ViewPortLeft = 0d;
            chartViewer.ViewPortWidth = 1d;
            chartViewer.updateViewPort(true, true);
        }

        /// <summary>
        /// Opens the edit dialog for each comment under the cursor in turn and stops at the first
        /// dialog not closed with OK. The chart is redrawn and the main form notified only if at
        /// least one edit was accepted.
        /// </summary>
        private void OnEditComment(object sender, EventArgs e) {
            bool changed = false;
            foreach (CommentRange range in GetCommentsAtMouse()) {
                if (EditComment(range) != DialogResult.OK)
                    break;
                changed = true;
            }
            if (changed) {
                DrawChart(chartViewer);
                NotifyTimeRange(true);
            }
        }

        /// <summary>
        /// The dialog works on copies of the range's values; they are written back to the shared
        /// CommentRange only when it returns OK, so cancelling leaves the comment unchanged.
        /// </summary>
        private DialogResult EditComment(CommentRange range) {
            Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.TimeLineCommentDialog dialog = new Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.TimeLineCommentDialog {
                StartTime = range.StartTime,
                Duration = range.Duration,
                Comment = range.Comment,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY),
                BackColor = range.BackColor,
                ForeColor = range.ForeColor
            };
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK) {
                range.StartTime = dialog.StartTime;
                range.Duration = dialog.Duration;
                range.Comment = dialog.Comment;
                range.BackColor = dialog.BackColor;
                range.ForeColor = dialog.ForeColor;
            }
            return result;
        }

        /// <summary>
        /// Removes every comment under the cursor from the shared list, then redraws and reports
        /// the change so other views refresh their comments too.
        /// </summary>
        private void OnDeleteComment(object sender, EventArgs e) {
            foreach (CommentRange range in GetCommentsAtMouse())
                CommentRanges.Remove(range);
            DrawChart(chartViewer);
            NotifyTimeRange(true);
        }

        private void OnClearComments(object sender, EventArgs e) {
            CommentRanges.Clear();
            DrawChart(chartViewer);
            NotifyTimeRange(true);
        }

        /// <summary>
        /// Reports the visible window in milliseconds relative to the trace start (no
        /// TraceStartOffset added), and whether comments changed, so the main form can keep other
        /// views in step.
        /// </summary>
        private void NotifyTimeRange(bool commentsChanged) {
            double left = chartViewer.ViewPortLeft * totalDuration;
            double width = chartViewer.ViewPortWidth * totalDuration;
            FormMain.Instance.NotifyTimeRange(this, CurrentTracePath, left, width, commentsChanged);
        }

        /// <summary>
        /// Accepts events only after the visible range has been cached (cachedEnd nonzero).
        /// EnsureResolution makes sure a width and buckets exist before bucketing.
        /// </summary>
        internal void UpdateCpuEvents(List<IoTraceEvent> events) {
            if (events == null || cachedEnd == 0d)
                return;
            EnsureResolution();
            FillIoSeries(events);
        }

        /// <summary>
        /// Stores the list for later re-bucketing, then sums the chosen value into the bucket that
        /// contains each event's time. Value 0 adds duration in ms, 1 adds Length, 2 counts events.
        /// Example: ticksPerMs 3000, bucketOrigin 200, Resolution 100, and an event at 1,365,000
        /// ticks lands at 455 ms, giving index (455 − 200) / 100 = 2.
        /// </summary>
        private void FillIoSeries(List<IoTraceEvent> events) {
            ioEvents = events;
            if (bucketTimes == null)
                return;
            double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
            double width = chartViewer.ViewPortWidth * totalDuration;
            int valueType = valueComboBox.SelectedIndex;
            double[] values = new double[bucketTimes.Length];
            double ticksPerMs = ClockSpeed / 1000d;
            foreach (IoTraceEvent ev in events) {
                double time = ev.RelativeTime / ticksPerMs;
                // Events outside the visible absolute window, [start, start + width], are dropped,
                // so only visible buckets receive values.
                if (time > start + width || time < start)
                    continue;
                int index = (int)((time - bucketOrigin) / Resolution);
                switch (valueType) {
                    case 0:
                        values[index] += ev.Duration / ticksPerMs;
                        break;
                    case 1:
                        values[index] += ev.Length;
                        break;
                    case 2:
                        values[index]++;
                        break;
                }
            }
            // The series array is replaced whole rather than merged, so it always has the current
            // bucket count.
            seriesData[StringPool.GetString(79137)] = values;
        }

        internal void UpdateSystemEvents(List<NetworkEvent> events) {
            if (events == null || cachedEnd == 0d)
                return;
            EnsureResolution();
            FillNetworkSeries(events);
        }

        /// <summary>
        /// Same bucketing as FillIoSeries, applied to network events and stored under the network
        /// series key.
        /// </summary>
        private void FillNetworkSeries(List<NetworkEvent> events) {
            networkEvents = events;
            if (bucketTimes == null)
                return;
            double width = chartViewer.ViewPortWidth * totalDuration;
            double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
            int valueType = valueComboBox.SelectedIndex;
            double[] values = new double[bucketTimes.Length];
            double ticksPerMs = ClockSpeed / 1000d;
            foreach (NetworkEvent ev in events) {
                double time = ev.RelativeTime / ticksPerMs;
                if (time > start + width || time < start)
                    continue;
                int index = (int)((time - bucketOrigin) / Resolution);
                switch (valueType) {
                    case 0:
                        values[index] += ev.Duration / ticksPerMs;
                        break;
                    case 1:
                        values[index] += ev.Length;
                        break;
                    case 2:
                        values[index]++;
                        break;
                }
            }
            seriesData[StringPool.GetString(79154)] = values;
        }

        internal void UpdateRegisterEvents(List<RegistryTraceEvent> events) {
            if (events == null || cachedEnd == 0d)
                return;
            EnsureResolution();
            FillRegistrySeries(events);
        }

        /// <summary>
        /// Same bucketing as FillIoSeries; value type 1 sums the registry data length instead of
        /// Length.
        /// </summary>
        private void FillRegistrySeries(List<RegistryTraceEvent> events) {
            registryEvents = events;
            if (bucketTimes == null)
                return;
            double width = chartViewer.ViewPortWidth * totalDuration;
            double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
            int valueType = valueComboBox.SelectedIndex;
            double[] values = new double[bucketTimes.Length];
            double ticksPerMs = ClockSpeed / 1000d;
            foreach (RegistryTraceEvent ev in events) {
                double time = ev.RelativeTime / ticksPerMs;
                if (time > start + width || time < start)
                    continue;
                int index = (int)((time - bucketOrigin) / Resolution);
                switch (valueType) {
                    case 0:
                        values[index] += ev.Duration / ticksPerMs;
                        break;
                    case 1:
                        values[index] += ev.RegDataLength;
                        break;
                    case 2:
                        values[index]++;
                        break;
                }
            }
            seriesData[StringPool.GetString(18600)] = values;
        }

        internal void UpdateMessageEvents(List<TraceEvent> events) {
            if (events == null || cachedEnd == 0d)
                return;
            FillMessageSeries(events);
        }

        /// <summary>
        /// Value type 1 sums the length of each event's message text.
        /// </summary>
        private void FillMessageSeries(List<TraceEvent> events) {
            messageEvents = events;
            // UpdateMessageEvents does not call EnsureResolution, so the buckets are rebuilt here
            // before they are checked, and the first series to come can make them.
            EnsureResolution();
            if (bucketTimes == null)
                return;
            double width = chartViewer.ViewPortWidth * totalDuration;
            double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
            int valueType = valueComboBox.SelectedIndex;
            double[] values = new double[bucketTimes.Length];
            double ticksPerMs = ClockSpeed / 1000d;
            foreach (TraceEvent ev in events) {
                double time = ev.RelativeTime / ticksPerMs;
                if (time > start + width || time < start)
                    continue;
                int index = (int)((time - bucketOrigin) / Resolution);
                switch (valueType) {
                    case 0:
                        values[index] += ev.Duration / ticksPerMs;
                        break;
                    case 1:
                        values[index] += ev.Message.Length;
                        break;
                    case 2:
                        values[index]++;
                        break;
                }
            }
            seriesData[StringPool.GetString(79169)] = values;
        }

        /// <summary>
        /// Recomputes visibleDuration if it is zero. When no width exists yet it picks about one
        /// hundredth of the visible span, at least 1 ms, rounded down to a step of 500, 100 or 10.
        /// Examples: 73000 ms gives 730, then 500; 25000 gives 250, then 200; 4500 gives 45, then
        /// 40; 50 gives 1. The buckets are always rebuilt afterwards.
        /// </summary>
        private void EnsureResolution() {
            if (visibleDuration == 0d) {
                double width;
                GetVisibleRange(out width);
            }
            if (Resolution == 0d || double.IsNaN(Resolution)) {
                // A trace must be selected for the duration and offsets to mean anything, so the
                // trace menu is filled here if it is still empty.
                if (traceMenuItem.DropDownItems.Count == 0)
                    FillTraceMenu();
                double duration = visibleDuration;
                Resolution = Math.Max(1d, duration / 100d);
                if (Resolution > 500d)
                    Resolution = (int)Resolution / 500 * 500;
                else if (Resolution > 100d)
                    Resolution = (int)Resolution / 100 * 100;
                else if (Resolution > 10d)
                    Resolution = (int)Resolution / 10 * 10;
            }
            double ticksPerMs = ClockSpeed / 1000d;
            bucketOrigin = BuildBuckets(ticksPerMs);
        }

        internal void UpdateStackEvents(List<TraceRecord> records) {
        }

        /// <summary>
        /// Series toggles change what is drawn but not the buckets, so both charts are redrawn.
        /// When zoomed, the view goes to full width with the viewport handler detached, loads
        /// events and draws the overview for the whole trace, then restores the zoom and reloads
        /// events for it before reattaching the handler and laying out again.
        /// </summary>
        private void RebuildChart() {
            SuspendLayout();
            viewPortControl.SuspendLayout();
            chartViewer.SuspendLayout();
            overviewTimes = null;
            overviewSeries = null;
            double left = chartViewer.ViewPortLeft;
            double width = chartViewer.ViewPortWidth;
            if (width < 1d) {
                chartViewer.ViewPortChanged -= OnViewPortChanged;
                chartViewer.ViewPortLeft = 0d;
                chartViewer.ViewPortWidth = 1d;
                chartViewer.updateViewPort(true, true);
                double visibleWidth;
                GetVisibleRange(out visibleWidth);
                LoadEvents(null);
                DrawOverview(viewPortControl);
                chartViewer.ViewPortLeft = left;
                chartViewer.ViewPortWidth = width;
                chartViewer.updateViewPort(true, true);
                GetVisibleRange(out visibleWidth);
                LoadEvents(null);
                chartViewer.ViewPortChanged += OnViewPortChanged;
                UpdateChartLayout();
                DrawChart(chartViewer);
            }
            else {
                DrawOverview(viewPortControl);
                DrawChart(chartViewer);
            }
            viewPortControl.ResumeLayout();
            chartViewer.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// Re-buckets with the typed width and reloads events. The width is saved across LoadEvents
        /// and set again, which also rewrites the combo and previousResolution, before the main
        /// chart is redrawn.
        /// </summary>
        private void RefreshData() {
            ApplyResolution();
            double current = Resolution;
            LoadEvents(null);
            Resolution = current;
            DrawChart(chartViewer);
        }

        private void UpdateBucketOrigin() {
            double ticksPerMs = ClockSpeed / 1000d;
            bucketOrigin = BuildBuckets(ticksPerMs);
        }

        /// <summary>
        /// Switching traces reloads profile info, resets the zoom and lets the main form update its
        /// other views for the newly selected trace.
        /// </summary>
        private void OnTraceMenuItemClick(object sender, EventArgs e) {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            SelectTraceMenuItem(item);
            ReloadTrace(true);
            OnResetZoom(null, null);
            FormMain.Instance.UpdateViews(this);
        }

        /// <summary>
        /// Suggests a file name built from a pool prefix and the trace file name. makeChart writes
        /// the current chart image in whatever format ChartDirector infers from the chosen name;
        /// with no chart, nothing is written.
        /// </summary>
        private void OnSaveImage(object sender, EventArgs e) {
            SaveFileDialog dialog = new SaveFileDialog {
                Filter = StringPool.GetString(1288),
                Title = StringPool.GetString(1395),
                FileName = StringPool.GetString(1426) + System.IO.Path.GetFileNameWithoutExtension(CurrentTracePath)
            };
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            BaseChart chart = chartViewer.Chart;
            if (chart == null)
                return;
            chart.makeChart(dialog.FileName);
        }

        /// <summary>
        /// Translates the visible window into absolute milliseconds, looks up the file positions
        /// covering it and asks the main form to open that slice of the trace. The positions start
        /// as Max and Min so the lookup can narrow them.
        /// </summary>
        private void OnOpenRange(object sender, EventArgs e) {
            double width = chartViewer.ViewPortWidth * totalDuration;
            double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
            long startPosition = long.MaxValue;
            long endPosition = long.MinValue;
            Utility.BeginWait(this);
            if (!GetStartEndByTimeRange(start, start + width, ref startPosition, ref endPosition)) {
                Utility.EndWait(this);
                return;
            }
            Utility.EndWait(this);
            FormMain.OpenTraceRange(startPosition, endPosition, null, CurrentTracePath);
        }

        /// <summary>
        /// An empty title falls back to the default pool title, so the dock tab always has text.
        /// </summary>
        public override string Text {
            get {
                if (base.Text == null || base.Text.Length == 0)
                    return StringPool.GetString(79180);
                return base.Text;
            }
            set {
                base.Text = value;
            }
        }

        protected virtual string TitleText {
            get { return StringPool.GetString(79180); }
        }

        protected virtual string ViewName {
            get { return StringPool.GetString(79229); }
        }

        public event ProgressDelegate LoadProgress;

        public event WasCanceledDelegate WasCanceled;

        /// <summary>
        /// Designer-style construction of the toolbar, context menu, chart viewer and overview
        /// control. Apart from the event hookups, the values set here are defaults that the
        /// constructor and the resize handler partly replace at run time.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemEventsView));
            column1 = new Column();
            column2 = new Column();
            column3 = new Column();
            column4 = new Column();
            column5 = new Column();
            column6 = new Column();
            column7 = new Column();
            errorProvider = new ErrorProvider(components);
            hiddenColumn = new Column();
            chartContextMenu = new ContextMenuStrip(components);
            traceMenuItem = new ToolStripMenuItem();
            chartTypeMenuItem = new ToolStripMenuItem();
            areaMenuItem = new ToolStripMenuItem();
            barMenuItem = new ToolStripMenuItem();
            chartTypeSeparator = new ToolStripSeparator();
            openRangeMenuItem = new ToolStripMenuItem();
            resetZoomMenuItem = new ToolStripMenuItem();
            resetZoomSeparator = new ToolStripSeparator();
            commentsMenuItem = new ToolStripMenuItem();
            editCommentMenuItem = new ToolStripMenuItem();
            deleteCommentMenuItem = new ToolStripMenuItem();
            commentsSeparator = new ToolStripSeparator();
            clearCommentsMenuItem = new ToolStripMenuItem();
            saveImageSeparator = new ToolStripSeparator();
            saveImageMenuItem = new ToolStripMenuItem();
            toolTip = new ToolTip(components);
            toolStripContainer = new ToolStripContainer();
            chartPanel = new Panel();
            chartViewer = new WinChartViewer();
            viewPortControl = new WinViewPortControl(components);
            toolStrip = new ToolStrip();
            pointerButton = new ToolStripButton();
            zoomInButton = new ToolStripButton();
            openRangeButton = new ToolStripButton();
            zoomOutButton = new ToolStripButton();
            commentButton = new ToolStripButton();
            zoomSeparator = new ToolStripSeparator();
            saveButton = new ToolStripButton();
            saveSeparator = new ToolStripSeparator();
            showMarkersButton = new ToolStripButton();
            markersSeparator = new ToolStripSeparator();
            showFileIoButton = new ToolStripButton();
            showNetworkButton = new ToolStripButton();
            showRegistryButton = new ToolStripButton();
            showMessagesButton = new ToolStripButton();
            seriesSeparator = new ToolStripSeparator();
            valueLabel = new ToolStripLabel();
            valueComboBox = new ToolStripComboBox();
            resolutionLabel = new ToolStripLabel();
            resolutionComboBox = new ToolStripComboBox();
            showCommentsSeparator = new ToolStripSeparator();
            showCommentsMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)errorProvider).BeginInit();
            chartContextMenu.SuspendLayout();
            toolStripContainer.ContentPanel.SuspendLayout();
            toolStripContainer.TopToolStripPanel.SuspendLayout();
            toolStripContainer.SuspendLayout();
            chartPanel.SuspendLayout();
            ((ISupportInitialize)chartViewer).BeginInit();
            ((ISupportInitialize)viewPortControl).BeginInit();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // column1
            // 
            column1.Caption = null;
            column1.Name = StringPool.GetString(31722);
            // 
            // column2
            // 
            column2.Caption = null;
            column2.Name = StringPool.GetString(31751);
            // 
            // column3
            // 
            column3.Caption = null;
            column3.Name = StringPool.GetString(31803);
            // 
            // column4
            // 
            column4.Caption = null;
            column4.Name = StringPool.GetString(31844);
            // 
            // column5
            // 
            column5.Caption = null;
            column5.Name = StringPool.GetString(31904);
            // 
            // column6
            // 
            column6.Caption = null;
            column6.Name = StringPool.GetString(31943);
            // 
            // column7
            // 
            column7.Caption = null;
            column7.Name = StringPool.GetString(32005);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // hiddenColumn
            // 
            hiddenColumn.Active = false;
            hiddenColumn.Caption = StringPool.GetString(32032);
            hiddenColumn.Name = StringPool.GetString(32053);
            hiddenColumn.Sortable = false;
            // 
            // chartContextMenu
            // 
            chartContextMenu.Items.AddRange(new ToolStripItem[] {
                traceMenuItem,
                chartTypeMenuItem,
                chartTypeSeparator,
                showCommentsMenuItem,
                showCommentsSeparator,
                openRangeMenuItem,
                resetZoomMenuItem,
                resetZoomSeparator,
                commentsMenuItem,
                saveImageSeparator,
                saveImageMenuItem});
            chartContextMenu.Name = StringPool.GetString(32086);
            chartContextMenu.Size = new Size(191, 204);
            // 
            // traceMenuItem
            // 
            traceMenuItem.Name = StringPool.GetString(1754);
            traceMenuItem.Size = new Size(190, 22);
            traceMenuItem.Text = StringPool.GetString(1821);
            // 
            // chartTypeMenuItem
            // 
            chartTypeMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                areaMenuItem,
                barMenuItem});
            chartTypeMenuItem.Name = StringPool.GetString(1832);
            chartTypeMenuItem.Size = new Size(190, 22);
            chartTypeMenuItem.Text = StringPool.GetString(1885);
            // 
            // areaMenuItem
            // 
            areaMenuItem.Name = StringPool.GetString(70025);
            areaMenuItem.Size = new Size(98, 22);
            areaMenuItem.Text = StringPool.GetString(70068);
            // 
            // barMenuItem
            // 
            barMenuItem.Checked = true;
            barMenuItem.CheckState = CheckState.Checked;
            barMenuItem.Name = StringPool.GetString(70077);
            barMenuItem.Size = new Size(98, 22);
            barMenuItem.Text = StringPool.GetString(70118);
            // 
            // chartTypeSeparator
            // 
            chartTypeSeparator.Name = StringPool.GetString(2034);
            chartTypeSeparator.Size = new Size(187, 6);
            // 
            // openRangeMenuItem
            // 
            openRangeMenuItem.Name = StringPool.GetString(2621);
            openRangeMenuItem.Size = new Size(190, 22);
            openRangeMenuItem.Text = StringPool.GetString(2690);
            openRangeMenuItem.Click += OnOpenRange;
            // 
            // resetZoomMenuItem
            // 
            resetZoomMenuItem.Name = StringPool.GetString(2733);
            resetZoomMenuItem.Size = new Size(190, 22);
            resetZoomMenuItem.Text = StringPool.GetString(2788);
            resetZoomMenuItem.Click += OnResetZoom;
            // 
            // resetZoomSeparator
            // 
            resetZoomSeparator.Name = StringPool.GetString(2809);
            resetZoomSeparator.Size = new Size(187, 6);
            // 
            // commentsMenuItem
            // 
            commentsMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                editCommentMenuItem,
                deleteCommentMenuItem,
                commentsSeparator,
                clearCommentsMenuItem});
            commentsMenuItem.Name = StringPool.GetString(2848);
            commentsMenuItem.Size = new Size(190, 22);
            commentsMenuItem.Text = StringPool.GetString(2901);
            // 
            // editCommentMenuItem
            // 
            editCommentMenuItem.Name = StringPool.GetString(2930);
            editCommentMenuItem.Size = new Size(153, 22);
            editCommentMenuItem.Text = StringPool.GetString(2991);
            editCommentMenuItem.Click += OnEditComment;
            // 
            // deleteCommentMenuItem
            // 
            deleteCommentMenuItem.Name = StringPool.GetString(3010);
            deleteCommentMenuItem.Size = new Size(153, 22);
            deleteCommentMenuItem.Text = StringPool.GetString(3067);
            deleteCommentMenuItem.Click += OnDeleteComment;
            // 
            // commentsSeparator
            // 
            commentsSeparator.Name = StringPool.GetString(3090);
            commentsSeparator.Size = new Size(150, 6);
            // 
            // clearCommentsMenuItem
            // 
            clearCommentsMenuItem.Name = StringPool.GetString(3129);
            clearCommentsMenuItem.Size = new Size(153, 22);
            clearCommentsMenuItem.Text = StringPool.GetString(3192);
            clearCommentsMenuItem.Click += OnClearComments;
            // 
            // saveImageSeparator
            // 
            saveImageSeparator.Name = StringPool.GetString(33132);
            saveImageSeparator.Size = new Size(187, 6);
            // 
            // saveImageMenuItem
            // 
            saveImageMenuItem.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveTraceResult;
            saveImageMenuItem.Name = StringPool.GetString(3264);
            saveImageMenuItem.Size = new Size(190, 22);
            saveImageMenuItem.Text = StringPool.GetString(3319);
            saveImageMenuItem.Click += OnSaveImage;
            // 
            // toolStripContainer
            // 
            toolStripContainer.ContentPanel.Controls.Add(chartPanel);
            toolStripContainer.ContentPanel.Size = new Size(973, 725);
            toolStripContainer.Dock = DockStyle.Fill;
            toolStripContainer.Location = new Point(0, 0);
            toolStripContainer.Name = StringPool.GetString(3340);
            toolStripContainer.Padding = new Padding(3, 3, 0, 0);
            toolStripContainer.Size = new Size(976, 753);
            toolStripContainer.TabIndex = 24;
            toolStripContainer.Text = StringPool.GetString(3340);
            toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            // 
            // chartPanel
            // 
            chartPanel.Controls.Add(chartViewer);
            chartPanel.Controls.Add(viewPortControl);
            chartPanel.Dock = DockStyle.Fill;
            chartPanel.Location = new Point(0, 0);
            chartPanel.Name = StringPool.GetString(4868);
            chartPanel.Size = new Size(973, 725);
            chartPanel.TabIndex = 25;
            // 
            // chartViewer
            // 
            chartViewer.HotSpotCursor = Cursors.Hand;
            chartViewer.Location = new Point(0, 0);
            chartViewer.Name = StringPool.GetString(4922);
            chartViewer.Size = new Size(960, 667);
            chartViewer.TabIndex = 23;
            chartViewer.TabStop = false;
            // 
            // viewPortControl
            // 
            viewPortControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            viewPortControl.Location = new Point(0, 670);
            viewPortControl.Name = StringPool.GetString(4883);
            viewPortControl.Size = new Size(970, 55);
            viewPortControl.TabIndex = 26;
            viewPortControl.TabStop = false;
            // 
            // toolStrip
            // 
            toolStrip.Dock = DockStyle.None;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] {
                pointerButton,
                zoomInButton,
                openRangeButton,
                zoomOutButton,
                commentButton,
                zoomSeparator,
                saveButton,
                saveSeparator,
                showMarkersButton,
                markersSeparator,
                showFileIoButton,
                showNetworkButton,
                showRegistryButton,
                showMessagesButton,
                seriesSeparator,
                valueLabel,
                valueComboBox,
                resolutionLabel,
                resolutionComboBox});
            toolStrip.Location = new Point(3, 0);
            toolStrip.Name = StringPool.GetString(3379);
            toolStrip.Size = new Size(636, 25);
            toolStrip.TabIndex = 0;
            // 
            // pointerButton
            // 
            pointerButton.Checked = true;
            pointerButton.CheckState = CheckState.Checked;
            pointerButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            pointerButton.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.pointer;
            pointerButton.ImageTransparentColor = Color.Magenta;
            pointerButton.Name = StringPool.GetString(3400);
            pointerButton.Size = new Size(23, 22);
            pointerButton.Text = StringPool.GetString(3421);
            // 
            // zoomInButton
            // 
            zoomInButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            zoomInButton.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomin;
            zoomInButton.ImageTransparentColor = Color.Magenta;
            zoomInButton.Name = StringPool.GetString(3436);
            zoomInButton.Size = new Size(23, 22);
            zoomInButton.Text = StringPool.GetString(3455);
            // 
            // openRangeButton
            // 
            openRangeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            openRangeButton.Enabled = false;
            openRangeButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(3470));
            openRangeButton.ImageTransparentColor = Color.Magenta;
            openRangeButton.Name = StringPool.GetString(3545);
            openRangeButton.Size = new Size(23, 22);
            openRangeButton.Text = StringPool.GetString(3608);
            openRangeButton.Click += OnOpenRange;
            // 
            // zoomOutButton
            // 
            zoomOutButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            zoomOutButton.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomout;
            zoomOutButton.ImageTransparentColor = Color.Magenta;
            zoomOutButton.Name = StringPool.GetString(3657);
            zoomOutButton.Size = new Size(23, 22);
            zoomOutButton.Text = StringPool.GetString(3678);
            // 
            // commentButton
            // 
            commentButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            commentButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(3695));
            commentButton.ImageTransparentColor = Color.Magenta;
            commentButton.Name = StringPool.GetString(3754);
            commentButton.Size = new Size(23, 22);
            commentButton.Text = StringPool.GetString(3801);
            commentButton.ToolTipText = StringPool.GetString(3816);
            commentButton.Click += OnCommentClick;
            // 
            // zoomSeparator
            // 
            zoomSeparator.Name = StringPool.GetString(3865);
            zoomSeparator.Size = new Size(6, 25);
            // 
            // saveButton
            // 
            saveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            saveButton.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveToDisk;
            saveButton.ImageTransparentColor = Color.Magenta;
            saveButton.Name = StringPool.GetString(3904);
            saveButton.Size = new Size(23, 22);
            saveButton.Text = StringPool.GetString(3931);
            saveButton.Click += OnSaveClick;
            // 
            // saveSeparator
            // 
            saveSeparator.Name = StringPool.GetString(4146);
            saveSeparator.Size = new Size(6, 25);
            // 
            // showMarkersButton
            // 
            showMarkersButton.CheckOnClick = true;
            showMarkersButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            showMarkersButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(3995));
            showMarkersButton.ImageTransparentColor = Color.Magenta;
            showMarkersButton.Margin = new Padding(8, 1, 0, 2);
            showMarkersButton.Name = StringPool.GetString(4062);
            showMarkersButton.Size = new Size(96, 22);
            showMarkersButton.Text = StringPool.GetString(4117);
            showMarkersButton.CheckedChanged += OnShowMarkersChanged;
            // 
            // markersSeparator
            // 
            markersSeparator.Name = StringPool.GetString(5279);
            markersSeparator.Size = new Size(6, 25);
            // 
            // showFileIoButton
            // 
            showFileIoButton.Checked = true;
            showFileIoButton.CheckOnClick = true;
            showFileIoButton.CheckState = CheckState.Checked;
            showFileIoButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            showFileIoButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(79266));
            showFileIoButton.ImageTransparentColor = Color.Magenta;
            showFileIoButton.Name = StringPool.GetString(79347);
            showFileIoButton.Size = new Size(23, 22);
            showFileIoButton.Text = StringPool.GetString(79416);
            showFileIoButton.CheckedChanged += OnFileIoToggled;
            // 
            // showNetworkButton
            // 
            showNetworkButton.Checked = true;
            showNetworkButton.CheckOnClick = true;
            showNetworkButton.CheckState = CheckState.Checked;
            showNetworkButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            showNetworkButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(79463));
            showNetworkButton.ImageTransparentColor = Color.Magenta;
            showNetworkButton.Name = StringPool.GetString(79546);
            showNetworkButton.Size = new Size(23, 22);
            showNetworkButton.Text = StringPool.GetString(79617);
            showNetworkButton.CheckedChanged += OnNetworkToggled;
            // 
            // showRegistryButton
            // 
            showRegistryButton.Checked = true;
            showRegistryButton.CheckOnClick = true;
            showRegistryButton.CheckState = CheckState.Checked;
            showRegistryButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            showRegistryButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(79662));
            showRegistryButton.ImageTransparentColor = Color.Magenta;
            showRegistryButton.Name = StringPool.GetString(79747);
            showRegistryButton.Size = new Size(23, 22);
            showRegistryButton.Text = StringPool.GetString(79820);
            showRegistryButton.CheckedChanged += OnRegistryToggled;
            // 
            // showMessagesButton
            // 
            showMessagesButton.CheckOnClick = true;
            showMessagesButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            showMessagesButton.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetString(79867));
            showMessagesButton.ImageTransparentColor = Color.Magenta;
            showMessagesButton.Name = StringPool.GetString(79946);
            showMessagesButton.Size = new Size(23, 22);
            showMessagesButton.Text = StringPool.GetString(80013);
            showMessagesButton.CheckedChanged += OnMessagesToggled;
            // 
            // seriesSeparator
            // 
            seriesSeparator.Name = StringPool.GetString(4955);
            seriesSeparator.Size = new Size(6, 25);
            // 
            // valueLabel
            // 
            valueLabel.BackColor = Color.Transparent;
            valueLabel.Name = StringPool.GetString(78516);
            valueLabel.Size = new Size(61, 22);
            valueLabel.Text = StringPool.GetString(80054);
            // 
            // valueComboBox
            // 
            valueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            valueComboBox.Items.AddRange(new object[] {
                StringPool.GetString(22999),
                StringPool.GetString(80075),
                StringPool.GetString(71950)});
            valueComboBox.Name = StringPool.GetString(78610);
            valueComboBox.Size = new Size(80, 25);
            // 
            // resolutionLabel
            // 
            resolutionLabel.Name = StringPool.GetString(80094);
            resolutionLabel.Size = new Size(55, 22);
            resolutionLabel.Text = StringPool.GetString(4218);
            // 
            // resolutionComboBox
            // 
            resolutionComboBox.Items.AddRange(new object[] {
                StringPool.GetString(4247),
                StringPool.GetString(72338),
                StringPool.GetString(4263),
                StringPool.GetString(78671),
                StringPool.GetString(78682)});
            resolutionComboBox.Name = StringPool.GetString(78693);
            resolutionComboBox.Size = new Size(75, 25);
            // 
            // showCommentsSeparator
            // 
            showCommentsSeparator.Name = StringPool.GetString(2584);
            showCommentsSeparator.Size = new Size(187, 6);
            // 
            // showCommentsMenuItem
            // 
            showCommentsMenuItem.Checked = true;
            showCommentsMenuItem.CheckState = CheckState.Checked;
            showCommentsMenuItem.Name = StringPool.GetString(4315);
            showCommentsMenuItem.Size = new Size(190, 22);
            showCommentsMenuItem.Text = StringPool.GetString(4374);
            showCommentsMenuItem.Click += OnShowCommentsClick;
            // 
            // SystemEventsView
            // 
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(984, 753);
            Controls.Add(toolStripContainer);
            Icon = (System.Drawing.Icon)resources.GetObject(StringPool.GetString(533));
            Name = StringPool.GetString(80131);
            Padding = new Padding(0, 0, 8, 0);
            Text = StringPool.GetString(79180);
            ((ISupportInitialize)errorProvider).EndInit();
            chartContextMenu.ResumeLayout(false);
            toolStripContainer.ContentPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer.TopToolStripPanel.PerformLayout();
            toolStripContainer.ResumeLayout(false);
            toolStripContainer.PerformLayout();
            chartPanel.ResumeLayout(false);
            ((ISupportInitialize)chartViewer).EndInit();
            ((ISupportInitialize)viewPortControl).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Only a plain left click in pointer mode sets the mark: comment mode uses the drag
        /// instead. The click time comes from the same linear plot-to-axis mapping as the tooltip.
        /// It becomes the shared mark point, clears earlier stack offsets and asks the main form to
        /// show the stack there. Failures of those calls are ignored.
        /// </summary>
        private void OnChartMouseClick(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left || !pointerButton.Checked)
                return;
            if (commentButton.Checked)
                return;
            int x = chartViewer.PlotAreaMouseX - plotAreaRect.Left;
            if (x < 0)
                return;
            XYChart chart = chartViewer.Chart as XYChart;
            double time = chart.xAxis().getMinValue() + (double)x / plotAreaRect.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
            MarkPoint = time;
            if (StackOffsets.Count != 0)
                StackOffsets.Clear();
            try {
                // The millisecond time is truncated to a long before it is passed to the stack
                // lookup.
                ShowStackAt((long)time);
                FormMain.Instance.SetMarkPosition(time);
            }
            catch {
            }
        }

        private void ShowStackAt(long time) {
            FormMain.Instance.ShowStackAt(time, ProfileInfo);
            DrawChart(chartViewer);
        }

        /// <summary>
        /// Restarts a 500 ms one-shot timer on every size change, so a drag resize leads to a
        /// single relayout when it ends.
        /// </summary>
        private void OnPanelSizeChanged(object sender, EventArgs e) {
            if (resizeTimer != null)
                resizeTimer.Dispose();
            resizeTimer = new Timer();
            resizeTimer.Interval = 500;
            resizeTimer.Start();
            resizeTimer.Tick += OnResizeTimerTick;
        }

        /// <summary>
        /// Unhooks and disposes the timer first so it fires once. It then skips minimum-size and
        /// zero-width states, lays out the chart and the overview strip, and derives the plot size
        /// before redrawing.
        /// </summary>
        private void OnResizeTimerTick(object sender, EventArgs e) {
            resizeTimer.Tick -= OnResizeTimerTick;
            resizeTimer.Stop();
            resizeTimer.Dispose();
            if (Size == MinimumSize)
                return;
            if (Size.Width == 0)
                return;
            chartPanel.SuspendLayout();
            // The overview strip is shown only when the panel is taller than 220 pixels; otherwise
            // the chart takes its height.
            bool showOverview = chartPanel.Height > 220;
            viewPortControl.Visible = showOverview;
            int overviewHeight = showOverview ? viewPortControl.Height : 0;
            viewPortControl.Top = chartPanel.Height - 2 - overviewHeight;
            viewPortControl.Left = chartPanel.Left;
            viewPortControl.Width = chartPanel.Width;
            if (chartViewer.Width != chartPanel.Width)
                chartViewer.Width = chartPanel.Width;
            int chartHeight = chartPanel.Height - overviewHeight - 10;
            if (chartViewer.Height != chartHeight)
                chartViewer.Height = chartHeight;
            // Example: panel right edge 973 gives plotWidth 883. A chart 660 high gives plotHeight
            // 550, which is over 180, so the legend is shown.
            plotWidth = Math.Max(200, chartPanel.Right - 80 - 10);
            plotHeight = chartViewer.Height - 110;
            showLegend = plotHeight > 180;
            UpdateChartLayout();
            DrawOverview(viewPortControl);
            lastWidth = Width;
            chartPanel.ResumeLayout();
        }

        /// <summary>
        /// Returns to the full trace, recomputes the cached range, redraws both charts and, if
        /// asked, schedules a layout pass for the current panel size.
        /// </summary>
        private void ResetView(bool refreshLayout) {
            cachedStart = 0d;
            chartViewer.ViewPortLeft = 0d;
            chartViewer.ViewPortWidth = 1d;
            chartViewer.updateViewPort(true, true);
            UpdateVisibleRange();
            DrawChart(chartViewer);
            DrawOverview(viewPortControl);
            if (refreshLayout)
                OnPanelSizeChanged(null, null);
            chartViewer.ViewPortWidth = 1d;
        }

        /// <summary>
        /// Ticks per second of the selected trace, with a fixed fallback when no trace is selected,
        /// so tick and millisecond conversions never divide by zero.
        /// </summary>
        public long ClockSpeed {
            get {
                if (CurrentTraceOutput != null)
                    return CurrentTraceOutput.TraceItems.ClockSpeed;
                return 2666000000L;
            }
        }

        /// <summary>
        /// Maps the checked toolbar button to the viewer's mouse mode; zoom in is limited to
        /// horizontal zoom and scroll. Comment mode has no branch here because
        /// BeginCommentSelection sets the mode.
        /// </summary>
        private void ApplyMouseUsage() {
            if (pointerButton.Checked)
                chartViewer.MouseUsage = (WinChartMouseUsage)1;
            if (zoomInButton.Checked) {
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
                chartViewer.ZoomDirection = WinChartDirection.Horizontal;
                chartViewer.ScrollDirection = WinChartDirection.Horizontal;
            }
            if (zoomOutButton.Checked)
                chartViewer.MouseUsage = WinChartMouseUsage.ZoomOut;
        }

        /// <summary>
        /// The four mode handlers each check exactly one button and clear the rest, so the modes
        /// stay mutually exclusive. Exceptions from the viewer are ignored.
        /// </summary>
        private void OnPointerClick(object sender, EventArgs e) {
            pointerButton.Checked = true;
            zoomInButton.Checked = false;
            zoomOutButton.Checked = false;
            commentButton.Checked = false;
            try {
                ApplyMouseUsage();
            }
            catch {
            }
        }

        private void OnZoomInClick(object sender, EventArgs e) {
            pointerButton.Checked = false;
            zoomInButton.Checked = true;
            zoomOutButton.Checked = false;
            commentButton.Checked = false;
            try {
                ApplyMouseUsage();
            }
            catch {
            }
        }

        private void OnZoomOutClick(object sender, EventArgs e) {
            pointerButton.Checked = false;
            zoomInButton.Checked = false;
            zoomOutButton.Checked = true;
            commentButton.Checked = false;
            try {
                ApplyMouseUsage();
            }
            catch {
            }
        }

        /// <summary>
        /// Unlike the other mode buttons, comment mode first saves the viewport and then switches
        /// the mouse to zoom-in selection.
        /// </summary>
        private void OnCommentClick(object sender, EventArgs e) {
            pointerButton.Checked = false;
            zoomInButton.Checked = false;
            zoomOutButton.Checked = false;
            commentButton.Checked = true;
            ApplyMouseUsage();
            BeginCommentSelection();
        }

        /// <summary>
        /// Builds the hover image map lazily when the mouse first enters the chart; BuildImageMap
        /// does nothing if a map already exists.
        /// </summary>
        private void OnChartMouseEnter(object sender, EventArgs e) {
            try {
                BuildImageMap(chartViewer);
            }
            catch {
            }
        }

        /// <summary>
        /// Adopts a visible range given by another view as viewport fractions of the trace length,
        /// then re-lays out the chart for it.
        /// </summary>
        internal void SetVisibleRange(double start, double end) {
            visibleDuration = end - start;
            totalDuration = TraceDuration;
            double width = visibleDuration / totalDuration;
            double left = (start - rangeOrigin) / totalDuration;
            if (width < chartViewer.ViewPortWidth)
                chartViewer.ViewPortWidth = width;
            if (left < chartViewer.ViewPortLeft)
                chartViewer.ViewPortLeft = left;
            chartViewer.ViewPortWidth = width;
            chartViewer.ViewPortLeft = left;
            chartViewer.updateViewPort(true, true);
            UpdateChartLayout();
        }

        /// <summary>
        /// When the path differs, it cleans up while keeping the trace menu, selects the menu entry
        /// with that full path and forces a full-width view; it returns if no entry matches.
        /// Otherwise start and width are clamped into the trace, left to 0.99 and width to 1. With
        /// keepViewPort the current viewport is kept but data is still refreshed.
        /// </summary>
        internal void OpenTrace(string tracePath, double start, double width, bool keepViewPort) {
            bool traceChanged = false;
            if (CurrentTracePath != tracePath) {
                traceChanged = true;
                CleanUp(false);
                TraceOutputEx selected = null;
                for (int i = 0; i < traceMenuItem.DropDownItems.Count; i++) {
                    ToolStripItem item = traceMenuItem.DropDownItems[i];
                    TraceOutputEx output = item?.Tag as TraceOutputEx;
                    if (output.FullPath == tracePath) {
                        selected = output;
                        SelectTraceMenuItem(item as ToolStripMenuItem);
                        break;
                    }
                }
                traceMenuItem.Tag = selected;
                if (selected == null)
                    return;
            }
            totalDuration = TraceDuration;
            double left = start / totalDuration;
            if (left > 1d)
                left = 0.99;
            double viewWidth = width / totalDuration;
            if (viewWidth > 1d)
                viewWidth = 1d;
            if (traceChanged) {
                left = 0d;
                viewWidth = 1d;
            }
            // Nothing to do if the viewport already shows the requested range and it is not being
            // kept.
            if (chartViewer.ViewPortLeft == left && chartViewer.ViewPortWidth == viewWidth && !keepViewPort)
                return;
            if (!keepViewPort) {
                chartViewer.ViewPortLeft = left;
                chartViewer.ViewPortWidth = viewWidth;
            }
            double visibleWidth = 0d;
            GetVisibleRange(out visibleWidth);
            UpdateViewPort(true, true, false, keepViewPort);
            // The handler is detached around the final update because UpdateViewPort has just run
            // with explicit arguments, and a second run through the event would reload the data
            // again.
            chartViewer.ViewPortChanged -= OnViewPortChanged;
            chartViewer.updateViewPort(true, true);
            chartViewer.ViewPortChanged += OnViewPortChanged;
        }

        /// <summary>
        /// User-driven viewport changes go through UpdateViewPort flagged as user changes, with the
        /// comment button state deciding whether the drag creates a comment.
        /// </summary>
        private void OnViewPortChanged(object sender, WinViewPortEventArgs e) {
            UpdateViewPort(e.NeedUpdateChart, e.NeedUpdateImageMap, true, commentButton.Checked);
        }

        /// <summary>
        /// The open-range commands are enabled only while zoomed in. Outside comment mode it
        /// notifies the main form for user changes, reloads events when the cached range differs,
        /// and redraws as the viewer asks. Exceptions are ignored and the guard is always released.
        /// </summary>
        private void UpdateViewPort(bool updateChart, bool updateImageMap, bool userChange, bool commentMode) {
            openRangeButton.Enabled = chartViewer.ViewPortWidth < 1d;
            openRangeMenuItem.Enabled = chartViewer.ViewPortWidth < 1d;
            try {
                if (updatingViewPort)
                    return;
                visibleDuration = chartViewer.ViewPortWidth * totalDuration;
                double start = chartViewer.ViewPortLeft * totalDuration;
                updatingViewPort = true;
                double width;
                double left = GetVisibleRange(out width);
                double end = start + visibleDuration;
                // In comment mode a viewer-initiated update only redraws. A user drag instead
                // becomes a new comment spanning the selected range, measured before the saved
                // viewport is restored.
                if (commentMode) {
                    if (!userChange) {
                        if (updateChart)
                            UpdateChart();
                        if (updateImageMap)
                            UpdateImageMap();
                        return;
                    }
                    double selectedWidth = chartViewer.ViewPortWidth;
                    chartViewer.ViewPortLeft = savedViewPortLeft;
                    chartViewer.ViewPortWidth = savedViewPortWidth;
                    // Wide selections are rejected because of rounding. A width of 0.4 makes 2 ×
                    // 0.4 round to 1, so no comment is made; 0.1 passes both checks and creates
                    // one.
                    if (Math.Round(2d * selectedWidth) == 1d)
                        return;
                    if (Math.Round(selectedWidth) == 1d)
                        return;
                    CommentRange range = new CommentRange();
                    range.StartTime = left;
                    range.Duration = width;
                    CommentRanges.Add(range);
                    // The range is added before the dialog opens and removed again if the dialog
                    // is cancelled. OK keeps it, notifies the main form and redraws.
                    if (EditComment(range) == DialogResult.Cancel) {
                        CommentRanges.Remove(range);
                        return;
                    }
                    NotifyTimeRange(commentMode);
                    DrawChart(chartViewer);
                    return;
                }
                if (userChange)
                    NotifyTimeRange(commentMode);
                if (!IsCachedRange(start, end))
                    LoadEvents(null);
                if (updateChart)
                    UpdateChart();
                if (updateImageMap)
                    UpdateImageMap();
            }
            catch {
            }
            finally {
                updatingViewPort = false;
            }
        }

        /// <summary>
        /// Refreshes totalDuration and visibleDuration from the viewport as side effects, and
        /// returns the left edge in milliseconds relative to the trace start, with the width as the
        /// out value.
        /// </summary>
        private double GetVisibleRange(out double width) {
            totalDuration = TraceDuration;
            double left = chartViewer.ViewPortLeft * totalDuration;
            width = chartViewer.ViewPortWidth * totalDuration;
            visibleDuration = chartViewer.ViewPortWidth * totalDuration;
            return left;
        }

        /// <summary>
        /// Reports whether start, end and width all equal the cached values. Any difference makes
        /// UpdateViewPort fetch events again.
        /// </summary>
        private bool IsCachedRange(double start, double end) {
            return cachedEnd == end && cachedStart == start && cachedResolution == Resolution;
        }

        private void UpdateChart() {
            DrawChart(chartViewer);
        }

        private void UpdateImageMap() {
            BuildImageMap(chartViewer);
        }

        /// <summary>
        /// Loading must run on the UI thread, so it is marshalled with Invoke when called from
        /// elsewhere. Nothing is loaded if the window handle never gets created.
        /// </summary>
        private void LoadEvents(object state) {
            try {
                if (!WaitForHandle())
                    return;
                if (InvokeRequired)
                    Invoke(new EventHandler(OnLoadEvents));
                else
                    OnLoadEvents(null, null);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// A hidden view needs no handle and proceeds at once. A visible one pumps messages up to
        /// 10 times with 50 ms pauses, about half a second, waiting for its handle to be created.
        /// </summary>
        private bool WaitForHandle() {
            if (!Visible)
                return true;
            for (int i = 0; i < 10; i++) {
                if (Created)
                    return true;
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return Created;
        }

        /// <summary>
        /// Recomputes the cached range and buckets first. Then, only if UpdateChartLayout has asked
        /// for data, it drops the overview cache and fetches all four event kinds for the absolute
        /// visible tick range from the main form.
        /// </summary>
        private void OnLoadEvents(object sender, EventArgs e) {
            OnUpdateVisibleRange(null, null);
            if (dataRequested) {
                overviewTimes = null;
                overviewSeries = null;
                double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
                double width = chartViewer.ViewPortWidth * totalDuration;
                FormMain.SessionState state = FormMain.Instance.GetSessionState(CurrentTracePath, ToTicks(start), ToTicks(start + width));
                UpdateCpuEvents(state.IoEvents);
                UpdateSystemEvents(state.NetworkEvents);
                UpdateRegisterEvents(state.RegistryEvents);
                UpdateMessageEvents(state.MessageEvents);
            }
        }

        /// <summary>
        /// Converts milliseconds to clock ticks with the profile's clock speed. Example: 2 ms at
        /// 3,000,000,000 ticks per second gives 6,000,000 ticks.
        /// </summary>
        private long ToTicks(double milliseconds) {
            return (long)(milliseconds * ProfileInfo.ourClockSpeedLong) / 1000L;
        }

        /// <summary>
        /// Rebuilds buckets for the viewport, binary-searches the bucket centres for the visible
        /// start and end, and copies that slice of each shown series. The slice is thinned when
        /// there are too many points, then handed to RenderChart. Example: centres 50, 150 … and a
        /// start of 120 give index 0 as the first bucket. Any exception leaves the previous image
        /// in place.
        /// </summary>
        private void DrawChart(WinChartViewer viewer) {
            try {
                double duration = TraceDuration;
                double ticksPerMs = ClockSpeed / 1000d;
                bucketOrigin = BuildBuckets(ticksPerMs);
                if (bucketTimes == null)
                    return;
                double start = viewer.ViewPortLeft * duration;
                double end = start + viewer.ViewPortWidth * duration;
                int first = Array.BinarySearch(bucketTimes, start);
                // A missing start returns the complement of its insertion point; stepping one back
                // picks the bucket whose centre lies just before start, which still covers part of
                // the window.
                if (first < 0)
                    first = ~first - 1;
                int last = Array.BinarySearch(bucketTimes, end);
                if (last < 0)
                    last = ~last < bucketTimes.Length ? ~last : bucketTimes.Length - 1;
                if (first < 0)
                    first = 0;
                if (last < 0)
                    last = 0;
                int count = last - first + 1;
                if (count <= 0)
                    return;
                double[] times = new double[count];
                Dictionary<string, double[]> visibleSeries = new Dictionary<string, double[]>();
                if (bucketTimes.Length != 0)
                    Array.Copy(bucketTimes, first, times, 0, count);
                foreach (string key in new string[] { StringPool.GetString(79137), StringPool.GetString(79154), StringPool.GetString(18600), StringPool.GetString(79169) }) {
                    if (seriesData.ContainsKey(key) && !IsSeriesHidden(key)) {
                        double[] values = seriesData[key];
                        // The count shrinks to the shortest series so a series filled before the
                        // buckets changed cannot be copied past its end.
                        count = Math.Min(values.Length - first, count);
                        double[] visible = new double[count];
                        Array.Copy(values, first, visible, 0, count);
                        visibleSeries[key] = visible;
                    }
                }
                // With at least plotWidth points the data is resampled at regular spacing.
                // Example: 2600 points at plotWidth 520 give a step of 2600 / 260 = 10, about 260
                // points. Times and values are aggregated with different modes.
                if (times.Length >= plotWidth) {
                    ArrayMath math = new ArrayMath(times);
                    math.selectRegularSpacing(times.Length / (plotWidth / axisWidth));
                    times = math.aggregate(times, 7);
                    foreach (string key in seriesData.Keys) {
                        if (!IsSeriesHidden(key)) {
                            double[] values = visibleSeries[key];
                            values = math.aggregate(values, 1);
                            visibleSeries[key] = values;
                        }
                    }
                }
                RenderChart(viewer, start, end, times, visibleSeries);
            }
            catch {
            }
        }

        private void DrawOverview(WinViewPortControl viewPort) {
            // Nothing to draw until at least one series has been filled.
            if (seriesData?.Count == 0)
                return;
            if (overviewTimes == null) {
                // When zoomed, the whole trace is fetched and bucketed with the viewport set to
                // full width for the moment. The Fill calls put full-trace data in seriesData,
                // which is copied for the overview before the zoomed series, buckets and event
                // lists are put back. The viewport fields are set back directly, without
                // updateViewPort.
                Dictionary<string, double[]> sourceSeries = seriesData;
                if (chartViewer.ViewPortLeft > 0d || chartViewer.ViewPortWidth < 1d) {
                    Dictionary<string, double[]> zoomedSeries = new Dictionary<string, double[]>(seriesData);
                    List<IoTraceEvent> zoomedIo = ioEvents;
                    List<NetworkEvent> zoomedNetwork = networkEvents;
                    List<RegistryTraceEvent> zoomedRegistry = registryEvents;
                    List<TraceEvent> zoomedMessages = messageEvents;
                    double traceStart = TraceStartOffset;
                    double traceLength = 1d * totalDuration;
                    FormMain.SessionState state = FormMain.Instance.GetSessionState(CurrentTracePath, ToTicks(traceStart), ToTicks(traceStart + traceLength));
                    double left = chartViewer.ViewPortLeft;
                    double width = chartViewer.ViewPortWidth;
                    chartViewer.ViewPortLeft = 0d;
                    chartViewer.ViewPortWidth = 1d;
                    double ticksPerMs = ClockSpeed / 1000d;
                    bucketOrigin = BuildBuckets(ticksPerMs);
                    overviewTimes = bucketTimes;
                    FillIoSeries(state.IoEvents);
                    FillNetworkSeries(state.NetworkEvents);
                    FillRegistrySeries(state.RegistryEvents);
                    FillMessageSeries(state.MessageEvents);
                    chartViewer.ViewPortWidth = width;
                    chartViewer.ViewPortLeft = left;
                    sourceSeries = new Dictionary<string, double[]>(seriesData);
                    seriesData.Clear();
                    foreach (KeyValuePair<string, double[]> pair in zoomedSeries)
                        seriesData[pair.Key] = pair.Value;
                    ioEvents = zoomedIo;
                    networkEvents = zoomedNetwork;
                    registryEvents = zoomedRegistry;
                    messageEvents = zoomedMessages;
                    bucketOrigin = BuildBuckets(ticksPerMs);
                }
                else {
                    overviewTimes = bucketTimes;
                }
                overviewSeries = new Dictionary<string, double[]>();
                foreach (KeyValuePair<string, double[]> pair in sourceSeries)
                    overviewSeries[pair.Key] = pair.Value;
            }
            // The strip shares the main chart's width and left plot edge, so its x positions line
            // up with the chart above it.
            XYChart overview = new XYChart(plotWidth + 80, viewPort.Height, 15790335, 0, 1);
            Rectangle plotArea = new Rectangle(60, 0, plotWidth, viewPort.Height);
            overview.setRoundedFrame(Chart.CColor(BackColor));
            overview.setBorder(Chart.CColor(BackColor));
            int gridColor = Color.White.ToArgb() & 16777215;
            int edgeColor = Color.White.ToArgb() & 16777215;
            overview.setPlotArea(plotArea.X, plotArea.Y + 1, plotAreaRect.Width, viewPort.Height - 4, 16777215, -1, edgeColor, gridColor, gridColor);
            overview.setClipping();
            overview.xAxis().setColors(-16777216);
            overview.yAxis().setColors(-16777216, -16777216);
            Layer layer;
            if (CurrentChartKind == ChartKind.Bar) {
                BarLayer barLayer = overview.addBarLayer2(1);
                barLayer.setBarGap(-1.7e-100);
                // A single bucket would otherwise be drawn as a thin bar, so it is widened to the
                // whole plot.
                if (overviewTimes != null && overviewTimes.Length == 1)
                    barLayer.setBarWidth(plotWidth);
                layer = barLayer;
            }
            else {
                layer = overview.addAreaLayer2(1);
            }
            double maxTotal = 0d;
            if (overviewTimes == null)
                return;
            double[] times = overviewTimes;
            ArrayMath math = null;
            // Thins the full-trace data the same way DrawChart does once there are as many points
            // as plot pixels.
            if (times.Length >= plotWidth) {
                math = new ArrayMath(overviewTimes);
                math.selectRegularSpacing(overviewTimes.Length / (plotWidth / axisWidth));
                times = math.aggregate(overviewTimes, 7);
                layer.setXData(times);
            }
            layer.setXData(times);
            // The y scale runs from 0 to the largest sum over the visible series in any one
            // bucket, so the tallest combined bar fits the strip.
            double[] totals = new double[times.Length];
            foreach (string key in overviewSeries.Keys) {
                if (!IsSeriesHidden(key)) {
                    int color = GetSeriesColor(key) & 16777215;
                    double[] values = overviewSeries[key];
                    double[] shown = values;
                    if (math != null)
                        shown = math.aggregate(shown, 1);
                    string name = key ?? "";
                    layer.addDataSet(shown, color, name).setDataSymbol(1, 7);
                    for (int i = 0; i < shown.Length; i++)
                        totals[i] += shown[i];
                }
            }
            for (int i = 0; i < totals.Length; i++) {
                if (totals[i] > maxTotal)
                    maxTotal = totals[i];
            }
            overview.xAxis().setDateScale(0d, TraceDuration);
            overview.yAxis().setLinearScale(0d, maxTotal, 1.7e+308);
            overview.xAxis().setTickDensity(0);
            overview.yAxis().setRounding(false, false);
            System.Drawing.Image image = overview.makeImage();
            // The image is built on the calling thread but assigned through SafeInvoke, so the
            // control is updated on its own thread.
            Utility.SafeInvoke(viewPort, new Action<object>(state => {
                viewPort.Image = image;
                viewPort.Chart = overview;
                viewPort.Viewer = chartViewer;
            }), Array.Empty<object>());
        }

        /// <summary>
        /// Builds the main chart in one of two layouts, with or without a legend, and stores the
        /// plot rectangle used for mouse mapping. It adds one dataset per shown series, sets the
        /// relative x scale and the absolute upper time axis, then overlays sections, markers,
        /// comments and stack marks. The image is assigned on the viewer's thread.
        /// </summary>
        private void RenderChart(WinChartViewer viewer, double start, double end, double[] times, Dictionary<string, double[]> series) {
            // A zero or NaN end means there is no trace duration yet, so nothing is drawn.
            if (end == 0d || double.IsNaN(end))
                return;
            XYChart chart;
            if (showLegend) {
                chart = new XYChart(plotWidth + 80, plotHeight + 108, 15790335, 0, 1);
                chart.setRoundedFrame(Chart.CColor(BackColor));
                chart.setBorder(Chart.CColor(BackColor));
                int legendTop = 3;
                chart.addLegend(50, legendTop, false, StringPool.GetString(4624), 9d).setBackground(-16777216, -16777216);
                plotAreaRect = new Rectangle(60, 55, plotWidth, plotHeight + 25 - 20);
                chart.setPlotArea(plotAreaRect.X, plotAreaRect.Y, plotAreaRect.Width, plotAreaRect.Height, 16777215, -1, -1, 13421772, 13421772);
                chart.setClipping();
            }
            else {
                chart = new XYChart(plotWidth + 80, plotHeight + 108, 15790335, 0, 1);
                chart.setRoundedFrame(Chart.CColor(BackColor));
                plotAreaRect = new Rectangle(60, 30, plotWidth, plotHeight - 20 + 50);
                chart.setPlotArea(plotAreaRect.X, plotAreaRect.Y, plotAreaRect.Width, plotAreaRect.Height, 16777215, -1, -1, 13421772, 13421772);
                chart.setClipping();
            }
            chart.yAxis().setWidth(axisWidth);
            chart.xAxis().setWidth(axisWidth);
            chart.xAxis().setTitle(AppendUnit(StringPool.GetString(4645)));
            resolutionLabel.Text = AppendUnit(StringPool.GetString(72501)) + StringPool.GetString(31383);
            int valueType = valueComboBox.SelectedIndex;
            if (valueType == 0)
                chart.yAxis().setTitle(StringPool.GetString(78934), StringPool.GetString(4624), 9d);
            else if (valueType == 1)
                chart.yAxis().setTitle(StringPool.GetString(80164), StringPool.GetString(4624), 9d);
            else if (valueType == 2)
                chart.yAxis().setTitle(StringPool.GetString(80199), StringPool.GetString(4624), 9d);
            Layer layer;
            DateTime startTime = GetTraceStartTime(CurrentTraceOutput).AddMilliseconds(start);
            DateTime endTime = GetTraceStartTime(CurrentTraceOutput).AddMilliseconds(end);
            TimeSpan span = endTime - startTime;
            // Bars are used only when the bar type is chosen and the span is not negative;
            // otherwise an area layer is added.
            if (CurrentChartKind == ChartKind.Bar && span.TotalSeconds >= 0d) {
                BarLayer barLayer = chart.addBarLayer2(1);
                barLayer.setBarGap(-1.7e-100);
                if (bucketTimes.Length == 1)
                    barLayer.setBarWidth(plotWidth);
                layer = barLayer;
            }
            else {
                layer = chart.addAreaLayer2(1);
            }
            layer.setXData(times);
            foreach (string key in series.Keys) {
                int color = GetSeriesColor(key) & 16777215;
                double[] values = series[key];
                string name = string.Format(StringPool.GetString(1265), key);
                layer.addDataSet(values, color, name).setDataSymbol(1, 7);
            }
            end = SetTimeScale(start, end, chart);
            startTime = GetTraceStartTime(CurrentTraceOutput).AddMilliseconds(start);
            endTime = GetTraceStartTime(CurrentTraceOutput).AddMilliseconds(end);
            SetTimeScale(startTime, endTime, chart);
            // While zooming horizontally, or before any range is known, the y axis is auto-scaled
            // and remembered. Otherwise the vertical viewport picks a part of it. Example:
            // remembered 0–100 with top 0.25 and height 0.5 gives a scale from 25 to 75.
            if (viewer.ZoomDirection == WinChartDirection.Horizontal || yAxisMin == yAxisMax) {
                chart.layout();
                yAxisMin = chart.yAxis().getMinValue();
                yAxisMax = chart.yAxis().getMaxValue();
            }
            else {
                double bottom = yAxisMax - (yAxisMax - yAxisMin) * (viewer.ViewPortTop + viewer.ViewPortHeight);
                double top = yAxisMax - (yAxisMax - yAxisMin) * viewer.ViewPortTop;
                chart.yAxis().setLinearScale(bottom, top);
                chart.yAxis().setRounding(false, false);
            }
            DrawSections(chart);
            if (showMarkersButton.Checked)
                DrawMarkers(chart);
            DrawComments(chart);
            DrawStackMarks(chart);
            // Ties the x axis to the full range that BuildBuckets registered, so the viewport maps
            // onto bucket times.
            viewer.syncDateAxisWithViewPort(StringPool.GetString(4598), chart.xAxis());
            System.Drawing.Image image = chart.makeImage();
            Utility.SafeInvoke(viewer, new Action<object>(state => {
                viewer.Image = image;
                viewer.Chart = chart;
            }), Array.Empty<object>());
        }

        /// <summary>
        /// The four known series keys get fixed colours; any other key gets 0.
        /// </summary>
        private int GetSeriesColor(string key) {
            if (key == StringPool.GetString(79137))
                return Color.Blue.ToArgb();
            if (key == StringPool.GetString(79154))
                return Color.Yellow.ToArgb();
            if (key == StringPool.GetString(18600))
                return Color.Green.ToArgb();
            if (key == StringPool.GetString(79169))
                return Color.Brown.ToArgb();
            return 0;
        }

        /// <summary>
        /// Keys other than the four series are treated as hidden, so stray entries are never drawn.
        /// </summary>
        private bool IsSeriesHidden(string key) {
            if (key == StringPool.GetString(79137))
                return !showFileIoButton.Checked;
            if (key == StringPool.GetString(79154))
                return !showNetworkButton.Checked;
            if (key == StringPool.GetString(18600))
                return !showRegistryButton.Checked;
            if (key == StringPool.GetString(79169))
                return !showMessagesButton.Checked;
            return true;
        }

        /// <summary>
        /// Each stack offset is drawn in red before the mark point in blue, so the blue mark is
        /// added last.
        /// </summary>
        private void DrawStackMarks(XYChart chart) {
            if (StackOffsets != null && StackOffsets.Count > 0) {
                Color color = Color.Red;
                foreach (double offset in StackOffsets)
                    DrawMark(chart, offset, color);
            }
            DrawMark(chart, MarkPoint, Color.Blue);
        }

        /// <summary>
        /// Draws a one-unit x-axis zone at the time given, shifted by a term derived from the trace
        /// start and clock speed. Nothing is drawn without profile info.
        /// </summary>
        private void DrawMark(XYChart chart, double time, Color color) {
            if (ProfileInfo == null)
                return;
            long traceStart = ProfileInfo.RelativeTraceStartTime;
            int position = (int)Math.Round(time - traceStart / (ProfileInfo.ourClockSpeedLong / 1000d));
            chart.xAxis().addZone(position, position + 1, color.ToArgb() & 16777215);
        }

        /// <summary>
        /// Zero-length ranges are skipped. Comments that are empty or narrower than 10 pixels are
        /// drawn without text, with the line colour set to the background colour. Each range has
        /// its own try so that one failing range does not stop the rest.
        /// </summary>
        private void DrawComments(XYChart chart) {
            if (!showCommentsMenuItem.Checked)
                return;
            foreach (CommentRange range in CommentRanges) {
                try {
                    if (range.Duration != 0d) {
                        Color textColor = range.ForeColor;
                        int pixels = ToPixelWidth(range.Duration);
                        string text = range.Comment;
                        if (string.IsNullOrEmpty(range.Comment) || pixels < 10) {
                            textColor = range.BackColor;
                            text = null;
                        }
                        DrawCommentZone(chart, range.StartTime, range.StartTime + range.Duration, text, range.BackColor, textColor);
                    }
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Colours are masked to their low 24 bits, dropping the alpha byte from the ARGB value.
        /// The zone is shaded, and its edges get two vertical marks: the text, rotated 90 degrees,
        /// goes only on the start mark.
        /// </summary>
        private static void DrawCommentZone(XYChart chart, double start, double end, string text, Color backColor, Color textColor) {
            chart.xAxis().addZone(start, end, backColor.ToArgb() & 16777215);
            Mark startMark = chart.xAxis().addMark(start, textColor.ToArgb() & 16777215, text);
            startMark.setLineWidth(1);
            startMark.setAlignment(6);
            startMark.setFontAngle(90d);
            Mark endMark = chart.xAxis().addMark(end, textColor.ToArgb() & 16777215, "");
            endMark.setLineWidth(1);
            endMark.setAlignment(4);
            endMark.setFontAngle(90d);
        }

        /// <summary>
        /// Converts a duration into pixels using the shown chart's axis span. Example: plot 500
        /// pixels, span 1000, duration 10 gives 5 pixels, below the 10-pixel label limit. Returns 0
        /// before any XYChart exists.
        /// </summary>
        private int ToPixelWidth(double duration) {
            XYChart chart = chartViewer.Chart as XYChart;
            if (chart == null)
                return 0;
            return (int)(plotAreaRect.Width * (duration / (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue())));
        }

        private void DrawMarkers(XYChart chart) {
            CpuUsageView.DrawMarkers(chart, ProfileInfo);
        }

        private void DrawSections(XYChart chart) {
            CpuUsageView.DrawSections(chart, ProfileInfo);
        }

        /// <summary>
        /// Factor from milliseconds to display units, chosen by trace length: 1 under 60000 ms,
        /// 0.001 under 3600000 ms, and 1/60000 above. AppendUnit must use the same thresholds so
        /// labels match the numbers.
        /// </summary>
        private double GetUnitFactor() {
            if (TraceDuration < 60000d)
                return 1d;
            if (TraceDuration < 3600000d)
                return 0.001;
            return 1.6666666666666667e-05;
        }

        private string AppendUnit(string text) {
            if (TraceDuration < 60000d)
                return text + StringPool.GetString(4731);
            if (TraceDuration < 3600000d)
                return text + StringPool.GetString(4742);
            return text + StringPool.GetString(4751);
        }

        /// <summary>
        /// Sets the relative x axis range and picks one of three label formats by total trace
        /// length, matching the GetUnitFactor thresholds. The end is returned unchanged.
        /// </summary>
        private double SetTimeScale(double start, double end, XYChart chart) {
            Axis axis = chart.xAxis();
            axis.setDateScale(start, end);
            axis.setFormatCondition(StringPool.GetString(696));
            if (totalDuration < 60000d) {
                axis.setLabelFormat(StringPool.GetString(705));
                axis.setDateScale(start, end);
            }
            else if (totalDuration < 3600000d) {
                axis.setLabelFormat(StringPool.GetString(736));
                axis.setDateScale(start, end);
            }
            else {
                axis.setLabelFormat(StringPool.GetString(773));
                axis.setDateScale(start, end);
            }
            return end;
        }

        /// <summary>
        /// Sets up the absolute time axis on the second x axis, stretching spans under one second
        /// to one second. It lays the chart out to get ticks, then rewrites labels that match one
        /// particular format. The first tick in each new second shows the time, with milliseconds
        /// if any; later ticks in the same second show only milliseconds.
        /// </summary>
        private DateTime SetTimeScale(DateTime start, DateTime end, XYChart chart) {
            Axis axis = chart.xAxis2();
            axis.setIndent(false);
            if ((end - start).TotalSeconds < 1d)
                end = end.AddSeconds(1d);
            axis.setDateScale(start, end);
            axis.setFormatCondition(StringPool.GetString(812), 3.1104e+07);
            axis.setLabelFormat(StringPool.GetString(80222));
            axis.setFormatCondition(StringPool.GetString(812), 2.592e+06);
            axis.setMultiFormat(Chart.StartOfYearFilter(), StringPool.GetString(80247), Chart.AllPassFilter(), StringPool.GetString(80306));
            axis.setFormatCondition(StringPool.GetString(812), 86400d);
            axis.setMultiFormat(Chart.StartOfYearFilter(), StringPool.GetString(80329), Chart.StartOfMonthFilter(), StringPool.GetString(80446));
            axis.setMultiFormat2(Chart.AllPassFilter(), StringPool.GetString(80501));
            axis.setFormatCondition(StringPool.GetString(1123));
            axis.setMultiFormat2(Chart.AllPassFilter(), StringPool.GetString(1132));
            chart.layout();
            double[] ticks = axis.getTicks();
            double previousSecond = 0d;
            for (int i = 0; i < ticks.Length; i++) {
                string label = axis.getLabel(ticks[i]);
                if (string.IsNullOrEmpty(label) || label != StringPool.GetString(1132))
                    continue;
                // Example: tick 12.3456 gives second 12, rounded 12.346 and fraction 0.346. If the
                // formatted milliseconds equal one particular pool string, the tick is carried to
                // the next whole second with no fraction.
                double second = Math.Floor(ticks[i]);
                double rounded = Math.Round(ticks[i], 3);
                double fraction = rounded - second;
                string milliseconds = string.Format(StringPool.GetString(1135), fraction * 1000d);
                if (milliseconds == StringPool.GetString(1152)) {
                    second++;
                    fraction = 0d;
                }
                string time = chart.formatValue(rounded - fraction, StringPool.GetString(1163));
                string text;
                if (second != previousSecond) {
                    if (fraction > 0d)
                        text = string.Format(StringPool.GetString(1222), time, milliseconds);
                    else
                        text = string.Format(StringPool.GetString(1265), time);
                    previousSecond = second;
                }
                else {
                    text = milliseconds;
                }
                axis.addLabel(ticks[i], text);
            }
            return end;
        }

        /// <summary>
        /// Combo values are read on the UI thread before the work is queued. The image map is built
        /// on a pool thread only if none exists and a chart is present. Its tooltip format combines
        /// half the bucket width, the value name, a number format using the current culture's
        /// separators, and the unit for the value type.
        /// </summary>
        private void BuildImageMap(WinChartViewer viewer) {
            string valueName = valueComboBox.Text;
            int valueType = valueComboBox.SelectedIndex;
            System.Threading.ThreadPool.QueueUserWorkItem(state => {
                if (chartViewer.ImageMap != null || chartViewer.Chart == null)
                    return;
                try {
                    string groupSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                    string decimalSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    string halfBucket = Math.Round(Resolution / 2d, 0).ToString();
                    string unit = "";
                    string format = "";
                    switch (valueType) {
                        case 0:
                            unit = StringPool.GetString(8986);
                            format = string.Concat(StringPool.GetString(5355), groupSeparator, decimalSeparator);
                            break;
                        case 1:
                            unit = StringPool.GetString(119637);
                            format = string.Concat(StringPool.GetString(119492), groupSeparator, decimalSeparator);
                            break;
                        case 2:
                            format = string.Concat(StringPool.GetString(119492), groupSeparator, decimalSeparator);
                            break;
                    }
                    string toolTipFormat = string.Concat(new string[] {
                        StringPool.GetString(119648), halfBucket,
                        StringPool.GetString(119604), valueName,
                        StringPool.GetString(119615), format,
                        StringPool.GetString(119632), unit,
                        StringPool.GetString(50475) });
                    chartViewer.ImageMap = chartViewer.Chart.getHTMLImageMap(StringPool.GetString(5360), "", toolTipFormat);
                }
                catch {
                }
            });
        }

        /// <summary>
        /// Drops every loaded event, bucket and series and resets the viewport to full width. The
        /// viewport handler is detached meanwhile so the reset does not trigger a reload. The trace
        /// menu is kept when all is false, which OpenTrace relies on.
        /// </summary>
        public void CleanUp(bool all = true) {
            resolution = 0d;
            messageEvents?.Clear();
            ioEvents?.Clear();
            networkEvents?.Clear();
            registryEvents?.Clear();
            dataRequested = false;
            bucketTimes = null;
            seriesData.Clear();
            overviewTimes = null;
            overviewSeries = null;
            chartViewer.ViewPortChanged -= OnViewPortChanged;
            chartViewer.ViewPortLeft = 0d;
            chartViewer.ViewPortWidth = 1d;
            chartViewer.ViewPortChanged += OnViewPortChanged;
            profileInfo = null;
            if (all)
                traceMenuItem.DropDownItems.Clear();
        }

        /// <summary>
        /// Absolute start time of the trace from its profile info, or DateTime.MinValue when there
        /// is no output or no info.
        /// </summary>
        private DateTime GetTraceStartTime(TraceOutput output) {
            if (output == null)
                return DateTime.MinValue;
            TraceProfileInfo info = MainClass.TraceOutput2TPI[output];
            if (info == null)
                return DateTime.MinValue;
            return info.GetAbsoluteTime(info.RelativeTraceStartTime);
        }

        /// <summary>
        /// The selected trace is whatever TraceOutputEx sits in the trace menu's Tag, and it counts
        /// only while the menu has entries.
        /// </summary>
        private TraceOutput CurrentTraceOutput {
            get {
                if (traceMenuItem.DropDownItems.Count > 0) {
                    TraceOutputEx output = traceMenuItem.Tag as TraceOutputEx;
                    if (output != null)
                        return output.TraceOutput;
                }
                return null;
            }
        }

        private string CurrentTracePath {
            get {
                if (CurrentTraceOutput == null)
                    return null;
                return MainClass.TraceOutput2TracePath[CurrentTraceOutput];
            }
        }

        /// <summary>
        /// Resolves the profile lazily from the selected trace. On first resolution it seeds the
        /// cached and visible ranges with the full trace and builds initial buckets. profileInfo is
        /// assigned before TraceDuration is read, so the nested ProfileInfo call inside it returns
        /// at once instead of initialising again.
        /// </summary>
        private TraceProfileInfo ProfileInfo {
            get {
                if (profileInfo == null && LookupProfileInfo() != null) {
                    profileInfo = LookupProfileInfo();
                    cachedStart = 0d;
                    cachedEnd = TraceDuration;
                    totalDuration = TraceDuration;
                    visibleDuration = TraceDuration;
                    BuildBuckets(ClockSpeed / 1000d);
                }
                return profileInfo;
            }
        }

        private TraceProfileInfo LookupProfileInfo() {
            if (CurrentTraceOutput == null)
                return null;
            return MainClass.TraceOutput2TPI[CurrentTraceOutput];
        }

        /// <summary>
        /// Stores the analysed data and rebuilds the trace menu, which selects and loads the first
        /// trace. Errors are ignored.
        /// </summary>
        public void SetOutputData(AnalyzedData data, bool doEverything) {
            try {
                analyzedData = data;
                FillTraceMenu();
            }
            catch {
            }
        }

        /// <summary>
        /// Creates one entry per known trace output, labelled with its short path, and resets the
        /// chart type to bar. If any trace exists, the first is selected and loaded.
        /// </summary>
        private void FillTraceMenu() {
            areaMenuItem.Checked = false;
            barMenuItem.Checked = true;
            traceMenuItem.DropDownItems.Clear();
            foreach (TraceOutput output in MainClass.TraceOutput2TracePath.Keys) {
                string path = MainClass.TraceOutput2TracePath[output];
                TraceOutputEx outputEx = new TraceOutputEx(output, path);
                ToolStripMenuItem item = new ToolStripMenuItem(outputEx.ShortPath) { Tag = outputEx };
                traceMenuItem.DropDownItems.Add(item);
                item.Click += OnTraceMenuItemClick;
            }
            if (traceMenuItem.DropDownItems.Count > 0) {
                SelectTraceMenuItem(traceMenuItem.DropDownItems[0] as ToolStripMenuItem);
                ReloadTrace(true);
            }
        }

        /// <summary>
        /// Keeps the trace entries exclusive and copies the chosen entry's Tag to the menu, which
        /// is how CurrentTraceOutput finds the selection.
        /// </summary>
        private void SelectTraceMenuItem(ToolStripMenuItem item) {
            foreach (ToolStripMenuItem entry in traceMenuItem.DropDownItems)
                entry.Checked = false;
            if (item != null) {
                item.Checked = true;
                traceMenuItem.Tag = item.Tag;
            }
        }

        /// <summary>
        /// Clears the width, events and profile cache. The discarded ProfileInfo read forces the
        /// lazy initialisation for the newly selected trace before the view resets to full width.
        /// </summary>
        private void ReloadTrace(bool refreshLayout) {
            resolution = 0d;
            messageEvents?.Clear();
            ioEvents?.Clear();
            networkEvents?.Clear();
            registryEvents?.Clear();
            profileInfo = null;
            if (CurrentTraceOutput == null)
                return;
            _ = ProfileInfo;
            ResetView(refreshLayout);
        }

        /// <summary>
        /// Trace length in milliseconds from the profile's absolute start and end, or 0 without a
        /// profile.
        /// </summary>
        private double TraceDuration {
            get {
                TraceProfileInfo info = ProfileInfo;
                if (info == null)
                    return 0d;
                return (info.AbsoluteEndTime - info.AbsoluteStartTime).TotalMilliseconds;
            }
        }

        /// <summary>
        /// Same marshalling and handle wait as LoadEvents, for recomputing the cached visible
        /// range.
        /// </summary>
        private void UpdateVisibleRange() {
            try {
                if (!WaitForHandle())
                    return;
                if (InvokeRequired)
                    Invoke(new EventHandler(OnUpdateVisibleRange), new object[2]);
                else
                    OnUpdateVisibleRange(null, null);
            }
            catch {
            }
        }

        /// <summary>
        /// Trace start in milliseconds: relative start ticks divided by ticks per millisecond.
        /// </summary>
        private double TraceStartOffset {
            get {
                if (ProfileInfo == null)
                    return 0d;
                return ProfileInfo.RelativeTraceStartTime / (ProfileInfo.ourClockSpeedLong / 1000d);
            }
        }

        /// <summary>
        /// Ensures a width and buckets exist, records the visible bounds as the cached range that
        /// later reload checks compare against, and rebuilds the bucket origin. The wait cursor is
        /// always cleared.
        /// </summary>
        private void OnUpdateVisibleRange(object sender, EventArgs e) {
            Utility.BeginWait(this);
            try {
                EnsureResolution();
                double start = chartViewer.ViewPortLeft * totalDuration + TraceStartOffset;
                double width = chartViewer.ViewPortWidth * totalDuration;
                double end = start + width;
                start += TraceStartOffset;
                end += TraceStartOffset;
                cachedEnd = end;
                cachedStart = start;
                UpdateBucketOrigin();
            }
            finally {
                Utility.EndWait(this);
            }
        }

        public void LoadUiUpdate(object sender, EventArgs e) {
        }

        public void ProcessUnitChange(double multiplicator, string unitName) {
        }

        /// <summary>
        /// No UI settings are kept by this view; it reports success so callers go on normally.
        /// </summary>
        public bool LoadUiSettings(string appDir) {
            return true;
        }

        public void SaveUiSettings(string appDir) {
        }

        /// <summary>
        /// Only the second column's auto-size policy follows the requested policy.
        /// </summary>
        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy) {
            column2.AutoSizePolicy = policy;
        }

        /// <summary>
        /// The tooltip timer, resize timer and comment tooltip are created outside the components
        /// container, so they are disposed here explicitly.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                if (toolTipTimer != null)
                    toolTipTimer.Dispose();
                if (resizeTimer != null)
                    resizeTimer.Dispose();
                if (commentToolTip != null)
                    commentToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Showing or hiding a series changes what both charts draw, so each toggle rebuilds them.
        /// </summary>
        private void OnFileIoToggled(object sender, EventArgs e) {
            RebuildChart();
        }

        private void OnNetworkToggled(object sender, EventArgs e) {
            RebuildChart();
        }

        private void OnRegistryToggled(object sender, EventArgs e) {
            RebuildChart();
        }

        private void OnMessagesToggled(object sender, EventArgs e) {
            RebuildChart();
        }

        private void OnSaveClick(object sender, EventArgs e) {
            OnSaveImage(sender, e);
        }

        private void OnShowMarkersChanged(object sender, EventArgs e) {
            DrawChart(chartViewer);
        }

        public void UpdateView() {
            RefreshData();
        }

        /// <summary>
        /// Toggles comment visibility and runs a full refresh so the chart is redrawn with or
        /// without the comment zones.
        /// </summary>
        private void OnShowCommentsClick(object sender, EventArgs e) {
            showCommentsMenuItem.Checked = !showCommentsMenuItem.Checked;
            UpdateView();
        }

        /// <summary>
        /// Hides any previous tooltip, then shows the comments at the cursor along the chart's top
        /// edge for 2 seconds. The timer is stopped so the tooltip appears once per rest of the
        /// mouse.
        /// </summary>
        private void OnToolTipTimerTick(object sender, EventArgs e) {
            try {
                commentToolTip.Hide(chartViewer);
                Point position = chartViewer.PointToClient(Cursor.Position);
                commentToolTip.Show(GetCommentText(position), chartViewer, new Point(position.X, 0), 2000);
                toolTipTimer.Stop();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Chart kinds offered by the chart-type menu; CurrentChartKind derives the value from the
        /// checked item.
        /// </summary>
        private enum ChartKind
        {
            Bar = 0,
            Area = 1,
        }
    }
}
