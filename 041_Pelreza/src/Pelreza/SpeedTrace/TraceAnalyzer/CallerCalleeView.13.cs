/*
 * Fills the caller/callee tree's cells and handles edits to its name column. When a baseline trace
 * is loaded for comparison, each numeric cell shows the current value minus the baseline value,
 * coloured red for increases and green for decreases; otherwise formatting goes to FormatCellData.
 * Editing the name cell either picks a matching child of the current node through
 * UpdateCallerCallee or builds a new group through TryAddNode. Everything works on the shared
 * currentNodeId and callTreeModel2 state and on the session clock's profile lookup.
 */
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Drawing;

  public partial class CallerCalleeView : DockContent, TraceViewer.ITraceView, TraceViewer.IContextMenuHandler
  {
    #region "Private Methods"
    /// <summary>
    /// Show the context for a particulary cell
    /// </summary>
    void OnGetCellData(Infralution.Controls.VirtualTree.GetCellDataEventArgs args, TraceViewer.CallStatistics stats)
    {
      Infralution.Controls.VirtualTree.CellData cellData = args.CellData;
      // The four styles copy the row's existing even and odd styles and change only the fore
      // colour. Increases get red and decreases get green, so alternating row shading is kept. A
      // zero difference keeps the original styles.
      Infralution.Controls.Style alternativeStyle0 = new Infralution.Controls.Style(cellData.EvenStyle);
      Infralution.Controls.Style alternativeStyle1 = new Infralution.Controls.Style(cellData.OddStyle);
      alternativeStyle0.ForeColor = Color.Red;
      alternativeStyle1.ForeColor = Color.Red;

      Infralution.Controls.Style alternativeStyle2 = new Infralution.Controls.Style(cellData.EvenStyle);
      Infralution.Controls.Style alternativeStyle3 = new Infralution.Controls.Style(cellData.OddStyle);
      alternativeStyle2.ForeColor = Color.Green;
      alternativeStyle3.ForeColor = Color.Green;

      // The comparison view needs both a per-row baseline and a loaded compare file. Columns not
      // listed below are left with whatever value the control supplied.
      if ((stats.Baseline != null) && (TraceViewer.Program.CompareFile != null))
      {
        if (args.Column == CallsColumn || args.Column == CallsSubtotalColumn || args.Column == CallsTotalColumn)
        {
          // The subtraction is done in long, so a drop below the baseline gives a negative number
          // and selects the green branch. The raw call difference is the cell value. For example,
          // 150 calls against a baseline of 100 shows 50.
          long others = (long)stats.Calls - stats.Baseline.Calls;
          args.CellData.Value = others;
          if ((others > 0))
          {
            // Count columns use their own format strings for the positive and negative cases. The
            // zero case shares its string with every other column group.
            args.CellData.Format = TraceViewer.StringTable.ReadString(74703);
            args.CellData.EvenStyle = alternativeStyle0;
            args.CellData.OddStyle = alternativeStyle1;
          }
          else if ((others == 0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56881);
          }
          else
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(38993);
            args.CellData.EvenStyle = alternativeStyle2;
            args.CellData.OddStyle = alternativeStyle3;
          }
        }
        else if (args.Column == CallsPercentSubColumn || args.Column == CallsPercentColumn
          || args.Column == CallsPercentTotalColumn)
        {
          long others = (long)stats.Calls - stats.Baseline.Calls;
          if ((others > 0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56866);
            args.CellData.EvenStyle = alternativeStyle0;
            args.CellData.OddStyle = alternativeStyle1;
          }
          else if ((others == 0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56881);
          }
          else
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(53436);
            args.CellData.EvenStyle = alternativeStyle2;
            args.CellData.OddStyle = alternativeStyle3;
          }

          // The percentage is relative to the baseline count. For example, 150 calls against 100
          // gives 50 / 100 * 100 = 50. A baseline of 0 yields positive infinity, even when the
          // current count is also 0, which avoids a division by zero.
          if ((stats.Baseline.Calls != 0))
          {
            args.CellData.Value = (double)others / (double)(stats.Baseline.Calls) * (double)100;
          }
          else
          {
            args.CellData.Value = double.PositiveInfinity;
          }
        }
        else if (((args.Column == OwnTimeColumn) || (args.Column == OwnTimeSubColumn))
          || (args.Column == OwnTimeTotalColumn))
        {
          // Own time is the time spent in the method itself. The signed difference is handed to
          // FormatTimeRatio with the clock frequency and the view's timeScale, so the cell shows a
          // scaled time instead of raw ticks.
          long total = stats.OwnTime;
          long others = total - (long)stats.Baseline.OwnTime;

          if ((others > (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56866);
            args.CellData.EvenStyle = alternativeStyle0;
            args.CellData.OddStyle = alternativeStyle1;
          }
          else if ((others == (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56881);
          }
          else
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(53436);
            args.CellData.EvenStyle = alternativeStyle2;
            args.CellData.OddStyle = alternativeStyle3;
          }

          args.CellData.Value = TraceViewer.MainForm.FormatTimeRatio(others, Frequency, timeScale);
        }
        else if (((args.Column == OwnPercentColumn) || (args.Column == OwnPercentSubColumn))
          || (args.Column == OwnPercentTotalColumn))
        {
          long total = stats.OwnTime;
          long others = total - (long)stats.Baseline.OwnTime;
          if ((others > (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56866);
            args.CellData.EvenStyle = alternativeStyle0;
            args.CellData.OddStyle = alternativeStyle1;
          }
          else if ((others == (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56881);
          }
          else
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(53436);
            args.CellData.EvenStyle = alternativeStyle2;
            args.CellData.OddStyle = alternativeStyle3;
          }

          // As with calls, a zero baseline own time makes the percentage positive infinity instead
          // of dividing.
          if ((stats.Baseline.OwnTime != (long)0))
          {
            args.CellData.Value =
              ((double)others / (double)(stats.Baseline.OwnTime) * (double)100);
          }
          else
          {
            args.CellData.Value = double.PositiveInfinity;
          }
        }
        else if (((args.Column == MethodTimeColumn) || (args.Column == MethodTimeSubColumn))
          || (args.Column == MethodTimeTotalColumn))
        {
          // Method time follows the same pattern as own time but uses the MethodTime counters.
          long total = stats.MethodTime;
          long others = total - (long)stats.Baseline.MethodTime;
          if ((others > (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56866);
            args.CellData.EvenStyle = alternativeStyle0;
            args.CellData.OddStyle = alternativeStyle1;
          }
          else if ((others == (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56881);
          }
          else
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(53436);
            args.CellData.EvenStyle = alternativeStyle2;
            args.CellData.OddStyle = alternativeStyle3;
          }

          args.CellData.Value =
            TraceViewer.MainForm.FormatTimeRatio(others, Frequency, timeScale);
        }
        else if (((args.Column == MethodPercentColumn) || (args.Column == MethodPercentSubColumn))
          || (args.Column == MethodPercentTotalColumn))
        {
          long total = stats.MethodTime;
          long others = total - (long)stats.Baseline.MethodTime;
          if ((others > (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56866);
            args.CellData.EvenStyle = alternativeStyle0;
            args.CellData.OddStyle = alternativeStyle1;
          }
          else if ((others == (long)0))
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(56881);
          }
          else
          {
            args.CellData.Format = TraceViewer.StringTable.ReadString(53436);
            args.CellData.EvenStyle = alternativeStyle2;
            args.CellData.OddStyle = alternativeStyle3;
          }

          if ((stats.Baseline.MethodTime != (long)0))
          {
            args.CellData.Value = ((double)others / (double)(stats.Baseline.MethodTime) * (double)100);
          }
          else
          {
            args.CellData.Value = double.PositiveInfinity;
          }
        }
      }
      else
      {
        // Without a comparison baseline, ordinary absolute formatting is used.
        FormatCellData(args, stats, Frequency, timeScale);
      }
    }

    /// <summary>
    /// Deal with any cell editing in here
    /// </summary>
    private void OnSetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs args)
    {
      try
      {
        // Only edits to the column whose normalized name equals this table string are acted on.
        // Edits to any other column are ignored.
        string columnName = NormalizeMethodName(args.Column.Name);
        if (columnName == TraceViewer.StringTable.ReadString(74718))
        {
          object o = args.NewValue;
          // A null new value throws here. The catch below logs the exception and does not cancel
          // the edit.
          string sFinal = o.ToString();
          // Input ending with this table string is tried directly as a new group first. On success
          // the handler returns. On failure the edit is marked cancelled, but the handler still
          // falls through to the name search below.
          if (sFinal.EndsWith(TraceViewer.StringTable.ReadString(19328)))
          {
            bool b = TryAddNode(currentNodeId, ((object)args.NewValue).ToString());
            if (!b)
            {
              args.Cancel = true;
            }
            else
            {
              return;
            }
          }

          ArrayList list = new ArrayList();
          // The candidates are the entries whose caller is the current node. A currentNodeId of 0
          // takes every entry in callTreeModel2.
          foreach (KeyValuePair<TraceViewer.NodeKey, TraceViewer.CallNode> kvp1 in callTreeModel2)
          {
            TraceViewer.CallNode node = kvp1.Value;

            if ((node.Context.Call.CallerId == currentNodeId)
              || (currentNodeId == 0))
            {
              list.Add(node);
            }
          }

          bool bFoundIt = false;
          // Only the first candidate that TextMatcher accepts is used. Navigation moves to that
          // candidate's callee, keeping the current node as caller.
          foreach (TraceViewer.CallNode node in list)
          {
            if (TraceViewer.TextMatcher.IsMatch(((object)args.NewValue).ToString(),
              node.Name))
            {
              // diesen namen gefunden
              bFoundIt = true;
              UpdateCallerCallee(currentNodeId, node.Context.Call.CalleeId);
              break;
            }
          }

          // When no existing child matches, the text is treated as an identifier for a new group.
          // The edit is cancelled only when nothing could be found for it.
          if (bFoundIt != true)
          {
            bool b = TryAddNode(currentNodeId, ((object)(args.NewValue)).ToString());
            if (!b)
            {
              args.Cancel = true;
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        // Exceptions are logged and swallowed so a failed edit does not break the tree control's
        // event handling.
        TraceViewer.MainForm.LogException(ex);
      }
    }

    /// <summary>
    /// Finds the nodes for an identifier and loads them under its function id
    /// </summary>
    private bool TryAddNode(uint contextID, string sIdent)
    {
      // FindEntries is tried first and SearchEntries is the fallback. If both return an empty
      // list, the method returns false before anything is registered in the profile lookup.
      List<TraceViewer.CallNode2> nodes = this.FindEntries(contextID, sIdent);
      if (nodes.Count == 0)
      {
        nodes = this.SearchEntries(contextID, sIdent);
      }

      if (nodes.Count == 0)
      {
        return false;
      }

      // A function id of 0 means the identifier is not registered.
      uint identifierID = this.FindFunctionId(sIdent);
      if (identifierID == 0)
      {
        // If the identifier ends with this table string, every occurrence of that string is
        // removed, not just the trailing one. The remainder is wrapped in two other table strings
        // before the second lookup.
        if (sIdent.EndsWith(TraceViewer.StringTable.ReadString(31588)))
        {
          sIdent = sIdent.Replace(TraceViewer.StringTable.ReadString(31588), "");
          sIdent = TraceViewer.StringTable.ReadString(1333) + sIdent + TraceViewer.StringTable.ReadString(16045);
        }
        identifierID = this.FindFunctionId(sIdent);
        if (identifierID == 0)
        {
          // When the identifier is still unknown, a new descriptor with zero timings is added to
          // the shared profile lookup. Its returned id is used, and it is marked as a group node
          // after being added.
          TraceViewer.FunctionDescriptor ta = new TraceViewer.FunctionDescriptor(sIdent, false, (long)0, (long)0, 0);
          identifierID = TraceViewer.TraceSession2.Clock.ProfileLookup.Add(ta);
          ta.IsGroupNode = true;
        }
      }

      // The found entries are loaded under the current context and the resolved or newly created
      // function id.
      this.LoadNodes(nodes, contextID, identifierID);
      return true;
    }

    /// <summary>
    /// Get the ID for a particular identifier
    /// </summary>
    private uint FindFunctionId(string sIdent)
    {
      // The first non-zero id from the profile lookup is returned. When both lookups return 0, the
      // caller gets 0.
      uint id = TraceViewer.TraceSession2.Clock.ProfileLookup.GetFunctionId(sIdent);
      if (id != 0)
      {
        return id;
      }

      id = TraceViewer.TraceSession2.Clock.ProfileLookup.GetFunctionId(sIdent);
      if (id != 0)
      {
        return id;
      }

      return 0;
    }

    /// <summary>
    /// The clock frequency is read from the trace session on every access. It is passed with
    /// timeScale to FormatTimeRatio and FormatCellData to convert tick differences into displayed
    /// times.
    /// </summary>
    private static long Frequency
    {
      get
      {
        return TraceViewer.TraceSession2.Clock.Frequency;
      }
    }
    #endregion
  }
}
