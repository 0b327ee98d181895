/*
 * Builds the ChartDirector images for the layer breakdown view: a stacked time chart of per-layer
 * values for the visible viewport, plus a small overview strip for the whole trace.
 * RefreshVisibleData fills valueCache from layerSamples with one array per root layer, aligned to
 * the x positions in layerValues. It then slices the arrays to the viewport, thins them when there
 * are more points than pixels, and passes them to DrawTimeChart. DrawTimeChart stacks the series
 * and adds the overlays: CPU and GC zones, labelled zones and time markers. DrawBreakdownChart
 * snapshots layerValues and valueCache on its first call and reuses that snapshot afterwards.
 */
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using Pelreza.SpeedTrace.TraceAnalyzer;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Analysis.TraceData;
using Pelreza.LicenseManager;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class LayerBreakDownView : DockContent, IClearable, ITraceView, ISegmentInfo
    {

        /// <summary>
        /// Shades the x-axis range [start, end] and draws a vertical mark at each edge. Colors keep
        /// only their RGB bits; the alpha byte is masked off with &amp; 0xffffff. Only the start
        /// mark carries the label, turned 90 degrees and aligned right; the end mark has an empty
        /// label and is aligned left.
        /// </summary>
        static void AddZone(XYChart chart,
            double start, double end,
            string label, System.Drawing.Color zoneColor,
            Color markColor)
        {
                 chart.xAxis().addZone(start, 
                     end, zoneColor.ToArgb() & 0xffffff);
 
                 Mark addtimemark1 = chart.xAxis().addMark(start
                     , markColor.ToArgb() & 0xffffff, label);
                 addtimemark1.setLineWidth(1);
                 addtimemark1.setAlignment(Chart.Right);
                 addtimemark1.setFontAngle(90d);
 
                 Mark addtimemark2 = chart.xAxis().addMark(end
                     , markColor.ToArgb() & 0xffffff, "");
                 addtimemark2.setLineWidth(1);
                 addtimemark2.setAlignment(Chart.Left);
                 addtimemark2.setFontAngle(90d);
        }

        /// <summary>
        /// Rebuilds valueCache from layerSamples, cuts out the points covered by the viewer's
        /// viewport, and hands them to DrawTimeChart. Any exception is swallowed, so a failed
        /// refresh leaves the previous image on screen.
        /// </summary>
        void RefreshVisibleData(WinChartViewer viewer)
        {
            try
            {
                var range = PixelsPerUnit;
                // Position is the bucket width used as a divisor when a sample is placed in a
                // slot, so zero stops the refresh here.
                if (Position == 0) { return; }
                int unitIndex = unitComboBox.SelectedIndex;
                var scale = (double)SampleCount/1000;
                double origin = GenerateGridLines(scale);

                 if (layerValues == null) return;

                 // Each root layer gets an array as long as layerValues, keyed by the node's Name.
                 // A second root with the same name replaces the first one's array.
                 valueCache.Clear();
                 foreach (var rootLayerNode in layerSamples)
                 {
                     var tab = new double[layerValues.Length];
                     valueCache[((FunctionNode)rootLayerNode).Name] = tab;
                     foreach (var l1Node in rootLayerNode.Children)
                     {
                        var time = (l1Node as FunctionNode).BlockInfo.StartTime/scale;
                        // Children whose scaled start time falls outside [layerTop, layerBottom]
                        // are skipped and leave their slot at 0.
                        if (time > layerBottom)
                        {
                               continue;
                        } else if (time < layerTop)
                        {
                               continue;
                        }

                       var offset = time - origin;
                       // Slot index is the bucket number counted from the grid origin. For
                       // example, origin 0, Position 5 and time 12 give index 2. A later child
                       // that lands in the same slot overwrites the earlier one.
                       var index = (int)(offset / Position);
                       tab[index] = (l1Node as FunctionNode).TotalTime/scale;
                       // The y value follows the unit combo. Index 0 uses total time divided by
                       // scale, index 1 uses the call count, and index 2 uses scaled time per
                       // call, falling back to total time when there are no calls.
                       if(unitIndex==1)
                        tab[index] = (l1Node as FunctionNode).NumberOfCalls;
                       else if(unitIndex==2)
                        if((l1Node as FunctionNode).NumberOfCalls == 0)
                           tab[index] = (l1Node as FunctionNode).TotalTime/scale;
                        else
                           tab[index] = (l1Node as FunctionNode).TotalTime/scale / (l1Node as FunctionNode).NumberOfCalls;
                     }
                 }

                 // Viewport fractions (0 to 1) are scaled by PixelsPerUnit into the same units as
                 // layerValues.
                 var viewStart = viewer.ViewPortLeft*range;
                 var viewEnd = viewStart + viewer.ViewPortWidth*range;
                 // A miss from BinarySearch returns the complement of the insertion point. The
                 // start steps back one slot and the end takes the insertion slot, so the slice
                 // brackets the viewport. For example, with layerValues [0,10,20,30], viewStart 15
                 // gives startIndex 1 and viewEnd 25 gives endIndex 3, so count is 3. An end past
                 // the array is clamped to the last index.
                 int startIndex = Array.BinarySearch(layerValues, viewStart);
                 if (startIndex < 0)
                     startIndex = ~startIndex - 1;
                 int endIndex = Array.BinarySearch(layerValues, viewEnd);
                 if (endIndex < 0)
                     endIndex = ~endIndex < layerValues.Length ? ~endIndex : layerValues.Length - 1;

                 if (startIndex < 0) startIndex = 0;
                 if (endIndex < 0) endIndex = 0;
                 int count = endIndex - startIndex + 1;

            if (count <= 0)
             return;

            var xData = new double[count];
            
            var visibleData = new Dictionary<string, double[]>();
            if (layerValues.Length != 0)
                 Array.Copy(layerValues, startIndex, xData, 0, count);
                 foreach (var key in valueCache.Keys)
                 {
                     // Keys that IsAllFilter accepts are left out of the chart.
                     if (IsAllFilter(key)) continue;
                     if (valueCache.ContainsKey(key))
                     {
                         var values = valueCache[key];
                         var slice = new double[count];
                         Array.Copy(values, startIndex, slice, 0, count);
                         visibleData[key]=slice;
                     }
                 }


 
                 // When there are at least as many points as plot pixels, ArrayMath groups them.
                 // Each group keeps its first x and the average of each series, so x and y stay
                 // the same length.
                 if (xData.Length >= chartWidth)
                 {
                     var arrayMath = new ArrayMath(xData);
                     var spacing = arrayMath.selectRegularSpacing(xData.Length /
                                    (int)(chartWidth/decimalPlaces));
 
                     xData = arrayMath.aggregate(xData, Chart.AggregateFirst);
                     foreach (var key in valueCache.Keys)
                     {
                         if (IsAllFilter(key)) continue;
                         var values = visibleData[key];
                         values = arrayMath.aggregate(values, Chart.AggregateAvg);
                         visibleData[key] = values;
                     }
                 }
 
                 DrawTimeChart(viewer, viewStart, viewEnd, xData, visibleData);
 
             }
             catch
             {
             }


         }

         /// <summary>
         /// Draws the overview strip into viewPort. The first call copies layerValues into
         /// cachedValues and the valueCache entries into layerCache, and later calls keep drawing
         /// from that copy. The dictionary is new but the arrays are the same objects.
         /// </summary>
         void DrawBreakdownChart(WinViewPortControl viewPort, WinChartViewer viewer)
        {
            if (valueCache?.Count == 0) return;
 
                 if (cachedValues == null)
                 {
                     cachedValues = layerValues;
 
                     layerCache = new Dictionary<string,double[]>();
 
                     foreach(var kv in valueCache)
                     {
                         layerCache[kv.Key]=kv.Value;
                     }
                 }
                 // The image is chartWidth + 80 wide and the plot starts at x = 60, so the strip
                 // lines up horizontally with the plot area that DrawTimeChart uses.
                 XYChart chart = new XYChart(chartWidth + 80, viewPort.Height, 0xf0f0ff, 0, 1);


                 Rectangle plotRect = new Rectangle(60, 0, chartWidth, viewPort.Height);
 
                 chart.setRoundedFrame(Chart.CColor(BackColor)); 
                 chart.setBorder(Chart.CColor(BackColor)); 
                 var gridColor = Color.White.ToArgb()&0xffffff;
                 var area = chart.setPlotArea(plotRect.X,
                     plotRect.Y + 1, plotRect.Width , plotRect.Height - 4,
                     0xffffff, -1, -1, gridColor, gridColor);
 
                 chart.setClipping();
                 chart.xAxis().setColors(Chart.Transparent);
                 chart.yAxis().setColors(Chart.Transparent, Chart.Transparent);
                 ChartDirector.Layer layer = null;
                 if (LayerViewMode == LayerBreakDownView.LayerGroupingMode.Default)
                 {
                     var barLayer = chart.addBarLayer2(1);
                     barLayer.setBarGap(Chart.TouchBar);
                     // With a single x value the one bar is stretched to the whole plot width.
                     if (cachedValues.Length == 1)
                     {
                         barLayer.setBarWidth(chartWidth);
                     }
                     layer = barLayer;
                 }
                else
                     layer = chart.addAreaLayer2(1);

                 

                layer.setXData(cachedValues);
 
                double maximum = 0;
                var xValues = cachedValues;
               ChartDirector.ArrayMath arrayMath = null;
                // The x values are thinned the same way as in RefreshVisibleData. The arrayMath
                // instance is kept so each series is later averaged over the same groups.
                if (xValues.Length >= chartWidth)
                {
                     arrayMath = new ArrayMath(cachedValues);
                     var spacing = arrayMath.selectRegularSpacing(cachedValues.Length /
                               (int)(chartWidth/decimalPlaces));
                     xValues = arrayMath.aggregate(cachedValues, Chart.AggregateFirst);
                     layer.setXData(xValues);
                 }
 
                 //Create a table for count - which will be used for find maximum value

                 var totals = new double[xValues.Length];
                 // Series values are summed per x slot, and the largest sum becomes the y-axis
                 // maximum so stacked layers fit without rescaling.
                 foreach(var key in layerCache.Keys)
                 {
                     if (IsAllFilter(key)) continue;
                     int color = ProfileFilterRegistry.GetLayerColor(key);
                     var values = layerCache[key];
                     var aggregated = values;
                     if (arrayMath != null)
                      aggregated = arrayMath.aggregate(aggregated, Chart.AggregateAvg);
                     var name = key ?? "";
                     var dataSet = layer.addDataSet(aggregated, color, name);
                     dataSet.setDataSymbol(1, 7);
                     for(var i=0;i<aggregated.Length; i++)
                     {
                         var value = aggregated[i];
                         totals[i] += value;
                     }
 
                 }
                 for(int i=0; i<totals.Length;i++)
                 {
                     var total = totals[i];
                     if (total > maximum)
                         maximum = total;
                 }



                 chart.xAxis().setDateScale(0, chartScale);
                 chart.yAxis().setLinearScale(0, maximum, Chart.NoValue);

                 chart.xAxis().setTickDensity(0);
                
                chart.yAxis().setRounding(false,false);
                var chartImage = chart.makeImage();

                // The image is built here, but viewPort.Image is only assigned inside the action
                // passed to TextMatcher.InvokeAction together with viewer.
                Action<object> test = (object data) =>
                {
                    viewPort.Image = chartImage;
                };

                TextMatcher.InvokeAction(viewer,
                    test, Array.Empty<object>());
           
         }
        

         /// <summary>
         /// Draws the main stacked chart for the visible slice, with xData in milliseconds from the
         /// trace start and one series per layer key. It also updates plotArea, chartLayer,
         /// totalDuration and maxTimeValue, which ToPixelX and later calls read.
         /// </summary>
         void DrawTimeChart(WinChartViewer viewer, double startMs, double endMs, double[] xData, Dictionary<string, double[]> seriesData)
        {
            XYChart chart = null;
            // With data loaded, a legend row is placed at the top and the plot starts at y = 55
            // with height chartHeight + 5. Otherwise the plot starts at y = 30 with height
            // chartHeight + 30, so both layouts end at the same bottom edge.
            if (isDataLoaded)
            {
                chart = new XYChart(chartWidth + 80, chartHeight + 108, 0xf0f0ff, 0, 1);

                chart.setRoundedFrame(Chart.CColor(BackColor));
                chart.setBorder(Chart.CColor(BackColor));

                var legendY = 3;
                chart.addLegend(50, legendY
                    , false, StringTable.ReadString(4672), 9).setBackground(Chart.Transparent, Chart.Transparent);
                plotArea = new Rectangle(60, 55, chartWidth, chartHeight + 25 - 20);
                chart.setPlotArea(plotArea.X, plotArea.Y, plotArea.Width,
                 plotArea.Height, 0xffffff, -1,
                 -1, 0xcccccc, 0xcccccc);

                chart.setClipping();

            }
            else
            {
                chart = new XYChart(chartWidth + 80, chartHeight + 108, 0xf0f0ff, 0, 1);

                chart.setRoundedFrame(Chart.CColor(BackColor));
                chart.setBorder(Chart.CColor(BackColor));

                 plotArea = new Rectangle(60, 30, chartWidth, chartHeight - 20 + 50);
                 chart.setPlotArea(plotArea.X, plotArea.Y, plotArea.Width,
                     plotArea.Height, 0xffffff, -1,
                     -1, 0xcccccc, 0xcccccc);

                chart.setClipping();
            }

            chart.yAxis().setWidth(decimalPlaces);
            chart.xAxis().setWidth(decimalPlaces);
            var titleBox = chart.xAxis().setTitle(AppendTimeUnit(StringTable.ReadString(4693)));
            var unitIndex = unitComboBox.SelectedIndex;
            // The y-axis title follows the same unit index that chose the values in
            // RefreshVisibleData.
            switch(unitIndex)
             {
                 case 0:
                      chart.yAxis().setTitle(StringTable.ReadString(54823), StringTable.ReadString(4672), 9); 
                    break;
                  case 1:
                      chart.yAxis().setTitle(StringTable.ReadString(54866), StringTable.ReadString(4672), 9); 
                    break;
                 default:
                      chart.yAxis().setTitle(StringTable.ReadString(54887), StringTable.ReadString(4672), 9); 
                    break;
              }

             var timeScale = GetTimeUnitScale();

             ChartDirector.Layer layer = null;
             var startTime = GetStartTime(SelectedTraceOutput).AddMilliseconds(startMs);
             var endTime = GetStartTime(SelectedTraceOutput).AddMilliseconds(endMs);
            var span = endTime - startTime;

            // Bars are used only in Default mode and when the span is not negative; every other
            // case falls back to a stacked area layer.
            if (LayerViewMode == LayerBreakDownView.LayerGroupingMode.Default && span.TotalSeconds>=0)
            {
                 var barLayer  = chart.addBarLayer2(Chart.Stack);
                 barLayer.setBarGap(Chart.TouchBar);

                 if (layerValues.Length==1)
                 {
                     barLayer.setBarWidth(chartWidth);
                 }

                 layer = barLayer;
             }
             else
             {
             //Add a area chart layer using the given data
                 layer = chart.addAreaLayer2(Chart.Stack);
             }

             chartLayer = layer;
             layer.setLineWidth(1);
 

             //Set the x data for bar chart
             layer.setXData(xData);

            foreach(var key in seriesData.Keys)
             {
                 string name = key;
                 if (IsAllFilter(name)) continue;
                 var color = ProfileFilterRegistry.GetLayerColor(name);
                 var values = seriesData[name];
                 var label = name ?? "";
                 var dataSet = layer.addDataSet(
                     values, color, label);
                 
                 dataSet.setDataSymbol(1, 7);
             }

             // ConfigureValueAxis may return a different end, so endTime is recomputed from it
             // before the time axis is set.
             endMs = ConfigureValueAxis(startMs, endMs, chart);
             startTime = GetStartTime(SelectedTraceOutput).AddMilliseconds(startMs);
              endTime = GetStartTime(SelectedTraceOutput).AddMilliseconds(endMs);

             ConfigureTimeAxis(startTime, endTime, chart);
             // The automatic y scale is taken when zooming horizontally or when totalDuration
             // equals maxTimeValue. layout() fixes the axis, and its min and max are stored as the
             // full y range.
             if (viewer.ZoomDirection == WinChartDirection.Horizontal || totalDuration == maxTimeValue)
             {
                 //set the optimal scales
                 //1. Generate the y-axis scale
                 chart.layout(); //Need to call this to take into account of axis font sizes
                 totalDuration = chart.yAxis().getMinValue();
                 maxTimeValue = chart.yAxis().getMaxValue();
             }
             else
             {
                 // For vertical zoom the viewport is mapped onto the stored y range, with the top
                 // of the viewport at the maximum. For example, a range of 0 to 100 with
                 // ViewPortTop 0.25 and ViewPortHeight 0.5 gives 25 to 75.
                 double viewMin = maxTimeValue - (maxTimeValue-totalDuration) * (viewer.ViewPortTop+viewer.ViewPortHeight);
                 double viewMax = maxTimeValue - (maxTimeValue-totalDuration) * viewer.ViewPortTop;
                 chart.yAxis().setLinearScale(viewMin, viewMax);
                chart.yAxis().setRounding(false, false);
             }
 
             // Overlays are added after the axes are set, so their positions use the final scales.
             DrawCpuLegend(chart);
             if (helpButton.Checked)
             {
                  DrawCpuOverlay(chart);
             }
 
             DrawZones(chart);
 
             DrawMarkers(chart);
             var chartImage = chart.makeImage();
                // viewer.Chart is set together with the image, which lets ToPixelX read this
                // chart's axis range on the next redraw.
                Action<object> test = (object data) =>
                 {
                     viewer.Chart = chart;
                     viewer.Image = chartImage;
                 };

                TextMatcher.InvokeAction(viewer,
                    test, Array.Empty<object>());

        }
        /// <summary>
        /// Each entry in DataPoints is drawn in red. The SelectedTime marker is always drawn in
        /// blue, even when DataPoints is empty.
        /// </summary>
        private void DrawMarkers(XYChart chart)
        {
            if (DataPoints != null && DataPoints.Count > 0)
            {
                Color markerColor = Color.Red;
                foreach (var value in DataPoints)
                {
                    DrawMarker(chart, value, markerColor);
                }
            }
            Color selectedColor = Color.Blue;
            DrawMarker(chart, SelectedTime, selectedColor);
        }

        /// <summary>
        /// Turns an absolute time into milliseconds from the profiler start, then shades a one-unit
        /// band there. The start timestamp is in timer ticks and is converted with TimerFrequency /
        /// 1000 ticks per millisecond. For example, a start of 5,000,000 ticks at 10,000,000 Hz is
        /// 500 ms, so time 1234.7 gives a band from 734 to 735.
        /// </summary>
        private void DrawMarker(XYChart chart, double time, Color color)
        {
            if (CurrentProfilerInfo == null) return;
            var startTimestamp = CurrentProfilerInfo.StartTimestamp;
            var endTimestamp = CurrentProfilerInfo.EndTimestamp;
            double diffTime = time - startTimestamp/(CurrentProfilerInfo.TimerFrequency/1000d);
            int value = (int)diffTime;
            chart.xAxis().addZone(value, value+1, color.ToArgb() & 0xffffff);
        }


        /// <summary>
        /// Zones are only drawn while autoRefreshMenuItem is checked, and entries with zero
        /// duration are skipped.
        /// </summary>
        private void DrawZones(XYChart chart)
        {
            if (!autoRefreshMenuItem.Checked) return;
            foreach (var entry in LayerEntries)
            {
                var marker = entry;
                try
                {
                    if (marker.Duration != 0.0)
                    {
                        var markColor = marker.MarkColor;
                        var pixelWidth = ToPixelX(marker.Duration);
                        var localizedString = marker.Label;
                        // An empty label, or a zone under 10 pixels wide, drops the text and
                        // colors the edge marks with the zone color so they blend into the
                        // shading.
                        if (string.IsNullOrEmpty(marker.Label) || pixelWidth<10)
                        {
                            markColor = marker.ZoneColor;
                            localizedString = null;
                        }
                        AddZone(chart,
                            marker.Start,
                            marker.Start + marker.Duration,
                            localizedString,
                            marker.ZoneColor, markColor);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Converts a duration to pixels with the axis range of the chart already held by
        /// chartViewer, not the one being built. For example, a plot 800 wide, an axis from 0 to
        /// 1000 and a duration of 50 give 40 pixels. It returns 0 before any chart exists.
        /// </summary>
        private int ToPixelX(double duration)
        {
            var chart = chartViewer.Chart as XYChart;
            if (chart == null)
                return 0;
            var pixels = plotArea.Width *
                (duration/( chart.xAxis().getMaxValue() - chart.xAxis().getMinValue()));
            return (int)pixels;
        }

        private void DrawCpuOverlay(XYChart chart)
        {
            CpuUsageView.DrawZones(chart, CurrentProfilerInfo);
        }

        private void DrawCpuLegend(XYChart chart)
        {
            CpuUsageView.DrawGcZones(chart, CurrentProfilerInfo);
        }

        /// <summary>
        /// Picks a divisor from PixelsPerUnit. Values below 60,000 give 1, values below 3,600,000
        /// give 1/1000, and anything larger gives 1/60000. For example, 120,000 gives 0.001.
        /// </summary>
        private double GetTimeUnitScale()
        {
            if (PixelsPerUnit < 60 * 1000) return 1;
            if (PixelsPerUnit < 60 * 60 * 1000) return 1.0 / 1000;
            return 1.0 / 60 / 1000;
        }


    }
}
