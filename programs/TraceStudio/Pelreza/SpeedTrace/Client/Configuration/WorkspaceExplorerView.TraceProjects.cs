/*
 * Creates or reuses trace projects for executables and IIS applications, pushes recording filters
 * into a project, and reads a project's launch settings. Project lookups go through
 * TreeRoot.FindNode by project file path under SpeedTraceConfiguration.ProjectDir. New projects
 * come from ProjectFactory and are added and selected before ShowPpvHelper returns the project
 * document. The public filter methods wrap their work in a delegate and run it on the UI thread
 * through Invoke when InvokeRequired. Filter updates act on the first target process of the first
 * target computer, and end by setting StartTrace to null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;
using Newtonsoft.Json;

using App;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using SpeedTraceConfiguration = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration;

namespace Pelreza.SpeedTrace.Client.Configuration
{
	public partial class WorkspaceExplorerView
	{
        /// <summary>
        /// Returns null when the Properties folder or launchSettings.json is missing, or when
        /// reading or deserializing throws; a parse error is only written to Trace, so callers must
        /// handle null.
        /// </summary>
        private static LaunchSettingsFile GetLaunchSettings(string fullProjectPath)
        {
            var propertyDir = Path.Combine(fullProjectPath, "Properties");
            if (!Directory.Exists(propertyDir))
            {
                return null;
            }
            var lsFile = Path.Combine(propertyDir, "launchSettings.json");
            if (!File.Exists(lsFile))
            {
                return null;
            }

            try
            {
                var json = File.ReadAllText(lsFile);
                return JsonConvert.DeserializeObject<LaunchSettingsFile>(json);
            }
            catch (Exception)
            {
                Trace.WriteLine("[Error] parsing launchSettings.json");
                return null;
            }
        }
        /// <summary>
        /// Raises the containing form and then this control through native window calls. Any
        /// exception is swallowed, including the NullReferenceException from form.Handle when
        /// FindForm returns null, so a failed activation never stops the caller.
        /// </summary>
        private void ShowInFront()
        {
            try
            {
                var form = this.FindForm();
                WindowHelper.ShowWindowNative(form.Handle);
                WindowHelper.ShowWindowNative(this.Handle);
            }
            catch 
            {
            }
        }
        private IProjectDocument UpdateOrCreateGenericProject(string exeName, string profilerType)
        {
            // Maps the profiler type to a version tag: "ProfilerLegacy" gives "1.1",
            // "ProfilerX86x64" gives "4", and anything else gives ".Net". For example,
            // C:\app\Foo.exe with ProfilerX86x64 gives the project name "Foo.exe_4", with no
            // extension added.
            string runtimeVersion = ".Net";
            if(profilerType == "ProfilerLegacy")
            {
                runtimeVersion = "1.1";
            }
            else if(profilerType == "ProfilerX86x64")
            {
                runtimeVersion = "4";
            }
            var projectName = Path.GetFileName(exeName) + "_" + runtimeVersion;
            var projectFile = Path.Combine(SpeedTraceConfiguration.ProjectDir, projectName);

            // A node already registered under this path is reused, so repeated calls with the same
            // executable and profiler type return the same project instead of adding another.
            var project = TreeRoot.FindNode(projectFile, Guid.NewGuid()) as ProjectNode;
            if (project == null)
            {
                project = ProjectFactory.FromExe(projectFile, runtimeVersion);
                AddAndSelectProject(project);
            }

            return ShowPpvHelper(project);
        }
        private void TraceAspSynchronized(string startPage, int portNumber, string physicalPath, string virtualPath, string profilerType)
        {
            ShowInFront();

            var exeName = Path.GetFileName(physicalPath);
            exeName = PathHelper.MakeMaxLengthString(exeName);

            // physicalPath is passed both as the name source and as the physical path.
            var tracePpv = UpdateOrCreateAspProject(physicalPath, startPage, portNumber, physicalPath, virtualPath);

            var project = tracePpv.ProjectNode.TraceProject;
            // The arguments are set before SaveProject so that the saved file contains them, and
            // ResetModified runs after the save.
            project.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = physicalPath;

            tracePpv.CurrentProject = project;
            tracePpv.SaveProject(true);

            tracePpv.ProjectNode.ResetModified();

            // The trace session is registered only while the project node is still alive.
            if (!tracePpv.ProjectNode.IsDisposed)
            {
                MainForm.TraceSessionView.AddTraceSession(tracePpv.ProjectNode);
            }
        }
        private IProjectDocument UpdateOrCreateAspProject(string exeName, string startPage, int portNumber, string physicalPath, string virtualPath)
        {
            // The name is the last segment of the physical path plus "_IIS.xml", cut to the
            // maximum length by MakeMaxLengthFileName. For example, C:\sites\Shop gives
            // "Shop_IIS.xml".
            var projectName = Path.GetFileName(exeName) + "_IIS.xml";
            projectName = PathHelper.MakeMaxLengthFileName(projectName);

            var projectFile = Path.Combine(SpeedTraceConfiguration.ProjectDir, projectName);

            var project = TreeRoot.FindNode(projectFile, Guid.NewGuid()) as ProjectNode;
            if (project == null)
            {
                project = ProjectFactory.FromIISApp(projectName);
                AddAndSelectProject(project);
            }

            return ShowPpvHelper(project);
        }
        /// <summary>
        /// Always returns true and has no side effects.
        /// </summary>
        public bool Test()
        {
            return true;
        }
        /// <summary>
        /// Returns true even when no project document matches projectGuid, in which case nothing
        /// changes.
        /// </summary>
        public bool OptimizeTraceProjectsRecordingFilter(Guid projectGuid, string traceProjectFilterFilePath)
        {
            Action<string> action = argument =>
            {
                var ppv = GetPPVForProject(projectGuid);
                if (ppv != null)
                {
                    ppv.ActivateThreadSafe();

                    var filter = ppv.TraceProject.TargetComputer[0].TargetProcess[0].Filter;
                    FilterHelper.UpdateFilter(filter, traceProjectFilterFilePath);

                    ppv.StartTrace = null;
                }
            };

            if (InvokeRequired)
            {
                // new object[1] supplies the single null argument that Action<string> expects.
                // Invoke blocks until the UI thread has run the action, so the method returns only
                // after the filter is updated.
                Invoke(action, new object[1]);
            }
            else
            {
                action(null);
            }

            return true;
        }
        public bool OptimizeTraceProjectsRecordingFilter2(Guid projectGuid, string snapshotFilePath, string filterFilePath)
        {
            Action<string> action = argument =>
            {
                var ppv = GetPPVForProject(projectGuid);
                if (ppv != null)
                {
                    ppv.ActivateThreadSafe();

                    // Both filters are reset first, giving an empty enabled list and empty include
                    // and exclude entries, so no earlier entry remains unless UpdateFilter2 adds
                    // it.
                    SetFilterData(ppv.TraceProject.TargetComputer[0].TargetProcess[0].Filter, null);
                    SetRtaInstrumentationFilterData(ppv.TraceProject.TargetComputer[0].TargetProcess[0].Performance, null);
                    FilterHelper.UpdateFilter2(
                        ppv.TraceProject.TargetComputer[0].TargetProcess[0].Filter,
                        ppv.TraceProject.TargetComputer[0].TargetProcess[0].Performance,
                        snapshotFilePath,
                        filterFilePath);

                    ppv.StartTrace = null;
                }
            };

            if (InvokeRequired)
            {
                Invoke(action, new object[1]);
            }
            else
            {
                action(null);
            }

            return true;
        }
        /// <summary>
        /// Replaces the filter's list with a new enabled list sized to the entry count; null
        /// filterData leaves an empty but enabled list.
        /// </summary>
        private void SetFilterData(ProjectTargetComputerTargetProcessFilter filter, ProfileFilter filterData)
        {
            var item = filter;

            var list = new ProjectTargetComputerTargetProcessFilterList();
            list.ListEntry = new ListEntry[filterData != null ? filterData.ProfileFilterEntry.Length : 0];
            list.Enabled = true;
            item.List = list;
            if (filterData == null)
            {
                return;
            }

            int index = 0;
            foreach (var profileFilterEntry in filterData.ProfileFilterEntry)
            {
                // An entry counts as Active when it is included or excluded, so one with both
                // flags false is copied but inactive.
                var listEntry = new ListEntry()
                {
                    Group = (int)profileFilterEntry.Group,
                    GroupSpecified = profileFilterEntry.GroupSpecified,
                    Active = profileFilterEntry.Included || profileFilterEntry.Excluded,
                    Included = profileFilterEntry.Included,
                    Excluded = profileFilterEntry.Excluded,
                    Value = profileFilterEntry.FunctionPattern
                };
                filter.List.ListEntry[index] = listEntry;
                index++;
            }
        }
        /// <summary>
        /// Builds newline-separated pattern lists. An entry that is both included and excluded
        /// appears in both lists.
        /// </summary>
        private void SetRtaInstrumentationFilterData(ProjectTargetComputerTargetProcessPerformance performance, ProfileFilter filterData)
        {
            var includeBuilder = new StringBuilder();
            var excludeBuilder = new StringBuilder();
            if (filterData != null)
            foreach (var profileFilterEntry in filterData.ProfileFilterEntry)
            {
                if (profileFilterEntry.Included)
                {
                    includeBuilder.AppendLine(profileFilterEntry.FunctionPattern);
                }
                if (profileFilterEntry.Excluded)
                {
                    excludeBuilder.AppendLine(profileFilterEntry.FunctionPattern);
                }
            }

            // Selective instrumentation is switched on even when filterData is null, which leaves
            // both entry strings empty.
            performance.PerformanceInstrumentationEnableSelectiveInstrumentation = true;
            performance.PerformanceInstrumentationIncludeEntries = includeBuilder.ToString();
            performance.PerformanceInstrumentationExcludeEntries = excludeBuilder.ToString();
        }
        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base class
        /// release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
