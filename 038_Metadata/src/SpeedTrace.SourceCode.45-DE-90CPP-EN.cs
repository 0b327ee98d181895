/*
 * Reader node that reports whether it can read, write and seek, and exposes a formatter handle for
 * each.
 */
namespace Metadata
{
    public interface IRichReader : EventEntry, INamedItem, IAttributeHolder, IMetadataNode, IVisitable
    {
        /// <summary>
        /// Each capability flag pairs with the formatter handle of the same role.
        /// </summary>
        bool IsReadable
        {
            get;
        }

        bool IsWritable
        {
            get;
        }

        bool IsSeekable
        {
            get;
        }

        IFormatter ReadHandle
        {
            get;
        }

        IFormatter WriteHandle
        {
            get;
        }

        IFormatter SeekHandle
        {
            get;
        }
    }
}
