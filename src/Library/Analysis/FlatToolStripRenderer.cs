using System.Windows.Forms;

namespace Analysis
{
    /// <summary>The professional tool strip look without the strip's border line.</summary>
    internal sealed class FlatToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }

    /// <summary>A status strip drawn double-buffered, so its frequent updates do not flicker.</summary>
    internal sealed class BufferedStatusStrip : StatusStrip
    {
        public BufferedStatusStrip()
        {
            DoubleBuffered = true;
        }
    }
}
