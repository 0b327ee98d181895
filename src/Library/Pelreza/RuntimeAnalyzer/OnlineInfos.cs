namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// One reading of the live counters that the collector in the profiled process sends over its pipe
    /// (TargetProcessInfo reads them from the message): events seen so far per kind, processor time, and the
    /// thread whose stack was sampled last.
    /// </summary>
    public class OnlineInfos
    {
        public int allocs;
        public int gCs;
        public int exceptions;
        public int jit;
        public int io;
        public int socket;
        public int registry;
        public int debug;
        public int stacks;
        public int locks;
        public long cpuTime;
        public uint StackThreadId;
    }
}
