using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.SpeedTrace.Client.Configuration.Views;

namespace App
{
    /// <summary>
    /// A recorded trace in the workspace tree, below one of its project's two trace folders.
    /// </summary>
    public class ArchiveNode : WorkspaceItem
    {
        public ArchiveNode()
        {
            Guid = Guid.NewGuid();
        }

        /// <summary>A trace as the workspace file lists it.</summary>
        public ArchiveNode(WorkspaceArchiv archive) : base(archive)
        {
            Guid = Guid.NewGuid();
            FullPath = ResolvePath(Path.Combine(archive.Path ?? "", archive.FileName));
            IsPersistent = archive.IsPersistent;
            if (File.Exists(FullPath))
            {
                TimeStamp = File.GetLastWriteTime(FullPath);
                Length = new FileInfo(FullPath).Length;
            }
        }

        public Guid GUID
        {
            get { return Guid; }
            set { Guid = value; }
        }

        /// <summary>True for a trace in the archived folder.</summary>
        public bool IsPersistent { get; set; }

        public bool optIsArchive
        {
            get { return IsPersistent; }
        }

        /// <summary>Archiving a trace moves it to its project's archived folder.</summary>
        public bool SaveLock
        {
            get { return IsPersistent; }
            set
            {
                if (value && !IsPersistent && OwnerProject != null)
                    OwnerProject.AddPersistentArchive(this);
                IsPersistent = value || IsPersistent;
            }
        }

        /// <summary>True for a runtime snapshot rather than a recorded trace.</summary>
        public bool Snapshot { get; set; }

        public DateTime TimeStamp { get; set; }

        public long Length { get; set; }

        /// <summary>Set once the trace file was deleted from the disk.</summary>
        public bool WasDeleted
        {
            get { return !string.IsNullOrEmpty(FullPath) && !File.Exists(FullPath); }
        }

        /// <summary>True when the analyzer must open a copy (the trace is not in a folder of its own project).</summary>
        public bool RequiresCopy
        {
            get { return OwnerProject == null; }
        }

        /// <summary>The project that recorded the trace (its folder's parent).</summary>
        public ProjectNode OwnerProject
        {
            get { return Parent == null ? null : Parent.Parent as ProjectNode; }
        }

        /// <summary>The folder of the trace file.</summary>
        public string FolderPath
        {
            get { return Path.GetDirectoryName(FullPath); }
        }

        /// <summary>The items from the root down to this trace, as the tree finds a row by them.</summary>
        public List<WorkspaceItem> TreePath
        {
            get
            {
                List<WorkspaceItem> path = Ancestors;
                path.Add(this);
                return path;
            }
        }

        public string tooltTipOutputMonitoredProcessName { get; set; }

        public string tooltTipOutputMonitoredProcessCommand { get; set; }

        public void MarkClean()
        {
            ResetModified();
        }
    }
}
