/*
 * Builds a progress bar that, after each native paint while IsActive is set and the renderer is
 * neither stock type, clears its surface and raises BarPainting over the full client size. The
 * constructor subscribes DrawThemedBar to that event, which hands the drawing to a
 * GradientToolStripRenderer's DrawSlider when one is current. A renderer change invalidates the
 * bar so the next paint uses the new renderer.
 */
namespace FilterEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class ThemedProgressBar : ProgressBar, ISwitchable
	{
		// Fields
		private Orientation orientation;
		private bool isActive = true;

		// Methods
		public ThemedProgressBar()
		{
			// 100 is the default Maximum, so the bar starts full.
			this.Value = 100;

			this.BarPainting += new DrawItemHandler(this.DrawThemedBar);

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

		public Orientation BarOrientation
		{
			get
			{
				return this.orientation;
			}
			set
			{
				this.orientation = value;
			}
		}

		// Events
		public event DrawItemHandler BarPainting;

		// Methods
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == 15)
			{
				if (this.isActive)
				{
					if (ToolStripManager.Renderer.GetType() != typeof(ToolStripSystemRenderer))
					{
						if (ToolStripManager.Renderer.GetType() != typeof(ToolStripProfessionalRenderer))
						{
							// This Graphics comes from CreateGraphics, not from the paint message,
							// and is disposed right after drawing.
							Graphics g = this.CreateGraphics();

							g.Clear(Color.Transparent);
							// The bounds start at 0,0 and span Width by Height, so the renderer
							// draws over the whole control rather than just the native fill.
							this.RaiseBarPaint(this, g, new Rectangle(0, 0, this.Width, this.Height));
							g.Dispose();
						}
					}
				}
			}
		}

		public void RaiseBarPaint(object sender, Graphics graphics, Rectangle bounds)
		{
			if (this.BarPainting != null)
			{
				this.BarPainting(sender, graphics, bounds);
			}
		}

		public void DrawThemedBar(object sender, Graphics graphics, Rectangle bounds)
		{
			if (this.isActive)
			{
				if (ToolStripManager.Renderer is GradientToolStripRenderer)
				{
					((GradientToolStripRenderer)ToolStripManager.Renderer).DrawSlider(this, graphics, bounds);
				}
			}
		}
	}
}
