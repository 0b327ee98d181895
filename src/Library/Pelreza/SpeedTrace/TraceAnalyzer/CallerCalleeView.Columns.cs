/*
 * Switches the caller/callee view's tree columns on and off from two flags and from whether the
 * trace carries CPU time, then re-sorts the child rows. When the runnables flag is false, a block
 * of optional columns is hidden after their current visibility is stored by column name in
 * columnVisibility. When the flag is true again, those stored values are put back. The
 * columnsHidden field links the two steps: it stops a second hide from overwriting the stored
 * states. TrimAfterMarker is a separate helper that shortens an instance name.
 */
using System;
using System.ComponentModel;
using Infralution.Controls.VirtualTree;
using Localization;
using Pelreza.SpeedTrace.TraceProcessing;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallerCalleeView : DockContent, IAnalysisView, ISearchCaller
    {
        /// <summary>
        /// Call with runnables false to hide the optional block, and later with true to restore it.
        /// Both branches set cpuTimeColumn2 inactive, so it never shows after this method runs.
        /// </summary>
        internal void SetColumnVisibility(bool runnables, bool PF)
        {
            if (!TraceProcessor.HasCpuTime)
            {
                contextColumn.Active = false;
                cpuCallerColumn.Active = false;
                cpuTimeColumn2.Active = false;
                cpuTimeColumn.Active = false;
                cpuSelfColumn.Active = false;
                cpuCalleeColumn.Active = false;
            }
            else
            {
                contextColumn.Active = true;
                cpuCallerColumn.Active = true;
                cpuTimeColumn2.Active = false;
                cpuTimeColumn.Active = true;
                cpuSelfColumn.Active = true;
                cpuCalleeColumn.Active = true;
            }

            // The columns set from the flags here are not saved or restored. They just follow the
            // current flag values.
            assemblyColumn.Active = runnables;
            moduleColumn.Active = runnables;

            calleeCountColumn.Active = PF;
            eventColumn.Active = PF;

            gcColumn2.Active = runnables;
            depthColumn.Active = runnables;
            endColumn.Active = runnables;
            calleeTotalColumn.Active = PF;
            frameColumn.Active = PF;
            fileColumn.Active = PF;

            if (!runnables)
            {
                SaveColumnState(idleColumn);
                SaveColumnState(addressColumn);
                SaveColumnState(callCountColumn2);
                SaveColumnState(namespaceColumn);
                SaveColumnState(averageOwnTimeColumn);
                SaveColumnState(callerNameColumn2);
                SaveColumnState(asyncColumn);
                SaveColumnState(averageMethodTimeColumn);
                SaveColumnState(averageColumn);
                SaveColumnState(attributesColumn);
                SaveColumnState(callSiteColumn);
                SaveColumnState(calleeNameColumn);
                SaveColumnState(contextColumn2);
                SaveColumnState(exceptionColumn);
                SaveColumnState(calleeModuleColumn);
                SaveColumnState(levelColumn);
                SaveColumnState(methodTimeMinColumn);
                SaveColumnState(averageTimeColumn2);
                SaveColumnState(averageCallsColumn);
                SaveColumnState(callerCountColumn);
                SaveColumnState(averageTimeColumn);
                // These three columns were already deactivated by the runnables assignments above,
                // so the value saved for them is the flag's false.
                SaveColumnState(gcColumn2);
                SaveColumnState(depthColumn);
                SaveColumnState(endColumn);
                // Set only after the saves. A repeated call with runnables false then skips saving
                // inside SaveColumnState and keeps the states from before the first hide.
                columnsHidden = true;
                namespaceColumn.Active = false;
                averageOwnTimeColumn.Active = false;
                callerNameColumn2.Active = false;
                asyncColumn.Active = false;
                averageMethodTimeColumn.Active = false;
                averageColumn.Active = false;
                attributesColumn.Active = false;
                callSiteColumn.Active = false;
                calleeNameColumn.Active = false;
                contextColumn2.Active = false;
                exceptionColumn.Active = false;
                calleeModuleColumn.Active = false;
                levelColumn.Active = false;
                methodTimeMinColumn.Active = false;
                averageTimeColumn2.Active = false;
                averageCallsColumn.Active = false;
                callerCountColumn.Active = false;
                averageTimeColumn.Active = false;
                idleColumn.Active = false;
                addressColumn.Active = false;
                callCountColumn2.Active = false;
            }
            else
            {
                // Cleared before restoring so a later hide records fresh states. gcColumn2,
                // depthColumn and endColumn are not restored here because the runnables
                // assignments above already set them.
                columnsHidden = false;
                RestoreColumnState(idleColumn);
                RestoreColumnState(addressColumn);
                RestoreColumnState(callCountColumn2);
                RestoreColumnState(namespaceColumn);
                RestoreColumnState(averageOwnTimeColumn);
                RestoreColumnState(callerNameColumn2);
                RestoreColumnState(asyncColumn);
                RestoreColumnState(averageMethodTimeColumn);
                RestoreColumnState(averageColumn);
                RestoreColumnState(attributesColumn);
                RestoreColumnState(callSiteColumn);
                RestoreColumnState(calleeNameColumn);
                RestoreColumnState(contextColumn2);
                RestoreColumnState(exceptionColumn);
                RestoreColumnState(calleeModuleColumn);
                RestoreColumnState(levelColumn);
                RestoreColumnState(methodTimeMinColumn);
                RestoreColumnState(averageTimeColumn2);
                RestoreColumnState(averageCallsColumn);
                RestoreColumnState(callerCountColumn);
                RestoreColumnState(averageTimeColumn);
            }

            // The child sort copies the parent tree's direction. If the parent tree has no sort
            // column, it falls back to Descending.
            ListSortDirection dir = ListSortDirection.Descending;
            if (parentTree.SortColumn != null)
                dir = parentTree.SortColumn.SortDirection;

            // The child sort key depends on the caller tree's current sort column. An assembly
            // sort maps to the callee count, and anything else maps to the callee total.
            if (PF)
            {
                if (callerTree.SortColumn == assemblyColumn)
                    ApplyChildSort(calleeCountColumn.Name, dir);
                else 
                    ApplyChildSort(calleeTotalColumn.Name, dir);
            }

            // sorts
            if (runnables)
            {
                // When both flags are true, this block runs after the PF block, so its
                // ApplyChildSort call comes last. The early return skips the gcColumn2 sort.
                if (callerTree.SortColumn == calleeCountColumn)
                {
                    ApplyChildSort(assemblyColumn.Name, dir);
                    return;
                }
                ApplyChildSort(gcColumn2.Name, dir);
            }
        }

        private bool columnsHidden;

        /// <summary>
        /// Records the state only while nothing is hidden. For example, hide, hide again, restore
        /// brings back the states from before the first hide, not false.
        /// </summary>
        private void SaveColumnState(Column column)
        {
            if (!columnsHidden)
                columnVisibility[column.Name] = column.Active;
        }

        private void RestoreColumnState(Column column)
        {
            // A column with no stored entry keeps its current Active value, for example when a
            // restore happens before any hide.
            if (columnVisibility.ContainsKey(column.Name))
                column.Active = columnVisibility[column.Name];
        }

        private static string TrimAfterMarker(string instance_name)
        {
            // The marker comes from StringPool, and the ordinal comparison matches it exactly,
            // independent of culture.
            int delim_position = instance_name.IndexOf(StringPool.GetString(31557), StringComparison.Ordinal);
            // The check is greater than zero, so a marker at index 0 leaves the name whole. A
            // missing marker gives -1, which also leaves it whole.
            if (delim_position > 0)
            {
                instance_name = instance_name.Substring(0, delim_position);
            }
            // TrimEnd with an empty char array removes trailing white-space, such as a space left
            // before the cut-off marker.
            return instance_name.TrimEnd(Array.Empty<char>());
        }
    }
}
