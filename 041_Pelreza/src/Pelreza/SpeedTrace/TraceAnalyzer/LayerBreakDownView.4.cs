/*
 * Provides the interaction logic for a docked layer breakdown chart: toolbar mode buttons, chart
 * clicks, debounced resizing, splitter toggling and viewport changes. The viewer's viewport is
 * kept as fractions of the full axis, where ViewPortLeft and ViewPortWidth run from 0 to 1.
 * chartScale turns those fractions into axis values and back. Viewport changes flow through
 * UpdateControls, which decides whether to reload the layer (RefreshLayer → UpdateLayerDetails),
 * redraw the chart or queue a background redraw. The selected time and the selected stack offsets
 * live on CurrentProfilerInfo, so every view that reads that object sees them.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;
  using WeifenLuo.WinFormsUI.Docking;
  using ChartDirector;
  using Pelreza.Controls;
  using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.LayerBreakDown;

  using Pelreza.SpeedTrace.UserMarks;
  using Pelreza.SpeedTrace.Analysis;
  using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
  using Pelreza.SpeedTrace.Communicator;
  using TraceViewer;
  using Thread = System.Threading.Thread;

  public partial class LayerBreakDownView : DockContent, IClearable, ITraceView, ISegmentInfo
  {
    void OnLinkClicked(object sender, EventArgs e)
    {
      OnLinkLabelLinkClicked(sender, null);
    }

    void OnLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
    }

    /// <summary>
    /// With a null sender the splitter is restored to the distance saved in layerIndex and
    /// unlocked; any other sender saves the current distance first, then snaps to the shared
    /// detail-view distance and locks it, so the two branches must alternate for the saved value to
    /// be meaningful.
    /// </summary>
    void ToggleSplitterFixed(object sender, EventArgs e)
    {
      if (sender == null)
      {
        mainSplitContainer.SplitterDistance = layerIndex;
        mainSplitContainer.IsSplitterFixed = false;
      }
      else
      {
        layerIndex = mainSplitContainer.SplitterDistance;
        mainSplitContainer.SplitterDistance = SummaryView.DetailViewSplitContainerDistance;
        mainSplitContainer.IsSplitterFixed = true;
      }
    }

    /// <summary>
    /// Processes mouse clicks on the chart. In select mode a left click selects the time position
    /// under the mouse.
    /// </summary>
    /// <param name="sender">The chart.</param>
    /// <param name="e">Mouse event arguments.</param>
    void OnChartMouseClick(object sender, MouseEventArgs e)
    {
      // Time selection only happens while zoomInButton is checked; clicks left of the plot area
      // are ignored.
      if ((MouseButtons.Left == e.Button) && zoomInButton.Checked)
      {
        int mouseX = chartViewer.PlotAreaMouseX - plotArea.Left;
        if (mouseX < 0)
          return;
        XYChart chartDirectorXyChart = chartViewer.Chart as XYChart;

        //convert x-cord to double 
        double linux_x =
            chartDirectorXyChart.xAxis().getMinValue() +
            (double)mouseX / (double)plotArea.Width *
            (chartDirectorXyChart.xAxis().getMaxValue() - chartDirectorXyChart.xAxis().getMinValue());
        SelectedTime = linux_x;
        if (DataPoints.Count != 0)
        {
          // Earlier stack selections are dropped because they belong to the previous time
          // position.
          DataPoints.Clear();
        }
        try
        {

          // The fractional part of the time is truncated for the docked view, while the scale
          // factor receives the full double.
          SelectTimePosition((long)linux_x);
          MainForm.Instance.SetScaleFactor(linux_x);

        }
        catch { }
      }
    }

    void SelectTimePosition(long position)
    {
      MainForm.Instance.ShowDockedView(position, CurrentProfilerInfo);
      RefreshVisibleData(chartViewer);
    }

    /// <summary>
    /// Each call disposes the pending timer and starts a fresh 500 ms one, so a burst of resize
    /// events produces a single layout pass 500 ms after the last event.
    /// </summary>
    void StartResizeTimer(object sender, EventArgs e)
    {
      System.Windows.Forms.Timer oldTimer = resizeTimer;
      if (oldTimer != null)
        oldTimer.Dispose();
      resizeTimer = new System.Windows.Forms.Timer { Interval = 500 };
      resizeTimer.Start();
      resizeTimer.Tick += new EventHandler(OnResizeTimerTick);
    }

    /// <summary>
    /// Lays out the chart once the resize timer has elapsed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void OnResizeTimerTick(object sender, EventArgs e)
    {
      // The timer is unhooked, stopped and disposed so that each StartResizeTimer call lays out at
      // most once.
      resizeTimer.Tick -= new EventHandler(OnResizeTimerTick);
      resizeTimer.Stop();
      resizeTimer.Dispose();

      // Layout is skipped while the form is at its minimum size or has zero width.
      if (Size.Equals(MinimumSize))
        return;

      if (Size.Width == 0)
        return;

      chartHost.SuspendLayout();
      chartViewPort.SuspendLayout();
      chartViewer.SuspendLayout();

      // The detail viewport is only shown when the host is taller than 220 pixels. For example,
      // with a host height of 300 and a viewport height of 60, the viewport top becomes 300 - 2 -
      // 60 = 238 and the chart height becomes 300 - 60 - 10 = 230.
      bool createDetailView = (chartHost.Height > 220);
      chartViewPort.Visible = createDetailView;

      int nDetailsViewHeight = createDetailView ? chartViewPort.Height : 0;
      chartViewPort.Top = chartHost.Height - 2 - nDetailsViewHeight;
      chartViewPort.Left = chartHost.Left;
      chartViewPort.Width = chartHost.Width;
      if (!(this.chartViewer.Width == this.chartHost.Width))
        this.chartViewer.Width = this.chartHost.Width;

      int chartHeigth = chartHost.Height - nDetailsViewHeight - 10;
      if (!(this.chartViewer.Height == chartHeigth))
        this.chartViewer.Height = chartHeigth;

      // The chart width never drops below 200. The plot height is the viewer height minus 110, so
      // the earlier viewer height of 230 gives 120, which is not above 180 and leaves isDataLoaded
      // false.
      chartWidth = Math.Max(200, chartHost.Right - 80 - 10);
      chartHeight = chartViewer.Height - 110;

      if (chartHeight > 180)
        isDataLoaded = true;
      else
        isDataLoaded = false;

      RefreshChart(null, null);

      chartViewPort.ResumeLayout();
      chartViewer.ResumeLayout();
      chartHost.ResumeLayout();
    }

    /// <summary>
    /// Drops cached values and returns the viewport to the full range (left 0, width 1) before
    /// redrawing both the main chart and the breakdown viewport.
    /// </summary>
    void ResetChartView(bool createDetailView)
    {
      valueCache.Clear();
      chartViewer.ViewPortLeft = 0d;
      chartViewer.ViewPortWidth = 1d;
      chartViewer.updateViewPort(true, true);
      RefreshChart();
      RefreshVisibleData(chartViewer);
      DrawBreakdownChart(chartViewPort, chartViewer);
      if (createDetailView)
        StartResizeTimer(null, null);
      if (chartViewer.ViewPortWidth != 1.0d)
        chartViewer.ViewPortWidth = 1.0d;
    }

    /// <summary>
    /// Reports the trace's clock speed when a trace output is selected, and otherwise falls back to
    /// a fixed constant.
    /// </summary>
    public long SampleCount
    {
      get
      {
        if (SelectedTraceOutput != null)
        {
          return SelectedTraceOutput.TraceItems.ClockSpeed;
        }
        else
          return 2666000000;
      }
    }

    /// <summary>
    /// The three mode handlers each check exactly one of zoomInButton, zoomOutButton and
    /// resetButton and clear autoScaleButton before applying the matching mouse usage.
    /// </summary>
    void OnSelectModeClicked(object sender, EventArgs e)
    {
      zoomInButton.Checked = true;
      zoomOutButton.Checked = false;
      resetButton.Checked = false;
      autoScaleButton.Checked = false;
      try
      {
        ApplyMouseUsage();
      }
      catch { }
    }

    /// <summary>
    /// The mapping follows the checked button: resetButton gives ZoomOut, zoomInButton gives
    /// ScrollOnDrag, and zoomOutButton gives horizontal ZoomIn.
    /// </summary>
    void ApplyMouseUsage()
    {
      if (resetButton.Checked)
        chartViewer.MouseUsage = WinChartMouseUsage.ZoomOut;
      if (zoomInButton.Checked)
        chartViewer.MouseUsage = WinChartMouseUsage.ScrollOnDrag;
      if (zoomOutButton.Checked)
      {
        chartViewer.MouseUsage = WinChartMouseUsage.ZoomIn;
        chartViewer.ZoomDirection = WinChartDirection.Horizontal;
        chartViewer.ScrollDirection = WinChartDirection.Horizontal;
      }
    }

    void OnZoomModeClicked(object sender, EventArgs e)
    {
      zoomInButton.Checked = false;
      zoomOutButton.Checked = true;
      resetButton.Checked = false;
      autoScaleButton.Checked = false;
      try
      {
        ApplyMouseUsage();
      }
      catch { }
    }

    private void OnScrollModeClicked(object sender, EventArgs e)
    {
      zoomInButton.Checked = false;
      zoomOutButton.Checked = false;
      resetButton.Checked = true;
      autoScaleButton.Checked = false;
      try
      {
        ApplyMouseUsage();
      }
      catch { }
    }

    void OnResetViewClicked(object sender, EventArgs e)
    {
      try
      {
        QueueBackgroundUpdate(chartViewer);
      }
      catch { }
    }

    private void OnHotSpotClick(object sender, WinHotSpotEventArgs e)
    {
      try
      {
        if ((WinChartMouseUsage.ZoomIn != chartViewer.MouseUsage) &&
            (WinChartMouseUsage.ZoomOut != chartViewer.MouseUsage))
          return;
      }
      catch { }
    }

    private double SelectedTime
    {
      get
      {
        return this.CurrentProfilerInfo.RelativeOffsetInMicroSeconds;
      }
      set
      {
        this.CurrentProfilerInfo.RelativeOffsetInMicroSeconds = value;
      }
    }

    private System.Collections.Generic.List<double> DataPoints
    {
      get
      {
        return this.CurrentProfilerInfo.SelectedStackViewerOffsets;
      }
      set
      {
        this.CurrentProfilerInfo.SelectedStackViewerOffsets = value;
      }
    }

    /// <summary>
    /// Is called when the ViewPort has changed, for example, by scrolling or
    /// zooming
    /// </summary>
    void OnViewPortChanged(object sender, WinViewPortEventArgs e)
    {
      // The auto-scale state is passed as createOwnViewPortState, so with auto-scale on,
      // UpdateControls takes its own-viewport path instead of reloading the layer.
      UpdateControls(e.NeedUpdateChart, e.NeedUpdateImageMap, true, autoScaleButton.Checked, false);
    }
    internal void ShowLayer(string updatedFullPath, double left, double end, bool forceRealRange)
    {
      bool allTheWay = false;
      // Switching to a different layer resets the offset, finds the menu entry whose TracePathItem
      // matches the path, and resets the filter baseline; if no entry matches, the method stops
      // after clearing the menu tag.
      if (LayerName != updatedFullPath)
      {
        allTheWay = true;
        currentLayerOffset = 0;
         
        CleanUp(false);
        

        TracePathItem relatedMDFileReference = null;

        for(int index = 0; index < layerSelectMenu.DropDownItems.Count;index++)
        {
          ToolStripItem menu = layerSelectMenu.DropDownItems[index] ;
          var reference = menu?.Tag as TracePathItem;
          if(reference != null && reference.FullPath == updatedFullPath)
          {
            relatedMDFileReference = reference; 
            SelectTraceMenuItem(menu as ToolStripMenuItem);
            break;
          }
        }

        layerSelectMenu.Tag = relatedMDFileReference;
        if (null == relatedMDFileReference)
        {
          return;
        }

        ProfileFilterRegistry.ResetBaseLine(chartModel.SidebarEntity());
      }
      // The requested left and end are turned into viewport fractions. With a scale of 100, left
      // 50 gives 0.5 and end 150 gives 1.5, which is clamped to 1; a left above 1 is clamped to
      // 0.99.
      chartScale = PixelsPerUnit;
      double winChartViewPortLeft = left / (chartScale);
      if (winChartViewPortLeft > 1)
      {
        winChartViewPortLeft = 0.99;
      }
      double winChartViewPortTotalPlotWidth = end / (chartScale);
      if (winChartViewPortTotalPlotWidth > 1)
      {
        winChartViewPortTotalPlotWidth = 1;
      }
      if (allTheWay)
      {
        winChartViewPortLeft = 0;
        winChartViewPortTotalPlotWidth = 1;
      }

      // If the viewport already matches and the layer did not change, nothing happens unless
      // forceRealRange is set. With forceRealRange set, the current viewport is kept as it is.
      if ((chartViewer.ViewPortLeft == winChartViewPortLeft) && (chartViewer.ViewPortWidth == winChartViewPortTotalPlotWidth) &&
          (!allTheWay))
      {
        if (!forceRealRange)
          return;
      }
      if (!forceRealRange)
      {
        chartViewer.ViewPortLeft = winChartViewPortLeft;
        chartViewer.ViewPortWidth = winChartViewPortTotalPlotWidth;
      }

      UpdateControls(true, true, false, forceRealRange, allTheWay);
      // The handler is detached while updateViewPort runs, so the view-port event it raises does
      // not call UpdateControls a second time.
      chartViewer.ViewPortChanged -= new WinViewPortEventHandler(OnViewPortChanged);
      chartViewer.updateViewPort(true, true);
      chartViewer.ViewPortChanged += new WinViewPortEventHandler(OnViewPortChanged);
    }

    void UpdateControls(bool updateChart, bool updateImage, bool clearViewPortState, bool createOwnViewPortState, bool dataSetChanged = false)
    {
      // Resetting the view is only offered while zoomed, meaning the viewport width is below 1.
      resetViewButton.Enabled = (chartViewer.ViewPortWidth < 1);
      resetViewMenuItem.Enabled = (chartViewer.ViewPortWidth < 1);

      try
      {
        isUpdating = false;

        double start = (this.chartViewer.ViewPortLeft * chartScale);
        double width = (this.chartViewer.ViewPortWidth * chartScale);
        double currentRequestedViewPortLeft;
        double currentRequestedViewPortWidth;
        if (createOwnViewPortState)
        {
          if (!clearViewPortState)
          {
            if (updateChart)
            {
              UpdateChart();
            }
            if (updateImage)
              RefreshChart2();
            return;
          }

          // The viewport is set to rangeStart and rangeEnd before the width checks, so it changes
          // even when the method returns early. Math.Round rounds halves to even, so any previous
          // width above 0.25 returns here (0.4 → round(0.8) = 1; 0.9 → round(0.9) = 1), and only
          // widths up to 0.25 go on to record a zoom entry.
          double widthNew = chartViewer.ViewPortWidth;
          chartViewer.ViewPortLeft = rangeStart;
          chartViewer.ViewPortWidth = rangeEnd;
          if ((Math.Round(2 * widthNew) == 1))
          {
            return;
          }
          if ((Math.Round(widthNew) == 1))
          {
            return;
          }

          ChartPoint zoomedStates = new ChartPoint { 
                        viewPortLeft = start, 
                        viewPortWidth = width 
                      };
          // The entry is added before the dialog opens and removed again when the dialog is
          // cancelled.
          LayerEntries.Add(zoomedStates);
          if(ShowEditDialog(zoomedStates) == DialogResult.Cancel)
          {
              LayerEntries.Remove(zoomedStates);
              return;  
          }
          NotifyViewChanged(true);
          RefreshVisibleData(chartViewer);
          return;
        }
        if (clearViewPortState)
        {
          NotifyViewChanged(false);
        }

        // The width and left are turned back into axis units and compared against the loaded layer
        // bounds; the layer is reloaded when they differ or when the data set changed.
        maxDurationSeconds = (this.chartViewer.ViewPortWidth * chartScale);
        currentRequestedViewPortWidth = (this.chartViewer.ViewPortWidth * chartScale);
        currentRequestedViewPortLeft = (this.chartViewer.ViewPortLeft * chartScale);

        if (!IsCurrentLayer(currentRequestedViewPortLeft, currentRequestedViewPortLeft + currentRequestedViewPortWidth) || dataSetChanged)
        {
          RefreshLayer(null);
        }

        if (updateChart)
        {
          UpdateChart();
        }
        if (updateImage)
          RefreshChart2();

      }
      catch
      {
      }
      finally
      {
        isUpdating = false;
      }
    }

    bool IsCurrentLayer(double startTime, double endTime)
    {
      // Uses exact double equality, so any change to the start, the end or the offset counts as a
      // different layer.
      return layerBottom == endTime && layerTop == startTime && currentLayerOffset == Position;
    }

    void UpdateChart()
    {
      RefreshVisibleData(chartViewer);
    }

    void RefreshChart2()
    {
      QueueBackgroundUpdate(chartViewer);
    }

    private void RefreshLayer(object sender)
    {
      try
      {
        RefreshChart();
        if (!WaitForHandleCreated())
        {
          return;
        }

        // UpdateLayerDetails touches controls, so it is marshalled to the UI thread when called
        // from another thread, and only once the window handle exists.
        if (this.InvokeRequired)
        {
          base.Invoke(new EventHandler(UpdateLayerDetails));
        }
        else
        {
          UpdateLayerDetails(null, null);
        }
      }
      catch (Exception)
      {
      }
    }

    private void UpdateLayerDetails(object sender, EventArgs e)
    {
      DetailsView.RefreshRows();
      // LayerStartOffset shifts the viewport start into the layer's absolute time before cached
      // metrics are requested, which only happens while isRefreshing is set.
      double viewPortLeft = chartViewer.ViewPortLeft * chartScale + LayerStartOffset;
      double viewPortWidth = chartViewer.ViewPortWidth * chartScale;
      if (isRefreshing)
      {
        MainForm.Instance.GetCachedMetrics(
            LayerName,
            ToClockTicks(viewPortLeft),
            ToClockTicks(viewPortLeft + viewPortWidth));
      }
    }
    long ToClockTicks(double chartXAxisValue)
    {
      // The product is truncated to long before the integer division. For example, 2.5 * 2999 =
      // 7497.5 becomes 7497, and 7497 / 1000 = 7.
      return (long)(chartXAxisValue * CurrentProfilerInfo.TimestampTicks) / 1000;
    }
  }
}
