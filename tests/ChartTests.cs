using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ChartDirector;
using Xunit;

namespace SpeedTrace.Tests
{
    public class ChartTests
    {
        private const int Width = 800, Height = 125, XMargin = 30, Top = 20;
        private const int PlotHeight = Height - 6 - 44;

        /// <summary>A timeline row built with the calls of 044 ThreadTimelineControl
        /// (CreateImageFromDataSeries with axes, SetupDateTimeXAxis, SetupTimestampAxis; 041
        /// TimelineChartControl makes the same), in their order: 4000 samples over 2 s, the first
        /// half at 0.2, the second at 0.9.</summary>
        private static XYChart TimelineChart(out Rectangle plot)
        {
            double[] timestamps = Enumerable.Range(0, 4000).Select(i => i * 0.5).ToArray();
            double[] series = timestamps.Select(t => t < 1000 ? 0.2 : 0.9).ToArray();

            XYChart v = new XYChart(Width, Height - 6);
            v.yAxis().setAutoScale();
            plot = new Rectangle(XMargin, Top, Width - 2 * XMargin, PlotHeight);
            v.setPlotArea(plot.Left, plot.Top, plot.Width, plot.Height, Chart.CColor(Color.White), Chart.CColor(Color.White), Chart.CColor(Color.White));
            v.setClipping();
            AreaLayer dataControl = v.addAreaLayer2(Chart.Stack);
            ArrayMath m = new ArrayMath(timestamps);
            m.selectRegularSpacing(timestamps.Length / (Width / 2));
            double[] values = m.aggregate(timestamps, Chart.AggregateFirst);
            double[] preAgg = m.aggregate(series, Chart.AggregateAvg);
            dataControl.addDataSet(preAgg, Color.Gray.ToArgb() & 0xffffff);
            dataControl.setXData(values);
            dataControl.setLineWidth(1);

            Axis xAxis = v.xAxis();
            xAxis.setDateScale(values[0], values[values.Length - 1]);
            xAxis.setFormatCondition("msTicks");
            xAxis.setLabelFormat("{value|3}");
            xAxis.setDateScale(values[0], values[values.Length - 1]);

            Axis xAxis2 = v.xAxis2();
            DateTime start = new DateTime(2024, 5, 1, 12, 0, 0), end = start.AddMilliseconds(values[values.Length - 1]);
            xAxis2.setDateScale(start, end);
            xAxis2.setFormatCondition("day", 360 * 86400);
            xAxis2.setLabelFormat("{value|d-mmm-yyyy}");
            xAxis2.setFormatCondition("day", 30 * 86400);
            xAxis2.setMultiFormat(Chart.StartOfYearFilter(), "d-mmm-yyyy<br>\n{value|ms.uuuuuu}", Chart.AllPassFilter(), "d-mmm");
            xAxis2.setFormatCondition("day", 86400);
            xAxis2.setMultiFormat(Chart.StartOfYearFilter(), "{value|d-mmm-yyyy}<br>\n{value|ms.uuuuuu}", Chart.StartOfMonthFilter(), "d-mmm");
            xAxis2.setMultiFormat2(Chart.AllPassFilter(), "{value|ms.uuuuuu}");
            xAxis2.setFormatCondition("duration");
            xAxis2.setMultiFormat2(Chart.AllPassFilter(), "{value|S}");
            v.layout();
            foreach (double tick in xAxis2.getTicks())
                if (xAxis2.getLabel(tick) == "{value|S}")
                    xAxis2.addLabel(tick, v.formatValue(tick, "mm:ss"));

            v.setRoundedFrame(Chart.CColor(SystemColors.Control));
            return v;
        }

        private static bool IsGray(Color c) { return c.R == 128 && c.G == 128 && c.B == 128; }
        private static bool IsWhite(Color c) { return c.R == 255 && c.G == 255 && c.B == 255; }

        [Fact]
        public void ATimelineChartDrawsItsSeriesAndTimeLabels()
        {
            Rectangle plot;
            XYChart chart = TimelineChart(out plot);
            using (var img = (Bitmap)chart.makeImage())
            {
                Assert.Equal(new Size(Width, Height - 6), img.Size);
                // The y axis scales itself to 0..1; the area fills from 0 up to the value.
                int Row(double value) => plot.Bottom - (int)Math.Round(value * plot.Height);
                int firstHalf = plot.Left + plot.Width / 4, secondHalf = plot.Left + 3 * plot.Width / 4;
                Assert.True(IsGray(img.GetPixel(firstHalf, Row(0.1))));
                Assert.True(IsWhite(img.GetPixel(firstHalf, Row(0.4))));
                Assert.True(IsGray(img.GetPixel(secondHalf, Row(0.6))));
                Assert.True(IsWhite(img.GetPixel(secondHalf, Row(0.97))));
            }
            // The wall-clock axis labels its ticks, which the views then relabel.
            double[] ticks = chart.xAxis2().getTicks();
            Assert.True(ticks.Length > 2);
            Assert.Matches(@"^12:00:0\d\.\d\d\d$", chart.xAxis2().getLabel(ticks[1]));
        }

        [Fact]
        public void AChartViewerShowsTheChartItIsGiven()
        {
            Rectangle plot;
            XYChart chart = TimelineChart(out plot);
            using (var form = new Form { ClientSize = new Size(Width, Height) })
            {
                var viewer = new WinChartViewer { Dock = DockStyle.Fill, ViewPortLeft = 0, ViewPortWidth = 1 };
                var viewPort = new WinViewPortControl { Dock = DockStyle.Bottom, Height = 30 };
                form.Controls.Add(viewer);
                form.Controls.Add(viewPort);
                form.Show();
                viewer.Chart = chart;
                viewPort.Viewer = viewer;
                viewPort.Chart = chart;
                Application.DoEvents();

                using (var shown = new Bitmap(viewer.Width, viewer.Height))
                {
                    viewer.DrawToBitmap(shown, new Rectangle(Point.Empty, shown.Size));
                    Assert.True(IsWhite(shown.GetPixel(plot.Left + plot.Width / 4, plot.Bottom - (int)(0.4 * plot.Height))));
                    Assert.True(IsGray(shown.GetPixel(plot.Left + 3 * plot.Width / 4, plot.Bottom - (int)(0.6 * plot.Height))));
                }
            }
        }
    }
}
