/*
 * Looks up resources by integer id: names by language, values by index, sizes and presence, plus
 * the overall count and version.
 */
namespace Metadata {
    public interface IResourceLookup {
        
        int ResourceCount {
            get;
        }
        
        int ResourceVersion {
            get;
        }
        
        string FindResourceName(int resourceId, string[] names, int languageId);
        
        string GetResourceName(int resourceId, int languageId);
        
        string GetResourceValue(int resourceId, int valueIndex);
        
        int GetResourceSize(int resourceId);
        
        bool IsResourcePresent(int resourceId);
    }
}
