// Stand-in for Infralution VirtualTree (not served): members that only the Trace Analyzer's files call.
namespace Infralution.Controls.VirtualTree
{
    public partial class VirtualTree
    {
        /// <summary>Whether the odd cells take the focus style; this stand-in draws all cells alike.</summary>
        public bool FocusOddCell { get; set; }
    }
}
