/*
 * ToolStripSystemRenderer whose empty border override skips the system border drawing for tool
 * strips.
 */
using System.Windows.Forms;

namespace CustomToolStripRendererControls
{
    public class MySR : ToolStripSystemRenderer
    {
        public MySR()
        {
        }
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
