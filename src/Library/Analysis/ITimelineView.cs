using Pelreza.RuntimeAnalyzer.Controls;

namespace Analysis
{
    /// <summary>
    /// A result page that follows the session's timeline: the selected time range and zoom, the
    /// site filter, export and a redraw of its chart.
    /// </summary>
    internal interface ITimelineView : System.IDisposable
    {
        void OnTimeRangeChanged(TimeRangeEventArgs args);

        void SetZoom(double zoom);

        void SetSiteFilter(string fileName, int[] siteIds);

        void ClearFilters();

        void ExportData();

        void RefreshChart();
    }
}
