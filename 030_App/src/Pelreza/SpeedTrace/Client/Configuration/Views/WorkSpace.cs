/*
 * Stores the workspace folder tree in a flat, XML-serializable form and rebuilds it from there.
 * Each WorkspaceFolder records a folder's name, its Guid, its parent's Guid and name, flags and
 * project list. WorkspaceFolderMgr keeps the list of these records and a version string. Save
 * flattens a WorkspaceNode tree into these records and writes the manager to a file. GetRoot
 * rebuilds the tree by linking each folder to its parent through the parent Guid. RootPath is
 * static, so every instance shares it, and RenameProject resolves new project paths against it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using Pelreza.SpeedTrace.Client.Configuration.Data;
using System.IO;
using Pelreza.SpeedTrace.Client.Configuration.Views;
using App.Options;

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
   /// <summary>
   /// recording folder
   /// </summary>
   [Serializable]
   public class WorkspaceFolder: IEquatable<WorkspaceFolder>
   {
      private string m_FolderName;
      /// <summary>
      /// The field initializer gives every folder a fresh Guid, which the TreeNode and FolderNode
      /// constructors then overwrite.
      /// </summary>
      private Guid m_Guid = Guid.NewGuid();
      private bool m_bHide = false;
      private string m_parentFolder = null;
      private Guid m_parentGuid;
      private List<WorkspaceProject> m_ProjectList;
      private bool m_bIsUsed = false;
      private bool m_isExcluded = false;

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
      /// The parameterless constructor lets XmlSerializer create instances during load; it still
      /// starts with a new Guid and an empty project list.
      /// </summary>
      public WorkspaceFolder()
      {
				m_Guid = Guid.NewGuid();
				m_bHide = false;
				m_ProjectList = new List<WorkspaceProject>();
         m_bIsUsed = false;
      }

      /// <summary>
      /// The tree node's Tag is expected to hold a Guid. A node without a Tag gets Guid.Empty, and
      /// a node without a parent is recorded with an empty parent Guid and the parent name "".
      /// </summary>
      public WorkspaceFolder(System.Windows.Forms.TreeNode node)
      {
         m_FolderName = node.Text;
         if (node.Parent != null)
         {
            if (node.Parent.Tag != null)
               m_parentGuid = (Guid)node.Parent.Tag;
            else
               m_parentGuid = Guid.Empty;
            m_parentFolder = node.Parent.Text;
         }
         else
         {
            m_parentGuid = Guid.Empty;
            m_parentFolder = "";
         }

         if (node.Tag == null)
            m_Guid = Guid.Empty;
         else 
            m_Guid = (Guid)node.Tag;

         m_bHide = false;
         m_bIsUsed = false;
         m_ProjectList = new List<WorkspaceProject>();
      }

      /// <summary>
      /// When the folder has no parent, ParentFolderGuid stays Guid.Empty and ParentFolderName
      /// stays null. Only children that are ProjectNodes become projects here.
      /// </summary>
      public WorkspaceFolder(FolderNode folder, string rootPath)
      {
         FolderGuid = folder.FolderGuid;
         IsExcluded = folder.IsExcluded;
			IsHidden = folder.IsHidden;
			Name = folder.Name;

         if (folder.Parent != null)
         {
            ParentFolderGuid = folder.Parent.FolderGuid;
            ParentFolderName = folder.Parent.Name;
         }

         ProjectList = new List<WorkspaceProject>();
         foreach (object o in folder.Children)
         {
            if (o is ProjectNode)
            {
               var p = new WorkspaceProject(
                  o as ProjectNode, rootPath);
               ProjectList.Add(p);
            }
         }
      }

	  /// <summary>
	  /// Makes a copy with the same Guid and flags, and gives it fresh project copies rebased onto
	  /// path. The copy is therefore Equals to this folder.
	  /// </summary>
	  public WorkspaceFolder CloneAndChangePath(string path)
	  {
		  WorkspaceFolder fo = new WorkspaceFolder();
		  fo.m_FolderName = this.m_FolderName;
		  fo.m_Guid = this.m_Guid;
		  fo.m_bHide = this.m_bHide;
		  fo.m_parentFolder = this.m_parentFolder;
		  fo.m_parentGuid = this.m_parentGuid;
		  fo.m_ProjectList = new List<WorkspaceProject>();
          fo.m_bIsUsed = this.m_bIsUsed;

          fo.m_isExcluded = this.m_isExcluded;

		  foreach( WorkspaceProject p in m_ProjectList )
			  fo.m_ProjectList.Add(p.CloneAndChangePath(path));

		  return fo;
	  }

		/// <summary>
		/// Returns the Guid of the first project whose FileName matches name exactly, or Guid.Empty
		/// when none matches.
		/// </summary>
		public Guid SearchProjectGuidByName(string name)
      {
         foreach(WorkspaceProject p in ProjectList)
         {
            if(p.FileName == name)
               return p.ProjectGuid;
         }
			return Guid.Empty;
      }

	  /// <summary>
	  /// Two folders are equal exactly when their Guids are equal; name and parent are ignored.
	  /// </summary>
	  public bool Equals(WorkspaceFolder fo)
	  {
		  if( m_Guid == fo.m_Guid )
			  return true;
		  return false;
	  }

      /* for ser / deserialization */
	  [XmlIgnore]
	  public bool IsUsed
	  {
		  get{return m_bIsUsed;}
		  set{m_bIsUsed=value;}
	  }

		[XmlArray, XmlArrayItem(typeof(WorkspaceProject))]
		public List<WorkspaceProject> ProjectList
		{
			get{return m_ProjectList;}
			set{m_ProjectList=value;}
		}

		[XmlAttribute]
		public string Name
		{
			get { return m_FolderName; }
			set { m_FolderName = value; }
		}

      [XmlAttribute]
		public Guid FolderGuid
		{
			get { return m_Guid; }
			set { m_Guid = value; }
		}

      [XmlAttribute]
		public bool IsHidden
		{
			get { return m_bHide; }
			set { m_bHide = value; }
		}

      [XmlAttribute]
      public bool IsExcluded
      {
         get { return m_isExcluded; }
         set { m_isExcluded = value; }
      }

      

      /// <summary>
      /// This property and ParentFolderName have no XmlAttribute, so XmlSerializer writes them as
      /// child elements.
      /// </summary>
      public Guid ParentFolderGuid
		{
			get { return m_parentGuid; }
			set { m_parentGuid = value; }
		}

		public string ParentFolderName
		{
			get { return m_parentFolder; }
			set { m_parentFolder = value; }
		}

		/// <summary>
		/// Projects are matched by FileName with a case-sensitive comparison. On a match, the loop
		/// clears the exclusion flag of every project with that name and returns false without
		/// adding the new one.
		/// </summary>
		public bool AddProject(WorkspaceProject project)
		{
		   var bExists = false;
			foreach(WorkspaceProject item in m_ProjectList)
			{
				if(item.FileName.Equals(project.FileName))
				{
					item.IsExcluded = false;
					bExists = true;
				}
			}

            if (bExists)
               return false;
            m_ProjectList.Add(project);
            return true;
		}

		public void RemoveProject(WorkspaceProject project)
		{
			// Removes every project that WorkspaceProject.Equals reports equal to the given one.
			m_ProjectList.RemoveAll(delegate(WorkspaceProject one) { return one.Equals(project); });
			return;
		}

		/// <summary>
		/// Finds the first project with the same ProjectGuid and renames it. Its path changes only
		/// when newPath is non-empty, and it is resolved against the static RootPath. Returns false
		/// when no project has that Guid.
		/// </summary>
		public bool RenameProject(WorkspaceProject project, string newName, string newPath)
		{
         var success = false;
         foreach (WorkspaceProject item in m_ProjectList)
			{
				if(item.ProjectGuid == project.ProjectGuid)
				{
					item.FileName = newName;
					if( newPath != null && newPath != "" )
                  item.SetPath(newPath, WorkspaceFolderMgr.RootPath);
					success = true;
					break;
				}
			}
			return success;
		}

      /// <summary>
      /// Marks the folder and each of its projects as excluded; includeFolder below reverses this
      /// the same way.
      /// </summary>
      public void excludeFolder()
      {
         this.IsExcluded = true;

         foreach (WorkspaceProject p in this.m_ProjectList)
         {
            p.excludeFromWorkspace();
         }
      }

      public void includeFolder()
      {
         this.IsExcluded = false;

         foreach (WorkspaceProject p in this.m_ProjectList)
         {
            p.inludeInWorkspace();
         }
      }
   }

   [Serializable]
   public class WorkspaceFolderMgr
   {
      private List<WorkspaceFolder> m_folderList;
      private string m_Version;
      /// <summary>
      /// Static, so setting it through any instance or the class affects every workspace.
      /// </summary>
      private static string _rootPath;

      public WorkspaceFolderMgr()
      {
         m_Version = StringTable.GetString(72357);
         m_folderList = new List<WorkspaceFolder>();
      }

      public static string RootPath
      {
         get
         {
            return _rootPath;
         }
         set
         {
            _rootPath = value;
         }
      }

      [XmlArray, XmlArrayItem(typeof(WorkspaceFolder))]
      public List<WorkspaceFolder> FolderList
      {
         get { return m_folderList; }
         set { m_folderList = value; }
      }

      [XmlAttribute]
      public string Version
      {
         get { return m_Version; }
         set { m_Version = value; }
      }

      /// <summary>
      /// A duplicate is a folder with the same name and the same parent Guid. For example, "Traces"
      /// can exist under two different parents, but a second "Traces" under the same parent is
      /// rejected, returning false.
      /// </summary>
      public bool AddFolder(WorkspaceFolder folder)
      {
         var bExists = false;
         foreach (WorkspaceFolder item in m_folderList)
         {
            if (item.Name.Equals(folder.Name))
            {
               var cParentGuid = item.ParentFolderGuid;
               if(cParentGuid.Equals(folder.ParentFolderGuid))
                  bExists = true;
            }
         }

         if(bExists)
            return false;
         m_folderList.Add(folder);
         return true;
      }

	   public WorkspaceFolderMgr CloneAndChangePath(string path)
	   {
		   // The object initializer runs after the constructor, so the copied version replaces the
		   // one the constructor set.
		   var res = new WorkspaceFolderMgr
		             {
			             m_folderList = new List<WorkspaceFolder>(),
			             m_Version = m_Version
		             };

		   foreach( WorkspaceFolder f in m_folderList )
			   res.m_folderList.Add(f.CloneAndChangePath(path));
		   return res;
	   }

      /// <summary>
      /// Replaces the in-memory folder list with the folders found in root, and then writes this
      /// object to fullPath. Project paths are made relative to the file's directory; for example,
      /// "C:\w\ws.xml" gives "C:\w".
      /// </summary>
      public void Save(WorkspaceNode root, string fullPath)
      {
         FolderList.Clear();

         var res =
            new List<WorkspaceNode>();
         
         recGetAllFolder(root, ref res);

         var oldFormatList =
            new List<WorkspaceFolder>();

         convertFolder2OldFormat(ref res, ref oldFormatList, System.IO.Path.GetDirectoryName(fullPath));

         FolderList = oldFormatList;

         var cXmlWriter =
            new ObjectFileStore<WorkspaceFolderMgr>(this, fullPath, null);

         cXmlWriter.SaveToFile();
      }

      private void convertFolder2OldFormat(
         ref List<WorkspaceNode> allNewFolders,
         ref List<WorkspaceFolder> oldFormatList,
         string rootPath
      )
      {
         foreach (WorkspaceNode o in allNewFolders)
         {
            // Every entry is a FolderNode, because recGetAllFolder collects nothing else.
            var p = new WorkspaceFolder(o as FolderNode, rootPath);
            oldFormatList.Add(p);
         }
      }
      
      /// <summary>
      /// Collects FolderNodes in pre-order. An ArchiveNode is not collected itself, but its
      /// children are still visited.
      /// </summary>
      private void recGetAllFolder(WorkspaceNode parent, ref List<WorkspaceNode> result)
      {
         if(parent == null)
            return;

         if (!(parent is ArchiveNode))
         {
            if (parent is FolderNode)
               result.Add(parent);
         }

         foreach (WorkspaceNode child in parent.Children)
         {
            recGetAllFolder(child, ref result);
         }
      }

	   /// <summary>
	   /// Empties each project's archive list and each folder's project list before clearing the
	   /// folder list. The nested lists are emptied too, even where other objects still hold
	   /// references to them.
	   /// </summary>
	   public void Clear()
	   {
         foreach (WorkspaceFolder fo in m_folderList)
         {
            foreach (WorkspaceProject pro in fo.ProjectList)
               pro.ArchivList.Clear();
            fo.ProjectList.Clear();
         }

         m_folderList.Clear();
      }

      /// <summary>
      /// Works in two passes, so a parent can be found no matter where it appears in the list. The
      /// first pass builds a FolderNode for each record and maps it by Guid. The second pass links
      /// each node to its parent, or to the new root when the parent Guid is empty or unknown. If
      /// two records share a Guid, the later node replaces the earlier one in the map.
      /// </summary>
      public WorkspaceNode GetRoot()
      {
         var root = new WorkspaceNode();
         var oldGuidToNewEntity 
               = new Dictionary<Guid, WorkspaceNode>();
         foreach (WorkspaceFolder cOldFolder in m_folderList)
         {
            var newFolderPath =
               new FolderNode(cOldFolder);

            oldGuidToNewEntity[cOldFolder.FolderGuid] = newFolderPath;
         }

         foreach (WorkspaceFolder oldframe in m_folderList)
         {
            var cNewFolderPath = oldGuidToNewEntity[oldframe.FolderGuid];

            if (oldframe.ParentFolderGuid != Guid.Empty
                && oldGuidToNewEntity.ContainsKey(oldframe.ParentFolderGuid))
            {
               var cParentFolderPath =
                  oldGuidToNewEntity[oldframe.ParentFolderGuid];
               cNewFolderPath.Parent =
                  cParentFolderPath;
            }
            else
               cNewFolderPath.Parent = root;
         }

         return root;
      }
   }
}
