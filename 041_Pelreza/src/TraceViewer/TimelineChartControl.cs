/*
 * Draws sampled trace data as a stack of horizontal ChartDirector charts. Above the rows sits a
 * time-axis strip, the scrolling middle panel holds one button-plus-chart row per core series, and
 * the bottom panel holds a summed whole-trace chart wrapped in a view-port control. SetSamples
 * supplies the shared ascending X coordinates in milliseconds and the Series setter supplies
 * per-core Y arrays; PlotPictures turns them into rows, and ShowCoreActivity slices every row to
 * the current view-port window. View-port changes on any viewer arrive at ViewPort_Changed and go
 * on to RedrawDataChart or UpdateAllCharts, which resynchronise rows, axis strip and controller.
 * StartTimeMs, DurationMs and MaxTimeOriginal are the shared state that converts between
 * milliseconds and 0..1 view-port fractions, so SetSamples must run before anything is plotted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ChartDirector;

namespace TraceViewer
{
  /// <summary>
  /// Besides the chart logic, the ITimelineItem.IsSelected member at the end of the class maps
  /// selection directly onto Visible.
  /// </summary>
  public class TimelineChartControl : UserControl, ITimelineItem
  {
    #region Variables

    /// <summary>
    /// Analysis view behind the Controller property; it receives thresholds, zoom ranges, chart
    /// ranges and marks, and supplies item headers and overlays.
    /// </summary>
    private IAnalysisView trace;
    /// <summary>
    /// Row button currently drawn with the highlight colours; DisplayRowSelection replaces it and
    /// DisplaySelectionRemoval restores its normal colours.
    /// </summary>
    private Control m_pictureMouseFocus;
    /// <summary>
    /// Pixel width of every chart, copied from the scroll panel's RightColumnWidth each time
    /// PlotPictures runs and read by both chart builders.
    /// </summary>
    private int m_iChartWidth;
    /// <summary>
    /// Row chart height, fixed at 40 by PlotPictures.
    /// </summary>
    private int m_iRowHeight;
    private const int CLICK_TIME_SERIES = 0;
    private const int CLICK_TIME_SLICE = 1;
    /// <summary>
    /// Dictionary key of the summed series; PlotPictures sorts it last and places it in the bottom
    /// panel rather than the scroll panel.
    /// </summary>
    private const string WholeTraceText = "<All>";
    /// <summary>
    /// Sample timestamps in milliseconds, shared by every series; they must be ascending because
    /// ShowCoreActivity binary-searches them, and the last one defines MaxTimeOriginal.
    /// </summary>
    private double[] m_ar_dblXCoordinates;
    /// <summary>
    /// View-port control around the whole-trace viewer; PlotPictures(true) replaces it on every
    /// rebuild of that row, and its Viewer is the reference range for SetRange, PublishChartRange
    /// and RedrawDataChart.
    /// </summary>
    private WinViewPortControl comparedChartViews;
    /// <summary>
    /// Per-core sample arrays exactly as passed to the Series setter, keyed by core id.
    /// </summary>
    private Dictionary<uint, double[]> m_Series2Values_;
    /// <summary>
    /// Plot rectangle of the most recently built chart; every chart builder overwrites it, and the
    /// mouse-to-time conversions use its Left and Width.
    /// </summary>
    private Rectangle m_plotBounds;
    /// <summary>
    /// Number of sorted series keys at the last row build; PlotPictures(false) skips the rebuild
    /// when the count is unchanged, so setting it to 0 forces a rebuild.
    /// </summary>
    private int oldControlCount;
    /// <summary>
    /// Extra milliseconds added to the end of both X-axis scales; the setter also writes the value
    /// into the threshold combo box.
    /// </summary>
    private double m_dblPosition;
    private SplitContainer splitContainerMain;
    private ContextMenuStrip colourControlMenu;
    private ToolStripMenuItem item_SeriesEndOffset;
    private ToolStripMenuItem item_SeriesStartOffset;
    private ToolStripMenuItem item_ExportView;
    private ToolStripSeparator menuSeparator3;
    private ToolStripMenuItem item_EmphasizeBlockingTime;
    private ToolStripMenuItem item_ResetView;
    private ToolStripSeparator menuSeparator5;
    private ToolStripMenuItem item_Marks;
    private ToolStripMenuItem item_EditMarks;
    private ToolStripMenuItem item_RemoveMarks;
    private ToolStripSeparator marksSeparator;
    private ToolStripMenuItem item_ClearMarks;
    private ToolStripSeparator menuSeparator6;
    private ToolStripMenuItem item_ExportChart;
    private SplitContainer splitContainerTop;
    private WinChartViewer m_picTimeAxis;
    private RowPanel m_uscScrollPanel;
    private RowPanel ms_uscScrollPanelTop;
    private RowPanel m_uscTimeAxisPanel;
    private ToolStripMenuItem item_RefreshView;
    private ToolStripMenuItem item_ClearView;
    private ToolStripSeparator menuSeparator4;
    private ToolStripContainer toolStripContainer;
    private ToolStrip toolStrip;
    private ToolStripButton btn_SelectPointer;
    private ToolStripButton btn_Zoomin;
    private ToolStripButton btn_Zoomer;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton btn_SaveChart;
    private ToolStripButton btn_Cursor;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton btn_ShowCursorline;
    private ToolStripMenuItem ctxMenuItem_Series;
    private ToolStripMenuItem item_Labels;
    private ToolStripMenuItem item_HideLabels;
    private ToolStripMenuItem item_ShowLabels;
    private ToolStripSeparator menuSeparator1;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripLabel lbl_Threshold;
    private ToolStripComboBox btn_ImportMd;
    private ToolStripButton btn_EmphasizeBlockingTime;
    private ToolStripMenuItem item_ShowParentFunction;
    private ToolStripSeparator menuSeparator2;
    /// <summary>
    /// Left and width of the view port that ShowCoreActivity last applied; in marking mode
    /// UpdateAllCharts restores the dragged viewer to these, so a selection drag does not zoom the
    /// chart.
    /// </summary>
    private double m_blTempLeft = 0;
    private double m_blTempWidth = 1;
    /// <summary>
    /// Divisor for down-sampling: when samples reach the chart width, points are grouped so about
    /// width / 2 remain. For width 700 and 14000 samples each group spans 14000 / 350 = 40 samples.
    /// </summary>
    private readonly int SAMPLE_FACTOR = 2;
    /// <summary>
    /// Last X coordinate in milliseconds, divisor of every milliseconds-to-fraction conversion; it
    /// stays 0 until SetSamples runs.
    /// </summary>
    private double MaxTimeOriginal = 0;
    /// <summary>
    /// -1 marks the window as unset; SetSamples replaces it with 0 and the full duration only while
    /// StartTimeMs still equals -1.
    /// </summary>
    private double m_dblStartTimeMs = -1.0;
    private double m_dblDurationMs = -1.0;
    /// <summary>
    /// Viewer under the mouse or the one whose hot spot was clicked last; the context-menu commands
    /// act on it.
    /// </summary>
    private WinChartViewer m_chartViewer = null;
    /// <summary>
    /// Mouse mode chosen by the toolbar; CreateChartViewer gives it to new viewers and
    /// PickZoomMouseUsage to existing rows.
    /// </summary>
    private WinChartMouseUsage m_WinChartMouseUsage = WinChartMouseUsage.Default;
    private bool m_blViewPortChanging = false;
    /// <summary>
    /// Re-entry guard for ShowCoreActivity: true only while it updates viewers, so a nested call
    /// from a view-port event returns false instead of redrawing again.
    /// </summary>
    private bool blRedrawImage = false;
    private IContainer components = null;
    #endregion

    #region Constructor

    /// <summary>
    /// Public Constructor
    /// </summary>
    public TimelineChartControl()
    {
      // The chart library licence is registered before InitializeComponent creates the first chart
      // viewer; the returned string is not used.
      string licenseKey = ChartDirector.Chart.setLicenseCode("CHARTDIRECTOR-LICENSE-CODE");
      // Every later statement uses the panels, menus and buttons that InitializeComponent creates,
      // so it has to run first.
      InitializeComponent();
      // Both events call the same handler, so the typed threshold is applied whenever the combo
      // box loses focus; it can therefore run twice for one edit.
      btn_ImportMd.Validated += new EventHandler(Btn_ImportMd_LostFocus);
      btn_ImportMd.Leave += new EventHandler(Btn_ImportMd_LostFocus);
      ControlStyler.ApplyRecursive(this);
      ControlStyler.ApplyRecursive(m_uscScrollPanel);
      ControlStyler.ApplyRecursive(ms_uscScrollPanelTop);

      // Docking to fill replaces the designer's anchoring, so the scroll panel always takes the
      // whole lower half of the top split.
      this.m_uscScrollPanel.Dock = DockStyle.Fill;

      m_uscScrollPanel.Clear();
      m_uscScrollPanel.AutoScroll = true;
      this.m_uscScrollPanel.VerticalScroll.Enabled = true;
      ms_uscScrollPanelTop.Dock = DockStyle.Fill;
      ms_uscScrollPanelTop.Clear();
      // The bottom panel only ever holds the single whole-trace row, so it gets no scroll bars.
      ms_uscScrollPanelTop.AutoScroll = false;
      this.ms_uscScrollPanelTop.BackColor = Color.White;

      // AddPreviews here detaches any row handlers and empties the panel, so the control starts
      // with no rows.
      AddPreviews(this.m_uscScrollPanel);

      // Starting with an empty dictionary instead of null lets PlotPictures run through with zero
      // rows before Series is set.
      this.Series2Values = new Dictionary<string, double[]>();

      int iXScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
      int iYScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;

      // The right and bottom padding reserve room for the scroll bars, so chart columns are not
      // drawn underneath them.
      this.m_uscScrollPanel.Padding = new Padding(0, 0, iXScrollBarWidth, iYScrollBarHeight);
      this.ms_uscScrollPanelTop.Padding = new Padding(0, 0, iXScrollBarWidth, iYScrollBarHeight);
      // Resizing the row panel redraws the axis strip and rows; resizing the bottom panel only
      // rebuilds the whole-trace row through the two-argument RedrawTimeAxis overload.
      this.m_uscScrollPanel.SizeChanged += new EventHandler(ScrollPanel_SizeChanged);

      this.ms_uscScrollPanelTop.SizeChanged += new EventHandler(RedrawTimeAxis);

      bool bFocusSucceeded = this.m_uscScrollPanel.Focus();

      // Focus given to the axis strip is handed on to the first row by the custom Invalidate.
      this.m_picTimeAxis.GotFocus += new EventHandler(TimeAxisChart_GotFocus);

      m_uscScrollPanel.Layout += new LayoutEventHandler(OnScrollPanelLayout);

      // The series submenu is rebuilt from the controller's toolbar combo box every time the
      // context menu opens.
      colourControlMenu.Opening += new System.ComponentModel.CancelEventHandler(colourControlMenu_Opening);

    }
    #endregion

    private void Btn_ImportMd_LostFocus(object sender, EventArgs e)
    {
      // double.Parse uses the current culture; any exception, including a non-numeric entry or a
      // null trace, is swallowed and the previous threshold stays in effect.
      try
      {
        double dMsValue = double.Parse(btn_ImportMd.Text);
        trace.SetThreshold(dMsValue);
      }
      catch { }
    }

    private void OnScrollPanelLayout(object sender, LayoutEventArgs e)
    {
    }

    private void TimeAxisChart_GotFocus(object sender, EventArgs e)
    {
      Invalidate();
    }

    /// <summary>
    /// Hides Control.Invalidate only for callers holding a TimelineChartControl reference; it does
    /// no repainting, it moves focus to the scroll panel and then to the control in column 0, row
    /// 0, the first row button.
    /// </summary>
    public new void Invalidate()
    {
      bool result1 = this.m_uscScrollPanel.Focus();
      Control active = this.m_uscScrollPanel.GetControl(0, 0);
      // With no rows the panel keeps focus and nothing else happens.
      if (active == null)
        return;
      bool result2 = active.Focus();
    }

    /// <summary>
    /// Resets the whole-trace viewer to the full range (left 0, width 1), zeroes oldControlCount so
    /// the next PlotPictures rebuilds every row, and clears the series submenu when asked; any
    /// exception is swallowed.
    /// </summary>
    public void Refresh(bool clearDetails)
    {
      try
      {
        if (comparedChartViews != null && comparedChartViews.Viewer != null)
        {
          comparedChartViews.Viewer.ViewPortLeft = 0;
          comparedChartViews.Viewer.ViewPortWidth = 1;
          // updateViewPort raises ViewPortChanged, so the rows follow the reset through
          // ViewPort_Changed.
          comparedChartViews.Viewer.updateViewPort(true, true);
        }

        this.oldControlCount = 0;
        if (clearDetails)
        {
          ctxMenuItem_Series.DropDownItems.Clear();
        }
        // The stored series selection is dropped in both cases; UpdateSeriesPickerSelection sets
        // it again.
        ctxMenuItem_Series.Tag = null;

      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Keeps all data and only redraws, so toggling the parent-function item repaints without
    /// reloading samples.
    /// </summary>
    public void Clear()
    {
      RedrawCharts();
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      // Focus given to the user control itself is passed to the row panel.
      this.m_uscScrollPanel.Focus();
    }

    /// <summary>
    /// Takes rows down rather than adding them: for each button and chart viewer in the given panel
    /// it detaches exactly the handlers that PlotPictures and CreateChartViewer attach, drops the
    /// chart and menu references, and finally empties the panel. The parameter shadows the field,
    /// so either panel can be passed.
    /// </summary>
    private void AddPreviews(RowPanel m_uscScrollPanel)
    {
      IEnumerator enumerator = m_uscScrollPanel.Controls.GetEnumerator();
      // The enumerator is walked by hand and disposed in the finally block, the same as a foreach
      // loop does.
      try
      {
        while (enumerator.MoveNext())
        {
          object current = enumerator.Current;
          if (current is Button button)
          {
            button.Enter -= new EventHandler(Row_Enter);
            button.MouseLeave -= new EventHandler(Label_MouseLeave);
            button.MouseDown -= new MouseEventHandler(Row_MouseDown);
          }
          if (current is WinChartViewer chartViewer)
          {
            chartViewer.Chart = null;
            chartViewer.Click -= new EventHandler(ChartViewer_Click);
            chartViewer.MouseDownHotSpot -= new WinHotSpotEventHandler(ChartViewer_MouseDownHotSpot);
            chartViewer.MouseClick -= new MouseEventHandler(ChartViewer_MouseClick);
            chartViewer.MouseEnter -= new EventHandler(ChartViewer_MouseEnter);
            chartViewer.MouseLeave -= new EventHandler(ChartViewer_MouseLeave);
            chartViewer.ClickHotSpot -= new WinHotSpotEventHandler(ChartViewer_ClickHotSpot);
            chartViewer.ViewPortChanged -= new WinViewPortEventHandler(ViewPort_Changed);
            chartViewer.ContextMenuStrip = null;
          }
        }
      }
      finally
      {
        (enumerator as IDisposable)?.Dispose();
      }
      // Panel contents are removed only after every handler has been detached.
      m_uscScrollPanel.Clear();
    }

    public double Position
    {
      get => this.m_dblPosition;
      // Writing Position also overwrites whatever threshold text is in the combo box.
      set
      {
        this.m_dblPosition = value;
        this.btn_ImportMd.Text = this.m_dblPosition.ToString();
      }
    }

    public double StartTimeMs
    {
      get => m_dblStartTimeMs;
      set => m_dblStartTimeMs = value;
    }

    public double DurationMs
    {
      get => m_dblDurationMs;
      set => m_dblDurationMs = value;
    }

    public double EndTimeMs => StartTimeMs;

    /// <summary>
    /// Resolves to StartTimeMs + DurationMs, the end of the visible window, because EndTimeMs
    /// returns the start; start 200 and duration 50 give 250.
    /// </summary>
    public double Progress => EndTimeMs + DurationMs;

    /// <summary>
    /// Suspends layout, rebuilds the whole-trace row (PlotPictures(true)), then lets RedrawTimeAxis
    /// rebuild the core rows (PlotPictures(false)) and redraw the axis strip, and finally refreshes
    /// the whole-trace view port. Layout of the row panel is suspended only when oldControlCount is
    /// 0, the case where a full row rebuild follows, and the flag makes sure ResumeLayout pairs
    /// with that suspend. Drawing exceptions are swallowed so layout is always resumed.
    /// </summary>
    private void RedrawCharts()
    {
      this.SuspendLayout();
      bool scrollPanelSuspended = false;
      if (oldControlCount == 0)
      {
        m_uscScrollPanel.SuspendLayout();
        scrollPanelSuspended = true;
      }
      ms_uscScrollPanelTop.SuspendLayout();
      try
      {
        PrepareRedrawTimeAxis();
        RedrawTimeAxis();
      }
      catch (Exception)
      {
      }
      WinChartViewer viewer = this.comparedChartViews?.Viewer;
      if (viewer != null)
      {
        // Refreshing the whole-trace view port raises ViewPortChanged, which slices the fresh rows
        // to the current window.
        viewer.updateViewPort(true, true);
      }
      ms_uscScrollPanelTop.ResumeLayout();
      if (scrollPanelSuspended)
      {
        m_uscScrollPanel.ResumeLayout();
      }
      this.ResumeLayout();
    }

    public void SetHovered(bool hovered)
    {
    }

    /// <summary>
    /// Moves the whole-trace view port to an absolute time range given relative to an offset. With
    /// from 1100, to 1300, offset 1000 and MaxTimeOriginal 2000, DurationMs becomes 200, the width
    /// 0.1 and the left 0.05. DurationMs is written even when the viewer is missing.
    /// </summary>
    public void SetGeometry(double fromTime, double toTime, double offset)
    {
      fromTime -= offset;
      toTime -= offset;
      DurationMs = toTime - fromTime;

      ChartDirector.WinChartViewer chartViewer = this.comparedChartViews.Viewer;
      if (chartViewer == null) return;

      double dblDuration = DurationMs / MaxTimeOriginal;
      double dblStartTime = (fromTime - 0) / MaxTimeOriginal;

      if (dblDuration < chartViewer.ViewPortWidth)
      {
        chartViewer.ViewPortWidth = dblDuration;
      }

      if (dblStartTime < chartViewer.ViewPortLeft)
      {
        chartViewer.ViewPortLeft = dblStartTime;
      }
      chartViewer.ViewPortWidth = dblDuration;
      chartViewer.ViewPortLeft = dblStartTime;

      // The view-port update makes the rows follow through ViewPort_Changed before RedrawCharts
      // rebuilds the charts.
      chartViewer.updateViewPort(true, true);

      RedrawCharts();
    }

    private void ScrollPanel_SizeChanged(object sender, EventArgs e)
    {
      // The handler unsubscribes itself while it works, so a size change caused by the redraw
      // cannot call it again, and re-subscribes at the end.
      m_uscScrollPanel.SizeChanged -= new EventHandler(ScrollPanel_SizeChanged);
      this.SuspendLayout();
      try
      {
        RedrawTimeAxis();
      }
      catch (Exception)
      {
      }
      WinChartViewer viewer = comparedChartViews?.Viewer;
      if (viewer != null)
      {
        viewer.updateViewPort(true, true);
      }
      foreach (object control in m_uscScrollPanel.Controls)
      {
        if (control is WinChartViewer chartViewer)
        {
          // Each row's ViewPortChanged is detached around its own updateViewPort, so refreshing
          // the rows does not run the full ViewPort_Changed chain for every one of them.
          chartViewer.ViewPortChanged -= new WinViewPortEventHandler(ViewPort_Changed);
          chartViewer.updateViewPort(true, true);
          chartViewer.ViewPortChanged += new WinViewPortEventHandler(ViewPort_Changed);
        }
      }
      this.ResumeLayout();
      m_uscScrollPanel.SizeChanged += new EventHandler(ScrollPanel_SizeChanged);
    }

    /// <summary>
    /// Rebuilds the core rows if their count changed, then renders the axis strip across the full X
    /// coordinates; without samples only the rows are touched.
    /// </summary>
    private void RedrawTimeAxis()
    {
      PlotPictures(false);
      if (m_ar_dblXCoordinates != null)
      {
        XYChart chart = CreateXYTimeAxisChart(m_ar_dblXCoordinates);
        // The image is rendered before the action, so the action passed to
        // TextMatcher.InvokeIfRequired with the axis viewer only assigns the finished image and
        // chart.
        Image img = chart.makeImage();
        Action<object> action = new Action<object>(state =>
        {
          m_picTimeAxis.Image = img;
          m_picTimeAxis.Chart = chart;
        });
        TextMatcher.InvokeIfRequired(this.m_picTimeAxis, action);
      }
    }

    /// <summary>
    /// Size-change variant: rebuilds only the whole-trace row, with all three layouts suspended and
    /// resumed in reverse order.
    /// </summary>
    private void RedrawTimeAxis(object sender, EventArgs e)
    {
      SuspendLayout();
      ms_uscScrollPanelTop.SuspendLayout();
      m_uscScrollPanel.SuspendLayout();
      try
      {
        PrepareRedrawTimeAxis();
      }
      catch (Exception)
      {
      }
      m_uscScrollPanel.ResumeLayout();
      ms_uscScrollPanelTop.ResumeLayout();
      ResumeLayout();
    }

    /// <summary>
    /// Rebuilds the whole-trace row, which replaces comparedChartViews, then repairs a zero
    /// view-port width on the new viewer by falling back to the full range.
    /// </summary>
    private void PrepareRedrawTimeAxis()
    {
      PlotPictures(true);
      if (this.comparedChartViews != null)
      {
        if (comparedChartViews.Viewer.ViewPortWidth == 0)
        {
          comparedChartViews.Viewer.ViewPortWidth = 1;
          comparedChartViews.Viewer.updateViewPort(true, true);
        }
      }
    }

    /// <summary>
    /// Setting Series rebuilds Series2Values: every core array is stored under "Core ID: n" and a
    /// summed array under WholeTraceText. For cores {0: [1, 2], 1: [3, 4]} the result is "Core ID:
    /// 0" = [1, 2], "Core ID: 1" = [3, 4] and the whole trace = [4, 6].
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Dictionary<uint, double[]> Series
    {
      get
      {
        return this.m_Series2Values_;
      }
      set
      {
        m_Series2Values_ = value;
        Series2Values = new Dictionary<string, double[]>();
        // A null dictionary throws here, before Series2Values is filled.
        foreach (uint current in m_Series2Values_.Keys)
        {
          string key = string.Format("Core ID: {0}", current);
          Series2Values[key] = m_Series2Values_[current];
        }
        if (m_Series2Values_.Count > 0)
        {
          double[] ar_dbls = null;

          // pick a value set, any value set -- it must be not null
          foreach (double[] ar_dbl in m_Series2Values_.Values)
          {
            // The sum length comes from whichever array is enumerated last, so every core array
            // must be at least that long or the summing loop throws.
            ar_dbls = new double[ar_dbl.Length];
          }

          // Each index adds up that sample across all cores; the whole-trace key is not yet
          // present, so the sum never includes itself.
          for (int i = 0; i < ar_dbls.Length; i++)
          {
            double dblSum = 0;
            // sum up all cores for this timestamp
            foreach (double[] val in Series2Values.Values)
            {
              dblSum += val[i];
            }
            ar_dbls[i] = dblSum;
          }
          Series2Values[WholeTraceText] = ar_dbls;
        }
        else
        {
          // With no cores the whole-trace series still exists, as an empty array, so PlotPictures
          // can draw its row.
          Series2Values[WholeTraceText] = new double[0];
        }
      }
    }

    /// <summary>
    /// Series key to sample array for every row, including WholeTraceText; the key is also the Tag
    /// of the row button and viewer, which links a viewer back to its data.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private Dictionary<string, double[]> Series2Values { get; set; }

    /// <summary>
    /// Same object as the trace field; the toolbar and menu handlers use both names.
    /// </summary>
    public IAnalysisView Controller
    {
      get { return trace; }
      set { trace = value; }
    }

    // these are the standard colors for the 'selected'/'flicked' ui handling
    private static Color buttonSelectedIntenseColor { get { return Color.FromArgb(255, 0, 122, 204); } }
    /// <summary>
    /// Colour that a row button returns to when its highlight is removed.
    /// </summary>
    private static Color buttonSelectedColor { get { return Color.Transparent; } }

    protected override void OnLoad(EventArgs e)
    {
      // A fresh load forces the first PlotPictures to rebuild the rows, and the pointer tool
      // starts selected.
      oldControlCount = 0;
      base.OnLoad(e);
      btn_SelectPointer.Checked = true;
    }


    /// <summary>
    /// Builds rows in one of two modes: with forcePlotData true it rebuilds only the whole-trace
    /// row in the bottom panel, with false it rebuilds the core rows in the scroll panel and
    /// measures the button texts. Core series are sorted by their header's end ticks, latest first,
    /// and the whole trace last. Each row is a flat button plus a chart viewer that share the
    /// series key as Tag.
    /// </summary>
    private void PlotPictures(bool forcePlotData)
    {
      if (Series2Values == null)
      {
        return;
      }

      var font = this.Font;
      int pictureWidth = m_uscScrollPanel.RightColumnWidth;
      int pictureHeight = 40;
      this.m_iChartWidth = pictureWidth;
      this.m_iRowHeight = pictureHeight;

      // A Graphics object is needed only in row mode for text measuring; it is disposed on the
      // early return as well as at the end.
      Graphics hackGraphics = null;
      if (!forcePlotData)
      {
        hackGraphics = CreateGraphics();
        hackGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      }

      int maxWidth = 400;
      int maxButtonWidth = 0;
      int numActiveControls = 0;

      // Key order decides row order top to bottom.
      SortedDictionary<double, string> sortedKeys = new SortedDictionary<double, string>(new ComparableComparer<double>());

      foreach (string x in Series2Values.Keys)
      {
        if (x == WholeTraceText)
        {
          continue;
        }
        else
        {
          uint coreId = ParseCoreAndThreadId(x);

          // Without a controller no core row can be placed, so only the whole-trace row is ever
          // built.
          if (Controller == null)
            continue;

          // Series for which the controller's IsItemVisible returns true are skipped, as are
          // series without a header below.
          if (Controller.IsItemVisible(coreId))
            continue;

          TraceHeader coreTrace = Controller.GetItemInfo(coreId);

          if (coreTrace == null)
            continue;

          // The end ticks are negated so the latest-ending core comes first: end ticks 900 and 500
          // become keys -900 and -500, putting the 900 row on top.
          sortedKeys.Add(-coreTrace.EndTicks, x);
        }
      }
      if (Series2Values.ContainsKey(WholeTraceText))
      {
        // double.MaxValue sorts the whole trace after every core key.
        sortedKeys.Add(double.MaxValue, WholeTraceText);
      }

      // layout is expensive on the ui thread due
      // to the large amounts of controls so if there are no 
      // changes, we cancel here when possible
      if (forcePlotData == false)
      {
        // Only the number of keys is compared, so a different set of the same size is not rebuilt;
        // callers zero oldControlCount when the rows must be replaced.
        if (sortedKeys.Count == oldControlCount)
        {
          hackGraphics?.Dispose();
          return;
        }
        oldControlCount = sortedKeys.Count;
      }

      // The target panel is emptied and its handlers detached before new rows are added.
      if (forcePlotData == true)
        AddPreviews(ms_uscScrollPanelTop);
      else
        AddPreviews(m_uscScrollPanel);

      foreach (var series in sortedKeys.Values)
      {
        bool isWholeTrace = series == WholeTraceText;
        // Each mode builds only its own kind of row: whole-trace in forced mode, core rows
        // otherwise.
        if (isWholeTrace != forcePlotData)
          continue;

        double[] ar_dblData = Series2Values[series];

        Button row = new Button();
        row.Enabled = true;
        row.Text = series;
        row.Font = font;
        row.BackColor = Color.Transparent;
        // The button Tag equals the viewer Tag; DisplayRowSelection matches rows by it and
        // ShowCoreActivity looks up data by it.
        row.Tag = series;
        row.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        row.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        row.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
        row.FlatAppearance.BorderSize = 0;
        row.TextAlign = ContentAlignment.TopLeft;
        row.Enter += new EventHandler(Row_Enter);
        row.MouseLeave += new EventHandler(Label_MouseLeave);
        row.MouseDown += new MouseEventHandler(Row_MouseDown);

        if (forcePlotData == false)
        {
          // Each text is measured with four extra spaces, capped at 400 pixels, and the widest
          // result is kept.
          maxButtonWidth = (int)Math.Ceiling(Math.Max(hackGraphics.MeasureString(row.Text + "    ", font, maxWidth, new StringFormat(StringFormatFlags.NoClip)).Width, maxButtonWidth));
        }

        WinChartViewer chartViewer = CreateChartViewer(series);
        // The whole-trace row gets a full-height chart with axes, and a new WinViewPortControl
        // that becomes comparedChartViews; only the view-port control is added to the panel, with
        // the viewer attached to it inside the action.
        if (isWholeTrace)
        {
          XYChart chart = CreateXYDataAxisChart(ar_dblData, m_ar_dblXCoordinates, true);
          Image img = chart.makeImage();
          WinViewPortControl viewPort = new WinViewPortControl();
          comparedChartViews = viewPort;
          Action<object> action = new Action<object>(state =>
          {
            chartViewer.Image = img;
            chartViewer.Chart = chart;
            viewPort.Viewer = chartViewer;
            viewPort.Dock = DockStyle.Fill;
            viewPort.Image = img;
            viewPort.Chart = chart;
          });
          TextMatcher.InvokeIfRequired(m_picTimeAxis, action);
          ms_uscScrollPanelTop.AddControl(row, 0);
          ms_uscScrollPanelTop.AddControl(viewPort, 1);
        }
        else
        {
          m_uscScrollPanel.AddControl(row, 0);
          m_uscScrollPanel.AddControl(chartViewer, 1);
        }

        // Every viewer built here, the whole-trace one included, reports view-port changes to
        // ViewPort_Changed.
        chartViewer.ViewPortChanged += new WinViewPortEventHandler(ViewPort_Changed);

        numActiveControls++;
      }
      if (forcePlotData == false)
      {
        // Fresh core rows are sliced straight away to the whole-trace viewer's current window.
        bool bShown = ShowCoreActivity();
      }

      if (forcePlotData == false)
        hackGraphics?.Dispose();
    }

    private WinChartViewer CreateChartViewer(string tag)
    {
      // Viewers zoom and scroll only horizontally and start at the stored window. With StartTimeMs
      // 500, DurationMs 1000 and MaxTimeOriginal 4000 the view port is left 0.125, width 0.25, and
      // ZoomInWidthLimit 1 / 4000 stops zooming below 1 ms.
      var ret = new WinChartViewer() {
        Tag = tag,
        ZoomDirection = WinChartDirection.Horizontal,
        MouseUsage = this.m_WinChartMouseUsage,
        ScrollDirection = WinChartDirection.Horizontal,
        ViewPortTop = 0,
        ViewPortHeight = 1,
        ViewPortLeft = StartTimeMs / MaxTimeOriginal,
        ViewPortWidth = DurationMs / MaxTimeOriginal,
        ZoomInWidthLimit = 1.0 / MaxTimeOriginal
      };
      ret.Click += new EventHandler(ChartViewer_Click);
      ret.MouseDownHotSpot += new WinHotSpotEventHandler(ChartViewer_MouseDownHotSpot);
      ret.MouseClick += new MouseEventHandler(ChartViewer_MouseClick);
      ret.MouseEnter += new EventHandler(ChartViewer_MouseEnter);
      ret.MouseLeave += new EventHandler(ChartViewer_MouseLeave);
      ret.ClickHotSpot += new WinHotSpotEventHandler(ChartViewer_ClickHotSpot);
      // All row viewers share the one context menu, whose commands then act on m_chartViewer.
      ret.ContextMenuStrip = colourControlMenu;
      ret.updateViewPort(true, true);
      return ret;
    }

    private void ChartViewer_MouseLeave(object sender, EventArgs e)
    {
      // The remembered viewer is cleared only when the pointer's Y position in the row panel lies
      // outside that viewer's vertical extent.
      if (this.m_chartViewer == null)
        return;
      Point point = m_uscScrollPanel.PointToClient(Control.MousePosition);
      if (point.Y > this.m_chartViewer.Location.Y && point.Y < this.m_chartViewer.Location.Y + this.m_chartViewer.Height)
        return;
      this.m_chartViewer = null;
    }

    // handle all mouse down events
    private void ChartViewer_MouseDownHotSpot(object sender, WinHotSpotEventArgs e)
    {
      // A right press on a hot spot records its position before the context menu opens.
      if (e.Button == MouseButtons.Right)
      {
        this.LastCursorDownPosition = e.Location;
      }
    }

    /// <summary>
    /// Position, in viewer coordinates, of the latest right-button press on a chart.
    /// </summary>
    public Point LastCursorDownPosition { get; set; } = new Point();

    /// <summary>
    /// Reports the parent-function menu check, not the control's Visible state.
    /// </summary>
    public bool IsVisible
    {
      get => item_ShowParentFunction.Checked;
    }

    // handle all click events
    private void ChartViewer_MouseClick(object sender, MouseEventArgs e)
    {
      // Right click in zoom-out mode resets that viewer to the full range and unchecks the
      // zoom-out button; left click in pointer mode turns the pointer position into an X-axis
      // value for Controller.SetScale.
      WinChartViewer chartViewer = sender as WinChartViewer;

      if (e.Button == MouseButtons.Right)
      {
        Point location = Cursor.Position;
        LastCursorDownPosition = new Point(e.X, e.Y);
      }
      if (e.Button == MouseButtons.Right)
      {
        if (btn_Zoomer.Checked)
        {
          chartViewer.ViewPortTop = 0;
          chartViewer.ViewPortHeight = 1;
          chartViewer.ViewPortLeft = 0;
          chartViewer.ViewPortWidth = 1;
          chartViewer.updateViewPort(true, true);
          btn_Zoomer.Checked = false;
        }
      }

      if (e.Button == MouseButtons.Left && btn_SelectPointer.Checked)
      {

        // PlotAreaMouseX minus the plot's left margin gives the offset into the plot; a position
        // left of the plot ends the click.
        int xcoor = chartViewer.PlotAreaMouseX - m_plotBounds.Left;
        if (xcoor < 0) return;
        var xychart = chartViewer.Chart as XYChart;

        // Linear mapping from pixel to axis value: plot width 640, axis 0..3200 and offset 160
        // give 0 + 160 / 640 * 3200 = 800.
        double d = xychart.xAxis().getMinValue() + xcoor / (double)m_plotBounds.Width * 
          (xychart.xAxis().getMaxValue() - xychart.xAxis().getMinValue());

        Controller.SetScale(d);
      }

    }

    /// <summary>
    /// A left or right click on a hot spot makes that viewer the target of the context-menu
    /// commands.
    /// </summary>
    private void ChartViewer_ClickHotSpot(object sender, WinHotSpotEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        LastCursorDownPosition = e.Location;
      }
      this.m_chartViewer = sender as WinChartViewer;
    }

    // handle hover events
    private void ChartViewer_MouseEnter(object sender, EventArgs e)
    {
      // Hovering makes the viewer the menu target and starts building its tooltip image map; any
      // exception is swallowed.
      try
      {
        WinChartViewer chartViewer = sender as WinChartViewer;
        m_chartViewer = sender as WinChartViewer;
        BaseChart baseChart = chartViewer.Chart;
        ChartViewerHelper(sender as WinChartViewer, baseChart);
      }
      catch
      {
      }
    }

    private void ChartViewerHelper(WinChartViewer cwvSender, BaseChart cecSender)
    {
      // The image map is built on a thread-pool thread and only once per viewer, because the check
      // skips viewers that already have one or have no chart.
      bool succeeded = ThreadPool.QueueUserWorkItem(new WaitCallback(stateInfo =>
      {
        // Only create a image map if it is not already created
        if ((cwvSender.ImageMap == null) && (cwvSender.Chart != null))
        {
          try
          {
            // The callback runs on a pool thread, so the separators come from that thread's
            // culture.
            string numberGroupSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
            string decimalSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string valueFormat = "0" + numberGroupSeparator + decimalSeparator;

            // set the href and title for the hot spot
            cwvSender.ImageMap = cecSender.getHTMLImageMap("clickable", "",
                                        "title='[<*cdml*>{dataSetName}: {xLabel} = <*bgColor=FFFF80*> <*bgColor=000000,glow=0xff8080*> <*font=Verdana,glow=0xff8080*>{value|" +
                                        valueFormat + "}<*/font*> <*br*>{" + valueFormat + "}<*/*><*/*><*/*>'");

          }
          catch
          {
          }
        }
      }));
    }

    /// <summary>
    /// Builds the 20-pixel axis strip: the plot area has zero height, so only the X axes with their
    /// labels are visible and both Y axes are drawn in one flat colour.
    /// </summary>
    private XYChart CreateXYTimeAxisChart(double[] xValues)
    {
      int width = m_iChartWidth;
      int height = 20;
      int lowerPartMargin = 0;
      var ret = new XYChart(width, height);
      XYChart chart = ret;
      // The alpha byte is cleared because ChartDirector reads the top byte as transparency, where
      // 0 means opaque.
      chart.setBackground(BackColor.ToArgb() & 0x00ffffff);

      int transparentColor = Color.Transparent.ToArgb() & 0x00ffffff;

      chart.yAxis().setColors(transparentColor, transparentColor);
      chart.yAxis2().setColors(transparentColor, transparentColor);
      chart.yAxis().setAutoScale();

      int top_bottom_margin = 20;
      int left_right_margin = 30;
      // Margins of 30 on each side and 20 on top; a chart width of 760 gives a plot 700 wide and 0
      // high.
      m_plotBounds = new Rectangle(left_right_margin, top_bottom_margin, width - 2 * left_right_margin, lowerPartMargin);
      PlotArea plotArea = chart.setPlotArea(m_plotBounds.Left, m_plotBounds.Top, m_plotBounds.Width, m_plotBounds.Height, Chart.CColor(Color.White), Chart.CColor(Color.White), Chart.CColor(Color.White));
      chart.setClipping();
      AreaLayer layer = chart.addAreaLayer2(1);
      double[] dblSelection = xValues;
      ArrayMath testMath = null;

      // Samples that reach the chart width are thinned with the spacing worked out for
      // SAMPLE_FACTOR; the spacing always uses the full X coordinate count, and a chart width of
      // at least 2 is required for the division.
      if (xValues.Length >= width)
      {
        testMath = new ArrayMath(m_ar_dblXCoordinates);
        testMath.selectRegularSpacing(m_ar_dblXCoordinates.Length / (width / SAMPLE_FACTOR));
        dblSelection = testMath.aggregate(xValues, 7);
      }

      layer.setXData(dblSelection);
      layer.setLineWidth(1);

      if (Controller != null)
      {
        try
        {
          if (dblSelection.Length > 1)
          {
            // The primary axis shows elapsed milliseconds; the secondary axis shows wall-clock
            // times from the controller's start time plus the same offsets.
            double dblStartTimeMs = SetChartXAxisScale(chart, dblSelection[0], dblSelection[dblSelection.Length - 1]);
            DateTime dtStartTimeMs = Controller.GetStartTime(null).AddMilliseconds(dblSelection[0]);
            DateTime dtEndTimeMs = Controller.GetStartTime(null).AddMilliseconds(dblSelection[dblSelection.Length - 1]);
            DateTime dtDurationMs = SetChartXAxisScale(chart, dtStartTimeMs, dtEndTimeMs);
          }
        }
        catch (Exception)
        {
        }
      }
      return ret;
    }

    /// <summary>
    /// Builds a data chart: in row mode it is chart width by 40 with a fixed 0..1 Y scale, hidden
    /// axes and the controller's overlays; in bottom mode its height follows the bottom panel, with
    /// an auto-scaled Y axis and a 20-pixel top margin. A panel 125 high gives a chart 119 high
    /// with a plot 75 high.
    /// </summary>
    private XYChart CreateXYDataAxisChart(double[] xyData, double[] xyAxisData, bool isBottomAxisData = false)
    {
      int width = this.m_iChartWidth;
      int height = this.m_iRowHeight;
      int plotHeight = this.m_iRowHeight;
      int topPartMargin = 0;
      int leftRightMargin = 30;
      if (isBottomAxisData)
      {
        height = ms_uscScrollPanelTop.Height - 6;
        plotHeight = height - 44;
      }
      var ret = new XYChart(width, height);
      XYChart chart = ret;
      if (isBottomAxisData == false)
      {
        chart.yAxis().setLinearScale(0, 1, 1);
        int color = Color.Transparent.ToArgb() & 0x00ffffff;
        chart.yAxis().setColors(color, color);
        chart.yAxis2().setColors(color, color);
        chart.xAxis2().setColors(color, color, color);
      }
      else
      {
        chart.yAxis().setAutoScale();
        topPartMargin = 20;
        leftRightMargin = 30;
      }
      m_plotBounds = new Rectangle(leftRightMargin, topPartMargin, width - 2 * leftRightMargin, plotHeight);
      PlotArea plotArea = chart.setPlotArea(m_plotBounds.Left, m_plotBounds.Top, m_plotBounds.Width, m_plotBounds.Height, Chart.CColor(Color.White), Chart.CColor(Color.White), Chart.CColor(Color.White));
      chart.setClipping();
      AreaLayer layer = chart.addAreaLayer2(1);
      double[] selection = xyAxisData;

      ArrayMath testMath = null;

      // Down-sampling as in the axis chart; the same ArrayMath groups the data below, so X and Y
      // keep the same point count.
      if (xyAxisData.Length >= m_iChartWidth)
      {
        testMath = new ArrayMath(m_ar_dblXCoordinates);
        testMath.selectRegularSpacing(m_ar_dblXCoordinates.Length / (m_iChartWidth / SAMPLE_FACTOR));
        selection = testMath.aggregate(xyAxisData, 7);
      }
      if (xyData != null)
      {
        double[] selectionToUse = xyData;
        if (testMath != null)
        {
          // The data is aggregated with a different mode from the X values but over the same
          // grouping.
          selectionToUse = testMath.aggregate(selectionToUse, 1);
        }
        DataSet dataSetCostClass = layer.addDataSet(selectionToUse, Color.Gray.ToArgb() & 0x00ffffff);
      }
      layer.setXData(selection);
      layer.setLineWidth(1);
      if (Controller != null)
      {
        try
        {
          if (selection.Length > 1)
          {
            SetChartXAxisScale(chart, selection[0], selection[selection.Length - 1]);
            DateTime dtStartTimeMs = Controller.GetStartTime(null).AddMilliseconds(selection[0]);
            DateTime dtEndTimeMs = Controller.GetStartTime(null).AddMilliseconds(selection[selection.Length - 1]);
            DateTime dtDurationMs = SetChartXAxisScale(chart, dtStartTimeMs, dtEndTimeMs);
          }
        }
        catch (Exception)
        {
        }
      }

      // Only row charts receive the controller's drawing, with the cursor-line toggle passed
      // along.
      if (isBottomAxisData == false)
        Controller.DrawChart(chart, btn_ShowCursorline.Checked);

      chart.setRoundedFrame(Chart.CColor(this.BackColor));
      return ret;
    }

    /// <summary>
    /// Sets the primary X axis to elapsed milliseconds from start to end plus Position and picks a
    /// label format by the total trace length: below 500 ms, 5 s, 30 s and 60 s one format, below
    /// an hour another, otherwise a third. The end value is returned unchanged.
    /// </summary>
    private double SetChartXAxisScale(XYChart chart, double dblStartTimeMs, double dblEndTimeMs)
    {
      Axis axis = chart.xAxis();
      axis.setDateScale(dblStartTimeMs, dblEndTimeMs + Position);
      axis.setFormatCondition("elapsed");
      if (MaxTimeOriginal < 500)
      {
        axis.setLabelFormat(StringTable.ReadString(753));
      }
      else if (MaxTimeOriginal < 5000)
      {
        axis.setLabelFormat(StringTable.ReadString(753));
      }
      else if (MaxTimeOriginal < 30000)
      {
        axis.setLabelFormat(StringTable.ReadString(753));
      }
      else if (MaxTimeOriginal < 60000)
      {
        axis.setLabelFormat(StringTable.ReadString(753));
      }
      else if (MaxTimeOriginal < 3600000)
      {
        axis.setLabelFormat(StringTable.ReadString(784));
      }
      else
      {
        axis.setLabelFormat(StringTable.ReadString(821));
      }
      // The date scale is applied again after the label format has been chosen.
      axis.setDateScale(dblStartTimeMs, dblEndTimeMs + Position);
      return dblEndTimeMs;
    }

    private DateTime SetChartXAxisScale(XYChart chart, DateTime dtStartTimeMs, DateTime dtEndTimeMs)
    {
      Axis axis = chart.xAxis2();
      // A span under one second is widened by 1 ms, so identical start and end times still give a
      // non-empty scale.
      if ((dtEndTimeMs.Subtract(dtStartTimeMs)).TotalSeconds < 1)
      {
        dtEndTimeMs = dtEndTimeMs.AddMilliseconds(1);
      }
      axis.setDateScale(dtStartTimeMs, dtEndTimeMs.AddMilliseconds(Position));
      // Format rules cascade by tick spacing: year labels for year spacing, month labels with bold
      // years for month spacing, month-day labels for day spacing, then finer rules, and finally
      // the literal text hh:mm.
      axis.setFormatCondition("align", 360.0 * 24.0 * 60.0 * 60.0);
      axis.setLabelFormat("{value|yyyy}");
      axis.setFormatCondition("align", 30.0 * 24.0 * 60.0 * 60.0);
      axis.setMultiFormat(Chart.StartOfYearFilter(), "<*font=bold*>{value|yyyy}", Chart.AllPassFilter(), "{value|mmm}");
      axis.setFormatCondition("align", 24.0 * 60.0 * 60.0);
      axis.setMultiFormat(Chart.StartOfYearFilter(), "yyyy<*br*>mmm-dd", Chart.StartOfMonthFilter(), "mmm-dd");
      axis.setMultiFormat2(Chart.AllPassFilter(), "hh:mm<*br*><*font*>{value|ss}.{value|ttt}");
      axis.setFormatCondition(StringTable.ReadString(1171));
      axis.setMultiFormat2(Chart.AllPassFilter(), "hh:mm");

      // Trigger the label scaling here in order to get the tick positions
      chart.layout();

      // Set the X-axis labels as hh:mmms instead of hh:mm
      double[] ticks = (axis.getTicks());
      // Whole-second value of the last tick that received a full label.
      double lastYearHour = 0;
      for (int i = 0; i < ticks.Length; ++i)
      {
        string label = axis.getLabel(ticks[i]);
        // Because the last format has no {value|...} field, affected ticks come back as the
        // literal text hh:mm, which is how the loop finds the ticks it relabels.
        if ((false == string.IsNullOrEmpty(label)) && (label == "hh:mm"))
        {
          // Ticks are in seconds: tick 12.3456 is rounded to 12.346, whose whole part is 12 and
          // fraction 0.346, shown as 346 milliseconds.
          double intPartOfTick = Math.Floor(ticks[i]);
          double ticksRounded = Math.Round(ticks[i], 3);
          double ticksSubTotal = ticksRounded - intPartOfTick;

          string secondsFormatted = String.Format("{0:00}", (ticksSubTotal * (double)1000));//seconds
          // A fraction that rounds to a full second moves to the next whole second with a zero
          // millisecond part.
          if (secondsFormatted == "1000")
          {
            intPartOfTick++;
            ticksSubTotal = 0;
          }
          string ticksAsYearHour = chart.formatValue(ticksRounded - ticksSubTotal, "mm");
          string ticksLabel;
          
          // The first tick of each new second gets the mm-formatted value, with milliseconds on a
          // second line if non-zero; later ticks in the same second show only the milliseconds.
          if (intPartOfTick != lastYearHour)
          {
            if (ticksSubTotal > 0)
              ticksLabel = String.Format("{0}<*br*><*font*>{1}", ticksAsYearHour, secondsFormatted);
            else
              ticksLabel = String.Format("{0}<*br*><*font*>", ticksAsYearHour);
            lastYearHour = intPartOfTick;
          }
          else
          {
            ticksLabel = secondsFormatted;
          }
          axis.addLabel(ticks[i], ticksLabel);
        }
      }
      return dtEndTimeMs;
    }

    // handle all click events
    private void ChartViewer_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Entering a different row calls DisplayRowSelection for the highlighted row again, which
    /// scrolls it back into view and keeps its highlight.
    /// </summary>
    private void Row_Enter(object sender, EventArgs e)
    {
      if (sender != m_pictureMouseFocus)
      {
        DisplayRowSelection(m_pictureMouseFocus, false);
      }
    }

    private void Row_MouseDown(object sender, MouseEventArgs e)//We want to select a row if it's mouse-clicked
    {
      // Only a left press on a button in the scroll panel selects its row; the synthetic Return
      // key then goes to this control's KeyDown handlers.
      if (e.Button != MouseButtons.Left)
        return;

      Control control = sender as Control;
      if (control == null)
        return;

      if (control.Parent == m_uscScrollPanel)
      {
        DisplayRowSelection(control, false);
        this.OnKeyDown(new KeyEventArgs(Keys.Return));
      }
    }

    private void Label_MouseLeave(object sender, EventArgs e)
    {
      // Leaving a row button resets its colours unless it is the highlighted row.
      if (sender is Control control && control.Parent == m_uscScrollPanel)
      {
        if (control != m_pictureMouseFocus)
        {
          DisplaySelectionRemoval(control);
        }
      }
    }

    //All of the following functions are helper functions for the row seleciton

    private void DisplayRowSelection(Control c, bool fromTimeAxis)
    {
      // Highlights the row button c, selects the viewer in the same row and scrolls it into view.
      // With fromTimeAxis, c is swapped for the scroll-panel control whose Tag is the same object,
      // or null when none matches.
      if (c == null) return;

      var scrollPanel = this.m_uscScrollPanel;
      scrollPanel.SuspendLayout();

      if (fromTimeAxis)
      {
        object tag = c.Tag;
        c = null;

        foreach (Control control in m_uscScrollPanel.Controls)
        {
          if (control != null)
          {
            // Tags are compared as object references; button and viewer of a row hold the same key
            // string instance.
            if (control.Tag == tag)
            {
              c = control;
              break;
            }
          }
        }
      }

      int indexOfControl = GetIndexOfControlInPanel(c);
      if (indexOfControl >= 0)
      {
        Control controlInPanel = m_uscScrollPanel.GetControl(1, indexOfControl);
        if (controlInPanel != null)
        {
          if (!fromTimeAxis && controlInPanel.CanSelect)
            controlInPanel.Select();
        }
      }

      if (c != null)
      {
        // Re-selecting the highlighted row only scrolls it into view and leaves the colours alone.
        if (m_pictureMouseFocus != null && c.Tag.Equals(m_pictureMouseFocus.Tag) && !fromTimeAxis)
        {
          scrollPanel.ScrollControlIntoView(c);
          scrollPanel.ResumeLayout();
          return;
        }
      }

      if (m_pictureMouseFocus != null)
        DisplaySelectionRemoval(m_pictureMouseFocus);

      m_pictureMouseFocus = c;
      scrollPanel.ScrollControlIntoView(c);

      if (c != null)
      {
        // The highlight is a solid blue background with white text; DisplaySelectionRemoval undoes
        // it.
        c.BackColor = buttonSelectedIntenseColor;
        c.ForeColor = Color.White;
      }
      scrollPanel.ResumeLayout();
    }

    /// <summary>
    /// Searches both columns, so a button or a viewer gives the same row index; -1 means c is in no
    /// row.
    /// </summary>
    private int GetIndexOfControlInPanel(Control c)
    {
      for (int i = 0; i < m_uscScrollPanel.RowCount; i++)
      {
        if (m_uscScrollPanel.GetControl(0, i) == c)
        {
          return i;
        }
        if (m_uscScrollPanel.GetControl(1, i) == c)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Only buttons are recoloured; any other control passed here is left as it is.
    /// </summary>
    private void DisplaySelectionRemoval(Control control)
    {
      if (control is Button)
      {
        control.BackColor = buttonSelectedColor;
        control.ForeColor = Color.Black;
      }
    }

    private void PickZoomMouseUsage()
    {
      WinChartMouseUsage winChartMouseUsage = WinChartMouseUsage.Default;
      // The checks run in order and the last checked button wins, so cursor mode beats zoom-in,
      // zoom-in beats pointer and pointer beats zoom-out; cursor mode uses ZoomIn, so a drag marks
      // a range.
      if (btn_Zoomer.Checked) winChartMouseUsage = WinChartMouseUsage.ZoomOut;
      if (btn_SelectPointer.Checked) winChartMouseUsage = WinChartMouseUsage.ScrollOnDrag;
      if (btn_Zoomin.Checked) winChartMouseUsage = WinChartMouseUsage.ZoomIn;
      if (btn_Cursor.Checked) winChartMouseUsage = WinChartMouseUsage.ZoomIn;
      this.m_WinChartMouseUsage = winChartMouseUsage;
      // Existing rows get the new mode now, rows built later get it from CreateChartViewer.
      for (int index = 0; index < m_uscScrollPanel.RowCount; ++index)
      {
        WinChartViewer winChartViewer = m_uscScrollPanel.GetControl(1, index) as WinChartViewer;
        if (winChartViewer == null)
          continue;
        if (winChartViewer != comparedChartViews.Viewer)
          winChartViewer.MouseUsage = this.m_WinChartMouseUsage;
      }
    }

    public void Expand()
    {
      RedrawCharts();
    }

    public void Collapse()
    {
      RedrawCharts();
    }

    /// <summary>
    /// Converts a duration in milliseconds to a pixel count across the whole-trace plot width:
    /// width 700, axis span 3500 and time 500 give 100. Without a whole-trace XY chart the result
    /// is 0.
    /// </summary>
    public int IndexAt(double dblTime)
    {
      var baseChart = comparedChartViews?.Viewer?.Chart;
      if (!(baseChart is XYChart xyChart))
        return 0;
      double pix = m_plotBounds.Width * (dblTime / (xyChart.xAxis().getMaxValue() - xyChart.xAxis().getMinValue()));

      return (int)pix;
    }

    /// <summary>
    /// Stores the shared X coordinates and derives MaxTimeOriginal from the last one, so the array
    /// must be non-empty and start at 0 for the fractions to line up. For [0 .. 4000] it becomes
    /// 4000, and an unset window becomes start 0, duration 4000. The handler then runs on the UI
    /// thread.
    /// </summary>
    public void SetSamples(double[] values)
    {
      oldControlCount = 0;
      m_ar_dblXCoordinates = values;
      if (m_ar_dblXCoordinates == null)
        return;

      double minValue = m_ar_dblXCoordinates[0];
      double maxValue = m_ar_dblXCoordinates[m_ar_dblXCoordinates.Length - 1];
      MaxTimeOriginal = maxValue - 0;
      if (StartTimeMs == -1.0)
      {
        StartTimeMs = 0;
        DurationMs = maxValue;
      }

      EventHandler handler = new EventHandler((sender, e) =>
      {
        bool hasRows = oldControlCount > 0;
        if (!hasRows)
        {
          // With no rows yet, the whole-trace row is rebuilt between the parent's BeginUpdate and
          // EndUpdate and its full range set to the first and last sample.
          TextMatcher.BeginUpdate(Parent);
          PrepareRedrawTimeAxis();
          if (comparedChartViews != null)
          {
            WinChartViewer viewer = comparedChartViews.Viewer;
            viewer.setFullRange(StringTable.ReadString(4646), minValue, maxValue);
          }
          if (comparedChartViews != null)
          {
            comparedChartViews.Viewer.updateViewPort(true, true);
          }
          Visible = true;
          TextMatcher.EndUpdate(Parent);
        }
        else
        {
          // When rows exist, the existing whole-trace viewer is re-ranged to the stored window
          // instead, with a zero width falling back to the full view.
          Visible = true;
          WinChartViewer viewer = comparedChartViews.Viewer;
          viewer.setFullRange(StringTable.ReadString(4646), minValue, maxValue);
          viewer.ViewPortLeft = StartTimeMs / MaxTimeOriginal;
          viewer.ViewPortWidth = DurationMs / MaxTimeOriginal;
          if (viewer.ViewPortWidth == 0)
          {
            viewer.ViewPortWidth = 1;
          }
          viewer.updateViewPort(true, true);
        }
      });
      // Control.Invoke blocks until the handler has run on the thread that owns the control's
      // handle.
      object result = this.Invoke(handler);
    }

    /// <summary>
    /// Moves the whole-trace view port to a window in milliseconds: start 1000 and duration 500
    /// with MaxTimeOriginal 4000 give left 0.25 and width 0.125. An unchanged window returns early
    /// unless marking, and when marking the view port is not moved at all.
    /// </summary>
    public void SetRange(double startTime, double duration, bool isMarking)
    {
      double left = startTime / MaxTimeOriginal;
      double width = duration / MaxTimeOriginal;
      if (comparedChartViews == null || comparedChartViews.Viewer == null)
        return;

      ChartDirector.WinChartViewer chartViewer = comparedChartViews.Viewer;
      if (chartViewer.ViewPortLeft == left && chartViewer.ViewPortWidth == width)
      {
        if (!isMarking)
          return;
      }
      if (!isMarking)
      {
        chartViewer.ViewPortLeft = left;
        chartViewer.ViewPortWidth = width;
      }
      // With isMarking true this refreshes rows from the current view port; otherwise it stores
      // the new window, redraws and reports the zoom range to the controller.
      UpdateAllCharts(true, true, false, isMarking, null);
      // The handler is detached around updateViewPort, so this programmatic change does not come
      // back through ViewPort_Changed.
      chartViewer.ViewPortChanged -= new WinViewPortEventHandler(ViewPort_Changed);
      chartViewer.updateViewPort(true, true);
      chartViewer.ViewPortChanged += new WinViewPortEventHandler(ViewPort_Changed);
    }

    private void ViewPort_Changed(object sender, ChartDirector.WinViewPortEventArgs e)
    {
      m_blViewPortChanging = false;

      if (m_blViewPortChanging)
        return;

      m_blViewPortChanging = true;

      // A hidden control ignores view-port changes.
      if (!Visible)
        return;

      if (btn_Cursor.Checked)
      {
        // In cursor mode the drag is treated as a mark selection, and afterwards every row chart
        // gets the controller's overlays redrawn.
        UpdateAllCharts(e.NeedUpdateChart, e.NeedUpdateImageMap, true, btn_Cursor.Checked, sender as WinChartViewer);
        if (Controller != null)
        {
          for (int iControlIndex = 0; iControlIndex < m_uscScrollPanel.RowCount; iControlIndex++)
          {
            WinChartViewer viewer = m_uscScrollPanel.GetControl(1, iControlIndex) as WinChartViewer;
            if (viewer == null)
              continue;
            if (!(viewer.Chart is XYChart xyChart))
              continue;

            try
            {
              Controller.DrawChart(xyChart, btn_ShowCursorline.Checked);
            }
            catch (Exception)
            {
            }
          }
        }

        m_blViewPortChanging = false;
      } else
      {
        // The sender is either a row viewer or the whole-trace view-port control, whose inner
        // viewer is used.
        var chartViewer1 = sender as WinChartViewer;
        if (chartViewer1 == null)
        {
          var view = sender as WinViewPortControl;
          chartViewer1 = sender is WinViewPortControl ? view.Viewer : null;
        }
        RedrawDataChart(chartViewer1);
        m_blViewPortChanging = false;
      }
    }

    /// <summary>
    /// Follows a pan or zoom: enables the emphasize commands only when zoomed in, slices every row
    /// to the new window, aligns the axis strip with the whole-trace viewer, redraws the strip from
    /// the sliced X values and reports the window to the controller.
    /// </summary>
    private void RedrawDataChart(WinChartViewer chartViewer)
    {
      WinChartViewer viewer = chartViewer;
      if (viewer == null)
      {
        viewer = comparedChartViews.Viewer;
      }
      if (viewer != null)
      {
        btn_EmphasizeBlockingTime.Enabled = viewer.ViewPortWidth < 1;

        item_EmphasizeBlockingTime.Enabled = viewer.ViewPortWidth < 1;
      }

      double[] ar_dblValues;

      // Nothing else is updated when slicing fails, for example on a zero-width window or during a
      // nested call.
      if (!ShowCoreActivity(chartViewer, out ar_dblValues))
        return;

      m_picTimeAxis.ViewPortLeft = comparedChartViews.Viewer.ViewPortLeft;
      m_picTimeAxis.ViewPortWidth = comparedChartViews.Viewer.ViewPortWidth;
      m_picTimeAxis.updateViewPort(true, true);
      comparedChartViews.Viewer.updateViewPort(true, true);

      XYChart chart = CreateXYTimeAxisChart(ar_dblValues);
      Image img = chart.makeImage();
      Action<object> action = new Action<object>(state =>
      {
        m_picTimeAxis.Image = img;
        m_picTimeAxis.Chart = chart;
      });
      TextMatcher.InvokeIfRequired(m_picTimeAxis, action);

      // Start and end are sent in milliseconds, from the StartTimeMs and DurationMs that
      // ShowCoreActivity just stored.
      Controller.SetZoomRange(StartTimeMs, StartTimeMs + DurationMs);
      PublishChartRange(false);
    }

    private bool ShowCoreActivity()
    {
      double[] ar_dbl;
      // Uses the whole-trace viewer as the source of the window.
      return ShowCoreActivity(comparedChartViews.Viewer, out ar_dbl);
    }

    /// <summary>
    /// Turns the source viewer's view port into a millisecond window, stores it in StartTimeMs and
    /// DurationMs, and redraws every row chart from the matching slice of samples. Left 0.25 and
    /// width 0.5 with MaxTimeOriginal 4000 give the window 1000..3000. On success ar_dblValues
    /// holds the sliced X coordinates.
    /// </summary>
    private bool ShowCoreActivity(ChartDirector.WinChartViewer chartViewer, out double[] ar_dblValues)
    {
      if (blRedrawImage)
      {
        ar_dblValues = null;
        return false;
      }

      try
      {
        if (chartViewer == null)
        {
          ar_dblValues = null;
          return false;
        }
        // Recorded so the marking path of UpdateAllCharts can put a dragged viewer back.
        m_blTempLeft = chartViewer.ViewPortLeft;
        m_blTempWidth = chartViewer.ViewPortWidth;

        double startTime = chartViewer.ViewPortLeft * MaxTimeOriginal;
        double endTime = startTime + chartViewer.ViewPortWidth * MaxTimeOriginal;

        // A zero-width window has no samples to show.
        if (startTime == endTime)
        {
          ar_dblValues = null;
          return false;
        }

        blRedrawImage = true;

        StartTimeMs = startTime;
        DurationMs = (endTime - startTime);

        // A missed search gives the sample just before the start. For X = 0, 500, .. 4000, start
        // 1200 has insertion point 3 and becomes index 2 (1000); end 2700 has insertion point 6
        // and keeps it (3000), giving length 5. An end past the last sample is clamped to the last
        // index.
        int iStartIndex = Array.BinarySearch(m_ar_dblXCoordinates, startTime);
        if (iStartIndex < 0) iStartIndex = ~iStartIndex - 1;
        int iEndIndex = Array.BinarySearch(m_ar_dblXCoordinates, endTime);
        if (iEndIndex < 0) iEndIndex = ~iEndIndex < m_ar_dblXCoordinates.Length ? ~iEndIndex : m_ar_dblXCoordinates.Length - 1;

        // A start before the first sample gives -1 above and is clamped to 0.
        if (iStartIndex < 0)
        {
          iStartIndex = 0;
        }
        if (iEndIndex < 0)
        {
          iEndIndex = 0;
        }
        int iLength = iEndIndex - iStartIndex + 1;
        if (iLength <= 0)
        {
          ar_dblValues = null;
          return false;
        }
        else
        {
          ar_dblValues = new double[iLength];
          Array.Copy(m_ar_dblXCoordinates, iStartIndex, ar_dblValues, 0, iLength);


          // Handlers are detached from all rows first, so setting their view ports below raises no
          // nested ViewPort_Changed.
          for (int iControlIndex = 0; iControlIndex < m_uscScrollPanel.RowCount; iControlIndex++)
          {
            WinChartViewer targetChartViewer = m_uscScrollPanel.GetControl(1, iControlIndex) as WinChartViewer;
            if (targetChartViewer == null)
              continue;

            // suspend view port events
            targetChartViewer.ViewPortChanged -= new WinViewPortEventHandler(ViewPort_Changed);

          }

          for (int iControlIndex = 0; iControlIndex < m_uscScrollPanel.RowCount; iControlIndex++)
          {
            WinChartViewer targetChartViewer = m_uscScrollPanel.GetControl(1, iControlIndex) as WinChartViewer;
            if (targetChartViewer == null)
              continue;
           
            // Every row takes the source's view port, even a row with no data entry.
            targetChartViewer.ViewPortLeft = chartViewer.ViewPortLeft;
            targetChartViewer.ViewPortWidth = chartViewer.ViewPortWidth;
            targetChartViewer.updateViewPort(true, true);

            double[] ar_dblValues2;

            // Row data is found by the viewer's Tag; rows without an entry keep their old chart.
            if (!Series2Values.TryGetValue(targetChartViewer.Tag as string, out ar_dblValues2))
            {
              continue;
            }

            // Each row array must hold at least iStartIndex + iLength values, or Array.Copy
            // throws.
            double[] tempValues2 = new double[iLength];
            Array.Copy(ar_dblValues2, iStartIndex, tempValues2, 0, iLength);

            // Rows are drawn from the slice only, so their own axes cover just the visible window.
            XYChart chart = CreateXYDataAxisChart(tempValues2, ar_dblValues, false);

            if (Controller != null)
            {
              Image img = chart.makeImage();
              Action<object> action = new Action<object>(state =>
              {
                targetChartViewer.Image = img;
                targetChartViewer.Chart = chart;
              });
              TextMatcher.InvokeIfRequired(chartViewer, action);
            }
          }

          // activate again the view port handler
          for (int iControlIndex = 0; iControlIndex < m_uscScrollPanel.RowCount; iControlIndex++)
          {
            WinChartViewer targetChartViewer = m_uscScrollPanel.GetControl(1, iControlIndex) as WinChartViewer;
            if (targetChartViewer == null)
              continue;

            // Re-attached only after every row has been updated.
            targetChartViewer.ViewPortChanged += new WinViewPortEventHandler(ViewPort_Changed);
          }
          // When a row started the change, the whole-trace viewer is aligned to the same window,
          // falling back to full width on zero.
          if (chartViewer != comparedChartViews.Viewer)
          {
            comparedChartViews.Viewer.ViewPortLeft = StartTimeMs / MaxTimeOriginal;
            comparedChartViews.Viewer.ViewPortWidth = DurationMs / MaxTimeOriginal;
            if (comparedChartViews.Viewer.ViewPortWidth == 0)
            {
              comparedChartViews.Viewer.ViewPortWidth = 1;
            }
          }

          return true;
        }
      }
      finally
      {
        // The guard is cleared on every path after it was set, exceptions included.
        blRedrawImage = false;
      }
    }

    /// <summary>
    /// Single-choice synch for the views and data axis charts
    /// </summary>
    private void UpdateAllCharts(bool forceImageReload, bool forceImageMapReload, bool cbOnlyTimeAxisChanged, bool bShowCoreActivity, WinChartViewer chartViewer = null)
    {
      // With no viewer given, the whole-trace viewer supplies the window; any exception, a missing
      // whole-trace viewer included, is swallowed.
      try
      {
        if (chartViewer == null)
          chartViewer = comparedChartViews.Viewer;

        // Start and new left are the same value in milliseconds, left times MaxTimeOriginal.
        double dblViewPortStartAdecond = chartViewer.ViewPortLeft * MaxTimeOriginal;

        double dblViewPortRangeAdecond = chartViewer.ViewPortWidth * MaxTimeOriginal;

        double dblNewViewPortLeftAdecond = chartViewer.ViewPortLeft * MaxTimeOriginal;

        if (bShowCoreActivity)
        {
          // Marking without an axis change only refreshes rows, charts and the image map.
          if (!cbOnlyTimeAxisChanged)
          {
            bool bShowCoreActivity_success = ShowCoreActivity();
            if (forceImageReload)
            {
              RedrawCharts();
            }
            if (forceImageMapReload)
            {
              ChartViewerHelper(chartViewer, chartViewer.Chart);
            }
            return;
          }

          // A viewer no longer in a panel is ignored.
          if (chartViewer.Parent == null)
            return;

          double lastWidth = chartViewer.ViewPortWidth;

          // instead of changing compared chartviewer, we preserve data
          // axis chart's interval while the marking mode is active
          chartViewer.ViewPortLeft = m_blTempLeft;
          // The selection width has already been read into lastWidth before the view port is
          // restored.
          chartViewer.ViewPortWidth = m_blTempWidth;

          // Selections whose width fraction rounds to 1 when doubled or on its own create no mark:
          // 0.3 doubled is 0.6, which rounds to 1, so it ends here, while 0.1 goes on to the
          // dialog.
          if (Math.Round(2 * lastWidth) == 1)
            return;

          if (Math.Round(lastWidth) == 1)
            return;

          // The mark keeps the selected window in milliseconds, taken before the view port was
          // restored.
          ChartPoint selectedRange = new ChartPoint { StartTime = dblViewPortStartAdecond, Duration = dblViewPortRangeAdecond };
          // track temporary span selection
          Controller.ViewItems.Add(selectedRange);

          // opens and handles the mark dialogue
          if (Controller.ShowItemDialog(selectedRange, new Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY)) == DialogResult.Cancel)
          {
            // clean up temporary selection state if cancel is selected
            bool removed = Controller.ViewItems.Remove(selectedRange);
            // A cancelled dialog removes the mark that was just added.
            return;
          }

          PublishChartRange(true);

          // Forcing a row rebuild lets the rows pick up the new mark.
          oldControlCount = 0;

          RedrawDataChart(comparedChartViews.Viewer);

          bool needUpdatePlot = ShowCoreActivity();
          return;
        }

        // Outside marking the viewer's window becomes the shared window; the chart range is
        // published only when the time axis itself changed.
        DurationMs = dblViewPortRangeAdecond;
        StartTimeMs = dblNewViewPortLeftAdecond;
        if (cbOnlyTimeAxisChanged)
        {
          PublishChartRange(false);
        }
        if (forceImageReload)
        {
          RedrawCharts();
        }
        if (forceImageMapReload)
        {
          ChartViewerHelper(chartViewer, chartViewer.Chart);
        }
        Controller.SetZoomRange(StartTimeMs, StartTimeMs + DurationMs);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Sends the whole-trace window in milliseconds to the controller; with no controller nothing
    /// is sent.
    /// </summary>
    private void PublishChartRange(bool isMarking)
    {
      WinChartViewer viewer = comparedChartViews.Viewer;
      double start = viewer.ViewPortLeft * MaxTimeOriginal;
      double width = viewer.ViewPortWidth * MaxTimeOriginal;
      IAnalysisView controller = Controller;
      controller?.SetChartRange(start, width, isMarking);
    }

    /// <summary>
    /// The whole-trace view-port control is disabled while cursor mode is on and enabled again when
    /// it is off.
    /// </summary>
    private void btn_Cursor_CheckedChanged(object sender, EventArgs e)
    {
      if (btn_Cursor.Checked)
      {
        PickZoomMouseUsage();
      }
      comparedChartViews.Enabled = !btn_Cursor.Checked;
    }

    /// <summary>
    /// Turns a series key back into a core id: one table string is removed, the rest trimmed, a key
    /// starting with a second table string gives 0, and anything else must parse as an unsigned
    /// number or uint.Parse throws.
    /// </summary>
    private uint ParseCoreAndThreadId(string series)
    {
      series = series.Replace(StringTable.ReadString(1320), "");
      series = series.Trim();
      if (series.StartsWith(StringTable.ReadString(1333)))
      {
        return 0;
      }
      uint coreId = uint.Parse(series);
      return coreId;
    }

    /// <summary>
    /// Sets an end offset on every core in the controller's core map and then a start offset on the
    /// core under the mouse, redraws and resets the controller's zoom range with -1 values.
    /// </summary>
    private void item_SeriesStartOffset_Click(object sender, EventArgs e)
    {
      oldControlCount = 0;
      if (m_chartViewer == null)
        return;

      string series = m_chartViewer.Tag as string;
      uint coreId = ParseCoreAndThreadId(series);
      // The keys are copied into an ArrayList before the loop, so the loop does not enumerate the
      // map's live key collection; each key must be a uint for the foreach cast.
      ArrayList coreIds = new ArrayList(Controller.ChartSettings.GetCoreMap().Keys);
      foreach (uint id in coreIds)
      {
        Controller.SetEndOffset(id);
      }
      Controller.SetStartOffset(coreId);
      RedrawCharts();
      Controller.SetZoomRange(-1d, -1d);
    }

    /// <summary>
    /// Mirror of the start-offset command: start offsets on every core, then an end offset on the
    /// core under the mouse.
    /// </summary>
    private void item_SeriesEndOffset_Click(object sender, EventArgs e)
    {
      oldControlCount = 0;
      if (m_chartViewer == null)
        return;

      string series = m_chartViewer.Tag as string;
      uint coreId = ParseCoreAndThreadId(series);
      ArrayList coreIds = new ArrayList(Controller.ChartSettings.GetCoreMap().Keys);
      foreach (uint id in coreIds)
      {
        long offsetId = id;
        Controller.SetStartOffset(offsetId);
      }
      Controller.SetEndOffset(coreId);
      RedrawCharts();
      Controller.SetZoomRange(-1d, -1d);
    }

    private void item_ExportView_Click(object sender, EventArgs e)
    {
      Controller.ExportView();
      RedrawCharts();
    }

    /// <summary>
    /// Both the toolbar button and the menu item call this, and it asks the controller to reset its
    /// zoom.
    /// </summary>
    private void btn_EmphasizeBlockingTime_Click(object sender, EventArgs e)
    {
      Controller.ResetZoom();
    }

    /// <summary>
    /// Returns to the pointer tool and resets the whole-trace viewer to the full range; the
    /// updateViewPort raises ViewPortChanged, which redraws the rows.
    /// </summary>
    private void btn_Reset_Click(object sender, System.EventArgs e)
    {
      btn_PickZoom_Click(null, null);
      WinChartViewer chartViewer = comparedChartViews?.Viewer;
      if (chartViewer != null)
      {
        chartViewer.ViewPortTop = 0;
        chartViewer.ViewPortHeight = 1;
        chartViewer.ViewPortLeft = 0;
        chartViewer.ViewPortWidth = 1;
        chartViewer.updateViewPort(true, true);
      }
    }

    /// <summary>
    /// Opens the mark dialog for each mark under the mouse in turn and stops at the first one not
    /// confirmed with OK; charts are redrawn and the range published only if at least one was
    /// confirmed.
    /// </summary>
    private void item_EditMarks_Click(object sender, EventArgs e)
    {
      WinChartViewer chartViewer = m_chartViewer;
      if (chartViewer == null)
        return;
      bool changed = false;
      List<ChartPoint> marks = GetMarksAtCursor(chartViewer);
      foreach (ChartPoint mark in marks)
      {
        DialogResult result = Controller.ShowItemDialog(mark, new Point(chartViewer.ChartMouseX, chartViewer.ChartMouseY));
        if (result == DialogResult.OK)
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
        RedrawCharts();
        PublishChartRange(true);
      }
    }

    /// <summary>
    /// Removes every mark under the mouse from the controller's list, then reslices the rows and
    /// publishes the range as a marking change.
    /// </summary>
    private void item_RemoveMarks_Click(object sender, EventArgs e)
    {
      WinChartViewer chartViewer = m_chartViewer;
      List<ChartPoint> marks = GetMarksAtCursor(chartViewer);
      foreach (ChartPoint mark in marks)
      {
        bool removed = Controller.ViewItems.Remove(mark);
      }
      bool shown = ShowCoreActivity();
      PublishChartRange(true);
    }

    /// <summary>
    /// Maps the mouse position to an X value as in the left-click handler and returns every mark
    /// whose range contains it, ends included: a mark at 800 with duration 200 matches values from
    /// 800 to 1000.
    /// </summary>
    private List<ChartPoint> GetMarksAtCursor(WinChartViewer chartViewer)
    {
      List<ChartPoint> marks = new List<ChartPoint>();
      int xcoor = chartViewer.PlotAreaMouseX - m_plotBounds.Left;
      if (xcoor < 0)
        return marks;

      XYChart chart = chartViewer.Chart as XYChart;
      double xValue = chart.xAxis().getMinValue() + xcoor / (double)m_plotBounds.Width *
        (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
      foreach (ChartPoint mark in Controller.ViewItems)
      {
        if (mark.StartTime <= xValue && xValue <= mark.StartTime + mark.Duration)
        {
          marks.Add(mark);
        }
      }
      return marks;
    }

    /// <summary>
    /// Removes all marks, redraws and publishes the range as a marking change.
    /// </summary>
    private void item_ClearMarks_Click(object sender, EventArgs e)
    {
      Controller.ViewItems.Clear();
      RedrawCharts();
      PublishChartRange(true);
    }

    /// <summary>
    /// Saves the chart under the mouse, or otherwise the whole-trace chart, to the chosen file;
    /// makeChart picks the output format from the file extension, and a cancelled dialog saves
    /// nothing.
    /// </summary>
    private void itemExportChart_Click(object sender, EventArgs e)
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Filter = "PNG-Files|*.png|JPG-Files|*.jpg|GIF-Files|*.GIF|BMP-Files|*.bmp";
      saveFileDialog.Filter += "|SVG-Files (*.svg)|*.svg";

      saveFileDialog.Title = "Save chart as ";
      saveFileDialog.FileName = "Chart" + "_" + Path.GetFileNameWithoutExtension(Controller.ViewTitle);

      if (saveFileDialog.ShowDialog() != DialogResult.OK)
        return;
      (m_chartViewer ?? comparedChartViews?.Viewer)?.Chart?.makeChart(saveFileDialog.FileName);
    }

    private void item_RefreshView_Click(object sender, EventArgs e)
    {
      Controller.RefreshView();
    }

    private void item_ClearView_Click(object sender, EventArgs e)
    {
      Controller.ClearView();
    }

    /// <summary>
    /// The four tool buttons act as one exclusive choice; each handler sets all four check states
    /// and then applies the mouse mode.
    /// </summary>
    private void btn_PickZoom_Click(object sender, EventArgs e)
    {
      btn_Cursor.Checked = false;
      btn_Zoomer.Checked = false;
      btn_Zoomin.Checked = false;
      btn_SelectPointer.Checked = true;
      PickZoomMouseUsage();
    }

    private void btn_Zoomin_Click(object sender, EventArgs e)
    {
      btn_SelectPointer.Checked = false;
      btn_Zoomin.Checked = true;
      btn_Zoomer.Checked = false;
      btn_Cursor.Checked = false;
      PickZoomMouseUsage();
    }

    private void btn_Zoomer_Click(object sender, EventArgs e)
    {
      btn_Cursor.Checked = false;
      btn_Zoomer.Checked = true;
      btn_Zoomin.Checked = false;
      btn_SelectPointer.Checked = false;
      PickZoomMouseUsage();
    }

    /// <summary>
    /// Besides selecting cursor mode, it calls the checked-changed handler directly to disable the
    /// whole-trace view-port control.
    /// </summary>
    private void btn_Ruler_Click(object sender, EventArgs e)
    {
      btn_Cursor.Checked = true;
      btn_Zoomer.Checked = false;
      btn_Zoomin.Checked = false;
      btn_SelectPointer.Checked = false;
      PickZoomMouseUsage();
      btn_Cursor_CheckedChanged(sender, e);
    }

    private void btn_SaveChart_Click(object sender, EventArgs e)
    {
      itemExportChart_Click(sender, e);
    }

    /// <summary>
    /// CheckOnClick has already toggled the button when this runs; Expand then runs RedrawCharts.
    /// </summary>
    private void btn_ShowCursorline_Click(object sender, EventArgs e)
    {
      Expand();
    }

    /// <summary>
    /// Turns labels off through the analysis view.
    /// </summary>
    private void item_HideLabels_Click(object sender, EventArgs e)
    {
      trace.SetShowLabels(false);
    }

    private void item_ShowLabels_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Rebuilds the series submenu from the controller's toolbar combo box, one item per
    /// TracePathItem holding it as Tag, and checks the item at the combo box's selected index;
    /// clearing the submenu first keeps entries from piling up.
    /// </summary>
    private void colourControlMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ToolStripComboBox seriesPicker = trace.ToolbarComboBox;

      ctxMenuItem_Series.DropDownItems.Clear();

      int index = 0;
      foreach (TracePathItem current in seriesPicker.Items)
      {
        ToolStripMenuItem item = new ToolStripMenuItem(current.ShortPath);
        item.Tag = current;
        var added = ctxMenuItem_Series.DropDownItems.Add(item);
        item.Click += ContextMenu_Series_Click;
        if (index == seriesPicker.SelectedIndex)
        {
          item.Checked = true;
        }

        index++;
      }
    }

    /// <summary>
    /// Finds the clicked item's TracePathItem in the combo box by reference and selects that index,
    /// then resets the view to the full range. The Tag must be one of the combo's items, since the
    /// loop otherwise ends at the item count.
    /// </summary>
    private void ContextMenu_Series_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem ctrl = sender as ToolStripMenuItem;

      UpdateSeriesPickerSelection(ctrl);

      ToolStripComboBox seriesPicker = trace.ToolbarComboBox;
      int index = 0;
      foreach (TracePathItem x in seriesPicker.Items)
      {
        if (ReferenceEquals(x, ctrl.Tag))
        {
          // set selection
          break;
        }
        index++;
      }
      seriesPicker.SelectedIndex = index;

      btn_Reset_Click(null, null);
    }

    /// <summary>
    /// Unchecks every submenu entry and checks the clicked one; every entry must be a
    /// ToolStripMenuItem for the foreach cast, and the parent item's Tag keeps the chosen
    /// TracePathItem until Refresh clears it.
    /// </summary>
    private void UpdateSeriesPickerSelection(ToolStripMenuItem ctrl)
    {
      // uncheck all items
      foreach (ToolStripMenuItem item in ctxMenuItem_Series.DropDownItems)
      {
        item.Checked = false;
      }

      // check the new selection
      if (ctrl != null)
      {
        ctrl.Checked = true;
        ctxMenuItem_Series.Tag = ctrl.Tag;
      }
    }

    private void item_ShowParentFunction_Click(object sender, EventArgs e)
    {
      // Flips the check state that IsVisible reports, then redraws.
      item_ShowParentFunction.Checked = !item_ShowParentFunction.Checked;
      Clear();
    }

    protected override void Dispose(bool disposing)
    {
      // Only the designer's component container is disposed here.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: a horizontal main split whose upper half is a fixed split with the 25-pixel
    /// axis strip above the row panel and whose lower half holds the whole-trace panel, a toolbar
    /// of tool buttons and the threshold combo box, and the context menu shared by every row
    /// viewer; names and texts come from StringTable.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimelineChartControl));
      this.splitContainerMain = new System.Windows.Forms.SplitContainer();
      this.splitContainerTop = new System.Windows.Forms.SplitContainer();
      this.m_uscTimeAxisPanel = new RowPanel();
      this.m_picTimeAxis = new ChartDirector.WinChartViewer();
      this.m_uscScrollPanel = new RowPanel();
      this.ms_uscScrollPanelTop = new RowPanel();
      this.colourControlMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.ctxMenuItem_Series = new System.Windows.Forms.ToolStripMenuItem();
      this.item_Labels = new System.Windows.Forms.ToolStripMenuItem();
      this.item_HideLabels = new System.Windows.Forms.ToolStripMenuItem();
      this.item_ShowLabels = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.item_SeriesEndOffset = new System.Windows.Forms.ToolStripMenuItem();
      this.item_SeriesStartOffset = new System.Windows.Forms.ToolStripMenuItem();
      this.item_RefreshView = new System.Windows.Forms.ToolStripMenuItem();
      this.item_ExportView = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.item_ClearView = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.item_EmphasizeBlockingTime = new System.Windows.Forms.ToolStripMenuItem();
      this.item_ResetView = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.item_Marks = new System.Windows.Forms.ToolStripMenuItem();
      this.item_EditMarks = new System.Windows.Forms.ToolStripMenuItem();
      this.item_RemoveMarks = new System.Windows.Forms.ToolStripMenuItem();
      this.marksSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.item_ClearMarks = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.item_ExportChart = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.btn_SelectPointer = new System.Windows.Forms.ToolStripButton();
      this.btn_Zoomin = new System.Windows.Forms.ToolStripButton();
      this.btn_EmphasizeBlockingTime = new System.Windows.Forms.ToolStripButton();
      this.btn_Zoomer = new System.Windows.Forms.ToolStripButton();
      this.btn_Cursor = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.btn_SaveChart = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.btn_ShowCursorline = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.lbl_Threshold = new System.Windows.Forms.ToolStripLabel();
      this.btn_ImportMd = new System.Windows.Forms.ToolStripComboBox();
      this.item_ShowParentFunction = new System.Windows.Forms.ToolStripMenuItem();
      this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.splitContainerMain.Panel1.SuspendLayout();
      this.splitContainerMain.Panel2.SuspendLayout();
      this.splitContainerMain.SuspendLayout();
      this.splitContainerTop.Panel1.SuspendLayout();
      this.splitContainerTop.Panel2.SuspendLayout();
      this.splitContainerTop.SuspendLayout();
      this.m_uscTimeAxisPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_picTimeAxis)).BeginInit();
      this.colourControlMenu.SuspendLayout();
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainerMain
      // 
      this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
      this.splitContainerMain.Name = StringTable.ReadString(1507);
      this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainerMain.Panel1.Controls.Add(this.splitContainerTop);
      this.splitContainerMain.Panel2.Controls.Add(this.ms_uscScrollPanelTop);
      this.splitContainerMain.Panel2MinSize = 100;
      this.splitContainerMain.Size = new System.Drawing.Size(919, 512);
      this.splitContainerMain.SplitterDistance = 381;
      this.splitContainerMain.TabIndex = 0;
      // 
      // splitContainerTop
      // 
      this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerTop.IsSplitterFixed = true;
      this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
      this.splitContainerTop.Name = StringTable.ReadString(1538);
      this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainerTop.Panel1.Controls.Add(this.m_uscTimeAxisPanel);
      this.splitContainerTop.Panel2.Controls.Add(this.m_uscScrollPanel);
      this.splitContainerTop.Size = new System.Drawing.Size(917, 379);
      this.splitContainerTop.SplitterDistance = 25;
      this.splitContainerTop.TabIndex = 0;
      // 
      // m_uscTimeAxisPanel
      // 
      this.m_uscTimeAxisPanel.Controls.Add(this.m_picTimeAxis);
      this.m_uscTimeAxisPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_uscTimeAxisPanel.Location = new System.Drawing.Point(0, 0);
      this.m_uscTimeAxisPanel.Name = StringTable.ReadString(1569);
      this.m_uscTimeAxisPanel.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
      this.m_uscTimeAxisPanel.RowHeight = 50;
      this.m_uscTimeAxisPanel.Size = new System.Drawing.Size(917, 25);
      this.m_uscTimeAxisPanel.TabIndex = 1;
      // 
      // m_picTimeAxis
      // 
      this.m_picTimeAxis.Location = new System.Drawing.Point(75, 0);
      this.m_picTimeAxis.Name = StringTable.ReadString(1622);
      this.m_picTimeAxis.Size = new System.Drawing.Size(701, 25);
      this.m_picTimeAxis.TabIndex = 0;
      this.m_picTimeAxis.TabStop = false;
      // 
      // m_uscScrollPanel
      // 
      this.m_uscScrollPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.m_uscScrollPanel.Location = new System.Drawing.Point(0, 0);
      this.m_uscScrollPanel.Name = StringTable.ReadString(1655);
      this.m_uscScrollPanel.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
      this.m_uscScrollPanel.RowHeight = 50;
      this.m_uscScrollPanel.Size = new System.Drawing.Size(914, 348);
      this.m_uscScrollPanel.TabIndex = 0;
      // 
      // ms_uscScrollPanelTop
      // 
      this.ms_uscScrollPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ms_uscScrollPanelTop.Location = new System.Drawing.Point(0, 0);
      this.ms_uscScrollPanelTop.Name = StringTable.ReadString(1712);
      this.ms_uscScrollPanelTop.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
      this.ms_uscScrollPanelTop.RowHeight = 50;
      this.ms_uscScrollPanelTop.Size = new System.Drawing.Size(917, 125);
      this.ms_uscScrollPanelTop.TabIndex = 0;
      // 
      // colourControlMenu
      // 
      this.colourControlMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ctxMenuItem_Series,
        this.item_Labels,
        this.menuSeparator1,
        this.item_ShowParentFunction,
        this.menuSeparator2,
        this.item_SeriesEndOffset,
        this.item_SeriesStartOffset,
        this.item_RefreshView,
        this.item_ExportView,
        this.menuSeparator3,
        this.item_ClearView,
        this.menuSeparator4,
        this.item_EmphasizeBlockingTime,
        this.item_ResetView,
        this.menuSeparator5,
        this.item_Marks,
        this.menuSeparator6,
        this.item_ExportChart});
      this.colourControlMenu.Name = StringTable.ReadString(1767);
      this.colourControlMenu.Size = new System.Drawing.Size(191, 326);
      // 
      // ctxMenuItem_Series
      // 
      this.ctxMenuItem_Series.Name = StringTable.ReadString(1802);
      this.ctxMenuItem_Series.Size = new System.Drawing.Size(190, 22);
      this.ctxMenuItem_Series.Text = StringTable.ReadString(1869);
      // 
      // item_Labels
      // 
      this.item_Labels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.item_HideLabels,
        this.item_ShowLabels});
      this.item_Labels.Name = StringTable.ReadString(1880);
      this.item_Labels.Size = new System.Drawing.Size(190, 22);
      this.item_Labels.Text = StringTable.ReadString(1933);
      // 
      // item_HideLabels
      // 
      this.item_HideLabels.Name = StringTable.ReadString(1954);
      this.item_HideLabels.Size = new System.Drawing.Size(125, 22);
      this.item_HideLabels.Text = StringTable.ReadString(2001);
      this.item_HideLabels.Click += new System.EventHandler(this.item_HideLabels_Click);
      // 
      // item_ShowLabels
      // 
      this.item_ShowLabels.Checked = true;
      this.item_ShowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
      this.item_ShowLabels.Name = StringTable.ReadString(2014);
      this.item_ShowLabels.Size = new System.Drawing.Size(125, 22);
      this.item_ShowLabels.Text = StringTable.ReadString(2065);
      this.item_ShowLabels.Click += new System.EventHandler(this.item_ShowLabels_Click);
      // 
      // menuSeparator1
      // 
      this.menuSeparator1.Name = StringTable.ReadString(2082);
      this.menuSeparator1.Size = new System.Drawing.Size(187, 6);
      // 
      // item_SeriesEndOffset
      // 
      this.item_SeriesEndOffset.Name = StringTable.ReadString(2119);
      this.item_SeriesEndOffset.Size = new System.Drawing.Size(190, 22);
      this.item_SeriesEndOffset.Text = StringTable.ReadString(2170);
      this.item_SeriesEndOffset.Click += new System.EventHandler(this.item_SeriesEndOffset_Click);
      // 
      // item_SeriesStartOffset
      // 
      this.item_SeriesStartOffset.Name = StringTable.ReadString(2199);
      this.item_SeriesStartOffset.Size = new System.Drawing.Size(190, 22);
      this.item_SeriesStartOffset.Text = StringTable.ReadString(2250);
      this.item_SeriesStartOffset.Click += new System.EventHandler(this.item_SeriesStartOffset_Click);
      // 
      // item_RefreshView
      // 
      this.item_RefreshView.Name = StringTable.ReadString(2279);
      this.item_RefreshView.Size = new System.Drawing.Size(190, 22);
      this.item_RefreshView.Text = StringTable.ReadString(2346);
      this.item_RefreshView.Click += new System.EventHandler(this.item_RefreshView_Click);
      // 
      // item_ExportView
      // 
      this.item_ExportView.Name = StringTable.ReadString(2389);
      this.item_ExportView.Size = new System.Drawing.Size(190, 22);
      this.item_ExportView.Text = StringTable.ReadString(2450);
      this.item_ExportView.Click += new System.EventHandler(this.item_ExportView_Click);
      // 
      // menuSeparator3
      // 
      this.menuSeparator3.Name = StringTable.ReadString(2475);
      this.menuSeparator3.Size = new System.Drawing.Size(187, 6);
      // 
      // item_ClearView
      // 
      this.item_ClearView.Name = StringTable.ReadString(2514);
      this.item_ClearView.Size = new System.Drawing.Size(190, 22);
      this.item_ClearView.Text = StringTable.ReadString(2585);
      this.item_ClearView.Click += new System.EventHandler(this.item_ClearView_Click);
      // 
      // menuSeparator4
      // 
      this.menuSeparator4.Name = StringTable.ReadString(2632);
      this.menuSeparator4.Size = new System.Drawing.Size(187, 6);
      // 
      // item_EmphasizeBlockingTime
      // 
      this.item_EmphasizeBlockingTime.Name = StringTable.ReadString(2669);
      this.item_EmphasizeBlockingTime.Size = new System.Drawing.Size(190, 22);
      this.item_EmphasizeBlockingTime.Text = StringTable.ReadString(2738);
      this.item_EmphasizeBlockingTime.Click += new System.EventHandler(this.btn_EmphasizeBlockingTime_Click);
      // 
      // item_ResetView
      // 
      this.item_ResetView.Name = StringTable.ReadString(2781);
      this.item_ResetView.Size = new System.Drawing.Size(190, 22);
      this.item_ResetView.Text = StringTable.ReadString(2836);
      this.item_ResetView.Click += new System.EventHandler(this.btn_Reset_Click);
      // 
      // menuSeparator5
      // 
      this.menuSeparator5.Name = StringTable.ReadString(2857);
      this.menuSeparator5.Size = new System.Drawing.Size(187, 6);
      // 
      // item_Marks
      // 
      this.item_Marks.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.item_EditMarks,
        this.item_RemoveMarks,
        this.marksSeparator,
        this.item_ClearMarks});
      this.item_Marks.Name = StringTable.ReadString(2896);
      this.item_Marks.Size = new System.Drawing.Size(190, 22);
      this.item_Marks.Text = StringTable.ReadString(2949);
      // 
      // item_EditMarks
      // 
      this.item_EditMarks.Name = StringTable.ReadString(2978);
      this.item_EditMarks.Size = new System.Drawing.Size(153, 22);
      this.item_EditMarks.Text = StringTable.ReadString(3039);
      this.item_EditMarks.Click += new System.EventHandler(this.item_EditMarks_Click);
      // 
      // item_RemoveMarks
      // 
      this.item_RemoveMarks.Name = StringTable.ReadString(3058);
      this.item_RemoveMarks.Size = new System.Drawing.Size(153, 22);
      this.item_RemoveMarks.Text = StringTable.ReadString(3115);
      this.item_RemoveMarks.Click += new System.EventHandler(this.item_RemoveMarks_Click);
      // 
      // marksSeparator
      // 
      this.marksSeparator.Name = StringTable.ReadString(3138);
      this.marksSeparator.Size = new System.Drawing.Size(150, 6);
      // 
      // item_ClearMarks
      // 
      this.item_ClearMarks.Name = StringTable.ReadString(3177);
      this.item_ClearMarks.Size = new System.Drawing.Size(153, 22);
      this.item_ClearMarks.Text = StringTable.ReadString(3240);
      this.item_ClearMarks.Click += new System.EventHandler(this.item_ClearMarks_Click);
      // 
      // menuSeparator6
      // 
      this.menuSeparator6.Name = StringTable.ReadString(3271);
      this.menuSeparator6.Size = new System.Drawing.Size(187, 6);
      // 
      // item_ExportChart
      // 
      this.item_ExportChart.Name = StringTable.ReadString(3312);
      this.item_ExportChart.Size = new System.Drawing.Size(190, 22);
      this.item_ExportChart.Text = StringTable.ReadString(3367);
      this.item_ExportChart.Click += new System.EventHandler(this.itemExportChart_Click);
      // 
      // toolStripContainer
      // 
      this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainerMain);
      this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(919, 512);
      this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer.Name = StringTable.ReadString(3388);
      this.toolStripContainer.Size = new System.Drawing.Size(919, 537);
      this.toolStripContainer.TabIndex = 0;
      this.toolStripContainer.Text = StringTable.ReadString(3388);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
      // 
      // toolStrip
      // 
      this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.btn_SelectPointer,
        this.btn_Zoomin,
        this.btn_EmphasizeBlockingTime,
        this.btn_Zoomer,
        this.btn_Cursor,
        this.toolStripSeparator1,
        this.btn_SaveChart,
        this.toolStripSeparator2,
        this.btn_ShowCursorline,
        this.toolStripSeparator3,
        this.lbl_Threshold,
        this.btn_ImportMd});
      this.toolStrip.Location = new System.Drawing.Point(3, 0);
      this.toolStrip.Name = StringTable.ReadString(3427);
      this.toolStrip.Size = new System.Drawing.Size(395, 25);
      this.toolStrip.TabIndex = 0;
      // 
      // btn_SelectPointer
      // 
      this.btn_SelectPointer.Checked = true;
      this.btn_SelectPointer.CheckState = System.Windows.Forms.CheckState.Checked;
      this.btn_SelectPointer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btn_SelectPointer.Image = Icons.pointer;
      this.btn_SelectPointer.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_SelectPointer.Name = StringTable.ReadString(3448);
      this.btn_SelectPointer.Size = new System.Drawing.Size(23, 22);
      this.btn_SelectPointer.Text = StringTable.ReadString(3469);
      this.btn_SelectPointer.Click += new System.EventHandler(this.btn_PickZoom_Click);
      // 
      // btn_Zoomin
      // 
      this.btn_Zoomin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btn_Zoomin.Image = Icons.RTA_4_6_Zoomin;
      this.btn_Zoomin.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_Zoomin.Name = StringTable.ReadString(3484);
      this.btn_Zoomin.Size = new System.Drawing.Size(23, 22);
      this.btn_Zoomin.Text = StringTable.ReadString(3503);
      this.btn_Zoomin.Click += new System.EventHandler(this.btn_Zoomin_Click);
      // 
      // btn_EmphasizeBlockingTime
      // 
      this.btn_EmphasizeBlockingTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btn_EmphasizeBlockingTime.Enabled = false;
      this.btn_EmphasizeBlockingTime.Image = (System.Drawing.Image)resources.GetObject(StringTable.ReadString(3518));
      this.btn_EmphasizeBlockingTime.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_EmphasizeBlockingTime.Name = StringTable.ReadString(3593);
      this.btn_EmphasizeBlockingTime.Size = new System.Drawing.Size(23, 22);
      this.btn_EmphasizeBlockingTime.Text = StringTable.ReadString(3656);
      this.btn_EmphasizeBlockingTime.Click += new System.EventHandler(this.btn_EmphasizeBlockingTime_Click);
      // 
      // btn_Zoomer
      // 
      this.btn_Zoomer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btn_Zoomer.Image = Icons.RTA_4_6_Zoomout;
      this.btn_Zoomer.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_Zoomer.Name = StringTable.ReadString(3705);
      this.btn_Zoomer.Size = new System.Drawing.Size(23, 22);
      this.btn_Zoomer.Text = StringTable.ReadString(3726);
      this.btn_Zoomer.Click += new System.EventHandler(this.btn_Zoomer_Click);
      // 
      // btn_Cursor
      // 
      this.btn_Cursor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btn_Cursor.Image = (System.Drawing.Image)resources.GetObject(StringTable.ReadString(3743));
      this.btn_Cursor.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_Cursor.Name = StringTable.ReadString(3802);
      this.btn_Cursor.Size = new System.Drawing.Size(23, 22);
      this.btn_Cursor.Text = StringTable.ReadString(3849);
      this.btn_Cursor.ToolTipText = StringTable.ReadString(3864);
      this.btn_Cursor.Click += new System.EventHandler(this.btn_Ruler_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = StringTable.ReadString(3913);
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // btn_SaveChart
      // 
      this.btn_SaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btn_SaveChart.Image = Icons.SaveToDisk;
      this.btn_SaveChart.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_SaveChart.Name = StringTable.ReadString(3952);
      this.btn_SaveChart.Size = new System.Drawing.Size(23, 22);
      this.btn_SaveChart.Text = StringTable.ReadString(3979);
      this.btn_SaveChart.Click += new System.EventHandler(this.btn_SaveChart_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = StringTable.ReadString(4004);
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // btn_ShowCursorline
      // 
      this.btn_ShowCursorline.CheckOnClick = true;
      this.btn_ShowCursorline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.btn_ShowCursorline.Image = (System.Drawing.Image)resources.GetObject(StringTable.ReadString(4043));
      this.btn_ShowCursorline.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.btn_ShowCursorline.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
      this.btn_ShowCursorline.Name = StringTable.ReadString(4110);
      this.btn_ShowCursorline.Size = new System.Drawing.Size(96, 22);
      this.btn_ShowCursorline.Text = StringTable.ReadString(4165);
      this.btn_ShowCursorline.Click += new System.EventHandler(this.btn_ShowCursorline_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = StringTable.ReadString(4194);
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // lbl_Threshold
      // 
      this.lbl_Threshold.Name = StringTable.ReadString(4233);
      this.lbl_Threshold.Size = new System.Drawing.Size(55, 22);
      this.lbl_Threshold.Text = StringTable.ReadString(4266);
      // 
      // btn_ImportMd
      // 
      this.btn_ImportMd.Items.AddRange(new object[] {
        StringTable.ReadString(4285),
        StringTable.ReadString(4288),
        StringTable.ReadString(4295),
        StringTable.ReadString(4302),
        StringTable.ReadString(4311)});
      this.btn_ImportMd.Name = StringTable.ReadString(4320);
      this.btn_ImportMd.Size = new System.Drawing.Size(75, 25);
      // 
      // item_ShowParentFunction
      // 
      this.item_ShowParentFunction.Checked = true;
      this.item_ShowParentFunction.CheckState = System.Windows.Forms.CheckState.Checked;
      this.item_ShowParentFunction.Name = StringTable.ReadString(4363);
      this.item_ShowParentFunction.Size = new System.Drawing.Size(190, 22);
      this.item_ShowParentFunction.Text = StringTable.ReadString(4422);
      this.item_ShowParentFunction.Click += new System.EventHandler(this.item_ShowParentFunction_Click);
      // 
      // menuSeparator2
      // 
      this.menuSeparator2.Name = StringTable.ReadString(4449);
      this.menuSeparator2.Size = new System.Drawing.Size(187, 6);
      // 
      // TimelineChartControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.toolStripContainer);
      this.Name = StringTable.ReadString(4486);
      this.Size = new System.Drawing.Size(919, 537);
      this.splitContainerMain.Panel1.ResumeLayout(false);
      this.splitContainerMain.Panel2.ResumeLayout(false);
      this.splitContainerMain.ResumeLayout(false);
      this.splitContainerTop.Panel1.ResumeLayout(false);
      this.splitContainerTop.Panel2.ResumeLayout(false);
      this.splitContainerTop.ResumeLayout(false);
      this.m_uscTimeAxisPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_picTimeAxis)).EndInit();
      this.colourControlMenu.ResumeLayout(false);
      this.toolStripContainer.ContentPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.PerformLayout();
      this.toolStripContainer.ResumeLayout(false);
      this.toolStripContainer.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Selecting the item shows the control and deselecting hides it, and while hidden
    /// ViewPort_Changed ignores view-port events.
    /// </summary>
    bool ITimelineItem.IsSelected
    {
      get => this.Visible;
      set => this.Visible = value;
    }
  }
}
