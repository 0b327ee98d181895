namespace Metadata
{
    /// <summary>
    /// Root folder node with a predefined name
    /// </summary>
    public class RootFolderNode : FolderNode
    {
        /// <summary>
        /// The root folder takes its name from a fixed string table entry instead of a caller
        /// value.
        /// </summary>
        public RootFolderNode() : base(StringTable.GetCode(55353))
        {

        }
    }

}
