using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The call tree summed per method: one entry per thread and method (thread 0: all threads).
    /// </summary>
    public partial class CallerCalleeList : HashtableEx<ThreadMethod, CallerCalleeEntry>
    {
        /// <summary>
        /// The flat function list: the entries' nodes, in the order the methods were first reached.
        /// </summary>
        public FunctionList GetFunctionList()
        {
            FunctionList functions = new FunctionList();
            foreach (CallerCalleeEntry entry in Values)
            {
                if (functions.TraceProfilerInfo == null)
                    functions.TraceProfilerInfo = entry.Node.TraceProfilerInfo;
                functions.RawData.Calls += entry.Node.RawData.Calls;
                functions.AddChild(entry.Node);
            }
            return functions;
        }
    }
}
