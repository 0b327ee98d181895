using System.Collections.Generic;
namespace Metadata
{
    /// <summary>
    /// Folder node that keeps the items registered under it by path
    /// </summary>
    public class FolderNode : ItemSet
    {
        /// <summary>
        /// The name of this folder
        /// </summary>
        private readonly string folderName;

        /// <summary>
        /// Dictionary that holds the registered items by path
        /// </summary>
        private readonly Dictionary<string, ItemSet> nodesByPath;

        /// <summary>
        /// Constructor that registers this node under the empty path
        /// </summary>
        public FolderNode(string folderName) : base(null, string.Empty)
        {
            this.folderName = folderName;
            nodesByPath = new Dictionary<string, ItemSet>();
            // The node maps itself under the empty path, so HasChild("") is true and a lookup of
            // the root path returns this node.
            nodesByPath.Add("", this);
        }

        /// <summary>
        /// The name of this folder
        /// </summary>
        public string FolderName
        {
            get => folderName;
        }

        /// <summary>
        /// Writes the fixed diagnostic message for the given location to the log
        /// </summary>
        public static void Log(DiagnosticLog log, BindingContext diagnosticLocation)
        {
            log.Write(1681, diagnosticLocation, StringTable.GetCode(153426));
        }

        /// <summary>
        /// Registers an item under its path
        /// </summary>
        public void Register(ItemSet item)
        {
            // Registering this node again is skipped because the empty path already maps to it,
            // and a second Add would throw.
            if (item != this)
            {
                // Dictionary.Add throws ArgumentException if the path is already registered, so
                // each path can hold only one item.
                nodesByPath.Add(item.Path, item);
            }
        }

        /// <summary>
        /// Tests if an item is registered under the given path
        /// </summary>
        public bool HasChild(string path)
        {
            return nodesByPath.ContainsKey(path);
        }

        protected void EnsureChild(string path)
        {
            // Null, empty or already registered paths create nothing; otherwise Resolve is called
            // with true for the missing path.
            if (!(path == null || path.Length == 0 || HasChild(path)))
            {
                ItemSet child = Resolve(path, true);
            }
        }

        public override string ToString()
        {
            // The name is the folder name followed by a fixed string from the string table.
            return folderName + StringTable.GetCode(9344);
        }
    }
}
