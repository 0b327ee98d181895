using System.Resources;

namespace Pelreza.SpeedTrace
{
    /// <summary>
    /// The studio's named texts. The first commit holds none of its resource files: the texts
    /// that name themselves are written here, and GetString reads the keyed texts from the
    /// resource set of this name, which ships without entries, so those read as null.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Pelreza.SpeedTrace.Resources", typeof(Resources).Assembly)); }
        }

        internal static string GetString(string name)
        {
            return ResourceManager.GetString(name);
        }

        internal static string mpformPelreza_SpeedTrace_Client__ProjectFiles { get { return "Project files (*.xml)|*.xml|All files (*.*)|*.*"; } }
        internal static string mpformPelreza_SpeedTrace_Client__FormSaveAsChoose { get { return "Save as"; } }
        internal static string mpformPelreza_SpeedTrace_Client__ClonedAt { get { return "_clone_"; } }
        internal static string mpformPelreza_SpeedTrace_Client__YearFormat { get { return "yyyyMMdd_HHmmss"; } }
        internal static string mpformPelreza_SpeedTrace_Client__NewFolder { get { return "New Folder"; } }
        internal static string mpformPelreza_SpeedTrace_Client__remove___0___items { get { return "Remove {0} items"; } }
        internal static string mpformPelreza_SpeedTrace_Client__NoteChangesSaveOnClose { get { return "? Changes are saved when the workspace is closed."; } }
        internal static string mpformPelreza_SpeedTrace_Client__Remove { get { return "Remove"; } }
        internal static string mpformPelreza_SpeedTrace_Client__File { get { return "File "; } }
        internal static string mpformPelreza_SpeedTrace_Client__StructureExplorer { get { return "Workspace Explorer"; } }
        internal static string mpformPelreza_SpeedTrace_Client__UCWorkspaceExplorer_trace_deleted { get { return "trace deleted"; } }
        internal static string mpformPelreza_SpeedTrace_Client__XMLFilter { get { return "XML files (*.xml)|*.xml|All files (*.*)|*.*"; } }
    }
}
