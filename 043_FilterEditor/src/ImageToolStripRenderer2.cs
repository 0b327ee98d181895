/*
 * Paints a supplied image as the background of tool strips and tool strip panels, on top of a
 * fixed black, gray and white gradient palette. The constructor sets every color, angle and style
 * property of the base renderer and then stores the image. Each background draw copies the image,
 * doubles the copy once if it is smaller than the area, draws it at the origin and disposes the
 * copy. For drop-downs, the drop-down background step is left empty and borders are drawn only for
 * separators and direct ToolStripControlHost subclasses.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
	public class ImageToolStripRenderer2 : GradientToolStripRenderer
	{
		/// <summary>
		/// Kept as passed in and never disposed here; each draw makes its own copy and disposes
		/// only that copy.
		/// </summary>
		private Image backgroundImage;
		public ImageToolStripRenderer2(Image image)
		{
			MarginWidth = 0;
			MenuBorderColor = Color.Black;
			MenuBorderShadowColor = Color.Gray;
			TabSelectedGradientAngle = 0;
			TabSelectedBorderColor = Color.White;
			TabSelectedStartColor = Color.Black;
			TabSelectedEndColor = Color.Gray;
			TabFontName = StringPool.ReadString(588);
			TabTextColor = Color.White;
			TabGradientAngle = 30;
			TabBorderColor = Color.Black;
			TabStartColor = Color.Gray;
			TabEndColor = Color.Black;
			OverflowGradientAngle = 90;
			OverflowColor = Color.Black;
			OverflowColorEnd = Color.Gray;
			OverflowSelectedGradientAngle = 90;
			OverflowSelectedStartColor = Color.Gray;
			OverflowSelectedEndColor = Color.White;
			OverflowPressedGradientAngle = 90;
			OverflowPressedStartColor = Color.Black;
			OverflowPressedEndColor = Color.White;
			ArrowColor = Color.Black;
			ButtonOutlineColor = Color.White;
			ButtonCheckedStartColor = Color.Black;
			ButtonCheckedEndColor = Color.Gray;
			ButtonPressedStartColor = Color.Gray;
			ButtonPressedEndColor = Color.Black;
			ButtonNormalStartColor = Color.Gray;
			ButtonNormalEndColor = Color.Black;
			ButtonSelectedStartColor = Color.Black;
			ButtonSelectedEndColor = Color.Gray;
			ShowSliderText = true;
			SliderTextColor = Color.White;
			SliderTextStyle = Rank.Highest;
			OverflowButtonBorderColor = Color.Black;
			SliderGradientAngle = 0;
			SliderStartColor = Color.Black;
			SliderEndColor = Color.Gray;
			GripStartColor = Color.Black;
			GripEndColor = Color.Transparent;
			ToolStripStartColor = Color.White;
			ToolStripEndColor = Color.Black;
			TextColorEnabled = Color.White;
			TextColorDisabled = Color.Gray;
			MenuSelectedStartColor = Color.Black;
			MenuSelectedEndColor = Color.Transparent;
			MenuPressedStartColor = Color.Gray;
			MenuPressedEndColor = Color.Gray;
			DropDownBorderEndColor = Color.Transparent;
			DropDownBorderStartColor = Color.Black;
			DropDownStartColor = Color.Black;
			DropDownEndColor = Color.Transparent;
			ButtonStartColor = Color.Black;
			ButtonEndColor = Color.Transparent;
			ImageStyle = Rank.Highest;
			ItemBorderStyle = ToggleState.Off;
			backgroundImage = image;
		}

		public override void DrawToolStripBackground(ToolStripRenderEventArgs e)
		{
			Bitmap bitmap = new Bitmap(backgroundImage);
			// The non-short-circuit | evaluates both sides but gives the same result as ||: an
			// image of 100x50 over an area of 80x60 is too short, so it becomes 200x100. Scaling
			// happens only once, so an area more than twice the image size still extends past it.
			if (backgroundImage.Height < e.AffectedBounds.Height | backgroundImage.Width < e.AffectedBounds.Width)
			{
				// The first copy made before this line is disposed once it has been replaced here.
				Bitmap original = bitmap;
				bitmap = new Bitmap(original, new Size(original.Width * 2, original.Height * 2));
				original.Dispose();
			}
			// Drawn at the Graphics origin, not at the origin of AffectedBounds.
			e.Graphics.DrawImage(bitmap, 0, 0);

			if (e.ToolStrip.IsDropDown)
			{
				foreach (ToolStripItem item in e.ToolStrip.Items)
				{
					// The exact type match skips subclasses of ToolStripSeparator, and the
					// BaseType test matches only direct subclasses of ToolStripControlHost, such
					// as ToolStripTextBox.
					if (item.GetType() == typeof(ToolStripSeparator) || item.GetType().BaseType == typeof(ToolStripControlHost))
					{
						DrawDropDownBorder(new ToolStripItemRenderEventArgs(e.Graphics, item));
					}
				}
			}
			bitmap.Dispose();
		}
		/// <summary>
		/// Does nothing, so this step paints nothing over the image drawn by
		/// DrawToolStripBackground.
		/// </summary>
		public override void DrawDropDownBackground(ToolStripItemRenderEventArgs e)
		{
		}

		public override void DrawToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
		{

			Bitmap bitmap = new Bitmap(backgroundImage);
			// Same scaling as for tool strips, but sized against the panel's Bounds instead of
			// AffectedBounds.
			if (backgroundImage.Height < e.ToolStripPanel.Bounds.Height | backgroundImage.Width < e.ToolStripPanel.Bounds.Width)
			{
				Bitmap original = bitmap;
				bitmap = new Bitmap(original, new Size(original.Width * 2, original.Height * 2));
				original.Dispose();
			}
			e.Graphics.DrawImage(bitmap, 0, 0);
			bitmap.Dispose();
		}
	}

}
