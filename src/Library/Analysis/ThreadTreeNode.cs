/*
 * Call-tree node for one thread, built with a fresh reference node and shown as its thread id plus
 * its function name.
 */
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using System.Threading;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Analysis
{
  internal class ThreadTreeNode : CallTreeNode2
  {
    public ThreadTreeNode() : base(0L)
    {
      this.ReferenceNode = new CallTreeNode2(0L);
    }

    public override string ToString()
    {
      // When LocatorInfo is null, the whole chain yields null and the name part stays empty, e.g.
      // "Thread 5 - ".
      return string.Format("Thread {0} - {1}", this.ThreadId, this.LocatorInfo?.FunctionInfo.FunctionName);
    }
  }
}
