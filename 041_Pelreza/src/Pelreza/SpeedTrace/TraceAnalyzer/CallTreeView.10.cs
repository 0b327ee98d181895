/*
 * Colors and fills the difference columns of a call tree that compares a trace with a baseline,
 * and handles moving between call-tree nodes. FormatCellData checks for a comparison file, then
 * for a per-node baseline, and hands off to FormatCellDataFallback when no comparison file is
 * loaded. Both formatters set a signed difference or percentage as the cell value and pick a
 * format string by sign: red for an increase, green for a decrease, unchanged styles for zero.
 * ShowNode pushes each node it shows onto navigationStack, and OnBackClick pops it to return to
 * the node below, so the two must stay paired.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using TraceViewer;
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallTreeView : DockContent, ITraceView, IContextMenuHandler
	{
		public static void FormatCellData(GetCellDataEventArgs nodeData, CallNode2 item, long times, double factor)
		{
			// Four new Style objects are built from the cell's current even and odd row styles,
			// with only the fore color set here, so alternating rows get the same color. Red marks
			// an increase over the baseline and green a decrease.
			Style evenStyle = new Style (nodeData.CellData.EvenStyle);
			Style oddStyle = new Style (nodeData.CellData.OddStyle);
			evenStyle.ForeColor = Color.Red;
			oddStyle.ForeColor = Color.Red;
			Style evenStyle2 = new Style (nodeData.CellData.EvenStyle);
			Style oddStyle2 = new Style (nodeData.CellData.OddStyle);
			evenStyle2.ForeColor = Color.Green;
			oddStyle2.ForeColor = Color.Green;
			// Without a comparison file the difference comes from item.Data.Difference instead of
			// a per-node baseline.
			if (Program.CompareFile == null)
			{
				FormatCellDataFallback (nodeData, item, times, factor);
			}
			else
			{
				// A node with no baseline, or one flagged HideDifference, is skipped, and its cell
				// keeps whatever value and style it already had.
				bool hidden;
				if (item.Data.Baseline != null)
				{
					hidden = item.HideDifference;
				}
				else
				{
					hidden = true;
				}
				if (!hidden)
				{
					string name = nodeData.Column.Name;
					if (name == StringTable.ReadString (41093))
					{
						// This column shows the raw signed call-count change. For example, 120
						// calls against a baseline of 100 gives 20, which is shown in red.
						long num = (long)item.Data.Calls - item.Data.Baseline.Calls;
						nodeData.CellData.Value = num;
						if (num > 0)
						{
							nodeData.CellData.Format = StringTable.ReadString (74703);
							nodeData.CellData.EvenStyle = evenStyle;
							nodeData.CellData.OddStyle = oddStyle;
						}
						else
						{
							// At zero only the format changes and the row keeps its existing
							// colors.
							if (num == 0)
							{
								nodeData.CellData.Format = StringTable.ReadString (56881);
							}
							else
							{
								nodeData.CellData.Format = StringTable.ReadString (38993);
								nodeData.CellData.EvenStyle = evenStyle2;
								nodeData.CellData.OddStyle = oddStyle2;
							}
						}
					}
					else if (name == StringTable.ReadString (41407))
					{
						// This column shows the same call-count change as a percentage of the
						// baseline. For example, 120 against 100 gives 20 / 100 * 100 = 20.0.
						long num2 = item.Data.Baseline.Calls;
						long num = item.Data.Calls - num2;
						if (num > 0)
						{
							nodeData.CellData.Format = StringTable.ReadString (56866);
							nodeData.CellData.EvenStyle = evenStyle;
							nodeData.CellData.OddStyle = oddStyle;
						}
						else
						{
							if (num == 0)
							{
								nodeData.CellData.Format = StringTable.ReadString (56881);
							}
							else
							{
								nodeData.CellData.Format = StringTable.ReadString (53436);
								nodeData.CellData.EvenStyle = evenStyle2;
								nodeData.CellData.OddStyle = oddStyle2;
							}
						}
						nodeData.CellData.Value = (double)num / item.Data.Baseline.Calls * 100.0;
					}
					else if (name == StringTable.ReadString (41339))
					{
						long num = item.Data.OwnTime - item.Data.Baseline.OwnTime;
						if (num > 0)
						{
							nodeData.CellData.Format = StringTable.ReadString (56866);
							nodeData.CellData.EvenStyle = evenStyle;
							nodeData.CellData.OddStyle = oddStyle;
						}
						else
						{
							if (num == 0)
							{
								nodeData.CellData.Format = StringTable.ReadString (56881);
							}
							else
							{
								nodeData.CellData.Format = StringTable.ReadString (53436);
								nodeData.CellData.EvenStyle = evenStyle2;
								nodeData.CellData.OddStyle = oddStyle2;
							}
						}
						// This own-time column passes the change through MainForm.FormatTimeRatio
						// with the view's times and factor. The own-time column below shows the
						// same change relative to the baseline's own time.
						nodeData.CellData.Value = MainForm.FormatTimeRatio (num, times, factor);
					}
					else if (name == StringTable.ReadString (41753))
					{
						long num = item.Data.OwnTime - item.Data.Baseline.OwnTime;
						if (num > 0)
						{
							nodeData.CellData.Format = StringTable.ReadString (56866);
							nodeData.CellData.EvenStyle = evenStyle;
							nodeData.CellData.OddStyle = oddStyle;
						}
						else
						{
							if (num == 0)
							{
								nodeData.CellData.Format = StringTable.ReadString (56881);
							}
							else
							{
								nodeData.CellData.Format = StringTable.ReadString (53436);
								nodeData.CellData.EvenStyle = evenStyle2;
								nodeData.CellData.OddStyle = oddStyle2;
							}
						}
						// The cast to double keeps the fraction. With an own time of 150 against a
						// baseline of 100, the result is 50.0 rather than integer-truncated.
						nodeData.CellData.Value = (double)num / item.Data.Baseline.OwnTime * 100.0;
					}
					else if (name == StringTable.ReadString (41216))
					{
						// The two method-time columns follow the same pattern as the own-time
						// pair: one scaled by FormatTimeRatio, one as a percentage of the
						// baseline's method time.
						long num = item.Data.MethodTime - item.Data.Baseline.MethodTime;
						if (num > 0)
						{
							nodeData.CellData.Format = StringTable.ReadString (56866);
							nodeData.CellData.EvenStyle = evenStyle;
							nodeData.CellData.OddStyle = oddStyle;
						}
						else
						{
							if (num == 0)
							{
								nodeData.CellData.Format = StringTable.ReadString (56881);
							}
							else
							{
								nodeData.CellData.Format = StringTable.ReadString (53436);
								nodeData.CellData.EvenStyle = evenStyle2;
								nodeData.CellData.OddStyle = oddStyle2;
							}
						}
						nodeData.CellData.Value = MainForm.FormatTimeRatio (num, times, factor);
					}
					else if (name == StringTable.ReadString (41578))
					{
						long num = item.Data.MethodTime - item.Data.Baseline.MethodTime;
						if (num > 0)
						{
							nodeData.CellData.Format = StringTable.ReadString (56866);
							nodeData.CellData.EvenStyle = evenStyle;
							nodeData.CellData.OddStyle = oddStyle;
						}
						else
						{
							if (num == 0)
							{
								nodeData.CellData.Format = StringTable.ReadString (56881);
							}
							else
							{
								nodeData.CellData.Format = StringTable.ReadString (53436);
								nodeData.CellData.EvenStyle = evenStyle2;
								nodeData.CellData.OddStyle = oddStyle2;
							}
						}
						nodeData.CellData.Value = (double)num / item.Data.Baseline.MethodTime * 100.0;
					}
				}
			}
		}

		/// <summary>
		/// Handles the two method-time columns when no comparison file is loaded. Other columns are
		/// left unchanged.
		/// </summary>
		private static void FormatCellDataFallback(GetCellDataEventArgs nodeData, CallNode2 item, long times, double factor)
		{
			Style evenStyle = new Style (nodeData.CellData.EvenStyle);
			Style oddStyle = new Style (nodeData.CellData.OddStyle);
			evenStyle.ForeColor = Color.Red;
			oddStyle.ForeColor = Color.Red;
			Style evenStyle2 = new Style (nodeData.CellData.EvenStyle);
			Style oddStyle2 = new Style (nodeData.CellData.OddStyle);
			evenStyle2.ForeColor = Color.Green;
			oddStyle2.ForeColor = Color.Green;
			string name = nodeData.Column.Name;
			if (name == StringTable.ReadString (41216))
			{
				// Difference is negated, so a negative stored Difference reads as an increase. For
				// example, a Difference of -30 gives 30, shown in red.
				long num8 = -item.Data.Difference;
				if (num8 > 0)
				{
					nodeData.CellData.Format = StringTable.ReadString (56866);
					nodeData.CellData.EvenStyle = evenStyle;
					nodeData.CellData.OddStyle = oddStyle;
				}
				else
				{
					if (num8 == 0)
					{
						nodeData.CellData.Format = StringTable.ReadString (56881);
					}
					else
					{
						nodeData.CellData.Format = StringTable.ReadString (53436);
						nodeData.CellData.EvenStyle = evenStyle2;
						nodeData.CellData.OddStyle = oddStyle2;
					}
				}
				nodeData.CellData.Value = MainForm.FormatTimeRatio (num8, times, factor);
			}
			else if (name == StringTable.ReadString (41578))
			{
				long num8 = -item.Data.Difference;
				if (num8 > 0)
				{
					nodeData.CellData.Format = StringTable.ReadString (56866);
					nodeData.CellData.EvenStyle = evenStyle;
					nodeData.CellData.OddStyle = oddStyle;
				}
				else
				{
					if (num8 == 0)
					{
						nodeData.CellData.Format = StringTable.ReadString (56881);
					}
					else
					{
						nodeData.CellData.Format = StringTable.ReadString (53436);
						nodeData.CellData.EvenStyle = evenStyle2;
						nodeData.CellData.OddStyle = oddStyle2;
					}
				}
				// Here the percentage is taken against the node's own MethodTime, not a baseline.
				// A change of 30 with a MethodTime of 200 gives 15.0.
				nodeData.CellData.Value = ((double)num8 / (double)item.Data.MethodTime) * 100.0;
			}
		}

		/// <summary>
		/// Clears the expanded-node record and resets the expand, back and view controls, then
		/// shows the selected row again.
		/// </summary>
		private void OnRefreshClick (object sender, EventArgs e)
		{
			expandedNodes.Clear ();
			expandButton2.Enabled = false;
			backButton.Enabled = false;
			viewDropDownButton.Enabled = false;
			viewDropDownButton.DropDownItems.Clear ();
			// ShowNode pushes the row again, so each refresh adds another stack entry.
			ShowNode (callTree.SelectedItem);
		}

		public void ShowNode (object callTreeRow)
		{
			try
			{
				// A row that is not a CallNode2 leaves currentNode null, and the tree is then
				// bound to null.
				currentNode = callTreeRow as CallNode2;
				if (currentNode != null)
				{
					TabText = StringTable.ReadString (81874);
					// Each shown node is pushed so OnBackClick can return to the node beneath it.
					navigationStack.Push (currentNode);
					callTree.DataSource = currentNode;
					callTree.UpdateRows ();
				}
				callTree.DataSource = currentNode;
				callTree.UpdateRows ();
			}
			catch (Exception e)
			{
				// Any failure while rebinding is logged through MainForm.LogException rather than
				// propagated.
				MainForm.LogException (e);
			}
		}

		/// <summary>
		/// Resets the same controls as OnRefreshClick, then steps back one entry in
		/// navigationStack.
		/// </summary>
		private void OnBackClick(object sender, EventArgs e)
		{
			expandedNodes.Clear ();
			expandButton2.Enabled = false;
			backButton.Enabled = false;
			viewDropDownButton.Enabled = false;
			viewDropDownButton.DropDownItems.Clear();
			try
			{
				// The popped node is the one being left. Peek reads the previous node without
				// removing it, so it stays available for the next back step.
				CallNode2 selectedItem = (CallNode2)navigationStack.Pop ();
				currentNode = (CallNode2)navigationStack.Peek ();
				// The tab title depends on the node: the tree root gets its own text, and any
				// other node gets a prefix followed by its name.
				if (currentNode != currentNode.Owner.Tree.Root)
				{
					TabText = StringTable.ReadString (81927) + currentNode.Name;
				}
				else
					TabText = StringTable.ReadString (37414);
				callTree.DataSource = currentNode;
				callTree.UpdateRows ();
				// Selecting the node just left keeps the user's place in the parent view.
				callTree.SelectedItem = selectedItem;
			}
			catch (Exception ex)
			{
				// Failures during the pop, peek or rebinding, including one from an empty stack,
				// are logged instead of escaping the click handler.
				MainForm.LogException (ex);
			}
		}
	}
}
