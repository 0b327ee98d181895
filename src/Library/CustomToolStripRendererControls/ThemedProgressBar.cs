/*
 * Paints a themed progress bar over the native one after each window paint. A static
 * ToolStripManager.RendererChanged subscription invalidates the control whenever the global
 * renderer changes. The next WM_PAINT reaches WndProc. If IsRendered is set and the renderer is
 * neither exactly the system nor exactly the professional renderer, WndProc raises DrawProgressBar
 * with a Graphics that covers the whole client area. The constructor attaches its own handler to
 * that event, and it hands the drawing to BaseRenderer.StealDrawProgressBar when the current
 * renderer is a BaseRenderer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using App.Resources;

namespace CustomToolStripRendererControls
{
    /// <summary>
    /// Draws its own bar on top of the native one whenever the active toolbar renderer derives
    /// from BaseRenderer; the system and professional renderers keep the stock look.
    /// </summary>
    public class ThemedProgressBar : ProgressBar, IRenderable
    {
        private Orientation m_Orientation;
        private DrawControlEventHandler m_DrawProgressBar;
        private bool m_IsRendered = true;

        public ThemedProgressBar()
        {
            // A new bar starts at 100, the ProgressBar default Maximum, so it shows full until a
            // caller sets Value.
            this.Value = 100;

            this.DrawProgressBar += new DrawControlEventHandler(EnhancedProgressBar_DrawProgressBar);

            // The static event holds a reference to this control, so Dispose must remove the
            // handler or the control stays reachable.
            ToolStripManager.RendererChanged += new EventHandler(ToolStripRendererEnhancedContextMenu_RendererChanged);
        }

        #region "Events"
        /// <summary>
        /// Repaint() after Renderer Changes
        /// </summary>
        private void ToolStripRendererEnhancedContextMenu_RendererChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ToolStripManager.RendererChanged -= new EventHandler(ToolStripRendererEnhancedContextMenu_RendererChanged);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region "Properties"
        public bool IsRendered
        {
            get { return m_IsRendered; }
            set { m_IsRendered = value; }
        }
        public Orientation Orientation
        {
            get { return m_Orientation; }
            set { m_Orientation = value; }
        }
        #endregion

        #region "Paint"
        public event DrawControlEventHandler DrawProgressBar
        {
            add { m_DrawProgressBar += value; }
            remove { m_DrawProgressBar -= value; }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            // 0x000F is WM_PAINT; base.WndProc runs first so that this drawing lands on top of the
            // native bar.
            if ((m.Msg == 0x000F))
            {
                if (IsRendered)
                {
                    if (ToolStripManager.Renderer.GetType() != typeof(ToolStripSystemRenderer))
                    {
                        // These are exact type tests, so a subclass of either stock renderer still
                        // gets past them; the handler then draws only for a BaseRenderer.
                        if (ToolStripManager.Renderer.GetType() != typeof(ToolStripProfessionalRenderer))
                        {
                            // The Graphics from CreateGraphics is disposed after drawing.
                            using (Graphics g = this.CreateGraphics())
                            {
                                g.Clear(Color.Transparent);
                                this.OnDrawProgressBar(this, g, new Rectangle(0, 0, this.Width, this.Height));
                            }
                        }
                    }
                }
            }
        }

        public void OnDrawProgressBar(object sender, Graphics g, Rectangle drawRect)
        {
            // With no subscribers the delegate is null and nothing is drawn.
            if (m_DrawProgressBar != null)
            {
                this.m_DrawProgressBar(sender, g, drawRect);
            }
        }

        public void EnhancedProgressBar_DrawProgressBar(object sender, Graphics g, Rectangle drawRect)
        {
            if (m_IsRendered)
            {
                // Any renderer derived from BaseRenderer, directly or not, draws the bar.
                if (ToolStripManager.Renderer is BaseRenderer)
                {
                    BaseRenderer renderer = (BaseRenderer)ToolStripManager.Renderer;
                    renderer.StealDrawProgressBar(this, g, drawRect);
                }
            }
        }
        #endregion
    }
}
