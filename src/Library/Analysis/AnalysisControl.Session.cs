using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>The commands of the session's tool bar that AnalysisControl's other parts do not hold.</summary>
    internal sealed partial class AnalysisControl
    {
        /// <summary>Both "Cancel Wait" buttons: the waiting trace job is dropped and attaching is offered again.</summary>
        public void ClearResults()
        {
            CancelTracing();
        }

        public void CancelTracing()
        {
            Connector?.RemoveTraceJob(activeTraceJob);
            activeTraceJob = null;
            EnableAllAttachOperations();
        }

        /// <summary>The job creator's chosen application names the process to trace.</summary>
        public void OpenSession(string targetProcessName)
        {
            Options?.AddOrReplaceConfigParam("TargetProcessName", targetProcessName);
        }

        public void DispatchJob(ExtendedTraceJob traceJob)
        {
            JobDispatcher?.DispatchJob(Options, traceJob);
        }

        public void EnableAllAttachOperations()
        {
            UiHelper.InvokeSynchronously(This, () =>
            {
                if (TraceJobControl != null)
                {
                    TraceJobControl.ReadOnly = false;
                }
                IToolStripHost host = UiController;
                if (host == null)
                {
                    return;
                }
                host.RecordButton.Enabled = host.SaveButton.Enabled = host.ZoomInButton.Enabled = true;
                host.StopButton.Enabled = host.OpenButton.Enabled = false;
            });
        }
    }
}
