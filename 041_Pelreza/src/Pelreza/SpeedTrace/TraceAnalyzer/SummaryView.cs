/*
 * Part of a docked summary view that turns project filter list entries into profile filter
 * entries, merges filter sets, and forwards toolbar and menu clicks to other view methods or to
 * the main form. CreateFilterEntry and ApplyFilterEntries carry raw filter entries into the
 * combined list handed to TransferProfileFilterBetweenControlAndModel. Display flags and zoom
 * changes are pushed straight into the tree view and the timeline view.
 */
using Infralution.Controls.VirtualTree;
using TraceViewer;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class SummaryView : DockContent, ITraceView, IContextMenuHandler
    {
        /// <summary>
        /// Converts the list entry at entryNumber into a filter entry whose Priority is tempList's
        /// count before adding. When tempList starts empty, accepted entries get priorities 0, 1, 2
        /// in turn. Returns null and adds nothing for empty, null, duplicate or one specific
        /// pattern.
        /// </summary>
        private static ProfileFilterEntry CreateFilterEntry(List<ProfileFilterEntry> tempList, Hashtable filterTable, Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilter profileFilter, int entryNumber)
        {
            ProfileFilterEntry pfe = new ProfileFilterEntry
            {
                Excluded = profileFilter.List.ListEntry[entryNumber].Excluded,
                Included = profileFilter.List.ListEntry[entryNumber].Included,
                FunctionPattern = profileFilter.List.ListEntry[entryNumber].Value,
                Priority = tempList.Count
            };
            if (!pfe.Included && !pfe.Excluded)
            {
                // When we have an empty-entry, skip it
                return null;
            }
            if (pfe.FunctionPattern == null)
            {
                return null;
            }
            // Strips every occurrence of a string read from the string table before the duplicate
            // check, so patterns differing only by that text count as the same.
            pfe.FunctionPattern = pfe.FunctionPattern.Replace(StringTable.ReadString(85344), "");
            if (filterTable[pfe.FunctionPattern]!=null)
            {
                return null;
            }
            // The pattern is marked as seen before the next comparison, so a pattern rejected just
            // below still blocks later entries carrying it.
            filterTable[pfe.FunctionPattern] = true;
            if (pfe.FunctionPattern == StringTable.ReadString(19328))
            {
                return null;
            }
            tempList.Add(pfe);
            return pfe;
        }

        /// <summary>
        /// File entries go ahead of the timeline view's own entries in the list passed on; the
        /// false argument picks the direction of the transfer.
        /// </summary>
        internal void ApplyFilterEntries(List<ProfileFilterEntry> fileProfiles)
        {
            List<ProfileFilterEntry> tempList = new List<ProfileFilterEntry>();
            tempList.AddRange(fileProfiles);
            tempList.AddRange(timelineView.profileFilterEntries);
            TransferProfileFilterBetweenControlAndModel(tempList, false);
        }

        /// <summary>
        /// These handlers pass null for sender and arguments, so the called methods get no event
        /// context.
        /// </summary>
        private void HandleRefreshClick(object sender, EventArgs e)
        {
            ShowSelectedDetails(null, null);
        }
        private void HandleExportClick(object sender, EventArgs e)
        {
            OpenSelectedItemLocation(null, null);
        }
        private void HandleResetClick(object sender, EventArgs e)
        {
            ResetFilter(null, null);
        }
        private void HandleApplyClick(object sender, EventArgs e)
        {
            ExportSelection(null, null);
        }
        private void HandleExpandClick(object sender, EventArgs e)
        {
            RefreshPercentColumn(sender, e);
        }

        private void HandleRebuildClick(object sender, EventArgs e)
        {
            MainForm.Instance.ShowFunctionResults();
        }
        /// <summary>
        /// Both flags are stored before the rows are rebuilt so the rebuilt rows see the new
        /// settings; the root is then expanded with all its children, skipped when the tree has no
        /// root.
        /// </summary>
        internal void SetDisplayFlags(bool showSummaryRows, bool showTotals)
        {
            this.showSummaryRows = showSummaryRows;
            this.showTotals = showTotals;
            ((VirtualTree) treeView).UpdateRows();
            Row root = ((VirtualTree) treeView).RootRow;
            if (root != null) root.ExpandChildren(true);
        }

        private void HandleSelectTargetClick(object sender, EventArgs e)
        {
            MainForm.Instance.ShowInTimeline(SelectedTarget);
        }
        private void HandleTargetCopyClick(object sender, EventArgs e)
        {
            MainForm.Instance.ShowInNewTimeline(SelectedTarget);
        }
        private void HandleTargetSortClick(object sender, EventArgs e)
        {
            // The range 0 to double.MaxValue imposes no upper limit on the shown span.
            MainForm.Instance.ShowInTimelineRange(SelectedTarget,0, double.MaxValue);
        }
        /// <summary>
        /// The zoom is narrowed to float and applied to this view, the tree and the timeline in
        /// turn.
        /// </summary>
        internal void ApplyScale(double zoomLevel)
        {
            ApplyZoom((float)zoomLevel);
            treeView.ApplyScale((float)zoomLevel);
            timelineView.ApplyScale((float)zoomLevel);
        }
    }
}
