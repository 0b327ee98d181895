/*
 * Chooses how names are matched: exactly, ignoring case, or by wildcard.
 */
namespace Metadata {
    public enum ComparisonMode : int {
        
        Exact = 0,
        
        IgnoreCase = 1,
        
        Wildcard = 2,
    }
}
