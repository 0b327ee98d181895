/*
 * A transparent check box that recolors its text whenever the global tool strip renderer changes:
 * it uses the enabled text color of a GradientToolStripRenderer, and black for any other renderer.
 */
using System;
using System.Windows.Forms;

namespace FilterEditor
{
	public class ThemedCheckBox : CheckBox, ISwitchable
	{
		private bool isActive = true;
		public ThemedCheckBox() : base()
		{
			this.BackColor = System.Drawing.Color.Transparent;
			// The handler is attached to a static event, so it is removed again when the
			// check box is disposed.
			ToolStripManager.RendererChanged += new EventHandler(OnRendererChanged);
		}

		private void OnRendererChanged(object sender, EventArgs e)
		{
			// Runs only on later changes, so ForeColor keeps its default until the renderer is
			// first replaced.
			if (ToolStripManager.Renderer is GradientToolStripRenderer)
			{
				GradientToolStripRenderer renderer = (GradientToolStripRenderer)ToolStripManager.Renderer;
				ForeColor = renderer.TextColorEnabled;
			}
			else
			{
				ForeColor = System.Drawing.Color.Black;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate for the same method and target compares equal, so this removes
				// the handler added in the constructor.
				ToolStripManager.RendererChanged -= new EventHandler(OnRendererChanged);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only stored, starting as true; nothing in this class reads it.
		/// </summary>
		public bool IsActive {
			get { return isActive; }
			set { isActive = value; }
		}
	}
}
