/*
 * Defines the contract for a dockable project view and for a host that exposes one.
 * IProjectDockContent combines docking, context-menu hosting, ISupportInitialize and
 * IShutdownGuard with project state, lifecycle events and commands. Its delegates pass the sending
 * view as the first argument, so one subscriber can serve several views and still tell which view
 * raised an event.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
    internal interface IProjectDockContent : WeifenLuo.WinFormsUI.Docking.IDockContent, IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard
    {
        string ProjectName
        {
            get;
			
        }

        ProjectNode SelectedNode
        {
            get;
            set;
        }

        /// <summary>
        /// ActiveProject is read-only here, while TargetProject below can also be assigned through
        /// the interface.
        /// </summary>
        Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project ActiveProject
        {
            get;
        }
        Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project TargetProject
        {
            get;
            set;
        }

        bool IsActive2
        {
            get;
        }

        bool IsDirty
        {
            get;
            set;
        }

        bool CanStart
        {
            get;
        }

        bool IsEnabled
        {
            get;
            set;
        }

        event ModifiedEventHandler ModifiedChanged;
		event ProjectEventHandler ProjectOpened;
        event ProjectEventHandler ProjectClosed;
        event ProjectEventHandler ProjectRecordingStarted;
        event ProjectEventHandler ProjectRecordingStopped;
        event ProjectMessageHandler MessageLogged;

        bool CanClose();

        void ActivateProject();
        /// <summary>
        /// force defaults to false, so a call with no argument asks for the non-forced close.
        /// </summary>
        void Close2(bool force = false);
        bool Validate();
        void SetSplitterPosition(int position, int secondaryPosition);
        void SetActivation(bool active);
        void SetStatusText(string text);
        void ShowInDock(DockPanel dockPanel, DockState dockState);
        /// <summary>
        /// notify defaults to true, so callers must pass false explicitly to load without
        /// notification.
        /// </summary>
        bool LoadProject(string path, bool reload, bool notify = true);

        /// <summary>
        /// Overload of ShowInDock that takes no panel or dock state.
        /// </summary>
        void ShowInDock();

        void Refresh();
        /// <summary>
        /// control defaults to null, so AttachControl() with no argument is a valid call.
        /// </summary>
        void AttachControl(Control control = null);

        void Stop();

        void Reset();
    }

    /// <summary>
    /// Exposes a project view together with a project name, so the two can be reached through one
    /// object.
    /// </summary>
    internal interface IProjectViewHost
    {
        IProjectDockContent ProjectView
        {
            get;
        }

        string ProjectName
        {
            get;
        }
    }

    /// <summary>
    /// The sender is the view itself; ProjectMessageHandler also carries a category and message
    /// text for the given project node.
    /// </summary>
    internal delegate void ModifiedEventHandler(IProjectDockContent sender, bool wasModified);
    internal delegate void ProjectEventHandler(IProjectDockContent sender, ProjectNode projectNode);
    internal delegate void ProjectMessageHandler(IProjectDockContent sender, ProjectNode projectNode, string category, string msg);
}
