namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The tooltips of the trace view (and, in Strings, the formats and labels of the callers/callees
    /// view). The texts come from the resource set of each class's name, which the first commit does
    /// not hold: the build embeds it as a placeholder in which each text is empty.
    /// </summary>
    public static class Resource
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("Pelreza.SpeedTrace.TraceAnalyzer.Resource", typeof(Resource).Assembly);
                return resourceManager;
            }
        }

        public static string Str0061
        {
            get { return ResourceManager.GetString("Str0061"); }
        }

        public static string Str0062
        {
            get { return ResourceManager.GetString("Str0062"); }
        }

        public static string Str0063
        {
            get { return ResourceManager.GetString("Str0063"); }
        }

        /// <summary>
        /// The formats and labels of the callers/callees view. The texts come from the resource set of the class's name, which the first commit does not
        /// hold: the build embeds it as a placeholder in which each text is empty.
        /// </summary>
        public static class Strings
        {
            private static System.Resources.ResourceManager resourceManager;

            public static System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    if (resourceManager == null)
                        resourceManager = new System.Resources.ResourceManager("Pelreza.SpeedTrace.TraceAnalyzer.Resource.Strings", typeof(Strings).Assembly);
                    return resourceManager;
                }
            }

            public static System.Globalization.CultureInfo Culture { get; set; }

            public static string C_FormatNumbers
            {
                get { return ResourceManager.GetString("C_FormatNumbers", Culture); }
            }

            public static string C_FormatPlusNumbers
            {
                get { return ResourceManager.GetString("C_FormatPlusNumbers", Culture); }
            }

            public static string C_FormatZeroNumbers
            {
                get { return ResourceManager.GetString("C_FormatZeroNumbers", Culture); }
            }

            public static string C_IndicatorCallerEnd
            {
                get { return ResourceManager.GetString("C_IndicatorCallerEnd", Culture); }
            }

            public static string C_IndicatorCallerStart
            {
                get { return ResourceManager.GetString("C_IndicatorCallerStart", Culture); }
            }

            public static string C_Name
            {
                get { return ResourceManager.GetString("C_Name", Culture); }
            }
        }

    }
}
