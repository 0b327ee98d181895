/*
 * Builds a flat combo box that repaints itself after each native paint while IsActive is set and
 * the tool-strip renderer is neither the system nor the professional one. On that pass it clears
 * to white, raises OverlayPainting for the drop-down button area, then raises BackgroundPainting
 * for the clip area. The constructor subscribes DrawThemedOverlay and DrawThemedBackground to
 * those events, and both hand the drawing to a GradientToolStripRenderer when one is current.
 * Mouse and drop-down handlers keep VisualState in step with hover, press and open states, and a
 * renderer change invalidates the control.
 */
namespace FilterEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class ThemedComboBox : ComboBox, ISwitchable
	{
		// Fields
		private bool isActive = true;
		/// <summary>
		/// Finish is the resting state; the handlers return to it when an enabled box loses the
		/// mouse or closes its list.
		/// </summary>
		private Phase visualState = Phase.Finish;

		// Methods
		public ThemedComboBox()
		{
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;

			this.MouseEnter += new System.EventHandler(this.HandleMouseEnter);
			this.MouseLeave += new System.EventHandler(this.HandleMouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown);
			this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HandleMouseClick);
			this.BackgroundPainting += new DrawItemHandler(this.DrawThemedBackground);
			this.OverlayPainting += new DrawItemHandler(this.DrawThemedOverlay);
			this.DropDown += new System.EventHandler(this.HandleDropDown);
			this.DropDownClosed += new System.EventHandler(this.HandleDropDownClosed);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HandleMouseUp);
			// RendererChanged is a static event, so it holds a reference to this control until
			// Dispose removes it.
			ToolStripManager.RendererChanged += new System.EventHandler(this.HandleRendererChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate for the same instance and method removes the one added in the
				// constructor.
				ToolStripManager.RendererChanged -= new System.EventHandler(this.HandleRendererChanged);
			}
			base.Dispose(disposing);
		}

		// Event handlers
		private void HandleRendererChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}

		private void HandleDropDownClosed(object sender, System.EventArgs e)
		{
			// Each mouse and drop-down handler sets Process when the box is disabled, except
			// HandleMouseUp while the list is open.
			if (this.Enabled)
			{
				this.visualState = Phase.Finish;
				return;
			}
			this.visualState = Phase.Process;
		}

		private void HandleDropDown(object sender, System.EventArgs e)
		{
			if (this.Enabled)
			{
				this.visualState = Phase.Load;
				return;
			}
			this.visualState = Phase.Process;
		}

		/// <summary>
		/// An enabled box with its list closed returns to Finish. An open list gives Load, even
		/// when the box is disabled, and a closed, disabled box gives Process.
		/// </summary>
		private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.Enabled)
			{
				if (!this.DroppedDown)
				{
					this.visualState = Phase.Finish;
					return;
				}
			}
			if (this.DroppedDown)
			{
				this.visualState = Phase.Load;
				return;
			}
			this.visualState = Phase.Process;
		}

		private void HandleMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.Enabled)
			{
				this.visualState = Phase.Load;
				return;
			}
			this.visualState = Phase.Process;
		}

		private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.Enabled)
			{
				this.visualState = Phase.Load;
				return;
			}
			this.visualState = Phase.Process;
		}

		private void HandleMouseLeave(object sender, System.EventArgs e)
		{
			if (this.Enabled)
			{
				this.visualState = Phase.Finish;
				return;
			}
			this.visualState = Phase.Process;
		}

		private void HandleMouseEnter(object sender, System.EventArgs e)
		{
			if (this.Enabled)
			{
				// Initialize marks hover; MouseDown and MouseClick then move an enabled box to
				// Load.
				this.visualState = Phase.Initialize;
				return;
			}
			this.visualState = Phase.Process;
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

		// Events
		public event DrawItemHandler BackgroundPainting;

		public event DrawItemHandler OverlayPainting;

		public Phase VisualState
		{
			get
			{
				return this.visualState;
			}
			set
			{
				this.visualState = value;
			}
		}

		public void RaiseOverlayPaint(object sender, Graphics graphics, Rectangle bounds)
		{
			if (this.OverlayPainting != null)
			{
				this.OverlayPainting(sender, graphics, bounds);
			}
		}

		public void RaiseBackgroundPaint(object sender, Graphics graphics, Rectangle bounds)
		{
			if (this.BackgroundPainting != null)
			{
				this.BackgroundPainting(sender, graphics, bounds);
			}
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The base paints first, so the themed drawing lands on top of the native control.
			base.WndProc(ref m);
			// The Simple style is left to native painting; only drop-down styles get the themed
			// pass.
			if (this.DropDownStyle != System.Windows.Forms.ComboBoxStyle.Simple)
			{
				// 15 is WM_PAINT.
				if (m.Msg == 15)
				{
					if (this.isActive)
					{
						// These are exact type checks, so a class derived from either stock
						// renderer still takes the themed path.
						if (ToolStripManager.Renderer.GetType() != typeof(ToolStripSystemRenderer))
						{
							if (ToolStripManager.Renderer.GetType() != typeof(ToolStripProfessionalRenderer))
							{
								Graphics g = this.CreateGraphics();
								g.Clear(Color.White);
								if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
								{
									// In right-to-left layout the 17-pixel button sits at the left
									// edge, inset by 1. Otherwise it sits at the right; a 120-wide
									// box puts it at x = 102.
									Rectangle buttonRect = new Rectangle(1, 1, 17, this.Height - 2);
									this.RaiseOverlayPaint(this, g, buttonRect);
								}
								else
								{
									Rectangle buttonRect = new Rectangle(this.Width - 18, 0, 17, this.Height - 1);
									this.RaiseOverlayPaint(this, g, buttonRect);
								}
								// The background is raised after the overlay and covers the whole
								// clip bounds, converted to a Rectangle.
								this.RaiseBackgroundPaint(this, g, ColorBlend.ToRectangle(g.ClipBounds));
								g.Dispose();
								if (!this.DesignMode)
								{
									NativeMethods.SendMessage(this.Handle, 792, 0, 0);
								}
							}
						}
					}
				}
			}
		}

		public void DrawThemedBackground(object sender, Graphics graphics, Rectangle bounds)
		{
			if (this.isActive)
			{
				// Only renderers deriving from GradientToolStripRenderer are cast; any
				// other renderer draws nothing here.
				if (ToolStripManager.Renderer is GradientToolStripRenderer)
				{
					((GradientToolStripRenderer)ToolStripManager.Renderer).DrawTabBorder(this, graphics, bounds);
				}
			}
		}

		public void DrawThemedOverlay(object sender, Graphics graphics, Rectangle bounds)
		{
			if (this.isActive)
			{
				if (ToolStripManager.Renderer is GradientToolStripRenderer)
				{
					((GradientToolStripRenderer)ToolStripManager.Renderer).DrawTabButton(this, graphics, bounds);
				}
			}
		}
	}
}
