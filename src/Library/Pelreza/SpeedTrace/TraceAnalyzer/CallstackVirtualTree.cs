using System.Windows.Forms;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The tree of the call tree view: a VirtualTreeEx with the tool strip button that shifts the
    /// function column, which the view shows once the tree holds calls.
    /// </summary>
    public class CallstackVirtualTree : VirtualTreeEx
    {
        public ToolStripItem ToolStripFunctionShift { get; } = new ToolStripButton { Name = "ToolStripFunctionShift", Visible = false };
    }
}
