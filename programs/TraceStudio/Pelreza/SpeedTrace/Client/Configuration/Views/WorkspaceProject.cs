/*
 * Holds one project entry of a workspace: its file location relative to the workspace root, its
 * GUIDs, state flags and the archives that belong to it, in a shape XmlSerializer writes. It is
 * built either from a tree node, whose primary and secondary archive folders are flattened into
 * the one list, or from explicit values. Equality is by project GUID alone. The archive helpers
 * find archives by file name, and ProjectFileExists both tests for the file and updates Disabled.
 */
using System;
using System.Collections.Generic;
using App;
using Pelreza.SpeedTrace.Migration;
using System.IO;
using System.Xml.Serialization;
namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
	[Serializable]
	public class WorkspaceProject : IEquatable<WorkspaceProject>
	{
		private string m_FileName;
		private string m_Path;
		private string m_Folder;
		private Guid m_FolderGuid;
		private Guid m_Guid;
		private bool m_Active;
		private bool m_disabled;
		private bool m_isExcluded;

		private List<WorkspaceArchiv> m_ArchivList;

		public WorkspaceProject()
		{
			m_Guid = Guid.NewGuid();
			m_Active = false;
			m_disabled = false;

			m_ArchivList = new List<WorkspaceArchiv>();
		}

		/// <summary>
		/// The path is stored relative to rootPath through SetPath. FolderName ends up as the
		/// parent node's name because the later assignment wins, and node.Parent must be non-null.
		/// </summary>
		public WorkspaceProject(ProjectNode node, string rootPath)
		{
			this.ProjectGuid = node.Guid;
			this.FileName = System.IO.Path.GetFileName(node.FullPath);
			SetPath(System.IO.Path.GetDirectoryName(node.FullPath), rootPath);
			this.FolderName = node.Name;
			this.Disabled = node.IsDisabled;
			this.IsExcluded = node.IsExcluded;
			this.Active = node.IsActive;
			this.FolderGuid = node.Parent.Guid;
			this.FolderName = node.Parent.Name;

			ArchivList = new List<WorkspaceArchiv>();
			foreach (ArchiveNode archiv in node.ArchiveFolder.Children)
			{
				WorkspaceArchiv newArchiv = new WorkspaceArchiv(archiv, rootPath);
				ArchivList.Add(newArchiv);
			}
			foreach (ArchiveNode archiv in node.SecondaryArchiveFolder.Children)
			{
				WorkspaceArchiv newArchiv = new WorkspaceArchiv(archiv, rootPath);
				ArchivList.Add(newArchiv);
			}
		}

		public WorkspaceProject(string fn, string path, Guid guid, string folder, Guid folderGuid)
		{
			m_FileName = fn;
			m_Path = path;
			m_Guid = guid;
			m_Active = false;
			m_disabled = false;
			m_Folder = folder;
			m_FolderGuid = folderGuid;

			m_ArchivList = new List<WorkspaceArchiv>();
		}

		/// <summary>
		/// Copies every field into a new instance with the given path; the archive list is the same
		/// list object, not a copy, so adding or removing archives through either project affects
		/// both.
		/// </summary>
		public WorkspaceProject CloneAndChangePath(string path)
		{
			WorkspaceProject newProject = new WorkspaceProject();

			newProject.m_FileName = this.m_FileName;
			newProject.m_Path = path;
			newProject.m_Folder = this.m_Folder;
			newProject.m_FolderGuid = this.m_FolderGuid;
			newProject.m_Guid = this.m_Guid;
			newProject.m_Active = this.m_Active;
			newProject.m_disabled = this.m_disabled;
			newProject.m_isExcluded = this.m_isExcluded;
			newProject.m_ArchivList = this.m_ArchivList;

			return newProject;
		}

		public bool Equals(WorkspaceProject pro)
		{
			if (m_Guid == pro.m_Guid)
				return true;
			else
				return false;
		}

		[XmlArray]
		[XmlArrayItem(typeof(WorkspaceArchiv))]
		public List<WorkspaceArchiv> ArchivList
		{
			get { return m_ArchivList; }
			set { m_ArchivList = value; }
		}

		[XmlAttribute]
		public string FileName
		{
			get { return m_FileName; }
			set { m_FileName = value; }
		}

		[XmlAttribute]
		public string Path
		{
			get { return m_Path; }
			set { m_Path = value; }
		}

		internal void SetPath(string path, string rootPath)
		{
			string relativPath = PathUtility.GetRelativePath(rootPath, path);

			m_Path = relativPath;
		}

		[XmlAttribute]
		public Guid ProjectGuid
		{
			get { return m_Guid; }
			set { m_Guid = value; }
		}

		[XmlAttribute]
		public bool Active
		{
			get { return m_Active; }
			set { m_Active = value; }
		}

		/// <summary>
		/// Has no XmlAttribute, so XmlSerializer writes it as a child element, as it does
		/// FolderName and FolderGuid.
		/// </summary>
		public bool Disabled
		{
			get { return m_disabled; }
			set { m_disabled = value; }
		}

		[XmlAttribute]
		public bool IsExcluded
		{
			get { return m_isExcluded; }
			set { m_isExcluded = value; }
		}

		public string FolderName
		{
			get { return m_Folder; }
			set { m_Folder = value; }
		}

		public Guid FolderGuid
	   {
			get { return m_FolderGuid; }
			set { m_FolderGuid = value; }
		}

		/// <summary>
		/// Adds the archive unless one with the same file name is present. In that case the
		/// matching entries have IsExcluded cleared and false is returned, so re-adding an excluded
		/// archive brings it back.
		/// </summary>
		public bool AddArchiv(WorkspaceArchiv archiv)
		{
			bool exist = false;
			foreach (WorkspaceArchiv item in m_ArchivList)
			{
				if (item.FileName == archiv.FileName)
				{
					item.IsExcluded = false;
					exist = true;
				}	
			}

			if (exist)
				return false;

			m_ArchivList.Add(archiv);
			return true;
		}

		public bool SetArchivPersistent(string archivName)
		{
			foreach (WorkspaceArchiv archiv in m_ArchivList)
			{
				if (archiv.FileName == archivName)
				{
					archiv.IsPersistent = true;
					return true;
				}
			}
			return false;
		}

		public void RemoveArchiv(WorkspaceArchiv archiv)
		{
			bool workedFine = m_ArchivList.Remove(archiv);
		}

		/// <summary>
		/// Renames every archive whose name matches archiv's name, not only the instance passed in,
		/// and returns true if at least one matched.
		/// </summary>
		public bool RenameArchiv(WorkspaceArchiv archiv, string newName)
		{
			bool counter = false;

			foreach (WorkspaceArchiv a in m_ArchivList)
			{
				if (a.FileName.Equals(archiv.FileName))
				{
					a.FileName = newName;
					counter = true;
				}
			}

			return counter;
		}

		/// <summary>
		/// Looks under the workspace root first, then falls back to the configured project
		/// directory with just the file name. Disabled is set to the opposite of the result, so
		/// this check also changes state.
		/// </summary>
		public bool ProjectFileExists()
		{
			string projectDir = WorkspaceFolderMgr.RootPath;
			string projectPath = GetFullPath(projectDir);
			if (!File.Exists(projectPath))
			{
				string projectPathMigration = System.IO.Path.Combine(SpeedTraceConfiguration.ProjectDir,FileName);
				if (File.Exists(projectPathMigration))
					projectPath = projectPathMigration;
			}
			if (File.Exists(projectPath))
			{
				m_disabled = false;
				return true;
			}
			m_disabled = true;
			return false;
		}

		/// <summary>
		/// A null relative path is replaced by an empty string for good, and the result is then
		/// rootPath combined with the file name.
		/// </summary>
		public string GetFullPath(string rootPath)
		{
			if (m_Path == null)
			{
				m_Path = "";
			}
			string path = System.IO.Path.Combine(rootPath, m_Path);
			path = System.IO.Path.Combine(path, m_FileName);

			return path;
		}

		/// <summary>
		/// Exclusion cascades to every archive of the project; inludeInWorkspace reverses it the
		/// same way, which also clears archives that were excluded on their own.
		/// </summary>
		public void excludeFromWorkspace()
		{
			this.IsExcluded = true;

			foreach (WorkspaceArchiv archiv in this.ArchivList)
			{
				archiv.IsExcluded = true;
			}
		}

		public void inludeInWorkspace()
		{
			this.IsExcluded = false;

			foreach (WorkspaceArchiv archiv in this.ArchivList)
			{
				archiv.IsExcluded = false;
			}
		}
	}
}
