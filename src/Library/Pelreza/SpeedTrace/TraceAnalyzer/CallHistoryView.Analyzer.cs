using System;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The call history view's menu and toolbar handlers its designer wires and neither copy holds (written from
    /// the designer's wiring and the view's own helpers: comments, viewport, trace range, chart export).
    /// </summary>
    public partial class CallHistoryView
    {
        /// <summary>Makes the selected call a comment range of the chart (ms from the chart's start).</summary>
        private void addAsCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TraceNode tn = myTree.SelectedItem as TraceNode;
            TraceProfileInfo tpi = CurrentTpi;
            if (tn == null || tpi == null || tpi.ourClockSpeedLong <= 0)
                return;
            double ticksPerMs = tpi.ourClockSpeedLong / 1000.0;
            CommentRange range = new CommentRange();
            range.StartTime = tn.RawData.RelativeStartTimeStamp / ticksPerMs - StartTimeOffsetMs;
            range.Duration = Math.Max(0, tn.RawData.RelativeEndTimeStamp - tn.RawData.RelativeStartTimeStamp) / ticksPerMs;
            CurrentCommentRanges.Add(range);
            if (EditComment(range) != DialogResult.OK)
            {
                CurrentCommentRanges.Remove(range);
                return;
            }
            DrawChart(winChartViewer1);
            UpdateTimelineViewPorts(true);
        }

        private void toolStripButtonAnalyzeTimeRange_Click(object sender, EventArgs e)
        {
            AnalyzeViewPortRange();
        }

        private void _analyzeTimeRangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnalyzeViewPortRange();
        }

        /// <summary>Opens the part of the trace the zoomed chart shows in a trace view of its own.</summary>
        private void AnalyzeViewPortRange()
        {
            string path = CurrentTraceOutputFullPath;
            TraceProfileInfo tpi = CurrentTpi;
            if (path == null || tpi == null || tpi.ourClockSpeedLong <= 0)
                return;
            double startMs = winChartViewer1.ViewPortLeft * _dateRange + StartTimeOffsetMs;
            double endMs = startMs + winChartViewer1.ViewPortWidth * _dateRange;
            long startPosition = long.MaxValue;
            long endPosition = long.MinValue;
            Pelreza.Common.Utility.BeginWait(this);
            try
            {
                ClockTimeEventStreamReader reader = new ClockTimeEventStreamReader(path);
                try
                {
                    BlockInfo.GetPosRangeByTimeRange(reader, (long)(startMs * tpi.ourClockSpeedLong / 1000d), (long)(endMs * tpi.ourClockSpeedLong / 1000d), ref startPosition, ref endPosition);
                }
                finally
                {
                    reader.Close();
                }
            }
            catch (System.IO.IOException)
            {
                return;
            }
            finally
            {
                Pelreza.Common.Utility.EndWait(this);
            }
            if (startPosition <= endPosition)
                FormMain.OpenTraceRange(startPosition, endPosition, null, path);
        }

        /// <summary>Another profile (trace output) chosen: its history is loaded and drawn.</summary>
        private void toolStripComboBoxSelectedProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshChart(sender, e);
        }

        private void showCommentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showCommentsToolStripMenuItem.Checked = !showCommentsToolStripMenuItem.Checked;
            DrawChart(winChartViewer1);
        }

        /// <summary>Back to the whole history.</summary>
        private void _resetZoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            winChartViewer1.ViewPortLeft = 0;
            winChartViewer1.ViewPortWidth = 1;
            winChartViewer1.updateViewPort(true, true);
        }

        private void _saveChartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveChartToolStripMenuItem_Click(sender, e);
        }
    }
}
