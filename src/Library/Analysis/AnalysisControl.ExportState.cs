/*
 * Merges every thread node into Root with progress reporting, then marks the export done and
 * caches Root on the view as its all-threads root.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
    internal sealed partial class AnalysisControl : UserControl, IAnalysisContext, IProgressContext, INotifyPropertyChanged, IAnalyzerCommands, IRtaConnectorClient, IRtaConnectorClientBase, IRefreshable
    {
        private sealed partial class ExportState
        {
            internal void Merge(object state)
            {
                var progress = ((IAnalysisContext)View).UpdateProgressStart("Merging Threads...");
                progress.TotalCount = ItemCount;
                try
                {
                    // ToList copies Threads before iterating, and any exception from a merge is
                    // discarded, so IsDone, the cache assignment and Finish still run.
                    Threads.ToList().ForEach(thread => Root.MergeNode(thread, true, true, false, progress, null));
                }
                catch
                {
                }
                IsDone = true;
                View.CachedAllThreadsRoot = Root;
                progress.Finish();
            }
        }

        private delegate void ProcessAction(Process process = null);
    }
}
