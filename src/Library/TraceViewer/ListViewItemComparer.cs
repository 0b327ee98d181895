using System.Drawing;
using Infralution.Controls.VirtualTree;
using System.Collections;

namespace TraceViewer
{
	//! \brief Compares list view items by the selected column.
	public class ListViewItemComparer : IComparer
	{
    /// <summary>
    /// Only 0 (item text) and 1 (first sub-item) are handled. Any other value makes every pair
    /// compare equal, which leaves the order to the sort algorithm.
    /// </summary>
    public int SortKey = 0;  //!< index of the column the items are sorted by
    /// <summary>
    /// Use 1 for ascending and -1 for descending. For example, Compare("a","b") = -1 becomes 1 when
    /// the direction is -1.
    /// </summary>
    public int SortDirection = 1;  //!< factor applied to each comparison result

		public int Compare(object x, object y)
		{
			System.Windows.Forms.ListViewItem xi;
			System.Windows.Forms.ListViewItem yi;
			int functionRet;

			// Non-ListViewItem arguments throw InvalidCastException here.
			xi = (System.Windows.Forms.ListViewItem)x;
			yi = (System.Windows.Forms.ListViewItem)y;
			switch (SortKey)
			{
				case 0:
					{
						string cmpX;
						string cmpY;


						cmpX = xi.Text;
						cmpY = yi.Text;

						// string.Compare is culture-sensitive and sorts null before any string.
						functionRet = (string.Compare(cmpX, cmpY) * SortDirection);
						return (functionRet);
					}
				case 1:
					{
						functionRet = string.Compare(xi.SubItems[1].Text, yi.SubItems[1].Text) * SortDirection;
						// On equal sub-item text, ties are broken by the item text in the same
						// direction, so equal values still order stably by name.
						if (functionRet == 0)
						{
							string cmpX;
							string cmpY;

							cmpX = xi.Text;
							cmpY = yi.Text;

							functionRet = (string.Compare(cmpX, cmpY) * SortDirection);
						}
						return (functionRet);
					}
			}

			return (0);
		}
	}

#if MODEL_041 // PreviewTextCellWidget paints 041's own model (CallNode2, TraceSession2), which stays out; 044's views draw their names themselves.
  //! \brief Implements a cell for virtual trees that paints a formatted preview text.
  public class PreviewTextCellWidget : CellWidget
  {
    //! \brief Constructor.
    //! \param[in]  row     Zugehöriges RowWidget.
    //! \param[in]  column  Column affected by cell.
    public PreviewTextCellWidget(RowWidget row, Column column)
      : base(row, column)
    {
    }

    //! \brief Paint the formatted text of the cell.
    protected override void PaintText(Graphics graphics, System.Drawing.Rectangle bounds, Infralution.Controls.Style style, string text, bool printing)
    {
      // The preview border is always suppressed for this cell.
      CellData.DrawPreviewBorder = false;
      var checkValue = CellData.Value as CallNode2;
      if (checkValue != null)
      {
        // Temporarily replaces the node with its formatted display name, so the base class paints
        // text. Cells whose value is not a CallNode2 paint no text at all.
        CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(
          checkValue.Data.FunctionId,
          MainForm.ShowHints,
          MainForm.SkipWarnings);
        base.PaintText(graphics, bounds, style, text, printing);
        // Restores the node so that later reads of the cell, such as sorting or the next paint,
        // still see the CallNode2 and not the string.
        CellData.Value = checkValue;
      }
    }

    //! \brief Paint the background of the selected text.
    protected override void PaintSelectedTextBackground(Graphics graphics, System.Drawing.Rectangle bounds, Infralution.Controls.Style style)
    {
      CellData.DrawPreviewBorder = false;
      var checkValue = CellData.Value as CallNode2;
      if (checkValue != null)
      {
        // The same swap happens before painting the selection background, so it is sized and drawn
        // from the formatted name rather than the node's own text.
        CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName(
          checkValue.Data.FunctionId,
          MainForm.ShowHints,
          MainForm.SkipWarnings);
      }
      base.PaintSelectedTextBackground(graphics, bounds, style);
      if (checkValue != null)
      {
        CellData.Value = checkValue;
      }
    }
  }
#endif
}
