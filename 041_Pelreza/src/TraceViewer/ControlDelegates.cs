/*
 * Defines the contract for a chart-based analysis view and an event delegate that carries a
 * help-topic string. The view gives read-only access to its title, items, size, options and filter
 * state. It also covers zooming, setting the range, scale and offsets, filtering, showing labels
 * and a threshold, drawing, exporting, and showing an item dialog.
 */
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;

namespace TraceViewer
{
    /// <summary>
    /// A handler receives the sender and a string with the information for the requested topic.
    /// </summary>
    public delegate void TopicHelpEventHandler(object sender, string infoForTopic);

    public interface IAnalysisView
    {
        #region --Read-only interface--

        ToolStripComboBox ToolbarComboBox { get; }

        IDurationProvider ChartSettings { get; }

        string ViewTitle { get; }

        List<ChartPoint> ViewItems { get; }

        long ViewSize { get; }

        TraceProcessInfo ViewOptions { get; }

        /// <summary>
        /// A caller may omit the argument, which then defaults to null.
        /// </summary>
        DateTime GetStartTime(TraceOutput traceOutput = null);
        #endregion

        DialogResult ShowItemDialog(ChartPoint item, Point location);

        /// <summary>
        /// Both bounds default to -1d when a caller leaves them out.
        /// </summary>
        void SetZoomRange(double start = -1d, double end = -1d);

        void ResetZoom();

        void RefreshView();

        void ClearView();

        void ExportView();

        void DrawChart(XYChart chart, bool isNewPage);

        void SetChartRange(double start, double end, bool adjustScrollPane);

        void SetScale(double scale);

        bool IsItemVisible(uint id);

        void SetStartOffset(long ticks);

        void SetEndOffset(long ticks);

        TraceHeader GetItemInfo(uint id);

        FilterList<ProfileFilterEntry> ProfileFilters { get; }

        FilterState FilterOptions { get; }

        List<FunctionEntry> SelectedItems { get; }

        void ResetFilters();

        void SetShowLabels(bool show);

        void ApplyFilters();

        void SetThreshold(double threshold);
    }
}
