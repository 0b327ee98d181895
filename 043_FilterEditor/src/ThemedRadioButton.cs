/*
 * Builds a radio button with a transparent background whose text colour follows the tool-strip
 * renderer. It takes the gradient renderer's enabled text colour, or black under any other
 * renderer.
 */
namespace FilterEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class ThemedRadioButton : RadioButton, ISwitchable
	{
		private bool isActive = true;

		public ThemedRadioButton()
		{
			BackColor = Color.Transparent;

			// The colour only changes when a RendererChanged event arrives, so until then
			// ForeColor keeps its default.
			ToolStripManager.RendererChanged += new System.EventHandler(this.HandleRendererChanged);
		}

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

		private void HandleRendererChanged(object sender, System.EventArgs e)
		{
			if (ToolStripManager.Renderer is GradientToolStripRenderer)
			{
				GradientToolStripRenderer renderer = (GradientToolStripRenderer)ToolStripManager.Renderer;
				this.ForeColor = renderer.TextColorEnabled;
			}
			else
			{
				this.ForeColor = Color.Black;
			}
		}
	}
}
