/*
 * Fills the cells of a virtual tree of per-type allocation statistics and keeps the column sets of
 * two trees in place. OnGetCellData picks a value for each cell by column name from the row's
 * TypeStatistics and makes level-one rows bold and grey outside the sort column. Percentage
 * columns divide by baselineInfo and hide their text, and several delta columns go through
 * ApplyDeltaStyle, which colours increases red and decreases green. The column methods wait until
 * the view is visible by subscribing OnVisibleChanged, which unsubscribes and re-runs
 * RefreshColumns. When parentView is set, ApplyStyle also colours each row against its baseline.
 */
namespace Analysis
{
    using System.Linq;
    using Pelreza.RuntimeAnalyzer;

    /// <summary>
    /// View about managed objects.
    /// </summary>
    internal sealed partial class AllocationStacksView : TreeResultControl, ITimelineView, System.IDisposable {
        /// <summary>
        /// Event handler for get cell data.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnGetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs args)
        {
            // Level-one rows get a new Style built from the current even style, and both EvenStyle
            // and OddStyle are pointed at that one instance, so the bold font and grey background
            // set next apply to even and odd rows alike.
            if (args.Row.Level == 1) {
                args.CellData.EvenStyle = args.CellData.OddStyle = new Infralution.Controls.Style(args.CellData.EvenStyle);
                args.CellData.EvenStyle.Font = new System.Drawing.Font(args.CellData.EvenStyle.Font, System.Drawing.FontStyle.Bold);
                // The sort column keeps its own background, so the grey marks only the other cells
                // of a level-one row.
                if (args.Column != args.Row.Tree.SortColumn) {
                    args.CellData.EvenStyle.BackColor = System.Drawing.Color.LightGray;
                }
            }

            // Rows whose item is not TypeStatistics keep only the level styling above; they get no
            // value and never reach ApplyStyle at the end.
            if (!(args.Row.Item is TypeStatistics statistics)) {
                return;
            }

            // The filter text is read once per cell; the retained columns below use it to swap
            // retained figures for total ones on level-one rows while a filter is active.
            var filterText = TraceSession.CommonTools.GetFilterText(filterTextBox);
            switch (args.Column.Name) {
                case "columnManagedObjectsType":
                    args.CellData.Value = statistics.TypeName;
                    // The type name with the suffix appended is wrapped in a FunctionInfo and
                    // handed to the shared caption helper together with args, which updates the
                    // cell from it.
                    var functionInfo = new Pelreza.RuntimeAnalyzer.FunctionInfo(statistics.TypeName + ".///");
                    TraceSession.CommonTools.Update_MultipleCaptionInfo_CellDataEventArgs(args, functionInfo);
                    break;
                case "columnManagedObjectsSize":
                    args.CellData.Value = statistics.TotalSize.ToString("N0");
                    break;
                case "columnManagedObjectsSize2Runtime":
                    // Percentage columns need baselineInfo; without it the cell is left empty.
                    // Example: TotalSize 2,500 against a baseline TotalSize of 10,000 gives 100.0
                    // * 2500 / 10000 = 25, stored as the int 25. The 100.0 makes the division
                    // floating point, so small shares are not truncated to zero before rounding.
                    if (baselineInfo == null) {
                        break;
                    }

                    var sizePercent = System.Math.Round(100.0 * statistics.TotalSize / baselineInfo.TotalSize, 0);
                    args.CellData.Value = (int) sizePercent;
                    // The cell holds the int percentage but does not draw it as text.
                    args.CellData.ShowText = false;
                    break;
                case "columnManagedObjectsDeltaSize":
                    // The value is already a string formatted with thousands separators;
                    // ApplyDeltaStyle then sets the format and the red or green colour from the
                    // sign of the raw delta.
                    var deltaSize = statistics.TotalSizeDelta;
                    args.CellData.Value = deltaSize.ToString("N0");
                    ApplyDeltaStyle(args.CellData, deltaSize);
                    break;
                case "columnManagedObjectsRetainedSize2Runtime":
                    if (baselineInfo == null) {
                        break;
                    }

                    // On a level-one row with an active filter the total size is used instead of
                    // the retained size; every other row, or an unfiltered view, uses
                    // RetainedSize.
                    var retainedSizeForPercent = statistics.RetainedSize;
                    if (args.Row.Level == 1) {
                        if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.HasFilter(filterText)) {
                            retainedSizeForPercent = statistics.TotalSize;
                        }
                    }

                    var retainedSizePercent = System.Math.Round(100.0 * retainedSizeForPercent / baselineInfo.TotalSize, 0);
                    args.CellData.Value = (int) retainedSizePercent;
                    args.CellData.ShowText = false;
                    break;
                case "columnManagedObjectsRetainSize":
                    var retainedSize = statistics.RetainedSize;
                    if (args.Row.Level == 1) {
                        if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.HasFilter(filterText)) {
                            retainedSize = statistics.TotalSize;
                        }
                    }

                    // A retained size of zero or less leaves the cell blank instead of showing 0.
                    if (!(retainedSize > 0)) {
                        break;
                    }

                    args.CellData.Value = retainedSize.ToString("N0");
                    break;
                case "columnManagedObjectsDeltaRetainSize":
                    var retainedDeltaSize = statistics.RetainedSizeDelta;
                    if (args.Row.Level == 1) {
                        if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.HasFilter(filterText)) {
                            retainedDeltaSize = statistics.TotalSizeDelta;
                        }
                    }

                    // Only a positive retained delta is written as a value, but ApplyDeltaStyle
                    // still runs for zero and negative deltas, so the cell format and colour
                    // follow the sign even when no number is shown.
                    if (retainedDeltaSize > 0) {
                        args.CellData.Value = retainedDeltaSize.ToString("N0");
                    }

                    ApplyDeltaStyle(args.CellData, retainedDeltaSize);
                    break;
                case "columnManagedObjectsRetainCount":
                    var retainedCount = statistics.RetainedCount;
                    if (args.Row.Level == 1) {
                        if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.HasFilter(filterText)) {
                            retainedCount = statistics.Count;
                        }
                    }

                    if (!(retainedCount > 0)) {
                        break;
                    }

                    args.CellData.Value = retainedCount.ToString("N0");
                    break;
                case "columnManagedObjectsDeltaRetainCount":
                    var retainedDeltaCount = statistics.RetainedCountDelta;
                    // Same level-one filter rule as the other retained columns, written as one
                    // condition: the plain count delta replaces the retained count delta.
                    if (args.Row.Level == 1 && Pelreza.RuntimeAnalyzer.Controls.CommonTools.HasFilter(filterText)) {
                        retainedDeltaCount = statistics.CountDelta;
                    }

                    if (retainedDeltaCount > 0) {
                        args.CellData.Value = retainedDeltaCount.ToString("N0");
                    }

                    ApplyDeltaStyle(args.CellData, retainedDeltaCount);
                    break;
                case "columnManagedObjectsGen0Count":
                    args.CellData.Value = statistics.Gen0Count.ToString("N0");
                    break;
                case "columnManagedObjectsGen1Count":
                    args.CellData.Value = statistics.Gen1Count.ToString("N0");
                    break;
                case "columnManagedObjectsGen2Count":
                    args.CellData.Value = statistics.Gen2Count.ToString("N0");
                    break;
                case "columnManagedObjectsGen0Size":
                    args.CellData.Value = statistics.Gen0Size.ToString("N0");
                    break;
                case "columnManagedObjectsGen1Size":
                    args.CellData.Value = statistics.Gen1Size.ToString("N0");
                    break;
                case "columnManagedObjectsGen2Size":
                    args.CellData.Value = statistics.Gen2Size.ToString("N0");
                    break;
                case "columnManagedObjectsDisposeCounts":
                    args.CellData.Value = statistics.DisposeCounts.ToString("N0");
                    break;
                case "columnManagedObjectsDisposeLeaks":
                    args.CellData.Value = statistics.DisposesLeaks.ToString("N0");
                    break;
                case "columnManagedObjectsMinSize":
                    args.CellData.Value = statistics.MinSize.ToString("N0");
                    break;
                case "columnManagedObjectsMaxSize":
                    args.CellData.Value = statistics.MaxSize.ToString("N0");
                    break;
                case "columnManagedObjectsLOHSize":
                    // Gen3Size is shown when positive; otherwise LohSize is used. Example:
                    // Gen3Size 0 and LohSize 85,000 shows "85,000".
                    if (statistics.Gen3Size <= 0) {
                        args.CellData.Value = statistics.LohSize.ToString("N0");
                        break;
                    }

                    args.CellData.Value = statistics.Gen3Size.ToString("N0");
                    break;
                case "columnManagedObjectsDeltaLOHSize":
                    // Gen3SizeDelta is kept only when positive; a zero or negative value is
                    // replaced by LohSizeDelta, and the colour is then chosen from whichever delta
                    // was shown.
                    var deltaLohSize = statistics.Gen3SizeDelta;
                    if (deltaLohSize > 0) {
                        args.CellData.Value = deltaLohSize.ToString("N0");
                    } else {
                        deltaLohSize = statistics.LohSizeDelta;
                        args.CellData.Value = deltaLohSize.ToString("N0");
                    }
                    ApplyDeltaStyle(args.CellData, deltaLohSize);
                    break;
                case "columnManagedObjectsLOHCount":
                    // Same choice as the size column: Gen3Count when positive, else LohCount.
                    if (statistics.Gen3Count > 0) {
                        args.CellData.Value = statistics.Gen3Count.ToString("N0");
                    }
                    else
                    {
                        args.CellData.Value = statistics.LohCount.ToString("N0");
                    }
                    break;
                case "columnManagedObjectsDeltaLOHCount":
                    // Same fallback as the LOH size delta: a non-positive Gen3CountDelta is
                    // replaced by LohCountDelta before styling.
                    var deltaLohCount = statistics.Gen3CountDelta;
                    if (deltaLohCount > 0) {
                        args.CellData.Value = deltaLohCount.ToString("N0");
                    } else {
                        deltaLohCount = statistics.LohCountDelta;
                        args.CellData.Value = deltaLohCount.ToString("N0");
                    }

                    ApplyDeltaStyle(args.CellData, deltaLohCount);
                    break;

                case "columnManagedObjectsCount2Runtime":
                    if (baselineInfo == null) {
                        break;
                    }

                    // Example: Count 40 against a baseline Count of 160 gives 100.0 * 40 / 160 =
                    // 25.
                    var countPercent = System.Math.Round(100.0 * statistics.Count / baselineInfo.Count, 0);
                    args.CellData.Value = (int) countPercent;
                    args.CellData.ShowText = false;
                    break;
                case "columnManagedObjectsRetainedCount2Runtime":
                    if (baselineInfo == null) {
                        break;
                    }

                    // Filtered level-one rows use Count instead of RetainedCount, matching the
                    // retained-size percentage column.
                    var retainedCountForPercent = statistics.RetainedCount;
                    if (args.Row.Level == 1) {
                        if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.HasFilter(filterText)) {
                            retainedCountForPercent = statistics.Count;
                        }
                    }

                    var retainedCountPercent = System.Math.Round(100.0 * retainedCountForPercent / baselineInfo.Count, 0);
                    args.CellData.Value = (int) retainedCountPercent;
                    args.CellData.ShowText = false;
                    break;
                case "columnManagedObjectsCount":
                    args.CellData.Value = statistics.Count.ToString("N0");
                    break;
                case "columnManagedObjectsDeltaCount":
                    var deltaCount = statistics.CountDelta;
                    args.CellData.Value = deltaCount.ToString("N0");
                    // The explicit long cast selects the long overload of ApplyDeltaStyle, which
                    // has no NaN or infinity handling.
                    ApplyDeltaStyle(args.CellData, (long) deltaCount);
                    break;
                case "columnManagedObjectsNumberOfEventHandlerDirectRooted":
                    args.CellData.Value = statistics.EventHandlerDirectedRootedCount.ToString("N0");
                    break;
                case "columnManagedObjectsNumberOfBadDictionaryDistribution":
                    args.CellData.Value = statistics.NumberOfPerformanceWarnings.ToString("N0");
                    break;
                case "columnManagedObjectsPrefix":
                    // The warning icon appears only if at least one of the four counters is
                    // positive; otherwise the cell stays empty.
                    if (statistics.DisposeCounts <= 0 && statistics.DisposesLeaks <= 0 && statistics.EventHandlerDirectedRootedCount <= 0 && statistics.NumberOfPerformanceWarnings <= 0) {
                        break;
                    }

                    // The icon is drawn as a 16 by 16 preview with no border and no text.
                    args.CellData.Value = ImageResources.warning;
                    args.CellData.DrawPreviewBorder = false;
                    args.CellData.ShowPreview = true;
                    args.CellData.ShowText = false;
                    args.CellData.PreviewSize = new System.Drawing.Size(16, 16);
                    // isFirst records whether a tooltip line has been added yet, so a newline goes
                    // only between lines. Example: only DisposesLeaks and
                    // NumberOfPerformanceWarnings positive gives two lines joined by one newline.
                    // Lines are appended to whatever ToolTip the cell already had.
                    var isFirst = true;
                    if (statistics.DisposeCounts > 0) {
                        args.CellData.ToolTip += string.Format("{0} instances were disposed and are still alive (reachable, see root paths).", statistics.DisposeCounts);
                        isFirst = false;
                    }

                    if (statistics.DisposesLeaks > 0) {
                        if (!isFirst) {
                            args.CellData.ToolTip += System.Environment.NewLine;
                        }

                        isFirst = false;
                        args.CellData.ToolTip += string.Format("{0} instances were GC without being disposed.", statistics.DisposesLeaks);
                    }

                    if (statistics.EventHandlerDirectedRootedCount > 0) {
                        if (!isFirst) {
                            args.CellData.ToolTip += System.Environment.NewLine;
                        }

                        args.CellData.ToolTip += string.Format("{0} instances are only rooted by an EventHandler.", statistics.EventHandlerDirectedRootedCount);
                        isFirst = false;
                    }

                    if (statistics.NumberOfPerformanceWarnings > 0) {
                        if (!isFirst) {
                            args.CellData.ToolTip += System.Environment.NewLine;
                        }

                        args.CellData.ToolTip += string.Format("{0} instances with performance warnings.", statistics.NumberOfPerformanceWarnings);
                    }

                    // The tooltip is shown whenever the icon cell is hovered, not only when text
                    // is cut off.
                    args.CellData.AlwaysDisplayToolTip = true;
                    break;
            }

            // Baseline colouring runs after the column switch, so its style is built on top of any
            // delta style set above.
            if (parentView != null) {
                ApplyStyle(args, statistics);
            }
        }

        /// <summary>
        /// Sets all columns.
        /// </summary>
        /// <param name="visible">
        /// If set to <c>true</c> the columns are shown, otherwise the columns are hidden.
        /// </param>
        public void RefreshColumns(bool visible = true)
        {
            // Each call can defer separately when the view is hidden or its tree is null; main
            // columns are handled before summary columns.
            ApplyMainColumns(visible);
            ApplySummaryColumns(visible);
        }

        /// <summary>
        /// Sets the columns of the process tree.
        /// </summary>
        /// <param name="visible">
        /// If set to <c>true</c> the columns are shown, otherwise the columns are hidden.
        /// </param>
        public void ApplyMainColumns(bool visible = true) {
            var tree = ProcessTree;
            // While the view is hidden or the tree is null, nothing changes; the handler is
            // subscribed so the columns are applied on the next visible change.
            if (!Visible || tree == null) {
                VisibleChanged += new System.EventHandler(OnVisibleChanged);
                return;
            }

            // BeginInit and EndInit bracket all column changes so the tree applies them as one
            // update.
            tree.BeginInit();
            var columns = new[] {
                mainNameColumn,
                mainSizeColumn,
                mainCountColumn,
                mainDeltaColumn,
                mainRetainColumn,
                mainTypeColumn,
            };

            // The columns are copied to a list first so inserting into tree.Columns does not
            // disturb the loop. When an existing column shares a name with a known column whose
            // instance is not in the tree, that instance is inserted right after its namesake.
            // Example: existing [A, B] and a known B' named B: A moves index from 0 to 1, then B'
            // goes in at 2, just after B, and index becomes 3 to count both.
            var existingColumns = new System.Collections.Generic.List<Infralution.Controls.VirtualTree.Column>(tree.Columns.OfType<Infralution.Controls.VirtualTree.Column>());
            var index = 0;
            foreach (var existing in existingColumns) {
                var name = existing.Name;
                var match = columns.FirstOrDefault(c => c.Name == name);
                if (match != null) {
                    if (!tree.Columns.Contains(match)) {
                        tree.Columns.Insert(index + 1, match);
                        ++index;
                    }
                }

                ++index;
            }

            // Visibility is set on all six known columns, whether or not they were inserted above.
            columns.ToList().ForEach((column) => {
                column.Visible = visible;
            });

            // The size column becomes the sort column on every call, replacing any sort the user
            // chose.
            tree.SortColumn = mainSizeColumn;
            tree.EndInit();
        }

        /// <summary>
        /// Sets the columns of the stacks tree.
        /// </summary>
        /// <param name="visible">
        /// If set to <c>true</c> the columns are shown, otherwise the columns are hidden.
        /// </param>
        public void ApplySummaryColumns(bool visible = true) {
            var tree = stacksTree;
            if (!Visible || tree == null) {
                VisibleChanged += new System.EventHandler(OnVisibleChanged);
                return;
            }

            tree.BeginInit();
            var columns = new[] {
                summaryNameColumn,
                summarySizeColumn,
            };

            // Here the sort column is set before the insertion loop, while the main tree sets it
            // after.
            tree.SortColumn = summarySizeColumn;

            // Same name-matching insertion as in ApplyMainColumns: a missing known instance goes
            // right after the existing column of the same name.
            var existingColumns = new System.Collections.Generic.List<Infralution.Controls.VirtualTree.Column>(tree.Columns.OfType<Infralution.Controls.VirtualTree.Column>());
            var index = 0;
            foreach (var existing in existingColumns) {
                var name = existing.Name;
                var match = columns.FirstOrDefault(c => c.Name == name);
                if (match != null) {
                    if (!tree.Columns.Contains(match)) {
                        tree.Columns.Insert(index + 1, match);
                        ++index;
                    }
                }

                ++index;
            }

            columns.ToList().ForEach((column) => {
                column.Visible = visible;
            });

            tree.EndInit();
        }

        /// <summary>
        /// Event handler for visible change.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnVisibleChanged(object sender, System.EventArgs args) {
            // Changes to hidden are ignored; the first change to visible does the pending work.
            if (!Visible) {
                return;
            }

            // Removing a new delegate for the same instance method unsubscribes one earlier
            // subscription, so the column refresh is not repeated on every later visible change.
            VisibleChanged -= new System.EventHandler(OnVisibleChanged);
            RefreshColumns();
        }

        /// <summary>
        /// Formats and highlights a cell holding a delta value.
        /// </summary>
        /// <param name="cellData">
        /// The cell to format.
        /// </param>
        /// <param name="delta">
        /// The delta value.
        /// </param>
        protected void ApplyDeltaStyle(Infralution.Controls.VirtualTree.CellData cellData, double delta)
        {
            // Positive deltas get "+{0:n2}" and the red increase style, zero gets "0" with no
            // colour, and negative deltas get "{0:n2}" and the green decrease style. Each coloured
            // style is a new Style built from the cell's current style and the delta.
            var decreaseStyle = GetDecreaseDelta();
            var increaseStyle = GetIncreaseDelta();

            if (delta > 0)
            {
                cellData.Format = "+{0:n2}";
                cellData.EvenStyle = new Infralution.Controls.Style(cellData.EvenStyle, increaseStyle);
                cellData.OddStyle = new Infralution.Controls.Style(cellData.OddStyle, increaseStyle);
            }
            else if (delta == 0)
            {
                cellData.Format = "0";
            }
            else
            {
                cellData.Format = "{0:n2}";
                cellData.EvenStyle = new Infralution.Controls.Style(cellData.EvenStyle, decreaseStyle);
                cellData.OddStyle = new Infralution.Controls.Style(cellData.OddStyle, decreaseStyle);
            }

            // NaN fails both comparisons above, so it falls into the negative branch and gets
            // green, and positive infinity gets red; this check then resets the format and blanks
            // the value, so neither case shows a number.
            if (double.IsNaN(delta) || double.IsInfinity(delta)) {
                cellData.Format = "{0:n2}";
                cellData.Value = string.Empty;
            }
        }

        /// <summary>
        /// Formats and highlights a cell holding a delta value.
        /// </summary>
        /// <param name="cellData">
        /// The cell to format.
        /// </param>
        /// <param name="delta">
        /// The delta value.
        /// </param>
        protected void ApplyDeltaStyle(Infralution.Controls.VirtualTree.CellData cellData, long delta)
        {
            // Same rules as the double overload, with early returns; a long cannot be NaN or
            // infinite, so there is no blanking step.
            var decreaseStyle = GetDecreaseDelta();
            var increaseStyle = GetIncreaseDelta();

            if (delta > 0) {
                cellData.Format = "+{0:n2}";
                cellData.EvenStyle = new Infralution.Controls.Style(cellData.EvenStyle, increaseStyle);
                cellData.OddStyle = new Infralution.Controls.Style(cellData.OddStyle, increaseStyle);
                return;
            }

            if (delta == 0) {
                cellData.Format = "0";
                return;
            }

            cellData.Format = "{0:n2}";
            cellData.EvenStyle = new Infralution.Controls.Style(cellData.EvenStyle, decreaseStyle);
            cellData.OddStyle = new Infralution.Controls.Style(cellData.OddStyle, decreaseStyle);
        }

        protected void ApplyStyle(Infralution.Controls.VirtualTree.GetCellDataEventArgs args, TypeStatistics statistics)
        {
            // A type with no Baseline is coloured red; a type with a baseline but a Count of 0 is
            // coloured green; any other type keeps its style.
            var decreaseStyle = GetDecreaseDelta();
            var increaseStyle = GetIncreaseDelta();
            if (statistics.Baseline == null)
            {
                args.CellData.EvenStyle = new Infralution.Controls.Style(args.CellData.EvenStyle, increaseStyle);
                args.CellData.OddStyle = new Infralution.Controls.Style(args.CellData.OddStyle, increaseStyle);
                return;
            }

            if (statistics.Count == 0)
            {
                args.CellData.EvenStyle = new Infralution.Controls.Style(args.CellData.EvenStyle, decreaseStyle);
                args.CellData.OddStyle = new Infralution.Controls.Style(args.CellData.OddStyle, decreaseStyle);
            }
        }

        protected void ApplyStyle(Infralution.Controls.VirtualTree.GetCellDataEventArgs args, CallTreeNode3 node)
        {
            // Cells in the tree's main column are never coloured; other cells are red when the
            // node has no ReferenceNode and green when it has one but its hitCount is 0.
            if (args.Column == args.Column.Tree.MainColumn) {
                return;
            }

            var decreaseStyle = GetDecreaseDelta();
            var increaseStyle = GetIncreaseDelta();
            if (node.ReferenceNode == null)
            {
                args.CellData.EvenStyle = new Infralution.Controls.Style(args.CellData.EvenStyle, increaseStyle);
                args.CellData.OddStyle = new Infralution.Controls.Style(args.CellData.OddStyle, increaseStyle);
                return;
            }

            if (node.hitCount == 0)
            {
                args.CellData.EvenStyle = new Infralution.Controls.Style(args.CellData.EvenStyle, decreaseStyle);
                args.CellData.OddStyle = new Infralution.Controls.Style(args.CellData.OddStyle, decreaseStyle);
            }
        }

        /// <summary>
        /// Gets the style for increased values.
        /// </summary>
        /// <returns>
        /// A style for increased values.
        /// </returns>
        private Infralution.Controls.StyleDelta GetIncreaseDelta()
        {
            // Red marks increases, both for positive deltas and for rows with no baseline.
            return CreateStyleDelta(System.Drawing.Color.Red);
        }

        /// <summary>
        /// Gets the style for decreased values.
        /// </summary>
        /// <returns>
        /// A style for decreased values.
        /// </returns>
        private Infralution.Controls.StyleDelta GetDecreaseDelta()
        {
            // Green marks decreases, both for negative deltas and for rows whose count or hit
            // count dropped to 0.
            var positiveStyle = CreateStyleDelta(System.Drawing.Color.Green);
            return positiveStyle;
        }

        /// <summary>
        /// Gets the style that highlights a value with the passed color.
        /// </summary>
        /// <param name="foreColor">
        /// The color used for highlighting.
        /// </param>
        /// <returns>
        /// The style that highlights a value with the passed color.
        /// </returns>
        private static Infralution.Controls.StyleDelta CreateStyleDelta(System.Drawing.Color foreColor)
        {
            // Only ForeColor is set on the delta, so combining it with a cell style changes only
            // the text colour.
            var positiveStyle = new Infralution.Controls.StyleDelta
            {
                ForeColor = foreColor,
            };

            return positiveStyle;
        }
    }
}
