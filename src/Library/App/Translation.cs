namespace App
{
    /// <summary>The studio's named texts with placeholders (their resource file is not in the first commit).</summary>
    internal static class Translation
    {
        internal const string MenuCommand_ActivateProject = "Activate {0} project(s)";
        internal const string MenuCommand_DeactivateProject = "Deactivate {0} project(s)";
        internal const string Studio_WorkspaceRoot = "Workspace '{0}' ({1} projects)";
        internal const string TreeFilterLabelProject = "Project: ";
    }
}
