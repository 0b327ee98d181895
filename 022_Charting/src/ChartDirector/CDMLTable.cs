using System;
using ChartDirector.ChartInternals;

namespace ChartDirector
{
	/// <summary>
	/// CDMLTable is a drawing object that can render a proportional CDML table. You can use 
	/// setText/setCell to set cell contents (as well as rowspan and colspan), and you can use 
	/// getRowStyle/getColStyle/getCell and the TextBox methods to set the style of the cell, 
	/// rows or columns (font size, font color, background color, padding, border, etc.)
	/// </summary>
	public class CDMLTable : DrawObj
	{
		//
		// Parent draw area
		//
		private DrawArea m_drawArea;

		//
		// Position of the table and alignment
		//
		private int m_x;
		private int m_y;
		private int m_alignment = Chart.TopLeft;

		//
		// Offset added to the position of the table
		//
		private int m_xOffset;
		private int m_yOffset;

		//
		// The table cells. Merged cells share the same Cell2 object.
		//
		private int m_numCols;
		private int m_numRows;
		private Cell2[] m_ptrs;

		//
		// Default style shared by all cells.
		//
		private Cell2 m_emptyCell;

		//
		// Row and column style cells, and the priority given to the next one created.
		//
		private int m_col0Order;
		private Cell2[] m_rowAnchors;
		private Cell2[] m_colAnchors;

		//
		// Column widths and row heights
		//
		private bool m_layoutOutdated = true;
		private int[] m_colWidths;
		private int[] m_rowHeights;

		//
		// Text justification flags
		//
		private bool m_leftJustify;
		private bool m_bottomJustify;

		//
		// The cursor cell used to draw unassigned cells
		//
		private Cell2 m_cursorAnchor;
		private int m_cursorCol;
		private int m_cursorRow;

		/// <summary>
		/// Constructs a CDTable object.
		/// </summary>
		/// <param name="c">The parent DrawArea object.</param>
		/// <param name="numCols">The numer of columns in the table.</param>
		/// <param name="numRows">The numer of rows in the table.</param>
		internal CDMLTable(DrawArea c, int numCols, int numRows)
		{
			m_drawArea = c;
			m_numCols = numCols;
			m_numRows = numRows;
			m_ptrs = new Cell2[numRows * numCols];
			// Style cells take priorities counting down from this value, so a style created later
			// has a lower number and is consulted before older ones. Real cells and the cursor
			// cell use 0, and the default style uses int.MaxValue.
			m_col0Order = 0x4fffffff;
			// Priority int.MaxValue ends the style chain: its ResolveHitTarget falls through to
			// the base class instead of asking the table for another anchor.
			m_emptyCell = new Cell2(null, this, -1, -1, int.MaxValue);
			m_emptyCell.setBackground(-0x1000000, -0xffff);
			cursorPos(-1, -1);
		}

		private Cell2 cell(int col, int row)
		{
			return m_ptrs[row * m_numCols + col];
		}

		private void cell(int col, int row, Cell2 cellPtr)
		{
			m_ptrs[row * m_numCols + col] = cellPtr;
		}

		/// <summary>
		/// Sets the position of the table.
		/// </summary>
		/// <param name="x">The x-coordinate of the specific point on the table.</param>
		/// <param name="y">The y-coordinate of the specific point on the table.</param>
		/// <param name="alignment">The alignment defines which specific point on the table is specified 
		/// by the x and y-coordinates.</param>
		public virtual void setPos(int x, int y, int alignment)
		{
			m_x = x;
			m_y = y;
			m_alignment = alignment;
		}

		/// <overloads>Sets the position of the table</overloads>
		/// <summary>
		/// Sets the position of the table. The top-left corner of the table will be at the 
		/// specified position.
		/// </summary>
		/// <param name="x">The x-coordinate of the top-left corner of the table.</param>
		/// <param name="y">The y-coordinate of the top-left corner of the table.</param>
		public virtual void setPos(int x, int y)
		{
			setPos(x, y, Chart.TopLeft);
		}

		internal void SetOffset(int x, int y)
		{
			m_xOffset = x;
			m_yOffset = y;
		}

		//
		// Set cell text
		//

		/// <overloads>Sets the text of the cell, and how many columns/rows it spans</overloads>
		/// <summary>
		/// Sets the text and how many columns/rows that the cell spans. 
		/// </summary>
		/// <param name="col">The column of the cell. Column numbering starts from 0.</param>
		/// <param name="row">The row of the cell. Row numbering starts from 0.</param>
		/// <param name="width">How many columns the cell spans across. If more than 1, the 
		/// cell will contain columns col..col + width - 1. The default is 1.</param>
		/// <param name="height">How many rows the cell spans down. If more than 1, the cell 
		/// will contain row row..row + height - 1. The default is 1.</param>
		/// <param name="text">The CDML text for the cell.</param>
		/// <returns>The cell's TextBox object that represents the cell.</returns>
		public virtual TextBox setCell(int col, int row, int width, int height, string text)
		{
			//
			// Check for out of bound cells and returns null if out of bound
			//
			if (!MathUtil.IsValidIndex(m_numCols, col) || !MathUtil.IsValidIndex(m_numRows, row))
			{
				return null;
			}

			//
			// Ensures width and height are valid
			//
			width = MathUtil.Clamp(1, width, m_numCols - col);
			// Spans below 1 become 1, and spans past the table edge are cut. For example, 5
			// columns with col 3 and width 4 gives width 2.
			height = MathUtil.Clamp(1, height, m_numRows - row);

			//
			// As we may be changing the old cell structure, we later have to call 
			// cleanUp to remove unused cells.
			//
			Cell2 newCell = cellAt(col, row);
			// A cell that starts exactly here is reused, keeping its style settings. Any other
			// cell covering this slot is treated as absent, and a new one is created.
			if (newCell == null)
				//
				// New cell - just create the new cell as is
				//
				newCell = new Cell2(m_drawArea, this, col, row, 0);

			//
			// Set cell's text
			//
			newCell.setText(text);

			// 
			// We can just clear the cell area to NULL, as we will later rebuild the cell
			// structure, and cleanUp old cells.
			//
			for (int x = 0; x < width; ++x)
				for (int y = 0; y < height; ++y)
					cleanUpCell(col + x, row + y);

			//
			// Sets the entire cell area to point to the cell object
			//
			for (int x1 = 0; x1 < width; ++x1)
				for (int y1 = 0; y1 < height; ++y1)
					cell(col + x1, row + y1, newCell);

			// Cells overlapping the new area are removed whole, including parts outside it. Those
			// parts become unassigned and are drawn with the cursor cell.
			return newCell;
		}

		//
		// Clean up old cells that have been merged into other cells.
		//
		private void cleanUpCell(int col, int row)
		{
			//
			// Out of bounds cells cannot be cleaned up.
			//
			if (!MathUtil.IsValidIndex(m_numCols, col) || !MathUtil.IsValidIndex(m_numRows, row))
				return;

			//
			// Find the cell that was at the cell area
			//
			Cell2 oldCell = cell(col, row);

			//
			// Only actual cells may need to be cleaned up
			//
			if (oldCell == null)
				return;

			//
			// Set the cell area to points to the top-left cell of the area (assuming it has not
			// been cleaned up yet)
			//
			while (0 < col && oldCell == cell(col - 1, row))
				--col;
			while (0 < row && oldCell == cell(col, row - 1))
				--row;

			//
			// Determines the actual cell dimensions 
			//
			int endCol = col + 1;
			while (endCol < m_numCols && oldCell == cell(endCol, row))
				++endCol;

			int endRow = row + 1;
			while (endRow < m_numRows && oldCell == cell(col, endRow))
				++endRow;

			//
			// Removes all references to the cell from the table by setting the cell area to 
			// NULL.
			//
			for (int x = col; x < endCol; ++x)
				for (int y = row; y < endRow; ++y)
					cell(x, y, null);
		}

		//
		// Inserts a row to the table
		//
		/// <summary>
		/// Inserts a row to the table.
		/// </summary>
		/// <param name="row">The row number that the row should be inserted before. If equals 
		/// to or more than the number of rows, the row will be inserted at the bottom 
		/// (equivalent as calling appendRow).</param>
		/// <returns>The style TextBox object to control the appearance of the newly inserted
		/// row.</returns>
		public virtual TextBox insertRow(int row)
		{
			//
			// Ensures the row parameter has a valid value, and clip it if necessary
			//
			row = MathUtil.Clamp(0, row, m_numRows);

			//
			// We need to create a new cells array that is one row bigger. The cells past the 
			// inserted row must be shifted down by 1. 
			//
			Cell2[] newPtrs = new Cell2[ (m_numRows + 1) * m_numCols];

			// The rows before the insertion point keep their index. The second copy moves the rest
			// down one row, leaving row `row` all null.
			Array.Copy(m_ptrs, 0, newPtrs, 0, row * m_numCols);

			Array.Copy(m_ptrs, row * m_numCols, newPtrs, (row + 1) * m_numCols, 
				m_ptrs.Length - row * m_numCols);

			//
			// Switch to the new cells array
			//
			m_ptrs = newPtrs;

			//
			// Adjust the row anchors.
			//
			if (m_rowAnchors != null)
			{
				Cell2[] newRowAnchors = new Cell2[m_numRows + 1];
				copyArray(m_rowAnchors, 0, newRowAnchors, 0, m_numRows, row);
				m_rowAnchors = newRowAnchors;
			}

			++m_numRows;

			//
			// All cells past the inserted row are shifted down by one. If a cell is the first
			// cell of a merged cell, the row it begins at is also increased. 
			//
			for (int j = row + 1; j < m_numRows; ++j)
			{
				int o = j * m_numCols;
				for (int i = 0; i < m_numCols; ++i)
				{
					Cell2 t = m_ptrs[i + o];
					if (t != null)
					{
						// A cell starting at or below the insertion point has its Row increased
						// once, at its top-left slot only: no same cell to the left or above. A
						// cell starting above that continues into row + 1 crosses the insertion
						// point, so it is copied into the new empty row and grows by one row.
						if (t.Row >= row)
						{
							if (i == 0 || t != m_ptrs[i + o - 1])
								if (t != m_ptrs[i + o - m_numCols])
									++(t.Row);
						}
						else if (j == row + 1)
							newPtrs[i + o - m_numCols] = t;
					}
				}
			}

			//
			// Clear all heights and width caches to force recalculation.
			//
			layout();

			return getRowStyle(row);
		}

		/// <summary>
		/// Appends a row at the bottom of the table.
		/// </summary>
		/// <returns>The style TextBox object to control the appearance of the newly appended
		/// row.</returns>
		public virtual TextBox appendRow()
		{
			return insertRow(int.MaxValue);
		}

		/// <summary>
		/// Gets how many rows in the table.
		/// </summary>
		/// <returns>The number of rows in the table.</returns>
		public virtual int getRowCount()
		{
			return m_numRows;
		}

		//
		// Inserts a column to the table
		//
		/// <summary>
		/// Inserts a column to the table.
		/// </summary>
		/// <param name="col">The column number that the column should be inserted before. If 
		/// equals to or more than the number of columns, the column will be inserted at the 
		/// right (equivalent as calling appendCol).</param>
		/// <returns>The style TextBox object to control the appearance of the newly inserted 
		/// column.</returns>
		public virtual TextBox insertCol(int col)
		{
			//
			// Ensures the col parameter has a valid value, and clip it if necessary
			//
			col = MathUtil.Clamp(0, col, m_numCols);

			//
			// We need to create a new cells array that is one column bigger. The cells past the 
			// inserted column must be shifted right by 1. 
			//
			Cell2[] newPtrs = new Cell2[(m_numCols + 1) * m_numRows];
			for (int j = 0; j < m_numRows; ++j)
				copyArray(m_ptrs, j * m_numCols, newPtrs, j * (m_numCols + 1), m_numCols, 
					col);
			//
			// Switch to the new cells array
			//
			m_ptrs = newPtrs;

			//
			// Adjust the col anchors.
			//
			if (m_colAnchors != null)
			{
				Cell2[] newColAnchors = new Cell2[m_numCols + 1];
				copyArray(m_colAnchors, 0, newColAnchors, 0, m_numCols, col);
				m_colAnchors = newColAnchors;
			}

			++m_numCols;

			//
			// All cells past the inserted column are shifted right by one. If a cell is the 
			// first cell of a merged cell, the column it begins at is also increased. 
			//
			for (int j = 0; j < m_numRows; ++j)
			{
				int o = j * m_numCols;
				for (int i = col + 1; i < m_numCols; ++i)
				{
					Cell2 t = m_ptrs[i + o];
					if (t != null)
					{
						// A cell has its Column increased once, at its top-left slot. At i == col
						// + 1 the slot to the left is the new column, which is null unless a
						// crossing cell was just copied there. A cell that started left of col and
						// continues at col + 1 is copied into the new column so it stays unbroken.
						if (t.Column >= col)
						{
							if (t != m_ptrs[i + o - 1])
								if (j == 0 || t != m_ptrs[i + o - m_numCols])
									++(t.Column);
						}
						else if (i == col + 1)
							newPtrs[col + o] = t;
					}
				}
			}

			//
			// Clear all heights and width caches to force recalculation.
			//
			layout();

			return getColStyle(col);
		}

		/// <summary>
		/// Appends a column at the right of the table.
		/// </summary>
		/// <returns>The style TextBox object to control the appearance of the newly appended 
		/// column.</returns>
		public virtual TextBox appendCol()
		{
			return insertCol(int.MaxValue);
		}

		/// <summary>
		/// Gets how many columns in the table.
		/// </summary>
		/// <returns>The number of columns in the table.</returns>
		public virtual int getColCount()
		{
			return m_numCols;
		}

		//
		// Copies part of a cell array to another array, leaving a gap at skipStart.
		//
		private void copyArray(Cell2[] src, int srcStart, Cell2[] dest, int destStart, 
			int numCols, int skipStart)
		{
			// This copies skipStart elements, then the rest one slot further on, leaving
			// dest[destStart + skipStart] null. For example, numCols 3 and skipStart 1 sends
			// src[0] to dest[0] and src[1..2] to dest[2..3].
			Array.Copy(src, srcStart, dest, destStart, skipStart);
			Array.Copy(src, srcStart + skipStart, dest, destStart + skipStart + 1, numCols - 
				skipStart);
		}

		/// <summary>
		/// Gets the style TextBox object that represents the default cell style.
		/// </summary>
		/// <returns>The TextBox object that represents the cell..</returns>
		/// <remarks>The style TextBox object serves as the base style for all cells in the table. 
		/// Any style settings in this object will apply to all cells in the table. Note that this 
		/// is <b>not the same</b> as the getCell(0, 0) object, as the later should represent the 
		/// top-left TextBox.
		/// </remarks>
		public virtual TextBox getStyle()
		{
			return m_emptyCell;
		}

		/// <summary>
		/// Gets the style TextBox object that represents a row of cells in the table.
		/// </summary>
		/// <param name="row">The row number. Row numbering starts from 0.</param>
		/// <returns>The TextBox object that represents the style of the row.</returns> 
		/// <remarks>Any style settings in this TextBox object will apply to all cells in the 
		/// specified row. Note that those TextBox objects for row styles do not directly display 
		/// anything.
		/// </remarks>
		public virtual TextBox getRowStyle(int row)
		{
			if (!MathUtil.IsValidIndex(m_numRows, row))
				return null;

			if (m_rowAnchors == null)
				m_rowAnchors = new Cell2[m_numRows];

			// A style is created on first request. It gets the next lower priority, so it takes
			// precedence over every style created before it.
			if (m_rowAnchors[row] == null)
				m_rowAnchors[row] = new Cell2(null, this, -1, row, --m_col0Order);

			return m_rowAnchors[row];
		}

		/// <summary>
		/// Gets the style TextBox object that represents a column of cells in the table.
		/// </summary>
		/// <param name="col">The column number. Column numbering starts from 0.</param>
		/// <returns>The TextBox object that represents the style of the column.</returns> 
		/// <remarks>Any style settings in this TextBox object will apply to all cells in the 
		/// specified column. Note that those TextBox objects for column styles do not directly 
		/// display anything.
		/// </remarks>
		public virtual TextBox getColStyle(int col)
		{
			if (!MathUtil.IsValidIndex(m_numCols, col))
				return null;

			if (m_colAnchors == null)
				m_colAnchors = new Cell2[m_numCols];

			if (m_colAnchors[col] == null)
				m_colAnchors[col] = new Cell2(null, this, col, -1, --m_col0Order);

			return m_colAnchors[col];
		}

		/// <summary>
		/// Gets the TextBox for the cell. It is basically the same as setCell except 
		/// it does not assign any text to the TextBox. This is useful for setting the cell 
		/// attributes only.
		/// </summary>
		/// <param name="col">The column of the cell. Column numbering starts from 0.</param>
		/// <param name="row">The row of the cell. Row numbering starts from 0.</param>
		/// <returns>The TextBox object that represents the cell.</returns> 
		public virtual TextBox getCell(int col, int row)
		{
			//
			// Check if out of bounds cell and return null if it is
			//
			if (!MathUtil.IsValidIndex(m_numCols, col) || !MathUtil.IsValidIndex(m_numRows, row))
			{
				return null;
			}

			//
			// If this cell is unassigned, create it.
			//
			Cell2 cellPtr = cell(col, row);
			if (cellPtr == null)
			{
				// A slot inside a merged cell already holds that cell, so this creates a cell only
				// for an unassigned slot. Otherwise the covering merged cell is returned.
				setCell(col, row, 1, 1, null);
				cellPtr = cell(col, row);
			}

			return cellPtr;
		}

		/// <summary>
		/// Sets the text for a cell. 
		/// </summary>
		/// <param name="col">The column of the cell. Column numbering starts from 0.</param>
		/// <param name="row">The row of the cell. Row numbering starts from 0.</param>
		/// <param name="text">The CDML text for the cell.</param>
		/// <returns>The TextBox object that represents the cell.</returns>
		/// <remarks>The text is CDML text.
		/// </remarks>
		public virtual TextBox setText(int col, int row, string text)
		{
			TextBox t = getCell(col, row);
			if (t != null)
				t.setText(text);

			return t;
		}

		//
		// Internal method to set the emulated cursor position.
		//
		private void cursorPos(int col, int row)
		{
			m_cursorCol = col;
			m_cursorRow = row;
		}

		//
		// Gets the row or column style that applies at the cursor cell, and moves the cursor
		// on to the next style to look up.
		//
		private TextBoxImpl2 anchor()
		{
			Cell2 colStyle = MathUtil.IsValidIndex(m_colAnchors, m_cursorCol) ? m_colAnchors[m_cursorCol] : 
				null;
			Cell2 rowStyle = MathUtil.IsValidIndex(m_rowAnchors, m_cursorRow) ? m_rowAnchors[m_cursorRow] : 
				null;

			// With only one of the two styles present, the cursor is cleared, so the next lookup
			// returns m_emptyCell. The chain then ends at the default style.
			if (colStyle == null || rowStyle == null)
			{
				cursorPos(-1, -1);
				return (colStyle != null) ? colStyle : (rowStyle != null) ? rowStyle : m_emptyCell;
			}
			else if (colStyle.Priority < rowStyle.Priority)
			{
				// Both styles exist and the column style is the newer one. Only the column axis of
				// the cursor is cleared, so the next lookup still finds the row style. The order
				// is cell, newer style, older style, default style.
				cursorPos(-1, m_cursorRow);
				return colStyle;
			}
			else
			{
				cursorPos(m_cursorCol, -1);
				return rowStyle;
			}
		}

		/// <summary> 
		/// Get the cell object at the given cell position. 
		/// </summary> 
		/// <param name="col">The column number. Column numbering starts from 0.</param> 
		/// <param name="row">The row number. Row numbering starts from 0.</param> 
		/// <returns>The cell object that starts at the given position, or null if no cell 
		/// starts there.</returns> 
		private Cell2 cellAt(int col, int row)
		{
			Cell2 c = cell(col, row);
			return (c != null && c.Column == col && c.Row == row) ? c : null;
		}

		/// <summary>
		/// Triggers a relayout of the table.
		/// </summary>
		public virtual void layout()
		{
			m_layoutOutdated = true;
		}

		//
		// Set whether the columns are laid out from the right and the rows from the bottom.
		//
		internal void SetReverse(bool horizontal, bool vertical)
		{
			m_leftJustify = horizontal;
			m_bottomJustify = vertical;
		}

		//
		// Get the cell's width in the internal column structure
		//
		private int getColCellWidth(int col)
		{
			if (m_colAnchors == null || m_colAnchors[col] == null)
				return -1;
			// This clears the cursor left by an earlier lookup, so the anchor's own style chain
			// does not pick up another cell's row or column styles.
			cursorPos(-1, -1);
			return m_colAnchors[col].getColWidth();
		}

		//
		// Get the cell's height in the internal column structure
		//
		private int getRowCellHeight(int row)
		{
			if (m_rowAnchors == null || m_rowAnchors[row] == null)
				return -1;
			cursorPos(-1, -1);
			return m_rowAnchors[row].getRowHeight();
		}

		/// <summary>
		/// Gets the width of a column.
		/// </summary>
		/// <param name="col">The column number. Column numbering starts from 0.</param> 
		/// <returns>The width of the column in pixels.</returns>
		public virtual int getColWidth(int col)
		{
			if (!MathUtil.IsValidIndex(m_numCols, col))
				return 0;

			// layout() only sets the flag. The sizes are recomputed here, on first read after a
			// change.
			if (m_layoutOutdated)
				calcLayout();

			return m_colWidths[col];
		}

		/// <summary>
		/// Gets the height of a row.
		/// </summary>
		/// <param name="row">The row number. Row numbering starts from 0.</param> 
		/// <returns>The height of the row in pixels.</returns>
		public virtual int getRowHeight(int row)
		{
			if (!MathUtil.IsValidIndex(m_numRows, row))
				return 0;

			if (m_layoutOutdated)
				calcLayout();

			return m_rowHeights[row];
		}

		/// <summary>
		/// Gets the total width of the table.
		/// </summary>
		/// <returns>The total width in pixels.</returns> 
		public virtual int getWidth()
		{
			int x = 0;
			for(int i = 0; i < m_numCols; i++)
			{
				x += getColWidth(i);
			}
			return x;
		}

		/// <summary>
		/// Gets the total height of the table.
		/// </summary>
		/// <returns>The total height in pixels.</returns>
		public virtual int getHeight()
		{
			int x = 0;
			for(int i = 0; i < m_numRows; i++)
			{
				x += getRowHeight(i);
			}
			return x;
		}

		private void calcLayout()
		{
			//
			// Resets all dimensions
			//
			for (int yy = 0; yy < m_numRows; ++yy)
				for (int xx = 0; xx < m_numCols; ++xx)
				{
					Cell2 c = cellAt(xx, yy);
					if (c != null)
						c.setNeedsCalc();
				}
			//
			// Calculates columns widths
			//
			calcColWidths();

			//
			// Calculates rows heights
			//
			calcRowHeights();

			//
			// Resets the dirty flag
			//
			m_layoutOutdated = false;
		}

		//
		// Calculates the column widths
		//
		private void calcColWidths()
		{
			if (m_colWidths == null || m_colWidths.Length != m_numCols)
				m_colWidths = new int[m_numCols];

			// Has column width dependencies if set to true.
			bool dependenciesFlag = false;

			//
			// Set all column widths independent of other columns
			//
			for (int col = 0; col < m_numCols; ++col)
			{
				//
				// Obtains the width explicitly set for the column, if any
				//
				int maxWidth = getColCellWidth(col);
				// An explicit column width (> 0) overrides the content. Single-span cells in that
				// column are then not measured.
				bool needsCheckWidth = (maxWidth <= 0);

				for (int row = 0; row < m_numRows; ++row)
				{
					Cell2 c = cellAt(col, row);
					if (c != null)
					{
						if (col < m_numCols - 1 && c == cell(col + 1, row))
						{
							//
							// Span bigger than 1. Need to resolve dependencies.
							//
							dependenciesFlag = true;
						}
						else
						{
							//
							// Span is 1. Width is independent of other columns.
							//
							if (needsCheckWidth)
							{
								//
								// No width is set for the column, so the width needed by the 
								// TextBox is used.
								//
								c.setWidth(0); // resets so it will be re-calculated.
								maxWidth = Math.Max(maxWidth, c.getWidth());
							}
						}
					}
				}
				m_colWidths[col] = Math.Max(0, maxWidth);
			}

			//
			// For merged cells spanning multiple columns, we need to resolve their width
			// dependencies with the width of the underlying columns.
			//
			if (dependenciesFlag)
			{
				//
				// A temporary array for accumulating the final results
				//
				int[] newColWidths = new int[m_numCols];
				// Each spanning cell is measured against the first-pass widths in m_colWidths, and
				// results are merged by Math.Max. Overlapping spans therefore do not compound each
				// other's growth.
				Array.Copy(m_colWidths, 0, newColWidths, 0, m_numCols);

				//
				// For each cell in the table...
				//
				for (int col = 0; col < m_numCols - 1; ++col)
					for (int row = 0; row < m_numRows; ++row)
					{
						Cell2 c = cellAt(col, row);
						if (c != null && c == cell(col + 1, row))
						{
							//
							// Found a cell spanning multiple columns with a width requirement. 
							//
							int endCol = col + 1;
							while (endCol < m_numCols && c == cell(endCol, row))
								++endCol;

							//
							// Calculates the sum of widths of the columns that make up the 
							// cell.
							// 
							int multiColWidth = 0;
							int sumFixedWidth = 0;
							int nonFixedWidthCount = 0;

							for (int colSpan = col; colSpan < endCol; ++colSpan)
							{
								multiColWidth += m_colWidths[colSpan];
								int w = getColCellWidth(colSpan);
								if (w > 0)
									sumFixedWidth += w;
								else
									++nonFixedWidthCount;
							}

							// When every spanned column has an explicit width, the merged cell
							// never widens them.
							if (nonFixedWidthCount != 0)
							{
								// The width is reset to 0 so getWidth returns the width the text
								// needs, not the width from the previous layout.
								c.setWidth(0); // reset so it will be recalculated
								int needed = c.getWidth();
								if (multiColWidth < needed)
								{
									// The spanned non-fixed columns currently add no width, so the
									// shortfall is split evenly with ceiling division. For
									// example, needed 100, multiColWidth 40 (all fixed) and 3 free
									// columns give x = (60 + 2) / 3 = 20 each.
									if (sumFixedWidth == multiColWidth)
									{
										int x = (needed - multiColWidth + nonFixedWidthCount - 1) /
											nonFixedWidthCount;
										for (int spanned1 = col; spanned1 < endCol; ++spanned1)
											if (getColCellWidth(spanned1) <= 0)
												newColWidths[spanned1] = Math.Max(newColWidths[spanned1], x);
									}
									else
									{
										// Only the non-fixed columns are scaled. For example, a
										// fixed 30 plus free 20 and 50 (multiColWidth 100) with
										// needed 170 gives a ratio of 140 / 70 = 2, so the free
										// columns become 40 and 100.
										double expansionRatio = ((double)needed - 
											(double)sumFixedWidth)	/ (multiColWidth - sumFixedWidth);

										for (int spanned2 = col; spanned2 < endCol; ++spanned2)
										{
											if (getColCellWidth(spanned2) <= 0)
												newColWidths[spanned2] = Math.Max(newColWidths[spanned2], 
													(int)Math.Ceiling(m_colWidths[spanned2] * 
													expansionRatio));
										}
									}
								}
							}
						}
					}
				m_colWidths = newColWidths;
			}
		}

		//
		// Calculates the row heights
		//
		private void calcRowHeights()
		{
			if (m_rowHeights == null || m_rowHeights.Length != m_numRows)
				m_rowHeights = new int[m_numRows];

			// Has row height dependencies if set to true.
			bool dependenciesFlag = false;

			//
			// Set all row heights independent of other rows
			//
			for (int row = 0; row < m_numRows; ++row)
			{
				//
				// Obtains the height explicitly set for the row, if any
				//
				int maxHeight = getRowCellHeight(row);
				bool needsCheckHeight = (maxHeight <= 0);

				for (int col = 0; col < m_numCols; ++col)
				{
					Cell2 c = cellAt(col, row);
					if (c != null)
					{
						if (row < m_numRows - 1 && c == cell(col, row + 1))
						{
							//
							// Span bigger than 1. Need to resolve dependencies.
							//
							dependenciesFlag = true;
						}
						else
						{
							//
							// Span is 1. Height is independent of other rows.
							//
							if (needsCheckHeight)
							{
								//
								// No height is set for the row, so the height needed by the 
								// TextBox at its column width is used.
								//
								int endCol = col + 1;
								while (endCol < m_numCols && c == cell(endCol, row))
									++endCol;

								//
								// Calculate the TextBox height
								//
								int wx = 0;
								for (int colSpan = col; colSpan < endCol; ++colSpan)
									wx += m_colWidths[colSpan];

								// A cell whose columns are all zero width adds no height to the
								// row.
								if (wx > 0)
								{
									// The width is one more than the column sum, matching
									// setCellProperties, so the measured height fits the width the
									// cell is drawn at.
									c.setWidth(wx + 1);
									c.setHeight(0); // resets to force re-calculation
									maxHeight = Math.Max(maxHeight, c.getHeight());
								}
							}
						}
					}
				}
				m_rowHeights[row] = Math.Max(0, maxHeight);
			}

			//
			// For merged cells spanning multiple rows, we need to resolve their height
			// dependencies with the height of the underlying rows.
			//
			if (dependenciesFlag)
			{
				//
				// A temporary array for accumulating the final results
				//
				int[] newRowHeights = new int[m_numRows];
				Array.Copy(m_rowHeights, 0, newRowHeights, 0, m_numRows);

				//
				// For each cell in the table...
				//
				for (int row = 0; row < m_numRows - 1; ++row)
					for (int col = 0; col < m_numCols; ++col)
					{
						Cell2 c = cellAt(col, row);
						if (c != null && c == cell(col, row + 1))
						{
							//
							// Found a cell spanning multiple rows with a height requirement. 
							//
							int endRow = row + 1;
							while (endRow < m_numRows && c == cell(col, endRow))
								++endRow;

							//
							// Calculates the sum of heights of the rows that make up the cell.
							// 
							int multiRowHeight = 0;
							int sumFixedHeight = 0;
							int nonFixedHeightCount = 0;

							for (int rowSpan = row; rowSpan < endRow; ++rowSpan)
							{
								multiRowHeight += m_rowHeights[rowSpan];
								int h = getRowCellHeight(rowSpan);
								if (h > 0)
									sumFixedHeight += h;
								else
									++nonFixedHeightCount;
							}

							if (nonFixedHeightCount != 0)
							{
								//
								// Calculating height for the TextBox
								//
								int wx = 0;
								for (int spanned0 = col; spanned0 < m_numCols && c == cell(spanned0, row); 
									++spanned0)
									wx += m_colWidths[spanned0];

								if (wx > 0)
								{
									c.setWidth(wx + 1);
									c.setHeight(0);

									int needed = c.getHeight();

									if (multiRowHeight < needed)
									{
										// This uses the same even-split and ratio rules as
										// calcColWidths, applied to rows.
										if (sumFixedHeight == multiRowHeight)
										{
											int x = (needed - multiRowHeight + nonFixedHeightCount - 1) / 
												nonFixedHeightCount;
											for (int spanned1 = row; spanned1 < endRow; ++spanned1)
												if (getRowCellHeight(spanned1) <= 0)
													newRowHeights[spanned1] = Math.Max(newRowHeights[spanned1], x);
										}
										else
										{
											double expansionRatio = ((double)needed - (double)sumFixedHeight) / 
												(multiRowHeight - sumFixedHeight);

											for (int spanned2 = row; spanned2 < endRow; ++spanned2)
											{
												if (getRowCellHeight(spanned2) <= 0)
													newRowHeights[spanned2] = Math.Max(newRowHeights[spanned2], 
														(int)Math.Ceiling(m_rowHeights[spanned2] * expansionRatio));
											}
										}
									}
								}
							}
						}
					}
				m_rowHeights = newRowHeights;
			}
		}

		internal override void Draw(DrawArea d)
		{
			// render takes the top-left corner, so the alignment-dependent part of the table size
			// is subtracted from the aligned point.
			render(d, m_x + m_xOffset - DrawArea.drawWidth(getWidth(), m_alignment),
				m_y + m_yOffset - DrawArea.drawHeight(getHeight(), m_alignment));
		}

		// Now draw the table at the specified x, y position. The x y position is
		// the top-left corner of the table.
		private void render(DrawArea d, int x, int y)
		{
			int tableHeight = getHeight();
			int tableWidth = getWidth();

			//
			// For right/bottom justified tables, we need to adjust the offset of each cell
			// based on the table height and width.
			//
			int yOffSet = (m_bottomJustify ? - tableHeight : 0);

			//
			// Draws cells row by row
			//
			for (int row = 0; row < m_numRows; ++row)
			{
				// With m_leftJustify the columns are mirrored from the right edge. For example,
				// tableWidth 100 and widths 30 and 70 place column 0 at x + 70 and column 1 at x.
				int xOffSet = (m_leftJustify ? -tableWidth : 0);
				if (row > 0)
					yOffSet += getRowHeight(row - 1);

				for (int col = 0; col < m_numCols; ++col)
				{
					if (col > 0)
						xOffSet += getColWidth(col - 1);

					Cell2 startCell = cellAt(col, row);

					//
					// Determines the TextBox that represents the cell. Parts of merged cells are
					// skipped, and unassigned cells are drawn using the cursor cell.
					//
					TextBox t = startCell;
					if (t == null)
					{
						// This slot is covered by a merged cell that started earlier and has
						// already been drawn.
						if (cell(col, row) != null)
							continue;

						if (m_cursorAnchor == null)
							m_cursorAnchor = new Cell2(m_drawArea, this, -1, -1, 0);
						// Unassigned cells share one cursor cell. It is moved to each slot so that
						// its style lookup finds that slot's row and column styles.
						m_cursorAnchor.SetCell(col, row);
						t = m_cursorAnchor;
					}

					//
					// Calculates the cell width taking all column spans into account.
					//
					int cellWidth = getColWidth(col);

					//
					// Calculates the cell height taking all row spans into account.
					//
					int cellHeight = getRowHeight(row);
					// Only real cells span. The cursor cell always covers a single slot.
					if (startCell != null)
					{
						int endCol = col + 1;
						while (endCol < m_numCols && startCell == cell(endCol, row))
						{
							cellWidth += getColWidth(endCol);
							++endCol;
						}

						int endRow = row + 1;
						while (endRow < m_numRows && startCell == cell(col, endRow))
						{
							cellHeight += getRowHeight(endRow);
							++endRow;
						}
					}

					//
					// Draws the cell if it has a size
					//
					if (cellWidth > 0 && cellHeight > 0)
						setCellProperties(d, t, x + (m_leftJustify ? -cellWidth - xOffSet : xOffSet),
							y + (m_bottomJustify ? -cellHeight - yOffSet : yOffSet), cellWidth, 
							cellHeight);
				}
			}
		}

		//
		// Sizes, positions and draws a cell
		//
		private void setCellProperties(DrawArea d, TextBox t, int xOffSet, int yOffSet, int width,
			int height)
		{
			// This adds one pixel to both sizes, matching the +1 used when measuring row heights.
			t.setWidth(width + 1);
			t.setHeight(height + 1);
			t.setPos(xOffSet, yOffSet);
			t.Draw(d);
		}


		//
		// A Cell2 is a TextBox with a direct back reference to the CDTable it forms part of.
		//
		private class Cell2 : TextBoxImpl2
		{
			//
			// The table this cell belongs to
			//
			private CDMLTable m_table;

			//
			// Position of the cell in the table. Column styles have Row == -1 and row styles
			// have Column == -1.
			//
			internal int Column;
			internal int Row;

			//
			// Decides which of a row style and a column style applies first.
			//
			internal int Priority;

			internal Cell2(DrawArea d, CDMLTable t, int col, int row, int wx) : base(d)
			{
				m_table = t;
				Column = col;
				Row = row;
				Priority = wx;
			}

			//
			// Moves the cursor cell to the given position. 
			//
			internal void SetCell(int col, int row)
			{
				Column = col;
				Row = row;
			}

			internal override TextBoxImpl2 ResolveHitTarget()
			{
				if (Priority == int.MaxValue)
					return base.ResolveHitTarget();

				//
				// If this is the cursor cell, move the cursor to its position
				//
				if (Priority == 0)
					m_table.cursorPos(Column, Row);
				return m_table.anchor();
			}

			public override void setWidth(int w)
			{
				//
				// Keeps the style size settings when the layout sets the width
				//
				int orig_styleWidth = styleWidth;
				int orig_styleHeight = styleHeight;
	
				base.setWidth(w);

				styleWidth = orig_styleWidth;
				styleHeight = orig_styleHeight;
			}

			internal override int ResolveWidth()
			{
				TextBoxImpl2 t = this;

				//
				// Follows the style chain while no width is set.
				//
				while (t.styleWidth == int.MinValue + 1)
				{
					TextBoxImpl2 next = t.ResolveHitTarget();
					if (next == t)
						break;
					t = next;
				}
				if (t != t.ResolveHitTarget() && t.styleWidth != int.MinValue + 1)
					return t.styleWidth;

				// 
				// No explicit width set. Text that is not near vertical uses the column width.
				// 
				if (!MathUtil.IsBetween(5, MathUtil.Mod(getFontAngle(), 180), 175))
				{
					int w = getColWidth();
					if (w > 0)
						return w;
				}
				return int.MaxValue;
			}

			public override void setSize(int width, int height)
			{
				//
				// For horizontal anchor cells, we set the height. For vertical anchors, we
				// set the width. For actual cells, we set the width and height.
				//
				if (Column == -1 || Row != -1)
					setHeight(height);
				if (Row == -1 || Column != -1)
					setWidth(width);
			}
		}
	}
}
