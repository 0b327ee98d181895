using System;
using System.Xml.Serialization;
using App;

namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
	/// <summary>
	/// Set-Class for Archives (within workspace) 
	/// </summary>
	[Serializable()]
	public class WorkspaceArchiv : System.IEquatable<WorkspaceArchiv>
	{
		// Fullname
		private string m_FileName;
		// Path within Workspace
		private string m_Path;
		// Archive should be excluded from loading on next start
		private bool m_isExcluded = false;
		// Archive loaded with saved search results
		private bool m_isPersistent = true;

		/// <summary>
		/// Parameterless constructor is required by XmlSerializer; fields keep their defaults, so a
		/// deserialized entry missing the attributes is persistent and not excluded.
		/// </summary>
		public WorkspaceArchiv()
		{

		}
		public WorkspaceArchiv(string fn, string path, bool isPersistent, bool isExcluded)
		{
			m_FileName = fn;
			m_Path = path;
			m_isPersistent = isPersistent;
			m_isExcluded = isExcluded;
		}
		public WorkspaceArchiv(ArchiveNode archiveNode, string rootPath)
		{
			this.FileName = System.IO.Path.GetFileName(archiveNode.FullPath);
			// Stores the directory relative to rootPath, so entries stay comparable when the
			// workspace moves.
			this.SetPath(System.IO.Path.GetDirectoryName(archiveNode.FullPath), rootPath);
			this.IsPersistent = archiveNode.IsPersistent;
			this.IsExcluded = archiveNode.IsExcluded;
		}
		/// <summary>
		/// Checks wether an archvie is new or already known 
		/// </summary>
		/// <param name="ar">Archive to compare</param>
		/// <returns>True, if already known</returns>
		public bool Equals(WorkspaceArchiv ar)
		{
			// Only FileName and Path are compared; differing IsPersistent or IsExcluded still
			// count as the same archive. Passing null throws.
			if ((this.FileName == ar.FileName)
			& (this.Path == ar.Path))
			{
				return true;
			}
			return false;
		}

		[XmlAttribute()]
		public string FileName
		{
			get
			{
				return m_FileName;
			}
			set
			{
				m_FileName = value;
			}
		}
		[XmlAttribute()]
		public string Path
		{
			get
			{
				return m_Path;
			}
			set
			{
				m_Path = value;
			}
		}
		internal void SetPath(string path, string rootPath)
		{
			// Path must already be relative here, otherwise Equals sees the same archive as new.
			var relativePath = PathUtility.ToRelative(rootPath, path);

			m_Path = relativePath;
		}
		[XmlAttribute()]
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
		[XmlAttribute()]
		public bool IsPersistent
		{
			get
			{
				return m_isPersistent;
			}
			set
			{
				m_isPersistent = value;
			}
		}
	}
}
