/*
 * Keeps one dock view per project or trace-output node in a static cache keyed by the node's Guid,
 * and shows, updates, renames and sends status text to those views. Project views come from
 * GetOrLoadView(ProjectNode): the project is loaded from disk when the node has none, the panel is
 * built on the main form's thread, and its events are forwarded to the static events here.
 * Trace-output views are built from the converted output file and are not wired to those events.
 * In both cases, capture options in the first target process decide between TraceSettingsPanel2
 * and TraceSettingsPanel.
 */
using App.Options;
using System;
using Agent.IDataProvider;
using System.IO;
using System.Windows.Forms;
using System.DirectoryServices;
using Pelreza.Controls.TreeViewElementsHandling;
using Pelreza.Controls.TreeViewEditingHandling;
using Pelreza.Common.Security;
using Pelreza.Common.Multilingual;
using System.Drawing.Imaging;
using Pelreza.SpeedTrace.RemoteObject;
using Pelreza.SpeedTrace.Communicator.ErrorHandling;
using Pelreza.License.LicenseClientTypes;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.Common;
using System.Collections.Generic;

namespace App.Options
{
    internal static class ViewManager
    {
        /// <summary>
        /// Cache shared by every method here, keyed by node Id; only GetOrLoadView(ProjectNode)
        /// locks it.
        /// </summary>
        private static readonly Dictionary<Guid, IProjectDockContent> views = new Dictionary<Guid, IProjectDockContent>();

        internal static event ProjectEventHandler Opened;

        internal static event ProjectEventHandler Saved;

        internal static event ProjectEventHandler Refreshed;

        internal static event ProjectEventHandler Cleared;

        internal static event ProjectMessageHandler ViewChanged;

        internal static event ModifiedEventHandler ProjectChanged;

        internal static event SessionCountHandler SampleRequested;

        /// <summary>
        /// Fetches or builds the view, points it at the node and syncs its activation, then docks
        /// it through a synchronous Invoke on the main form, so the view is shown by the time this
        /// returns.
        /// </summary>
        internal static IProjectDockContent ShowView(ProjectNode node, DockPanel dockPanel)
        {
            ViewManager.ShowViewState state = new ViewManager.ShowViewState();
            state.dockPanel = dockPanel;
            state.View = ViewManager.GetOrLoadView(node);
            state.View.SelectedNode = node;
            ViewManager.UpdateView(node);
            object obj = MainForm.Instance.Invoke(new MethodInvoker(state.ShowViewOnUiThread));
            return state.View;
        }

        internal static IProjectDockContent ShowView(OutputNode outputNode, DockPanel dockPanel)
        {
            // Runs on the calling thread, unlike the ProjectNode overload, which docks through the
            // main form's Invoke.
            IProjectDockContent view = ViewManager.GetOrLoadView(outputNode);
            view.ActivateProject();
            view.Close2(false);
            ((DockContent)view).Show(dockPanel, DockState.Document);
            return view;
        }

        /// <summary>
        /// Returns null for a null node. Unlike project views, a view built here gets no event
        /// forwarding.
        /// </summary>
        private static IProjectDockContent GetOrLoadView(OutputNode outputNode)
        {
            if (outputNode == null)
            {
                return null;
            }
            if (ViewManager.views.ContainsKey(outputNode.Id))
            {
                return ViewManager.views[outputNode.Id];
            }
            string fullPath = outputNode.FullPath;
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("TraceData file doesn't exists: " + fullPath, fullPath);
            }
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput traceOutput = Pelreza.SpeedTrace.Migration.OutputConverter.LoadOutput(fullPath);
            IProjectDockContent view = null;
            if (ViewManager.HasCaptureOptions(traceOutput.Project))
            {
                view = new TraceSettingsPanel2(traceOutput.Project);
            }
            else
            {
                view = new TraceSettingsPanel(traceOutput.Project);
            }
            ViewManager.views[outputNode.Id] = view;
            return view;
        }

        internal static bool HasView(ProjectNode item)
        {
            return item != null && ViewManager.views.ContainsKey(item.Id);
        }

        /// <summary>
        /// Checks the cache under the lock, loads outside it, then checks again before storing. If
        /// another caller stored a view for the same Id meanwhile, that view is returned and the
        /// one just built is dropped, though its events stay subscribed.
        /// </summary>
        internal static IProjectDockContent GetOrLoadView(ProjectNode item)
        {
            ViewManager.LoadViewState state = new ViewManager.LoadViewState();
            state.item = item;
            if (state.item == null)
                return null;
            IProjectDockContent cached;
            lock (ViewManager.views)
            {
                if (ViewManager.views.TryGetValue(state.item.Id, out cached))
                    return cached;
            }
            // A node that already holds its project skips the file check and the disk load.
            state.project = state.item.TraceProject;
            if (state.project == null)
            {
                if (!File.Exists(state.item.FullPath))
                    throw new FileNotFoundException("TraceData file doesn't exists: " + state.item.FullPath, state.item.FullPath);
                state.project = Pelreza.SpeedTrace.Migration.ProjectConverter.LoadProject(state.item.FullPath);
            }
            state.view = null;
            // The panel is created on the main form's thread, and the call blocks until it exists.
            object obj = MainForm.Instance.Invoke(new MethodInvoker(state.CreateAndWireView));
            lock (ViewManager.views)
            {
                if (ViewManager.views.TryGetValue(state.item.Id, out cached))
                    return cached;
                ViewManager.views[state.item.Id] = state.view;
            }
            return state.view;
        }

        private static bool HasCaptureOptions(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project)
        {
            return ViewManager.HasMemoryOptions(project) || ViewManager.HasPerformanceOptions(project);
        }

        private static bool HasMemoryOptions(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project)
        {
            // Only the first target computer and its first process are checked; empty collections
            // throw here.
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessMemory memory = project.TargetComputer[0].TargetProcess[0].Memory;
            if (memory == null)
                return false;
            return memory.CaptureMemoryOverview
                || memory.CaptureMemoryHeapDetails
                || memory.EnableGCRootTracking
                || memory.EnableGDIResourceTracking
                || memory.RecordManagedAllocStacks;
        }

        private static bool HasPerformanceOptions(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project)
        {
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessPerformance performance = project.TargetComputer[0].TargetProcess[0].Performance;
            if (performance == null)
                return false;
            return performance.EnableDebugEvents
                || performance.EnableFileIoEvents
                || performance.EnableNetworkEvents
                || performance.EnablePerformanceTimeline
                || performance.ProfilerSamplingRateMs > 0d;
        }

        public static void UpdateAllViews()
        {
            // Any handler that adds or removes cache entries during this loop makes the
            // enumeration throw.
            foreach (Guid guid in ViewManager.views.Keys)
            {
                // Both values start at 0 and are passed by ref. With no subscriber the splitter
                // gets (0, 0); with several, each handler sees the values the previous one left.
                int num = 0;
                int num2 = 0;
                SessionCountHandler handler = ViewManager.SampleRequested;
                if (handler != null)
                {
                    handler(guid, ref num, ref num2);
                }
                ViewManager.views[guid].SetSplitterPosition(num, num2);
            }
        }

        public static void UpdateView(ProjectNode node)
        {
            // Nodes without a cached view are ignored; this never loads one.
            if (!ViewManager.views.ContainsKey(node.Id))
            {
                return;
            }
            ViewManager.views[node.Id].SetActivation(node.IsActive);
        }

        internal static void SetStatusMessage(ProjectNode node, string message)
        {
            // This can load and cache a view just to learn that it is inactive, after which
            // nothing is shown.
            IProjectDockContent view = ViewManager.GetOrLoadView(node);
            if (view == null || !view.IsActive2)
            {
                return;
            }
            // Off the view's thread, the method calls itself again through Invoke; on that second
            // pass the view comes from the cache.
            if (ControlHelper.InvokeRequired((Control)view))
            {
                ((Control)view).Invoke(new ViewManager.SetStatusMessageCallback(ViewManager.SetStatusMessage), new object[]
                {
                    node,
                    message
                });
                return;
            }
            // Docks the view in the main panel and brings it forward before the text is set.
            view = ViewManager.ShowView(node, MainForm.Instance.DockPanel);
            view.SetStatusText(message);
        }

        internal static void RenameView(ProjectNode node, ProjectNode newNode)
        {
            // Only views already cached are renamed; nothing is loaded.
            if (!ViewManager.HasView(node))
                return;
            IProjectDockContent view = ViewManager.GetOrLoadView(node);
            view.SelectedNode = newNode;
            view.ActiveProject.GUID = newNode.Id.ToString();
            view.TargetProject.GUID = newNode.Id.ToString();
            ((DockContent)view).Text = ((DockContent)view).TabText = newNode.Name;
            // The old key is removed before the new one is set, so when both Ids are equal the
            // view stays cached.
            ViewManager.views.Remove(node.Id);
            ViewManager.views[newNode.Id] = view;
        }

        /// <summary>
        /// Carries the view and panel into the UI-thread callback used by ShowView.
        /// </summary>
        private sealed class ShowViewState
        {
            internal void ShowViewOnUiThread()
            {
                this.View.Close2(false);
                this.View.ShowInDock(this.dockPanel, DockState.Document);
            }

            public IProjectDockContent View;

            public DockPanel dockPanel;
        }

        private delegate void SetStatusMessageCallback(ProjectNode node, string message);

        /// <summary>
        /// Carries the node, the loaded project and the created view across the Invoke in
        /// GetOrLoadView.
        /// </summary>
        private sealed class LoadViewState
        {
            internal void CreateAndWireView()
            {
                if (ViewManager.HasCaptureOptions(this.project))
                    this.view = new TraceSettingsPanel2(this.project);
                else
                    this.view = new TraceSettingsPanel(this.project);
                // += copies each event's handler list as it is now; handlers added to the static
                // events later don't receive this view's events, and a null event adds nothing.
                this.view.ProjectOpened += ViewManager.Opened;
                this.view.ProjectClosed += ViewManager.Saved;
                this.view.ProjectRecordingStarted += ViewManager.Refreshed;
                this.view.ProjectRecordingStopped += ViewManager.Cleared;
                this.view.MessageLogged += ViewManager.ViewChanged;
                this.view.ModifiedChanged += ViewManager.ProjectChanged;
                this.view.SelectedNode = this.item;
            }

            public Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project project;

            public IProjectDockContent view;

            public ProjectNode item;
        }
    }
}
