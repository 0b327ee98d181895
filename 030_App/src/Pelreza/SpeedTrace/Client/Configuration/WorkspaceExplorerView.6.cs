/*
 * Part of the workspace explorer docking view, holding helpers that other parts of the view run as
 * callbacks. It moves project creation onto the UI thread when the user has any rights and the
 * main form is not being disposed. It waits up to about 30 seconds for a started process to show a
 * main window, then reactivates the explorer. It opens a filtered copy of a saved project by
 * cloning it and loading a version 1.3 profile filter from an XML file. Each helper class carries
 * the fields its callback reads.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Soap;
using Pelreza.SpeedTrace.Recording;
using Pelreza.SpeedTrace.Configuration;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.Configuration.DataMembers;
using Pelreza.SpeedTrace.Client.Dialogs;
using Pelreza.SpeedTrace.Communication;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Persistence;
using Pelreza.SpeedTrace.Hk;
using Pelreza.SpeedTrace.Client.SourceCodeSelector;
using Pelreza.SpeedTrace.LogViewer;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Client.Resources;
using Pelreza.Extern.Controls;
using Pelreza.SpeedTrace.Security;
using System.Threading;
using Pelreza.SpeedTrace.TraceAnalyzer.NewChart;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TrendLine;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;
using Pelreza.SpeedTrace.RemoteObject;
using System.Xml;
using System.Xml.Serialization;
using App.Options;


namespace Pelreza.SpeedTrace.Client.Configuration
{
    /// <summary>
    /// Configuration Workspace Explorer View
    /// </summary>
    public partial class WorkspaceExplorerView : WeifenLuo.WinFormsUI.Docking.DockContent, ISTPRoom
    {
        void InvokeProjectCreation(object x)
        {
            // Returns without marshalling when the license manager reports no rights or the main
            // form is being disposed.
            if (!MainForm.Instance.Lm.HasAnyRights())
                return;
            if (MainForm.Instance.Disposing)
                return;
            // The two-element array of nulls fills the sender and EventArgs slots of the
            // EventHandler signature; Invoke is synchronous, so the calling thread blocks until
            // CreateProjectIfNeededBridge finishes on the UI thread.
            object o = this.Invoke(new EventHandler(CreateProjectIfNeededBridge), new object[2]);
        }

        private sealed class ProjectCreator
        {
            public ProjectNode project;

            internal object CreateProject()
            {
                // Shows the held project in the main form's dock panel and returns whatever
                // ViewManager.ShowView returns.
                return ViewManager.ShowView(project, MainForm.Instance.DockPanel);
            }
        }

        private sealed class MainWindowWaiter
        {
            public Process process;
            public WorkspaceExplorerView Owner;

            internal void WaitForMainWindow(object x)
            {
                try
                {
                    // Polls at most 300 times with 100 ms sleeps, about 30 seconds, and stops
                    // early when the process exits or reports a non-empty main window title.
                    for (int i = 0; i < 300; i++)
                    {
                        // Refresh is required because Process caches values such as
                        // MainWindowTitle and HasExited after the first read.
                        process.Refresh();
                        if (process.HasExited)
                            break;
                        if (!string.IsNullOrEmpty(process.MainWindowTitle))
                            break;
                        Thread.Sleep(100);
                    }
                }
                catch (Exception)
                {
                }
                // Runs after a timeout or a swallowed exception as well, so the owner form is
                // reactivated in every case.
                ControlHelper.ActivateForm(Owner);
            }
        }

        private sealed class ProjectOpener
        {
            public WorkspaceExplorerView Explorer;
            public Guid projectGuid;
            public string traceProjectFilterFilePath;

            internal void OpenProjectWithFilter(string s)
            {
                // A Guid with no matching ProjectNode makes the method throw a localized
                // ArgumentException.
                ProjectNode node = Explorer.TreeRoot.FindNode(null, projectGuid) as ProjectNode;
                if (node == null)
                    throw new ArgumentException(StringTable.GetString(82489));
                // Saving before cloning means the clone starts from the project's current state.
                node.Save();
                ProjectNode clone = Explorer.CloneProjectCore(node, true);
                clone.Name = clone.Name.Replace(StringTable.GetString(62719), StringTable.GetString(82524));
                Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilter filter = null;
                using (StreamReader reader = new StreamReader(traceProjectFilterFilePath))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTD processing is prohibited and the resolver is cleared, so the filter file
                    // cannot pull in DTDs or external entities.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(reader.BaseStream, settings))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilter));
                        // The as-cast leaves filter null if the document deserializes to a
                        // different type.
                        filter = serializer.Deserialize(xmlReader) as Pelreza.SpeedTrace.Migration.ProfileFilterV1_3.ProfileFilter;
                    }
                }
                // Requires the clone to have at least one target computer with one target process;
                // only the first process receives the loaded filter.
                Explorer.SetFilterData(clone.TraceProject.TargetComputer[0].TargetProcess[0].Filter, filter);
                IProjectDockContent content = Explorer.ShowPpvHelper(clone);
                ((DockContent)content).TabText = clone.Name;
                content.TargetProject = clone.TraceProject;
                content.Close2(true);
                // Saving last persists the applied filter and the new name on the clone.
                clone.Save();
            }
        }

        #region delegates
        private delegate void TraceExeDelegate(
            string startProgram, string startUrl, string startPage, string workingDirectory,
            string commandLineArguments, string fullProjectPath, string outputFileName, string outputPath);
        private delegate void TraceAspDelegate(
            string startPage, int portNumber, string physicalPath, string virtualPath);
        private delegate void ErrorDelegate(
            Guid guid, string errorMsg);

        #endregion
    }
}
