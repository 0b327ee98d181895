/*
 * Tags each block by its role: ordinary code, entry, regular or exceptional exit, or handler code.
 */
namespace Metadata {
    public enum BlockKind {
        
        Normal = 0,
        
        EntryPoint = 1,
        
        RegularExit = 2,
        
        ExceptionalExit = 3,
        
        CatchHandler = 4,
        
        FinallyOrFaultHandler = 5,
        
        EndFinallyOrFault = 6,
    }
}
