/*
 * Hosts four result pages, for threads, processes, exceptions and module progress, each set to
 * fill its parent. ResultControlBase iterates the InnerControls list to fan timeline calls out to
 * these pages. Site filters go only to the module and exceptions pages, and disposal exports each
 * page's data before disposing it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Analysis;

internal partial class CompositeResultControl : ResultControlBase, ITimelineView, IDisposable
{
    private readonly ProcessesControlPage processesPage;

    private readonly IThreadListView threadsPage;

    private readonly ExceptionsPage exceptionsPage;

    private readonly IModuleResults moduleResults;

    private readonly ITimelineControl timelineControl;

    public ProcessesControlPage ProcessesView => processesPage;

    public IThreadListView ThreadView => threadsPage;

    public IModuleResults ModuleView => moduleResults;

    /// <summary>
    /// Exposes the exceptions page as the timeline view that SetSiteFilter forwards to.
    /// </summary>
    public ITimelineView Context => exceptionsPage;

    internal CompositeResultControl(IAnalysisContext context = null)
        : base(context)
    {
        threadsPage = new ActiveThreadsPage(context)
        {
            Dock = DockStyle.Fill
        };
        processesPage = new ProcessesControlPage(context)
        {
            Dock = DockStyle.Fill
        };
        exceptionsPage = new ExceptionsPage(context)
        {
            Dock = DockStyle.Fill
        };
        moduleResults = new ProgressPanel(context, true)
        {
            Dock = DockStyle.Fill
        };
    }

    public virtual void SetSiteFilter(string site, int[] counter)
    {
        // Atomically adds 2 to counter[0] before forwarding, so counter must have at least one
        // element or this throws.
        System.Threading.Interlocked.Add(ref counter[0], 2);
        ModuleView.SetSiteFilter(site, counter);
        Context.SetSiteFilter(site, counter);
    }

    public override void ExportData()
    {
        base.ExportData();
    }

    /// <summary>
    /// Builds a new list on each read, and the explicit casts throw if a page does not implement
    /// ITimelineView.
    /// </summary>
    protected override List<ITimelineView> InnerControls => new List<ITimelineView>
    {
        (ITimelineView)processesPage,
        (ITimelineView)threadsPage,
        (ITimelineView)exceptionsPage,
        (ITimelineView)moduleResults
    };

    public ITimelineControl TimelineControl => timelineControl;

    protected override void Dispose(bool disposing)
    {
        foreach (ITimelineView item in InnerControls)
        {
            ITimelineView view = item;
            if (view != null)
            {
                try
                {
                    // Export runs before Dispose so the page still holds its data, and a failure
                    // in one page is swallowed so the rest are still cleaned up.
                    view.ExportData();
                    view.Dispose();
                }
                catch { }
            }
        }
        base.Dispose(disposing);
    }
}
