using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    /// <summary>
    /// The key of a call tree's child when calls are merged per function: a thread and a function
    /// (equal functions: same full name and module, FunctionInfo.EqualsTo).
    /// </summary>
    internal sealed class ThreadFunctionInfo
    {
        public ThreadFunctionInfo(long threadId, FunctionInfo functionInfo)
        {
            ThreadId = threadId;
            FunctionInfo = functionInfo;
        }

        public long ThreadId { get; }

        public FunctionInfo FunctionInfo { get; }

        public override bool Equals(object obj)
        {
            ThreadFunctionInfo other = obj as ThreadFunctionInfo;
            if (other == null || other.ThreadId != ThreadId)
            {
                return false;
            }
            return FunctionInfo == null ? other.FunctionInfo == null : FunctionInfo.EqualsTo(other.FunctionInfo);
        }

        public override int GetHashCode()
        {
            int hash = ThreadId.GetHashCode();
            return FunctionInfo == null ? hash : hash * 31 + (FunctionInfo.FullQualifiedMethodName ?? string.Empty).GetHashCode();
        }
    }
}
