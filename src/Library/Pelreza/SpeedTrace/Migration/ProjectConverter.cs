using System;
using System.IO;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace Pelreza.SpeedTrace.Migration
{
    /// <summary>
    /// Loads project files (.xpt) of any known schema and upgrades projects of older schemas to
    /// the current one; OutputConverter uses it for the project inside a trace output.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ProjectConverter
    {
        public ProjectConverter()
        {
        }

        /// <summary>
        /// Reads a project file and returns it in the current schema. Throws
        /// NotImplementedException for a schema version it does not know.
        /// </summary>
        public static Project LoadProject(string fileName)
        {
            VersionInfo vi = new VersionInfo(fileName);

            if (vi.SchemaVersion == VersionInfo.SchemaVersionOutput_V1_1)
            {
                return ConvertFrom((TraceOutputV1_1.Project)Deserialize(fileName, typeof(TraceOutputV1_1.Project)));
            }
            if (vi.SchemaVersion == VersionInfo.SchemaVersionOutput_V1_2)
            {
                return ConvertFrom((TraceOutputV1_2.Project)Deserialize(fileName, typeof(TraceOutputV1_2.Project)));
            }
            if (vi.SchemaVersion == VersionInfo.LatestVersionOfProject)
            {
                return ToCurrentVersion((Project)Deserialize(fileName, typeof(Project)));
            }
            throw new NotImplementedException("Cannot convert project (unknown version).");
        }

        /// <summary>
        /// Creates an empty project of the latest schema. An empty guid asks for a new one.
        /// </summary>
        public static Project CreateDefaultProject(Guid guid)
        {
            Project project = new Project();
            project.SchemaVersion = VersionInfo.LatestVersionOfProject;
            project.ProductVersion = VersionInfo.GetProductVersion();
            project.GUID = (guid == Guid.Empty ? Guid.NewGuid() : guid).ToString();
            return project;
        }

        /// <summary>
        /// A project already in the current schema keeps its objects; only the schema stamp is
        /// renewed.
        /// </summary>
        public static Project ToCurrentVersion(Project project)
        {
            project.SchemaVersion = VersionInfo.LatestVersionOfProject;
            return project;
        }

        /// <summary>
        /// Version 1.1 projects have the layout of version 1.2, so they are read again as 1.2 and
        /// converted from there.
        /// </summary>
        public static Project ConvertFrom(TraceOutputV1_1.Project oldProject)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TraceOutputV1_1.Project));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, oldProject);
            XmlSerializer serializer2 = new XmlSerializer(typeof(TraceOutputV1_2.Project));
            return ConvertFrom((TraceOutputV1_2.Project)serializer2.Deserialize(new StringReader(writer.ToString())));
        }

        public static Project ConvertFrom(TraceOutputV1_2.Project oldProject)
        {
            Project project = new Project();
            project.SchemaVersion = VersionInfo.LatestVersionOfProject;
            project.ProductVersion = oldProject.ProductVersion;
            project.GUID = oldProject.GUID;
            project.Name = oldProject.Name;

            if (oldProject.TargetComputer != null)
            {
                project.TargetComputer = new ProjectTargetComputer[oldProject.TargetComputer.Length];
                for (int c = 0; c < project.TargetComputer.Length; c++)
                {
                    TraceOutputV1_2.ProjectTargetComputer oldComputer = oldProject.TargetComputer[c];
                    ProjectTargetComputer computer = new ProjectTargetComputer();
                    computer.Name = oldComputer.Name;
                    computer.IPAddress = oldComputer.IPAddress;
                    if (oldComputer.TargetProcess != null)
                    {
                        computer.TargetProcess = new ProjectTargetComputerTargetProcess[oldComputer.TargetProcess.Length];
                        for (int p = 0; p < computer.TargetProcess.Length; p++)
                        {
                            computer.TargetProcess[p] = ConvertFrom(oldComputer.TargetProcess[p]);
                        }
                    }
                    project.TargetComputer[c] = computer;
                }
            }
            return project;
        }

        private static ProjectTargetComputerTargetProcess ConvertFrom(TraceOutputV1_2.ProjectTargetComputerTargetProcess oldProcess)
        {
            ProjectTargetComputerTargetProcess process = new ProjectTargetComputerTargetProcess();
            process.Name = oldProcess.Name;
            process.Enabled = oldProcess.Enabled;

            if (oldProcess.StartCommand != null)
            {
                process.StartCommand = new ProjectTargetComputerTargetProcessStartCommand();
                process.StartCommand.Location = oldProcess.StartCommand.Location;
                process.StartCommand.ArgumentToolTip = oldProcess.StartCommand.ArgumentToolTip;
                process.StartCommand.Arguments = oldProcess.StartCommand.Arguments;
                process.StartCommand.WorkingDirectory = oldProcess.StartCommand.WorkingDirectory;
                process.StartCommand.StartFromDesktop = oldProcess.StartCommand.StartFromDesktop;
                process.StartCommand.StartFromDesktopSpecified = oldProcess.StartCommand.StartFromDesktopSpecified;
            }

            if (oldProcess.TraceBuffer != null)
            {
                process.TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer();
                process.TraceBuffer.Limit = oldProcess.TraceBuffer.Limit;
                // Both old kinds (Limited, WrapAround) keep their names in the current schema.
                process.TraceBuffer.Kind = (ProjectTargetComputerTargetProcessTraceBufferKind)Enum.Parse(
                    typeof(ProjectTargetComputerTargetProcessTraceBufferKind), oldProcess.TraceBuffer.Kind.ToString());
                process.TraceBuffer.AutoSaveToDisk = oldProcess.TraceBuffer.AutoSaveToDisk;
                process.TraceBuffer.AutoSaveToDiskSpecified = oldProcess.TraceBuffer.AutoSaveToDiskSpecified;
                process.TraceBuffer.AutoSaveCacheSize = oldProcess.TraceBuffer.AutoSaveCacheSize;
                process.TraceBuffer.AutoSaveCacheSizeSpecified = oldProcess.TraceBuffer.AutoSaveCacheSizeSpecified;
                process.TraceBuffer.AutoSaveFileName = oldProcess.TraceBuffer.AutoSaveFileName;
                process.TraceBuffer.AutoSaveMaxSize = oldProcess.TraceBuffer.AutoSaveMaxSize;
                process.TraceBuffer.AutoSaveMaxSizeSpecified = oldProcess.TraceBuffer.AutoSaveMaxSizeSpecified;
            }

            if (oldProcess.ThreadTracing != null)
            {
                process.ThreadTracing = new ProjectTargetComputerTargetProcessThreadTracing();
                process.ThreadTracing.Kind = oldProcess.ThreadTracing.Kind == TraceOutputV1_2.ProjectTargetComputerTargetProcessThreadTracingKind.Single
                    ? ProjectTargetComputerTargetProcessThreadTracingKind.CurrentThread
                    : ProjectTargetComputerTargetProcessThreadTracingKind.All;
            }

            if (oldProcess.Filter != null)
            {
                // The separate inclusion and exclusion lists become one list whose entries carry
                // their kind; an entry is active when its old list was enabled.
                process.Filter = new ProjectTargetComputerTargetProcessFilter();
                process.Filter.List = new ProjectTargetComputerTargetProcessFilterList();
                System.Collections.Generic.List<ListEntry> entries = new System.Collections.Generic.List<ListEntry>();
                if (oldProcess.Filter.InclusionList != null)
                {
                    process.Filter.List.Enabled |= oldProcess.Filter.InclusionList.Enabled;
                    AddEntries(entries, oldProcess.Filter.InclusionList.ListEntry, oldProcess.Filter.InclusionList.Enabled, true);
                }
                if (oldProcess.Filter.ExclusionList != null)
                {
                    process.Filter.List.Enabled |= oldProcess.Filter.ExclusionList.Enabled;
                    AddEntries(entries, oldProcess.Filter.ExclusionList.ListEntry, oldProcess.Filter.ExclusionList.Enabled, false);
                }
                process.Filter.List.ListEntry = entries.ToArray();
            }

            if (oldProcess.Trigger != null && oldProcess.Trigger.Start != null)
            {
                TraceOutputV1_2.ProjectTargetComputerTargetProcessTriggerStart oldStart = oldProcess.Trigger.Start;
                process.Trigger = new ProjectTargetComputerTargetProcessTrigger();
                process.Trigger.Start = new ProjectTargetComputerTargetProcessTriggerStart();
                if (oldStart.Arming != null)
                {
                    process.Trigger.Start.Arming = new ProjectTargetComputerTargetProcessTriggerStartArming();
                    process.Trigger.Start.Arming.Immediate = oldStart.Arming.Immediate;
                    if (oldStart.Arming.MethodBased != null)
                    {
                        process.Trigger.Start.Arming.MethodBased = ConvertFrom(oldStart.Arming.MethodBased);
                    }
                }
                if (oldStart.WakeupTime != null)
                {
                    process.Trigger.Start.WakeupTime = new ProjectTargetComputerTargetProcessTriggerStartWakeupTime();
                    process.Trigger.Start.WakeupTime.Value = oldStart.WakeupTime.Value;
                    process.Trigger.Start.WakeupTime.Unit = ConvertFrom(oldStart.WakeupTime.Unit);
                }
            }
            return process;
        }

        private static void AddEntries(System.Collections.Generic.List<ListEntry> entries, TraceOutputV1_2.ListEntry[] oldEntries, bool active, bool included)
        {
            if (oldEntries == null)
            {
                return;
            }
            foreach (TraceOutputV1_2.ListEntry oldEntry in oldEntries)
            {
                ListEntry entry = new ListEntry();
                entry.Value = oldEntry.Value;
                entry.Included = included;
                entry.Excluded = !included;
                entry.Active = active;
                entries.Add(entry);
            }
        }

        private static ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased ConvertFrom(TraceOutputV1_2.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased oldMethodBased)
        {
            ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased methodBased = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased();
            methodBased.Enabled = oldMethodBased.Enabled;
            TraceOutputV1_2.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent oldEvent = oldMethodBased.CallstackStartEvent;
            if (oldEvent == null)
            {
                return methodBased;
            }
            methodBased.CallstackStartEvent = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent();
            methodBased.CallstackStartEvent.NumberOfCalls = oldEvent.NumberOfCalls;
            if (oldEvent.Callstack != null)
            {
                methodBased.CallstackStartEvent.Callstack = new Callstack();
                if (oldEvent.Callstack.Method != null)
                {
                    methodBased.CallstackStartEvent.Callstack.Method = new CallstackMethod();
                    methodBased.CallstackStartEvent.Callstack.Method.Name = oldEvent.Callstack.Method.Name;
                }
                if (oldEvent.Callstack.ParentMethod != null)
                {
                    methodBased.CallstackStartEvent.Callstack.ParentMethod = new CallstackParentMethod();
                    methodBased.CallstackStartEvent.Callstack.ParentMethod.Name = oldEvent.Callstack.ParentMethod.Name;
                    methodBased.CallstackStartEvent.Callstack.ParentMethod.Enabled = oldEvent.Callstack.ParentMethod.Enabled;
                }
            }
            if (oldEvent.RecordingStartDelay != null)
            {
                methodBased.CallstackStartEvent.RecordingStartDelay = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay();
                methodBased.CallstackStartEvent.RecordingStartDelay.Value = oldEvent.RecordingStartDelay.Value;
                methodBased.CallstackStartEvent.RecordingStartDelay.Unit = ConvertFrom(oldEvent.RecordingStartDelay.Unit);
            }
            return methodBased;
        }

        /// <summary>
        /// The old units (MicroSeconds, MilliSeconds, Seconds, Minutes) are written in lower case
        /// in the current schema.
        /// </summary>
        private static ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit ConvertFrom(TraceOutputV1_2.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit oldUnit)
        {
            return (ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit)Enum.Parse(
                typeof(ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit), oldUnit.ToString().ToLowerInvariant());
        }

        private static object Deserialize(string fileName, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (StreamReader reader = new StreamReader(fileName))
            {
                return serializer.Deserialize(reader.BaseStream);
            }
        }
    }
}
