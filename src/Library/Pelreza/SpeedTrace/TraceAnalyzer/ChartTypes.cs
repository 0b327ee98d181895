namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>How the user marks view draws the values of the marks.</summary>
    public enum ChartTypes
    {
        Line,
        BarChart,
        AreaChart,
    }
}
