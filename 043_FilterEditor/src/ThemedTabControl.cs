/*
 * Builds a tab control that, while IsActive, draws over its tabs after every native paint message
 * through the window device context. For each page it sets the text colour from a
 * GradientToolStripRenderer and asks it to draw the tab, or sets black under other renderers. The
 * tab under the cursor gets the Initialize state when HotTrack is on; all others use Finish.
 * Double buffering is on, and renderer changes force a repaint.
 */
namespace FilterEditor
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	[Designer(typeof(TabControlDesigner))]
	public class ThemedTabControl : TabControl, ISwitchable
	{
		// Fields
		private bool isActive = true;

		[DllImport("user32.dll")]
		private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		// Methods
		public ThemedTabControl()
		{
			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

			ToolStripManager.RendererChanged += new System.EventHandler(this.HandleRendererChanged);
		}

		// Event handlers
		private void HandleRendererChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		// Properties
		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
			set
			{
				this.isActive = value;
			}
		}

		// Methods
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			base.WndProc(ref m);

			if (this.isActive)
			{
				if (m.Msg == 15)
				{
					// The Graphics wraps this window DC, so the finally block disposes the
					// Graphics before ReleaseDC frees the DC, even if drawing throws.
					IntPtr hdc = NativeMethods.GetWindowDC(this.Handle);
					Graphics g = Graphics.FromHdc(hdc);
					try
					{

					NativeMethods.CursorPosition cursor = new NativeMethods.CursorPosition();

					for (int index = 0; index < this.TabPages.Count; index++)
					{
						// The cursor position comes in screen coordinates and is converted with
						// PointToClient before it is tested against GetTabRect's client rectangle.
						NativeMethods.GetCursorPos(ref cursor);

						Point cursorPoint = new Point(cursor.X, cursor.Y);

						TabPage page = this.TabPages[index];

						if (ToolStripManager.Renderer is GradientToolStripRenderer)
						{
							GradientToolStripRenderer renderer = (GradientToolStripRenderer)ToolStripManager.Renderer;

							page.ForeColor = renderer.TabTextColor;

							Rectangle tabRect = this.GetTabRect(index);

							// For example, with the cursor over tab 1 and HotTrack on, tab 1 is
							// drawn as Initialize and every other tab as Finish; with HotTrack
							// off, all tabs use Finish.
							if (tabRect.Contains(this.PointToClient(cursorPoint)))
							{
								if (this.HotTrack)
								{
									renderer.DrawTabPage(this, g, tabRect, Phase.Initialize, page);
								}
								else
								{
									renderer.DrawTabPage(this, g, tabRect, Phase.Finish, page);
								}
							}
							else
							{
								renderer.DrawTabPage(this, g, tabRect, Phase.Finish, page);
							}
						}
						else
						{
							page.ForeColor = System.Drawing.Color.Black;
						}
					}
					}
					finally
					{
						g.Dispose();
						ReleaseDC(this.Handle, hdc);
					}
				}
			}
		}
	}
}
