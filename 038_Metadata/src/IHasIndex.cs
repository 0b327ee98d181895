/*
 * Gives an item's integer position.
 */
namespace Metadata {
    public interface IHasIndex {
        
        int Position {
            get;
        }
    }
}
