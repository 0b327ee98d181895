/*
 * Marks a reference as a read or a write; no member has the value zero.
 */
namespace Metadata {
    public enum ReferenceKind {
        
        Read = 1,
        
        Write = 2,
    }
}
