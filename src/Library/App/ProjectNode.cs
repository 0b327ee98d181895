using System;
using System.Drawing;
using System.IO;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
    /// <summary>
    /// A trace project in the workspace tree: its project file, its recording settings (the
    /// TraceProject read from that file) and the traces recorded with it, held in two folders
    /// below it: the temporary traces and the archived (persistent) ones.
    /// </summary>
    public class ProjectNode : WorkspaceItem
    {
        private readonly TempFolderNode archiveFolder = new TempFolderNode();
        private readonly PersistentFolderNode secondaryArchiveFolder = new PersistentFolderNode();
        private Project traceProject;

        public ProjectNode()
        {
            Guid = Guid.NewGuid();
        }

        /// <summary>A project as the workspace file lists it; its archives are added by the base constructor.</summary>
        public ProjectNode(WorkspaceProject project) : base(project)
        {
            Guid = project.ProjectGuid;
            FullPath = project.GetFullPath(WorkspaceFolderMgr.RootPath);
            IsActive = project.Active;
            IsDisabled = project.Disabled;
        }

        /// <summary>The traces recorded with the project.</summary>
        public TempFolderNode ArchiveFolder
        {
            get { return archiveFolder; }
        }

        /// <summary>The traces the user archived, which a cleanup keeps.</summary>
        public PersistentFolderNode SecondaryArchiveFolder
        {
            get { return secondaryArchiveFolder; }
        }

        /// <summary>The recording settings; null until set or read by LoadProject.</summary>
        public Project TraceProject
        {
            get { return traceProject; }
            set { traceProject = value; }
        }

        public Guid GUID
        {
            get { return Guid; }
            set { Guid = value; }
        }

        public Guid Key
        {
            get { return Guid; }
            set { Guid = value; }
        }

        public Guid Id
        {
            get { return Guid; }
        }

        public Guid ProjectGuid
        {
            get { return Guid; }
            set { Guid = value; }
        }

        /// <summary>The GUID that the agent knows the project's sessions by.</summary>
        public Guid ProjectConfigurationGuid
        {
            get { return Guid; }
        }

        /// <summary>The project itself, for the code that walks from a trace to its project.</summary>
        public ProjectNode OwnerProject
        {
            get { return this; }
        }

        public string ProjectName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>The name without the file's extension.</summary>
        public string DisplayName
        {
            get { return Path.GetFileNameWithoutExtension(Name ?? ""); }
            set { Name = value + Path.GetExtension(Name ?? ""); }
        }

        /// <summary>True while the project takes part in recording.</summary>
        public bool IsActive { get; set; }

        public bool isActiveProject
        {
            get { return IsActive; }
        }

        public bool IsActivated
        {
            get { return IsActive; }
            set { IsActive = value; }
        }

        /// <summary>True while the recording settings hold changes not written to the project file.</summary>
        public bool ProjectModified { get; set; }

        public bool IsOpen { get; set; }

        /// <summary>Set once a document has taken the project's activation request.</summary>
        public bool Handled { get; set; }

        /// <summary>Set when a document asks the explorer to reread the project.</summary>
        public bool RefreshRequested { get; set; }

        /// <summary>Set once the project was removed from the workspace.</summary>
        public bool IsDisposed { get; private set; }

        public override void Remove()
        {
            base.Remove();
            IsDisposed = true;
        }

        public bool IsReadOnly { get; set; }

        public Icon Icon { get; set; }

        /// <summary>The session counts (stopped, started, all) last reported for the project.</summary>
        public int[] Statistics { get; } = new int[3];

        /// <summary>Reads the recording settings from the project file.</summary>
        public void LoadProject()
        {
            traceProject = ProjectConverter.LoadProject(FullPath);
        }

        /// <summary>Writes the recording settings to the project file and clears the modified marks.</summary>
        public void MarkClean()
        {
            if (traceProject != null && !string.IsNullOrEmpty(FullPath))
                new XmlFileStore<Project>(traceProject, FullPath, null).SaveXmlOverwrite();
            ProjectModified = false;
            ResetModified();
        }

        /// <summary>Writes the recording settings to another file; the node keeps its path.</summary>
        public void SaveRevision(string fileName)
        {
            if (traceProject == null)
                LoadProject();
            new XmlFileStore<Project>(traceProject, fileName, null).SaveXmlOverwrite();
        }

        /// <summary>Copies the project file to a new path (the node stays on the old one).</summary>
        public void createCopyOfTraceProject(string newPath)
        {
            if (traceProject != null)
                new XmlFileStore<Project>(traceProject, newPath, null).SaveXmlOverwrite();
            else
                File.Copy(FullPath, newPath, true);
        }

        public override void ResetModified()
        {
            base.ResetModified();
            ProjectModified = false;
        }

        /// <summary>Adds a trace to the temporary folder.</summary>
        public void AddArchive(ArchiveNode archive)
        {
            if (archive.IsPersistent)
                AddPersistentArchive(archive);
            else
                Attach(archiveFolder, archive);
        }

        /// <summary>Adds a trace to the archived folder.</summary>
        public void AddPersistentArchive(ArchiveNode archive)
        {
            archive.IsPersistent = true;
            Attach(secondaryArchiveFolder, archive);
        }

        /// <summary>
        /// The trace of this path, added to the temporary folder when the project has none yet;
        /// its time stamp and length are taken as given.
        /// </summary>
        public ArchiveNode CheckInsert(string fullPath, DateTime timeStamp, long length)
        {
            foreach (WorkspaceItem item in archiveFolder.Children)
            {
                if (item.FullPath == fullPath)
                    return (ArchiveNode)item;
            }
            foreach (WorkspaceItem item in secondaryArchiveFolder.Children)
            {
                if (item.FullPath == fullPath)
                    return (ArchiveNode)item;
            }
            ArchiveNode archive = new ArchiveNode { FullPath = fullPath, Name = Path.GetFileName(fullPath), TimeStamp = timeStamp, Length = length };
            AddArchive(archive);
            return archive;
        }

        /// <summary>A trace just recorded: added with the process it monitored.</summary>
        public ArchiveNode AddNewArchive(string fileName, string processName, string processArguments)
        {
            DateTime time = File.Exists(fileName) ? File.GetLastWriteTime(fileName) : DateTime.Now;
            long length = File.Exists(fileName) ? new FileInfo(fileName).Length : 0;
            ArchiveNode archive = CheckInsert(fileName, time, length);
            archive.tooltTipOutputMonitoredProcessName = processName;
            archive.tooltTipOutputMonitoredProcessCommand = processArguments;
            return archive;
        }

        private void Attach(WorkspaceItem folder, ArchiveNode archive)
        {
            if (folder.Parent == null)
                folder.Parent = this;
            archive.Parent = folder;
        }
    }

    /// <summary>The folder of a project's temporary traces.</summary>
    public class TempFolderNode : WorkspaceItem
    {
    }

    /// <summary>The folder of a project's archived traces.</summary>
    public class PersistentFolderNode : WorkspaceItem
    {
    }

    /// <summary>A workspace folder that stands in the tree for one the workspace file does not list (it is not saved).</summary>
    public class PlaceholderNode : HiddenWorkspaceItem
    {
    }
}
