namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// The captions of the find result views. The texts come from the resource set of the class's name, which the first commit does not
    /// hold: the build embeds it as a placeholder in which each text is empty.
    /// </summary>
    public static class GlobalSymbols
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("Pelreza.SpeedTracePro.TraceAnalyzer.Common.GlobalSymbols", typeof(GlobalSymbols).Assembly);
                return resourceManager;
            }
        }

        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string AggregatingData
        {
            get { return ResourceManager.GetString("AggregatingData", Culture); }
        }

        public static string AnalysisView
        {
            get { return ResourceManager.GetString("AnalysisView", Culture); }
        }

        public static string ClippingBoardInfo
        {
            get { return ResourceManager.GetString("ClippingBoardInfo", Culture); }
        }

        public static string FindFunctionInX
        {
            get { return ResourceManager.GetString("FindFunctionInX", Culture); }
        }

        public static string Root
        {
            get { return ResourceManager.GetString("Root", Culture); }
        }

        public static string SelectColumns
        {
            get { return ResourceManager.GetString("SelectColumns", Culture); }
        }

        public static string SumOfMarkedNodes
        {
            get { return ResourceManager.GetString("SumOfMarkedNodes", Culture); }
        }

        public static string TitleBaseTextForFindResults
        {
            get { return ResourceManager.GetString("TitleBaseTextForFindResults", Culture); }
        }

        public static string TitleForFindResults
        {
            get { return ResourceManager.GetString("TitleForFindResults", Culture); }
        }
    }
}
