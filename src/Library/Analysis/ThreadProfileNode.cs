/*
 * Thread-level profile nodes print their thread and function name; the five path node kinds are
 * marker subclasses with no members of their own.
 */
namespace Analysis
{
    internal class ThreadProfileNode : CallTreeNode
    {
        public ThreadProfileNode()
        {
            // A fresh empty reference node is assigned, so ReferenceNode is not null on a new
            // instance.
            ReferenceNode = new CallTreeNode();
        }

        public override string ToString()
        {
            return string.Format("Thread {0} - {1}", ThreadId, LocatorInfo?.FunctionInfo.FunctionName);
        }
    }

    internal sealed class HotPathNode : ThreadProfileNode
    {
    }

    internal sealed class ColdPathNode : ThreadProfileNode
    {
    }

    internal sealed class ExclusivePathNode : ThreadProfileNode
    {
    }

    internal sealed class ParallelPathNode : ThreadProfileNode
    {
    }

    internal sealed class SampledPathNode : ThreadProfileNode
    {
    }
}
