/*
 * Models the workspace as a flat, XML-serializable list of folders, each holding its projects and
 * a link to its parent folder by guid and name. WorkspaceFolderMgr converts between that flat list
 * and a tree of workspace items. Save walks the tree, turns each folder node into a
 * WorkspaceFolder and writes the list as XML, while GetRoot rebuilds a tree from the list by
 * resolving parent guids. The static RootPath is shared by every instance and is used when a
 * project is renamed with a new path. CloneAndChangePath copies the whole structure, giving every
 * project the new path.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

using System.Collections.Concurrent;
using Pelreza.Controls.TreeListEditor;


using System.Xml;

using System.CodeDom;
using App;

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
    /// <summary>
    /// A folder's identity is its FolderGuid. Equals compares nothing else, so a clone or a
    /// reloaded copy with the same guid counts as the same folder.
    /// </summary>
    [Serializable]
    public class WorkspaceFolder : IEquatable<WorkspaceFolder>
    {
        public WorkspaceFolder(string name, Guid parentGuid, string parentName)
        {
            m_FolderName = name;
            m_parentGuid = parentGuid;
            m_parentFolder = parentName;

            m_Guid = Guid.NewGuid();
            m_bHide = false;

            m_ProjectList = new List<WorkspaceProject>();
            m_bIsUsed = false;
        }

        /// <summary>
        /// XmlSerializer, whose attributes this class carries, needs a parameterless constructor.
        /// The fresh guid made here is replaced whenever a FolderGuid attribute is read.
        /// </summary>
        public WorkspaceFolder()
        {
            m_Guid = Guid.NewGuid();
            m_bHide = false;

            m_ProjectList = new List<WorkspaceProject>();

            m_bIsUsed = false;
        }

        /// <summary>
        /// Takes its identity from a tree view node. Its Tag and its parent's Tag must hold a Guid
        /// when not null, since they are unboxed directly. A missing Tag gives Guid.Empty; a
        /// top-level node gets an empty parent guid and an empty parent name.
        /// </summary>
        public WorkspaceFolder(TreeNode node)
        {
            m_FolderName = node.Text;
            if (node.Parent != null)
            {
                if (node.Parent.Tag != null)
                {
                    m_parentGuid = (Guid)node.Parent.Tag;
                }
                else
                {
                    m_parentGuid = Guid.Empty;
                }
                m_parentFolder = node.Parent.Text;
            }
            else
            {
                m_parentGuid = Guid.Empty;
                m_parentFolder = "";
            }
            if (node.Tag == null)
            {
                m_Guid = Guid.Empty;
            }
            else
            {
                m_Guid = (Guid)node.Tag;
            }

            m_bHide = false;
            m_bIsUsed = false;

            m_ProjectList = new List<WorkspaceProject>();
        }

        /// <summary>
        /// Keeps the source item's guid, so parent links written by other folders still resolve in
        /// GetRoot. Without a parent item, ParentFolderGuid stays Guid.Empty and the name stays
        /// null, which GetRoot treats as top level.
        /// </summary>
        public WorkspaceFolder(HiddenWorkspaceItem folder, string rootPath)
        {                        
            this.FolderGuid = folder.Guid;
            this.IsExcluded = folder.IsExcluded;
            this.IsHidden = folder.IsHidden;
            this.Name = folder.Name;

            if (folder.Parent != null)
            {
                ParentFolderGuid = folder.Parent.Guid;
                ParentFolderName = folder.Parent.Name;
            }

            ProjectList = new List<WorkspaceProject>();

            // Only ProjectNode children become projects here; subfolders are collected by Save as
            // folders of their own and linked back by parent guid.
            foreach (object child in folder.Children)
            {
                if (child is ProjectNode)
                {
                    ProjectNode projectNode = child as ProjectNode;
                    var project = new WorkspaceProject(projectNode, rootPath);
                    ProjectList.Add(project);
                }
            }
        }        

        /// <summary>
        /// A deep copy that keeps the guid, so the copy Equals the original. Each project is copied
        /// through its own CloneAndChangePath with the new path.
        /// </summary>
        public WorkspaceFolder CloneAndChangePath(string path)
        {
            var dupe = new WorkspaceFolder();
            dupe.m_FolderName = this.m_FolderName;
            dupe.m_Guid = this.m_Guid;
            dupe.m_bHide = this.m_bHide;
            dupe.m_parentFolder = this.m_parentFolder;
            dupe.m_parentGuid = this.m_parentGuid;
            dupe.m_ProjectList = new List<WorkspaceProject>();
            dupe.m_bIsUsed = this.m_bIsUsed;
            dupe.m_isExcluded = this.m_isExcluded;

            foreach (var projects in this.m_ProjectList)
            {
                dupe.m_ProjectList.Add(projects.CloneAndChangePath(path));
            }            

            return dupe;
        }

        /// <summary>
        /// Returns the guid of the first project whose file name matches exactly, or Guid.Empty
        /// when none does.
        /// </summary>
        public Guid SearchProjectGuidByName(string name)
        {
            foreach (var project in this.ProjectList)
            {
                if (project.FileName == name)
                    return project.ProjectGuid;
            }

            return Guid.Empty;
        }

        public bool Equals(WorkspaceFolder fo)
        {
            if (m_Guid == fo.m_Guid)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A runtime-only flag, left out of the XML. It is false after every constructor; only the
        /// clone copies it.
        /// </summary>
        [XmlIgnore]
        public bool IsUsed
        {
            get
            {
                return m_bIsUsed;
            }
            set
            {
                m_bIsUsed = value;
            }
        }

        [XmlArray]
        [XmlArrayItem(typeof(WorkspaceProject))]
        public List<WorkspaceProject> ProjectList
        {
            get
            {
                return m_ProjectList;
            }
            set
            {
                m_ProjectList = value;
            }
        }

        [XmlAttribute]
        public string Name
        {
            get  //get name
            {
                return m_FolderName;
            }
            set
            {
                m_FolderName = value;
            }
        }

        [XmlAttribute]
        public Guid FolderGuid
        {
            get
            {
                return m_Guid;
            }
            set
            {
                m_Guid = value;
            }
        }

        [XmlAttribute]
        public bool IsHidden
        {
            get
            {
                return m_bHide;
            }
            set
            {
                m_bHide = value;
            }
        }

        [XmlAttribute]
        public bool IsExcluded
        {
            get
            {
                return m_isExcluded;
            }
            set
            {
                m_isExcluded = value;
            }
        }

        public Guid ParentFolderGuid
        {
            get
            {
                return m_parentGuid;
            }
            set
            {
                m_parentGuid = value;
            }
        }

        public string ParentFolderName
        {
            get
            {
                return m_parentFolder;
            }
            set
            {
                m_parentFolder = value;
            }
        }

        /// <summary>
        /// Duplicates are judged by file name. Every existing project with that name is re-included
        /// and false is returned, so adding a project that is already present but excluded brings
        /// it back without a second entry.
        /// </summary>
        public bool AddProject(WorkspaceProject project)
        {
            bool isAlready = false;
            foreach (var p in m_ProjectList)
            {
                if (p.FileName.Equals(project.FileName))
                {
                    p.IsExcluded = false;
                    isAlready = true;
                }
            }
            if(isAlready)
            {
                return false;
            }
            else
            {
                m_ProjectList.Add(project);
                return true;
            }
        }

        public void RemoveProject(WorkspaceProject project)
        {
            // SPEED-3067: Make sure that all projects in this folder are removed because they were overwritten earlier.
            m_ProjectList.RemoveAll(one => one.Equals(project));
        }

        /// <summary>
        /// Matches by project guid and renames only the first hit. The path is reset against the
        /// shared RootPath only when a non-empty new path is given. Returns false when no project
        /// has that guid.
        /// </summary>
        public bool RenameProject(WorkspaceProject project, string newName, string newPath)
        {
            bool result = false;
            foreach (var one in m_ProjectList)
            {
                if (one.ProjectGuid == project.ProjectGuid)
                {
                    one.FileName = newName;
                    if (newPath != null && newPath != "")
                    {
                        one.SetPath(newPath, WorkspaceFolderMgr.RootPath);
                    }
                    result = true;
                    break;
                }
            }

            return result;
        }       

        /// <summary>
        /// Excluding or including a folder passes the same flag on to each of its projects.
        /// </summary>
        public void excludeFolder()
        {
            IsExcluded = true;
            foreach (WorkspaceProject project in this.ProjectList)
            {
                project.excludeFromWorkspace();
            }
        }

        public void includeFolder()
        {
            IsExcluded = false;
            foreach (WorkspaceProject project in this.ProjectList)
            {
                project.inludeInWorkspace();
            }
        }

        private string m_FolderName;
        private Guid m_Guid;
        private bool m_bHide;
        private string m_parentFolder;
        private Guid m_parentGuid;
        private List<WorkspaceProject> m_ProjectList;
        private bool m_bIsUsed;
        private bool m_isExcluded;
    }
    
     [Serializable]
    public class WorkspaceFolderMgr
    {
        /// <summary>
        /// Version starts from a resource string; CloneAndChangePath carries it over.
        /// </summary>
        public WorkspaceFolderMgr()
        {
            m_Version = StringResources.DecodeString(77732);
            m_folderList = new List<WorkspaceFolder>();
        }

        /// <summary>
        /// Static, so one root path serves every manager and every folder's RenameProject.
        /// </summary>
        public static string RootPath
        {
            get {
                return m_rootPath; 
            }
            set
            {
                m_rootPath = value;
            }
        }

        [XmlArray]
        [XmlArrayItem(typeof(WorkspaceFolder))]
        public List<WorkspaceFolder> FolderList
        {
            get
            {
                return m_folderList;
            }
            set
            {
                m_folderList = value;
            }
        }

        [XmlAttribute]
        public string Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
            }
        }

        /// <summary>
        /// A folder counts as already present when both its name and its parent guid match an
        /// existing one, so folders with the same name under different parents are allowed. On a
        /// duplicate it returns false without adding.
        /// </summary>
        public bool AddFolder(WorkspaceFolder folder)
        {
            bool isAlready = false;
            foreach (var f in m_folderList)
            {
                if (f.Name.Equals(folder.Name))
                {
                    var parentName = f.ParentFolderGuid;
                    if (parentName.Equals(folder.ParentFolderGuid))
                    {
                        isAlready = true;
                    }
                }
            }

            if (isAlready)
            {
                return false;
            }
            else
            {
                m_folderList.Add(folder);
                return true;
            }
        }

        /// <summary>
        /// Copies the version and builds a new folder list, where each folder is a new object made
        /// by WorkspaceFolder.CloneAndChangePath with the given path.
        /// </summary>
        public WorkspaceFolderMgr CloneAndChangePath(string path)
        {
            var dupe = new WorkspaceFolderMgr();
            dupe.m_folderList = new List<WorkspaceFolder>();           

            dupe.m_Version = this.m_Version;

            foreach (var folders in this.m_folderList)
            {
                dupe.m_folderList.Add(folders.CloneAndChangePath(path));
            }

            return dupe;
        }

        /// <summary>
        /// Replaces the current list entirely. The tree is flattened into folders, each project is
        /// built with the directory of fullPath as its root path, and the result is written to that
        /// file as XML.
        /// </summary>
        public void Save(WorkspaceItem root, string fullPath)
        {
            // SPEED-3067: Refactor workspace model
            this.FolderList.Clear();

            // search folders recursively
            List<WorkspaceItem> allNewFolders = new List<WorkspaceItem>();
            // Collects folder nodes in pre-order, so a parent always comes before its children in
            // the saved list.
            this.recGetAllFolder(root, ref allNewFolders);

            // convert new folders to old format in work space folder
            List<WorkspaceFolder> folders = new List<WorkspaceFolder>();
            this.convertFolder2OldFormat(ref allNewFolders, ref folders, Path.GetDirectoryName(fullPath));
            // save converted folder
            this.FolderList = folders;
            var cp = new XmlFileStore<WorkspaceFolderMgr>(this, fullPath, null);
            cp.SaveXml();
        }

        private void convertFolder2OldFormat(ref List<WorkspaceItem> allNewFolders, ref List<WorkspaceFolder> oldFormatList,
            string rootPath)
        {                        
            
            foreach (var newFolder in allNewFolders)
            {
                // The cast holds because recGetAllFolder only collects HiddenWorkspaceItem nodes.
                HiddenWorkspaceItem folder = (HiddenWorkspaceItem)newFolder;                
                WorkspaceFolder oldFolder = new WorkspaceFolder(folder, rootPath);
                oldFormatList.Add(oldFolder);
            }
        }

        private void recGetAllFolder(WorkspaceItem parent, ref List<WorkspaceItem> result)
        {
            if (parent == null)
                return;

            // Placeholder nodes are not collected themselves, but their children are still walked.
            if (!(parent is PlaceholderNode) && parent is HiddenWorkspaceItem)
            {
                result.Add(parent);
            }

            foreach (WorkspaceItem child in parent.Children)
            {
                this.recGetAllFolder(child, ref result);
            }
        }

        /// <summary>
        /// Empties each project's archive list and each folder's project list before dropping the
        /// folders, so these list objects are empty for any other holder too.
        /// </summary>
        public void Clear()
        {
            foreach(var folder in m_folderList)
            {
                foreach(var project in folder.ProjectList)
                {
                    project.ArchivList.Clear();
                }
                folder.ProjectList.Clear();
            }
            m_folderList.Clear();            
        }

        private List<WorkspaceFolder> m_folderList;
        private string m_Version;

        static string m_rootPath;

        /// <summary>
        /// Works in two passes. The first creates a tree item per folder, keyed by guid; the second
        /// links each item to its parent, so the order of the list does not matter. A folder whose
        /// parent guid is empty or names no listed folder is attached to the new root. With
        /// duplicate guids, the last folder's item wins the dictionary.
        /// </summary>
        public WorkspaceItem GetRoot()
        {
            // root
            WorkspaceItem root = new WorkspaceItem();
            Dictionary<Guid, WorkspaceItem> dict = new Dictionary<Guid, WorkspaceItem>();

            foreach (WorkspaceFolder folder in m_folderList)
            {
                HiddenWorkspaceItem newFolder = new HiddenWorkspaceItem(folder);
                dict[folder.FolderGuid] = newFolder;
            }

            foreach (WorkspaceFolder folder in m_folderList)
            {
                WorkspaceItem newFolder = dict[folder.FolderGuid];

                if (folder.ParentFolderGuid != Guid.Empty && dict.ContainsKey(folder.ParentFolderGuid))
                {
                    WorkspaceItem parentFolder = dict[folder.ParentFolderGuid];
                    
                    newFolder.Parent = parentFolder;
                    
                }
                else
                {
                    newFolder.Parent = root;                    
                }
            }

            return root;
        }
    }
}
