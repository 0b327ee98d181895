/*
 * Paints tree cells that hold an ITypeNode as a text label with a small icon picked by node kind
 * and visibility. A static constructor loads the icons once from embedded resources. On each paint
 * the cell's value is swapped for a display string, the base widget draws the text and a 20 by 20
 * preview area, and the node is put back. The matching icon is then drawn into that area. Cells
 * holding any other value draw nothing here.
 */
namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    #region Using directives

    using System;
    using Infralution.Controls;
    using Infralution.Controls.VirtualTree;
    using Pelreza.SpeedTrace.Engine;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Reflection;

    #endregion

    public class ReflectionBitmapCellWidget : CellWidget
    {
        private static Bitmap moduleImage;
        private static Bitmap namespaceImage;
        private static Bitmap publicClassImage;
        private static Bitmap privateClassImage;
        private static Bitmap publicMethodImage;
        private static Bitmap privateMethodImage;

        static ReflectionBitmapCellWidget()
        {
            // If a resource is missing, GetManifestResourceStream returns null and the Bitmap
            // constructor throws. The empty catch then leaves that image and the ones after it
            // null. Drawing a null image later throws inside the catch in LoadReflectionView, so
            // that cell shows text only.
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                moduleImage = new Bitmap(executingAssembly.GetManifestResourceStream("LibraryTreeCaption.bmp"));
                namespaceImage = new Bitmap(executingAssembly.GetManifestResourceStream("LibraryTreeFolder.bmp"));
                publicClassImage = new Bitmap(executingAssembly.GetManifestResourceStream("PublicClass.bmp"));
                privateClassImage = new Bitmap(executingAssembly.GetManifestResourceStream("PrivateClass.bmp"));
                publicMethodImage = new Bitmap(executingAssembly.GetManifestResourceStream("PublicMethod.bmp"));
                privateMethodImage = new Bitmap(executingAssembly.GetManifestResourceStream("PrivateMethod.bmp"));
                // White pixels become transparent so the icon background blends with the cell.
                moduleImage.MakeTransparent(Color.White);
                namespaceImage.MakeTransparent(Color.White);
                publicClassImage.MakeTransparent(Color.White);
                publicMethodImage.MakeTransparent(Color.White);
                privateMethodImage.MakeTransparent(Color.White);
            }
            catch
            {
            }
        }

        public ReflectionBitmapCellWidget(RowWidget rowWidget, Column column) : base(rowWidget, column)
        {
        }

        /// <summary>
        /// Asks the base widget to reserve the preview area that the icons are drawn into.
        /// </summary>
        protected override bool ShowPreview { get { return true; } }

        protected override void PaintForeground(Graphics graphics, Style style, bool printing)
        {
            // Only ITypeNode values are handled; a label string left in the value would skip
            // painting, which is why LoadReflectionView restores the node.
            ITypeNode type = CellData.Value as ITypeNode;
            if (type != null)
            {
                LoadReflectionView(graphics, style, printing, type);
            }
        }

        private void LoadReflectionView(Graphics graphics, Style style, bool printing, ITypeNode type)
        {
            CellData.TypeEditor = new IconEditor();
            if (type.DisplayText.Length > 0)
            {
                // Modules show only the file name, so a DisplayText of bin\app.dll shows as
                // app.dll.
                if (type is ModuleNode)
                {
                    CellData.Value = System.IO.Path.GetFileName(type.DisplayText);
                }
                else
                {
                    CellData.Value = type.DisplayText;
                }
            }
            else
            {
                // Nodes with empty display text are labelled <Spontaneous>.
                CellData.Value = "<Spontaneous>";
            }
            CellData.DrawPreviewBorder = false;
            CellData.ShowPreview = true;
            CellData.PreviewSize = new System.Drawing.Size(20, 20);
            // The base draws the string label with the 20 by 20 preview space beside it.
            base.PaintForeground(graphics, style, printing);
            // Restores the node so the next paint still finds an ITypeNode and not the label
            // string.
            CellData.Value = type;
            try
            {
                // The first matching kind picks the icon; nodes of none of these kinds get text
                // but no icon.
                if (type is ModuleNode)
                {
                    graphics.DrawImage(moduleImage, GetPreviewBounds(new Infralution.Controls.Style()));
                }

                else if (type is NamespaceNode)
                {
                    graphics.DrawImage(namespaceImage, GetPreviewBounds(new Infralution.Controls.Style()));
                }

                else if (type is ClassNode)
                {
                    // Public and non-public classes and methods use separate icons.
                    if (type.IsPublic)
                    {
                        graphics.DrawImage(publicClassImage, GetPreviewBounds(new Infralution.Controls.Style()));
                    }

                    else
                    {
                        graphics.DrawImage(privateClassImage, GetPreviewBounds(new Infralution.Controls.Style()));
                    }

                }
                else if (type is MemberFunctionNode)
                {
                    if (type.IsPublic)
                    {
                        graphics.DrawImage(publicMethodImage, GetPreviewBounds(new Infralution.Controls.Style()));
                    }

                    else
                    {
                        graphics.DrawImage(privateMethodImage, GetPreviewBounds(new Infralution.Controls.Style()));
                    }
                }
            }
            catch (Exception) { }


        }
    }
}
