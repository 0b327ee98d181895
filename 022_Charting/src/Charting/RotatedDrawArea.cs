/*
 * Acts as a draw area whose content is drawn rotated onto a parent. Colors, brightness, chart
 * objects, line width and resources are all forwarded to the parent. Its own drawing goes through
 * a CommandInterpreter that wraps the parent's renderer. SetScale then places that content on the
 * parent at a computed origin.
 */
namespace Charting
{
	internal class RotatedDrawArea : ChartDirector.DrawArea
	{
		// The parent draw area.
		private ChartDirector.DrawArea parent;

		// The constructor.
		internal RotatedDrawArea(ChartDirector.DrawArea parent, int width, int height)
		{
			this.parent = parent;
			Renderer = new CommandInterpreter(this, parent.Renderer);
			// The unchecked cast is needed because 0xFF000000 exceeds int range as a literal.
			setSize(width, height, unchecked((int)0xFF000000));
		}

		// Create the canvas on first use
		internal override Canvas GetRenderer()
		{
			// Built once and reused for later calls.
			if (CachedCanvas == null)
			{
				CachedCanvas = new Canvas(Renderer, parent.GetRenderer());
			}
			return CachedCanvas;
		}

		override public int getARGBColor(int color) { return parent.getARGBColor(color); }

		override public int getARGBColor(int r, int g, int b) { return parent.getARGBColor(r, g, b); }

		override public int adjustBrightness(int color, double brightness) { return parent.adjustBrightness(color, brightness); }

		internal override ChartLayer GetChartObject(int index) { return parent.GetChartObject(index); }

		internal override int GetCount() { return parent.GetCount(); }

		internal override void SetLineWidth(int width) { parent.SetLineWidth(width); }

		internal override void SetScale(int x, int y, double angle)
		{
			// normalize the direction so that it is between 0 - 360
			angle = MathUtil.Mod(angle, 360);

			// Compute the origin so that the rotated content does not appear clipped.
			double rot = MathUtil.CosDegrees(angle);
			double rot2 = MathUtil.SinDegrees(angle);
			double newX;
			double newY;
			// Each quadrant shifts the origin by the rotated width and height; at 90 the origin
			// becomes (x, y + Width), and at 180 it becomes (x + Width, y + Height).
			if (angle <= 90)
			{
				newX = x;
				newY = y + Width * rot2;
			}
			else if (angle <= 180)
			{
				newX = x - Width * rot;
				newY = y + Width * rot2 - Height * rot;
			}
			else if (angle <= 270)
			{
				newX = x - Width * rot - Height * rot2;
				newY = y - Height * rot;
			}
			else
			{
				newX = x - Height * rot2;
				newY = y;
			}

			// Call parent function
			parent.Renderer.DrawRotated(Renderer, newX, newY, angle);
		}

		internal override System.IO.Stream OpenResource(string name) { return parent.OpenResource(name); }
	}
}
