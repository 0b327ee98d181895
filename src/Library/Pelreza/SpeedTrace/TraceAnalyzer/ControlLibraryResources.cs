namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The HTML styles of the exported tables. The texts come from the resource set of the class's name, which the first commit
    /// does not hold: the build embeds it as a placeholder in which each text is empty.
    /// </summary>
    public static class ControlLibraryResources
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new System.Resources.ResourceManager("Pelreza.SpeedTrace.TraceAnalyzer.ControlLibraryResources", typeof(ControlLibraryResources).Assembly);
                return resourceManager;
            }
        }

        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string html_style_header
        {
            get { return ResourceManager.GetString("html_style_header", Culture); }
        }
    }
}
