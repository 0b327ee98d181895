/*
 * Nested helper classes of SystemEventsView hold chart state in public fields and expose methods
 * with a single object parameter, which each ignores. Three of them push an image and a chart into
 * a viewer control. ImageMapBuilder fills the owner's chartViewer image map from its current
 * chart, using culture-specific number separators. The Owner field (or Viewer/ViewPort) must be
 * set before any method runs, since each dereferences it without checks.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ChartDirector;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SystemEventsView : DockContent, ITraceView, IClearable
    {
        /// <summary>
        /// Copies its image and chart into a viewport control and links that viewport to the
        /// owner's chartViewer.
        /// </summary>
        private sealed class ChartRenderContext
        {
            public WinViewPortControl ViewPort;
            public Image Image;
            public XYChart Chart;
            public SystemEventsView Owner;

            internal void ApplyChartToViewPort(object state)
            {
                ViewPort.Image = Image;
                ViewPort.Chart = Chart;
                ViewPort.Viewer = Owner.chartViewer;
            }
        }

        private sealed class ChartViewerUpdater
        {
            public WinChartViewer Viewer;
            public Image Image;
            public XYChart Chart;

            /// <summary>
            /// Assigns the image first, then the chart; nothing else on the viewer is refreshed
            /// here.
            /// </summary>
            internal void ApplyChartToViewer(object state)
            {
                Viewer.Image = Image;
                Viewer.Chart = Chart;
            }
        }

        private sealed class ImageMapBuilder
        {
            public SystemEventsView Owner;
            public int ChartType;
            public string Caption;

            /// <summary>
            /// Builds the map at most once per chart. It runs only when the viewer has a chart but
            /// no map, so later calls do nothing until ImageMap is cleared again.
            /// </summary>
            internal void BuildImageMap(object state)
            {
                if (Owner.chartViewer.ImageMap == null && Owner.chartViewer.Chart != null)
                {
                    try
                    {
                        string groupSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                        string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        // Half the saved viewport left, rounded with Math.Round's default to-even
                        // rule: 7 gives 3.5, which rounds to 4, while 5 gives 2.5, which rounds to
                        // 2.
                        string offset = Math.Round(Owner.SavedViewPortLeft / 2d, 0).ToString();
                        string unit = "";
                        string numberFormat = "";
                        // Any ChartType other than 0, 1 or 2 leaves both unit and format empty,
                        // and case 2 sets only the format. Each format ends with the current
                        // culture's group separator and then its decimal separator.
                        switch (ChartType)
                        {
                            case 0:
                                unit = StringTable.ReadString(8049);
                                numberFormat = string.Concat(StringTable.ReadString(5403), groupSeparator, decimalSeparator);
                                break;
                            case 1:
                                unit = StringTable.ReadString(119658);
                                numberFormat = string.Concat(StringTable.ReadString(119513), groupSeparator, decimalSeparator);
                                break;
                            case 2:
                                numberFormat = string.Concat(StringTable.ReadString(119513), groupSeparator, decimalSeparator);
                                break;
                        }
                        string attributes = string.Concat(new string[]
                        {
                            StringTable.ReadString(119669), offset,
                            StringTable.ReadString(119625), Caption,
                            StringTable.ReadString(119636), numberFormat,
                            StringTable.ReadString(119653), unit,
                            StringTable.ReadString(101031)
                        });
                        // Any exception is swallowed, which leaves ImageMap null so the next call
                        // tries again.
                        Owner.chartViewer.ImageMap = Owner.chartViewer.Chart.getHTMLImageMap(StringTable.ReadString(5408), "", attributes);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private sealed class ChartTooltipState
        {
            public SystemEventsView Owner;
            public Image Image;
            public XYChart Chart;

            /// <summary>
            /// Unlike the other updaters, this also updates the viewport and forces a repaint after
            /// assigning the image and chart.
            /// </summary>
            internal void RefreshViewer(object state)
            {
                Owner.chartViewer.Image = Image;
                Owner.chartViewer.Chart = Chart;
                Owner.chartViewer.updateViewPort(true, false);
                Owner.chartViewer.Refresh();
            }
        }

        /// <summary>
        /// Its values 0 and 1 equal the first two cases of ImageMapBuilder's integer ChartType
        /// field.
        /// </summary>
        private enum ChartType
        {
            Primary = 0,
            Secondary = 1
        }
    }
}
