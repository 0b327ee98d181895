/*
 * Paints a tree cell that shows a PathEntry as a text label next to a 20-by-20 icon picked by the
 * entry's runtime type. A static constructor loads six bitmaps once from embedded assembly
 * resources, and every cell shares them. PaintForeground passes PathEntry values to
 * formatBasePane. That method briefly swaps the cell value for a display string, lets the base
 * class paint the text and the preview area, puts the entry back, then draws the matching icon
 * over the preview bounds. Link and shortcut entries choose between two icons by their Included
 * flag.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Resources;
using Infralution.Controls.VirtualTree;
using System.Runtime.Serialization.Formatters.Binary;

namespace App
{
    /// <summary> 
    /// Summary description for FileIconCell.
    /// </summary>
    public class FileIconCell : Infralution.Controls.VirtualTree.CellWidget
    {
        /// <summary>
        /// Shared by all cells; set once in the static constructor and never disposed here.
        /// </summary>
        private static Bitmap imageFile;
        private static Bitmap imageFolder;
        private static Bitmap imageLinkInclude;
        private static Bitmap imageLinkExcludeGrey;
        private static Bitmap imageShortcutInclude;
        private static Bitmap imageShortcutExcludeGrey;

		#region constructor
        /// <summary>
        /// Runs once before the class is first used. Each resource name comes from
        /// StringResources.DecodeString, and any exception thrown here surfaces as a
        /// TypeInitializationException on first use.
        /// </summary>
        static FileIconCell()
        {
            imageFile = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.DecodeString(16)));
            imageFolder = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.DecodeString(131)));
            imageLinkInclude = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.DecodeString(252)));
            imageLinkExcludeGrey = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.DecodeString(365)));
            imageShortcutInclude = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.DecodeString(497)));
            imageShortcutExcludeGrey = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.DecodeString(612)));
            // Turns white pixels transparent so the icons blend with the row background.
            imageFile.MakeTransparent(Color.White);
            imageFolder.MakeTransparent(Color.White);
            imageLinkInclude.MakeTransparent(Color.White);
            imageShortcutInclude.MakeTransparent(Color.White);
            imageShortcutExcludeGrey.MakeTransparent(Color.White);
        }

        public FileIconCell( RowWidget row, Column column ) : base( row, column )
		{
		}
		#endregion
		
        #region CellWidget members

		/// <summary>
		/// Get whether preview is shown
		/// </summary>
        protected override bool ShowPreview
        {
            get 
            {
                // Always true, so the base class reserves a preview area that formatBasePane later
                // paints its icon over.
                return true ;
            }
        }
		/// <summary>
		/// Display cell
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="style"></param>
		/// <param name="printing"></param>
        protected override void PaintForeground( Graphics graphics, Infralution.Controls.Style style, bool printing )
		{
			// A value that is not a PathEntry, including null, paints nothing at all, not even
			// text.
			PathEntry pane = CellData.Value as PathEntry ;
			if( pane != null )
			{
				formatBasePane( graphics, style, printing, pane );
			}

		}

		private void formatBasePane( Graphics graphics
									,Infralution.Controls.Style style
									,bool printing
									,PathEntry pane
								   )
		{
			CellData.TypeEditor = new System.Drawing.Design.IconEditor();
			if( pane.FullPath.Length > 0 )
			{

                                // A file shows only its name, so "C:\Data\a.txt" shows "a.txt";
                                // other entry types show the full path.
                                if( pane is FileEntry )
                                {
                                    CellData.Value = System.IO.Path.GetFileName(pane.FullPath) ;
                                }
                                else
                                {
                                    CellData.Value = pane.FullPath ;
                                }
                            }
			else
			{
				// An entry with an empty path shows a fixed label from the string resources.
				CellData.Value = 
				StringResources.DecodeString(1);
			}

			CellData.DrawPreviewBorder = false ; 
			CellData.ShowPreview = true ;
			// GetPreviewBounds follows this size, so it sets how large each icon is drawn.
			CellData.PreviewSize = new Size( 20, 20 ) ;
			base.PaintForeground(graphics,style,printing);
			// Puts the entry back after the base class has painted the string. Without this, the
			// next PaintForeground would find a string and draw nothing.
			CellData.Value = pane;

			// The type checks run in order and return at the first match, so other PathEntry types
			// get no icon. Drawing errors are swallowed, and the text already painted stays.
			try
			{
                    if (pane is FileEntry)
                    {
                        graphics.DrawImage(
                            imageFile,
                            GetPreviewBounds(new Infralution.Controls.Style())
                        );
                        return;
                    }  
                    if (pane is FolderEntry)
                    {
                        graphics.DrawImage(
                            imageFolder,
                            GetPreviewBounds(new Infralution.Controls.Style())
                        );
                        return;
                    }
                    if (pane is LinkEntry)
                    {
					// Included entries get the normal icon, excluded ones the grey icon.
					if( pane.Included )
					{
						graphics.DrawImage(
							imageLinkInclude,
							GetPreviewBounds(new Infralution.Controls.Style())
						);						
					}
					else
					{
						graphics.DrawImage(imageLinkExcludeGrey, 
											GetPreviewBounds(new Infralution.Controls.Style())
											);
					}
					return ; 
				}
                    if (pane is ShortcutEntry)
                    {
					// Same rule as for links: Included picks the normal icon, otherwise the grey
					// one.
					if( pane.Included )
					{
						graphics.DrawImage(
							imageShortcutInclude,
							GetPreviewBounds(new Infralution.Controls.Style()));						
					}
					else
					{
						graphics.DrawImage(imageShortcutExcludeGrey, 
											GetPreviewBounds(new Infralution.Controls.Style())
											);
					}
					return ; 
				}
			}
			catch( Exception )
			{
				// any image draw errors do not matter
			}

		}
		#endregion
    }
}
