/*
 * Check box that follows the global tool strip theme. Whenever ToolStripManager.RendererChanged
 * fires, it takes its text color from a BaseRenderer, or uses black for any other renderer. The
 * static event subscription is removed in Dispose.
 */
using System;
using System.Windows.Forms;
using App.Resources;

namespace CustomToolStripRendererControls
{
    public class ThemedCheckBox : CheckBox, IRenderable
    {
        private bool _isRendered = true;


        public ThemedCheckBox()
        {
            this.BackColor = System.Drawing.Color.Transparent;

            // No theme color is applied here; ForeColor changes only when the renderer changes
            // after this point.
            ToolStripManager.RendererChanged += ToolStripManager_RendererChanged;
            
        }

        void ToolStripManager_RendererChanged(object sender, EventArgs e)
        {
            if (ToolStripManager.Renderer is BaseRenderer)
            {
                BaseRenderer renderer = (BaseRenderer)ToolStripManager.Renderer;

                this.ForeColor = renderer.Universal_TextColor;
            }
            else
            {
                this.ForeColor = System.Drawing.Color.Black;
            }
        }

        public bool IsRendered
        {
            get
            {
                return _isRendered;
            }
            set
            {
                _isRendered = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing matters because the static event would otherwise keep the control
                // reachable after it is disposed.
                ToolStripManager.RendererChanged -= ToolStripManager_RendererChanged;
            }
            base.Dispose(disposing);
        }

    }
}
