/*
 * Supplies the text, styles and icons for each cell of a virtual tree of trace nodes, and handles
 * the copy and bookmark commands for selected rows. The tree calls HandleGetCellData for each cell
 * it shows. That method first handles argument and return-value detail rows, then picks a row
 * style for TraceNode rows and fills the value by column. Method-name cells pass through
 * ApplyFilterStyle, which clears or applies the node's filter-rule colors. The bookmark handlers
 * keep the shared bookmarks list in step with each node's IsBookMarked flag and push the list to
 * the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceAnalyzer;

using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class TraceView : WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ISearchCaller
	{
		#region VirtualTree Events

		private void HandlePaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		private void InitializeTraceView()
		{

		}

		/// <summary>
		/// Fills e.CellData for one row and column; nothing is returned, so any cell no branch
		/// touches keeps the tree's default value and style.
		/// </summary>
		private void HandleGetCellData(object sender, GetCellDataEventArgs e)
		{
			try
			{
				// Detail rows exist only under the function column while the panel button is
				// checked: a header row sits under the TraceNode, and its value rows sit under the
				// header.
				if (e.Column.Name == c_sFunction && showPanelButton.Checked)
				{
					if (e.Row.Item is VirtualTraceEntryArgumentInfo)
					{
						e.CellData.Value = "Arguments: ";
						// Rows whose level is below traceTree.MinLevel take the child-row styles
						// and all others the summary-row styles; the same split repeats in each
						// detail branch.
						if (e.Row.Level < traceTree.MinLevel)
						{
							e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
						}
						else
						{
							e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
						}
						// Returning here keeps the TraceNode code below from running, because a
						// header row's item is not a TraceNode.
						return;
					}
					else if (e.Row.Item is VirtualTraceEntryReturnValueInfo)
					{
						e.CellData.Value = "Return value: ";
						if (e.Row.Level < traceTree.MinLevel)
						{
							e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
						}
						else
						{
							e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
						}
						return;
					}

					else if (e.Row.ParentRow.Item is VirtualTraceEntryArgumentInfo)
					{
						TraceNode oNode = e.Row.ParentRow.ParentRow.Item as TraceNode;
						// For example, a parameter whose simplified name is "x" and a row item of
						// 5 show as "x = 5"; without a TraceNode only the item text is shown.
						e.CellData.Value = oNode != null ? string.Format("{0} = {1}", SimplifyTypeName(oNode.GetParameterName(e.Row.ChildIndex)), e.Row.Item) : string.Format("{0}", e.Row.Item);
						if (e.Row.Level < traceTree.MinLevel)
						{
							e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
						}
						else
						{
							e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
						}
						return;

					}
					else if (e.Row.ParentRow.Item is VirtualTraceEntryReturnValueInfo)
					{
						TraceNode oNode = e.Row.ParentRow.ParentRow.Item as TraceNode;
						// Without a node or its FunctionInfo the value stays unset, but the row
						// style below is still applied.
						if (oNode?.FunctionInfo != null)
						{
							string sReturnValueType = oNode.FunctionInfo.ReturnValueType;
							if (sReturnValueType == null)
							{
								sReturnValueType = "<null>";
							}
							else
							{
								sReturnValueType = SimplifyTypeName(sReturnValueType);
							}
							// A null type string shows as "<null>", so the cell reads "<null> =
							// 5"; a null item shows as "<type> = null".
							e.CellData.Value = e.Row.Item != null ? string.Format("{0} = {1}", sReturnValueType, e.Row.Item) : sReturnValueType + " = null";
						}

						if (e.Row.Level < traceTree.MinLevel)
						{
							e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
						}
						else
						{
							e.CellData.EvenStyle = summaryRowBinding.CellBindings[e.Column].EvenStyle;
							e.CellData.OddStyle = summaryRowBinding.CellBindings[e.Column].OddStyle;
						}
						return;
					}
				}
				// Every case from here on needs a TraceNode; rows holding any other item get no
				// data.
				TraceNode oTraceNode = e.Row.Item as TraceNode;
				if (oTraceNode == null)
					return;

				// Bookmarked rows use nodeRowBinding's style for this column, or a copy of its row
				// style when the column has no cell binding; that copy keeps the index column's
				// own horizontal alignment.
				if (oTraceNode.IsBookMarked) 				{
					CellBinding oCellBinding = nodeRowBinding.CellBindings[e.Column];
					Style oStyle;
					if (object.ReferenceEquals(oCellBinding, null))
					{
						oStyle = new Style(nodeRowBinding.Style);
						if (object.ReferenceEquals(e.Column, this.indexColumn))
						{
							oStyle.HorzAlignment = this.indexColumn.CellStyle.HorzAlignment;
						}
					}
					else
					{
						oStyle = oCellBinding.Style;
					}
					e.CellData.EvenStyle = oStyle;
					e.CellData.OddStyle = oStyle;
				}
				else if (oTraceNode.IsWeakVisible)
				{
					// Weak-visible nodes get the child style only while a filter is active; with
					// no active filter, the flag is cleared as soon as the cell is requested.
					if (this.rootNode.Filter.ActiveCount > 0)
					{

						e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
						e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
					}
					else
					{
						oTraceNode.IsWeakVisible = false;
					}
				}
				// Both branches give the child style below MinLevel and override the styles set
				// above. With the help button checked the row's level is tested, otherwise the
				// node's level.
				if (helpButton.Checked)
				{
					if (e.Row.Level < traceTree.MinLevel)
					{
						e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
						e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
					}
				}
				else if (oTraceNode.Level < traceTree.MinLevel)
				{
					e.CellData.EvenStyle = childRowBinding.CellBindings[e.Column].EvenStyle;
					e.CellData.OddStyle = childRowBinding.CellBindings[e.Column].OddStyle;
				}
				// Thread
				if (!object.ReferenceEquals(e.Column.DataField, null))
				{
					// A column with a DataField is treated as a per-thread column. A non-numeric
					// DataField makes UInt32.Parse throw, which reaches the catch below. Cells
					// belonging to other threads stay blank.
					UInt32 nThreadID = UInt32.Parse(e.Column.DataField); // erkennung einer Thread-Spalte
					if (oTraceNode.RawData.ThreadID != nThreadID)
						return;
					
					string sMethodName = TraceProfilersInfo.InfoMain.MethodTable.GetName(oTraceNode.RawData.MethodID, FormMain.ShowNamespaces, FormMain.ShowSignatures);
					
					// The indent is four spaces per level above 1: level 1 gets none, level 3 gets
					// eight, and level 0 is clamped to none.
					int level = Convert.ToInt32(oTraceNode.Level - 1);
					if (level < 0)
						level = 0;

					sMethodName = sMethodName.Insert(0, new string(' ', level * 4));

					e.CellData.Value = sMethodName;
					
					this.ApplyFilterStyle(e, oTraceNode);
				}
				// Methodenname
				 if (e.Column.Name == c_sFunction)
				{
					string sMethodName = TraceProfilersInfo.InfoMain.MethodTable.GetName(oTraceNode.RawData.MethodID, FormMain.ShowNamespaces, FormMain.ShowSignatures);

					if (!helpButton.Checked)
					{
						int level = Convert.ToInt32(oTraceNode.Level - 1);
						if (level < 0)
							level = 0;

						sMethodName = sMethodName.Insert(0, new string(' ', level * 4));
					}

					e.CellData.Value = sMethodName;

					this.ApplyFilterStyle(e, oTraceNode);
				}
				else if (object.ReferenceEquals(e.Column, this.indexColumn))
				{
					e.CellData.Value = oTraceNode.UserComment;
					// A new TextBox editor is assigned each time an index cell is requested, which
					// lets the user edit the comment in place.
					this.indexColumn.CellEditor = new CellEditor(new TextBox());
				}
				else if (object.ReferenceEquals(e.Column, this.callCountColumn))
				{
					// Argument text appears only when argument access is enabled on the first
					// target process of the first target computer; a null AccessArguments counts
					// as disabled.
					if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessArguments?.Enabled == true)
					{
						e.CellData.Value = oTraceNode.FunctionArgumentsAsText;
					}
				}
				else if (object.ReferenceEquals(e.Column, this.averageColumn))
				{
					if (MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters.AccessReturnValue?.Enabled == true)
					{
						e.CellData.Value = oTraceNode.FunctionResultAsText;
					}
				}
				else if (e.Column.Name == c_sProperties)
				{
					e.CellData.ShowText = false;
					if (oTraceNode.IsBookMarked)
					{
						e.CellData.DrawPreviewBorder = false;
						e.CellData.ShowPreview = true;
						e.CellData.Value = ourBookMarkerImage;
					}
					else
					{
						
						e.CellData.ShowPreview = false;
						e.CellData.Value = null;

						// The icon shows which neighbours are hidden. Both hidden gives the
						// previous-next image, only the previous hidden gives the previous image,
						// and only the next hidden gives the next image. The previous node is
						// tested with SafeIsVisible, the next with IsVisible.
						if(oTraceNode.PrevNode != null && false == oTraceNode.PrevNode.SafeIsVisible)
						{
						
						if (oTraceNode.NextNode != null && false == oTraceNode.NextNode.IsVisible)
						{
							e.CellData.ShowPreview = true;
							e.CellData.DrawPreviewBorder = false;
							e.CellData.Value = ourFilterPrevNextImage;
							e.CellData.ToolTip = Resource.Str0061;
						}
						else 
						{
							e.CellData.ShowPreview = true;
							e.CellData.DrawPreviewBorder = false;
							e.CellData.Value = ourFilterPrevImage;
							e.CellData.ToolTip = Resource.Str0062;
						}
						}
						else if (oTraceNode.NextNode != null)
						{
							
							if (false == oTraceNode.NextNode.IsVisible )
							{
								e.CellData.ShowPreview = true;
								e.CellData.DrawPreviewBorder = false;
								e.CellData.Value = ourFilterNextImage;
								e.CellData.ToolTip = Resource.Str0063;
							}
						}
					}

					if (false == string.IsNullOrEmpty(oTraceNode.UserComment))
					{
						e.CellData.ShowPreview = true;
						e.CellData.DrawPreviewBorder = false;
						e.CellData.Value = ourCommentImage;
						e.CellData.ToolTip = oTraceNode.UserComment;
					}
					// Odd-numbered sections get a dark gray background on both even and odd rows.
					// A new Style is built from the child binding's style and only that new object
					// is colored.
					if (oTraceNode.IsSectionOddNumber)
					{
						e.CellData.OddStyle = new Style(childRowBinding.CellBindings[e.Column].Style);
						e.CellData.OddStyle.BackColor = Color.DarkGray;
						e.CellData.EvenStyle = e.CellData.OddStyle;
					}
				}
				else if (e.Column.Name == c_sColumnAbsStartTime)
				{
					e.CellData.Value = oTraceNode.AbsoluteStartTime;
					e.CellData.Format = "dd.MM.yyyy HH:mm:ss,fff";
					
					
				}else if (e.Column.Name == c_sColumnAbsEndTime)
				{
					// An end time of DateTime.MaxValue means no end was recorded, and the cell
					// stays empty.
					if(oTraceNode.AbsoluteEndTime < DateTime.MaxValue)
					{
					
						e.CellData.Value = oTraceNode.AbsoluteEndTime;
						e.CellData.Format = "dd.MM.yyyy HH:mm:ss,fff";
					}
				}
				else if (e.Column.Name == c_sColumnRelStartTime)
				{
					
					// Relative times count from the selected node's start, or from zero when
					// nothing is selected. For example, with a selected start of 1000 and a node
					// start of 400, the cell shows "-" followed by the time for 600 ticks, so
					// GetTimeString always receives a non-negative count.
					Int64 ticks0 = 0;
					if(!object.ReferenceEquals(selectedNode,null))
					{
						ticks0 = selectedNode.RawData.RelativeStartTimeStamp;
					}
					
					Int64 ticks = 0;
					
					if(oTraceNode.RawData.RelativeStartTimeStamp >= ticks0)
					{
						ticks =  oTraceNode.RawData.RelativeStartTimeStamp- ticks0;

						e.CellData.Value = TraceData.GetTimeString(ticks,tictsPerSecond);
					}
					else 
					{
						ticks =  ticks0 - oTraceNode.RawData.RelativeStartTimeStamp;

						e.CellData.Value = "-" + TraceData.GetTimeString(ticks,tictsPerSecond);
					}
					
				}
				else if (e.Column.Name == c_sColumnRelEndTime)
				{
					Int64 ticks0 = 0;
					Int64 ticks = 0;
					
					if(!object.ReferenceEquals(selectedNode,null))
					{
						ticks0 = selectedNode.RawData.RelativeStartTimeStamp;
					} 

					// A node without an end time leaves the cell empty. The end is still measured
					// against the selected node's start, not its end.
					if(oTraceNode.HasEndTime)
					{
						if(oTraceNode.RawData.RelativeEndTimeStamp >=ticks0)
						{
							ticks =  oTraceNode.RawData.RelativeEndTimeStamp- ticks0;

							e.CellData.Value = TraceData.GetTimeString(ticks,tictsPerSecond);
						}
						else 
						{
							ticks =  ticks0 - oTraceNode.RawData.RelativeEndTimeStamp;

							e.CellData.Value = "-" + TraceData.GetTimeString(ticks,tictsPerSecond);
						}
					}
				}
				else if (e.Column.Name == c_sStartID)
				{
					e.CellData.Value = oTraceNode.IDStart;
					// The custom format pads to nine digits with group separators, so 1234 shows
					// as 000,001,234 when the culture's separator is a comma.
					e.CellData.Format = "000,000,000";
				}
				else if(e.Column.Name == "vtcSignaturIdStart")
				{
					e.CellData.Value = oTraceNode.IDStart;
					e.CellData.Format = "000,000,000";
				}
				else if(e.Column.Name == "vtcSignatureIdEnd")
				{
					// An end ID of zero counts as absent and leaves the cell blank.
					if(oTraceNode.IDEnd != 0)
					{
						e.CellData.Value = oTraceNode.IDEnd;
						e.CellData.Format = "000,000,000";						
					}
				}
				else if(e.Column.Name == "vtcCallsInBranch")
				{
					e.CellData.Value = oTraceNode.CallsInBranch;
					e.CellData.Format = "000,000,000";
				}
                else if (e.Column.Name == "vtcMarksInBranch")
                {
                    e.CellData.Value = oTraceNode.BookMarksInBranch;
                    e.CellData.Format = "000,000,000";
                }
                else if (e.Column.Name == c_sDuration)
				{
					bool ou = false;
					// GetTotal reports a flag through ou, and that flag is then cleared for
					// unknown, incomplete nodes. The root style applies unless the node is
					// bookmarked or the flag stays set.
					string sTime = 	FormMain.GetTimeSpanValueByTicks(oTraceNode.GetTotal(ref ou), 
																	tictsPerSecond,  timeUnitScale);
					e.CellData.Value = sTime;
					ou = ou && !oTraceNode.IsUnknownAndIncomplete;
					if (oTraceNode.IsBookMarked == false && ou == false)
					{
						e.CellData.EvenStyle = rootRowBinding.CellBindings[e.Column].EvenStyle;
						e.CellData.OddStyle = rootRowBinding.CellBindings[e.Column].OddStyle;
					}
				}
				else if (e.Column.Name == c_sCPUTime)
				{
					var cputicks = oTraceNode.CPUTime;
					// A CPU time of zero or less leaves the text blank. The root style is still
					// applied to rows that are not bookmarked, provided the column has a root cell
					// binding.
					if (cputicks > 0)
					{
						var tps = tictsPerSecond;
						string sTime = FormMain.GetTimeSpanValueByTicks(cputicks, tps, timeUnitScale);
						e.CellData.Value = sTime;
					}

					if (!oTraceNode.IsBookMarked)
					{
						var rt = rootRowBinding.CellBindings[e.Column];
						if (!object.ReferenceEquals(rt, null))
						{
							e.CellData.EvenStyle = rt.EvenStyle;
							e.CellData.OddStyle = rt.OddStyle;
						}
					}
				}
				else if (e.Column.Name == c_sSelfTime)
				{
				}
				else if (e.Column.Name == c_sColumnThreadID)
				{
					e.CellData.Value = oTraceNode.RawData.ThreadID;
				}
				else if (e.Column.Name == c_sColumnModule)
				{
					if(!object.ReferenceEquals(oTraceNode.FunctionInfo,null))
					{
						e.CellData.Value = oTraceNode.FunctionInfo.Module;
					}
				}
				else if (e.Column.Name == c_sColumnUniqueTime)
				{
					bool ou = false;
					// Shows the node's gap ticks with the same tick rate and unit scale as the
					// duration column.
					string sTime = FormMain.GetTimeSpanValueByTicks(oTraceNode.GetGap(ref ou),
																	tictsPerSecond, timeUnitScale);
					e.CellData.Value = sTime;
				}
				else if (e.Column.Name == c_sAccumulatedCPUTime)
				{
					var cputicks = oTraceNode.AccumulatedCPUTime;
					if (cputicks > 0)
					{
						var tps = tictsPerSecond;
						string sTime = FormMain.GetTimeSpanValueByTicks(cputicks, tps, timeUnitScale);
						e.CellData.Value = sTime;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception is reported, and the cell keeps whatever was set before it was
				// thrown.
				FormMain.HandleException(ex);
			}

		}

		/// <summary>
		/// With no active filter or an empty filter list, the node's rule and weak flag are reset
		/// and rich-format text is applied. Otherwise a nonzero Rule is 1-based: Rule 3 reads
		/// GetActiveItem(2).
		/// </summary>
		void ApplyFilterStyle(GetCellDataEventArgs a_oCellData, TraceNode a_oNode)
		{
			if (this.rootNode.Filter.ActiveCount == 0)
			{
				a_oNode.IsWeakVisible = false;
				a_oNode.Rule = 0;
			
				FormMain.SetRichFormatText(a_oCellData, a_oNode);
			}
			// #22052: Nothing to do, also disable weak visibility.
			if (this.filterControl.ItemList.Count == 0)
			{
				a_oNode.IsWeakVisible = false;
				a_oNode.Rule = 0;

				FormMain.SetRichFormatText(a_oCellData, a_oNode);
			}
			if (a_oNode.Rule != 0)
			{
				FilterEntry ofe = this.rootNode.Filter.GetActiveItem(a_oNode.Rule - 1);
				if (!object.ReferenceEquals(ofe, null))
				{
					Color cfg = ColorTranslator.FromHtml(ofe.ColorDisplay);
					Color cfgbg = ColorTranslator.FromHtml(ofe.BackgroundColorDisplay);
					// Both styles are copied before recoloring, so the shared bindings they came
					// from keep their colors.
					a_oCellData.CellData.OddStyle = new Style(a_oCellData.CellData.OddStyle);
					a_oCellData.CellData.EvenStyle = new Style(a_oCellData.CellData.EvenStyle);
					a_oCellData.CellData.OddStyle.ForeColor = cfg;
					a_oCellData.CellData.EvenStyle.ForeColor = cfg;
					// The background color from the HTML string is applied only when fully opaque
					// (alpha 255); otherwise the copied background stays.
					if (cfgbg.A == 255)
					{
						a_oCellData.CellData.OddStyle.BackColor = cfgbg;
						a_oCellData.CellData.EvenStyle.BackColor = cfgbg;
					}
				}
				else
				{
					// A rule with no matching active entry falls back to rich-format text.
					FormMain.SetRichFormatText(a_oCellData, a_oNode);
				}
			}

		}


		private static string SimplifyTypeName(string typeName)
		{
			// Delegates to SyntaxConvert.ReplaceTypes with its flag set to true.
			return SyntaxConvert.ReplaceTypes(typeName, true);
		}

		#endregion
		
		#region Anzeige-Optionen

		/// <summary>
		/// Writes one line per selected TraceNode, indented two spaces per level. A blank line
		/// comes before any node whose Parent is not the previously listed node. For example, a
		/// parent followed by its child stay together, while two siblings are separated.
		/// </summary>
		private void CopySelectedNodes(object sender, System.EventArgs e)
		{
			try
			{
				string sText = null;
				TraceNode treenode = null;
				foreach (Object selectedNode in this.traceTree.SelectedItems)
				{
					TraceNode oTraceNode = selectedNode as TraceNode;
					if (oTraceNode == null)
						continue;
					if (oTraceNode.Parent != treenode)
					{
						sText += "\n";
					}

					string spaces = new string(' ', 2 * oTraceNode.Level);
					sText += spaces + oTraceNode.Name + "\n";
					treenode = oTraceNode;
				}

				// The clipboard is written only when something is selected and at least one
				// TraceNode produced text.
				if (this.traceTree.SelectedItem != null)
				{
					if (sText != null)
						Clipboard.SetText(sText);
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
			
		}

		private void CopySelectedFullName(object sender, System.EventArgs e)
		{
			try
			{
				// Only a TraceNode selection is copied; any other item is ignored.
				if (this.traceTree.SelectedItem is TraceNode oTraceNode)
				{
					Clipboard.SetText(oTraceNode.FullName);
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		private void CopySelectedName(object sender, System.EventArgs e)
		{
			try
			{
				if (this.traceTree.SelectedItem is TraceNode oTraceNode)
				{
					Clipboard.SetText(oTraceNode.Name);
				}
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
		}

		/// <summary>
		/// Marks each selected node and adds it to bookmarks once, sorts the list with
		/// bookmarkComparer and redraws the rows. The second block then sends a de-duplicated
		/// ArrayList to the main form.
		/// </summary>
		private void BookmarkSelected(object sender, System.EventArgs e)
		{
			try
			{
				foreach (Object selItem in this.traceTree.SelectedItems)
				{
					if (selItem is TraceNode oNode)
					{
						oNode.IsBookMarked = true;
						if (!this.bookmarks.Contains(oNode))
							this.bookmarks.Add(oNode);
					}
				}

				this.bookmarks.Sort(bookmarkComparer);
				this.traceTree.UpdateRows();
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
			// Fenster öffnen für Bookmarks ...
			try
			{
				// With no bookmarks this returns before the button states below are updated.
				if (this.bookmarks.Count <= 0)
					return;

				ArrayList aBookmarks = new ArrayList();

				for (int i = 0; i < this.bookmarks.Count; i++)
				{
					TraceNode oNode = this.bookmarks[i];
					if (!aBookmarks.Contains(oNode))
					{
						aBookmarks.Add(oNode);
					}
				}

				MainClass.FormMain.ShowBookmarksTrace(aBookmarks);
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
			// The clear, export and forward buttons are enabled exactly when bookmarks remain.
			if (this.bookmarks.Count == 0)
			{
				this.clearBookmarksButton.Enabled = false;
				this.exportButton.Enabled = false;
				this.navigateForwardButton.Enabled = false;
				return;
			}
			this.clearBookmarksButton.Enabled = true;
			this.exportButton.Enabled = true;
			this.navigateForwardButton.Enabled = true;
		}

		/// <summary>
		/// Clears the flag on each selected node and removes it from bookmarks. Then it publishes
		/// the list, even when empty, so the main form sees the removal.
		/// </summary>
		private void UnbookmarkSelected(object sender, System.EventArgs e)
		{
			try
			{
				// Returning early on an empty list also leaves the button states unchanged.
				if (this.bookmarks.Count == 0)
				{
					return;
				}

				foreach (Object selItem in this.traceTree.SelectedItems)
				{
					if (selItem is TraceNode oNode)
					{
						oNode.IsBookMarked = false;
						bool bRemoved = this.bookmarks.Remove(oNode);
					}
				}
				this.traceTree.UpdateRows();
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
			// Fenster öffnen für Bookmarks ...
			try
			{
				ArrayList aBookmarks = new ArrayList();

				for (int i = 0; i < this.bookmarks.Count; i++)
				{
					TraceNode oNode = this.bookmarks[i];
					aBookmarks.Add(oNode);
				}

				MainClass.FormMain.ShowBookmarksTrace(aBookmarks);
			}
			catch (Exception ex)
			{
				FormMain.HandleException(ex);
			}
			if (this.bookmarks.Count == 0)
			{
				this.clearBookmarksButton.Enabled = false;
				this.exportButton.Enabled = false;
				this.navigateForwardButton.Enabled = false;
				return;
			}
			this.clearBookmarksButton.Enabled = true;
			this.exportButton.Enabled = true;
			this.navigateForwardButton.Enabled = true;
		}

		#endregion
	}
}
