/*
 * Draws a tree cell whose value is a FileNode as a name plus a small icon. The cell value is
 * briefly swapped for display text so the base widget can paint the label with a 20x20 preview
 * area, then the node is put back. Next, one of six embedded bitmaps is drawn into the preview
 * bounds, chosen by the node's type and, for drives and network entries, by IsReachable. The
 * bitmaps are loaded once in the static constructor and shared by every instance.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;

using Infralution.Controls.VirtualTree;


namespace FilterEditor
{
    public class IconCellWidget2 : CellWidget
    {
        #region Attributes
        private static Bitmap soClosedFolderBitmap;
        private static Bitmap soOpenFolderBitmap;
        private static Bitmap soReferenceLocationFolderBitmap;
        private static Bitmap soReferenceLocationFolderBitmap2;
        private static Bitmap soWorkspaceLocationFolderBitmap;
        private static Bitmap soWorkspaceLocationFolderBitmap2;
        #endregion Attributes


        #region Construction / Destruction

        /// <summary>
        /// Runs once, before the type is first used. If any resource fails to load, the empty catch
        /// leaves that field and every field after it null.
        /// </summary>
        static IconCellWidget2()
        {
            try
            {
                Assembly resourcesAssembly = Assembly.GetExecutingAssembly();

                soClosedFolderBitmap = new Bitmap(resourcesAssembly.GetManifestResourceStream("LocationComponentWidget.jpg"));
                soOpenFolderBitmap = new Bitmap(resourcesAssembly.GetManifestResourceStream("LocationComponentWidget1.jpg"));
                soReferenceLocationFolderBitmap = new Bitmap(resourcesAssembly.GetManifestResourceStream("LocationComponentWidget2.jpg"));
                soReferenceLocationFolderBitmap2 = new Bitmap(resourcesAssembly.GetManifestResourceStream("LocationComponentWidget3.jpg"));
                soWorkspaceLocationFolderBitmap = new Bitmap(resourcesAssembly.GetManifestResourceStream("LocationComponentWidget4.jpg"));
                soWorkspaceLocationFolderBitmap2 = new Bitmap(resourcesAssembly.GetManifestResourceStream("LocationComponentWidget5.jpg"));

                // Turns white pixels transparent so that the icon blends with the cell background
                // behind it.
                soClosedFolderBitmap.MakeTransparent(Color.White);
                soOpenFolderBitmap.MakeTransparent(Color.White);
                soReferenceLocationFolderBitmap.MakeTransparent(Color.White);
                soWorkspaceLocationFolderBitmap.MakeTransparent(Color.White);
                soWorkspaceLocationFolderBitmap2.MakeTransparent(Color.White);
            }
            catch
            {
            }
        }

        public IconCellWidget2(RowWidget oRow, Column oColumn)
            : base(oRow, oColumn)
        {
        }
        #endregion Construction / Destruction


        #region Widget Painting
        protected override bool ShowPreview
        {
            get
            {
                return true;
            }
        }

        protected override void PaintForeground(Graphics oGraphics, Infralution.Controls.Style oStyle, bool bPrinting)
        {
            // A value that is not a FileNode paints nothing at all, not even text, because
            // base.PaintForeground is only reached through PaintLocationComponent.
            FileNode oLocationComponentNode = CellData.Value as FileNode;

            if ((object)oLocationComponentNode != null)
            {
                PaintLocationComponent(oGraphics, oStyle, bPrinting, oLocationComponentNode);
            }
        }

        private void PaintLocationComponent(Graphics oGraphics, Infralution.Controls.Style oStyle, bool bPrinting, FileNode oLocationComponentNode)
        {
            // A new IconEditor is assigned on every paint, not once per cell.
            CellData.TypeEditor = new IconEditor();

            // An empty path is shown as a fixed placeholder label instead of an empty cell.
            if (oLocationComponentNode.ComponetPath.Length > 0)
            {
                if (oLocationComponentNode is FileEntry)
                {
                    // Files show only their file name, so "C:\a\b.txt" is shown as "b.txt". Other
                    // node types show the full path.
                    CellData.Value = Path.GetFileName(oLocationComponentNode.ComponetPath);
                }
                else
                {
                    CellData.Value = oLocationComponentNode.ComponetPath;
                }
            }
            else
            {
                CellData.Value = "(Workspace folder)";
            }

            CellData.DrawPreviewBorder = false;
            CellData.ShowPreview = true;
            CellData.PreviewSize = new System.Drawing.Size(20, 20);
            // The base widget paints the string set above, not the node.
            base.PaintForeground(oGraphics, oStyle, bPrinting);
            // Restores the node so that later paints and other readers of CellData.Value see the
            // FileNode again rather than the display string.
            CellData.Value = oLocationComponentNode;

            // Any drawing exception is swallowed, including one from a bitmap left null by a
            // failed load, so the label still appears without an icon.
            try
            {
                // The checks run in order and the first match wins. A FileNode of none of these
                // four types gets a label but no icon.
                if (oLocationComponentNode is FileEntry)
                {
                    oGraphics.DrawImage(soClosedFolderBitmap, GetPreviewBounds());
                }
                else if (oLocationComponentNode is FolderEntry)
                {
                    oGraphics.DrawImage(soOpenFolderBitmap, GetPreviewBounds());
                }
                else if (oLocationComponentNode is DriveEntry)
                {
                    // Drives and network entries each have two bitmaps, picked by IsReachable.
                    if (oLocationComponentNode.IsReachable == true)
                    {
                        oGraphics.DrawImage(soReferenceLocationFolderBitmap, GetPreviewBounds());
                    }
                    else
                    {
                        oGraphics.DrawImage(soReferenceLocationFolderBitmap2, GetPreviewBounds());
                    }
                }
                else if (oLocationComponentNode is NetworkEntry)
                {
                    if (oLocationComponentNode.IsReachable == true)
                    {
                        oGraphics.DrawImage(soWorkspaceLocationFolderBitmap, GetPreviewBounds());
                    }
                    else
                    {
                        oGraphics.DrawImage(soWorkspaceLocationFolderBitmap2, GetPreviewBounds());
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Widget Painting
    }
}
