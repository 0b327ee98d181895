using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ChartDirector;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;
 
namespace TraceViewer
{
    /// <summary>
    /// Pairs a trace output with the path it was loaded from, so that one object can be put in a
    /// menu item's Tag and carry both. The class is itself a TraceOutput as well as wrapping one.
    /// </summary>
    public class TracePathItem : TraceOutput
    {
        private readonly string fullPath;
        private readonly TraceOutput traceOutput;

        /// <summary>
        /// Both arguments are stored as given, with no null check.
        /// </summary>
        public TracePathItem(TraceOutput output, string path)
        {
            fullPath = path;
            traceOutput = output;
        }

        public string FullPath {
            get => fullPath;
        }

        public string ShortPath {
            // Worked out again on each read. For example, a FullPath of "logs\run1.trc" gives
            // "run1.trc", which becomes the caption of the drop-down item. A null FullPath gives
            // null.
            get { return System.IO.Path.GetFileName(FullPath); }
        }

        public TraceOutput TraceOutput { get => traceOutput; }
    }
}

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class LayerBreakDownView : DockContent, IClearable, ITraceView, ISegmentInfo
    {
        private System.Windows.Forms.ToolStripMenuItem layerSelectMenu;
        private System.Windows.Forms.ToolStripMenuItem fileModeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupByLayerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoRefreshMenuItem;
        private System.Windows.Forms.ToolTip detailToolTip;

        private ChartDirector.WinChartViewer chartViewer;
        private ChartModel chartModel;
        private System.Windows.Forms.Timer hoverTimer;

        /// <summary>
        /// Resets the mode check marks and refills the layer-select drop-down from
        /// Program.TraceOutput2TracePath. Each entry gets one item, tagged with a TracePathItem and
        /// wired to OnMenuItemClicked.
        /// </summary>
        private void RebuildTraceMenu()
        {
            fileModeMenuItem.Checked = false;
            groupByLayerMenuItem.Checked = true;
            // Clearing first means a rebuild replaces the old entries instead of adding to them.
            layerSelectMenu.DropDownItems.Clear();

            foreach (var trp in Program.TraceOutput2TracePath.Keys)
            {
                var trpath = Program.TraceOutput2TracePath[trp];
                TracePathItem tr = new TracePathItem(trp, trpath);

                var fmi = new System.Windows.Forms.ToolStripMenuItem(tr.ShortPath) { Tag = tr };

                var index = this.layerSelectMenu.DropDownItems.Add(fmi);

                fmi.Click += this.OnMenuItemClicked;

            }
            // The first item, in dictionary enumeration order, becomes the selection before the
            // profiler info is rebuilt. With an empty map nothing is selected, RebuildProfilerInfo
            // is not called, and layerSelectMenu.Tag keeps its earlier value.
            if (layerSelectMenu.DropDownItems.Count > 0)
            {
                // Every item added above is a ToolStripMenuItem, so this as-cast yields the item
                // rather than null.
                var mi = this.layerSelectMenu.DropDownItems[0] as System.Windows.Forms.ToolStripMenuItem;
                SelectTraceMenuItem(mi);
                this.RebuildProfilerInfo(true);
            }
        }

        /// <summary>
        /// Makes the selection exclusive: it unchecks every entry, then checks the given item and
        /// copies its TracePathItem Tag onto layerSelectMenu.Tag. A null item leaves all entries
        /// unchecked and the menu's Tag unchanged.
        /// </summary>
        private void SelectTraceMenuItem(System.Windows.Forms.ToolStripMenuItem item)
        {
            // The typed foreach needs every drop-down entry to be a ToolStripMenuItem; any other
            // entry type throws an InvalidCastException here.
            foreach (System.Windows.Forms.ToolStripMenuItem tstisel in this.layerSelectMenu.DropDownItems)
                tstisel.Checked = false;
            if (item != null)
            {
                item.Checked = true;
                this.layerSelectMenu.Tag = item.Tag;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // When disposing is true the components, hover timer and tooltip are released; the base
            // class is always disposed.
            if (disposing)
            {
                components?.Dispose();
                hoverTimer?.Dispose();
                detailToolTip?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnRefreshDataClick(object sender, EventArgs e)
        {
            chartModel.RefreshData();
        }

        private void OnResetLayersClick(object sender, EventArgs e)
        {
            ShowSettingsDialog(null, null);
        }

        private void OnChartRedrawRequested(object sender, EventArgs e)
        {
            OnSaveChartClick(sender, e);
        }

        private void OnChartViewPortChanged(object sender, EventArgs e)
        {
            // Runs whenever the viewer's viewport changes and passes that same viewer on to
            // RefreshVisibleData.
            RefreshVisibleData(this.chartViewer);
        }

        public void Clear()
        {
            // Cleanup runs before the reload, so ReloadLayers starts from the cleared state.
            CleanUp(false);
            ReloadLayers(null, null);
        }

        private void OnAutoRefreshClick(object sender, EventArgs e)
        {
            // The check mark is flipped first, so the Clear that follows runs with the new setting
            // already in place.
            this.autoRefreshMenuItem.Checked = !autoRefreshMenuItem.Checked;
            Clear();
        }

        private void OnHoverTimerTick(object sender, EventArgs e)
        {
            try
            {
                // The earlier tooltip is hidden before a new one is shown, so only one is visible
                // at a time.
                detailToolTip.Hide(chartViewer);
                Point mousePos = chartViewer.PointToClient(System.Windows.Forms.Cursor.Position);
                // The cursor is converted from screen to chart-client coordinates. The tip is
                // placed at the cursor's x position on the chart's top edge (y = 0) and stays for
                // 2000 ms.
                detailToolTip.Show(GetHoverTextAt(mousePos), chartViewer, new Point(mousePos.X, 0), 2000);
                // Stopping the timer makes it show one tip per start. If anything above throws,
                // the empty catch skips this line, so the timer keeps running and tries again on
                // its next tick.
                hoverTimer.Stop();
            }
            catch { }
        }

        /// <summary>
        /// Holds the image and chart for a later UI update. ApplyChart ignores its object argument,
        /// which lets it fit a single-object callback such as SendOrPostCallback.
        /// </summary>
        private sealed class ChartRefreshContext
        {
            public LayerBreakDownView Owner;
            public System.Drawing.Image ChartImage;
            public ChartDirector.XYChart Chart;

            internal void ApplyChart(object state)
            {
                Owner.chartViewer.Image = ChartImage;
                Owner.chartViewer.Chart = Chart;
                // The viewport is updated after the new chart is assigned, and Refresh then
                // repaints the viewer.
                Owner.chartViewer.updateViewPort(true, false);
                Owner.chartViewer.Refresh();
            }
        }

        private sealed class ViewPortUpdateContext
        {
            public ChartDirector.WinViewPortControl ViewPort;
            public System.Drawing.Image ChartImage;
            public ChartDirector.XYChart Chart;
            public LayerBreakDownView Owner;

            /// <summary>
            /// Gives the viewport control the same image and chart, and links it to the owner's
            /// viewer so the two stay tied together.
            /// </summary>
            internal void ApplyViewPort(object state)
            {
                ViewPort.Image = ChartImage;
                ViewPort.Chart = Chart;
                ViewPort.Viewer = Owner.chartViewer;
            }
        }

        private sealed class ChartImageContext
        {
            public ChartDirector.WinChartViewer Viewer;
            public System.Drawing.Image ChartImage;
            public ChartDirector.XYChart Chart;

            /// <summary>
            /// Assigns only the image and chart, with no viewport update or repaint.
            /// </summary>
            internal void ApplyChartImage(object state)
            {
                Viewer.Image = ChartImage;
                Viewer.Chart = Chart;
            }
        }

        private sealed class BackgroundLoadState
        {
            public LayerBreakDownView Owner;
            public int mode;
            public string unit;

            internal void BuildImageMap(object state)
            {
                // The image map is built only once, when none exists yet and a chart is present.
                // Because the catch is empty, a failure leaves ImageMap null and a later call
                // retries.
                if (Owner.chartViewer.ImageMap == null && Owner.chartViewer.Chart != null)
                {
                    try
                    {
                        string groupSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                        string decimalSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        // Position is halved and rounded half-to-even. For example, 15 gives 7.5,
                        // which rounds to 8, while 13 gives 6.5, which rounds to 6.
                        double halfWidth = Math.Round(Owner.Position / 2d, 0);
                        string width = halfWidth.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        string label = "";
                        string valueFormat = "";
                        // Mode 0 is the only mode with a label. Modes 1 and 2 differ only in their
                        // format fragment. Any other mode leaves both the label and the format
                        // empty.
                        switch (mode)
                        {
                            case 0:
                                label = StringTable.ReadString(8049);
                                valueFormat = string.Concat(StringTable.ReadString(5403), groupSeparator, decimalSeparator);
                                break;
                            case 1:
                                label = "";
                                valueFormat = string.Concat(StringTable.ReadString(119513), groupSeparator, decimalSeparator);
                                break;
                            case 2:
                                label = "";
                                valueFormat = string.Concat(StringTable.ReadString(5403), groupSeparator, decimalSeparator);
                                break;
                        }
                        // The tooltip template is built from string-table fragments joined with
                        // the half width, the unit and the culture-specific separators.
                        string toolTip = string.Concat(new string[]
                        {
                            StringTable.ReadString(119518), width,
                            StringTable.ReadString(119625), unit,
                            StringTable.ReadString(119636), valueFormat,
                            StringTable.ReadString(119653), label,
                            StringTable.ReadString(101031)
                        });
                        Owner.chartViewer.ImageMap = Owner.chartViewer.Chart.getHTMLImageMap(StringTable.ReadString(5408), "", toolTip);
                    }
                    catch { }
                }
            }
        }

        private sealed class LayerDataContext
        {
            public List<GroupNode3> Layers;
            public LayerBreakDownView Owner;
            public double startTime;
            public double endTime;
            public double interval;

            /// <summary>
            /// The range and interval fields must be set before this runs. The result is stored in
            /// Layers, and the state argument is ignored.
            /// </summary>
            internal void LoadLayers(object state)
            {
                Layers = Owner.GetEventsInRange(startTime, endTime, interval);
            }
        }

        /// <summary>
        /// Values are given explicitly, so Default is also the zero value of the enum.
        /// </summary>
        private enum LayerGroupingMode
        {
            Default = 0,
            Alternate = 1,
        }
    }
}
