namespace Pelreza.RuntimeAnalyzer.Controls
{
    // The trace job control's status line (RtaSessionContent.StatusText shows it): what the chosen tab would do.
    public partial class RtaTraceJobCreatorControl
    {
        public string StatusText
        {
            get
            {
                if (tabControlTraceJob.SelectedTab == tabPageAttachRunning)
                {
                    return string.IsNullOrEmpty(textBoxAttachToProcess.Text) ? "Attach to a running process" : "Attach to " + textBoxAttachToProcess.Text;
                }
                if (tabControlTraceJob.SelectedTab == tabPageAttachUpcoming)
                {
                    return string.IsNullOrEmpty(textBoxWaitForProcessName.Text) ? "Wait for a process to start" : "Wait for " + textBoxWaitForProcessName.Text;
                }
                return string.IsNullOrEmpty(ApplicationToExecute) ? "Start an application" : "Start " + System.IO.Path.GetFileName(ApplicationToExecute);
            }
        }
    }
}
