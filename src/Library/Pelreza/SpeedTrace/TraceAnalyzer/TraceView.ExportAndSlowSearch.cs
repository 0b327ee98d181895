/*
 * Copies the selected rows of a virtual tree to the clipboard as tab-separated text or as an HTML
 * table, and searches the trace tree forward or backward for a row whose display text matches a
 * pattern. Copy and export share one scheme: a single selected row is written vertically as
 * caption/value pairs, several rows as a header line plus one line per row, and every cell value
 * comes from the supplied getCellData handler. Rows whose item is not of type T are skipped,
 * progress is reported about every 1% of the selection, and completion is reported in a finally
 * block. Searching walks the tree depth-first, builds a text for each row from the kind of item it
 * holds, matches it with Utility.IsMatch and selects the first hit. DataLookupEditorEx makes a
 * lookup editor store the primary key of the chosen row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.Controls.TreeListEditor;
using Pelreza.LicenseManager;
using Pelreza.SpeedTrace.Analysis;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using Pelreza.SpeedTracePro.TraceAnalyzer.Properties;
using Pelreza.RuntimeAnalyzer.Search;


namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class TraceView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
	{
		#region Copy & PrepareClipboard

		private void CopyTextClick(object sender, EventArgs e)
		{
			// durationColumn is passed as hidden, so it is left out of the copied text.
			CopyRowsAsText<TraceNode>(traceTree, new List<Column> { durationColumn }, progressHandler, cancelCheck,
				HandleGetCellData);
		}

		/// <summary>
		/// Overload that keeps type filtering on, so only rows whose item is T or derives from T
		/// are copied.
		/// </summary>
		internal static void CopyRowsAsText<T>(
			VirtualTree treeView,
			List<Column> hiddenTreeColumns,
			ProgressDelegate progressListener,
			WasCanceledDelegate wasCanceledListener,
			GetCellDataHandler getCellData)
		{
			CopyRowsAsText<T>(treeView, hiddenTreeColumns, progressListener, wasCanceledListener, getCellData,
				true);
		}

		internal static void CopyRowsAsText<T>(
			VirtualTree treeView,
			List<Column> hiddenTreeColumns,
			ProgressDelegate progressListener,
			WasCanceledDelegate wasCanceledListener,
			GetCellDataHandler getCellData,
			bool filterTypeOfRow)
		{
			Type showtype;

			try
			{
				// With exactly one selected row the output switches to the vertical caption/value
				// layout and returns; the finally block still reports completion.
				if (treeView.SelectedRows.Count == 1)
				{
					CopyRowAsText<T>(treeView.SelectedRow, hiddenTreeColumns, getCellData, filterTypeOfRow);
					return;
				}

				StringBuilder sb = new StringBuilder();

				// The tab test uses the column's index in the full column list, not the number of
				// columns actually written.
				for (int i = 0; i < treeView.Columns.Count; i++)
				{
					Column column = treeView.Columns[i];
					if (column.Active)
					{
						if (hiddenTreeColumns.Contains(column)) continue;

						sb.Append(column.Caption);
						if (i < treeView.Columns.Count - 1) sb.Append("\t");
					}
				}
				sb.Append(Environment.NewLine);

				for (int r = 0; r < treeView.SelectedRows.Count; r++)
				{
					var row = treeView.SelectedRows[r];
					// Rows without an item produce no line at all.
					if (row.Item == null) continue;

					if (filterTypeOfRow)
					{
						showtype = row.Item.GetType();
						if (showtype != typeof(T) && !showtype.IsSubclassOf(typeof(T))
						    ) continue;
				    }

                    for (int i = 0; i < treeView.Columns.Count; i++)
					{
						var column = treeView.Columns[i];
						if (column.Active)
						{
							if (hiddenTreeColumns.Contains(column)) continue;

							// Each cell gets a fresh CellData with an empty Error, which the
							// handler fills with Value and Format.
							CellData cellData = new CellData(column);
							cellData.Error = "";
							getCellData(treeView,
								new GetCellDataEventArgs((Row)row, column, cellData));

							object ovalue = cellData.Value;
							if (ovalue != null)
							{
								// The tree column is indented by one space per row level, so a row
								// at level 3 gets three leading spaces and the hierarchy survives
								// as plain text.
								if (column.Caption == VirtualColumnExtension.Header.Constants.TreeColumn)
									ovalue = new string(' ', row.Level) + ovalue;
								sb.Append(string.Format(cellData.Format, ovalue));
							}

							// TraceNode rows always get a tab after the last column, so the
							// timestamp and method id appended below land in columns of their own.
							if (i < treeView.Columns.Count - 1 || row.Item is TraceNode) sb.Append("\t");
						}
					}

					var traceNode = row.Item as TraceNode;
					if (traceNode != null)
					{
						// The absolute timestamp is the relative start timestamp plus the trace
						// start time; with the "#,###" format a value of 0 prints as an empty
						// field.
						long ts = traceNode.RawData.RelativeStartTimeStamp + TraceProfilersInfo.InfoMain.TraceStartTime;
						long methodid = traceNode.RawData.MethodID;
						string strToCopy = ts.ToString("#,###") + "\t" + methodid.ToString("#,###");
						sb.Append(strToCopy);
					}
					
					// Line breaks go only between rows, so the text has no trailing newline.
					if (r < treeView.SelectedRows.Count - 1) sb.Append(Environment.NewLine);

					int nTotalSelectedRows = treeView.SelectedRows.Count;
					// step is about 1% of the selection: 500 rows give step 5, so progress is sent
					// at r = 0, 5, 10 and so on, while fewer than 200 rows give step 1; selections
					// of 10 rows or fewer report nothing.
					int step = Math.Max(1, nTotalSelectedRows / 100);

					if (r % step == 0 && nTotalSelectedRows > 10)
					{
						if (progressListener != null)
						{
							var pinfo = new ProgressInfo();
							pinfo.Progress = (double)r / nTotalSelectedRows;
							pinfo.Text = string.Format("Processed: {0} / {1}", r, nTotalSelectedRows); ;
							progressListener(treeView, pinfo);
						}
						// Cancellation is only checked at progress points, and breaking out still
						// copies the rows built so far.
						if(wasCanceledListener != null && wasCanceledListener(treeView)) break;

					}
				}

				// In this path sb always holds at least the header's line break, so the clipboard
				// is set even when every row was filtered out.
				if (sb.Length > 0) Clipboard.SetText(sb.ToString());
			}
			catch (Exception ex)
			{
				// Any exception, including a clipboard failure, goes to FormMain.HandleException
				// and does not reach the caller.
				FormMain.HandleException(ex);
			}
							finally
			{
				// Completion is reported whether the copy finished, was canceled or failed.
				if (progressListener != null) progressListener(treeView, ProgressInfo.Complete);
			}
		}

		internal static void CopyRowAsText<T>(Row entry, List<Column> hiddenTreeColumns, GetCellDataHandler getCellData)
		{
			CopyRowAsText<T>(entry, hiddenTreeColumns, getCellData, true);
		}

		/// <summary>
		/// Writes one line per active, non-hidden column as caption, tab and formatted value; a
		/// column whose value is null adds only its line break. No progress or cancellation is
		/// involved, and the row itself is passed as sender to getCellData.
		/// </summary>
		internal static void CopyRowAsText<T>(Row entry, List<Column> hiddenTreeColumns, GetCellDataHandler getCellData, bool filterTypeOfRow)
		{
			StringBuilder sb = new StringBuilder();

			VirtualTree treeView = entry.Tree;

			if (entry.Item == null) return;

			if (filterTypeOfRow)
			{
				Type showtype = entry.Item.GetType();
				if (showtype != typeof(T) && !showtype.IsSubclassOf(typeof(T))
				    ) return;
			}

			for (int i = 0; i < treeView.Columns.Count; i++)
			{
				var column = treeView.Columns[i];
				if (column.Active)
				{
					if (hiddenTreeColumns.Contains(column)) continue;

					CellData cellData = new CellData(column);
					cellData.Error = "";
					getCellData(entry, new GetCellDataEventArgs(entry, column, cellData));

					object ovalue = cellData.Value;
					if (ovalue != null)
					{
						sb.Append(column.Caption);
						sb.Append("\t");
						sb.AppendFormat(cellData.Format, ovalue);
					}

					if (i < treeView.Columns.Count - 1) sb.Append(Environment.NewLine);
				}
			}

			if (sb.Length > 0) Clipboard.SetText(sb.ToString());
		}

		private void ExportHtmlClick(object sender, EventArgs e)
		{
			// Uses the same hidden column and handlers as the text copy.
			ExportRowsToHtml<TraceNode>(traceTree, new List<Column> { durationColumn }, progressHandler, cancelCheck,
				HandleGetCellData);
		}

		internal static void ExportRowsToHtml<T>(
			VirtualTree treeView,
			List<Column> hiddenTreeColumns,
			ProgressDelegate progressListener,
			WasCanceledDelegate wasCanceledListener,
			GetCellDataHandler getCellData)
		{
			try
			{
				HtmlExportWriter _Writer = new HtmlExportWriter(MainClass.FileName);

				// The single-row case is handed to ExportRowToHtml, which builds its own writer.
				if (treeView.SelectedRows.Count == 1)
				{
					ExportRowToHtml<T>(treeView.SelectedRow, hiddenTreeColumns, getCellData);
					return;
				}

				_Writer.BeginNewRow();
				for (int i = 0; i < treeView.Columns.Count; i++)
				{
					var column = treeView.Columns[i];
					if (column.Active)
					{
						if (hiddenTreeColumns.Contains(column)) continue;

						_Writer.NewCell(column.Caption);
					}
				}
				_Writer.EndNewRow();

				for (int r = 0; r < treeView.SelectedRows.Count; r++)
				{
					var row = treeView.SelectedRows[r];
					if (row.Item == null) continue;

					// Unlike the text copy there is no switch here: the type filter always
					// applies.
					Type showtype = row.Item.GetType();
					if (showtype != typeof(T) && !showtype.IsSubclassOf(typeof(T))
					) continue;

					_Writer.BeginNewRow();

					for (int i = 0; i < treeView.Columns.Count; i++)
					{
						var column = treeView.Columns[i];
						if (column.Active)
						{
							if (hiddenTreeColumns.Contains(column)) continue;

							CellData cellData = new CellData(column);
							cellData.Error = "";
							getCellData(treeView,
								new GetCellDataEventArgs((Row)row, column, cellData));

							object ovalue = cellData.Value;
							if (ovalue != null)
							{
								string value;
								// The tree column is indented by three spaces per level, so a row
								// at level 2 starts with six spaces.
								if (column.Caption == VirtualColumnExtension.Header.Constants.TreeColumn)
								{
									var sb = new System.Text.StringBuilder();
									for (int level = 0; level < row.Level; ++level)
										sb.Append("   ");
									sb.Append(ovalue);
									ovalue = sb.ToString();
								}
								value = string.Format(cellData.Format, ovalue);
								// Cell colors always come from OddStyle, whatever the row's
								// position.
								_Writer.NewCell(value, cellData.OddStyle.ForeColor,
									cellData.OddStyle.BackColor);
							}
							else
								_Writer.NewCell("");
						}
					}

					_Writer.EndNewRow();

					int nTotalSelectedRows = treeView.SelectedRows.Count;
					int step = Math.Max(1, nTotalSelectedRows / 100);

					if (r % step == 0 && nTotalSelectedRows > 10)
					{
						if (progressListener != null)
						{
							var pinfo = new ProgressInfo();
							pinfo.Progress = (double)r / nTotalSelectedRows;
							pinfo.Text = string.Format("Processed: {0} / {1}", r, nTotalSelectedRows);
							progressListener(treeView, pinfo);
						}

						if (wasCanceledListener != null)
							if (wasCanceledListener(treeView))
								break;
					}
				}

				// The table is exported even after a cancel, holding only the rows written so far.
				_Writer.Export2Clipboard();
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
							finally
			{
				if (progressListener != null) progressListener(treeView, ProgressInfo.Complete);
			}
		}

		/// <summary>
		/// Exports one row as a two-column table with one caption/value row per active, non-hidden
		/// column; a column with a null value yields a row without cells.
		/// </summary>
		private static void ExportRowToHtml<T>(Row entry, List<Column> hiddenTreeColumns, GetCellDataHandler getCellData)
		{
			HtmlExportWriter _Writer = new HtmlExportWriter(MainClass.FileName);

			VirtualTree treeView = entry.Tree;

			if (entry.Item == null) return;

			Type showtype = entry.Item.GetType();
			if (showtype != typeof(T) && !showtype.IsSubclassOf(typeof(T))
			) return;

			for (int i = 0; i < treeView.Columns.Count; i++)
			{
				var column = treeView.Columns[i];
				if (column.Active)
				{
					if (hiddenTreeColumns.Contains(column)) continue;

					_Writer.BeginNewRow();

					CellData cellData = new CellData(column);
					cellData.Error = "";
					getCellData(entry, new GetCellDataEventArgs(entry, column, cellData));

					object ovalue = cellData.Value;
					if (ovalue != null)
					{
						_Writer.NewCell(column.Caption);

						string value = string.Format(cellData.Format, ovalue);
						_Writer.NewCell(value, cellData.OddStyle.ForeColor,
							cellData.OddStyle.BackColor);
					}

					_Writer.EndNewRow();
				}
			}

			_Writer.EndNewRow();

			_Writer.Export2Clipboard();
		}

		#endregion

		#region ISearchCaller Member

		/// <summary>
		/// Forward search starts after the selected row, or after the root when nothing is
		/// selected, so neither of them is tested. When useMatchWholeWord is false the pattern is
		/// passed through WrapWithWildcards before matching.
		/// </summary>
		public bool SlowMarkNext(string searchstring, bool caseSensitive, bool useMatchWholeWord, bool localSearch)
		{
			// Lets the tree scroll the main column when the selection moves to a hit.
			traceTree.AllowAutoScrollMainColumn = true;

			if (!useMatchWholeWord)
				searchstring = WrapWithWildcards(searchstring);
			// Lowering both the pattern and each row text makes the match case-insensitive.
			if (!caseSensitive) searchstring = searchstring.ToLower();

			Row rowCurrent = GetNextRow(traceTree.SelectedRow ?? traceTree.RootRow);

			while (rowCurrent != null)
			{
				// TraceNodes match on their name, argument and return-value group rows on fixed
				// words, and children of those groups on a text built from the grandparent
				// TraceNode's parameter name or return type.
				string rowValue = "";
				TraceNode traceNode = rowCurrent.Item as TraceNode;
				if (traceNode != null) rowValue = traceNode.Name;
				else if (rowCurrent.Item is VirtualTraceEntryArgumentInfo) rowValue = "Argument";
				else if (rowCurrent.Item is VirtualTraceEntryReturnValueInfo) rowValue = "Return Value";
				else if (rowCurrent.ParentRow.Item is VirtualTraceEntryArgumentInfo)
				{
					TraceNode tracenode = rowCurrent.ParentRow.ParentRow.Item as TraceNode;
					if (tracenode != null)
						rowValue = string.Format("Argument of {0}: {1}", SimplifyTypeName(
							tracenode.GetParameterName(rowCurrent.ChildIndex)), rowCurrent.Item);
					else
						rowValue = string.Format("Value: {0}", rowCurrent.Item);
				}
				else if (rowCurrent.ParentRow.Item is VirtualTraceEntryReturnValueInfo)
				{
				    // If the grandparent is not a TraceNode or has no FunctionInfo, rowValue stays
				    // empty and that empty text is matched.
				    TraceNode tracenode = (rowCurrent.ParentRow.ParentRow.Item as TraceNode);

                    if(tracenode != null && tracenode.FunctionInfo != null)
                    {
                        string t = tracenode.FunctionInfo.ReturnValueType;
						t = t != null ? SimplifyTypeName(t) : "<null>";
					    rowValue = (rowCurrent.Item != null) ? string.Format("Return value of {0}: {1}", t, rowCurrent.Item) : t + " <no return value defined>";
				    }
				}
				else if (rowCurrent.Item is string)
					rowValue = (string)rowCurrent.Item;
				else rowValue = rowCurrent.Item.ToString();
				if (!caseSensitive) rowValue = rowValue.ToLower();

				// On a hit both find menu items are enabled and the hit becomes the selected row.
				if (Utility.IsMatch(searchstring, rowValue))
				{
					findNextMenuItem.Enabled = true;
					findPreviousMenuItem.Enabled = true;

					traceTree.SelectedRow = rowCurrent;
					traceTree.Refresh();
					traceTree.Focus();

					return true;
				}
				rowCurrent = GetNextRow(rowCurrent);
			}
			// Without a hit the selection is left unchanged and only the next item is re-enabled.
			findNextMenuItem.Enabled = true;
			traceTree.Refresh();
			traceTree.Focus();
			return false;
		}

		/// <summary>
		/// Pre-order successor: the first child if there is one, otherwise the next sibling of the
		/// row or of its nearest ancestor that has one.
		/// </summary>
		private static Row GetNextRow(Row row)
		{
			if (row.ChildItems.Count > 0) return row.ChildRowByIndex(0);

			return FindNextSibling(row);
		}

		/// <summary>
		/// Climbs ancestors until one has a later sibling; it returns null once the row without a
		/// parent is reached, e.g. for the last leaf of the tree.
		/// </summary>
		private static Row FindNextSibling(Row row)
		{
			int index = row.ChildIndex;
			Row parentRow = row.ParentRow;
			if (parentRow == null) return null;

			index++;
			if (parentRow.ChildItems.Count > index) return parentRow.ChildRowByIndex(index);

			return FindNextSibling(parentRow);
		}

		/// <summary>
		/// Backward search in reverse pre-order; useWildCards works like useMatchWholeWord in
		/// SlowMarkNext, so false wraps the pattern. Without a selection the search starts from the
		/// last leaf, which is itself not tested.
		/// </summary>
		public bool SlowMarkPrevious(string searchstring, bool caseSensitive, bool useWildCards, bool localSearch)
		{
			traceTree.AllowAutoScrollMainColumn = true;

			if (!useWildCards) searchstring = WrapWithWildcards(searchstring);

			if (!caseSensitive) searchstring = searchstring.ToLower();

			Row rowCurrent = traceTree.SelectedRow;
			if (rowCurrent == null)
				rowCurrent = GetLastLeaf(traceTree.RootRow);

			for (Row rowPrev = GetPreviousRow(rowCurrent); rowPrev != null; rowPrev = GetPreviousRow(rowPrev))
			{
				// Rows with a null item are skipped, except children of a return-value group.
				if (rowPrev.Item == null &&
				    (rowPrev.ParentRow == null || !(rowPrev.ParentRow.Item is VirtualTraceEntryReturnValueInfo)))
				{
					// Skipped rows still re-enable the previous item.
					findPreviousMenuItem.Enabled = true;
					continue;
				}

				string rowValue = string.Empty;
				TraceNode traceNode = rowPrev.Item as TraceNode;
				if (traceNode != null) rowValue = traceNode.Name;
				else if (rowPrev.Item is VirtualTraceEntryArgumentInfo) rowValue = "Argument";
				else if (rowPrev.Item is VirtualTraceEntryReturnValueInfo) rowValue = "Return Value";
				else if (rowPrev.ParentRow.Item is VirtualTraceEntryArgumentInfo)
				{
					TraceNode tracenode = rowPrev.ParentRow.ParentRow.Item as TraceNode;
					if (tracenode != null)
						rowValue = string.Format("Argument of {0}: {1}", SimplifyTypeName(tracenode.GetParameterName(rowPrev.ChildIndex)), rowPrev.Item);
					else
						rowValue = string.Format("Value: {0}", rowPrev.Item);
				}
				else if (rowPrev.ParentRow.Item is VirtualTraceEntryReturnValueInfo) 
				{
				    TraceNode tracenode = (rowPrev.ParentRow.ParentRow.Item as TraceNode);
                    if (tracenode != null && tracenode.FunctionInfo != null)
                    {
						string t = tracenode.FunctionInfo.ReturnValueType;
						t = t != null ? SimplifyTypeName(t) : "<null>";
						rowValue = (rowPrev.Item != null) ? string.Format("Return value of {0}: {1}", t, rowPrev.Item) : t + " <no return value defined>";
                    }
				}
				else if (rowPrev.Item is string)
					rowValue = (string)rowPrev.Item;
				else rowValue = rowPrev.Item.ToString();
				if (!caseSensitive) rowValue = rowValue.ToLower();
                               
                if(Utility.IsMatch(searchstring, rowValue))
				{
					findNextMenuItem.Enabled = true;
					findPreviousMenuItem.Enabled = true;

					traceTree.SelectedRow = rowPrev; 
					traceTree.Refresh();
					traceTree.Focus();
					return true;
				}
			}
			findPreviousMenuItem.Enabled = true;
			traceTree.Refresh();
			traceTree.Focus();
			return false;
		}

		/// <summary>
		/// Follows the last child down until a row without children is reached; a childless row is
		/// returned as is.
		/// </summary>
		private static Row GetLastLeaf(Row row)
		{
			if (row.ChildItems.Count <= 0) return row;

			return GetLastLeaf(row.ChildRowByIndex(row.ChildItems.Count - 1));
		}

		/// <summary>
		/// Reverse pre-order predecessor: the parent when the row is a first child, otherwise the
		/// deepest last descendant of the previous sibling, e.g. for child index 2 the search
		/// descends from sibling 1.
		/// </summary>
		private static Row GetPreviousRow(Row row)
		{
			int index = row.ChildIndex;
			Row parentRow = row.ParentRow;
			if (parentRow == null) return null;

			index--;
			if (index < 0) return parentRow;

			return GetDeepestLastRow(parentRow.ChildRowByIndex(index));
		}

		/// <summary>
		/// Follows the last child repeatedly, giving the row that comes last in pre-order within
		/// this subtree.
		/// </summary>
		private static Row GetDeepestLastRow(Row row)
		{
			if (row.ChildItems.Count <= 0) return row;

			return GetDeepestLastRow(row.ChildRowByIndex(row.ChildItems.Count - 1));
		}

		#endregion

		private enum RowCache
		{
			Off = 0,
			On = 1
		}
	}

	#region DataLookupEditorEx
	/// <summary>
	/// Lookup editor whose value is the primary key of the chosen row, not the displayed column.
	/// </summary>
	public class DataLookupEditorEx : DataLookupEditor
	{
		private readonly DataColumn _primaryKeyColumn;

		public DataLookupEditorEx(DataColumn displayColumn, bool allowNullValues):base(displayColumn, allowNullValues)
		{
			// The display column's table must define a primary key; only its first key column is
			// used.
			_primaryKeyColumn = displayColumn.Table.PrimaryKey[0];
		}

		/// <summary>
		/// Any item that is not a DataRowView yields DBNull.Value.
		/// </summary>
		protected override object GetValue(object item)
		{
			DataRowView cellItem = item as DataRowView;
			if(cellItem != null)
				return cellItem[_primaryKeyColumn.ColumnName];

			return DBNull.Value;
		}
	}
	#endregion
}
