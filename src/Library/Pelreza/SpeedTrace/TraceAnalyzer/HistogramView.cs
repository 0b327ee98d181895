/*
 * Builds a docked window that groups a list of trace nodes by total time into histogram bins. It
 * shows the bins in a flat virtual table with count and share columns, and charts them as bars or,
 * for the type at pool entry 69668, as a percentile curve. ShowHistory is the entry point:
 * InitHist recomputes the summary (call count, average, deviation, bar width) only for a new list,
 * GetHistogram applies the min and max limits and bins the nodes, and the resulting list becomes
 * the tree's DataSource. That DataSource list is shared: GetChildren sorts it for the table, and
 * both chart methods re-sort it by range before drawing. Times move between TotalTime units,
 * nanoseconds via ClockSpeed and display units via _unitMultiplicator, which ProcessUnitChange
 * sets.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using ChartDirector;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.HistoryViews;
using Localization;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class HistogramView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView
    {
        /// <summary>
        /// Seconds per display unit, for example 0.001 for milliseconds; nanoseconds become display
        /// units by dividing by 1e9 times this value. It is 0 until ProcessUnitChange receives a
        /// unit name.
        /// </summary>
        private double _unitMultiplicator;
        /// <summary>
        /// Set to null by CleanUp, where it decides whether the tree's DataSource is cleared; no
        /// other shown method assigns it.
        /// </summary>
        private List<HistogramPoint> m_histogramPoints;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private CustomTabControl tabControl1;
        private Column column1;
        private ErrorProvider errorProvider1;
        private TabPage tabPage1;
        private LinkLabel linkLabel1;
        private VirtualTreeEx virtualTreeEx1;
        private TabPage tabPage3;
        private Column colCount;
        private Column colRange;
        private WinChartViewer winChartViewer1;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripLabel tlsBtnFilter;
        private ToolStripTextBox tlTxtMin;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripLabel tlsBtnAverage;
        private ToolStripTextBox tlTxtMax;
        private ToolStripButton tsBtnApplyFilter;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripLabel tsMaxTime;
        private ToolStripComboBox tlBtnBarWidth;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripComboBox tsListTypes;
        private GroupBox groupBox1;
        private Label lblExecutionTime;
        private Label lblCallsTitle;
        private Label lblPercentile;
        private Label lblDeviation;
        private GroupBox groupBox2;
        private Label lblCalls;
        private Label lblAverageCaption;
        private Label lblCallsCaption;
        private Label lblAverage;
        private Label lblDeviationCaption;
        private Column ColRelativeCount;
        private TabControl tabControl2;
        private TabPage tabPageTree;
        private TabPage tabPageSummary;
        private TableLayoutPanel tlTopPanel;
        private IContainer components;
        /// <summary>
        /// Average from SetSummaryValues, computed from raw TotalTime values and formatted by
        /// RefreshTimings through the clock speed and unit.
        /// </summary>
        private double _avgNanos;
        /// <summary>
        /// Sample deviation of the filtered TotalTime values, in the same units as the average; 0
        /// when only one call passes the limits.
        /// </summary>
        private double _deviation;
        /// <summary>
        /// Method name or "Combined", set by ShowTitle and used in the window and chart titles.
        /// </summary>
        protected string _name;
        /// <summary>
        /// Last list that InitHist accepted. It is compared by reference to decide whether the
        /// summary must be recomputed, and toolbar handlers rebuild the view from it.
        /// </summary>
        private ArrayList allData;
        /// <summary>
        /// Number of calls that passed the limits in the last SetSummaryValues run. It is the
        /// denominator for the relative count column and the selection summary.
        /// </summary>
        private long _allCalls;
        /// <summary>
        /// Last type picked in the combo box other than the entry at pool index 12356, restored
        /// when that entry is chosen.
        /// </summary>
        private string m_Type4ResetChange;
        /// <summary>
        /// Unit suffix built by ProcessUnitChange for captions and toolbar labels. It keeps its
        /// last value when a later call passes no unit name.
        /// </summary>
        private string _lengthUnit;
        /// <summary>
        /// Bin width in TotalTime units. SetSummaryValues derives it and the bar width box can
        /// override it. InitHist and the bar chart both turn it into nanoseconds with the same
        /// formula.
        /// </summary>
        private double _histogramBarWidth;
        /// <summary>
        /// Comparer shared by the table: the sort handler and ApplyView set its column and
        /// direction, InitHist gives it a default order, and GetChildren uses it.
        /// </summary>
        private HistogramPointComparer m_histogramPointComparer = new HistogramPointComparer();
        /// <summary>
        /// Method ids from the last GetHistogram pass, stored through ShowTitle.
        /// </summary>
        private List<uint> m_Mids = new List<uint>();
        /// <summary>
        /// Pixel width for the bar when the chart has exactly one slot.
        /// </summary>
        private int _barWidth = 520;

        /// <summary>
        /// Wires the designer controls to this view's handlers and places the tree in its tab page.
        /// It applies screen DPI scaling and tab styling and installs an empty placeholder
        /// DataSource until data arrives.
        /// </summary>
        public HistogramView()
        {
            this.InitializeComponent();
            // The form takes the tree's font so the summary panel, which ApplyDpiScale gives the
            // same font, matches the table.
            this.Font = this.virtualTreeEx1.Font;
            // Factor 1 leaves only the screen DPI ratio in effect for the summary panel's column
            // and row sizes.
            this.ApplyDpiScale(1d);
            // These settings replace the VS2010 tab style and the hidden closers set in
            // InitializeComponent.
            this.tabControl1.DisplayStyle = TabStyle.Chrome;
            this.tabControl1.DisplayStyleProvider.BorderColor = SystemColors.ControlDark;
            this.tabControl1.DisplayStyleProvider.BorderColorHot = SystemColors.ControlDark;
            this.tabControl1.DisplayStyleProvider.BorderColorSelected = Color.FromArgb(127, 157, 185);
            this.tabControl1.DisplayStyleProvider.CloserColor = Color.DarkGray;
            this.tabControl1.DisplayStyleProvider.CloserColorActive = Color.White;
            this.tabControl1.DisplayStyleProvider.FocusTrack = false;
            this.tabControl1.DisplayStyleProvider.HotTrack = true;
            this.tabControl1.DisplayStyleProvider.ImageAlign = ContentAlignment.MiddleLeft;
            this.tabControl1.DisplayStyleProvider.Opacity = 1f;
            this.tabControl1.DisplayStyleProvider.Overlap = 16;
            this.tabControl1.DisplayStyleProvider.Padding = new Point(7, 5);
            this.tabControl1.DisplayStyleProvider.Radius = 16;
            this.tabControl1.DisplayStyleProvider.ShowTabCloser = true;
            this.tabControl1.DisplayStyleProvider.TextColor = SystemColors.ControlText;
            this.tabControl1.DisplayStyleProvider.TextColorDisabled = SystemColors.ControlDark;
            this.tabControl1.DisplayStyleProvider.TextColorSelected = SystemColors.ControlText;
            // InitializeComponent creates the tree but does not parent it; it joins the tree tab
            // page here.
            this.tabPageTree.Controls.Add(this.virtualTreeEx1);
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            this.Load += new EventHandler(this.HistogramMain_Load);
            this.SizeChanged += new EventHandler(this.HistogramMain_Resize);
            this.SetDockSettings();
            // Double-click opens the details view instead of expanding the row.
            this.virtualTreeEx1.ExpandOnDoubleClick = false;
            this.virtualTreeEx1.CellDoubleClick += new EventHandler(this.detailsToolStripMenuItem_Click);
            this.virtualTreeEx1.SortColumnChanged += new EventHandler(this.virtualTreeEx1_SortColumnChanged);
            this.virtualTreeEx1.GetChildren += new GetChildrenHandler(this.virtualTreeEx1_GetChildren);
            this.virtualTreeEx1.GetCellData += new GetCellDataHandler(this.virtualTreeEx1_GetCellData);
            // Replaces the designer value of true for the reset-to-defaults context menu entry.
            this.virtualTreeEx1.ContextMenuResetToDefaultsEnabled = false;
            this.winChartViewer1.SizeChanged += new EventHandler(this.winChartViewer1_SizeChanged);
            // At this point the combo box exists, so the title comes from its text; the Text
            // getter supplies a fallback while that text is empty.
            this.SetTitle();
            // A Hashtable is not a List<HistogramPoint>, so until InitHist runs the chart methods
            // return early and GetChildren yields no rows.
            this.virtualTreeEx1.DataSource = new Hashtable();
            this.virtualTreeEx1.ShowRootRow = false;
            // The chart library license is registered before any chart can be drawn.
            ChartDirector.Chart.setLicenseCode(StringPool.GetString(4481));
        }

        /// <summary>
        /// Not raised in this class; it is passed on to the row copy helper so that helper can
        /// report progress.
        /// </summary>
        public event ProgressDelegate LoadProgress;

        /// <summary>
        /// Not raised here either; the copy helper receives it so a long copy can check for
        /// cancellation.
        /// </summary>
        public event WasCanceledDelegate WasCanceled;

        /// <summary>
        /// Lets subclasses reach or replace the tree. All handlers in this class read it through
        /// virtualTreeEx1.
        /// </summary>
        protected VirtualTreeEx Tree
        {
            set { this.virtualTreeEx1 = value; }

            get { return this.virtualTreeEx1; }
        }

        /// <summary>
        /// Scales the tree by the given factor and resizes every column and row style of the
        /// summary panel to 200 and 30 pixels, each multiplied by the factor and the screen DPI
        /// ratio.
        /// </summary>
        internal void ApplyDpiScale(double factor)
        {
            double dpi = 1;
            using (Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                // The DPI factor is relative to 96. Example: 144 dpi and factor 1 give 1.5, so
                // columns are 300 and rows 45 pixels.
                dpi = graphics.DpiY / 96f;
            }

            // The tree scales itself; its font is then copied to the panel so text and cell sizes
            // agree.
            this.virtualTreeEx1.ScaleTree((float)factor);
            this.tlTopPanel.SuspendLayout();

            this.tlTopPanel.Font = this.virtualTreeEx1.Font;

            foreach (ColumnStyle col in this.tlTopPanel.ColumnStyles)
            {
                col.Width = (int)(200 * factor * dpi);
            }

            foreach (RowStyle row in this.tlTopPanel.RowStyles)
            {
                row.Height = (int)(30 * factor * dpi);
            }

            this.tlTopPanel.ResumeLayout();
        }

        private void winChartViewer1_SizeChanged(object sender, EventArgs e)
        {
            // The chart is a bitmap sized to the viewer, so it must be redrawn after every resize.
            this.tabPage3_Enter(null, null);
        }

        private void HistogramMain_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The tabs are compared by Name, and the chart is redrawn each time the chart tab becomes
        /// the selected one.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab.Name == this.tabPage3.Name)
            {
                this.tabPage3_Enter(sender, e);
            }
        }

        #region IAnalysisViewMethods
        #region Title

        /// <summary>
        /// Overridable caption: the combo box text while the combo box exists, otherwise the
        /// default type string at pool entry 69689.
        /// </summary>
        protected virtual string TitleText
        {
            get
            {
                if (this.tsListTypes != null)
                {
                    return this.tsListTypes.Text;
                }

                return StringPool.GetString(69689);
            }
        }

        protected virtual string ViewName
        {
            get
            {
                return StringPool.GetString(71273);
            }
        }

        /// <summary>
        /// Copies TitleText into the overridden Text property.
        /// </summary>
        private void SetTitle()
        {
            Text = this.TitleText;
        }
        #endregion

        /// <summary>
        /// Sets the default type on load and widens the first group box to 380 pixels. If the combo
        /// box reports a selection change here before data has arrived, ShowHistory gets a null
        /// list and InitHist returns false without drawing.
        /// </summary>
        private void HistogramMain_Load(object sender, EventArgs e)
        {
            this.tsListTypes.Text = StringPool.GetString(69689);
            this.groupBox1.Width = 380;
        }

        // Plots the histogram using ChartDirector
        private void tabPage3_Enter(object sender, EventArgs e)
        {
            try
            {
                // The type at pool entry 69668 draws the percentile chart instead of bars.
                if (this.tsListTypes.Text == StringPool.GetString(69668))
                {
                    this.tabPage4_Enter(sender, e);

                    return;
                }

                // The wait cursor starts before the data checks, so the finally block ends it on
                // every early return.
                Utility.BeginWait(this);

                // A separate comparer is used so the column and direction stored in
                // m_histogramPointComparer for the table stay unchanged.
                HistogramPointComparer sorter = new HistogramPointComparer();
                sorter.SortColumn = this.colRange.Name;
                sorter.SortDirection = 1;
                List<HistogramPoint> hist = this.virtualTreeEx1.DataSource as List<HistogramPoint>;
                if (hist == null)
                {
                    return;
                }

                if (hist.Count == 0)
                {
                    return;
                }

                // The list is sorted ascending by range so that the first and last entries are the
                // minimum and maximum. Sorting the shared DataSource in place does not disturb the
                // table, because GetChildren re-sorts it with m_histogramPointComparer.
                hist.Sort(sorter);

                // Lowest bin lower limit in nanoseconds; slot indexes are counted from here.
                double miValue = hist[0].RangeLowerLimitNanos;
                HistogramPoint maxValuePoint = hist[hist.Count - 1];
                double msValue = maxValuePoint.RangeLowerLimitNanos;

                double maxValue = maxValuePoint.RangeLowerLimitNanos;
                // The bar width in TotalTime units times nanoseconds per unit gives the slot width
                // in nanoseconds. Example: width 4000 at ClockSpeed 2,000,000,000 gives 2000 ns.
                // This must match the width InitHist used to bin the points, or the slot indexes
                // drift.
                double space1 = this._histogramBarWidth * (1.0e9 / (double)ClockSpeed);

                // There is one slot per bar width from the lowest to the highest lower limit,
                // empty bins included. Example: lower limits 1000 and 5000 ns with 1000 ns slots
                // give 5 slots. Slots with no point keep Chart.NoValue and show as gaps.
                int count = 1 + (int)((msValue - miValue) / space1);
                double[] histValues = new double[count];
                double[] xValues = new double[count];

                for (int i = 0; i < count; i++)
                {
                    double nanos = miValue + (i * space1);
                    // Slot lower limits are converted from nanoseconds to display units for the x
                    // labels.
                    xValues[i] = nanos / (1.0e9 * this._unitMultiplicator);
                    histValues[i] = Chart.NoValue;
                }

                double maxY = 0;
                for (int i = 0; i < hist.Count; i++)
                {
                    HistogramPoint point = hist[i];
                    int idx = (int)((point.RangeLowerLimitNanos - miValue) / space1);
                    // The bounds check guards against rounding in the division putting the top
                    // point one slot past the end.
                    if (idx < histValues.Length)
                    {
                        histValues[idx] = point.Count;
                        if (histValues[idx] > maxY)
                        {
                            maxY = histValues[idx];
                        }
                    }
                }

                // The chart is a bitmap the exact size of the viewer, so it has to be rebuilt
                // whenever that size changes.
                XYChart chart = new XYChart(this.winChartViewer1.Width, this.winChartViewer1.Height);

                string title = string.Format(StringPool.GetString(71312), this.tsListTypes.Text, this._name);
                ChartDirector.TextBox textBox = chart.addTitle(title, StringPool.GetString(71333), 14);
                // Margins of 60 left, 40 top and 40 right leave room for axis labels and the
                // title. Example: a 1083 by 295 viewer gives a 983 by 215 plot area at (60, 40).
                PlotArea area = chart.setPlotArea(60, 40, this.winChartViewer1.Width - 100,
                    this.winChartViewer1.Height - 80, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
                // One bar per slot, in slot order, so bar i belongs to the lower limit in
                // xValues[i].
                BarLayer layer = chart.addBarLayer3(histValues);
                layer.setBorderColor(Chart.Transparent, Chart.softLighting(Chart.Left));
                // Bars touch with no gap, so adjacent bins read as one continuous distribution.
                layer.setBarGap(Chart.TouchBar);
                // With a single slot, the width is set to _barWidth pixels.
                if (xValues.Length == 1)
                {
                    layer.setBarWidth(this._barWidth);
                }

                chart.xAxis().setLabelFormat(StringPool.GetString(71372));
                // Each bar is labelled with its slot's lower limit in display units, formatted by
                // the label format set just above.
                ChartDirector.TextBox labelx = chart.xAxis().setLabels2(xValues);

                // This gives about ten labels along the axis.
                int interval = count / 10;
                chart.xAxis().setLabelStep(interval);
                // Shifts the ticks by half a slot relative to the labels.
                chart.xAxis().setTickOffset(0.5);

                ChartDirector.TextBox yTitle = chart.yAxis().setTitle(StringPool.GetString(71395), StringPool.GetString(4624), 10);
                ChartDirector.TextBox xTitle = chart.xAxis().setTitle(StringPool.GetString(71414) + this._lengthUnit, StringPool.GetString(4624), 10);

                ChartDirector.TextBox xlabel = chart.xAxis().setLabelStyle(StringPool.GetString(4624), 8);
                ChartDirector.TextBox yLabel = chart.yAxis().setLabelStyle(StringPool.GetString(4624), 8);

                // cosmetics
                chart.xAxis().setWidth(2);
                chart.yAxis().setWidth(2);

                // The image map gives the bars hover regions; it is built from the same chart
                // object as the bitmap.
                this.winChartViewer1.Image = chart.makeImage();
                this.winChartViewer1.ImageMap = chart.getHTMLImageMap(StringPool.GetString(5360), "",
                    StringPool.GetString(71447));

                this.winChartViewer1.Visible = true;
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                Utility.EndWait(this);
            }
        }

        // plots graph of percentiles using ChartDirector
        private void tabPage4_Enter(object sender, EventArgs e)
        {
            try
            {
                // As in the bar chart, the wait cursor starts first so the finally block always
                // ends it.
                Utility.BeginWait(this);
                // If the DataSource is not a histogram list, hist is null; the Sort call then
                // throws, and the catch below leaves the chart as it was.
                List<HistogramPoint> hist = this.virtualTreeEx1.DataSource as List<HistogramPoint>;
                // Sorts ascending by lower limit, so the expanded list below is built in order.
                hist.Sort(delegate(HistogramPoint p1, HistogramPoint p2) { return Math.Sign(p1.RangeLowerLimitNanos - p2.RangeLowerLimitNanos); });

                List<double> sorted = new List<double>();
                foreach (HistogramPoint point in hist)
                {

                    // Nanoseconds become display units: nanos * 1e-9 / _unitMultiplicator.
                    // Example: 2,000,000 ns in ms (0.001) gives 2.
                    double time = (point.RangeLowerLimitNanos * (double)(Math.Pow(10, -9) / this._unitMultiplicator));
                    // Each bin is expanded into Count copies of its lower limit, so the list grows
                    // with the total number of calls, not bins. The bins arrive ascending, so the
                    // list is already sorted for the percentile calls.
                    for (int i = 0; i < point.Count; i++)
                    {
                        sorted.Add(time);
                    }
                }

                // ArrayMath works on a plain array copy of the expanded times.
                ArrayMath arr = new ArrayMath(sorted.ToArray());

                List<double> percentiles = new List<double>();
                // This takes 101 values, percentiles 0 through 100 in steps of 1.
                for (double i = 0.0; i <= 100.0; i++)
                {
                    // Each entry is the time below which about i percent of calls fall, using each
                    // call's bin lower limit, so results step in bin-width increments.
                    percentiles.Add(arr.percentile(i));
                }

                double[] histValues = percentiles.ToArray();

                XYChart chart = new XYChart(this.winChartViewer1.Width, this.winChartViewer1.Height);

                string title = string.Format(StringPool.GetString(71312), this.tsListTypes.Text, this._name);
                ChartDirector.TextBox textBox = chart.addTitle(title, StringPool.GetString(71333), 14);
                PlotArea area = chart.setPlotArea(60, 40, this.winChartViewer1.Width - 100,
                    this.winChartViewer1.Height - 80, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
                // The line has 101 points, whose index on the x axis is the percentile from 0 to
                // 100.
                LineLayer layer = chart.addLineLayer(histValues);
                layer.setBorderColor(Chart.Transparent, Chart.softLighting(Chart.Left));
                layer.setLineWidth(4);

                chart.xAxis().setFormatCondition(StringPool.GetString(696));
                chart.xAxis().setLabelFormat(StringPool.GetString(71372));
                // This first scale uses the largest time; the call below sets the same axis again
                // to 0 to 100.
                chart.xAxis().setLinearScale(0, sorted[sorted.Count - 1]);

                // Time values on the value axis use the same label format as the bar chart.
                chart.yAxis().setLabelFormat(StringPool.GetString(71372));
                ChartDirector.TextBox yTitle = chart.yAxis().setTitle(StringPool.GetString(71414) + this._lengthUnit, StringPool.GetString(4624), 10);
                chart.xAxis().setTitle(StringPool.GetString(71520), StringPool.GetString(4624), 10);
                // Major ticks every 10 percentiles and minor ticks every 2.
                chart.xAxis().setLinearScale(0, 100, 10, 2);
                // After swapXY the 0-to-100 axis is drawn vertically and the time axis
                // horizontally.
                chart.swapXY();

                ChartDirector.TextBox axis = chart.xAxis().setLabelStyle(StringPool.GetString(4624), 8);
                ChartDirector.TextBox yLabel = chart.yAxis().setLabelStyle(StringPool.GetString(4624), 8);

                // cosmetics
                chart.xAxis().setWidth(2);
                chart.yAxis().setWidth(2);

                // Redraws the shared viewer, replacing any bar chart shown before.
                this.winChartViewer1.Image = chart.makeImage();
                this.winChartViewer1.ImageMap = chart.getHTMLImageMap(StringPool.GetString(5360), "",
                    StringPool.GetString(71549));

                this.winChartViewer1.Visible = true;
                return;
            }
            catch
            {
                return;
            }
            finally
            {
                Utility.EndWait(this);
            }
        }

        /// <summary>
        /// Allows docking on all four sides or as a document and docks at the bottom first.
        /// HideOnClose hides the window instead of disposing it, so the same instance and its data
        /// can be shown again.
        /// </summary>
        private void SetDockSettings()
        {
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom
                | WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.HideOnClose = true;
        }

        /// <summary>
        /// When the stored text is empty, falls back to the current type name if it is one of the
        /// two chart types, and otherwise to the default type string. Example: with the entry at
        /// pool index 12356 in the combo box, the getter returns the string at pool entry 69689.
        /// The null checks let it answer before InitializeComponent has created the combo box.
        /// </summary>
        public override string Text
        {
            get
            {
                if (base.Text == null || base.Text.Length == 0)
                {
                    if (this.tsListTypes != null)
                    {
                        if (this.tsListTypes.Text != null)
                        {
                            if (this.tsListTypes.Text == StringPool.GetString(69689))
                            {
                                return StringPool.GetString(69689);
                            }

                            if (this.tsListTypes.Text == StringPool.GetString(69668))
                            {
                                return StringPool.GetString(69668);
                            }
                        }
                    }

                    return StringPool.GetString(69689);
                }

                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// The components container holds the context menu and the error provider, which were
        /// created with it. Child controls are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a toolbar (type combo box, min and max limit boxes, bar width box,
        /// apply button) above a tab control with the chart tab first and the table tab second. The
        /// table tab holds an inner tab control with a tree page and a summary page. The tree gets
        /// range, count and relative count columns and the context menu. Names and captions come
        /// from the string pool.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HistogramView));
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.expandAllToolStripMenuItem = new ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new ToolStripMenuItem();
            this.tabControl1 = new CustomTabControl();
            this.tabPage1 = new TabPage();
            this.tabControl2 = new TabControl();
            this.tabPageTree = new TabPage();
            this.tabPageSummary = new TabPage();
            this.tlTopPanel = new TableLayoutPanel();
            this.lblCallsCaption = new Label();
            this.lblCalls = new Label();
            this.lblAverageCaption = new Label();
            this.lblAverage = new Label();
            this.lblDeviation = new Label();
            this.lblDeviationCaption = new Label();
            this.groupBox2 = new GroupBox();
            this.linkLabel1 = new LinkLabel();
            this.tabPage3 = new TabPage();
            this.winChartViewer1 = new WinChartViewer();
            this.virtualTreeEx1 = new VirtualTreeEx();
            this.colRange = new Column();
            this.colCount = new Column();
            this.ColRelativeCount = new Column();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.toolStripContainer1 = new ToolStripContainer();
            this.toolStrip1 = new ToolStrip();
            this.tsListTypes = new ToolStripComboBox();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tlsBtnFilter = new ToolStripLabel();
            this.tlTxtMin = new ToolStripTextBox();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.tlsBtnAverage = new ToolStripLabel();
            this.tlTxtMax = new ToolStripTextBox();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.tsMaxTime = new ToolStripLabel();
            this.tlBtnBarWidth = new ToolStripComboBox();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.tsBtnApplyFilter = new ToolStripButton();
            this.groupBox1 = new GroupBox();
            this.lblExecutionTime = new Label();
            this.lblCallsTitle = new Label();
            this.lblPercentile = new Label();
            this.column1 = new Column();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPageSummary.SuspendLayout();
            this.tlTopPanel.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)this.winChartViewer1).BeginInit();
            ((ISupportInitialize)this.virtualTreeEx1).BeginInit();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.printToolStripMenuItem,
                this.toolStripSeparator1,
                this.copyToolStripMenuItem,
                this.toolStripSeparator2,
                this.expandAllToolStripMenuItem,
                this.collapseAllToolStripMenuItem});
            this.contextMenuStrip1.Name = StringPool.GetString(32086);
            this.contextMenuStrip1.Size = new Size(241, 104);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = StringPool.GetString(42305);
            this.printToolStripMenuItem.Size = new Size(240, 22);
            this.printToolStripMenuItem.Text = StringPool.GetString(71668);
            this.printToolStripMenuItem.Click += new EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringPool.GetString(2034);
            this.toolStripSeparator1.Size = new Size(237, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = StringPool.GetString(67578);
            this.copyToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            this.copyToolStripMenuItem.Size = new Size(240, 22);
            this.copyToolStripMenuItem.Text = StringPool.GetString(32371);
            this.copyToolStripMenuItem.Click += new EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = StringPool.GetString(2584);
            this.toolStripSeparator2.Size = new Size(237, 6);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.ExpandAll;
            this.expandAllToolStripMenuItem.Name = StringPool.GetString(67726);
            this.expandAllToolStripMenuItem.Size = new Size(240, 22);
            this.expandAllToolStripMenuItem.Text = StringPool.GetString(67795);
            this.expandAllToolStripMenuItem.Click += new EventHandler(this.expandAllToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.CollapseAll4;
            this.collapseAllToolStripMenuItem.Name = StringPool.GetString(67836);
            this.collapseAllToolStripMenuItem.Size = new Size(240, 22);
            this.collapseAllToolStripMenuItem.Text = StringPool.GetString(67909);
            this.collapseAllToolStripMenuItem.Click += new EventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.DisplayStyle = TabStyle.VS2010;
            this.tabControl1.DisplayStyleProvider.BorderColor = SystemColors.ControlDark;
            this.tabControl1.DisplayStyleProvider.BorderColorHot = SystemColors.ControlDark;
            this.tabControl1.DisplayStyleProvider.BorderColorSelected = Color.FromArgb(127, 157, 185);
            this.tabControl1.DisplayStyleProvider.CloserColor = Color.Empty;
            this.tabControl1.DisplayStyleProvider.FocusTrack = false;
            this.tabControl1.DisplayStyleProvider.HotTrack = true;
            this.tabControl1.DisplayStyleProvider.ImageAlign = ContentAlignment.MiddleLeft;
            this.tabControl1.DisplayStyleProvider.Opacity = 1f;
            this.tabControl1.DisplayStyleProvider.Overlap = 0;
            this.tabControl1.DisplayStyleProvider.Padding = new Point(6, 5);
            this.tabControl1.DisplayStyleProvider.ShowTabCloser = false;
            this.tabControl1.DisplayStyleProvider.TextColor = SystemColors.ControlText;
            this.tabControl1.DisplayStyleProvider.TextColorDisabled = SystemColors.ControlDark;
            this.tabControl1.DisplayStyleProvider.TextColorSelected = SystemColors.ControlText;
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.HotTrack = true;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = StringPool.GetString(68106);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(1097, 332);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tabControl2);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.linkLabel1);
            this.tabPage1.Location = new Point(4, 27);
            this.tabPage1.Name = StringPool.GetString(71715);
            this.tabPage1.Padding = new Padding(6);
            this.tabPage1.Size = new Size(1089, 301);
            this.tabPage1.TabIndex = 4;
            this.tabPage1.Text = StringPool.GetString(71738);
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPageTree);
            this.tabControl2.Controls.Add(this.tabPageSummary);
            this.tabControl2.Dock = DockStyle.Fill;
            this.tabControl2.Location = new Point(6, 6);
            this.tabControl2.Name = StringPool.GetString(71769);
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new Size(1077, 289);
            this.tabControl2.TabIndex = 19;
            // 
            // tabPageTree
            // 
            this.tabPageTree.Location = new Point(4, 22);
            this.tabPageTree.Name = StringPool.GetString(68391);
            this.tabPageTree.Padding = new Padding(3);
            this.tabPageTree.Size = new Size(1069, 263);
            this.tabPageTree.TabIndex = 0;
            this.tabPageTree.Text = StringPool.GetString(71798);
            this.tabPageTree.UseVisualStyleBackColor = true;
            // 
            // tabPageSummary
            // 
            this.tabPageSummary.Controls.Add(this.tlTopPanel);
            this.tabPageSummary.Location = new Point(4, 22);
            this.tabPageSummary.Name = StringPool.GetString(68466);
            this.tabPageSummary.Padding = new Padding(3);
            this.tabPageSummary.Size = new Size(1069, 263);
            this.tabPageSummary.TabIndex = 1;
            this.tabPageSummary.Text = StringPool.GetString(68964);
            this.tabPageSummary.UseVisualStyleBackColor = true;
            // 
            // tlTopPanel
            // 
            this.tlTopPanel.ColumnCount = 2;
            this.tlTopPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200f));
            this.tlTopPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tlTopPanel.Controls.Add(this.lblCallsCaption, 0, 0);
            this.tlTopPanel.Controls.Add(this.lblCalls, 1, 0);
            this.tlTopPanel.Controls.Add(this.lblAverageCaption, 0, 1);
            this.tlTopPanel.Controls.Add(this.lblAverage, 1, 1);
            this.tlTopPanel.Controls.Add(this.lblDeviation, 1, 2);
            this.tlTopPanel.Controls.Add(this.lblDeviationCaption, 0, 2);
            this.tlTopPanel.Dock = DockStyle.Fill;
            this.tlTopPanel.Location = new Point(3, 3);
            this.tlTopPanel.Name = StringPool.GetString(68975);
            this.tlTopPanel.RowCount = 3;
            this.tlTopPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tlTopPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tlTopPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tlTopPanel.Size = new Size(1063, 257);
            this.tlTopPanel.TabIndex = 0;
            // 
            // lblCallsCaption
            // 
            this.lblCallsCaption.AutoSize = true;
            this.lblCallsCaption.Location = new Point(3, 0);
            this.lblCallsCaption.Name = StringPool.GetString(16369);
            this.lblCallsCaption.Size = new Size(65, 13);
            this.lblCallsCaption.TabIndex = 15;
            this.lblCallsCaption.Text = StringPool.GetString(69117);
            // 
            // lblCalls
            // 
            this.lblCalls.AutoSize = true;
            this.lblCalls.Location = new Point(203, 0);
            this.lblCalls.Name = StringPool.GetString(69010);
            this.lblCalls.Size = new Size(67, 13);
            this.lblCalls.TabIndex = 16;
            this.lblCalls.Text = StringPool.GetString(69041);
            // 
            // lblAverageCaption
            // 
            this.lblAverageCaption.AutoSize = true;
            this.lblAverageCaption.Location = new Point(3, 40);
            this.lblAverageCaption.Name = StringPool.GetString(14943);
            this.lblAverageCaption.Size = new Size(131, 13);
            this.lblAverageCaption.TabIndex = 2;
            this.lblAverageCaption.Text = StringPool.GetString(69441);
            // 
            // lblAverage
            // 
            this.lblAverage.AutoSize = true;
            this.lblAverage.Location = new Point(203, 40);
            this.lblAverage.Name = StringPool.GetString(69590);
            this.lblAverage.Size = new Size(67, 13);
            this.lblAverage.TabIndex = 3;
            this.lblAverage.Text = StringPool.GetString(69041);
            // 
            // lblDeviation
            // 
            this.lblDeviation.AutoSize = true;
            this.lblDeviation.Location = new Point(203, 80);
            this.lblDeviation.Name = StringPool.GetString(69230);
            this.lblDeviation.Size = new Size(67, 13);
            this.lblDeviation.TabIndex = 17;
            this.lblDeviation.Text = StringPool.GetString(69041);
            // 
            // lblDeviationCaption
            // 
            this.lblDeviationCaption.AutoSize = true;
            this.lblDeviationCaption.Location = new Point(3, 80);
            this.lblDeviationCaption.Name = StringPool.GetString(409);
            this.lblDeviationCaption.Size = new Size(120, 13);
            this.lblDeviationCaption.TabIndex = 4;
            this.lblDeviationCaption.Text = StringPool.GetString(69541);
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new Point(133, 3);
            this.groupBox2.Name = StringPool.GetString(13361);
            this.groupBox2.Size = new Size(380, 59);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(25, 25);
            this.linkLabel1.Name = StringPool.GetString(71823);
            this.linkLabel1.Size = new Size(62, 13);
            this.linkLabel1.TabIndex = 10;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = StringPool.GetString(71860);
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.onClickLink);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.winChartViewer1);
            this.tabPage3.Location = new Point(4, 27);
            this.tabPage3.Name = StringPool.GetString(71881);
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(1089, 301);
            this.tabPage3.TabIndex = 5;
            this.tabPage3.Text = StringPool.GetString(71906);
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.Dock = DockStyle.Fill;
            this.winChartViewer1.Location = new Point(3, 3);
            this.winChartViewer1.Name = StringPool.GetString(71937);
            this.winChartViewer1.Size = new Size(1083, 295);
            this.winChartViewer1.TabIndex = 0;
            this.winChartViewer1.TabStop = false;
            // 
            // virtualTreeEx1
            // 
            this.virtualTreeEx1.AllowAutoScrollMainColumn = false;
            this.virtualTreeEx1.CellDataHandler = null;
            this.virtualTreeEx1.ColumnCustomizeFormTitle = StringPool.GetString(16669);
            this.virtualTreeEx1.Columns.Add(this.colRange);
            this.virtualTreeEx1.Columns.Add(this.colCount);
            this.virtualTreeEx1.Columns.Add(this.ColRelativeCount);
            this.virtualTreeEx1.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeEx1.ContextMenuStrip = this.contextMenuStrip1;
            this.virtualTreeEx1.DefaultRowStyle = null;
            this.virtualTreeEx1.Dock = DockStyle.Fill;
            this.virtualTreeEx1.EnableIndentIndication = true;
            this.virtualTreeEx1.ExpandOnDoubleClick = false;
            this.virtualTreeEx1.HighlightText = null;
            this.virtualTreeEx1.IsHighlightingActive = true;
            this.virtualTreeEx1.KeepSelection = true;
            this.virtualTreeEx1.Location = new Point(6, 65);
            this.virtualTreeEx1.MinLevel = 0;
            this.virtualTreeEx1.Name = StringPool.GetString(34594);
            this.virtualTreeEx1.RowEvenStyleBackup = null;
            this.virtualTreeEx1.RowOddStyleBackup = null;
            this.virtualTreeEx1.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            this.virtualTreeEx1.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.virtualTreeEx1.RowStyle.BackColor = Color.White;
            this.virtualTreeEx1.ShowIndentIndication = false;
            this.virtualTreeEx1.ShowRootRow = false;
            this.virtualTreeEx1.Size = new Size(1072, 214);
            this.virtualTreeEx1.TabIndex = 1;
            this.virtualTreeEx1.TurnOffIndentationIndication = false;
            this.virtualTreeEx1.UseHierachicSelection = false;
            // 
            // colRange
            // 
            this.colRange.Caption = StringPool.GetString(43798);
            this.colRange.CellStyle.HorzAlignment = StringAlignment.Far;
            this.colRange.Name = StringPool.GetString(33378);
            this.colRange.Pinned = true;
            this.colRange.SortDirection = ListSortDirection.Descending;
            this.colRange.Width = 120;
            // 
            // colCount
            // 
            this.colCount.Caption = StringPool.GetString(71950);
            this.colCount.CellStyle.HorzAlignment = StringAlignment.Far;
            this.colCount.Name = StringPool.GetString(33442);
            this.colCount.SortDirection = ListSortDirection.Descending;
            this.colCount.Width = 80;
            // 
            // ColRelativeCount
            // 
            this.ColRelativeCount.Caption = StringPool.GetString(71961);
            this.ColRelativeCount.CellStyle.HorzAlignment = StringAlignment.Far;
            this.ColRelativeCount.Name = StringPool.GetString(71998);
            this.ColRelativeCount.SortDirection = ListSortDirection.Descending;
            this.ColRelativeCount.Width = 50;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tabControl1);
            this.toolStripContainer1.ContentPanel.Size = new Size(1097, 332);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.Location = new Point(0, 0);
            this.toolStripContainer1.Name = StringPool.GetString(3340);
            this.toolStripContainer1.Size = new Size(1097, 357);
            this.toolStripContainer1.TabIndex = 14;
            this.toolStripContainer1.Text = StringPool.GetString(3340);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.TopToolStripPanel.RenderMode = ToolStripRenderMode.System;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = DockStyle.None;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.tsListTypes,
                this.toolStripSeparator3,
                this.tlsBtnFilter,
                this.tlTxtMin,
                this.toolStripSeparator4,
                this.tlsBtnAverage,
                this.tlTxtMax,
                this.toolStripSeparator5,
                this.tsMaxTime,
                this.tlBtnBarWidth,
                this.toolStripSeparator6,
                this.tsBtnApplyFilter});
            this.toolStrip1.Location = new Point(3, 0);
            this.toolStrip1.Name = StringPool.GetString(20754);
            this.toolStrip1.Size = new Size(796, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = StringPool.GetString(20754);
            // 
            // tsListTypes
            // 
            this.tsListTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tsListTypes.Items.AddRange(new object[] {
                StringPool.GetString(12356),
                StringPool.GetString(69668),
                StringPool.GetString(69689)});
            this.tsListTypes.Name = StringPool.GetString(72025);
            this.tsListTypes.Size = new Size(121, 25);
            this.tsListTypes.SelectedIndexChanged += new EventHandler(this.toolStripComboBoxHistogramViews_SelectedIndexChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = StringPool.GetString(3956);
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // tlsBtnFilter
            // 
            this.tlsBtnFilter.Name = StringPool.GetString(72088);
            this.tlsBtnFilter.Size = new Size(55, 22);
            this.tlsBtnFilter.Text = StringPool.GetString(72123);
            // 
            // tlTxtMin
            // 
            this.tlTxtMin.Name = StringPool.GetString(72140);
            this.tlTxtMin.Size = new Size(100, 25);
            this.tlTxtMin.Validated += new EventHandler(this.tlTxtFilterMin_Validated);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = StringPool.GetString(3865);
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // tlsBtnAverage
            // 
            this.tlsBtnAverage.Name = StringPool.GetString(72189);
            this.tlsBtnAverage.Size = new Size(56, 22);
            this.tlsBtnAverage.Text = StringPool.GetString(72224);
            // 
            // tlTxtMax
            // 
            this.tlTxtMax.Name = StringPool.GetString(72241);
            this.tlTxtMax.Size = new Size(100, 25);
            this.tlTxtMax.Validated += new EventHandler(this.tlTxtFilterMax_Validated);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = StringPool.GetString(4146);
            this.toolStripSeparator5.Size = new Size(6, 25);
            // 
            // tsMaxTime
            // 
            this.tsMaxTime.Name = StringPool.GetString(72290);
            this.tsMaxTime.Size = new Size(55, 22);
            this.tsMaxTime.Text = StringPool.GetString(4218);
            // 
            // tlBtnBarWidth
            // 
            this.tlBtnBarWidth.Items.AddRange(new object[] {
                StringPool.GetString(4237),
                StringPool.GetString(72325),
                StringPool.GetString(72328),
                StringPool.GetString(72333),
                StringPool.GetString(4240),
                StringPool.GetString(4247),
                StringPool.GetString(72338),
                StringPool.GetString(4263)});
            this.tlBtnBarWidth.Name = StringPool.GetString(72347);
            this.tlBtnBarWidth.Size = new Size(242, 25);
            this.tlBtnBarWidth.Validated += new EventHandler(this.toolStripBarWidth_Validated);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = StringPool.GetString(5279);
            this.toolStripSeparator6.Size = new Size(6, 25);
            // 
            // tsBtnApplyFilter
            // 
            this.tsBtnApplyFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsBtnApplyFilter.Image = (Image)resources.GetObject(StringPool.GetString(69855));
            this.tsBtnApplyFilter.ImageTransparentColor = Color.Magenta;
            this.tsBtnApplyFilter.Name = StringPool.GetString(69920);
            this.tsBtnApplyFilter.Size = new Size(23, 22);
            this.tsBtnApplyFilter.Text = StringPool.GetString(33255);
            this.tsBtnApplyFilter.Click += new EventHandler(this.toolStripButtonApplyFilter_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblExecutionTime);
            this.groupBox1.Controls.Add(this.lblCallsTitle);
            this.groupBox1.Controls.Add(this.lblPercentile);
            this.groupBox1.Location = new Point(144, 1);
            this.groupBox1.Name = StringPool.GetString(10586);
            this.groupBox1.Size = new Size(610, 59);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // lblExecutionTime
            // 
            this.lblExecutionTime.AutoSize = true;
            this.lblExecutionTime.Location = new Point(169, 15);
            this.lblExecutionTime.Name = StringPool.GetString(69398);
            this.lblExecutionTime.Size = new Size(131, 13);
            this.lblExecutionTime.TabIndex = 2;
            this.lblExecutionTime.Text = StringPool.GetString(69441);
            // 
            // lblCallsTitle
            // 
            this.lblCallsTitle.AutoSize = true;
            this.lblCallsTitle.Location = new Point(14, 15);
            this.lblCallsTitle.Name = StringPool.GetString(189);
            this.lblCallsTitle.Size = new Size(65, 13);
            this.lblCallsTitle.TabIndex = 15;
            this.lblCallsTitle.Text = StringPool.GetString(69117);
            // 
            // lblPercentile
            // 
            this.lblPercentile.AutoSize = true;
            this.lblPercentile.Location = new Point(169, 35);
            this.lblPercentile.Name = StringPool.GetString(69494);
            this.lblPercentile.Size = new Size(120, 13);
            this.lblPercentile.TabIndex = 4;
            this.lblPercentile.Text = StringPool.GetString(69541);
            // 
            // column1
            // 
            this.column1.Caption = null;
            this.column1.CellStyle.HorzAlignment = StringAlignment.Far;
            this.column1.Name = StringPool.GetString(69635);
            this.column1.SortDirection = ListSortDirection.Descending;
            this.column1.Width = 140;
            // 
            // HistogramView
            // 
            this.AutoHidePortion = 0.33;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(1105, 357);
            this.Controls.Add(this.toolStripContainer1);
            this.HideOnClose = true;
            this.Icon = (Icon)resources.GetObject(StringPool.GetString(533));
            this.Name = StringPool.GetString(72388);
            this.Padding = new Padding(0, 0, 8, 0);
            this.DockStateChanged += new EventHandler(this.Histogram_DockStateChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tabPageSummary.ResumeLayout(false);
            this.tlTopPanel.ResumeLayout(false);
            this.tlTopPanel.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            ((ISupportInitialize)this.winChartViewer1).EndInit();
            ((ISupportInitialize)this.virtualTreeEx1).EndInit();
            ((ISupportInitialize)this.errorProvider1).EndInit();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void ChangeColumnPolicy(ColumnAutoSizePolicy policy)
        {
        }

        /// <summary>
        /// Drops the loaded bins, the remembered list and the method ids, so the next InitHist
        /// treats any list as new.
        /// </summary>
        public void CleanUp(bool all)
        {
            try
            {
                // A new comparer drops the last sort column and direction.
                this.m_histogramPointComparer = new HistogramPointComparer();
                if (this.m_histogramPoints != null)
                {
                    // The DataSource is cleared and the rows updated only when points were loaded.
                    this.m_histogramPoints = null;
                    this.virtualTreeEx1.DataSource = null;
                    this.virtualTreeEx1.UpdateRows();
                }

                // Clearing allData means the next InitHist treats any list as new and recomputes
                // the summary.
                this.allData = null;
                // ShowTitle assigns this again on the next GetHistogram pass.
                this.m_Mids = null;
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        public virtual void SetOutputData(AnalyzedData data, bool doEverything)
        {
        }

        public void LoadUiUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Restores the tree's column layout from a file in appDir. It returns true only when that
        /// file exists and was read.
        /// </summary>
        public bool LoadUiSettings(string appDir)
        {
            try
            {
                // SaveUiSettings writes this same file name, so load and save pair up per
                // directory.
                string file = Path.Combine(appDir, StringPool.GetString(72415));

                if (!File.Exists(file))
                {
                    return false;
                }

                XmlTextReader reader = new XmlTextReader(file);
                // With no resolver, the reader does not fetch external resources named in the
                // file.
                reader.XmlResolver = null;
                this.virtualTreeEx1.ReadXml(reader);
                reader.Close();

                return true;
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
                // On failure, the default directory is tried once. That call cannot recurse again,
                // because its appDir equals DefaultConfigDir.
                if (appDir != FormMain.DefaultConfigDir)
                {
                    // The fallback's result is not used; this call still returns false even if the
                    // default directory loads.
                    LoadUiSettings(FormMain.DefaultConfigDir);
                }

                return false;
            }
        }

        /// <summary>
        /// Writes the tree's column layout to the file that LoadUiSettings reads, under the root
        /// name at pool entry 72458.
        /// </summary>
        public void SaveUiSettings(string appDir)
        {
            try
            {
                // The tree is reset to scale 1 before saving, so the stored layout does not carry
                // the current DPI factor.
                this.virtualTreeEx1.ScaleTree(1);
                // Encoding.Default is the machine's ANSI code page.
                XmlTextWriter writer = new XmlTextWriter(System.IO.Path.Combine(appDir, StringPool.GetString(72415)), System.Text.Encoding.Default);
                this.virtualTreeEx1.WriteXml(writer, StringPool.GetString(72458));
                writer.Close();
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        public void ProcessUnitChange(double multiplicator, string unitName)
        {
            // Limits are read before _unitMultiplicator changes, so they are parsed in the old
            // unit and written back in the new one. Example: "2" in ms (0.001) is 2,000,000 ns,
            // shown as 2000 in µs (0.000001).
            double from;
            double to;
            GetUserLimits(out from, out to);

            // unitUi stays null when no unit name is given. Concatenating null adds nothing, so
            // the captions below then lose their unit suffix.
            string unitUi = null;
            if (unitName != null && unitName.Length > 0)
            {
                unitUi = StringPool.GetString(31560) + unitName + StringPool.GetString(31565);
                this._lengthUnit = unitUi;
                this._unitMultiplicator = multiplicator;
            }
            else
            {
                // With no unit name the multiplicator becomes 0, while _lengthUnit keeps its
                // previous suffix for the toolbar labels.
                this._unitMultiplicator = 0;
            }

            // CommonText strips the previous unit suffix first, so repeated unit changes do not
            // stack suffixes on captions.
            this.colRange.Caption = CommonText(this.colRange.Caption) + unitUi;
            // Range cells are formatted on demand in GetCellData, so refreshing the row data shows
            // them in the new unit.
            this.virtualTreeEx1.UpdateRowData();
            this.lblExecutionTime.Text = this.CommonText(this.lblExecutionTime.Text) + unitUi;
            this.lblPercentile.Text = this.CommonText(this.lblPercentile.Text) + unitUi;
            this.tlsBtnFilter.Text = StringPool.GetString(72487) + this._lengthUnit + StringPool.GetString(31383);
            this.tlsBtnAverage.Text = StringPool.GetString(72494) + this._lengthUnit + StringPool.GetString(31383);
            this.tsMaxTime.Text = StringPool.GetString(72501) + this._lengthUnit + StringPool.GetString(31383);

            // Nanoseconds per second, matching the conversion in GetUserLimits.
            double Multiplicator = 1.0e9;
            // MinValue means the box was empty or unparsable, so the box is left as it is rather
            // than filled with a huge number.
            if (from != double.MinValue)
            {
                // Example: 1234 ns in milliseconds is 1234 / 1e9 / 0.001 = 0.001234, rounded to
                // four places as 0.0012.
                this.tlTxtMin.Text = Math.Round(from / Multiplicator / this._unitMultiplicator, 4).ToString();
            }

            if (to != double.MaxValue)
            {
                this.tlTxtMax.Text = Math.Round(to / Multiplicator / this._unitMultiplicator, 4).ToString();
            }

            // Rewrites average, deviation and bar width in the new unit; the stored values
            // themselves do not change.
            this.RefreshTimings();

            this.tabPage3_Enter(null, null);
        }

        /// <summary>
        /// Strips a unit suffix from a caption: everything from the marker at pool entry 31557
        /// onward is removed, then trailing white space.
        /// </summary>
        private string CommonText(string text)
        {
            // Text is cut only when the marker sits after position 0. A marker at the start, or no
            // marker, leaves the text whole apart from trailing white space.
            int i = text.IndexOf(StringPool.GetString(31557));
            if (i > 0)
            {
                text = text.Substring(0, i);
            }

            return text.TrimEnd();
        }

        /// <summary>
        /// Stores the method ids and sets both the window text and the dock tab text from TitleText
        /// and the method name.
        /// </summary>
        public void ShowTitle(List<uint> mids)
        {
            try
            {
                this.m_Mids = mids;
                // Exactly one id shows that method's name. Zero or several ids show "Combined".
                // Any exception leaves the title as it was.
                if (mids.Count == 1)
                {
                    uint mid = mids[0];
                    this._name = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetName(mid, false, false);
                }
                else
                {
                    this._name = "Combined";
                }

                // Example: TitleText "X" with name "Combined" gives "X [ Combined ]".
                Text = string.Format("{0} [ {1} ]", this.TitleText, this._name);
                // The dock tab shows the same string as the window.
                this.TabText = Text;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds bins and table from list for the given type and applies that type's sort. It is
        /// the common path for the apply button, the bar width box, the combo box and outside
        /// callers.
        /// </summary>
        public void ShowHistory(ArrayList list, string type)
        {
            // Both outcomes apply the type and its sort. Only a successful rebuild redraws the
            // chart, and only while the chart tab is selected.
            if (!this.InitHist(list))
            {
                this.tsListTypes.Text = type;
                this.ApplyView(type);
                return;
            }
            else
            {
                this.tsListTypes.Text = type;
                this.ApplyView(type);
                if (this.tabControl1.SelectedTab.Name == this.tabPage3.Name)
                {
                    this.tabPage3_Enter(null, null);
                }
            }
        }

        /// <summary>
        /// Sets the tree's sort column and direction for a chart type. Any other type string leaves
        /// the current sort as it is.
        /// </summary>
        private void ApplyView(string type)
        {
            // The type at pool entry 69689 orders rows by count, highest first. The type at pool
            // entry 69668 orders them by range, lowest first.
            if (type == StringPool.GetString(69689))
            {
                this.virtualTreeEx1.SortColumn = this.colCount;
                this.virtualTreeEx1.SortColumn.SortDirection = ListSortDirection.Descending;
                // The handler is called directly so the comparer picks up the sort that was just
                // set; GetChildren sorts by it.
                this.virtualTreeEx1_SortColumnChanged(null, null);
                return;
            }

            if (type == StringPool.GetString(69668))
            {
                this.virtualTreeEx1.SortColumn = this.colRange;
                this.virtualTreeEx1.SortColumn.SortDirection = ListSortDirection.Ascending;
                this.virtualTreeEx1_SortColumnChanged(null, null);
                return;
            }
        }

        /// <summary>
        /// Turns a list of trace nodes into the tree's DataSource of bins. It returns false, and
        /// changes nothing, for a null or empty list; an empty list also shows a message box.
        /// </summary>
        private bool InitHist(ArrayList list)
        {
            if (list == null)
            {
                return false;
            }

            if (list.Count == 0)
            {
                // The caption includes the window's current Text, so it names the view that got no
                // data.
                DialogResult result = MessageBox.Show(this, StringPool.GetString(72527), StringPool.GetString(43306) + Text + StringPool.GetString(72542));

                return false;
            }

            // Summary values are recomputed only when a different list instance arrives.
            // Reapplying a filter to the same list skips them, which is why the min and max
            // Validated handlers call SetSummaryValues themselves first.
            if (list != this.allData)
            {
                this.allData = list;
                this.SetSummaryValues(list);
                this.RefreshTimings();
            }

            // This reads the width after SetSummaryValues may have replaced it for a new list.
            double barWidth = this._histogramBarWidth * (1.0e9 / (double)this.ClockSpeed);
            // GetHistogram applies the same min and max limits as the summary, so the bin counts
            // add up to _allCalls.
            List<HistogramPoint> hists = this.GetHistogram(list, barWidth);
            // The table's default order is count descending; ApplyView may override it afterwards.
            this.m_histogramPointComparer.SortColumn = this.colCount.Name;
            this.m_histogramPointComparer.SortDirection = -1; // sort descending
            hists.Sort(this.m_histogramPointComparer);
            // The new list replaces the DataSource, so the table and both chart methods now share
            // it.
            this.virtualTreeEx1.DataSource = hists;
            // Updating the rows makes the tree call GetChildren again, which re-sorts with the
            // comparer settings current at that moment.
            this.virtualTreeEx1.UpdateRows();
            this.Invalidate();
            return true;
        }

        /// <summary>
        /// Groups the nodes whose nanosecond time lies within the user limits into bins of width
        /// barWidth (in nanoseconds). It gathers their distinct method ids along the way for the
        /// title. Bin order in the returned list is not defined, so callers sort it.
        /// </summary>
        private List<HistogramPoint> GetHistogram(ArrayList distributionNodes, double barWidth)
        {
            double from;
            double to;
            GetUserLimits(out from, out to);

            // Ids are collected without duplicates; Contains is a linear scan of the ids seen so
            // far.
            List<uint> mids = new List<uint>();
            Dictionary<double, HistogramPoint> histMap = new Dictionary<double, HistogramPoint>();
            foreach (TraceNode node in distributionNodes)
            {
                // Limits and bin keys are in nanoseconds, converted from TotalTime with the
                // current clock speed.
                double time = TraceData.GetNanos(node.TotalTime, this.ClockSpeed);
                // A time equal to either limit is kept; only times strictly outside are skipped.
                if (time < from)
                {
                    continue;
                }

                if (time > to)
                {
                    continue;
                }

                // take only values in [barWidth; barWidth) as belonging to one group
                double dValue = (int)(time / barWidth) * barWidth;

                HistogramPoint histPoint;
                uint mid = node.FunctionInfo.MethodId;
                if (!mids.Contains(mid))
                {
                    mids.Add(node.FunctionInfo.MethodId);
                }

                // Bins are keyed by their lower limit in nanoseconds. Example: 2750 ns with 1000
                // ns bars gives key 2000, so 2000 up to 2999 share one point.
                if (!histMap.ContainsKey(dValue))
                {
                    histPoint = new HistogramPoint(dValue);
                    histMap[dValue] = histPoint;
                }
                else
                {
                    histPoint = histMap[dValue];
                }

                // add a point at the current position
                histPoint.Add(node);
            }

            // Only method ids of nodes that passed the limits count here. If none pass, the list
            // is empty and the title becomes the combined form.
            this.ShowTitle(mids);
            // The dictionary's values are copied into a new list, so later sorts do not affect the
            // map.
            return new List<HistogramPoint>(histMap.Values);
        }

        /// <summary>
        /// Reads both limit boxes on every call, so a change takes effect on the next summary or
        /// histogram pass. double.Parse uses the current culture's number format.
        /// </summary>
        private void GetUserLimits(out double from, out double to)
        {
            from = double.MinValue;
            to = double.MaxValue;

            if (!string.IsNullOrEmpty(this.tlTxtMin.Text))
            {
                try
                {
                    // The typed value is in display units and becomes nanoseconds: value * 1e9 *
                    // _unitMultiplicator. Example: "2" with 0.001 gives 2,000,000 ns. Empty or
                    // unparsable text leaves MinValue or MaxValue, which means no bound on that
                    // side.
                    from = double.Parse(this.tlTxtMin.Text) * (1.0e9 * this._unitMultiplicator);
                }
                catch
                {
                }
            }

            if (!string.IsNullOrEmpty(this.tlTxtMax.Text))
            {
                try
                {
                    to = double.Parse(this.tlTxtMax.Text) * (1.0e9 * this._unitMultiplicator);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Computes the filtered call count, average and sample deviation from TotalTime values,
        /// derives the default bar width, and updates the labels. Nodes are filtered by the same
        /// nanosecond limits as GetHistogram.
        /// </summary>
        private void SetSummaryValues(ArrayList distributionNodes)
        {
            if (distributionNodes == null)
            {
                return;
            }

            double from;
            double to;
            GetUserLimits(out from, out to);

            long count = 0;
            // The sum is kept in TotalTime units as a long; the filter above compared nanoseconds.
            long sum = 0;
            foreach (TraceNode node in distributionNodes)
            {
                double time = TraceData.GetNanos(node.TotalTime, this.ClockSpeed);

                if (time < from)
                {
                    continue;
                }

                if (time > to)
                {
                    continue;
                }

                sum += node.TotalTime;
                count++;
            }

            // Set before the empty check so the relative count column and the selection summary
            // use the new count even when nothing passes.
            this._allCalls = count;
            // When no node passes the limits, only the call count label changes. Average,
            // deviation and bar width keep their previous values.
            if (count == 0)
            {
                this.lblCalls.Text = count.ToString(StringPool.GetString(7889));
                this.RefreshTimings();
                return;
            }

            // Both operands are long, so the quotient is whole TotalTime units before it becomes
            // double. Example: 7 / 2 gives 3.
            double avg = sum / count;

            // A single call has no spread; the count - 1 divisor below would be zero.
            if (count == 1)
            {
                this._avgNanos = avg;
                this._deviation = 0.0;
            }
            else
            {
                this._avgNanos = avg;

                double sqSum = 0;
                foreach (TraceNode node in distributionNodes)
                {
                    double time = TraceData.GetNanos(node.TotalTime, this.ClockSpeed);
                    if (time < from)
                    {
                        continue;
                    }

                    if (time > to)
                    {
                        continue;
                    }

                    // Deviation is measured in TotalTime units against the truncated average.
                    sqSum += Math.Pow((node.TotalTime - avg), 2);
                }

                // This is the sample deviation, dividing by count - 1. Example: 10, 20, 30 have
                // average 20 and squared sum 200, so 200 / 2 = 100 and the deviation is 10.
                this._deviation = Math.Sqrt(sqSum / (count - 1));
            }

            // Bar width is an eighth of the deviation (or the average, at least 1, when the
            // deviation is zero), so it is in TotalTime units, like the
            // average and deviation. Example: deviation 8000 gives bars 1000 wide. The filter
            // checks above compare nanoseconds from GetNanos instead.
            this._histogramBarWidth = this._deviation > 0 ? this._deviation / 8.0 : Math.Max(avg, 1.0);
            if (this._allCalls < 10000)
            {
                if (this.tsListTypes.Text == StringPool.GetString(69668))
                {
                    // _unitMultiplicator * ClockSpeed is the TotalTime length of one display unit.
                    // Example: milliseconds (0.001) at 3,000,000,000 per second gives 3,000,000,
                    // so bars are never wider than 1 ms. This cap applies only below 10000 calls
                    // and only for the type at pool entry 69668.
                    this._histogramBarWidth = Math.Min(this._histogramBarWidth, this._unitMultiplicator * this.ClockSpeed);
                }
            }

            // The count is formatted with the pattern at pool entry 7889.
            this.lblCalls.Text = count.ToString(StringPool.GetString(7889));
            this.RefreshTimings();
        }

        /// <summary>
        /// Writes the average, deviation and bar width to their labels and box, converted from
        /// TotalTime ticks by the clock speed and display unit. Fractions are cut off by the cast
        /// to long. On any exception the old texts stay.
        /// </summary>
        private void RefreshTimings()
        {
            try
            {
                // _avgNanos is passed to the formatter as ticks, because SetSummaryValues stores
                // it in TotalTime units.
                this.lblAverage.Text = FormMain.GetTimeSpanValueByTicks((long)(this._avgNanos), this.ClockSpeed, this._unitMultiplicator);
                this.lblDeviation.Text = FormMain.GetTimeSpanValueByTicks((long)(this._deviation), this.ClockSpeed, this._unitMultiplicator);
                // The handler is detached while the text is written, so this write cannot feed
                // back into ShowHistory.
                this.tlBtnBarWidth.Validated -= new EventHandler(this.toolStripBarWidth_Validated);
                this.tlBtnBarWidth.Text = FormMain.GetTimeSpanValueByTicks((long)(this._histogramBarWidth), this.ClockSpeed, this._unitMultiplicator);
                this.tlBtnBarWidth.Validated += new EventHandler(this.toolStripBarWidth_Validated);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Supplies the tree's rows. Only the hidden root has children, which are the bins in the
        /// DataSource, so the table has one level.
        /// </summary>
        private void virtualTreeEx1_GetChildren(object sender, GetChildrenEventArgs e)
        {
            try
            {
                // Non-root rows get an empty list, so the table is one flat level of bins.
                e.Children = new ArrayList();

                // Only add children for root node
                if (e.Row.Path.Count == 0)
                {
                    List<HistogramPoint> list = this.virtualTreeEx1.DataSource as List<HistogramPoint>;
                    if (list != null)
                    {
                        if (this.m_histogramPointComparer.SortColumn != null)
                        {
                            // Root children are sorted in place on every request. With no sort
                            // column the order is left as it is.
                            list.Sort(this.m_histogramPointComparer);
                        }

                        // The tree receives the live DataSource list, not a copy.
                        e.Children = list;
                    }
                }
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Formats each cell of a bin row on demand. Rows that are not HistogramPoint, such as the
        /// hidden root, get no data.
        /// </summary>
        private void virtualTreeEx1_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                HistogramPoint histPoint = e.Row.Item as HistogramPoint;
                if (histPoint == null)
                {
                    return;
                }

                if (e.Column.Name == this.colRange.Name)
                {
                    // The row shows the bin's lower limit in display units, by the same conversion
                    // as the charts.
                    double time = (histPoint.RangeLowerLimitNanos * (double)(Math.Pow(10, -9) / this._unitMultiplicator));
                    // The lower limit is formatted with the pattern at pool entry 7858, which the
                    // selection summary also uses for its percentage.
                    e.CellData.Value = time.ToString(StringPool.GetString(7858));
                }
                else if (e.Column.Name == this.colCount.Name)
                {
                    // The count is passed as a number with a separate format, so the tree can
                    // still sort by its numeric value.
                    e.CellData.Value = histPoint.Count;
                    e.CellData.Format = StringPool.GetString(20362);
                }
                else if (e.Column.Name == this.ColRelativeCount.Name)
                {
                    // Share of _allCalls, which is the filtered count from SetSummaryValues.
                    // Example: 250 of 1000 gives 25.
                    e.CellData.Value = (100.0) * ((double)histPoint.Count / this._allCalls);
                    e.CellData.Format = StringPool.GetString(20416);
                }
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Exposes the trace root held by the shared profiler info.
        /// </summary>
        public TraceNode TraceNodeRoot
        {
            get
            {
                return Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.ourTraceRoot;
            }
        }

        /// <summary>
        /// Copies the tree's current sort column and direction into the shared comparer, which
        /// GetChildren uses on the next row request.
        /// </summary>
        private void virtualTreeEx1_SortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                Column col = this.virtualTreeEx1.SortColumn;
                // Descending maps to -1 and anything else to +1, the convention
                // HistogramPointComparer is given elsewhere.
                this.m_histogramPointComparer.SortDirection = this.virtualTreeEx1.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                // The comparer stores the column name, matching how the columns are compared by
                // Name elsewhere in this class.
                this.m_histogramPointComparer.SortColumn = col.Name;
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Shows the total count of the selected bins and its share of the filtered calls in a
        /// message box. Example: selected bins of 40 and 60 calls out of 1000 show 100 and 10
        /// percent.
        /// </summary>
        private void printToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                double percentOfAll = 0;
                // Each selected item is cast to HistogramPoint; an item of another type throws and
                // goes to HandleException.
                foreach (HistogramPoint point in this.virtualTreeEx1.SelectedItems)
                {
                    percentOfAll += point.Count;
                }

                // The sum of the selected bins' counts as a percent of the filtered call count.
                double relPercentOfAll = 100 * ((double)percentOfAll / this._allCalls);

                string result = String.Format(StringPool.GetString(72563), percentOfAll.ToString(StringPool.GetString(7889)), relPercentOfAll.ToString(StringPool.GetString(7858)));
                DialogResult res = MessageBox.Show(this, result, StringPool.GetString(39168), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Copies the selected rows as text through the shared helper, passing along the progress
        /// and cancel events.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VirtualTreeEx tree = this.virtualTreeEx1;
            List<Column> columns = new List<Column>();
            // Copied cells use the same GetCellData handler, so they carry the table's formatting
            // and units.
            TraceView.CopyRowsAsText<HistogramPoint>(tree, columns, this.LoadProgress, this.WasCanceled, new GetCellDataHandler(this.virtualTreeEx1_GetCellData));
        }

        /// <summary>
        /// Reached from a cell double-click, wired in the constructor; it opens the main form's
        /// trace view for the selected bin.
        /// </summary>
        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A null selection passes the cast and returns. An item of another type throws and
                // goes to HandleException.
                HistogramPoint histPoint = (HistogramPoint)this.virtualTreeEx1.SelectedItem;
                if (histPoint == null)
                {
                    return;
                }

                MainClass.FormMain.ShowTraceView(histPoint);
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Expands every selected row and its descendants. Form layout is suspended so it is
        /// recalculated once at the end.
        /// </summary>
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();
                foreach (Row row in this.virtualTreeEx1.SelectedRows)
                {
                    row.ExpandChildren(true);
                    row.Expanded = true;
                }

                this.ResumeLayout(true);
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Collapses every selected row and its descendants.
        /// </summary>
        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (Row row in this.virtualTreeEx1.SelectedRows)
                {
                    row.CollapseChildren(true);
                    row.Expanded = false;
                }
            }
            catch (System.Exception ex)
            {
                FormMain.HandleException(ex);
            }
        }

        /// <summary>
        /// Keeps the tree's column customize form in step when the window is docked, floated or
        /// hidden.
        /// </summary>
        private void Histogram_DockStateChanged(object sender, EventArgs e)
        {
            this.virtualTreeEx1.UpdateColumnCustomizeForm();
        }

        /// <summary>
        /// Ticks per second of the profiler clock: TotalTime values are divided by it to get
        /// seconds, as in the 1e9 / ClockSpeed conversions.
        /// </summary>
        public long ClockSpeed
        {
            get
            {
                // Without profiler info the clock speed falls back to 1, which keeps the divisions
                // by ClockSpeed finite.
                if (Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain == null)
                {
                    return 1;
                }

                return Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.ourClockSpeedLong;
            }
        }

        /// <summary>
        /// Draws the chart and switches to its tab. If the tab actually changes,
        /// SelectedIndexChanged draws it again.
        /// </summary>
        private void onClickLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.tabPage3_Enter(sender, e);
            this.tabControl1.SelectedTab = this.tabPage3;
        }

        /// <summary>
        /// Rebuilds from the remembered list with the current type. Because the list is the same
        /// instance, InitHist does not recompute the summary.
        /// </summary>
        protected virtual void toolStripButtonApplyFilter_Click(object sender, EventArgs e)
        {
            this.ShowHistory(this.allData, this.tsListTypes.Text);
            this.RefreshTimings();
        }

        /// <summary>
        /// The summary is recomputed first because InitHist skips it for the unchanged list.
        /// </summary>
        private void tlTxtFilterMin_Validated(object sender, EventArgs e)
        {
            this.SetSummaryValues(this.allData);
            this.toolStripButtonApplyFilter_Click(null, null);
        }

        /// <summary>
        /// Same sequence as the minimum box's handler, for the upper limit.
        /// </summary>
        private void tlTxtFilterMax_Validated(object sender, EventArgs e)
        {
            this.SetSummaryValues(this.allData);
            this.toolStripButtonApplyFilter_Click(null, null);
        }

        /// <summary>
        /// Nothing is rebuilt here; the next ShowHistory or SetSummaryValues sees no limits.
        /// </summary>
        internal void ClearRangeFilter()
        {
            // Empty boxes mean no lower or upper limit in GetUserLimits.
            this.tlTxtMin.Text = string.Empty;
            this.tlTxtMax.Text = string.Empty;
        }

        private void toolStripComboBoxHistogramViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selected = this.tsListTypes.Text;
            // The handler is detached while the text is reset, so resetting it does not re-enter
            // this method. The last real selection is remembered in m_Type4ResetChange and
            // restored when the entry at pool index 12356 is picked.
            this.tsListTypes.SelectedIndexChanged -= new EventHandler(this.toolStripComboBoxHistogramViews_SelectedIndexChanged);
            if (selected == StringPool.GetString(12356))
            {
                if (this.m_Type4ResetChange == null)
                {
                    // With nothing remembered, the default type at pool entry 69689 is shown.
                    this.tsListTypes.Text = StringPool.GetString(69689);
                }
                else
                {
                    this.tsListTypes.Text = this.m_Type4ResetChange;
                }
            }

            this.tsListTypes.SelectedIndexChanged += new EventHandler(this.toolStripComboBoxHistogramViews_SelectedIndexChanged);
            if (selected == StringPool.GetString(12356))
            {
                // Choosing the entry at pool index 12356 runs the main form's back action instead
                // of rebuilding this view.
                FormMain.Instance.backButtonToolStripMenuItem_Click();
            }
            else
            {
                // Remembers the chosen type so a later pick of the entry at pool index 12356 can
                // restore it.
                this.m_Type4ResetChange = this.tsListTypes.Text;
                this.ShowHistory(this.allData, this.tsListTypes.Text);
            }
        }

        private void toolStripBarWidth_Validated(object sender, EventArgs e)
        {
            try
            {
                // The typed width is in display units and becomes TotalTime units. Example: 0.5
                // with 0.001 at 2,000,000,000 gives 1,000,000. If parsing fails, the old width is
                // kept and the view is still rebuilt.
                this._histogramBarWidth = double.Parse(this.tlBtnBarWidth.Text) * this._unitMultiplicator * this.ClockSpeed;
            }
            catch
            {
            }

            // The list is the same instance, so InitHist skips SetSummaryValues and the typed
            // width is used. A different list would recompute the width.
            this.ShowHistory(this.allData, this.tsListTypes.Text);
            // Writes the width back into the box in the formatter's form, with the Validated
            // handler detached during the write.
            this.RefreshTimings();
        }
        #endregion

    }
}
