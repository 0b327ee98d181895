namespace Pelreza.SpeedTracePro.TraceAnalyzer
{
    /// <summary>
    /// The options dialog's tooltip texts by resource name (written from ToolsOptions' call). Both the names
    /// (StringPool) and the texts are the product's hidden texts, so every text is blank.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(string name)
        {
            return string.Empty;
        }
    }
}
