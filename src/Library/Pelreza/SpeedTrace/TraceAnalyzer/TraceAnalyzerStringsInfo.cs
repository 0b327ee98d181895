namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The labels of the callers/callees view. The texts come from the resource set of the class's name, which the first commit does not
    /// hold: the build embeds it as a placeholder in which each text is empty.
    /// </summary>
    public static class TraceAnalyzerStringsInfo
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("Pelreza.SpeedTrace.TraceAnalyzer.TraceAnalyzerStringsInfo", typeof(TraceAnalyzerStringsInfo).Assembly);
                return resourceManager;
            }
        }

        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string LEFT_PARENTESIS_ID
        {
            get { return ResourceManager.GetString("LEFT_PARENTESIS_ID", Culture); }
        }

        public static string MODULE_LABEL
        {
            get { return ResourceManager.GetString("MODULE_LABEL", Culture); }
        }

        public static string NOT_AVAILABLE
        {
            get { return ResourceManager.GetString("NOT_AVAILABLE", Culture); }
        }

        public static string SEMICOLON
        {
            get { return ResourceManager.GetString("SEMICOLON", Culture); }
        }
    }
}
