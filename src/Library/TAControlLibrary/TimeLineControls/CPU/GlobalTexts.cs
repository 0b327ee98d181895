namespace TAControlLibrary.TimeLineControls.CPU
{
    /// <summary>
    /// The captions and file-type names of the CPU timeline. The texts come from the resource set of the class's name, which the first commit does not
    /// hold: the build embeds it as a placeholder in which each text is empty.
    /// </summary>
    public static class GlobalTexts
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("TAControlLibrary.TimeLineControls.CPU.GlobalTexts", typeof(GlobalTexts).Assembly);
                return resourceManager;
            }
        }

        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string GIF_File
        {
            get { return ResourceManager.GetString("GIF_File", Culture); }
        }

        public static string Graph_Font
        {
            get { return ResourceManager.GetString("Graph_Font", Culture); }
        }

        public static string JPG_File
        {
            get { return ResourceManager.GetString("JPG_File", Culture); }
        }

        public static string PDF_File
        {
            get { return ResourceManager.GetString("PDF_File", Culture); }
        }

        public static string PNG_File
        {
            get { return ResourceManager.GetString("PNG_File", Culture); }
        }

        public static string Performance_Analysis
        {
            get { return ResourceManager.GetString("Performance_Analysis", Culture); }
        }

        public static string R4_AnalyzeACharacteristic
        {
            get { return ResourceManager.GetString("R4_AnalyzeACharacteristic", Culture); }
        }

        public static string R4_IncludeThreadSelected
        {
            get { return ResourceManager.GetString("R4_IncludeThreadSelected", Culture); }
        }

        public static string SVG_File
        {
            get { return ResourceManager.GetString("SVG_File", Culture); }
        }

        public static string Save_CPUbynd_Chart
        {
            get { return ResourceManager.GetString("Save_CPUbynd_Chart", Culture); }
        }

        public static string TLR4_PluginThreadId
        {
            get { return ResourceManager.GetString("TLR4_PluginThreadId", Culture); }
        }

        public static string TL_CAT_Usage
        {
            get { return ResourceManager.GetString("TL_CAT_Usage", Culture); }
        }

        public static string TL_PluginThreads
        {
            get { return ResourceManager.GetString("TL_PluginThreads", Culture); }
        }

        public static string TL_TitleClockTime
        {
            get { return ResourceManager.GetString("TL_TitleClockTime", Culture); }
        }

        public static string Thread_Currrent_ID
        {
            get { return ResourceManager.GetString("Thread_Currrent_ID", Culture); }
        }

        public static string UNIT_MS_PAREN
        {
            get { return ResourceManager.GetString("UNIT_MS_PAREN", Culture); }
        }

        public static string UNIT_NS_PAREN
        {
            get { return ResourceManager.GetString("UNIT_NS_PAREN", Culture); }
        }

        public static string UNIT_US_PAREN
        {
            get { return ResourceManager.GetString("UNIT_US_PAREN", Culture); }
        }

        public static string _Hex
        {
            get { return ResourceManager.GetString("_Hex", Culture); }
        }
    }
}
