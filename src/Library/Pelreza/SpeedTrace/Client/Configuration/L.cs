namespace Pelreza.SpeedTrace.Client.Configuration
{
    /// <summary>
    /// The workspace explorer's named texts (their resource file is not in the first commit).
    /// </summary>
    internal static class L
    {
        internal static class cs
        {
            internal const string Workspace_Explorer_DeleteFolder_Message = "Delete {0} items";
            internal const string Workspace_Explorer_DeleteFolder_NameQuote = "'";
            internal const string Workspace_Explorer_DeleteFolder_ConfirmationQuestionSuffix = "?";
            internal const string Workspace_Explorer_DeleteFolder_ConfirmationTitle = "Delete";
            internal const string Workspace_Explorer_NewProjectName = "New Project";
            internal const string Workspace_AddProject_FileFilter = "Project files (*.xml)|*.xml|All files (*.*)|*.*";
            internal const string Workspace_AddArchive_SnapshotFileFilter = "Traces (*.xpt)|*.xpt";
            internal const string Workspace_AddArchive_RtaFileFilter = "|Runtime snapshots (*.rtaso)|*.rtaso";
            internal const string Workspace_ArchiveTree_RtaRuntimeFileExtension = ".rtaso";
            internal const string General_AddingProjectFolder = "Adding project";
            internal const string appl_Commands_GenericNames_Extension_RTA = ".rtaso";
            internal const string appl_Commands_GenericNames_Extension_Sampling = ".sampling";
        }

        /// <summary>The user's folder settings that name a new project's template (empty: the default template).</summary>
        internal static class UserSettings
        {
            internal const string Directories_BinariesDir = "";
            internal const string Directories_WorkingPathsConfig = "";
            internal const string Directories_SymbolPathsConfig = "";
            internal const string Directories_IgnoreCallGraphFunctionsConfig = "";
        }
    }
}
