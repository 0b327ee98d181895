/*
 * Models a workspace as a tree of nodes built from configuration folder, project and archive
 * records. Each node holds a name, a path, an exclusion flag, a check value and a dirty flag.
 * Assigning Parent moves a node between child lists. Changes to name, exclusion or parent mark the
 * parent dirty, and IsDirty climbs to the root, raising Changed on each node it sets. Exclusion
 * and check values flow down to children, while the check getter and the size and write-time
 * queries fold results up from the subtree, reading the file system for each node.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace App.Options
{
    public class WorkspaceNode
        {
            private string name;
            public Guid FolderGuid;
            private string fullPath;
            private bool isExcluded;
            private bool isDirty;
            private int checkState;
            private WorkspaceNode parent;
            private bool isDragging;
            private bool isDisabled;
            /// <summary>
            /// Owned per node and changed through the Parent setter, which keeps this list and each
            /// child's parent field in step.
            /// </summary>
            private List<WorkspaceNode> children = new List<WorkspaceNode>();
            public WorkspaceNode()
            {
                Name = StringTable.GetString(16679);
                // With Guid.Empty here, FindNode called with Guid.Empty matches this node whatever
                // the path.
                FolderGuid = Guid.Empty;
            }
            protected WorkspaceNode(Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolder folder)
            {
                Name = folder.Name;
                FolderGuid = folder.FolderGuid;
                IsExcluded = folder.IsExcluded;
                // Each project becomes a child ProjectNode. A project that throws is logged and
                // skipped, so the remaining projects still load.
                foreach (Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceProject project in folder.ProjectList)
                {
                    try
                    {
                        var projectNode = new ProjectNode(project);
                        // Assigning Parent adds the new node to this node's Children and marks
                        // this node dirty.
                        projectNode.Parent = this;
                    }
                    catch (Exception ex)
                    {
                        MainForm.MessageView.AddEvent(
                            StringTable.GetString(4173),
                            Pelreza.SpeedTrace.Client.Configuration.Views.EventType.E_UnknownError,
                            null, null, ex.Message);
                    }
                }
            }

            protected WorkspaceNode(Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceProject project)
            {
                Name = project.FileName;
                IsExcluded = project.IsExcluded;
                // Archives are attached to the node under construction, viewed as a ProjectNode.
                ProjectNode projectNode = this as ProjectNode;
                foreach (Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceArchiv archive in project.ArchivList)
                {
                    try
                    {
                        var archiveNode = new OutputNode(archive);
                        // Persistent archives are added as they are. Others go to
                        // FindOrCreateArchive, keyed by path, kind and archive info.
                        if (archive.IsPersistent) projectNode.AddArchive(archiveNode);
                        else
                        {
                            OutputNode existing = projectNode.FindOrCreateArchive(
                                archiveNode.FullPath,
                                archiveNode.ArchiveKind,
                                archiveNode.ArchiveInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        MainForm.MessageView.AddEvent(
                            StringTable.GetString(4173),
                            Pelreza.SpeedTrace.Client.Configuration.Views.EventType.E_UnknownError,
                            null, null, ex.Message);
                    }
                }
            }

            protected WorkspaceNode(Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceArchiv
                archive)
            {
                Name = archive.FileName;
                IsExcluded = archive.IsExcluded;
            }

            public event EventHandler Changed;

            public virtual string Name
            {
                get { return name; }
                set
                {
                    // An unchanged name returns early, so the parent is not marked dirty.
                    if (value == name) return;
                    name = value;
                    if (Parent != null)
                        Parent.IsDirty = true;
                }
            }

            public virtual string FullPath
            {
                get { return fullPath; }
                set { fullPath = value; }
            }

            public virtual string DirectoryName
            {
                get { return Path.GetDirectoryName(FullPath); }
            }

            public bool IsExcluded
            {
                get { return isExcluded; }
                set
                {
                    // The early return ends the recursion once a subtree already holds the value.
                    // Each child then sets its own flag, which marks this node dirty and reaches
                    // every descendant.
                    if (isExcluded == value) return;
                    isExcluded = value;
                    if (Parent != null)
                        Parent.IsDirty = true;
                    foreach (WorkspaceNode child in Children)
                    {
                        child.IsExcluded = value;
                    }
                }
            }

            public bool IsDirty
            {
                get { return isDirty; }
                set
                {
                    // Setting false clears only this node, with no event and no effect on parents.
                    // Setting true raises Changed and repeats on each ancestor. For example,
                    // dirtying a grandchild of the root raises Changed three times, once per
                    // level.
                    isDirty = value;
                    if (value && Changed != null) Changed(this, EventArgs.Empty);
                    if (isDirty && Parent != null)
                        Parent.IsDirty = true;
                }
            }

            public int CheckState
            {
                get
                {
                    // Only a leaf returns its stored value. Otherwise the value is derived: 1 when
                    // every child reports 1, 0 when none does, and 2 otherwise. Child states 1, 1,
                    // 0 give a count of 2 of 3, so the result is 2. Any child reporting 2 ends the
                    // loop at once with 2. A child value other than 0, 1 or 2 counts as not
                    // checked.
                    if (Children.Count == 0) return checkState;
                    int checkedCount = 0;
                    foreach (WorkspaceNode child in Children)
                    {
                        int childState = child.CheckState;
                        if (childState == 1) checkedCount++;
                        else if (childState == 2) return 2;
                    }

                    if (checkedCount == Children.Count) return 1;
                    if (checkedCount == 0) return 0;
                    return 2;
                }
                set
                {
                    checkState = value;
                    // A value of 2 is stored only on this node, with children untouched. For a
                    // node with children, the getter ignores the stored value anyway.
                    if (checkState == 1 ||
                        checkState == 0)
                        foreach (WorkspaceNode child in Children)
                        {
                            child.CheckState = value;
                        }
                }
            }

            public WorkspaceNode Parent
            {
                get { return parent; }
                set
                {
                    // The casts make these identity comparisons. Reassigning the same parent, or
                    // making a node its own parent, does nothing.
                    if ((object)value == (object)parent) return;
                    if ((object)value == (object)this) return;
                    if (parent != null)
                    {
                        // The old parent loses the child and is marked dirty before the new parent
                        // gains it, so both ancestor chains raise Changed.
                        bool removed = parent.Children.Remove(this);
                        parent.IsDirty = true;
                    }
                    parent = value;
                    // Null detaches the node and leaves it without a parent.
                    if (parent == null) return;
                    parent.Children.Add(this);
                    parent.IsDirty = true;
                }
            }

            public List<WorkspaceNode> Ancestors
            {
                get
                {
                    List<WorkspaceNode> path =
                        new List<WorkspaceNode>();
                    // GetRange drops the root and keeps the node itself last, so the result is the
                    // path FindRow takes: from the root's child down to this node. A root node
                    // gives an empty list.
                    path.Insert(0, this);
                    for (WorkspaceNode node = Parent;
                        node != null;
                        node = node.Parent)
                        path.Insert(0, node);
                    return path.GetRange(1, path.Count - 1);
                }
            }

            public virtual List<WorkspaceNode> Children
            {
                get { return children; }
                set { children = value; }
            }

            /// <summary>
            /// Path.Combine returns relativePath unchanged when it is rooted. Otherwise it is
            /// joined to the workspace root, and FileInfo.FullName normalises the result, resolving
            /// segments such as "..".
            /// </summary>
            internal System.String ResolveFullPath(string relativePath)
            {
                return
                    new System.IO.FileInfo(System.IO.Path.Combine(
                        Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr.RootPath,
                        relativePath)).FullName;
            }

            public bool IsDragging
            {
                get { return isDragging; }
                set { isDragging = value; }
            }

            public void ClearDirtyFlags()
            {
                // Writes the field directly rather than through IsDirty, so no Changed event fires
                // and parents are untouched. It recurses through the whole subtree.
                isDirty = false;
                foreach (WorkspaceNode child in Children)
                {
                    child.ClearDirtyFlags();
                }
            }

            public bool IsDisabled
            {
                get { return isDisabled; }
                set { isDisabled = value; }
            }

            public virtual void MarkClean()
            {
                // Goes through the property. Because the value is false, only this node is cleared
                // and no event fires.
                IsDirty = false;
            }

            public bool HasChildWithName(string childName)
            {
                foreach (WorkspaceNode child in Children)
                {
                    if (child.Name == childName) return true;
                }

                return false;
            }

            public WorkspaceNode FindNode(
                string path,
                Guid folderGuid)
            {
                // A null path skips the path test, leaving only the Guid test. The search is
                // depth-first, checking this node before its children, and returns the first
                // match.
                if (path != null)
                    if (FullPath == path) return this;
                if (FolderGuid.Equals(folderGuid)) return this;
                foreach (WorkspaceNode child in Children)
                {
                    WorkspaceNode found = child.FindNode(
                        path, folderGuid);
                    if (found != null) return found;
                }

                return null;
            }

            public virtual long OwnFileSize
            {
                get
                {
                    // Counts the file at FullPath plus a companion file whose name is FullPath
                    // with a suffix from the string table. GetFileSize counts a missing file as 0.
                    return 0L + GetFileSize(FullPath) +
                        GetFileSize(FullPath +
                            StringTable.GetString(49815));
                }
            }

            private long GetFileSize(string path)
            {
                if (!System.IO.File.Exists(path)) return 0;
                System.IO.FileInfo info = new System.IO.FileInfo(path);
                return info.Length;
            }

            public virtual DateTime LastWriteTime
            {
                get
                {
                    string path = FullPath;
                    // A missing file yields DateTime.MinValue, so it never wins the comparisons in
                    // LatestWriteTime.
                    if (!System.IO.File.Exists(FullPath)) return DateTime.MinValue;
                    System.IO.FileInfo info = new System.IO.FileInfo(path);
                    return info.LastWriteTime;
                }
            }

            public virtual long TotalFileSize
            {
                get
                {
                    // Sums OwnFileSize over this node and every descendant, through recursion into
                    // each child's TotalFileSize.
                    long total = OwnFileSize;
                    foreach (WorkspaceNode child in Children)
                    {
                        WorkspaceNode node = child;
                        total += node.TotalFileSize;
                    }

                    return total;
                }
            }

            public virtual DateTime LatestWriteTime
            {
                get
                {
                    DateTime latest = LastWriteTime;
                    foreach (WorkspaceNode child in Children)
                    {
                        WorkspaceNode node = child;
                        // Keeps the running maximum of this node's time and each child's subtree
                        // latest time.
                        DateTime candidate = node.LatestWriteTime > latest
                            ? node.LatestWriteTime
                            : latest;
                        latest = candidate;
                    }

                    return latest;
                }
            }

            public virtual void Detach()
            {
                // Removes the node from the parent's list and marks the parent dirty. Unlike
                // setting Parent to null, it leaves the parent field pointing at the old parent.
                bool removed = Parent.Children.Remove(this);
                Parent.IsDirty = true;
            }
        }

        /// <summary>
        /// A workspace node for a folder record. The base constructor loads the folder's projects
        /// as children before IsHidden is copied.
        /// </summary>
        public class FolderNode : WorkspaceNode
        {
            /// <summary>
            /// A plain field, set apart from the dirty tracking: assigning it does not mark any
            /// node dirty.
            /// </summary>
            public bool IsHidden;
            public FolderNode()
            {
            }

            public FolderNode(Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolder folder)
				: base(folder)
            {
                IsHidden = folder.IsHidden;
            }
        }
}
