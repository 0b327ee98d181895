/*
 * Classifies an instruction's stack effect in a byte, with Unknown set apart at 16.
 */
namespace Metadata {
    public enum StackMode : byte {
        
        None = 0,
        
        Push = 1,
        
        Pop = 2,
        
        PopPush = 3,
        
        Branch = 4,
        
        Return = 5,
        
        Unknown = 16,
    }
}
