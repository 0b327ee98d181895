/*
 * Paints an integer percentage cell as a progress bar on top of the base cell painting. It draws
 * an outer bar inset 3 pixels from the cell and a chunk inset 3 more, with the chunk's width
 * scaled by the percentage. The chunk is filled with a blue-to-red horizontal gradient. Themed
 * renderers are created once, and only when visual styles are supported; each paint checks support
 * again and falls back to a black outline.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using System.Drawing.Drawing2D;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Cell widget with progress content
    /// </summary>
    public class CustomProgressCellWidget : CellWidget
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rowWidget">Row widget</param>
        /// <param name="column">Column</param>
        public CustomProgressCellWidget(RowWidget rowWidget, Column column)
            : base(rowWidget, column)
        {
        }

        /// <summary>
        /// Stays null when visual styles are unsupported. It is dereferenced only behind the same
        /// IsSupported check.
        /// </summary>
        static VisualStyleRenderer progressBarWidget;
        static VisualStyleRenderer progressBarChunkWidget;

        static CustomProgressCellWidget()
        {
           // Checked once, when the type is first used.
           if (VisualStyleRenderer.IsSupported)
           {
                progressBarWidget = new VisualStyleRenderer(VisualStyleElement.ProgressBar.Bar.Normal);
                progressBarChunkWidget = new VisualStyleRenderer(VisualStyleElement.ProgressBar.Chunk.Normal);
           }
        }

        /// <summary>
        /// Paint foreground
        /// </summary>
        /// <param name="graphics">Graphics</param>
        /// <param name="style">Style</param>
        /// <param name="printing">Printing</param>
        protected override void PaintForeground(Graphics graphics, Style style, Boolean printing)
        {
            // Base painting comes first, so the bar is drawn over it.
            base.PaintForeground(graphics, style, printing);

            // Any exception, including a failed unboxing of the value, is swallowed, leaving only
            // the base painting.
            try
            {
                // Set bounds
                Rectangle bounds = Bounds;
                // Example: a 100x20 cell at (0,0) gives a 94x14 bar at (3,3), and a chunk area of
                // 88x8 at (6,6).
                bounds.X += 3;
                bounds.Y += 3;
                bounds.Width -= 6;
                bounds.Height -= 6;

                Rectangle chunkBounds = bounds;
                chunkBounds.X += 3;
                chunkBounds.Y += 3;
                chunkBounds.Width -= 6;
                chunkBounds.Height -= 6;

                // A null value paints nothing beyond the base cell.
                if (CellData.Value != null)
                {
                    // The value must be a boxed int. Only the upper end is clamped. Example: 150
                    // becomes 100; 40 with a chunk width of 88 gives 40*88/100 = 35 pixels after
                    // integer division.
                    int percentage = Math.Min(100, (int)CellData.Value);

                    // Set Width
                    chunkBounds.Width = (percentage * chunkBounds.Width) / 100;

                    // Uses the themed bar background when visual styles are available.
                    if (VisualStyleRenderer.IsSupported)
                    {
                        // Paint progress bar
                        progressBarWidget.DrawBackground(graphics, bounds);

                        // Draw chunck
                        Point startPoint = new Point(bounds.Left, 0);
                        // Both points have y = 0, so the gradient runs horizontally across the
                        // full bar. A short chunk shows only its blue end.
                        Point endPoint = new Point(bounds.Right, 0);
                        Color color1 = Color.Blue;
                        Color color2 = Color.Red;
                        LinearGradientBrush stripeBrush = new LinearGradientBrush(startPoint, endPoint, color1, color2);
                        graphics.FillRectangle(stripeBrush, chunkBounds);
                    }
                    else
                    {
                        // Paint progress bar
                        graphics.DrawRectangle(Pens.Black, bounds);

                        // Draw chunck
                        Point startPoint = new Point(bounds.Left, 0);
                        // Without visual styles, a black rectangle outlines the bar instead.
                        Point endPoint = new Point(bounds.Right, 0);
                        Color color1 = Color.Blue;
                        Color color2 = Color.Red;
                        LinearGradientBrush stripeBrush = new LinearGradientBrush(startPoint, endPoint, color1, color2);
                        graphics.FillRectangle(stripeBrush, chunkBounds);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
