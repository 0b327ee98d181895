using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
    /// <summary>
    /// A project's recording-settings document in the dock panel (TraceConfigurationForm for a
    /// trace project, OptionsForm for a memory or performance project), as the main window, the
    /// workspace explorer, the sessions view and TraceDocuments use it.
    /// </summary>
    internal interface IProjectDocument : IShutdownPolicy
    {
        /// <summary>The workspace node of the project shown.</summary>
        ProjectNode ProjectNode { get; set; }

        /// <summary>The settings as saved in the project file.</summary>
        Project ParentProject { get; }

        /// <summary>The settings as the document shows them, edits included.</summary>
        Project CurrentProject { get; set; }

        /// <summary>The settings the document records with (its current project).</summary>
        Project TraceProject { get; }

        /// <summary>A recording start that waits for the document; cleared when its filter changes.</summary>
        object StartTrace { get; set; }

        bool IsDirty { get; set; }
        bool IsEnabled { get; set; }
        bool IsReadOnly { get; }
        bool IsRecording { get; }

        event ProjectEventHandler ProjectOpened;
        event ProjectEventHandler ProjectClosed;
        event ProjectEventHandler ProjectSaved;
        event ProjectEventHandler ProjectRenamed;
        event LogEventHandler LogMessage;
        event ModifiedEventHandler ModifiedChanged;

        /// <summary>Reads the settings of a project file into the document.</summary>
        bool LoadProject(string path, bool reload, bool notify);

        /// <summary>Writes the shown settings to the project file; false asks nothing and only takes the shown settings over.</summary>
        bool SaveProject(bool save);

        /// <summary>Saves to the given path; a refusal (or a failed check) answers false.</summary>
        bool ConfirmAction(string path, bool save, bool askUser);

        /// <summary>Brings the document to the front from any thread.</summary>
        void ActivateThreadSafe();

        /// <summary>True while the document holds changes to save (the main window enables Save by it).</summary>
        bool CanClose();
        bool TryOpen(bool askUser);
        void ShowInPanel(DockPanel dockPanel, DockState dockState);
        void BindToControl(Control control);
        void Refresh();
        void Reset();
        void Start();
        void Stop();
        void Deactivate(bool save);
        void SetStatus(string status);
        void SetState(int stopped, int started, int stopping);
        void UpdateStatistics(int stopped, int started, int stopping);
        void UpdateStatistics(int[] statistics);
    }

    /// <summary>A window that may hold back the application's shutdown.</summary>
    public interface IShutdownPolicy
    {
        bool IsShutDownAllowed { get; }
    }

    internal delegate void ProjectEventHandler(IProjectDocument sender, ProjectNode projectNode);

    internal delegate void LogEventHandler(IProjectDocument sender, ProjectNode projectNode, string category, string msg);

    internal delegate void ModifiedEventHandler(IProjectDocument sender, bool wasModified);

    /// <summary>The handlers add their session counts to the totals passed by reference.</summary>
    public delegate void SessionCountHandler(Guid projectGuid, ref int stoppedSingleSessions, ref int startedSingleSessions, ref int stoppingSingleSessions);

    public delegate void TraceNodeArchiveHandler(ProjectNode node, Pelreza.SpeedTrace.Recording.TraceOutput traceOutput, ArchiveNode archiveNode);

    public delegate void SessionEventHandler(ProjectNode node, Pelreza.SpeedTrace.Recording.SingleTraceSession session,
        Pelreza.SpeedTrace.Recording.TraceState traceState, Pelreza.SpeedTrace.Client.Configuration.Views.EventType eventType, string message, CounterSet counters);

    public delegate void AgentShutdownHandler(object sender, bool force);

    /// <summary>A text handed on (the assembly browser's trigger method).</summary>
    public delegate void MessageHandler(string s);
}
