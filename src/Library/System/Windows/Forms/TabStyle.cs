namespace System.Windows.Forms
{

    /// <summary>
    /// Specifies the style of the tabs drawn in a TabControl.
    /// </summary>
    public enum TabStyle
    {
        /// <summary>
        /// No style.
        /// </summary>
        None,

        /// <summary>
        /// The default rectangluar tabs, same as .Net 2.0.
        /// </summary>
        Default,

        /// <summary>
        /// Visual Studio .Net 2003 tabs.
        /// </summary>
        VisualStudio,

        /// <summary>
        /// Tabs with curved edges.
        /// </summary>
        Rounded,

        /// <summary>
        /// Tabs that are angled at the top and bottom.
        /// </summary>
        Angled,

        /// <summary>
        /// Chrome tabs.
        /// </summary>
        Chrome,

        /// <summary>
        /// IE8 tabs.
        /// </summary>
        IE8,

        /// <summary>
        /// Visual Studio 2010 tabs
        /// </summary>
        VS2010,

        VS2005,

        BorderX,

        Dotnet
    }


}
