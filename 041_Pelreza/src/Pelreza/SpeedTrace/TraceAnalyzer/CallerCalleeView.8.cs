/*
 * Switches the caller/callee tree's columns on and off to match the data a trace carries, then
 * re-sorts the callee tree to suit. ApplyColumnVisibility first sets columns from CPU-time support
 * and from the invocation and frame-data flags. When invocation data is absent, it records the
 * current Active state of a set of columns in the expandedNodes dictionary, keyed by column name,
 * before clearing them. A later call with invocation data restores those recorded states.
 * TrimAtMarker separately shortens a class/function label at its '@' marker.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// Caller/Callee view
    /// </summary>
    public partial class CallerCalleeView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Adjust the visibility of the columns according to the TraceFile properties.
        /// </summary>
        internal void ApplyColumnVisibility(bool invocation, bool frameData)
        {
            // Without CPU time, every CPU-derived column is hidden; with it, they are shown,
            // except processIdColumn, which stays hidden in both branches.
            if (!CpuTimeSupport.HasCpuTime)
            {
                durationColumn.Active = false;
                frameRateColumn.Active = false;
                processIdColumn.Active = false;
                endColumn2.Active = false;
                cpuLoadColumn.Active = false;
                cpuTimeColumn.Active = false;
            }
            else
            {
                durationColumn.Active = true;
                frameRateColumn.Active = true;
                processIdColumn.Active = false;
                endColumn2.Active = true;
                cpuLoadColumn.Active = true;
                cpuTimeColumn.Active = true;
            }

            // These ten columns follow the two flags directly, so a trace with both flags false
            // hides all of them.
            selfTimeColumn.Active = invocation;
            callTimeColumn.Active = invocation;
            frameCountColumn.Active = frameData;
            gpuTimeColumn.Active = frameData;
            targetColumn.Active = invocation;
            flagsColumn.Active = invocation;
            calleeColumn.Active = invocation;
            frameTimeColumn.Active = frameData;
            endColumn.Active = frameData;
            cpuColumn.Active = frameData;

            // fields specific for "Exec time" types. "Callers"/"Callees" types are shared
            if (!invocation)
            {
                // Saving happens before the clearing below, so the dictionary keeps the user's
                // current choices. targetColumn, flagsColumn and calleeColumn were already set
                // from the invocation flag above, so they are recorded as false here. A second
                // call with invocation false records the already-cleared values over the earlier
                // ones.
                SaveColumnState(countColumn2);
                SaveColumnState(childColumn);
                SaveColumnState(percentColumn2);
                SaveColumnState(averageSelfColumn);
                SaveColumnState(percentPerCallColumn);
                SaveColumnState(averageCallTimeColumn);
                SaveColumnState(averageTimeColumn);
                SaveColumnState(averagePerCallColumn);
                SaveColumnState(averageTotalTimeColumn);
                SaveColumnState(moduleColumn);
                SaveColumnState(idColumn);
                SaveColumnState(minTimeColumn2);
                SaveColumnState(assemblyColumn);
                SaveColumnState(medianColumn);
                SaveColumnState(maxTimeColumn);
                SaveColumnState(lineColumn);
                SaveColumnState(inclusiveColumn);
                SaveColumnState(addressColumn);
                SaveColumnState(fileColumn);
                SaveColumnState(handleColumn);
                SaveColumnState(minTimeColumn);
                SaveColumnState(targetColumn);
                SaveColumnState(flagsColumn);
                SaveColumnState(calleeColumn);

                averageSelfColumn.Active = false;
                percentPerCallColumn.Active = false;
                averageCallTimeColumn.Active = false;
                averageTimeColumn.Active = false;
                averagePerCallColumn.Active = false;
                averageTotalTimeColumn.Active = false;
                moduleColumn.Active = false;
                idColumn.Active = false;
                minTimeColumn2.Active = false;
                assemblyColumn.Active = false;
                medianColumn.Active = false;
                maxTimeColumn.Active = false;
                lineColumn.Active = false;
                inclusiveColumn.Active = false;
                addressColumn.Active = false;
                fileColumn.Active = false;
                handleColumn.Active = false;
                minTimeColumn.Active = false;

                countColumn2.Active = false;
                childColumn.Active = false;
                percentColumn2.Active = false;
            }
            else
            {
                // Only columns that have a saved entry change. The three invocation columns saved
                // above are not restored here and keep the value set from the invocation flag.
                RestoreColumnState(countColumn2);
                RestoreColumnState(childColumn);
                RestoreColumnState(percentColumn2);
                RestoreColumnState(averageSelfColumn);
                RestoreColumnState(percentPerCallColumn);
                RestoreColumnState(averageCallTimeColumn);
                RestoreColumnState(averageTimeColumn);
                RestoreColumnState(averagePerCallColumn);
                RestoreColumnState(averageTotalTimeColumn);
                RestoreColumnState(moduleColumn);
                RestoreColumnState(idColumn);
                RestoreColumnState(minTimeColumn2);
                RestoreColumnState(assemblyColumn);
                RestoreColumnState(medianColumn);
                RestoreColumnState(maxTimeColumn);
                RestoreColumnState(lineColumn);
                RestoreColumnState(inclusiveColumn);
                RestoreColumnState(addressColumn);
                RestoreColumnState(fileColumn);
                RestoreColumnState(handleColumn);
                RestoreColumnState(minTimeColumn);
            }

            // workaround for VirtualTreeView bug (the sort order is ignored otherwise)
            var sortDirection = ListSortDirection.Descending;
            // The callee tree's current sort direction is reused, falling back to Descending when
            // no column is sorted.
            if (calleeTree.SortColumn != null)
            {
                sortDirection = calleeTree.SortColumn.SortDirection;
            }
            // When both flags are true, the invocation branch calls ApplyCalleeSort second; when
            // both are false, no sort call is made. Example: frameData true with bookmarkEnd
            // sorted on selfTimeColumn sorts by frameCountColumn.
            if (frameData)
            {
                if (bookmarkEnd.SortColumn == selfTimeColumn)
                {
                    ApplyCalleeSort(frameCountColumn.Name, sortDirection);
                }
                else
                {
                    ApplyCalleeSort(frameTimeColumn.Name, sortDirection);
                }
            }
            if (invocation)
            {
                if (bookmarkEnd.SortColumn == frameCountColumn)
                {
                    ApplyCalleeSort(selfTimeColumn.Name, sortDirection);
                }
                else
                {
                    ApplyCalleeSort(targetColumn.Name, sortDirection);
                }
            }
        }

        /// <summary>
        /// Remember the current state of the specified column.
        /// </summary>
        private void SaveColumnState(Column column)
        {
            // Indexer assignment overwrites any earlier entry for the same column name, so only
            // the latest saved state survives.
            expandedNodes[column.Name] = column.Active;
        }

        /// <summary>
        /// Restore the saved state of the specified column.
        /// </summary>
        private void RestoreColumnState(Column column)
        {
            // A column that was never saved keeps its current Active value instead of throwing on
            // a missing key.
            if (expandedNodes.ContainsKey(column.Name))
            {
                column.Active = expandedNodes[column.Name];
            }
        }

        /// <summary>
        /// Cuts a label at its first '@' and drops trailing whitespace; for example,
        /// 'Class::Func+12@3 ' becomes 'Class::Func+12'. The ordinal search matches '@' without
        /// culture rules. An '@' at index 0 is not cut, because only positions above zero truncate,
        /// and a null argument throws at IndexOf.
        /// </summary>
        private static string TrimAtMarker(string classFunc)
        {
            var atPosition = classFunc.IndexOf("@", System.StringComparison.Ordinal);
            if (atPosition > 0)
            { //this is a lambda in the form of Class::Function+xxx@xxx, remove the last part.
                classFunc = classFunc.Substring(0, atPosition);
            }
            // TrimEnd also runs when no '@' is found, so a label without a marker still loses any
            // trailing whitespace.
            return classFunc.TrimEnd();
        }
    }
}
