using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing.FilterEntry;

namespace FilterEditor
{
    //a custom cells class which draws an icon and a text string
    public class IconCellWidget : CellWidget
    {
        private static Bitmap ICON_TEXT = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Images.IconText.png"));
		private static Bitmap ICON_TAN;
		private static Bitmap ICON_TAN_C;
		private static Bitmap ICON_MANAGED;
		private static Bitmap ICON_MANAGED_C;

		/// <summary>
		/// Loads the icons once per process and shares them across every cell. A missing manifest
		/// resource makes the Bitmap constructor throw here, which fails the type initializer, not
		/// a single paint.
		/// </summary>
		static IconCellWidget()
		{
			ICON_TAN = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Images.Tan.png"));
			ICON_MANAGED = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Images.Managed.png"));
			ICON_MANAGED_C = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Images.ManagedDisabled.png"));
			ICON_TAN_C = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary.Images.TanDisabled.png"));

			// White becomes transparent so the icon blends with the row background. The two
			// disabled icons are never made transparent and keep their white pixels.
			ICON_TEXT.MakeTransparent(Color.White);
			ICON_TAN.MakeTransparent(Color.White);
			ICON_MANAGED.MakeTransparent(Color.White);
		}

        /// <summary>
        /// Initializes a new instance of <see cref="IconCellWidget"/> class
        /// </summary>
        public IconCellWidget(RowWidget row, Column column)
            : base(row, column)
        {
        }

        /// <summary>
        /// Show preview is always true for an image cell (it draws the icon)
        /// </summary>
        protected override bool ShowPreview
        {
            get { return true; }
        }

        /// <summary>
        /// Paint the contents of the cell in the specified graphics
        /// </summary>
        /// <param name="graphics">The graphics</param>
        /// <param name="style">various settings for customising the text appearance</param>
        protected override void PaintForeground(Graphics graphics, Style style, bool printing)
        {
			// Only a TreeNode value gets icon painting. Any other value, including null, is
			// painted as plain cell data by the base class.
			TreeNode it = CellData.Value as TreeNode;
			if (it == null)
			{
				CellData.TypeEditor = new IconEditor();
				base.PaintForeground(graphics, style, printing);
			}
			else
			{
				PaintIconTextCell(graphics, style, printing, it);
			}
        }


		/// <summary>
		/// The cell value is swapped to the node's name so the base class draws text, then restored
		/// to the node. This order must hold, or later paints and editors would see a string
		/// instead of the TreeNode.
		/// </summary>
		private void PaintIconTextCell(Graphics graphics, Style style, bool printing, TreeNode iconText)
		{
			// show the value from the cell data in the text area
			CellData.TypeEditor = new IconEditor();
			// An empty name falls back to the fixed label "Icon" so the text area is never blank.
			if (iconText.Name.Length > 0)
				CellData.Value = iconText.Name;
			else
				CellData.Value = "Icon";
			CellData.DrawPreviewBorder = false;
			CellData.ShowPreview = true;
			// Reserves a 20 by 20 preview area. GetPreviewBounds then places the icon inside that
			// area.
			CellData.PreviewSize = new Size(20, 20);
			base.PaintForeground(graphics, style, printing);
			CellData.Value = iconText;

			// Drawing faults are swallowed so one bad cell cannot abort painting of the whole
			// grid. The text has already been drawn by this point.
			try
			{
				if (iconText.Kind == TreeNode.IconKind.MethodIcon)
				{
					graphics.DrawImage(ICON_TEXT, GetPreviewBounds());
				}
				else if (iconText.Kind == TreeNode.IconKind.ModuleIcon)
				{
					// The full module icon is used only for containers. Other module nodes get the
					// disabled variant.
					if (iconText.IsContainer)
						graphics.DrawImage(ICON_TAN, GetPreviewBounds());
					else
						graphics.DrawImage(ICON_TAN_C, GetPreviewBounds());
				}
				else if (iconText.Kind == TreeNode.IconKind.ManagedModuleIcon)
				{
					if (iconText.IsContainer)
						graphics.DrawImage(ICON_MANAGED, GetPreviewBounds());
					else
						graphics.DrawImage(ICON_MANAGED_C, GetPreviewBounds());
				}

			}
			catch (Exception )
			{
			}

		}
    }


    //a custom cells class which draws a percent progress-bar in the cell
    public class ProgressCellWidget : CellWidget
    {
        #region Statics
        static VisualStyleRenderer backgroundRenderer;
        static VisualStyleRenderer chunkRenderer;

        /// <summary>
        /// The renderers are created only when visual styles are supported. Otherwise both stay
        /// null, and PaintForeground must check IsSupported again before using them.
        /// </summary>
        static ProgressCellWidget()
        {
            if (VisualStyleRenderer.IsSupported)
            {
                // Set up the VisualStyleRenderers.
                backgroundRenderer = new VisualStyleRenderer(VisualStyleElement.ProgressBar.Bar.Normal);
                chunkRenderer = new VisualStyleRenderer(VisualStyleElement.ProgressBar.Chunk.Normal);
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="ProgressCellWidget"/> class
        /// </summary>
        public ProgressCellWidget(RowWidget row, Column column)
            : base(row, column)
        {
        }

        /// <summary>
        /// Paint the contents of the cell in the specified graphics
        /// </summary>
        /// <param name="graphics">The graphics</param>
        /// <param name="style">various settings for customising the text appearance</param>
        protected override void PaintForeground(Graphics graphics, Style style, bool printing)
        {
            base.PaintForeground(graphics, style, printing);

            try
            {
                // The bar outline is inset 3 pixels on each side, and the fill a further 3. For a
                // cell 100 wide, the outline is 94 wide and the full fill is 88.
                Rectangle bounds = base.Bounds;
                bounds.X += 3;
                bounds.Y += 3;
                bounds.Width -= (2 * 3);
                bounds.Height -= (2 * 3);

                Rectangle fillBounds = bounds;
                fillBounds.X += 3;
                fillBounds.Y += 3;
                fillBounds.Width -= (2 * 3);
                fillBounds.Height -= (2 * 3);

                //draw the progress-bar based on the cell-data value
                if (CellData.Value != null)
                {
                    // Draw a progress bar.
                    int progressBarValue = Math.Min(100, (int)CellData.Value);
                    // The value is treated as a percent and capped at 100. For 50 percent of an 88
                    // pixel fill area, the width is 50 * 88 / 100 = 44. The multiply comes before
                    // the divide so integer division does not drop the fill to 0.
                    fillBounds.Width = (progressBarValue * fillBounds.Width) / 100;

                    if (VisualStyleRenderer.IsSupported)
                    {
                        // Draw the background.
                        backgroundRenderer.DrawBackground(graphics, bounds);
                        // The gradient runs from the left to the right edge of the full bar. The
                        // colour under the fill therefore depends on its position, so a short bar
                        // stays mostly blue.
                        Point p1 = new Point(bounds.Left, 0);
                        Point p2 = new Point(bounds.Right, 0);
                        Color c1 = System.Drawing.Color.Blue;
                        Color c2 = System.Drawing.Color.Red;
                        LinearGradientBrush brush = new LinearGradientBrush(p1, p2, c1, c2);

                        graphics.FillRectangle(brush, fillBounds);
                    }
                    else
                    {
                        graphics.DrawRectangle(Pens.Black, bounds);
                        Point p1 = new Point(bounds.Left, 0);
                        Point p2 = new Point(bounds.Right, 0);
                        Color c1 = System.Drawing.Color.Blue;
                        Color c2 = System.Drawing.Color.Red;
                        LinearGradientBrush brush = new LinearGradientBrush(p1, p2, c1, c2);

                        graphics.FillRectangle(brush, fillBounds);
                    }
                }
            }
            catch (Exception )
            {
            }
        }

    }
}
