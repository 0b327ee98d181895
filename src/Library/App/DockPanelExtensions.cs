using WeifenLuo.WinFormsUI.Docking;

namespace App
{
    /// <summary>Taking a view out of the dock panel (DockPanelSuite keeps DockPanel.RemoveContent to itself).</summary>
    internal static class DockPanelExtensions
    {
        /// <summary>Detaches the content from the panel; it stays open until closed.</summary>
        internal static void RemoveContent(this DockPanel dockPanel, IDockContent content)
        {
            if (content.DockHandler.DockPanel == dockPanel)
                content.DockHandler.DockPanel = null;
        }
    }
}
