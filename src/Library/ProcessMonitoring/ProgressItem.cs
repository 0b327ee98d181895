using System.Diagnostics;

namespace ProcessMonitoring
{
    /// <summary>
    /// One step of a helper tool's work, with its progress from 0 to 1, written to the trace.
    /// </summary>
    public class ProgressItem
    {
        public ProgressItem(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public double Progress { get; private set; }

        public void SetProgress(double progress)
        {
            Progress = progress;
            Trace.WriteLine(string.Format("{0} {1:P0}", Text, progress));
        }

        public void Finish()
        {
            SetProgress(1.0);
        }
    }
}
