/*
 * Refreshes the function tree's rows when a timer fires or a handler calls in, wrapping each
 * update in a TextMatcher wait state, and passes zoom changes to both the tree and the display
 * settings.
 */
using System;
using System.Windows.Forms;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
    {
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            // Stopping first makes each tick refresh only once.
            refreshTimer.Stop();
            RefreshRows(null, null);
        }
        private void RefreshRows(object sender, EventArgs e)
        {
            try
            {
                TextMatcher.SetWait(this);
            
                // A null sender, as the timer tick passes, with ShowAllButton checked updates
                // existing row data; any other call rebuilds rows.
                if (sender == null && ShowAllButton.Checked)
                {
                    tree.UpdateRowData();
                }
                else
                {
                    tree.UpdateRows();
                }
            }
            finally
            {
                // This runs in finally, so the wait state is cleared even when the update throws.
                TextMatcher.ClearWait(this);
            }
        }

        internal void SetZoom(double zoom)
        {
            // The tree and displaySettings get the same value, narrowed from double to float.
            tree.SetZoom((float)zoom);
            displaySettings.SetZoom((float)zoom);
        }
    }
}
