namespace Analysis
{
    // A crash dump's pages are the default result pages (CompositeResultControl): its threads, exceptions and modules views.
    internal sealed partial class CrashDumpResultView
    {
        private ActiveThreadsPage FileInformationResultViewControl => (ActiveThreadsPage)ThreadView;

        private ExceptionsPage GCHeapInformationResultViewControl => (ExceptionsPage)Context;

        private ProgressPanel ProcessInformationResultViewControl => (ProgressPanel)ModuleView;
    }

    internal sealed partial class ActiveThreadsPage
    {
        /// <summary>Shows the thread list again (new options).</summary>
        internal void RefreshView()
        {
            virtualTreeThreads?.UpdateRows();
        }
    }
}
