using System;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// A thread and method pair: the key of a call tree node's children and of the caller/callee entries.
    /// Thread 0 stands for all threads.
    /// </summary>
    public struct ThreadMethod : IEquatable<ThreadMethod>
    {
        public uint ThreadId;
        public uint MethodId;

        public ThreadMethod(uint threadId, uint methodId)
        {
            ThreadId = threadId;
            MethodId = methodId;
        }

        public bool Equals(ThreadMethod other)
        {
            return ThreadId == other.ThreadId && MethodId == other.MethodId;
        }

        public override bool Equals(object obj)
        {
            return obj is ThreadMethod && Equals((ThreadMethod)obj);
        }

        public override int GetHashCode()
        {
            return (int)(ThreadId * 397 ^ MethodId);
        }
    }
}
