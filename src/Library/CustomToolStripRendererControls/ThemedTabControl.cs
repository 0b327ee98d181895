/*
 * A tab control whose tab headers are repainted through the global toolbar renderer after each
 * native paint. RendererChanged invalidates the control. On the resulting WM_PAINT, WndProc takes
 * a window device context and, for each tab page, sets its ForeColor and asks a BaseRenderer to
 * draw the tab rectangle. It uses the hot state for the tab under the mouse when HotTrack is on.
 * With any other renderer it only sets tab text to black and draws nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using App.Resources;

namespace CustomToolStripRendererControls
{
    [System.ComponentModel.Designer(typeof(App.Resources.ThemedTabControlDesigner))]
    public class ThemedTabControl : TabControl, IRenderable
    {
        private bool m_IsRendered = true;

        public ThemedTabControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            ToolStripManager.RendererChanged += new EventHandler(ToolStripRendererEnhancedContextMenu_RendererChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ToolStripManager.RendererChanged -= new EventHandler(ToolStripRendererEnhancedContextMenu_RendererChanged);
            base.Dispose(disposing);
        }

        #region Properties
        public bool IsRendered
        {
            get { return m_IsRendered; }
            set { m_IsRendered = value; }
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Repaint() after Renderer Changes
        /// </summary>
        private void ToolStripRendererEnhancedContextMenu_RendererChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
        #endregion

        #region "Paint"
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m_IsRendered)
            {
                if ((m.Msg == 0x000F))
                {
                    //Create Temporary Graphics to Draw the Tabs
                    IntPtr hdc = NativeMethods.GetWindowDC(this.Handle);
                    Graphics g = Graphics.FromHdc(hdc);
                    try
                    {

                    //Get Cursor Position
                    NativeMethods.Point2 pos = new NativeMethods.Point2();
                    Point p = new Point();

                    //Paint every Tab
                    for (int i = 0; i < TabPages.Count; i++)
                    {
                        // The cursor position is read again for every tab in screen coordinates
                        // and converted with PointToClient, so it can be compared with GetTabRect,
                        // which is in client coordinates.
                        NativeMethods.GetCursorPos(ref pos);
                        p = new Point(pos.X, pos.Y);

                        TabPage tabpage = TabPages[i];

                        if (ToolStripManager.Renderer is BaseRenderer)
                        {
                            //Recolor the color
                            BaseRenderer renderer = (BaseRenderer)ToolStripManager.Renderer;

                            tabpage.ForeColor = renderer.Themed_Tab_ForeColor;


                            Rectangle tabrect = GetTabRect(i);

                            // Only the tab that contains the cursor can be drawn hot, and only
                            // when HotTrack is true; every other tab, including the selected one,
                            // is passed State.normal.
                            if (tabrect.Contains(PointToClient(p)))
                            {
                                if (HotTrack)
                                {
                                    renderer.StealDrawTabControlTab(this, g, tabrect, State.hot, tabpage);
                                }

                                else
                                {
                                    renderer.StealDrawTabControlTab(this, g, tabrect, State.normal, tabpage);
                                }
                            }

                            else
                            {
                                renderer.StealDrawTabControlTab(this, g, tabrect, State.normal, tabpage);
                            }
                        }

                        else
                        {
                            tabpage.ForeColor = Color.Black;
                        }
                    }
                    }
                    finally
                    {
                        // The Graphics made from the DC is disposed before the DC is released, and
                        // the finally block does both even if a renderer call throws.
                        g.Dispose();
                        NativeMethods.ReleaseDC(this.Handle, hdc);
                    }
                }
            }
        }

        #endregion
    }
}
