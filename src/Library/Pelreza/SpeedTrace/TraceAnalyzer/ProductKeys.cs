namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Keys the product gives its bought components (written from CallHistoryView's call). The ChartDirector
    /// licence code is not in the sources (the other parts pass placeholders too); the ChartDirector stand-in
    /// needs none, so it is blank.
    /// </summary>
    public static class ProductKeys
    {
        public const string CHARTDIRECTOR_KEY = "";
    }
}
