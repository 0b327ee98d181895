/*
 * Paints tree cells that hold either a CellItem or some other value. For a CellItem,
 * PaintCustomForeground briefly swaps CellData.Value to the item's Contents text so the base
 * widget paints that text with a 20x20 preview area. It then puts the item back and draws a button
 * symbol over the preview, chosen by CellType and Criteria. Any other value is painted by the base
 * widget with an IconEditor. All instances share five static bitmaps, loaded once from embedded
 * resources when the type is first used.
 */
using System;
using System.Drawing;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using System.Reflection;
using App.Resources;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Cell widget with bitmap content
    /// </summary>
    public class CustomBitmapCellWidget : CellWidget
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rowWidget">Row widget</param>
        /// <param name="column">Column</param>
        public CustomBitmapCellWidget(RowWidget rowWidget, Column column)
            : base(rowWidget, column)
        {
        }

        /// <summary>
        /// Reported as true for every cell of this widget, whatever its data.
        /// </summary>
        protected override Boolean ShowPreview
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shared by all instances and loaded from the executing assembly's manifest resources.
        /// GetManifestResourceStream returns null for a name that does not match, so a renamed
        /// resource makes type initialization fail.
        /// </summary>
        static Bitmap copyUp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTracePro.TraceAnalyzer.Common.Bitmaps.copyup.PNG"));

        static Bitmap copyDown = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTracePro.TraceAnalyzer.Common.Bitmaps.copydown.PNG"));
        /// <summary>
        /// Drawn for HighlightDimension cells whose Criteria is false.
        /// </summary>
        static Bitmap getHighlight = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTracePro.TraceAnalyzer.Common.Bitmaps.gethighlight.PNG"));

        /// <summary>
        /// The sort bitmaps replace the copy-down and highlight symbols when Criteria is true.
        /// </summary>
        static Bitmap sortUp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTracePro.TraceAnalyzer.Common.Bitmaps.sortup.PNG"));
        static Bitmap sortDown = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Pelreza.SpeedTracePro.TraceAnalyzer.Common.Bitmaps.sortdown.PNG"));

        /// <summary>
        /// Static field initializers run before this body, so the bitmaps already exist here. White
        /// pixels become transparent only in the three copy and highlight symbols. Both sort
        /// bitmaps are drawn as loaded.
        /// </summary>
        static CustomBitmapCellWidget()
        {
            copyUp.MakeTransparent(Color.White);
            copyDown.MakeTransparent(Color.White);
            getHighlight.MakeTransparent(Color.White);
        }

        /// <summary>
        /// Paint foreground
        /// </summary>
        /// <param name="graphics">Graphics</param>
        /// <param name="style">Style</param>
        /// <param name="printing">Printing</param>
        protected override void PaintForeground(Graphics graphics, Style style, Boolean printing)
        {
            // Get value
            CellItem cellContent;
            // The as-cast gives null both for a null value and for any non-CellItem value, so both
            // take the base path.
            cellContent = CellData.Value as CellItem;

            if (cellContent != null)
            {
                // Paint custom content
                PaintCustomForeground(graphics, style, printing, cellContent);
            }
            else
            {
                // Paint bitmap
                CellData.TypeEditor = new System.Drawing.Design.IconEditor();

                // The base widget paints the value itself, using the IconEditor just assigned.
                base.PaintForeground(graphics, style, printing);
            }
        }

        /// <summary>
        /// Reuses base painting for the text and preview area, then overlays the symbol. The value
        /// swap around the base call must end with the CellItem restored.
        /// </summary>
        private void PaintCustomForeground(Graphics graphics, Style style, Boolean printing, CellItem cellContent)
        {
            // Paint background
            CellData.TypeEditor = new System.Drawing.Design.IconEditor();
            // An empty Contents is painted as a single space rather than as is.
            if (cellContent.Contents.Length > 0)
            {
                CellData.Value = cellContent.Contents;
            }
            else
            {
                CellData.Value = " ";
            }
            // These settings give a 20x20 borderless preview slot on every paint. GetPreviewBounds
            // later supplies that slot as the target for the symbol.
            CellData.DrawPreviewBorder = false;
            CellData.ShowPreview = true;
            CellData.PreviewSize = new Size(20, 20);
            base.PaintForeground(graphics, style, printing);
            // Restores the CellItem. Without this, the next paint's as-cast would see a string and
            // fall back to plain painting with no symbol.
            CellData.Value = cellContent;

            // Any drawing exception is swallowed, so the cell keeps its text and just lacks the
            // symbol.
            try
            {
                // Draw Button symbols
                if (cellContent.CellType == CellItem.CellKind.CopyUp)
                {
                    // Preview bounds are computed with a fresh default Style, not the style passed
                    // in.
                    graphics.DrawImage(copyUp, GetPreviewBounds(new Style()));
                }
                else if (cellContent.CellType == CellItem.CellKind.CopyDown)
                {
                    // CopyDown with Criteria true draws sortDown; with Criteria false it draws
                    // copyDown.
                    if (cellContent.Criteria)
                    {
                        graphics.DrawImage(sortDown, GetPreviewBounds(new Style()));
                    }
                    else
                    {
                        graphics.DrawImage(copyDown, GetPreviewBounds(new Style()));
                    }
                }
                else if (cellContent.CellType == CellItem.CellKind.HighlightDimension)
                {
                    // HighlightDimension with Criteria true draws sortUp. Any CellType other than
                    // the three tested draws no symbol.
                    if (cellContent.Criteria)
                    {
                        graphics.DrawImage(sortUp, GetPreviewBounds(new Style()));
                    }
                    else
                    {
                        graphics.DrawImage(getHighlight, GetPreviewBounds(new Style()));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
