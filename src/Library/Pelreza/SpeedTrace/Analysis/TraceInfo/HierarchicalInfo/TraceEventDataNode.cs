/*
 * Gives a trace event node stored Arguments and ReturnValue, overriding base properties that
 * return null for plain nodes.
 */
namespace Pelreza.SpeedTrace.Analysis.TraceInfo.HierarchicalInfo
{
    public class TraceEventDataNode : TraceEventNode
    {
        public TraceEventDataNode()
            : base()
        {
        }
        public override object[] Arguments
        {
            get;
            set;
        }
        public override object ReturnValue
        {
            get;
            set;
        }
    }
}
