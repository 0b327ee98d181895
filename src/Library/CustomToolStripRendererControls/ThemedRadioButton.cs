/*
 * A radio button with a transparent background whose text colour follows the global toolbar
 * renderer. Each RendererChanged event sets ForeColor from a BaseRenderer's Universal_TextColor,
 * or to black for any other renderer. The colour is set only when the renderer changes, so a
 * button keeps its current ForeColor until the next change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using App.Resources;

namespace CustomToolStripRendererControls
{
    public class ThemedRadioButton : RadioButton, IRenderable
    {
        private bool m_IsRendered = true;

        public ThemedRadioButton()
        {
            this.BackColor = Color.Transparent;

            // The handler stays attached to the static event until Dispose removes it.
            ToolStripManager.RendererChanged += new EventHandler(ToolStripRendererEnhancedContextMenu_RendererChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ToolStripManager.RendererChanged -= new EventHandler(ToolStripRendererEnhancedContextMenu_RendererChanged);
            base.Dispose(disposing);
        }

        #region "Properties"
        public bool IsRendered
        {
            get { return m_IsRendered; }
            set { m_IsRendered = value; }
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Recolor after Renderer Changes
        /// </summary>
        private void ToolStripRendererEnhancedContextMenu_RendererChanged(object sender, EventArgs e)
        {
            // Only a BaseRenderer subclass supplies the colour; any other renderer falls
            // back to black.
            if (ToolStripManager.Renderer is BaseRenderer)
            {
                //Recolor the color
                BaseRenderer renderer = (BaseRenderer)ToolStripManager.Renderer;

                ForeColor = renderer.Universal_TextColor;
            }

            else
            {
                ForeColor = Color.Black;
            }
        }
        #endregion
    }
}
