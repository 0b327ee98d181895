/*
 * Describes one archive entry by file name and directory, plus excluded and persistent flags, all
 * written as XML attributes. An entry can be built empty, from explicit values, or from an
 * OutputNode. The OutputNode path splits the full path into name and directory and passes the
 * directory with a root through PathUtilities.GetRelativePath. Equality looks only at FileName and
 * Path.
 */
namespace Pelreza.SpeedTrace.Client.Configuration.Views
{
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using App.Options;

    [System.Serializable()]
    public class WorkspaceArchiv : System.IEquatable<WorkspaceArchiv>
    {
        ///<summary>
        /// Archviename. 
        ///</summary>
        private string m_FileName;
        ///<summary>
        /// Der Pfad.
        ///</summary>
        private string m_Path;

        ///<summary>
        /// wird der TraceArchiv excluded.
        ///</summary>
        private bool m_isExcluded;

        ///<summary>
        /// ist der TraceArchiv persistent.
        ///</summary>
        private bool m_isPersistent = true;

        ///<summary>
        /// Konstruktor. 
        ///</summary>
        public WorkspaceArchiv()
        { }

        ///<summary>
        /// Konstruktor. 
        ///</summary>
        public WorkspaceArchiv(string fn, string path, bool isPersistent, bool isExcluded)
        {
            // Values are stored as given, so path is not passed through GetRelativePath here,
            // unlike the OutputNode constructor.
            m_FileName = fn;
            m_Path = path;
            m_isPersistent = isPersistent;
            m_isExcluded = isExcluded;

        }

        public WorkspaceArchiv(OutputNode archiveNode, string rootPath)
        {
            // For FullPath "C:\root\a\x.trc", FileName becomes "x.trc" and "C:\root\a" goes to
            // SetPath with rootPath.
            this.FileName = System.IO.Path.GetFileName(archiveNode.FullPath);
            this.SetPath(System.IO.Path.GetDirectoryName(archiveNode.FullPath), rootPath);
            this.IsPersistent = archiveNode.IsPersistent;
            this.IsExcluded = archiveNode.IsExcluded;

        }
        public bool Equals(WorkspaceArchiv ar)
        {
            // Uses ordinal, case-sensitive string equality, and two null names also match.
            if (FileName == ar.FileName)
            {
                if (Path == ar.Path)
                {

                    return true;
                }
            }
            // IsExcluded and IsPersistent are ignored, so entries differing only in flags count as
            // equal.
            return false;
        }


        ///<summary>
        /// Archviename. 
        ///</summary>
        [XmlAttribute()]
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        ///<summary>
        /// Der Pfad. 
        ///</summary>
        [XmlAttribute()]
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        internal void SetPath(string path, string rootPath)
        {
            // The result of GetRelativePath is stored without further checks.
            string dir = PathUtilities.GetRelativePath(rootPath, path);
            m_Path = dir;
        }

        ///<summary>
        /// wird der TraceArchiv excluded.
        ///</summary>
        [XmlAttribute()]
        public bool IsExcluded
        {
            get { return m_isExcluded; }
            set { m_isExcluded = value; }
        }

        ///<summary>
        /// ist der TraceArchiv persistent.
        ///</summary>
        [XmlAttribute()]
        public bool IsPersistent
        {
            // When the parameterless constructor is used, this stays true unless a value is
            // assigned, for example when the attribute is missing from the XML.
            get { return m_isPersistent; }
            set { m_isPersistent = value; }
        }

    }

}
