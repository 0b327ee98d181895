/*
 * BaseRenderer subclass that adds nothing, keeping every inherited setting and drawing.
 */
namespace App.Resources {
    using System.Windows.Forms;
    using CustomToolStripRendererControls;

    sealed class DefaultRenderer : BaseRenderer {
        public DefaultRenderer()
        {
        }
    }
}
