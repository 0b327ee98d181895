/*
 * Models a tree of workspace nodes built from configuration folders, projects and archives, where
 * the Parent setter keeps each node's parent link and its parent's Children list in step. Setting
 * IsModified to true raises Changed and then climbs to the root, so every ancestor is marked and
 * raises its own event. Exclusion and check state flow down to descendants, and the check-state
 * getter sums the children into one value. Size and write-time queries walk the whole subtree and
 * read the files at each node's FullPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using System.IO;
namespace App
{
    public class WorkspaceItem
    {
        public WorkspaceItem()
        {
            Name = StringResources.DecodeString(19657);
            Guid = Guid.Empty;
        }
        /// <summary>
        /// The fields are written directly, so nothing is marked modified here. Each ProjectNode
        /// attaches itself by setting Parent, which adds it to Children. A project that throws is
        /// logged and skipped, so the rest still load.
        /// </summary>
        protected WorkspaceItem(WorkspaceFolder folder)
        {
            mName = folder.Name;
            Guid = folder.FolderGuid;
            IsExcluded = folder.IsExcluded;
            foreach (WorkspaceProject p in folder.ProjectList)
            {
                try
                {
                    ProjectNode projectItem = new ProjectNode(p);
                    projectItem.Parent = this;
                }
                catch (Exception ex)
                {
                    MainForm.MessageView.AddEvent("", EventType.E_UnknownError, null, null, ex.Message);
                }
            }
            
        }
        /// <summary>
        /// Relies on the instance being a ProjectNode. Persistent archives go to
        /// AddPersistentArchive. All others go to CheckInsert with their path, time stamp and
        /// length. A failure is logged per archive, so one bad archive does not stop the loop.
        /// </summary>
        protected WorkspaceItem(WorkspaceProject project)
        {
            mName = project.FileName;
            IsExcluded = project.IsExcluded;

            ProjectNode projectItem = this as ProjectNode;
            foreach (WorkspaceArchiv archiv in project.ArchivList)
            {
                try
                {
                    ArchiveNode archiveItem = new ArchiveNode(archiv);
                    if (archiv.IsPersistent)
                    {
                        projectItem.AddPersistentArchive(archiveItem);
                    }
                    else
                    {
                        ArchiveNode a = projectItem.CheckInsert(archiveItem.FullPath, archiveItem.TimeStamp, archiveItem.Length);
                    }
                }
                catch (Exception e_)
                {
                    MainForm.MessageView.AddEvent("", EventType.E_UnknownError, null, null, e_.Message);
                }
            }
        }
        protected WorkspaceItem(WorkspaceArchiv archive)
        {
            mName = archive.FileName;
            IsExcluded = archive.IsExcluded;
        }

        /// <summary>
        /// Raised every time IsModified is set to true on this item, including when a descendant's
        /// change climbs up through it.
        /// </summary>
        public event EventHandler Changed;
        string mName;
        /// <summary>
        /// An unchanged value returns early. Otherwise the parent is marked modified, not this
        /// item.
        /// </summary>
        public virtual string Name
        {
            get { return mName; }
            set { 
                if ( value == mName ) return;
                mName = value; 
                if ( Parent != null )
                    Parent.IsModified = true;
            }
        }
        string mFullPath;
        public virtual string FullPath
        {
            get { return mFullPath; }
            set { mFullPath = value; }
        }

        /// <summary>
        /// Path.GetDirectoryName returns null for a null FullPath, and "C:\ws\a.trc" gives "C:\ws".
        /// </summary>
        public virtual string DirectoryName
        {
            get { return System.IO.Path.GetDirectoryName(FullPath); }
        }

        bool mExcluded;
        /// <summary>
        /// The cascade stops early at any child that already holds the value, so that child's own
        /// descendants are not revisited. Each child that does change marks this item modified.
        /// </summary>
        public bool IsExcluded
        {
            get { return mExcluded; }
            set { 
                if ( mExcluded == value) return;
                mExcluded = value;
                if (Parent != null)
                    Parent.IsModified = true;
                foreach (WorkspaceItem item in Children)
                {
                    item.IsExcluded = value;
                }

            }
        }
        /// <summary>
        /// Setting true raises Changed even if the flag was already true. Setting false clears only
        /// this item, and its ancestors stay modified.
        /// </summary>
        public bool IsModified
        {
            get { return mChanged; }
            set
            {
                mChanged = value;
                if (mChanged)
                {
                    if (Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
                if ( mChanged == true && Parent != null)
                    Parent.IsModified = true;
            }
        }
        int mCheckState;
        /// <summary>
        /// A node with no children returns its stored value. Otherwise the stored value is ignored
        /// and the children are counted. If all are 1 it returns 1, if none are 1 it returns 0, and
        /// anything else gives 2. For children 1,1,0 the result is 2. For children 2,2 it is 0,
        /// since a mixed child never counts as checked.
        /// </summary>
        public int CheckState
        {
            get {
                if (Children.Count == 0)
                    return mCheckState;
                int nrChecked = 0;
                foreach (WorkspaceItem item in Children)
                {
                    if (item.CheckState == 1)
                        nrChecked++;
                }
                if ( nrChecked == Children.Count )
                    return 1;
                else if (nrChecked == 0)
                    return 0;
                else return 2;
            }
            // Only 0 and 1 are pushed down to every descendant. A 2 is stored here alone, and a
            // node with children hides it behind the computed getter.
            set {
                mCheckState = value;
                if (mCheckState == 1 || mCheckState == 0)
                {
                    foreach (WorkspaceItem item in Children)
                    {
                        item.CheckState = value;
                    }
                }
            }
        }
        WorkspaceItem mParentFolder;
        /// <summary>
        /// The same parent or a self-assignment is ignored. Otherwise the item leaves the old
        /// parent's Children, which is marked modified, before joining the new parent.
        /// </summary>
        public WorkspaceItem Parent
        {
            get { return mParentFolder; }
            set {
                if (mParentFolder == value)
                    return;
                if (value == this)
                    return;
                if (mParentFolder != null)
                {
                    mParentFolder.Children.Remove(this);
                    mParentFolder.IsModified = true;
                }
                mParentFolder = value;
                // Assigning null leaves the item detached from the old parent, with no new parent.
                if (mParentFolder == null)
                    return;
                mParentFolder.Children.Add(this);
                mParentFolder.IsModified = true;
            }
        }
        /// <summary>
        /// The list starts at the node just below the root and ends with this item itself. The
        /// topmost root is dropped by GetRange. For root R, then F, then this item, it builds
        /// [R,F,this] and returns [F,this]. A root item returns an empty list.
        /// </summary>
        public List<WorkspaceItem> Ancestors
        {
            get
            {
                List<WorkspaceItem> path = new List<WorkspaceItem>();
                path.Insert(0, this);
                WorkspaceItem f = Parent;
                while (f != null)
                {
                    path.Insert(0, f);
                    f = f.Parent;
                }
                return path.GetRange(1, path.Count - 1);
            }
        }
        
        private bool mChanged;
        List<WorkspaceItem> mElementList = new List<WorkspaceItem>();
        /// <summary>
        /// The Parent setter and Remove edit this list in place. Replacing the list does not update
        /// the Parent of any item.
        /// </summary>
        public virtual List<WorkspaceItem> Children
        {
            get { return mElementList; }
            set { mElementList = value; }
        }

        /// <summary>
        /// Combines fileName with WorkspaceFolderMgr.RootPath and makes it absolute. With root
        /// "C:\ws", "..\a.trc" resolves to "C:\a.trc". A rooted fileName ignores RootPath.
        /// </summary>
        internal string ResolvePath(string fileName)
        {
            FileInfo f = new FileInfo(System.IO.Path.Combine(WorkspaceFolderMgr.RootPath,fileName));
            return f.FullName;
        }
        bool mIsDragging = false;
        public bool IsDragging
        {
            get { return mIsDragging; }
            set { mIsDragging = value; }
        }
        

        /// <summary>
        /// Writes the field directly, so no Changed event fires and ancestors stay marked.
        /// </summary>
        public void ClearDragging()
        {
            mChanged = false;
            foreach (WorkspaceItem item in Children)
            {
                item.ClearDragging();
            }
        }
        public bool IsDisabled
        {
            get
            {
                return mIsDisabled;
            }
            set
            {
                mIsDisabled = value;
            }
        }
        bool mIsDisabled = false;
        /// <summary>
        /// Goes through the IsModified setter with false, so it clears only this item and raises no
        /// event.
        /// </summary>
        public virtual void ResetModified() {
            IsModified = false; 
        }
        /// <summary>
        /// Exact, case-sensitive match on the Name of direct children only.
        /// </summary>
        public bool HasChildNamed(string path)
        {
            foreach (WorkspaceItem item in Children)
            {
                if ( item.Name == path)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Depth-first and preorder, and it returns the first node matching either FullPath or
        /// Guid. The archive and project constructors leave Guid empty, so passing Guid.Empty
        /// matches the first such node reached.
        /// </summary>
        public WorkspaceItem FindNode(string fullPath, Guid guid)
        {
            if (fullPath != null)
            {
                if (this.FullPath == fullPath)
                {
                    return this;
                }
            }

            if (Guid.Equals(guid))
            {
                return this;
            }
            foreach (WorkspaceItem item in Children)
            {
                WorkspaceItem foundItem = item.FindNode(fullPath, guid);
                if ( foundItem != null)
                {
                    return foundItem;
                }
            }
            return null;
        }

        public Guid Guid;

        /// <summary>
        /// Counts the file at FullPath plus its two sidecar files. A missing file counts as 0, so
        /// 100 + 20 + missing gives 120.
        /// </summary>
        public virtual long OwnSize
        {
            get {
                long size = 0;
                size += GetFileSize(FullPath);
                size += GetFileSize(FullPath + ".tintr");
                size += GetFileSize(FullPath + ".tidat");

                return size;
            }
        }

        /// <summary>
        /// File.Exists returns false for a null path, so this yields 0 instead of throwing.
        /// </summary>
        private long GetFileSize(string file)
        {
            if (!File.Exists(file))
                return 0;
            
            FileInfo fileInfo = new FileInfo(file);
            return (long)fileInfo.Length;
        }
        
        /// <summary>
        /// A missing file yields MinValue, so it never wins the comparison in LatestWriteTime.
        /// </summary>
        public virtual DateTime LastWriteTime
        {
            get
            {
                string file = FullPath;
                if (!File.Exists(FullPath))
                    return DateTime.MinValue;
                FileInfo fileInfo = new FileInfo(file);
                return fileInfo.LastWriteTime;
            }
        }
        public virtual long TotalSize
        {
            get { 
                long size = OwnSize;
                foreach ( WorkspaceItem item in Children ) {
                    size += item.TotalSize;
                }
                return size;
            }
        }

        /// <summary>
        /// Returns the newest write time in the subtree, this item included.
        /// </summary>
        public virtual DateTime LatestWriteTime
        {
            get
            {
                DateTime changed = LastWriteTime;
                foreach (WorkspaceItem item in Children)
                {
                    if (item.LatestWriteTime > changed)
                        changed = item.LatestWriteTime;
                }
                return changed;
            }
        }

        /// <summary>
        /// Needs a parent, or the access throws. Unlike assigning Parent = null, this leaves the
        /// parent reference in place after leaving its Children.
        /// </summary>
        public virtual void Remove()
        {
            mParentFolder.Children.Remove(this);
            mParentFolder.IsModified = true;
        }
    }
}
