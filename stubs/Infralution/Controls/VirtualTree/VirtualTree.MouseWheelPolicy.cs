// Stand-in for Infralution VirtualTree (with the charts helper's stand-in files beside it): the
// wheel policy that the filter editor (018) sets, which that stand-in lacks. It is kept, and the
// tree scrolls on the wheel as the stand-in does.
namespace Infralution.Controls.VirtualTree
{
    public partial class VirtualTree
    {
        /// <summary>Whether the wheel scrolls the tree under the mouse (Control) or only the focused tree (Focused).</summary>
        public MouseWheelPolicy MouseWheelPolicy { get; set; }
    }
}
