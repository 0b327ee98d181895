/*
 * Reports whether an item is read-only.
 */
namespace Metadata {
    public interface IFlagged {
        
        bool IsReadOnly {
            get;
        }
    }
}
