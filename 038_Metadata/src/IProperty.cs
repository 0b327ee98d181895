/*
 * Describes a property. Because it extends IMethod, it also carries Parameters, alongside its
 * accessors, get/set flags and indexer flag.
 */
namespace Metadata {
    public interface IProperty : IMethod, IMemberBase, IDeclaredValue, IMetadataNode, IVisitable {
        
        bool CanGet {
            get;
        }
        
        bool CanSet {
            get;
        }
        
        IAccessor Getter {
            get;
        }
        
        IAccessor Setter {
            get;
        }
        
        bool IsIndexer {
            get;
        }
    }
}
