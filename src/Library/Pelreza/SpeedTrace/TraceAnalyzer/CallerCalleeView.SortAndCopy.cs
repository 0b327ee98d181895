/*
 * Rebuilds the caller/callee display for the selected entry and records each new selection in a
 * history buffer and its dropdown. Keeps the callee and parent trees sorted alike: a sort change
 * in one tree updates the shared comparers and header image, then pushes the same column and
 * direction to the other tree. Navigation from either tree goes through ShowMethod. Copy commands
 * rebuild cell text through the same GetCellData handlers the trees use for display and join the
 * values with semicolons. Large copies report progress and can be cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.Profiling;
using Pelreza.SpeedTracePro.TraceAnalyzer;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
	{
		private void RefreshView()
		{
			try
			{
				RefreshFilterBranches();
				callerTree.UpdateRows();

				// When nothing is selected, only the filter branches and the caller tree are
				// refreshed.
				var entry = selectedEntry;
				if (entry == null)
				{
					return;
				}

				// Each parent of the selected entry becomes a visible child of a fresh root node.
				// The int values of the parent table are not used here.
				HashtableEx<MethodProfile, int> allParents = entry.AllParents;
				parentRootNode = new CallTreeNode();
				using (Dictionary<MethodProfile, int>.Enumerator enumerator = allParents.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<MethodProfile, int> parentEntry = enumerator.Current;
						var parentNode = new CallTreeNode();
						parentNode.RawData = parentEntry.Key;
						parentNode.Parent = parentRootNode;
						parentNode.IsVisible = true;
					}
				}

				// Either grouping manager may be null. Callee grouping is skipped when the entry
				// has no level data.
				callerGroupingManager?.UpdateGrouping(parentRootNode, false, callTreeButton.Checked, calleeSearchButton.Checked);
				var allLevels = entry._allLevels;
				if (allLevels != null)
				{
					calleeGroupingManager?.UpdateGrouping(allLevels, false, callTreeButton.Checked, calleeSearchButton.Checked);
				}

				parentTree.UpdateRows();
				calleeTree.UpdateRows();

				UpdateTabText();
				UpdateSourceMethod(this.selectedEntry.Node.RawData.MethodId);

				// A set isRebuilding flag skips history recording for exactly one refresh and is
				// then cleared.
				if (isRebuilding)
				{
					isRebuilding = false;
				}
				else
				{
					CallerCalleeEntry callerCalleeEntry = null;
					if (selectedEntry != null)
					{
						callerCalleeEntry = new CallerCalleeEntry(selectedEntry);
					}

					if (callerCalleeEntry == null)
					{
						return;
					}

					string id = callerCalleeEntry.ID.ToString();
					// Drops dropdown items past the last-read buffer position, so a new selection
					// replaces any forward history. For example, with 5 items and IndexLastRead 2,
					// items are removed until 3 remain.
					while (historyButton.DropDownItems.Count > selectedNodesBuffer.IndexLastRead + 1)
					{
						historyButton.DropDownItems.RemoveAt(historyButton.DropDownItems.Count - 1);
					}

					// Removes the oldest items until there is room, so the dropdown stays below
					// MaxBufferSize before the new item is added.
					while (historyButton.DropDownItems.Count >= BufferTraceViewSelectedNodes.MaxBufferSize)
					{
						historyButton.DropDownItems.RemoveAt(0);
					}

					selectedNodesBuffer.WriteToBuffer(callerCalleeEntry);
					// Back becomes available only after WriteToBuffer has moved the read index
					// past the first entry.
					backButton.Enabled = selectedNodesBuffer.IndexLastRead > 0;
					historyButton.Enabled = true;
					collapseAllButton.Enabled = false;
					// Builds a short label from the name. For "Ns.Type.Method(int a)" the split on
					// '(' gives "Ns.Type.Method" and "int a)", the last dot segment is "Method",
					// and the label becomes "Method (int a)". Only the text between the first and
					// second '(' is kept.
					string text = callerCalleeEntry.Name;
					string[] nameAndParameters = text.Split('(');
					string[] nameParts = nameAndParameters[0].Split('.');
					int upperBound = nameParts.GetUpperBound(0);
					text = nameParts[upperBound];
					if (TraceAnalyzerStringsInfo.MODULE_LABEL == callerCalleeEntry.Name)
					{
						text = callerCalleeEntry.Name;
					}

					if (nameAndParameters.GetUpperBound(0) > 0)
					{
						text = text + " (" + nameAndParameters[1];
					}

					// The item text starts with the same id string that keys entriesByName.
					historyButton.DropDownItems.Add(id + TraceAnalyzerStringsInfo.LEFT_PARENTESIS_ID + text);
					entriesByName[id] = callerCalleeEntry;
				}
			}
			catch (Exception e)
			{
				FormMain.HandleException(e);
			}
		}

		private void OnParentRowActivated(object sender, EventArgs e)
		{
			// Activation without a selected row does nothing. The selection is cleared before
			// navigating.
			if (parentTree.SelectedItem == null)
			{
				return;
			}

			var methodNode = GetSelectedMethodProfile();
			parentTree.SelectedItem = null;

			ShowMethod(methodNode.ThreadID, methodNode.MethodId);
		}
		private void OnChildSelectionChanged(object sender, EventArgs e)
		{
			// The selection is cleared at once. Navigation is deferred with BeginInvoke so it runs
			// after this selection-change event has finished, and the node is passed on as the
			// sender.
			var callTreeNode = calleeTree.SelectedItem as CallTreeNode;
			calleeTree.SelectedItem = null;
			if (callTreeNode == null)
			{
				return;
			}

			BeginInvoke(new EventHandler(OnChildMethodInvoked), new object[]
			{
				callTreeNode,
				e
			});
		}

		private void OnChildMethodInvoked(object sender, EventArgs e)
		{
			// Only a CallTreeNode sender with a non-null RawData leads to navigation.
			var callTreeNode = sender as CallTreeNode;
			MethodProfile rawProfile;
			if (!(sender is CallTreeNode))
			{
				rawProfile = null;
			}
			else
			{
				rawProfile = callTreeNode.RawData;
			}

			var methodProfile = rawProfile;
			if (methodProfile == null)
			{
				return;
			}

			calleeTree.SelectedItem = null;
			ShowMethod(methodProfile.ThreadID, methodProfile.MethodId);
		}

		private void OnChildSortColumnChanged(object sender, EventArgs e)
		{
			try
			{
				// With this setting, each column gets a fixed direction whenever the user makes it
				// the sort column, whatever the user chose.
				if (SpeedTraceConfiguration.ProfileFixDataSortDirection && sender != null)
				{
					var sortColumn = calleeTree.SortColumn;
					if (sortColumn == callsColumn2)
					{
						calleeTree.SortColumn.SortDirection = ListSortDirection.Ascending;

					}
					else if (sortColumn == durationColumn2)
					{
						calleeTree.SortColumn.SortDirection = ListSortDirection.Ascending;

					}
					else
					{
						calleeTree.SortColumn.SortDirection = ListSortDirection.Descending;

					}
				}

				// The comparer sorts on a "RawData." property path. Direction 1 means ascending
				// and -1 descending.
				nodeComparer.SortColumn = "RawData." + TrimMethodSignature(calleeTree.SortColumn.Name);
				nodeComparer.SortDirection = ((calleeTree.SortColumn.SortDirection != ListSortDirection.Descending) ? 1 : (-1));
				var attribute = TrimAfterMarker(calleeTree.SortColumn.Caption);
				// The header browser shows an image whose source comes from the sort column's
				// caption.
				childBrowser.DocumentText = BuildHtmlPage(attribute);
				var sortColumnName = TrimMethodSignature(calleeTree.SortColumn.Name);
				calleeTree.UpdateRows();
				// The parent tree is changed only when its column or direction differs, which
				// stops the two handlers from calling each other without end.
				if (SortStateDiffers(parentTree, calleeTree))
				{
					ApplyParentSort(sortColumnName, calleeTree.SortColumn.SortDirection);
				}

			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// The attribute is placed verbatim in the img src, and the image is drawn 10 pixels high.
		/// </summary>
		private static string BuildHtmlPage(string attribute)
		{
			return "<html><body><font color=\"#fc1f6e7D\"><img src=\"" + attribute + "\"  height=\"10\"> </font></body></html>";
		}

		private void OnParentSortColumnChanged(object sender, EventArgs e)
		{
			try
			{
				if (SpeedTraceConfiguration.ProfileFixDataSortDirection && sender != null)
				{
					var sortColumn = parentTree.SortColumn;
					if (sortColumn == methodNameColumn)
					{

						parentTree.SortColumn.SortDirection = ListSortDirection.Ascending;

					}
					else if (sortColumn == durationColumn2)
					{

						parentTree.SortColumn.SortDirection = ListSortDirection.Ascending;

					}
					else
					{

						parentTree.SortColumn.SortDirection = ListSortDirection.Descending;

					}
				}

				// Both comparers take the parent tree's column: profileComparer by plain name,
				// nodeComparer through RawData.
				profileComparer.SortColumn = TrimMethodSignature(parentTree.SortColumn.Name);
				profileComparer.SortDirection = ((parentTree.SortColumn.SortDirection != ListSortDirection.Descending) ? 1 : (-1));
				nodeComparer.SortColumn = "RawData." + TrimMethodSignature(parentTree.SortColumn.Name);
				nodeComparer.SortDirection = ((parentTree.SortColumn.SortDirection != ListSortDirection.Descending) ? 1 : (-1));
				var attribute = TrimAfterMarker(parentTree.SortColumn.Caption);
				parentBrowser.DocumentText = BuildHtmlPage(attribute);
				var sortColumnName = TrimMethodSignature(parentTree.SortColumn.Name);
				parentTree.UpdateRows();
				if (SortStateDiffers(calleeTree, parentTree))
				{
					ApplyChildSort(sortColumnName, parentTree.SortColumn.SortDirection);
				}

			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}


		/// <summary>
		/// Returns true when exactly one tree has a sort column or the directions differ. Otherwise
		/// it compares the trimmed column names, so two trees both sorted ascending on "Calls" give
		/// false.
		/// </summary>
		private static bool SortStateDiffers(VirtualTreeEx treeOld, VirtualTreeEx treeNew)
		{
			var oldDirection = treeOld.SortColumn?.SortDirection;
			var newDirection = treeNew.SortColumn?.SortDirection;
			if (!(oldDirection.GetValueOrDefault() == newDirection.GetValueOrDefault() & (oldDirection != null) == (newDirection != null)))
			{
				return true;
			}

			var oldSortColumn = TrimMethodSignature(treeOld.SortColumn.Name);
			var newSortColumn = TrimMethodSignature(treeNew.SortColumn.Name);
			return oldSortColumn != newSortColumn;
		}

		/// <summary>
		/// The handler is detached while the column is set, so that change does not start a sort
		/// back to the parent tree. Errors while setting are ignored.
		/// </summary>
		private void ApplyChildSort(string columnName, ListSortDirection direction)
		{
			calleeTree.SortColumnChanged -= OnChildSortColumnChanged;
			try
			{
				SetSortColumnByName(calleeTree, columnName);
				calleeTree.SortColumn.SortDirection = direction;
			}
			catch
			{
			}

			calleeTree.SortColumnChanged += OnChildSortColumnChanged;
			// A null sender skips the fixed-direction override, so the pushed direction stays. The
			// call still refreshes the comparers and header, and its own SortStateDiffers check
			// then finds the trees alike.
			OnChildSortColumnChanged(null, null);
			calleeTree.UpdateRows();
		}

		/// <summary>
		/// Mirrors ApplyChildSort for the parent tree, with the same detach-and-reattach order.
		/// </summary>
		private void ApplyParentSort(string columnName, ListSortDirection direction)
		{
			parentTree.SortColumnChanged -= OnParentSortColumnChanged;
			try
			{
				SetSortColumnByName(parentTree, columnName);
				parentTree.SortColumn.SortDirection = direction;
			}
			catch
			{
			}

			parentTree.SortColumnChanged += OnParentSortColumnChanged;
			OnParentSortColumnChanged(null, null);
			parentTree.UpdateRows();
		}

		/// <summary>
		/// Column names are compared after TrimMethodSignature, and the last matching column wins.
		/// With no match, the tree's sort column stays as it was.
		/// </summary>
		private static void SetSortColumnByName(VirtualTree tree, string name)
		{
			Column column = null;
			var enumerator = tree.Columns.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var candidate = (Column)enumerator.Current;
				if (TrimMethodSignature(candidate.Name) == TrimMethodSignature(name))
				{
					column = candidate;
				}
			}

			if (!ReferenceEquals(column, null))
			{
				tree.SortColumn = column;
			}
		}

		private void UpdateSourceMethod(object methodId)
		{
			// Runs only once the control has been created. Invoke runs SetSourceMethod on the UI
			// thread and waits for it to finish.
			if (base.Created)
			{
				var obj = Invoke(new UpdateSourceDelegate(SetSourceMethod), new object[]
				{
					this,
					methodId
				});
			}
		}

		/// <summary>
		/// Looks up the method's info in the global method table and shows it in the main form's
		/// source view. Any failure goes to HandleException.
		/// </summary>
		private static void SetSourceMethod(object sender, uint methodIdCurrentSelected)
		{
			try
			{
				FormMainInstance.FormMain.SourceView.Method = TraceProfilersInfo.InfoMain.MethodTable.GetInfo(methodIdCurrentSelected);
			}
			catch (Exception e)
			{
				FormMain.HandleException(e);
			}
		}

		private void OnReloadRequested(object sender, EventArgs e)
		{
			// Reload repeats the call-stack display for the current selection, with no sender or
			// event data.
			ShowCallstackForSelection(null, null);
		}

		private void OnShowFunctionViewClicked(object sender, EventArgs e)
		{
			var methodProfile = GetSelectedMethodProfile();
			if (methodProfile != null)
			{
				MainClass.FormMain.ShowFunctionView(methodProfile.MethodId);
			}

		}

		private void OnCopyMethodNameClicked(object sender, EventArgs e)
		{
			try
			{
				var methodProfile = GetSelectedMethodProfile();
				if (methodProfile != null)
				{
					Clipboard.SetText(TraceProfilersInfo.InfoMain.MethodTable.GetName(methodProfile.MethodId));
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		private void OnShowSourceClicked(object sender, EventArgs e)
		{
			var methodProfile = GetSelectedMethodProfile();
			if (methodProfile != null)
			{
				UpdateSourceMethod(methodProfile.MethodId);
			}

		}

		private void RememberContextSender(object sender, EventArgs e)
		{
			// Stores the tree that raised the event. The copy commands read this field to know
			// which tree to export.
			lastFocusedTree = sender;
		}

		private void OnCopyTreeRowsClicked(object sender, EventArgs e)
		{
			CopyTreeRows(sender, e);
		}

		private void CopyTreeRows(object sender, EventArgs e)
		{
			// Does nothing unless the remembered sender is a VirtualTree.
			var treeView = lastFocusedTree as VirtualTree;
			if (treeView == null)
			{
				return;
			}

			// The two path columns are left out of the copied text.
			var list = new List<Column>
			{
				callerPathColumn,
				calleePathColumn
			};
			CopySelectedRowsAsTextToClipboard(treeView, list);
		}

		private void OnCopyTreeRowsAsHtmlClicked(object sender, EventArgs e)
		{
			CopyTreeRowsAsHtml(sender, e);
		}

		private void CopyTreeRowsAsHtml(object sender, EventArgs e)
		{
			var treeView = lastFocusedTree as VirtualTree;
			if (treeView == null)
			{
				return;
			}

			var list = new List<Column>
			{
				callerPathColumn,
				calleePathColumn
			};
			CopySelectedRowsToClipboard(treeView, list);
		}

		private void CopySelectedRowsAsTextToClipboard(VirtualTree treeView, List<Column> listColumns)
		{
			try
			{
				// A single selected row is copied in a vertical Caption;value layout instead of a
				// table.
				if (treeView.SelectedRows.Count == 1)
				{
					CopySingleRowToClipboard(treeView.SelectedRow);
					return;
				}

				// The header lists active, non-excluded captions, each followed by a separator.
				// The last column in the collection is never written to the header.
				var text = "";
				var columnIndex = 0;
				while (columnIndex < treeView.Columns.Count)
				{
					var column = treeView.Columns[columnIndex];
					if (column.Active && !listColumns.Contains(column) && columnIndex < treeView.Columns.Count - 1)
					{
						text += column.Caption;
						text += TraceAnalyzerStringsInfo.SEMICOLON;
					}

					columnIndex++;
				}

				text += Environment.NewLine;
				var rowIndex = 0;
				while (rowIndex < treeView.SelectedRows.Count)
				{
					var item = treeView.SelectedRows[rowIndex];
					for (var i = 0; i < treeView.Columns.Count; i++)
					{
						var cellColumn = treeView.Columns[i];
						if (cellColumn.Active && !listColumns.Contains(cellColumn))
						{
							// Error is preset to NOT_AVAILABLE before the tree's own cell handler
							// fills in the value. A tree other than these three gets only that
							// preset.
							var cellData = new CellData(cellColumn);
							cellData.Error = TraceAnalyzerStringsInfo.NOT_AVAILABLE;
							if (ReferenceEquals(treeView, calleeTree))
							{
								OnCalleeTreeGetCellData(this, new GetCellDataEventArgs(item, cellColumn, cellData));
							}
							else if (ReferenceEquals(treeView, parentTree))
							{
								OnParentTreeGetCellData(this, new GetCellDataEventArgs(item, cellColumn, cellData));
							}
							else if (ReferenceEquals(treeView, callerTree))
							{
								OnCallerTreeGetCellData(this, new GetCellDataEventArgs(item, cellColumn, cellData));
							}

							var value = cellData.Value;
							// A null value leaves an empty cell, but the separator is still added,
							// so columns stay aligned.
							if (value != null)
							{
								text += string.Format(cellData.Format, value);
							}

							if (i < treeView.Columns.Count - 1)
							{
								text += TraceAnalyzerStringsInfo.SEMICOLON;
							}
						}
					}

					if (rowIndex < treeView.SelectedRows.Count - 1)
					{
						text += Environment.NewLine;
					}

					var count = treeView.SelectedRows.Count;
					// Progress is reported about every hundredth row, and only when more than 10
					// rows are copied. With 250 rows the step is 2, so reports come at rows 0, 2
					// and 4. With 50 rows every row reports.
					var progressStep = Math.Max(1, count / 100);
					if (rowIndex % progressStep == 0 && count > 10)
					{
						if (progressCallback != null)
						{
							var progressInfo = new ProgressInfo();
							progressInfo.Progress = (double)rowIndex / (double)count;
							progressInfo.Text = string.Format("Copying data to clipboard.\nProcessing row {0} of {1}.", rowIndex, count);
							progressCallback(this, progressInfo);
						}

						// Cancellation is checked only at these progress points. Breaking out
						// still copies the text built so far.
						if (wasCanceled != null && wasCanceled(this))
						{
							break;
						}
					}

					rowIndex++;
				}

				if (text.Length > 0)
				{
					Clipboard.SetText(text);
				}
			}
			catch (Exception e)
			{
				FormMain.HandleException(e);
			}
			finally
			{
				// Completion is always signalled, even after an error or a cancel, so the progress
				// display can close.
				progressCallback?.Invoke(this, ProgressInfo.Complete);
			}
		}

		/// <summary>
		/// Writes one line per active column as caption, separator and formatted value. A column
		/// whose value is null adds no text but still gets a line break, unless it is the last
		/// column.
		/// </summary>
		private void CopySingleRowToClipboard(Row row)
		{
			var text = "";
			var tree = row.Tree;
			var columnIndex = 0;
			while (true)
			{
				if (columnIndex >= tree.Columns.Count)
				{
					if (text.Length > 0)
					{
						Clipboard.SetText(text);
					}

					break;
				}

				var column = tree.Columns[columnIndex];
				if (column.Active)
				{
					var cellData = new CellData(column);
					cellData.Error = TraceAnalyzerStringsInfo.NOT_AVAILABLE;
					if (ReferenceEquals(tree, calleeTree))
					{
						OnCalleeTreeGetCellData(this, new GetCellDataEventArgs(row, column, cellData));
					}
					else if (ReferenceEquals(tree, parentTree))
					{
						OnParentTreeGetCellData(this, new GetCellDataEventArgs(row, column, cellData));
					}
					else if (ReferenceEquals(tree, callerTree))
					{
						// For the caller tree's editor column, the text is the selected method's
						// name from the method table instead of the cell handler's value.
						if (ReferenceEquals(column, editorColumn))
						{
							var methodProfile = GetSelectedMethodProfile();
							cellData.Value = TraceProfilersInfo.InfoMain.MethodTable.GetName(methodProfile.MethodId);
						}
						else
						{
							OnCallerTreeGetCellData(this, new GetCellDataEventArgs(row, column, cellData));
						}
					}

					if (cellData.Value != null)
					{
						text += column.Caption;
						text += TraceAnalyzerStringsInfo.SEMICOLON;
						text += string.Format(cellData.Format, cellData.Value);
					}

					if (columnIndex < tree.Columns.Count - 1)
					{
						text += Environment.NewLine;
					}
				}

				columnIndex++;
			}
		}
	}
}
