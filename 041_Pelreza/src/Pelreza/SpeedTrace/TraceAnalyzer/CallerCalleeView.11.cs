/*
 * Fills the caller/callee view's pie chart and answers the virtual tree's cell requests from call
 * statistics. RebuildPieChart sorts the items in descending order, gives each slice a palette
 * colour and records that colour per method id in calleeColors. ApplyGroupColor reads that map to
 * tint top-level rows, so the chart must be rebuilt before those cells are drawn for the colours
 * to match. OnGetCellData picks a value for each column from the row's CallNode2 and its
 * statistics, formatting times with Frequency and timeScale. Rows flagged as filtered out get grey
 * text and skip the later columns and the final styling steps.
 */
using System;
using System.Collections;
using System.Drawing;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Nexus.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer {
  public partial class CallerCalleeView {
    /// <summary>
    /// Items may be CallStatistics or CallNode2 objects; node supplies the Index used to resolve
    /// each slice's Tag.
    /// </summary>
    private void RebuildPieChart(CallNode node, ArrayList items) {
      // Either toggle sorts with NodeComparer on a StringTable prefix plus the normalized column
      // name; otherwise CalleeModel sorts on the bare name. SortDirection -1 sorts descending, so
      // the largest entries come first and take the first palette colours.
      if (callersButton.Checked || calleesButton2.Checked) {
        var comparer = new NodeComparer {
          SortColumn = StringTable.ReadString(74112) + NormalizeMethodName(callTreeModel.SortColumn),
          SortDirection = -1,
        };
        items.Sort(comparer);
      } else {
        var model = new CalleeModel{
          SortColumn = NormalizeMethodName(callTreeModel.SortColumn), 
          SortDirection = -1
        };
        items.Sort(model);
      }
      // The chart is rebuilt from scratch on each call, so old slices are dropped before the new
      // ones are added.
      calleePieChart.Items.Clear();
      var column = NormalizeMethodName(this.callerTree.SortColumn.Name);
      var count = 0;
      foreach (var entry in items) {
        var stats = entry as CallStatistics;
        var callNode = entry as CallNode2;
        // A CallNode2 entry carries its numbers in Statistics rather than being a CallStatistics
        // itself.
        if (stats == null && callNode != null) {
          stats = callNode.Statistics;
        }
        var item = (PieChartItem)null;
        double value = GetPieValue(column, stats);
        // Each of the first pieColors.Length - 1 slices gets its own colour and every later slice
        // shares the last one; with 5 colours, counts 0 to 3 use their own entry and count 4
        // onward all use pieColors[4].
        item = new PieChartItem(value) {
          Color = pieColors[count <= pieColors.Length - 2 ? count : pieColors.Length - 1],
          Text = TraceSession2.Clock.ProfileLookup.FormatDisplayName(stats.MethodId, false, false),
          ToolTipText = TraceSession2.Clock.ProfileLookup.FormatDisplayName(stats.MethodId, MainForm.ShowHints, false)
        };
        // Keyed by method id, so a later entry with the same method id overwrites the earlier
        // colour.
        calleeColors[stats.MethodId] = item.Color;
        // The Tag is first looked up in the node's index by process and method id, then replaced
        // by the CallNode2 itself when the entry is one. Any exception is ignored, so the slice is
        // still added with whatever Tag was set.
        try {
          if (node.Index != null) {
            item.Tag =
              node.Index.Find(new NodeKey(stats.ProcessId, stats.MethodId));
          }
          if (callNode != null) {
            item.Tag = callNode;
          }
        } catch {
        }
        calleePieChart.Items.Add(item);
        count++;
      }
    }
    /// <summary>
    /// Called by the tree for each visible cell; rows whose item is not a CallNode2 are left empty.
    /// </summary>
    private void OnGetCellData(object sender,
      Infralution.Controls.VirtualTree.GetCellDataEventArgs e) {
      var group =
        e.Row.Item as GroupNode;
      try {
        var node = e.Row.Item as CallNode2;
        if (node == null) {
          return;
        }
        // With no active filters, any leftover IsFilteredOut flag is cleared so the row is not
        // greyed.
        if (filterState.ActiveFilters.Count ==
            0) {
          node.IsFilteredOut = false;
        }
        // Recursive nodes leave the average column blank.
        if (node.IsRecursive) {
          if (e.Column == averageColumn) {
            return;
          }
        }
        var stats = node.Statistics;
        if (e.Column == callerNameColumn) {
          MainForm.FormatCellData(
            e,
            node);
          e.CellData.Value = node.DisplayName;
          var filterIndex = node.FilterIndex;
          // FilterIndex counts from 1, with 0 meaning no matching filter, hence the minus one when
          // reading the active filter list.
          if (filterIndex != 0) {
            ProfileFilterEntry filterEntry =
              CallTreeModel2.Filter.GetActiveItem(filterIndex - 1);
            if (filterEntry != null) {
              Color foreColor =
                System.Drawing.ColorTranslator.FromHtml(filterEntry.ColorDisplay);
              Color backColor = System.Drawing.ColorTranslator.FromHtml(
                  filterEntry.BackgroundColorDisplay);
              // Styles are copied before being changed so the edit applies to this cell only.
              e.CellData.OddStyle = new Infralution.Controls.Style(
                  e.CellData.OddStyle);
              e.CellData.EvenStyle = new Infralution.Controls.Style(
                  e.CellData.EvenStyle);
              e.CellData.OddStyle.ForeColor = foreColor;
              e.CellData.EvenStyle.ForeColor = foreColor;
              // The filter's background is applied only when fully opaque (alpha 255); otherwise
              // the row keeps its normal background.
              if (backColor.A == 255) {
                e.CellData.OddStyle.BackColor = backColor;
                e.CellData.EvenStyle.BackColor = backColor;
              }
            }
          }
        } else if (e.Column == nameColumn2) {
          string title;
          title =
            MainForm.GetWindowTitle(node.Statistics
            .ProcessId);
          e.CellData.Value = title;
          MainForm.ApplySortColumnStyle(e);
        } else if (e.Column == countColumn) {
          if (TraceSession2.Clock.ProfileLookup !=
              null) {
            e.CellData.Value =
              TraceSession2.Clock.ProfileLookup
              .GetMethodInfo(node.Statistics.
              MethodId).ModuleName;
          }
        } else if (e.Column == durationColumn2) {
          SetTypeCellValue(
            e,
            node);
        } else if (e.Column == classNameColumn) {
          if (TraceSession2.Clock.ProfileLookup !=
              null) {
            e.CellData.Value =
              TraceSession2.Clock.ProfileLookup
              .GetMethodInfo(node.Statistics.
              MethodId).ClassName;
          }
        } else if (e.Column == callsColumn2) {
          e.CellData.Value = stats.CallCount;
          e.CellData.Format = StringTable.ReadString(38993);
        } else if (e.Column == colorColumn2) {
          ApplyGroupColor(
            e);
        } else if (e.Column == totalTimeColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.TotalTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == parentColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.ParentTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == childColumn) {
          if (group == null) {
            bool exists = false;
            long total = node.GetTotalTime(
              ref exists);
            string str = MainForm.FormatTimeRatio(
            total,
            Frequency,
            timeScale);
            e.CellData.Value = str;
          }
        }
        // Filtered-out rows are greyed and return here, skipping the columns below plus
        // ApplyRowStyle, the statistics overload and ColorizeCell.
        if (node.IsFilteredOut) {
          var evenStyle = new Infralution.Controls.Style(e.CellData.EvenStyle);
          var oddStyle = new Infralution.Controls.Style(e.CellData.OddStyle);
          evenStyle.ForeColor = Color.Gray;
          oddStyle.ForeColor = Color.Gray;
          e.CellData.EvenStyle = evenStyle;
          e.CellData.OddStyle = oddStyle;
          return;
        }
        if (e.Column == flagsColumn) {
          if (group == null) {
            string str = MainForm.FormatTimeRatio(
            stats.ElapsedTime,
            Frequency,
            timeScale);
            e.CellData.Value = str;
          }
        } else if (e.Column == averageColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.CpuTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == startColumn) {
          var str = MainForm.FormatTimeRatio(
          node.StartTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == endColumn) {
          var str = MainForm.FormatTimeRatio(
          node.EndTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == processIdColumn) {
          var str = MainForm.FormatTimeRatio(
          node.FirstTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == endColumn2) {
          var str = MainForm.FormatTimeRatio(
          node.LastTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == percentPerCallColumn) {
          // Average CPU time per call, 0 when there were no calls, truncated to a whole tick
          // count; CpuTime 1000 over 3 calls gives 333.33, formatted as 333.
          double valAverage = 0;
          if (stats.CallCount != 0) {
            valAverage = ((double)stats.CpuTime /
              (double)stats.CallCount);
          }
          var str = MainForm.FormatTimeRatio(
          (long)valAverage,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        }
        else if (e.Column == averagePerCallColumn) {
          // Same as above but from elapsed time instead of CPU time.
          double valAverage = 0;
          if (stats.CallCount != 0) {
            valAverage = ((double)stats.ElapsedTime /
              (double)stats.CallCount);
          }
          var str = MainForm.FormatTimeRatio(
          (long)valAverage,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        }
        else if (e.Column == inclusiveColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.InclusiveTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == handleColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.HandleTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == idColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.IdleTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == medianColumn) {
          var str = MainForm.FormatTimeRatio(
          stats.MedianTime,
          Frequency,
          timeScale);
          e.CellData.Value = str;
        } else if (e.Column == colorColumn) {
          // Child time is elapsed minus parent minus total, shown as a whole percent of the root's
          // total time with text hidden; elapsed 500, parent 100 and total 150 give 250, and a
          // root total of 1000 gives 25. A zero root total shows 0.
          var childTime = stats.ElapsedTime -
            stats.ParentTime -
            stats.TotalTime;
          bool exists = false;
          var time = selectedNode.Root.GetTotalTime(ref exists);
          double result2 = 0;
          if (time != 0) {
            result2 = (double)childTime / (double)time;
          }
          double result3 = Math.Round(100 * result2);
          e.CellData.Value = (int)result3;
          e.CellData.ShowText = false;
        }
        // Once the column value is set, the row style, the statistics-based overload and
        // root-relative colouring run in that order. The surrounding catch discards any error, so
        // a cell can be left partly filled.
        ApplyRowStyle(
          e);
        OnGetCellData(
          e,
          stats);
        ColorizeCell(
          e,
          selectedNode.Root.Statistics);
      } catch {
      }
    }
    /// <summary>
    /// Tints only direct children of the root row, using the colour RebuildPieChart stored for the
    /// row's method id; a failed lookup or an unmatched item type leaves the cell white.
    /// </summary>
    private void ApplyGroupColor(
      Infralution.Controls.VirtualTree.GetCellDataEventArgs e) {
      if (e.Row.ParentRow !=
          this.callerTree.RootRow) {
        return;
      }
      var color = Color.White;
      var node =
        e.Row.Item as CallNode2;
      if (node != null) {
        try {
          color = calleeColors[
            node.Statistics.MethodId];
        } catch {
        }
      } else {
        var stats =
          e.Row.Item as CallStatistics;
        try {
          if (stats != null) {
            color = calleeColors[
              stats.MethodId];
          }
        } catch {
        }
      }
      e.CellData.OddStyle = new Infralution.Controls.Style(
        e.CellData.OddStyle) { BackColor = color };
      // Even rows reuse the same Style object as odd rows, so both share one background.
      e.CellData.EvenStyle = e.CellData.OddStyle;
    }
  }
}
