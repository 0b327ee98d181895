/*
 * Fills the cells of the tree view on demand and tints them against a baseline. For each requested
 * cell, HandleGetCellData takes the row's CallNode, picks the branch for the cell's column and
 * writes a value. Most values are call statistics rendered by MainForm.FormatTimeRatio with the
 * view's Frequency and timeScale. The cell and the entry's statistics then go to OnGetCellData and
 * ColorizeCell, in that order.
 */
using System;
using System.Drawing;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
	{
		/// <summary>
		/// Supplies one cell of the callee tree on demand. Every cell reads the node bound to its
		/// own row, so each row shows that row's figures.
		/// </summary>
		private void HandleGetCellData(object sender, GetCellDataEventArgs e)
		{
			// Any exception from the column branches or the post-processing is logged through
			// MainForm.LogException and not rethrown, so the cell keeps whatever it holds by then.
			try
			{
				CallNode node = e.Row.Item as CallNode;
				if (node == null)
				{
					// With no node for the row, the cell keeps whatever the tree put there. The shared
					// post-processing and coloring below are skipped too.
					return;
				}
				// Columns are matched by reference against the view's column fields. A column
				// matched by no branch gets no value here but still passes through OnGetCellData
				// and ColorizeCell.
				if (e.Column == groupColumn)
				{
					CallNode2 groupNode = node.Entry.CreateNode(delegateFunctions: false);
					// When currentNodeId is 0, the WindowId of the created node's statistics is
					// set to 0 before its GroupName is read.
					if (currentNodeId == 0)
					{
						groupNode.Statistics.WindowId = 0u;
					}
					e.CellData.Value = groupNode.GroupName;
					// A lookup editor is attached only when the session has a group table;
					// otherwise the group name shows without one.
					if (traceSession.GroupTable != null)
					{
						e.CellData.TypeEditor = new DataLookupEditor(traceSession.GroupTable.Columns[StringTable.GetString2(57766)], false);
					}
				}
				else if (e.Column == sampleColumn)
				{
					string text = MainForm.GetWindowTitle(node.Entry.Statistics.WindowId);
					e.CellData.Value = text;
					MainForm.ApplySortColumnStyle(e);
				}
				else if (e.Column == nameColumn3)
				{
					MainForm.FormatCellData(e, node.Entry);
					if (node.Entry.Kind.IsGroupNode)
					{
						// Set after FormatCellData, so for group nodes the group label replaces
						// whatever value that call wrote.
						e.CellData.Value = node.Entry.GroupLabel;
					}
					e.CellData.TypeConverter = new CceTypeConverter();
					e.CellData.TypeEditor = new ValueEditor(editorSource);
				}
				else if (e.Column == memoryColumn)
				{
					// With no ProfileLookup this branch sets no type name, yet the shared
					// post-processing below still runs.
					if (TraceSession2.Clock.ProfileLookup != null)
					{
						e.CellData.Value = TraceSession2.Clock.ProfileLookup.Lookup(node.Entry.Statistics.TypeId).TypeName;
					}
				}
				else if (e.Column == allocationColumn)
				{
					if (TraceSession2.Clock.ProfileLookup != null)
					{
						e.CellData.Value = TraceSession2.Clock.ProfileLookup.Lookup(node.Entry.Statistics.TypeId).ClassName;
					}
				}
				else if (e.Column == callsColumn)
				{
					e.CellData.Value = node.Entry.Statistics.CallCount;
					e.CellData.Format = StringTable.GetString2(38993);
				}
				else if (e.Column == targetColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.TotalTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == childTimeColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.ChildTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == baselineColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.BaselineTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == countColumn2)
				{
					bool isCallTimeExcludingSubCalledFunctions = false;
					// GetCallTime may set the flag through the ref argument, but the flag is never
					// read afterward; only the returned time is shown.
					long callTime = node.Entry.GetCallTime(ref isCallTimeExcludingSubCalledFunctions);
					string text = MainForm.FormatTimeRatio(callTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == selfTimeColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.SelfTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == averageSelfColumn)
				{
					double average = 0.0;
					// A zero call count leaves the average at 0 instead of dividing by zero. For
					// example, SelfTime 10 and CallCount 4 give 2.5, which the cast to long
					// truncates to 2 before formatting.
					if (node.Entry.Statistics.CallCount != 0)
					{
						average = (double)node.Entry.Statistics.SelfTime / (double)node.Entry.Statistics.CallCount;
					}
					string text = MainForm.FormatTimeRatio((long)average, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == averageTimeColumn)
				{
					double average = 0.0;
					if (node.Entry.Statistics.CallCount != 0)
					{
						average = (double)node.Entry.Statistics.TotalTime / (double)node.Entry.Statistics.CallCount;
					}
					string text = MainForm.FormatTimeRatio((long)average, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == lineColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.LineTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == fileColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.FileTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == moduleColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.ModuleTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == assemblyColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Statistics.AssemblyTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == frameCountColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.FrameCount, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == frameTimeColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.FrameTime, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == frameRateColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.FrameRate, Frequency, timeScale);
					e.CellData.Value = text;
				}
				else if (e.Column == durationColumn)
				{
					string text = MainForm.FormatTimeRatio(node.Entry.Duration, Frequency, timeScale);
					e.CellData.Value = text;
				}
				// OnGetCellData runs before ColorizeCell, so the coloring applies to the cell as
				// OnGetCellData leaves it.
				OnGetCellData(e, node.Entry.Statistics);
				ColorizeCell(e, node.Entry.Statistics);
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
			}
		}

		/// <summary>
		/// Sets the text color from the baseline comparison. It is red when the baseline entry has
		/// zero calls, green when the baseline has calls but the current entry has none, and
		/// unchanged otherwise.
		/// </summary>
		private static void ColorizeCell(GetCellDataEventArgs e, CallStatistics csGraphIdeReturnNode)
		{
			if (Program.CompareFile == null)
			{
				return;
			}
			if (csGraphIdeReturnNode.Baseline == null)
			{
				return;
			}
			// This test comes first, so an entry with zero calls in both the baseline and the
			// current data shows red, not green.
			if (csGraphIdeReturnNode.Baseline.Calls == 0)
			{
				// New even and odd styles are built from the current ones and both assigned, so
				// alternating rows get the same color.
				Style style = new Style(e.CellData.EvenStyle);
				Style style2 = new Style(e.CellData.OddStyle);
				style.ForeColor = Color.Red;
				style2.ForeColor = Color.Red;
				e.CellData.EvenStyle = style;
				e.CellData.OddStyle = style2;
			}
			else if (csGraphIdeReturnNode.CallCount == 0)
			{
				Style style3 = new Style(e.CellData.EvenStyle);
				Style style4 = new Style(e.CellData.OddStyle);
				style3.ForeColor = Color.Green;
				style4.ForeColor = Color.Green;
				e.CellData.EvenStyle = style3;
				e.CellData.OddStyle = style4;
			}
		}
	}
}
