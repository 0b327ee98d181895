/*
 * Paints the background of a toolbar button that is both check-on-click and currently checked as a
 * solid black rectangle over the item's full size; every other item gets the system renderer's
 * default background.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Analysis
{
	internal sealed class CheckedButtonRenderer : ToolStripSystemRenderer
	{
		public CheckedButtonRenderer()
		{
		}

		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item is ToolStripButton toolStripButton && toolStripButton.CheckOnClick && toolStripButton.Checked)
			{
				Rectangle rectangle = new Rectangle(Point.Empty, e.Item.Size);
				e.Graphics.FillRectangle(Brushes.Black, rectangle);
				return;
			}
			base.OnRenderButtonBackground(e);
		}
	}
}
